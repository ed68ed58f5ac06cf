/*
 * Runs an SCPI command server: raw command buffers from clients go through WriteToCommandBuffer
 * into a bounded queue, which a worker thread started by the constructor drains in arrival order.
 * Each command string is first offered to ProcessCommandHandle, and otherwise ProcessCommand
 * parses it with ScpiParser and calls the handler stored at the same index as the matched custom
 * command. ProcessCommand takes one out-buffer result per command, reading from Entity's buffer,
 * and sends the combined reply to the originating client. Failures are recorded in an error queue
 * and shown in SCPI-style status registers whose summary bits feed the status byte.
 */
using System;
using System.Text;
using System.Collections.Generic;

using System.Threading;
using SelreFen.Comm.Core;

namespace SelreFen.Protocols.SCPI
{
    public class ScpiListener
    {
        public delegate void LogFunctionHandler(Type type, string message);

        //Singleton Mode
        private static volatile ScpiListener entity = new ScpiListener();


        public static ScpiListener Entity
        {
            get { return entity; }
        }

        /// <summary>
        /// Global echo switch, checked by the output formatters for every command alongside each
        /// command's own echo request.
        /// </summary>
        private static bool echoEnabled;

        public static bool EchoEnabled
        {
            get { return echoEnabled; }
            set { echoEnabled = value; }
        }

        private ScpiParser scpiParser;
        /// <summary>
        /// Handlers are kept in the same order as the parser's custom command list. Every add,
        /// insert and remove updates both lists at the same index, so IndexInCustomCommands selects
        /// the right handler.
        /// </summary>
        private List<OnCommandEventHandler> CommandHandler;
        /// <summary>
        /// Last message passed to AddItemToErrorQueue. ProcessCommand resets it before each
        /// command, and AppendErrorToOutput writes it into ERROR replies.
        /// </summary>
        private string errorMessage;
        private List<string> errorQueue;
        /// <summary>
        /// -1 means the error queue has no limit.
        /// </summary>
        private int maxCountOfErrorQueue;
        private List<OutBufferElement> outBuffer;
        /// <summary>
        /// Tracked alongside outBuffer: set false on every write and true when a read removes the
        /// last element.
        /// </summary>
        private bool outBufferIsEmpty = true;
        /// <summary>
        /// Optional callbacks; Go logs each incoming command through LogInfo and each caught
        /// exception through LogError.
        /// </summary>
        public LogFunctionHandler LogInfo;
        public LogFunctionHandler LogError;
        /// <summary>
        /// Invoked when a command is dropped because the queue is full, or when ProcessCommand
        /// returns false.
        /// </summary>
        public Action BeepAction = null;

        private StatusByteRegister statusByte;
        private StatusByteEnableRegister statusByteEnable;
        private StandardEventStatusRegister standardEventStatus;
        private StandardEventStatusEnableRegister standardEventStatusEnable;
        private QuestionableDataStatusRegister questionableDataStatus;
        private QuestionableDataStatusEnableRegister questionableDataStatusEnable;
        private OperationStatusRegister operationStatus;
        private OperationStatusEnableRegister operationStatusEnable;

        /// <summary>
        /// Signalled by WriteToCommandBuffer to wake Go. Because it is auto-reset, a Set made while
        /// Go is busy stays pending, and the next WaitOne returns at once.
        /// </summary>
        private AutoResetEvent listenEvent = new AutoResetEvent(false);
        private List<CommandBuffer> commandBuffer = new List<CommandBuffer>();
        /// <summary>
        /// At most this many commands can wait, counting the one being processed; further ones are
        /// dropped.
        /// </summary>
        private int commandBufferSize = 10;

        /// <summary>
        /// Optional hook that gets the first chance at each command; returning true skips the
        /// built-in ProcessCommand.
        /// </summary>
        public Func<string, IClient, bool> ProcessCommandHandle = null;

