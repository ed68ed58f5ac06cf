/*
 * Builds an addressed ASCII command frame. ToString renders the address as three decimal digits,
 * then a colon, the command text and the terminator, and GetBytes encodes that text as ASCII. In
 * proxied mode GetBytes instead sends the address as one raw byte, followed by the rest of the
 * frame minus its last character.
 */
using System;
using System.Text;

using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.Ascii
{
    public class AsciiCommand : ICommand
    {
        private byte address;
        private string command = String.Empty;
        private string terminator = "\0";
        private char[] responseTerminator = new char[] { '\0', '\r', '\n' };
        private bool isProxied = false;

        public byte Address { get { return address; } }
        public string Command { get { return command; } }

        public string Terminator
        {
            get { return terminator; }
        }

        public char[] ResponseTerminator
        {
            get { return responseTerminator; }
        }

        public AsciiCommand(byte address, string command, bool isProxied)
            : this(address, command, "\0", null, isProxied)
        {
        }

        public AsciiCommand(byte address, string command)
            : this(address, command, "\0", null, false)
        {
        }

        public AsciiCommand(byte address, string command, string terminator, char[] respTerminator, bool isProxied)
        {
            this.address = address;
            if (!String.IsNullOrEmpty(command))
                this.command = command.TrimStart(':');
            this.terminator = terminator;
            // A null array keeps the default set of NUL, CR and LF.
            if (respTerminator != null) responseTerminator = respTerminator;
            this.isProxied = isProxied;
        }

        public byte[] GetBytes()
        {
            if (isProxied)
            {
                var cmd = ToString();
                // For address 5, command 'AB' and a NUL terminator, the 7-character text '005:AB'
                // plus NUL becomes 4 bytes: 5, ':', 'A', 'B'.
                var bytes = new byte[cmd.Length - 3];
                bytes[0] = address;
                Encoding.ASCII.GetBytes(cmd, 3, cmd.Length - 3 - 1, bytes, 1);
                return bytes;
            }
            else return Encoding.ASCII.GetBytes(ToString());
        }

        public override string ToString()
        {
            return String.Format("{0:d3}:{1}{2}", address, command, Terminator);
        }
    }
}
