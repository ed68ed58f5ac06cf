using System;
using System.IO;
using System.Runtime.InteropServices;

using SelreFen.OS;
using SelreFen.OS.Platform;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;

namespace LANTAFEN.Core.Platform
{
	/// <summary>
	/// Writes an 800×600 image, re-encoded as BMP, into blocks 6 to 17 of DSK1: through the flash
	/// driver's IOCTLs. Reserved blocks are skipped, so the image may span non-adjacent blocks.
	/// </summary>
	public static class BootLogoHelper
	{
		//AM335X's FMD_NAND Driver  IOCTL address
		private const int FMD_IOCTL_READSECTOR = 0xBB1000;
		private const int FMD_IOCTL_WRITESECTOR = 0xBB1001;
		private const int FMD_IOCTL_ERASEBLOCK = 0xBB1002;
		private const int FMD_IOCTL_GETINFO = 0xBB1003;
		private const int FMD_IOCTL_GETBLOCKSTATUS = 0xBB1004;
		private const int FMD_IOCTL_FOR_TEST = 0xBB1099;

		/// <summary>
		/// 图片起始块间距
		/// </summary>
		private const uint IMG_START_BLOCK = 6;
		/// <summary>
		/// Last block the image may use, inclusive. With start block 6 that gives 12 blocks, shared
		/// by image data and skipped blocks.
		/// </summary>
		private const uint IMG_END_BLOCK = 17;
		/// <summary>
		/// 图片的起始偏移
		/// </summary>
		private const uint IMG_START_OF_BLOCK = 0;
		/// <summary>
		/// 图片宽
		/// </summary>
		private const uint IMG_WIDTH = 800;
		/// <summary>
		/// 图片高度
		/// </summary>
		private const uint IMG_HEIGHT = 600;
		/// <summary>
		/// BOOTSPLASH最大存储1.5M
		/// </summary>
		private const uint IMG_MAX_STORAGE = 1024 * 1024 * 3 / 2;


		/// <summary>
		/// Marshaled to and from the driver's byte buffers. Field order and types fix the byte
		/// layout, so keep them as they are.
		/// </summary>
		public struct FLASH_INFO
		{
			/// <summary>
			/// 0 = SD Memory
			/// 1 == NAND2048
			/// 2 == LBA
			/// </summary>
			uint flashType;
			public uint FlashType
			{
				get { return flashType; }
				set { flashType = value; }
			}
			/// <summary>
			/// Number of blocks in the media.
			/// 媒体类型块数
			/// </summary>
			uint dwNumBlocks;
			public uint DwNumBlocks
			{
				get { return dwNumBlocks; }
				set { dwNumBlocks = value; }
			}
			/// <summary>
			/// 一块字节数
			/// </summary>
			uint dwBytesPerBlock;
			public uint DwBytesPerBlock
			{
				get { return dwBytesPerBlock; }
				set { dwBytesPerBlock = value; }
			}
			/// <summary>
			/// Sectors per block.
			/// Assume there are the same number of sectors in each block
			/// 一块内扇区数
			/// </summary>
			ushort wSectorsPerBlock;
			public ushort WSectorsPerBlock
			{
				get { return wSectorsPerBlock; }
				set { wSectorsPerBlock = value; }
			}
			/// <summary>
			/// Number of user-accessible bytes in a sector.
			/// 每个扇区字节数
			/// </summary>
			ushort wDataBytesPerSector;
			public ushort WDataBytesPerSector
			{
				get { return wDataBytesPerSector; }
				set { wDataBytesPerSector = value; }
			}
		}
		/// <summary>
		/// Per-sector metadata, 4+1+1+2 = 8 bytes. It is read before the erase and written back
		/// ahead of each sector's data.
		/// </summary>
		public struct SECTOR_INFO
		{
			/// <summary>
			/// All reserved bytes in flash.
			/// </summary>
			uint dwReserved1;
			public uint DwReserved1
			{
				get { return dwReserved1; }
				set { dwReserved1 = value; }
			}
			/// <summary>
			/// Reserved (used by OEM) byte in the sector.
			/// </summary>
			byte bOEMReserved;
			public byte BOEMReserved
			{
				get { return bOEMReserved; }
				set { bOEMReserved = value; }
			}
			/// <summary>
			/// Bad sector indicator. bBadBlock == 0xFF indicates a good block.
			/// </summary>
			byte bBadBlock;
			public byte BBadBlock
			{
				get { return bBadBlock; }
				set { bBadBlock = value; }
			}
			/// <summary>
			/// Reserved for future use.
			/// </summary>
			ushort wReserved2;
			public ushort WReserved2
			{
				get { return wReserved2; }
				set { wReserved2 = value; }
			}
		}
		/// <summary>
		/// Input for the sector IOCTLs: first absolute sector number and sector count.
		/// </summary>
		public struct IN_P
		{
			uint sector;
			public uint Sector
			{
				get { return sector; }
				set { sector = value; }
			}
			uint sectors;
			public uint Sectors
			{
				get { return sectors; }
				set { sectors = value; }
			}
		}