        /// <summary>
        /// ScpiListener()
        /// </summary>
        public ScpiListener()
        {
            scpiParser = new ScpiParser();
            CommandHandler = new List<OnCommandEventHandler>();

            errorQueue = new List<string>();
            outBuffer = new List<OutBufferElement>();
            maxCountOfErrorQueue = -1;

            statusByte = StatusByteRegister.None;
            statusByteEnable = StatusByteEnableRegister.None;
            standardEventStatus = StandardEventStatusRegister.None;
            standardEventStatusEnable = StandardEventStatusEnableRegister.None;
            questionableDataStatus = QuestionableDataStatusRegister.None;
            questionableDataStatusEnable = QuestionableDataStatusEnableRegister.None;
            operationStatus = OperationStatusRegister.None;
            operationStatusEnable = OperationStatusEnableRegister.None;

            // The worker runs Go's endless loop and is not marked as a background thread. Every
            // constructed instance, including Entity, starts its own worker.
            Thread thread = new Thread(new ThreadStart(Go));
            thread.Start();

        }


        /// <summary>
        /// MaxCountOfErrorQueue
        /// </summary>
        public int MaxCountOfErrorQueue
        {
            get { return maxCountOfErrorQueue; }
            set { maxCountOfErrorQueue = value; }

        }

        public bool OutBufferIsEmpty
        {
            get { return outBufferIsEmpty; }
        }

        /// <summary>
        /// OutBufferDataIsByte
        /// </summary>
        public bool OutBufferDataIsByte
        {
            get
            {
                if (!outBufferIsEmpty)
                {
                    // The first queued element is the one the next read returns.
                    return outBuffer[0].IsBytes;
                }

                return false;
            }
        }

        /// <summary>
        /// StatusByte
        /// </summary>
        public StatusByteRegister StatusByte
        {
            get
            {
                return statusByte;
            }

            set
            {
                //清除request service位
                value = value & ~StatusByteRegister.RequestService;

                // The enable mask is used without its own request service bit, so only the other
                // enabled summary bits can raise request service.
                StatusByteEnableRegister rserv = statusByteEnable & ~StatusByteEnableRegister.RequestService;

                // Example: if value has ErrorQueue set and the enable mask includes ErrorQueue,
                // the stored byte gets ErrorQueue plus RequestService. With no overlap,
                // RequestService stays clear.
                if ((value & (StatusByteRegister)rserv) != 0)
                {
                    statusByte = value | StatusByteRegister.RequestService; ;
                }
                else
                {
                    statusByte = value;
                }


            }

        }


        /// <summary>
        /// StatusByteEnable
        /// </summary>
        public StatusByteEnableRegister StatusByteEnable
        {
            get { return statusByteEnable; }
            set { statusByteEnable = value; }

        }

        /// <summary>
        /// StandardEventStatus
        /// </summary>
        public StandardEventStatusRegister StandardEventStatus
        {
            get
            {
                return standardEventStatus;
            }
            set
            {
                standardEventStatus = value;

                // The summary bit is only updated while StandardEvent is enabled in the status
                // byte enable mask; otherwise StatusByte is left as it was. Writing through
                // StatusByte also recomputes request service.
                if ((statusByteEnable & StatusByteEnableRegister.StandardEvent) != 0)
                {
                    if ((standardEventStatus & (StandardEventStatusRegister)standardEventStatusEnable) != 0)
                    {
                        StatusByte |= StatusByteRegister.StandardEvent;                        
                    }
                    else
                    {
                        StatusByte &= ~StatusByteRegister.StandardEvent;                        
                    }
                }
            }
        }

        /// <summary>
        /// StandardEventStatusEnable
        /// </summary>
        public StandardEventStatusEnableRegister StandardEventStatusEnable
        {
            get { return standardEventStatusEnable; }
            set { standardEventStatusEnable = value; }

        }

        /// <summary>
        /// QuestionableDataStatus
        /// </summary>
        public QuestionableDataStatusRegister QuestionableDataStatus
        {
            get
            {
                return questionableDataStatus;
            }
            set
            {
                questionableDataStatus = value;

                // As with the standard event register, the QuestionableData summary bit follows
                // the enabled questionable bits only while that summary is enabled.
                if ((statusByteEnable & StatusByteEnableRegister.QuestionableData) != 0)
                {
                    if ((questionableDataStatus & (QuestionableDataStatusRegister)questionableDataStatusEnable) != 0)
                    {
                        StatusByte |= StatusByteRegister.QuestionableData;
                    }
                    else
                    {
                        StatusByte &= ~StatusByteRegister.QuestionableData;
                    }
                }
                

            }
        }

        /// <summary>
        /// QuestionableDataStatusEnable
        /// </summary>
        public QuestionableDataStatusEnableRegister QuestionableDataStatusEnable
        {
            get { return questionableDataStatusEnable; }
            set { questionableDataStatusEnable = value; }
    
        }

