/*
 * Sends request/response telegrams to one device address. Each Get/Set method builds an
 * iCppiTelegram from the stored address, a command number and an optional payload. It passes the
 * telegram to the shared dispatcher and reports success as a bool. Text replies are decoded as
 * ASCII, and dates travel as four bytes: a big-endian year, then month, then day. ExecuteFunc
 * provides a fixed-count retry loop that can wrap any of these calls.
 */
using System;
using System.Text;
using System.Threading;

using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;
using SelreFen.Protocols.Cppi;
using SelreFen.Application.Core;
using SelreFen.Media;

namespace LANTAFEN.Core.Module
{
	public abstract class CppiCommands
	{
		#region Properties		
		public iCppiDispatcher Dispatcher {
			get { return dispatcher; }
		}

		public byte Address {
			get { return address; }
		}
		#endregion

		#region Construction
		/// <summary>
		/// Creates a new dispatcher over the comm client and passes it to the other constructor, so
		/// both construction paths end up with the same two fields set.
		/// </summary>
		public CppiCommands(IComm commClient, byte address)
		: this(new iCppiDispatcher(commClient), address) {	
		}	
		
		#endregion

		#region Implementations
		/// <summary>
		/// Every command method sends through this dispatcher, and only the constructors assign it.
		/// </summary>
		private iCppiDispatcher dispatcher = null;
		/// <summary>
		/// The default of 1 never survives, because both constructors overwrite it.
		/// </summary>
		private byte address = (byte)1;

		public CppiCommands(iCppiDispatcher dispatcher, byte address) {
			this.dispatcher = dispatcher;
			this.address    = address;
		}

		/// <summary>
		/// Calls function up to retries times and sleeps after every failed attempt, including the
		/// last one. For example, retries 3 with interval 100 makes at most three calls and sleeps
		/// up to 300 ms in total. With zero retries it returns false without calling function.
		/// </summary>
		public bool ExecuteFunc(int retries, int intervalMillseconds, Func<bool> function) {
			if (retries < 0 || intervalMillseconds < 0 || function == null) return false;

			int index = 0;
			while (index++ < retries) {
				if (function()) return true;
				Thread.Sleep(intervalMillseconds);
			}
			return false;
		}

		public bool GetFirmwareVersion(out iVersion v) {
			v = new iVersion();					
			iCppiTelegram response = Dispatcher.Execute(new iCppiTelegram(Address, 6)) as iCppiTelegram;
			if (response.Status == iCppiTelegramStatus.Success) {
				string s = Encoding.ASCII.GetString(response.Block, 0, response.Length);
				// Removes NUL, CR and LF from both ends, so padding or line endings inside Length
				// do not reach v.Text.
				v.Text = s.Trim('\0', '\r', '\n');
				return true;
			}
			return false;
		}

		public bool GetHardwareVersion(out iVersion v) {	
			v = new iVersion();
			iCppiTelegram response = Dispatcher.Execute(new iCppiTelegram(Address, 8)) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(response)) {
				string s = Encoding.ASCII.GetString(response.Block, 0, response.Length);
				v.Text = s.Trim('\0','\r','\n');
				return true;
			}			
			return false;
		}