		/// <summary>
		/// 设置启动图片
		/// </summary>
		/// <param name="imgPath"></param>
		/// <returns></returns>
		public static bool UpdateBootLogo(string imgPath)
		{
			#region 准备及验证工作
			if (!File.Exists(imgPath))
			{
				Debug.WriteLine("图片文件不存在!");
				return false;
			}
			Bitmap bmp = new Bitmap(imgPath);
			if (bmp == null || bmp.Width != IMG_WIDTH || bmp.Height != IMG_HEIGHT)
			{
				Debug.WriteLine("图片必须为800宽600高");
				return false;
			}

			//转成bmp
			byte[] BootBuffer;
			using (MemoryStream ms = new MemoryStream())
			{

				// What gets stored is this BMP encoding, whatever the input format. At 24 bits per
				// pixel that is 800×600×3 = 1,440,000 pixel bytes plus headers, under the
				// 1,572,864-byte limit. At 32 bits it would be 1,920,000 bytes and be rejected.
				bmp.Save(ms, ImageFormat.Bmp);
				ms.Seek(0, SeekOrigin.Begin);
				BootBuffer = new byte[ms.Length];
				ms.Read(BootBuffer, 0, BootBuffer.Length);
			}
			bmp.Dispose();

			if (BootBuffer.Length > IMG_MAX_STORAGE)//大于1.5M
			{
				Debug.WriteLine("图片大于容量限制(" + IMG_MAX_STORAGE + ")" + "byte");
				return false;
			}

			//GET volume flashinfo
			IntPtr GhFile = Native.CreateFile("DSK1:", 0xC0000000, 0, IntPtr.Zero, 3, 0, IntPtr.Zero);
			// A value of -1 is the Win32 invalid-handle result, so both zero and -1 count as
			// failure.
			if (GhFile == IntPtr.Zero || GhFile == EmtryPtr)
			{
				Debug.WriteLine("获取文件DSK1:失败!可能系文件被占用");
				return false;
			}

			try
			{
			FLASH_INFO flashInfo = GetFlashInfo(GhFile);
			#endregion

			//从开始的块地址擦除
			long count = BootBuffer.Length / flashInfo.DwBytesPerBlock; //写入图片的整块数
			// With 131,072-byte blocks, a 1,440,054-byte image gives 10 full blocks and a
			// remainder of 129,334 bytes for an 11th block.
			long remain = BootBuffer.Length % flashInfo.DwBytesPerBlock; //写入图片的整块后部分
			// Starts one below the first block because each step increments before use.
			uint WriteBlockID = IMG_START_BLOCK - 1; //WriteBlockID当前写入的块号
			uint unUsableCount = 0;	//坏块和忙状态的块号个数，需要顺延位置、不能读写
			// WriteToBlock advances this by the bytes it copied, so each block takes the next
			// slice of the image.
			int dataOffset = 0;

			#region 写入整块
			// An unusable block uses up a block ID but not a count, so skipped blocks push the
			// image toward IMG_END_BLOCK.
			while (count > 0)                   
			{
				WriteBlockID++;
				// Running past the range fails the update. Blocks already written stay written.
				if (WriteBlockID > IMG_END_BLOCK)
				{
					Debug.WriteLine("存储的图片超出限制!" + IMG_MAX_STORAGE + ")byte");
					return false; //ERROR_INSUFFICIENT_BUFFER;
				}

				if (IsBlockUnUsable(GhFile, WriteBlockID))
				{
					unUsableCount++;
				}
				else
				{
					if (WriteToBlock(flashInfo, WriteBlockID, GhFile, BootBuffer, ref dataOffset))
					{
						count--;	//写入成功一块计数器减少						
					}
					else//写入失败
					{
						Debug.WriteLine("写入Flash块出错!");
						return false;
					}
				}
			}
			#endregion

			#region 写入余下
			// The tail goes into one more whole block. Its unused part is written as zeros.
			if (remain > 0)
			{
				WriteBlockID++;
				if (WriteBlockID > IMG_END_BLOCK)
				{
					Debug.WriteLine("存储的图片超出限制!" + IMG_MAX_STORAGE + ")byte");
					return false;
				}

				// Same skipping rule as for full blocks, starting after the last block written.
				while (IsBlockUnUsable(GhFile, WriteBlockID))
				{
					WriteBlockID++;
					unUsableCount++;
					if (WriteBlockID > IMG_END_BLOCK)
						return false;
				}
				if (WriteToBlock(flashInfo, WriteBlockID, GhFile, BootBuffer, ref dataOffset))
				{
				}
				else//写入失败
				{
					Debug.WriteLine("写入Flash块出错!");
					return false;
				}
			}
			#endregion
			return true;
			}
			finally
			{
				Native.CloseHandle(GhFile);
			}
		}