        /// <summary>
        /// OperationStatus
        /// </summary>
        public OperationStatusRegister OperationStatus
        {
            get
            {
                return operationStatus;
            }
            set
            {
                operationStatus = value;

                // The same rule applies to the OperationStatus summary bit.
                if ((statusByteEnable & StatusByteEnableRegister.OperationStatus) != 0)
                {
                    if ((operationStatus & (OperationStatusRegister)operationStatusEnable) != 0)
                    {
                        StatusByte |= StatusByteRegister.OperationStatus;
                    }
                    else
                    {
                        StatusByte &= ~StatusByteRegister.OperationStatus;
                    }
                }
            }
        }

        /// <summary>
        /// OperationStatusEnable
        /// </summary>
        public OperationStatusEnableRegister OperationStatusEnable
        {
            get { return operationStatusEnable; }
            set { operationStatusEnable = value; }

        }


        #region 错误队列操作

        /// <summary>
        /// FormatErrorMessage
        /// </summary>
        private string FormatErrorMessage(CommandInfo info)
        {
            // Error names use underscores, so No_error, for example, becomes "No error".
            string reason = info.ErrorMessage.ToString().Replace("_", " ");

            string str = string.Format("{0} {1}", info.HeaderPart, info.ParamPart);
            // Produces code,"reason;header params", where the code is the numeric value of the
            // parser's error.
            string log = string.Format("{0},\"{1};{2}\"", (int)info.ErrorMessage, reason, str.Trim());
            return log;
        }

        /// <summary>
        /// AddItemToErrorQueue()
        /// </summary>
        public void AddItemToErrorQueue(string errorMessage, ErrorType errorType)
        {
            this.errorMessage = errorMessage;

            // Example with a limit of 3: the first two messages are stored, the third becomes the
            // "Queue overflow" entry, and later ones are dropped until the queue shrinks. With -1,
            // every message is kept.
            if (maxCountOfErrorQueue == -1)
            {
                errorQueue.Add(errorMessage);
            }
            else if (errorQueue.Count + 1 < maxCountOfErrorQueue)
            {
                errorQueue.Add(errorMessage);
            }
            else if (errorQueue.Count + 1 == maxCountOfErrorQueue)
            {
                errorQueue.Add("-350,\"Queue overflow\"");
            }

            // The status bits below are set even when the message itself was dropped.
            if ((statusByteEnable & StatusByteEnableRegister.ErrorQueue) != 0)
            {
                StatusByte |= StatusByteRegister.ErrorQueue;
            }

            // ErrorType selects which standard event bit is raised; any other value raises none.
            if (errorType == ErrorType.CommandError)
            {
                StandardEventStatus |= StandardEventStatusRegister.CommandError;
            }
            else if (errorType == ErrorType.ExecutionError)
            {
                StandardEventStatus |= StandardEventStatusRegister.ExecutionError;
            }
            else if (errorType == ErrorType.DeviceSpecificError)
            {
                StandardEventStatus |= StandardEventStatusRegister.DeviceSpecificError;
            }
            else if(errorType == ErrorType.QueryError)
            {
                StandardEventStatus |= StandardEventStatusRegister.QueryError;
            }
        }

        /// <summary>
        /// GetItemFromErrorQueue()
        /// </summary>
        public string GetItemFromErrorQueue()
        {
            string msg = string.Empty;

            if (errorQueue.Count != 0)
            {
                // Entries come off the end of the list, so the most recently stored message is
                // returned first.
                msg = errorQueue[errorQueue.Count - 1];
                errorQueue.RemoveAt(errorQueue.Count - 1);
            }
            else
            {
                msg = "0,\"No error\"";
            }

            // The error queue summary bit is cleared once the list is empty, but only while that
            // summary is enabled.
            if (errorQueue.Count == 0)
            {
                if ((statusByteEnable & StatusByteEnableRegister.ErrorQueue) != 0)
                {
                    StatusByte &= ~StatusByteRegister.ErrorQueue;
                }
            }

            return msg;
        }

        /// <summary>
        /// ClearErrorQueue()
        /// </summary>
        public void ClearErrorQueue()
        {
            errorQueue.Clear();

            if ((statusByteEnable & StatusByteEnableRegister.ErrorQueue) != 0)
            {
                StatusByte &= ~StatusByteRegister.ErrorQueue;
            }
        }

        #endregion