		public bool GetDeviceType(out string deviceType) {
			deviceType = string.Empty;
			iCppiTelegram response = Dispatcher.Execute(new iCppiTelegram(Address, 2, null)) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(response)) {
				// This reply is not trimmed, so any padding bytes within Length remain in the
				// returned string.
				deviceType = Encoding.ASCII.GetString(response.Block, 0, response.Length);
				return true;
			}
			return false;
		}

		public bool GetSerialNumber(out string sn) {
			sn = string.Empty;
			iCppiTelegram response = Dispatcher.Execute(new iCppiTelegram(Address, 4, null)) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(response)) {
				sn = Encoding.ASCII.GetString(response.Block, 0, response.Length);
				return true;
			}			
			return false;
		}

		public bool SetSerialNumber(string value) {
			// A null value makes GetBytes throw, and ASCII encoding replaces any non-ASCII
			// character with '?'.
			byte[] buffer = Encoding.ASCII.GetBytes(value);
			iCppiTelegram response = Dispatcher.Execute(new iCppiTelegram(Address, 5, buffer)) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(response)) {
				return true;
			}
			return false;
		}

		public bool GetTag(out string value) {
			value = string.Empty;
			iCppiTelegram response = Dispatcher.Execute(new iCppiTelegram(Address, 10, null)) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(response)) {
				// Scans the whole Block rather than Length and stops at the first zero byte. If no
				// zero byte is found, value stays empty even though the method returns true.
				for (int i = 0; i < response.Block.Length; ++i) {
					if (response.Block[i] == 0) {
						value = Encoding.ASCII.GetString(response.Block, 0, i);
						break;
					}
				}
				return true;
			}
			return false;
		}

		public bool SetTag(string value) {
			byte[] buffer = Encoding.ASCII.GetBytes(value);
			iCppiTelegram response = Dispatcher.Execute(new iCppiTelegram(Address, 11, buffer)) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(response)) {
				return true;
			}
			return false;
		}

		public bool GetDeviceCopyrightInfo(out string cyInfo) {
			cyInfo = string.Empty;
			iCppiTelegram response = Dispatcher.Execute(new iCppiTelegram(Address, 12, null)) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(response)) {
				cyInfo = Encoding.ASCII.GetString(response.Block, 0, response.Length);
				return true;
			}
			return false;
		}

		public bool SetDevieCopyrightInfo(string cyInfo) {
			byte[] bytes = Encoding.ASCII.GetBytes(cyInfo);
			byte[] buffer;
			// Caps the payload at 64 bytes, so a 70-character string sends only its first 64
			// bytes.
			if (bytes.Length > 64) {
				buffer = new byte[64];
				Array.Copy(bytes, buffer, 64);
			}
			else {
				buffer = bytes;
			}
			iCppiTelegram response = Dispatcher.Execute(new iCppiTelegram(Address, 13, buffer)) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(response)) {
				return true;
			}
			return false;
		}

		public bool GetMfrDate(out DateTime value) {
			value = new DateTime();
			iCppiTelegram response = Dispatcher.Execute(new iCppiTelegram(Address, 14)) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(response)) {
				// The year is big-endian in bytes 0 and 1, so bytes 0x01 and 0x02 give year 258.
				// If the year, month or day is out of range, the DateTime constructor throws
				// instead of returning false.
				value = new DateTime(
					response.Block[0] << 8 | response.Block[1],
					response.Block[2],
					response.Block[3]
					);
				return true;
			}
			return false;
		}

		public bool SetMfrDate(DateTime value) {
			// Encodes the date as the reverse of GetMfrDate's decoding: year high byte, year low
			// byte, month, day.
			byte[] buffer = new byte[] { 
				(byte)(value.Year >> 8),
				(byte)value.Year,
				(byte)value.Month,
				(byte)value.Day
			};
			iCppiTelegram response = Dispatcher.Execute(new iCppiTelegram(Address, 15, buffer)) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(response)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Uses the same four-byte date layout as GetMfrDate, sent with command 16.
		/// </summary>
		public bool GetLfrDate(out DateTime value) {
			value = new DateTime();
			iCppiTelegram response = Dispatcher.Execute(new iCppiTelegram(Address, 16)) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(response)) {
				value = new DateTime(
					response.Block[0] << 8 | response.Block[1],
					response.Block[2],
					response.Block[3]
					);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Uses the same four-byte encoding as SetMfrDate, sent with command 17.
		/// </summary>
		public bool SetLfrDate(DateTime value) {
			byte[] buffer = new byte[] { 
				(byte)(value.Year >> 8),
				(byte)value.Year,
				(byte)value.Month,
				(byte)value.Day
			};
			iCppiTelegram response = Dispatcher.Execute(new iCppiTelegram(Address, 17, buffer)) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(response)) {
				return true;
			}
			return false;
		}	
		#endregion
	}
}
