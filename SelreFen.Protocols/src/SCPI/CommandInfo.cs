using System;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// One parsed command: its header and parameter text, the definition it matched and its
    /// parsed parameters, or the error that stopped the parse.
    /// </summary>
    public class CommandInfo
    {
        private string headerPart = String.Empty;
        private string paramPart = String.Empty;
        private int[] numericSuffix = null;
        private CommandError errorMessage = CommandError.No_error;
        private int indexInCustomCommands = -1;
        private string cmdInCustomCommands = String.Empty;
        private ParameterInfo[] paramInfo = null;
        private bool isEcho = false;
        private bool success = false;
        private int echoState = 0;

        /// <summary>
        /// The header as received, e.g. "JSON:TDIN:SE?".
        /// </summary>
        public string HeaderPart
        {
            get { return headerPart; }
            set { headerPart = value; }
        }

        /// <summary>
        /// The parameter text after the header's space, trimmed.
        /// </summary>
        public string ParamPart
        {
            get { return paramPart; }
            set { paramPart = value; }
        }

        /// <summary>
        /// One value per "#" keyword of the definition (1 when none was typed); null when the
        /// definition has none.
        /// </summary>
        public int[] NumericSuffix
        {
            get { return numericSuffix; }
            set { numericSuffix = value; }
        }

        public CommandError ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        /// <summary>
        /// Index of the matched definition (and of its handler); -1 when none matched.
        /// </summary>
        public int IndexInCustomCommands
        {
            get { return indexInCustomCommands; }
            set { indexInCustomCommands = value; }
        }

        /// <summary>
        /// The matched definition, head and parameters joined by a space.
        /// </summary>
        public string CmdInCustomCommands
        {
            get { return cmdInCustomCommands; }
            set { cmdInCustomCommands = value; }
        }

        /// <summary>
        /// One entry per defined parameter; an omitted optional one holds its default.
        /// </summary>
        public ParameterInfo[] ParamInfo
        {
            get { return paramInfo; }
            set { paramInfo = value; }
        }

        public bool IsEcho
        {
            get { return isEcho; }
            set { isEcho = value; }
        }

        /// <summary>
        /// What the handler returned.
        /// </summary>
        public bool Success
        {
            get { return success; }
            set { success = value; }
        }

        /// <summary>
        /// -1 turns the echo off for this command.
        /// </summary>
        public int EchoState
        {
            get { return echoState; }
            set { echoState = value; }
        }
    }
}