        #region 输出缓冲区操作

        /// <summary>
        /// WriteToOutBuffer(string message)
        /// </summary>
        public void WriteToOutBuffer(string data)
        {
            outBuffer.Add(new OutBufferElement(data, false));
            outBufferIsEmpty = false;
        }

        /// <summary>
        /// WriteToOutBuffer(byte[] message)
        /// </summary>
        public void WriteToOutBuffer(byte[] data)
        {
            if (data != null && data.Length > 0)
            {
                // Bytes are stored as Base64 text so both kinds of output share one string list; a
                // null or empty array adds nothing.
                string datastr = Convert.ToBase64String(data);

                outBuffer.Add(new OutBufferElement(datastr, true));
                outBufferIsEmpty = false;
            }
        }

        /// <summary>
        /// ReadBytesFromOutBuffer()
        /// </summary>
        public byte[] ReadBytesFromOutBuffer()
        {
            if (!outBufferIsEmpty)
            {
                OutBufferElement info = outBuffer[0];
                outBuffer.RemoveAt(0);

                // ProcessCommand calls this only when the head element is marked as bytes.
                byte[] dat = Convert.FromBase64String(info.Data);
                if (outBuffer.Count == 0)
                {
                    outBufferIsEmpty = true;
                }

                return dat;
            }

            return null;
        }

        /// <summary>
        /// ReadStringFromOutBuffer()
        /// </summary>
        public string ReadStringFromOutBuffer()
        {
            if (!outBufferIsEmpty)
            {
                OutBufferElement info = outBuffer[0];
                outBuffer.RemoveAt(0);

                if (outBuffer.Count == 0)
                {
                    outBufferIsEmpty = true;
                }

                // Returns the stored text as is, which for a byte element is its Base64 form; an
                // empty buffer gives an empty string.
                return info.Data;
            }

            return string.Empty;
        }

        #endregion

        #region 指令操作

        public void AddCommand(SCommand command)
        {
            // The handler and command both go to the end of their lists, which keeps the two
            // indexes aligned.
            CommandHandler.Add(command.Handler);

            scpiParser.AddCustomCommand(command.Command);
        }

        public void InsertCommand(int index, SCommand command)
        {
            // An index outside 0..Count is ignored silently, leaving both lists unchanged.
            if (index < 0 || index > CommandHandler.Count)
            {
                return;
            }

            CommandHandler.Insert(index, command.Handler);

            scpiParser.InsertCustomCommand(index, command.Command);
        }

        public void AddCommands(SCommand[] commands)
        {
            foreach (SCommand cmd in commands)
            {
                CommandHandler.Add(cmd.Handler);

                scpiParser.AddCustomCommand(cmd.Command);
            }

        }

        public void InsertCommands(int index, SCommand[] commands)
        {
            foreach (SCommand cmd in commands)
            {
                // Each command lands one position after the previous one. The index advances even
                // when InsertCommand skips an out-of-range position.
                InsertCommand(index, cmd);

                index++;
            }
        }

        public bool RemoveCommand(string head)
        {
            // The lookup goes through the parser, so matching follows its header rules; the same
            // index is then removed from both lists.
            int index = FindCommandIndex(head);

            if (index == -1)
            {
                return false;
            }
            else
            {
                CommandHandler.RemoveAt(index);

                scpiParser.RemoveCustomCommandAt(index);

                return true;
            }


        }

        public bool RemoveCommandAt(int index)
        {
            // Returns false rather than throwing for an index outside the current range.
            if (index < 0 || index > CommandHandler.Count - 1)
            {
                return false;
            }

            CommandHandler.RemoveAt(index);

            scpiParser.RemoveCustomCommandAt(index);

            return true;

        }

        public CustomCommandInfo[] GetCommands()
        {
            return scpiParser.GetCustomCommands();

        }

        public CustomCommandInfo GetCommandAt(int index)
        {
            return scpiParser.GetCustomCommandAt(index);

        }

        public int FindCommandIndex(string head)
        {
            return scpiParser.FindCommandIndex(head);
        }
        #endregion

        #region 单位操作

        public void AddUnit(UnitInfo unit)
        {
            scpiParser.AddCustomUnit(unit);
        }

        public void AddUnits(UnitInfo[] units)
        {
            foreach (UnitInfo unit in units)
                scpiParser.AddCustomUnit(unit);
        }