		/// <summary>
		/// 获取Flash块信息
		/// </summary>
		/// <param name="GhFile"></param>
		/// <returns></returns>
		private static FLASH_INFO GetFlashInfo(IntPtr GhFile)
		{
			byte[] lpInBuf, lpOutBuf;

			int structSize = Marshal.SizeOf(typeof(FLASH_INFO));
			int nBytesReturned = 0;
			lpInBuf = new byte[structSize];
			lpOutBuf = new byte[5000];

			int iRet = Native.DeviceIoControl(GhFile, FMD_IOCTL_GETINFO, lpInBuf, 0, lpOutBuf, 0, ref nBytesReturned, NullPtr);
			FLASH_INFO flashInfo = (FLASH_INFO)ByteToStruct(lpOutBuf, typeof(FLASH_INFO));

			return flashInfo;
		}

		/// <summary>
		/// 将数据写到Flash块的扇区
		/// </summary>
		/// <param name="flashinfo"></param>
		/// <param name="blockID"></param>
		/// <param name="GhFile"></param>
		/// <param name="data"></param>
		/// <param name="dataOffset"></param>
		/// <returns></returns>
		private static bool WriteToBlock(FLASH_INFO flashinfo, uint blockID, IntPtr GhFile, byte[] data, ref int dataOffset)
		{
			//读原有块数据，读前先计算数组长度，保证结构可以读全
			int structSize = Marshal.SizeOf(typeof(SECTOR_INFO));
			// Rewrites one whole block. It reads each sector's metadata, erases the block, then
			// writes each sector as old metadata plus the next data slice. It takes at most
			// DwBytesPerBlock bytes from data.
			byte[] bufData = new byte[flashinfo.DwBytesPerBlock];
			SECTOR_INFO[] sectorInfo = new SECTOR_INFO[flashinfo.WSectorsPerBlock];
			// Holds one sector as metadata plus data. With 2048-byte sectors this is 2148 bytes,
			// of which a write uses 8 + 2048 = 2056.
			byte[] bSectorInfo = new byte[flashinfo.WDataBytesPerSector + 100];

			int nBytes = 0;
			int i = 0;
			for (i = 0; i < flashinfo.WSectorsPerBlock; i++)
			{
				IN_P structIn_P = new IN_P();
				// Absolute sector number. For example, block 6 with 64 sectors per block starts at
				// sector 384.
				structIn_P.Sector = Convert.ToUInt32((uint)blockID * flashinfo.WSectorsPerBlock + i);
				structIn_P.Sectors = 1;
				byte[] Struct2ByteIn_P = StructToBytes(structIn_P, System.Runtime.InteropServices.Marshal.SizeOf(structIn_P));

				int iRet = Native.DeviceIoControl(GhFile, FMD_IOCTL_READSECTOR, Struct2ByteIn_P, 0, bSectorInfo, 1, ref nBytes, NullPtr);
				if (iRet == 0)
				{
					//ERROR_READ_DP_SECTOR;
					return false;
				}
				// Only the metadata prefix is kept, because the whole data area is rewritten.
				sectorInfo[i] = (SECTOR_INFO)ByteToStruct(bSectorInfo, typeof(SECTOR_INFO));
			}

			//os-driver问题要先进行ioctl擦除
			byte[] bb = BitConverter.GetBytes(blockID);
			// The erase also wipes the metadata, so it must come after the reads above.
			int iRet1 = Native.DeviceIoControl(GhFile, FMD_IOCTL_ERASEBLOCK, bb, 0, bSectorInfo, 0, ref nBytes, NullPtr);
			if (iRet1 == 0)
			{ // ERROR_ERASE_DP_BLOCK;
				return false;
			}


			//真实写                                   

			// Read partial block emulation.
			// Copy off partial block into media buffer

			byte[] bufferFirst = new byte[flashinfo.DwBytesPerBlock];

			// The last block may get fewer bytes. The rest of the zeroed buffer stays zero.
			int minCount = Math.Min(bufferFirst.Length, data.Length - dataOffset);
			Array.Copy(data, dataOffset, bufferFirst, 0, minCount);
			dataOffset += minCount;
			System.Buffer.BlockCopy(bufferFirst, 0, bufData, 0, bufferFirst.Length);

			int offset = 0;
			// 写扇区
			for (i = 0; i < flashinfo.WSectorsPerBlock; i++)
			{
				IN_P structIn_P = new IN_P();
				structIn_P.Sector = Convert.ToUInt32((uint)blockID * flashinfo.WSectorsPerBlock + i);
				structIn_P.Sectors = 1;
				byte[] Struct2ByteIn_P = StructToBytes(structIn_P, System.Runtime.InteropServices.Marshal.SizeOf(typeof(IN_P)));

				bufferFirst = StructToBytes(sectorInfo[i], System.Runtime.InteropServices.Marshal.SizeOf(typeof(SECTOR_INFO))); ;
				System.Buffer.BlockCopy(bufferFirst, 0, bSectorInfo, 0, bufferFirst.Length);
				// Buffer sent to the driver: SECTOR_INFO bytes first, then WDataBytesPerSector
				// data bytes.
				System.Buffer.BlockCopy(bufData, offset, bSectorInfo, structSize, flashinfo.WDataBytesPerSector);

				int iRet = Native.DeviceIoControl(GhFile, FMD_IOCTL_WRITESECTOR, Struct2ByteIn_P, 0, bSectorInfo, 0, ref nBytes, NullPtr);
				if (iRet == 0)
				{// ERROR_WRITE_DP_SECTOR;
					return false;
				}

				// Sectors per block times bytes per sector must not exceed DwBytesPerBlock, or the
				// BlockCopy above throws.
				offset += flashinfo.WDataBytesPerSector;
			}
			return true;
		}
		/// <summary>
		/// 把结构体转换为byte[]
		/// </summary>
		/// <param name="structObj"></param>
		/// <param name="size"></param>
		/// <returns></returns>
		private static byte[] StructToBytes(object structObj, int size)
		{
			byte[] bytes = new byte[size];
			IntPtr structPtr = Marshal.AllocHGlobal(size);

			//Copy object byte-to-byte to unmanaged memory. 
			Marshal.StructureToPtr(structObj, structPtr, false);

			//Copy data from unmanaged memory to a byte array. 
			Marshal.Copy(structPtr, bytes, 0, size);

			//release 
			Marshal.FreeHGlobal(structPtr);
			return bytes;
		}
		/// <summary>
		/// 把byte[]转换为结构体
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		private static object ByteToStruct(byte[] bytes, Type type)
		{
			int size = Marshal.SizeOf(type);
			// Returns null when too short. A caller casting the result to a struct then throws on
			// unboxing.
			if (size > bytes.Length)
			{
				return null;
			}
			//Allocate from the unmanaged memory. 
			IntPtr structPtr = Marshal.AllocHGlobal(size);

			//copy to allocated unmanaged memory 
			Marshal.Copy(bytes, 0, structPtr, size);

			//convert to specified object 
			object obj = Marshal.PtrToStructure(structPtr, type);

			//release unmanaged memory 
			Marshal.FreeHGlobal(structPtr);

			return obj;
		}

