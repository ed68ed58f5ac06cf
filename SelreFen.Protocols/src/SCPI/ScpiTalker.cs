/*
 * Parses replies received from an SCPI instrument against an expected response template and passes
 * the parsed result to the message's handler. Each instance owns one ScpiParser. That parser holds
 * the units added here and, during each call, the template as a temporary custom command.
 * ScpiMessage pairs the text to send with the template and handler, and CommandBuffer pairs a
 * received command with the client it came from.
 */
using System;
using SelreFen.Comm.Core;

namespace SelreFen.Protocols.SCPI
{
    public class ScpiTalker
    {
        private static ScpiTalker entity = new ScpiTalker();
        public static ScpiTalker Entity
        {
            get { return entity; }
        }
        private ScpiParser scpiParser = new ScpiParser();
       
        public ScpiTalker()
        {
        }
        
        public void AddUnit(UnitInfo unit)
        {
            scpiParser.AddCustomUnit(unit);
        }

        public void AddUnits(UnitInfo[] units)
        {
            foreach (UnitInfo unit in units)
                scpiParser.AddCustomUnit(unit);
        }
        
        public bool ProcessResponseMessage(ScpiMessage scpiMessage, string response, bool hasHeader)
        {
            // An empty template means no reply is expected, so the call succeeds without parsing.
            if (scpiMessage.ResponseMessage == string.Empty)
                return true;

            // Semicolons in both the template and the response become commas, so a multi-part
            // reply is parsed as the parameters of one command.
            string customInputCommand = scpiMessage.ResponseMessage.Replace(';', ',');
            response = string.Join(",", ScpiParser.SplitString(response, ';'));
            if (!hasHeader)
            {
                // A reply without a header gets the same placeholder header as the template so the
                // parser can match them.
                response = "HEADER " + response;
                customInputCommand = "HEADER " + customInputCommand;
            }
            scpiParser.AddCustomCommand(customInputCommand);
            CommandInfo info = scpiParser.GetCommandInfo(response);
            // Index 0 is the temporary entry as long as no other custom command is in this parser,
            // and this class adds none anywhere else.
            scpiParser.RemoveCustomCommandAt(0);

            if(info.ErrorMessage == CommandError.No_error)
            {
                // A parse error or an exception from the handler makes the result false.
                try
                {
                    scpiMessage.Handler(info);
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }
        
        public static void DoNothing(CommandInfo commandInfo)
        {

        }

    }

    /// <summary>
    /// Describes one exchange: the text to send, the reply template used by ProcessResponseMessage,
    /// and the handler that receives the parsed reply.
    /// </summary>
    public class ScpiMessage
    {
        private string sendMessage = string.Empty;
        public string SendMessage
        {
            get { return sendMessage; }
            set { sendMessage = value; }
        }

        private string responseMessage = string.Empty;
        public string ResponseMessage
        {
            get { return responseMessage; }
            set { responseMessage = value; }
        }

        private OnResponseEventHandler handler = null;
        public OnResponseEventHandler Handler
        {
            get { return handler; }
            set { handler = value; }
        }

        public ScpiMessage(string sendMsg, string responseMsg, OnResponseEventHandler eventHandler)
        {
            sendMessage = sendMsg;
            responseMessage = responseMsg;
            handler = eventHandler;
        }
    }

    /// <summary>
    /// Keeps the client with its command so ProcessCommand can reply to the sender.
    /// </summary>
    public class CommandBuffer
    {
        private string command;
        private IClient client;

        public CommandBuffer(string cmd, IClient client)
        {
            command = cmd;
            this.client = client;
        }

        public string Command
        {
            get { return command; }
            set { command = value; }
        }

        public IClient Client
        {
            get { return client; }
            set { client = value; }
        }
    }
}