        public bool RemoveUnit(string unitName)
        {
            return scpiParser.RemoveCustomUnit(unitName);
        }

        public UnitInfo[] GetUnits()
        {
            return scpiParser.GetCustomUnits();
        }

        #endregion

        #region 执行SCPI命令

        public bool ProcessCommand(string message, IClient client)
        {
            // One message can hold several commands, and they run in order.
            CommandInfo[] info = scpiParser.GetCommandsInfo(message);

            bool status = true;

            StringBuilder output = new StringBuilder();

            foreach (CommandInfo tmpInfo in info)
            {
                // Cleared for each command so an ERROR reply never carries a message from an
                // earlier command.
                errorMessage = string.Empty;

                if (tmpInfo.ErrorMessage == CommandError.No_error)
                {
                    try
                    {
                        // The parser's match index picks the handler from the list kept parallel
                        // to its custom commands.
                        tmpInfo.Success = CommandHandler[tmpInfo.IndexInCustomCommands](tmpInfo);
                        
                        // Each command consumes one out-buffer element. Byte output is sent to the
                        // client at once, while string output joins the combined reply.
                        if (OutBufferDataIsByte)
                        {
                            byte[] dataByte = Entity.ReadBytesFromOutBuffer();
                            client.Send(dataByte);

                        }
                        else
                        {
                            string dataStr = Entity.ReadStringFromOutBuffer();
                            AppendDataToOutput(tmpInfo, output, dataStr);
                        }

                        // A handler returning false stops the remaining commands, yet status stays
                        // true; only an exception or a parse error makes the method return false.
                        if (tmpInfo.Success == false)
                        {
                            break;
                        }
                    }
                    catch
                    {
                        tmpInfo.Success = false;

                        string reason = ExecutionError.Execution_error.ToString().Replace("_", " ");

                        string str = string.Format("{0} {1}", tmpInfo.HeaderPart, tmpInfo.ParamPart);
                        // Execution errors use code -200, in the same code,"reason;command" layout
                        // as parse errors.
                        string errorMsg = string.Format("{0},\"{1};{2}\"", -200, reason, str.Trim());

                        status = false;

                        // Queued before AppendErrorToOutput, because that method writes the
                        // errorMessage field this call sets.
                        AddItemToErrorQueue(errorMsg, ErrorType.ExecutionError);

                        AppendErrorToOutput(tmpInfo, output);

                        break;
                    }
                }
                else
                {
                    status = false;

                    // Parse errors are queued as command errors, and processing stops at the first
                    // one, so later commands in the message never run.
                    AddItemToErrorQueue(FormatErrorMessage(tmpInfo), ErrorType.CommandError);

                    AppendErrorToOutput(tmpInfo, output);

                    break;
                }

            }

            // Replies to all commands go out in one send; nothing is sent when no command produced
            // output.
            if (output.Length > 0)
                client.Send(output.ToString());

            return status;

        }

        #endregion



        #region 系统命令

        /// <summary>
        /// Handler for commands that need no action; it always reports success.
        /// </summary>
        public static bool DoNothing(CommandInfo commandInfo)
        {
            return true;
        }

        #endregion

        public void AppendErrorToOutput(CommandInfo info, StringBuilder output)
        {
            // Echo applies when the command's EchoState is not -1 and either the command asked for
            // echo or EchoEnabled is set. Without echo, errors add nothing to the reply.
            if (info.EchoState != -1 && (info.IsEcho || EchoEnabled))
            {
                if (output.Length > 0)
                {
                    output.Append(";");
                }

                output.Append(String.Format("{0},{1},{2}", info.HeaderPart, "ERROR", errorMessage));
            }
        }

        public void AppendDataToOutput(CommandInfo info, StringBuilder output, string data)
        {
            if (info.EchoState != -1 && (info.IsEcho || EchoEnabled))
            {
                if (output.Length > 0)
                {
                    output.Append(";");
                }

                // With echo, each command yields header,OK,data or header,ERROR,message, with ';'
                // between commands.
                if (info.Success)
                    output.Append(String.Format("{0},{1},{2}", info.HeaderPart, "OK", data));
                else
                    output.Append(String.Format("{0},{1},{2}", info.HeaderPart, "ERROR", errorMessage));

            }
            else
            {
                // Without echo, only non-empty data is added, so commands with no output leave no
                // empty field. Two queries returning "1" and "2" give "1;2".
                if(String.IsNullOrEmpty(data))
                    return;

                if (output.Length > 0)
                {
                    output.Append(";");
                }

                output.Append( data );
            }
        }