		/// <summary>
		/// 判断块是否可用
		/// </summary>
		/// <param name="GhFile"></param>
		/// <param name="BlockID"></param>
		/// <returns></returns>
		private static bool IsBlockUnUsable(IntPtr GhFile, uint BlockID)
		{
			uint Status, status;
			byte[] lpInBuf = new byte[4];
			byte[] lpOutBuf = new byte[4];
			int nBytesReturned = 0;

			// An invalid handle counts as unusable, so the block is skipped rather than written.
			if (GhFile == IntPtr.Zero || GhFile == EmtryPtr)
			{
				Debug.WriteLine("IsBlockUnUsable:, Invalid file handle.\r\n");
				return true;
			}

			lpInBuf = BitConverter.GetBytes(BlockID);
			//fill inbuffer with block ID
			int iRet = Native.DeviceIoControl(GhFile, FMD_IOCTL_GETBLOCKSTATUS, lpInBuf, 0, lpOutBuf, 0, ref nBytesReturned, NullPtr);
			if (iRet == 0)
				return true;
			Status = BitConverter.ToUInt32(lpOutBuf, 0);
			// If the IOCTL fails, the block counts as unusable. Other status
			// bits do not affect the result.
			status = Status & 2;

			//2 is BLOCK_STATUS_RESERVED 保留块
			if (status != 0)
				return true;
			else
				return false;
		}


		private static IntPtr EmtryPtr = new IntPtr(-1), NullPtr = new IntPtr(0);
	}
}
