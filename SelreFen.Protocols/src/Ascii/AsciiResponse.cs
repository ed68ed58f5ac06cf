/*
 * Holds the result of one ASCII exchange: the raw reply plus the address, status flag, command and
 * data that Parse extracts from it. Parse finds the command name in the reply, reads the address
 * and status from the colon-separated text before it, and takes the rest as data. When it cannot
 * do this, only the raw text is kept and IsOk stays false.
 */
using System;
using System.Text;
using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.Ascii
{
    public class AsciiResponse : IResponse
    {
        public string Response
        {
            get
            {
                return response;
            }
        }
        public byte Address
        {
            get
            {
                return address;
            }
        }
        public string Command
        {
            get
            {
                return command;
            }
        }
        public string Data
        {
            get
            {
                return data;
            }
        }

        public bool IsOk
        {
            get
            {
                return isOk;
            }
        }

        /// <summary>
        /// True for null, or for any response whose status flag was not set by Parse.
        /// </summary>
        public static bool IsNullOrNotOk(AsciiResponse response)
        {
            if (response == null)
                return true;
            else
                return response.isOk != true;
        }

        /// <summary>
        /// Needs both a successful status and data that begins with "OK" in any letter case.
        /// </summary>
        public static bool ResponsedDataIsOK(AsciiResponse response)
        {
            if (response == null || response.isOk != true)
                return false;
            else
                return response.Data.StartsWith("OK", StringComparison.OrdinalIgnoreCase);
        }

        //Fields
        string response = string.Empty;
        byte address = 0xff;
        string command = string.Empty;
        string data = string.Empty;
        bool isOk = false;

        //construct
        public static readonly AsciiResponse Empty = new AsciiResponse();
        private AsciiResponse() { }
        private AsciiResponse(string resp)
        {
            response = resp;
        }
        private AsciiResponse(string resp, bool status, byte address, string command, string data)
        {
            response = resp;
            isOk = status;
            this.address = address;
            this.command = command;
            this.data = data;
        }
        static readonly char separtor = ':';
        public static AsciiResponse Parse(string received, string command, char[] terminator)
        {
            if(string.IsNullOrEmpty(received) || string.IsNullOrEmpty(command))
                return Empty;

            int index = 0;      
            byte add = 0xff;    
            bool sta = false;  
            // A command written as "prefix:name" is matched by its second part; a bare command is
            // matched by itself.
            string[] commandItems = command.Split(separtor);

            string commandName = string.Empty;

            if (commandItems.Length == 1)
            {
                commandName = commandItems[0];
            }
            else
            {
                commandName = commandItems[1];
            }

            // Example: reply "1:F:RD:12\r", command "RD" and terminator '\r' give index 4. The
            // prefix "1:F:" splits to ["1","F",""], so the address is 1, the status is true and
            // the data is "12".
            if ((index = received.IndexOf(commandName)) != -1)
            {
                   
                string addsta = received.Substring(0, index);
                string[] items = addsta.Split(separtor);
                if (items.Length >= 2)
                {
                    try
                    {
                        // An address that is not a number from 0 to 255 leaves add at 0xff.
                        add = byte.Parse(items[0]);
                    }
                    catch { }

                    string data = received.Substring(index + commandName.Length);
                    // Leading colons and any trailing terminator characters are removed from the
                    // data.
                    string stringData = data.TrimStart(separtor).TrimEnd(terminator);

                    // Only the exact status text "F" marks the response as OK.
                    if (items[1].Equals("F"))
                    {
                        sta = true;
                    }

                    return new AsciiResponse(received, sta, add, command, stringData);
                }
            }

            // Reached when the command name is absent or fewer than two colon-separated items come
            // before it.
            return new AsciiResponse(received);
        }
    }
}