        /// <summary>
        /// Rounds half away from zero by adding or subtracting 0.5 and then truncating: 2.5 gives
        /// 3, -2.5 gives -3, and -2.4 gives -2.
        /// </summary>
        public static int DecimalRound(float value)
        {
            if (value >= 0)
            {
                return (int)(value + 0.5f);
            }
            else
            {
                return (int)(value - 0.5f);
            }
        }

        public void WriteToCommandBuffer(byte[] buffer, IClient client)
        {
            // Bytes are decoded as UTF-8, then whitespace and NUL characters are trimmed from both
            // ends.
            string rcmd = System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);
            rcmd = rcmd.Trim();
            string command = rcmd.Trim('\0');
            bool added = false;
            lock (commandBuffer)
            {
                // The count includes the command Go is still running, because Go removes it only
                // after processing.
                if (commandBuffer.Count < commandBufferSize)
                {
                    commandBuffer.Add(new CommandBuffer(command, client));
                    added = true;
                }
            }
            if (added)
            {
                listenEvent.Set();
            }
            else
            {
                #region Beep
                // A full queue drops the command, and BeepAction is the only signal that this
                // happened.
                if (BeepAction != null)
                    BeepAction.Invoke();
                #endregion
            }
        }

        private void Go()
        {
            while (true)
            {
                string buf = null;
                IClient cli = null;
                bool hasCommand = false;
                // The head is only read under the lock, not removed, so it keeps its slot in the
                // bounded queue while it runs.
                lock (commandBuffer)
                {
                    if (commandBuffer.Count > 0)
                    {
                        buf = commandBuffer[0].Command;
                        cli = commandBuffer[0].Client;
                        hasCommand = true;
                    }
                }

                if (hasCommand)
                {

                    
                    // Log lines show at most the first 200 characters of the command.
                    if (buf.Length > 200)
                    {
                        if (LogInfo != null)
                            LogInfo(typeof(ScpiListener), string.Format("Remote: {0},{1}", cli.ToString(), buf.Substring(0, 200)));
                    }
                    else
                    {
                        if (LogInfo != null)
                            LogInfo(typeof(ScpiListener), string.Format("Remote: {0},{1}", cli.ToString(), buf));
                    }


                    try
                    {
                        if (ProcessCommandHandle != null && ProcessCommandHandle(buf, cli))
                        {

                        }
                        else
                        {
                            // Reached when there is no hook or the hook returns false.
                            if (!ProcessCommand(buf, cli))
                            {
                                #region Beep
                                if (BeepAction != null)
                                    BeepAction.Invoke();
                                #endregion

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (LogError != null)
                            LogError(this.GetType(), string.Format("iComm: {0}", ex.Message));
                        
                    }
                    finally
                    {
                        // Removed in finally so a failing command cannot block the queue.
                        lock (commandBuffer)
                        {
                            commandBuffer.RemoveAt(0);
                        }
                    }

                    Thread.Sleep(10);
                }
                else
                {
                    // Blocks until WriteToCommandBuffer signals; the buffer is checked again after
                    // each wake.
                    listenEvent.WaitOne();
                }
            }
        }
    }

    /// <summary>
    /// One pending output result; IsBytes tells whether Data holds Base64-encoded bytes or plain
    /// text.
    /// </summary>
    public class OutBufferElement
    {
        private bool isBytes;

        public bool IsBytes
        {
            get { return isBytes; }
            set { isBytes = value; }
        }
        private string data;

        public string Data
        {
            get { return data; }
            set { data = value; }
        }

        public OutBufferElement()
        {
        }

        public OutBufferElement(string dat, bool isbyte)
        {
            data = dat;
            isBytes = isbyte;
        }
    }

    /// <summary>
    /// Pairs the command text given to the parser with the handler that AddCommand and
    /// InsertCommand store at the matching index.
    /// </summary>
    public class SCommand
    {
        private string command = string.Empty;

        public string Command
        {
            get { return command; }
        }
        private OnCommandEventHandler handler = null;

        public OnCommandEventHandler Handler
        {
            get { return handler; }
        }
        public SCommand(string cmd, OnCommandEventHandler eventHandler)
        {
            command = cmd;
            handler = eventHandler;
        }

    }
}
