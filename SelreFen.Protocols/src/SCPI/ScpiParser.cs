/*
 * Parses SCPI-style messages against a table of custom command definitions and custom units that
 * the caller loads beforehand. GetCommandsInfo splits a message on semicolons and puts the root of
 * the last matched command in front of relative pieces. It hands each piece to GetCommandInfo,
 * which separates header from parameters, looks the header up, reads numeric header suffixes,
 * checks the parameter text against the definition's regex and converts each parameter into a
 * typed ParameterInfo. Conversion tries each allowed type in order and, when optional parameters
 * are left out, tries every placement of the supplied values.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Globalization;
using SelreFen.Protocols;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Parser of SCPI command
    /// </summary>
    public class ScpiParser
    {
        /// <summary>
        /// Regular expression of numeric
        /// </summary>
        public const string NumRegexExpression = @"\s*([-|+]?(\.\d|\d+\.|\d)\d*\s*(e\s*(\-\d|\+\d|\d)\d*)?|#b[0|1]+|#q[0-7]+|#h[0-9a-f]+)\s*";

        /// <summary>
        /// Regular expression of string(using quoted)
        /// </summary>
        public const string StrRegexExpression = @"\s*("".*""|'.*')\s*";

        /// <summary>
        /// Regular expression of string(using unquoted)
        /// </summary>
        public const string UnqstrRegexExpression = @"[^,]+";

        /// <summary>
        /// Regular expression of numeric list
        /// </summary>
        public const string NumListRegexExpression = @"\s*\((\d+|(\d+:\d+))(,\d+|(,\d+:\d+))*\)\s*";

        /// <summary>
        /// Regular expression of block data
        /// </summary>
        public const string BlockDataRegexExpression = @"\s*#\d.*\s*";

        /// <summary>
        /// Consulted when a numeric parameter is scaled to its base unit and when {'name'}
        /// placeholders in a definition's parameter regex are expanded; AddCustomUnit and
        /// RemoveCustomUnit change what these lookups see.
        /// </summary>
        private CustomUnitCollection custUnitCollection;

        /// <summary>
        /// Definitions that headers are matched against; the index found here is what
        /// CommandInfo.IndexInCustomCommands reports.
        /// </summary>
        private CustomCommandCollection custCommandCollection;

        /// <summary>
        /// Constructor of ScpiParser
        /// </summary>
        public ScpiParser()
        {
            // Every later add, remove and lookup on this parser goes through these two objects,
            // which belong to this instance.
            custUnitCollection = new CustomUnitCollection();
            custCommandCollection = new CustomCommandCollection();
        }

        /// <summary>
        /// This function is to add one custom unit. <para />
        /// The function of custom unit allow to user to extend more units.
        /// The original units are defined in UNIT_TYPE.cs and UNIT_CONV_FACTOR.cs.
        /// </summary>
        /// <param name="unitType">UnitType</param>
        /// <param name="unitName">If unitName are same with the units in UNIT_TYPE.cs((such as "V", "A"), 
        ///                        the behavior of unit replaced.</param>
        /// <param name="bUnit">Base unit</param>
        /// <param name="convFactor">Conversion factor between custom unit and base unit</param>
        public void AddCustomUnit(UnitType unitType, string unitName, string bUnit, double convFactor)
        {
            custUnitCollection.Add(unitType, unitName, bUnit, convFactor);
        }

        /// <summary>
        /// Another function for adding custom unit
        /// </summary>
        /// <param name="unit">UnitInfo</param>
        public void AddCustomUnit(UnitInfo unit)
        {
            custUnitCollection.Add(unit);
        }

        /// <summary>
        /// This function is to find the custom unit by its name, then remove 
        /// it from custom unit collection. <para />
        /// It should be noted that this function cannot remove the original units
        /// defined in UNIT_TYPE.cs and UNIT_CONV_FACTOR.cs.
        /// </summary>
        /// <param name="unitName">Unit name for remove</param>
        /// <returns>If not found the unit, return false;
        ///          otherwise, return true</returns>
        public bool RemoveCustomUnit(string unitName)
        {
            return custUnitCollection.RemoveByName(unitName);
        }

        /// <summary>
        /// This function is to get all of custom units, 
        /// </summary>
        public UnitInfo[] GetCustomUnits()
        {
            return custUnitCollection.GetAll();
        }

        /// <summary>
        /// This function is to add one custom command into command collection
        /// </summary>
        /// <param name="cmd">Custom command</param>
        public void AddCustomCommand(string cmd)
        {
            custCommandCollection.Add(cmd);
        }

        /// <summary>
        /// Insert one custom command into command collection specific position
        /// </summary>
        /// <param name="index">Command position</param>
        /// <param name="cmd">Custom command</param>
        public void InsertCustomCommand(int index, string cmd)
        {
            custCommandCollection.Insert(index, cmd);
        }

        /// <summary>
        /// This function is to find the specific custom command by its header, 
        /// then remove it from custom commands. 
        /// </summary>
        /// <param name="head">The header of custom command</param>
        /// <returns>If not found the custom command, return false.
        ///          otherwise, return true.</returns>
        public bool RemoveCustomCommand(string head)
        {
            return custCommandCollection.Remove(head);
        }

        /// <summary>
        /// Remove the custom command from command collection by its index
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Return true or false</returns>
        public bool RemoveCustomCommandAt(int index)
        {
            return custCommandCollection.RemoveAt(index);
        }

        /// <summary>
        /// This function is to get all of custom commands
        /// </summary>
        /// <returns>All of custom commands</returns>
        public CustomCommandInfo[] GetCustomCommands()
        {
            return custCommandCollection.GetAll();
        }

        /// <summary>
        /// This function is to get the custom command by its index
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>CustomCommandInfo</returns>
        public CustomCommandInfo GetCustomCommandAt(int index)
        {
            return custCommandCollection.GetOne(index);
        }

        /// <summary>
        /// This function is to get the index of specified command in the command collection
        /// </summary>
        /// <param name="head">Command head</param>
        /// <returns>Index of command or '-1' for not found</returns>
        public int FindCommandIndex(string head)
        {
            // This is the same lookup GetCommandInfo uses to match a header, so it shows whether a
            // header would be recognized.
            return custCommandCollection.FindIndex(head);
        }

        /// <summary>
        /// This function is to parse, analyze and get the information of sent command, 
        /// and finnally return them. <para />
        /// Normally, client programs of SCPI communication 3 layers can use this function to 
        /// analyze sent commands and return the command information, such as command index 
        /// in custom commands, numeric suffix, separate header and parameter, parameter infomation 
        /// and so on.
        /// </summary>
        /// <param name="message">User message</param>
        /// <returns>Command information is consist of user message</returns>
        public CommandInfo[] GetCommandsInfo(string message)
        {
            // Semicolons inside quotes or parentheses do not split. The result holds one
            // CommandInfo per piece, empty pieces included, so indices line up with the message.
            string[] inputCmdGroups = SplitString(message, ';');           
            // Header prefix carried from piece to piece; it starts empty and changes only after a
            // piece parses without error.
            string root = String.Empty;
            CommandInfo[] cmdInfos = new CommandInfo[inputCmdGroups.Length];
            for (int i = 0; i < inputCmdGroups.Length; i++)
            {
                inputCmdGroups[i] = inputCmdGroups[i].Trim();
                if (inputCmdGroups[i] != String.Empty)
                {
                    // A piece starting with neither ':' nor '*' is relative and gets the current
                    // root in front; for example, root ':SOURce:' turns 'CURR 2' into
                    // ':SOURce:CURR 2'.
                    if ( (inputCmdGroups[i][0] != ':') && (inputCmdGroups[i][0] != '*') )
                    {
                        inputCmdGroups[i] = root + inputCmdGroups[i];
                    }
                    cmdInfos[i] = GetCommandInfo(inputCmdGroups[i]);
                    // The test runs after prefixing, so a relative piece whose root begins with
                    // ':' also qualifies. A '*' piece updates the root only while it is empty, and
                    // a piece with an error leaves the old root in place.
                    if ( ((inputCmdGroups[i][0] == ':') || (root == String.Empty)) &&
                          (cmdInfos[i].ErrorMessage == CommandError.No_error) )
                    {
                        // The root comes from the matched definition, not from the typed text.
                        // CmdInCustomCommands is the definition head, a space and its parameter
                        // spec, so the text before the first space is the defined head.
                        int spaceIndexInCustomCmd = cmdInfos[i].CmdInCustomCommands.IndexOf(' ');
                        String headPartInCustomCmd;
                        if (spaceIndexInCustomCmd == -1) //no parameter
                        {
                            headPartInCustomCmd = cmdInfos[i].CmdInCustomCommands;
                        }
                        else
                        {
                            headPartInCustomCmd = cmdInfos[i].CmdInCustomCommands.Substring(0, spaceIndexInCustomCmd);
                        }
                        if (headPartInCustomCmd.IndexOf('#') != -1)
                        {
                            // Suffix specs such as '#(1:4)' are removed so their colon is not
                            // taken for a level separator.
                            headPartInCustomCmd = Regex.Replace(headPartInCustomCmd, "#\\([^\\(\\)]*\\)", "");
                        }
                        // Everything up to and including the last colon is kept, and optional-node
                        // brackets are then removed. For example, ':OUTPut[:STATe]' gives
                        // ':OUTPut[:' and then ':OUTPut:'. A head with no colon, such as '*RST',
                        // gives an empty root.
                        int indexOfLastColon = headPartInCustomCmd.LastIndexOf(':');
                        root = headPartInCustomCmd.Substring(0, indexOfLastColon + 1);
                        root = root.Replace("[", String.Empty).Replace("]", String.Empty);
                    }
                }
                else
                {
                    // Empty pieces, from ';;' or a trailing ';', get a default CommandInfo and
                    // never touch the root.
                    cmdInfos[i] = new CommandInfo();
                }
            }            
            return cmdInfos;
        }


        /// <summary>
        /// Before using this function, all of commands may be loaded into custom command collection.
        /// This function can analyze and extract the command header, suffix, parameter and relative 
        /// information from user's SCPI command, finally return the information. Client program of
        /// communication 3 layers can use the returned command informaiton to process next step.
        /// </summary>
        /// <param name="message">User message</param>
        /// <returns>The information of command</returns>
        public CommandInfo GetCommandInfo(string message)
        {
            // Only the first ';'-separated piece is examined; anything after it is ignored by this
            // method.
            string[] inputCmdGroups = SplitString(message, ';');
            string curInputCmd = inputCmdGroups[0].Trim();
            CommandInfo cmdInfo = new CommandInfo();
            // Blank input returns a default CommandInfo without any collection lookup.
            if (curInputCmd == String.Empty)
            {
                return cmdInfo;
            }
            // The header ends at the first space, and everything after it, trimmed, is the
            // parameter text.
            string[] cmdParts = SplitCommand(curInputCmd);
            cmdInfo.HeaderPart = cmdParts[0];
            cmdInfo.ParamPart = cmdParts[1];
            // -1 means no definition matches, which leads to Command_header_error and no further
            // work.
            int index = custCommandCollection.FindIndex(cmdInfo.HeaderPart);
            if (index != -1)
            {
                CustomCommandInfo customCmdInfo = custCommandCollection.GetOne(index);
                CommandError suffixError;
                // NumericSuffix is null when the definition has no '#'. An out-of-range suffix
                // stops here, leaving the index, parameters and IsEcho unset.
                cmdInfo.NumericSuffix = GetSuffix(cmdInfo.HeaderPart, customCmdInfo.Head, out suffixError);
                cmdInfo.ErrorMessage = suffixError;
                if (cmdInfo.ErrorMessage == CommandError.No_error)
                {
                    cmdInfo.IndexInCustomCommands = index;
                    // CmdInCustomCommands always contains a space, because the separator is added
                    // even when Param is empty.
                    cmdInfo.CmdInCustomCommands = customCmdInfo.Head + " " + customCmdInfo.Param;
                    // The parameter text is validated as a whole first. Conversion runs only if
                    // that passes and the definition declares parameters.
                    cmdInfo.ErrorMessage = CheckParameter(cmdInfo.ParamPart, customCmdInfo);
                    if (cmdInfo.ErrorMessage == CommandError.No_error)
                    {
                        if (customCmdInfo.Param != String.Empty)
                        {
                            // suffixError is reused here as the out variable for the conversion's
                            // error.
                            cmdInfo.ParamInfo = GetParametersInfo(cmdInfo.ParamPart, customCmdInfo.CustomParamAttr, out suffixError);
                            cmdInfo.ErrorMessage = suffixError;
                        }
                    }
                    // IsEcho is set whenever the suffix check passed, even if the parameter check
                    // failed. It matches headers ending in ':ECHO' or ':ECHO?' in any letter case.
                    cmdInfo.IsEcho = Regex.IsMatch(cmdInfo.HeaderPart, @"^.*:ECHO(\?)?$", RegexOptions.IgnoreCase);
                }
            }
            else
            {
                cmdInfo.ErrorMessage = CommandError.Command_header_error;
            }
            return cmdInfo;
        }

        /// <summary>
        /// Get parameter information in once function calling
        /// </summary>
        /// <param name="inputParam">Intput parameters</param>
        /// <param name="paramAttr">Hold multi-parameters with different types</param>
        /// <param name="error">Error code</param>
        /// <returns>Parameter information</returns>
        private ParameterInfo[] GetParametersInfo(string inputParam, CustomParameterAttr[] paramAttr, out CommandError error)
        {
            error = CommandError.No_error;
            // With no attributes there is nothing to convert, so null is returned with No_error.
            if (paramAttr == null)
            {
                return null;
            }
            // Values are split with the same quote- and parenthesis-aware rule CheckParameter used
            // to count them.
            string[] splitedParams = SplitString(inputParam, ','); //splited string parameters
            ParameterInfo[] paramInfo = new ParameterInfo[paramAttr.Length];
            int count = 0;
            // count is the number of optional attributes, the positions a missing value may belong
            // to.
            for (int i = 0; i < paramAttr.Length; i++) //get the count of optional parameters in current command
            {
                if (paramAttr[i].IsOptional)
                {
                    count++;
                }
            }
            // subCount is the number of omitted values. For example, with three attributes, the
            // last two optional, and two values given, count is 2 and subCount is 1, so
            // GetCombinations(2, 1) yields rows [T,F] and [F,T].
            int subCount = paramAttr.Length - splitedParams.Length;
            bool[,] paramCombination = GetCombinations(count, count - subCount);
            // Each row is widened to all attributes, with mandatory positions always true, so the
            // rows above become [T,T,F] and [T,F,T]: the second value belongs either to the second
            // or to the third attribute.
            bool[,] paramCombContainManda = new bool[paramCombination.GetLength(0), paramAttr.Length];
            for (int i = 0; i < paramCombContainManda.GetLength(0); i++)
            {
                int j = 0;
                for (int k = 0; k < paramAttr.Length; k++)
                {
                    if (paramAttr[k].IsOptional)
                    {
                        paramCombContainManda[i, k] = paramCombination[i, j];
                        j++;
                    }
                    else
                    {
                        paramCombContainManda[i, k] = true;
                    }
                }
            }
            // Rows are tried in order, and the first row in which every supplied value converts is
            // returned. The paramInfo array is shared between rows, so entries from a failed row
            // are overwritten by the next.
            for (int i = 0; i < paramCombContainManda.GetLength(0); i++)
            {
                int j = 0;
                int k = 0;
                for (k = 0; k < paramAttr.Length; k++)
                {
                    if (paramCombContainManda[i, k])
                    {
                        // j walks the supplied values in order. A null result means the value fits
                        // none of the attribute's types, and the row is abandoned.
                        paramInfo[k] = GetParameterInfo(splitedParams[j].Trim(), paramAttr[k], out error);
                        if (paramInfo[k] == null)
                        {
                            break;
                        }
                        j++;
                    }
                    else
                    {
                        // A position marked false was omitted and gets the attribute's default
                        // through the empty-text path.
                        paramInfo[k] = GetParameterInfo(String.Empty, paramAttr[k], out error);
                    }
                }
                // k reaches the end only when no break happened, meaning every supplied value
                // converted.
                if (k == paramAttr.Length)
                {
                    return paramInfo;
                }
            }
            // No row worked. null is returned, and error keeps whatever the last GetParameterInfo
            // call set.
            return null;
        }

        /// <summary>
        /// Get the information of parameters belong to one command
        /// </summary>
        /// <param name="inputParam">The parameters of current command</param>
        /// <param name="paramAttr">Custom parameter attribution</param>
        /// <param name="error">Error code</param>
        /// <returns>ParameterInfo</returns>
        private ParameterInfo GetParameterInfo(string inputParam, CustomParameterAttr paramAttr, out CommandError error)
        {
            error = CommandError.No_error;
            if (paramAttr == null)
            {
                return null;
            }
            ParameterInfo paramInfo;
            // The fallback carries the attribute's default value and type with IsDefault true. The
            // default unit is kept only when the default type is numeric.
            if (paramAttr.DefaultType != ParameterType.Numeric)
            {
                paramInfo = new ParameterInfo(paramAttr.DefaultValue, paramAttr.DefaultType, NumericSubType.None, String.Empty, true);
            }
            else
            {
                paramInfo = new ParameterInfo(paramAttr.DefaultValue, paramAttr.DefaultType, NumericSubType.None, paramAttr.DefaultUnit, true);
            }
            // Empty text means the parameter was omitted, so the default is the answer.
            if (inputParam == String.Empty)
            {
                return paramInfo;
            }
            // OptionalTypes are tried in their declared order, and the first type that accepts the
            // text wins. Order therefore decides text such as '1', which both Numeric and Boolean
            // accept.
            for (int i = 0; i < paramAttr.OptionalTypes.Length; i++)
            {
                string optionalValue;
                switch (paramAttr.OptionalTypes[i])
                {
                    case ParameterType.Numeric:
                        bool hasUnit;
                        // A unit token after the number is accepted only when the attribute names
                        // a default unit.
                        if (paramAttr.DefaultUnit == String.Empty)
                        {
                            hasUnit = false;
                        }
                        else
                        {
                            hasUnit = true;
                        }
                        if (IsNumeric(inputParam, hasUnit))
                        {
                            return ParseToNumeric(inputParam, paramAttr.DefaultUnit, out error);
                        }
                        break;
                        
                    case ParameterType.Boolean:
                        // A Boolean is written as a plain number with no unit, and ParseToBoolean
                        // reduces it to '0' or '1'.
                        if (IsNumeric(inputParam, false))
                        {
                            return ParseToBoolean(inputParam, out error);
                        }
                        break;

                    case ParameterType.Character:
                         optionalValue = inputParam.Trim();
                         for (int j = 0; j < paramAttr.OptionalValues.Length; j++)
                         {
                             // Each allowed keyword becomes an anchored regex in which every run
                             // of lowercase letters is optional and each space matches one or more
                             // spaces. 'CURRent' thus accepts 'CURR' or 'current' in any case, but
                             // not 'CURRE'.
                             string replacedOptionalValue = Regex.Replace(paramAttr.OptionalValues[j], "(?<name>[a-z]+)", "(${name})?"); //make [Toogle], [Current]
                             replacedOptionalValue = "^" + replacedOptionalValue.Replace(" ", "[ ]+") + "$";
                             if (Regex.IsMatch(optionalValue, replacedOptionalValue, RegexOptions.IgnoreCase))
                             {
                                 paramInfo.Type = ParameterType.Character;
                                 // The stored value is the keyword as defined, not as typed, so
                                 // callers compare against the definition's spelling.
                                 paramInfo.Value = paramAttr.OptionalValues[j];
                                 paramInfo.Unit = String.Empty;
                                 paramInfo.SubType = NumericSubType.None;
                                 paramInfo.IsDefault = false;
                                 return paramInfo;
                             }
                         }
                         break;

                    case ParameterType.QuoteStr:
                        if (IsQuoteStr(inputParam))
                        {
                            // The opening quote character must appear an even number of times,
                            // counting both outer quotes.
                            if (CountOf(inputParam, inputParam[0]) % 2 != 0)
                            {
                                error = CommandError.Invalid_string_data;
                                return null;
                            }
                            // With more than two quotes, every inner quote must be doubled, and a
                            // lone inner quote gives Invalid_string_data. For example, 'it''s'
                            // passes and is stored as 'it's' with its outer quotes kept.
                            if (CountOf(inputParam, inputParam[0]) > 2)
                            {
                                for (int j = 1; j < inputParam.Length - 2; j++)
                                {
                                    if (inputParam[j] == inputParam[0] && inputParam[j + 1] == inputParam[0])
                                    {
                                        j = j + 2;
                                    }
                                    else if (inputParam[j] == inputParam[0] && inputParam[j + 1] != inputParam[0])
                                    {
                                        error = CommandError.Invalid_string_data;
                                        return null;
                                    }
                                }
                                if (inputParam[0] == '\'')
                                {
                                    paramInfo.Value = '\'' + inputParam.Substring(1, inputParam.Length - 2).Replace("''", "'") + '\'';
                                }
                                else
                                {
                                    paramInfo.Value = '\"' + inputParam.Substring(1, inputParam.Length - 2).Replace("\"\"", "\"") + '\"';
                                }
                            }
                            else
                            {
                                // A plain quoted string is stored with its quotes.
                                paramInfo.Value = inputParam;
                            }
                            paramInfo.Type = ParameterType.QuoteStr;
                            paramInfo.Unit = String.Empty;
                            paramInfo.SubType = NumericSubType.None;
                            paramInfo.IsDefault = false;
                            return paramInfo;
                        }
                        break;

                    // UnquoStr accepts any non-empty text, so types listed after it in
                    // OptionalTypes are not tried for such text.
                    case ParameterType.UnquoStr:
                        paramInfo.Type = ParameterType.UnquoStr;
                        paramInfo.Value = inputParam;
                        paramInfo.Unit = String.Empty;
                        paramInfo.SubType = NumericSubType.None;
                        paramInfo.IsDefault = false;
                        return paramInfo;

                    case ParameterType.NumericList:
                        if (IsNumericList(inputParam))
                        {
                            paramInfo.Type = ParameterType.NumericList;
                            // The parentheses are stripped, so '(1,3:5)' is stored as '1,3:5'.
                            paramInfo.Value = inputParam.Substring(1, inputParam.Length - 2);
                            paramInfo.Unit = String.Empty;
                            paramInfo.SubType = NumericSubType.None;
                            paramInfo.IsDefault = false;
                            return paramInfo;
                        }
                        break;

                    case ParameterType.BlockData:
                        if (IsBlockData(inputParam))
                        {
                            // The digit after '#' (its character code minus 48, the code of '0')
                            // says how many length digits follow. For '#15hello' that is 1 digit
                            // giving length 5, and the total 5+1+2 = 8 must equal the text length.
                            int len = inputParam[1] - 48;
                            // A zero digit marks indefinite length, for which no length check is
                            // made.
                            if (len != 0)
                            {
                                try
                                {
                                    int dataLen = int.Parse(inputParam.Substring(2, len));
                                    if (inputParam.Length != (dataLen + len + 2))
                                    {
                                        error = CommandError.Invalid_block_data;
                                        return null;
                                    }
                                }
                                catch
                                {
                                    // A length field that is not a valid number, or that runs past
                                    // the end of the text, also gives Invalid_block_data.
                                    error = CommandError.Invalid_block_data;
                                    return null;
                                }
                            }
                            return ParseToBlockData(inputParam);
                        }
                        break;
                }
            }
            // No listed type accepted the text. null tells GetParametersInfo to try another
            // placement, and error stays No_error.
            return null;
        }

        /// <summary>
        /// Check parameter is or not conformed to the definition of custom command
        /// </summary>
        private CommandError CheckParameter(string inputParam, CustomCommandInfo customCommandInfo)
        {
            // A definition without parameters accepts only empty parameter text.
            if ((customCommandInfo.Param == String.Empty) && (inputParam == String.Empty))
            {
                return CommandError.No_error;
            }
            else if ( (customCommandInfo.Param == String.Empty) && (inputParam != String.Empty) )
            {
                return CommandError.Parameter_not_allowed;
            }
            else if (CountOf(inputParam, '(') != CountOf(inputParam, ')'))
            {
                // Unbalanced parentheses are rejected before counting; SplitString would otherwise
                // treat an unclosed '(' as hiding every later comma.
                return CommandError.Invalid_expression;
            }
            else if (customCommandInfo.MinParamCount == 0 && inputParam == String.Empty)
            {
                return CommandError.No_error;
            }
            else if (customCommandInfo.MinParamCount > 0 && inputParam == String.Empty)
            {
                return CommandError.Missing_parameter;
            }
            else
            {
                // Counting uses the quote- and parenthesis-aware split, so '1,(2,3)' counts as two
                // values, compared with the definition's minimum and maximum.
                string[] splitedParams = SplitString(inputParam, ',');
                if (splitedParams.Length < customCommandInfo.MinParamCount)
                {
                    return CommandError.Missing_parameter;
                }
                else if (splitedParams.Length > customCommandInfo.MaxParamCount)
                {
                    return CommandError.Parameter_not_allowed;
                }
                else
                {
                    // The definition's regex may contain placeholders such as {'V'}. Each is
                    // replaced, every occurrence at once, by the expression GetUnitRegexExpression
                    // returns for that unit's type. The loop stops early once no '{'' remains, and
                    // it makes at most one pass per parameter attribute.
                    string paramRegex = customCommandInfo.ParamRegexExpression;
                    for (int i = 0; i < customCommandInfo.CustomParamAttr.Length; i++)
                    {
                        int startIndex = paramRegex.IndexOf("{'");
                        if (startIndex == -1)
                        {
                            break;
                        }
                        int endIndex = paramRegex.IndexOf("'}");
                        string unitName = paramRegex.Substring(startIndex + 2, endIndex - startIndex - 2);
                        UnitInfo unitInfo = custUnitCollection.FindByName(unitName);
                        string unitReplacedStr = custUnitCollection.GetUnitRegexExpression(unitInfo.Type);
                        paramRegex = paramRegex.Replace("{'" + unitName + "'}", unitReplacedStr);
                    }
                    // The whole raw parameter text is matched without regard to letter case.
                    if (Regex.IsMatch(inputParam, paramRegex, RegexOptions.IgnoreCase))
                    {
                        return CommandError.No_error;
                    }
                    else        return CommandError.Command_parameter_error;
                }
            }
        }

        /// <summary>
        /// Splits string by given char, but ignore those chars that is between '\'', '\"' 
        /// and "()"
        /// </summary>
        /// <param name="str">Will be split</param>
        /// <param name="separator">Given char</param>
        /// <returns>Strings after split</returns>
        public static string[] SplitString(string str, Char separator)
        {
            bool isDoubleQuote = false;
            bool isSignleQute = false;
            bool isParentheses = false;
            // The array is sized for the case where every separator splits, and it is cut down to
            // the real count at the end.
            string[] commands = new string[CountOf(str, separator) + 1];
            int startIndex = 0;
            int j = 0;

            // A separator splits only while no quoted run or parenthesis is open. Either quote
            // character opens a quoted run when nothing is open, and the other quote kind inside
            // it leaves the run open. Parentheses do not nest: the first ')' closes them.
            for (int i = 0; i < str.Length; i++)
            {
                if ((str[i] == separator) && !isDoubleQuote && !isSignleQute && !isParentheses)
                {
                    commands[j] = str.Substring(startIndex, i - startIndex);
                    j++;
                    startIndex = i + 1;
                }
                else if (str[i] == '\"')
                {
                    if (isSignleQute || isDoubleQuote || isParentheses)
                    {
                        isSignleQute = false;
                    }
                    else
                    {
                        isSignleQute = true;
                    }
                }
                else if (str[i] == '\'')
                {
                    if (isSignleQute || isDoubleQuote || isParentheses)
                    {
                        isDoubleQuote = false;
                    }
                    else
                    {
                        isDoubleQuote = true;
                    }
                }
                else if (str[i] == '(')
                {
                    isParentheses = true;
                }
                else if (str[i] == ')')
                {
                    isParentheses = false;
                }
            }
            // The text after the last split point is always added, so an empty string yields one
            // empty piece and 'a;' yields 'a' and ''.
            commands[j] = str.Substring(startIndex);
            j++;
            string[] resultCommands = new string[j];
            for (int i = 0; i < j; i++)
            {
                resultCommands[i] = commands[i];
            }
            return resultCommands;
        }

        /// <summary>
        /// Split command into Command head and Command parameter parts
        /// </summary>
        /// <param name="command">Command</param>
        /// <returns>Results</returns>
        public static string[] SplitCommand(string command)
        {
            string[] cmdParts = new string[2];
            command = command.Trim();
            // Only the first space separates, so ':VOLT 5, 6' gives ':VOLT' and '5, 6'.
            int indexOfSpace = command.IndexOf(' ');
            if (indexOfSpace == -1)
            {
                cmdParts[0] = command;
                cmdParts[1] = String.Empty;
            }
            else
            {
                cmdParts[0] = command.Substring(0, indexOfSpace);
                cmdParts[1] = command.Substring(indexOfSpace + 1, command.Length - indexOfSpace - 1);
                cmdParts[1] = cmdParts[1].Trim();
            }
            return cmdParts;
        }

        /// <summary>
        /// Slipt parameter part according ','
        /// </summary>
        /// <param name="parameter">Strings of parameter part</param>
        /// <returns>Strings after spliting</returns>
        private string[] SplitParameter(string parameter)
        {
            // A single flag covers both quote kinds and parentheses. Any quote toggles it, '('
            // sets it and ')' clears it, so commas inside '(1,2)' or "a,b" do not split.
            bool isQuoted = false;
            string[] parameters = new string[CountOf(parameter, ',') + 1];
            int startIndex = 0;
            int j = 0;

            for (int i = 0; i < parameter.Length; i++)
            {
                if (parameter[i] == ',' && isQuoted == false)
                {
                    parameters[j] = parameter.Substring(startIndex, i - startIndex);
                    j++;
                    startIndex = i + 1;
                }
                else if (parameter[i] == '\"' || parameter[i] == '\'')
                {
                    if (isQuoted == false)
                    {
                        isQuoted = true;
                    }
                    else
                    {
                        isQuoted = false;
                    }
                }
                else if (parameter[i] == '(')
                {
                    isQuoted = true;
                }
                else if (parameter[i] == ')')
                {
                    isQuoted = false;
                }
            }
            parameters[j] = parameter.Substring(startIndex);
            j++;
            string[] resultParams = new string[j];
            for (int i = 0; i < j; i++)
            {
                resultParams[i] = parameters[i];
            }
            return resultParams;
        }

        /// <summary>
        /// Get the suffix of command
        /// </summary>
        /// <param name="inputCmd">Input command</param>
        /// <param name="cmdDefine">Custom command</param>
        /// <param name="error">Error code</param>
        /// <returns>Suffix of expreesion in command header</returns>
        private int[] GetSuffix(string inputCmd, string cmdDefine, out CommandError error)
        {
            error = CommandError.No_error;
            // Each '#' in the definition marks one header suffix; for example,
            // ':MEASure#(1:4):VOLTage' has one. With none, the result is null.
            int count = CountOf(cmdDefine, '#');
            if (count != 0)
            {
                int[] suffixArray = new int[count];
                // The '#(range)' specs are kept in mList for the range check and then collapsed to
                // a bare '#'. '?', '[' and ']' are dropped before the head is split into levels.
                MatchCollection mList = Regex.Matches(cmdDefine, @"#(?<name>\([^\(\)]*)\)");
                cmdDefine = Regex.Replace(cmdDefine, @"#(?<name>\([^\(\)]*)\)", "#");
                string renewCmdDefine = cmdDefine.Replace("?", String.Empty).Replace("[", String.Empty).Replace("]", String.Empty);
                string[] CommandDefineParts = renewCmdDefine.Split(new Char[] { ':' });
                int j = 0;
                for (int i = 0; i < CommandDefineParts.Length; i++)
                {
                    if (CommandDefineParts[i].EndsWith("#"))
                    {
                        // Each suffixed level becomes a lookbehind that finds the digits after its
                        // mnemonic, with lowercase runs made optional: 'MEASure#' becomes
                        // '(?<=MEAS(ure)?)[0-9]*', which matches '2' in 'MEAS2' or 'measure2'. A
                        // level with no lowercase letters gets the closing parenthesis put before
                        // the digit class instead.
                        string tmpExpression = CommandDefineParts[i].Replace("#", "[0-9]*");
                        string replacedExpression = Regex.Replace(tmpExpression, "(?<name>[a-z]+)", "(${name})?)");
                        if (replacedExpression.Length == tmpExpression.Length)
                        {
                            replacedExpression = CommandDefineParts[i].Replace("#", ")[0-9]*");
                        }
                        replacedExpression = "(?<=" + replacedExpression;
                        MatchCollection mInput = Regex.Matches(inputCmd, replacedExpression, RegexOptions.IgnoreCase);
                        // The suffix defaults to 1 when the input gives none. Each non-empty match
                        // overwrites it, so the last digits found after that mnemonic anywhere in
                        // the header win.
                        suffixArray[j] = 1;
                        for (int k = 0; k < mInput.Count; k++)
                        {
                            if (mInput[k].Value != String.Empty)
                            {
                                suffixArray[j] = Convert.ToInt32(mInput[k].Value);
                            }
                        }

                        // The range text comes from '#(1:4)' by dropping '#(' and ')', which gives
                        // '1:4'. j pairs the j-th suffixed level with the j-th spec, and on
                        // failure the array filled so far is returned with the error.
                        if (SuffixIsOverrange(suffixArray[j], mList[j].Value.Remove(0, 2).Replace(")", String.Empty)))
                        {
                            error = CommandError.Header_suffix_out_of_range;
                            return suffixArray;
                        }
                        j++;
                    }
                }
                return suffixArray;
            }
            return null;
        }

        /// <summary>
        /// Judge suffix is or not over range
        /// </summary>
        /// <param name="number">Suffix number</param>
        /// <param name="range">Range</param>
        /// <returns>Is over range or not</returns>
        private bool SuffixIsOverrange(int number, string range)
        {
            // '-1' allows any suffix number.
            if (range == "-1")
            {
                return false;
            }
            // The range is a comma list of single numbers or inclusive 'low:high' spans. For
            // '1,3:5', 4 is inside (false) and 2 is outside (true).
            string[] singleNums = range.Split(new Char[] { ',' });
            for (int i = 0; i < singleNums.Length; i++)
            {
                if (singleNums[i].IndexOf(':') == -1)
                {
                    if (number == Convert.ToInt32(singleNums[i]))
                    {
                        return false;
                    }
                }
                else
                {
                    string[] rangeNums = singleNums[i].Split(new Char[] { ':' });
                    int left = Convert.ToInt32(rangeNums[0]);
                    int right = Convert.ToInt32(rangeNums[1]);
                    if (number >= left && number <= right)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Get the number of char occur in one string
        /// </summary>
        /// <param name="str">String</param>
        /// <param name="c">Char</param>
        /// <returns>Number</returns>
        public static int CountOf(string str, Char c)
        {
            // Counts every occurrence, inside quotes or not; SplitString and SplitParameter use it
            // only as an upper bound on pieces.
            int count = 0;
            foreach (char ch in str)
            {
                if (ch == c)
                {
                    count++;
                }
            }
            return count;
        }


        #region Convert function
        /// <summary>
        /// Judge parameter is or not numeric
        /// </summary>
        /// <param name="input">Input parameter</param>
        /// <param name="hasUnit">Parameter is or not has unit</param>
        /// <returns>Parameter is or not numeric</returns>
        private bool IsNumeric(string input, bool hasUnit)
        {
            string regexExpression;
            // The accepted forms are decimal numbers with optional sign, point and exponent
            // (spaces allowed around 'e'), and binary, octal and hex written with '#b', '#q' and
            // '#h'. With hasUnit, one trailing non-space token is also allowed, as in '5 mV'.
            if (hasUnit)
            {
                regexExpression = @"^\s*([-|+]?(\.\d|\d+\.|\d)\d*\s*(e\s*(\-\d|\+\d|\d)\d*)?|#b[0|1]+|#q[0-7]+|#h[0-9a-f]+)\s*\S*\s*$";
            }
            else
            {
                regexExpression = @"^\s*([-|+]?(\.\d|\d+\.|\d)\d*\s*(e\s*(\-\d|\+\d|\d)\d*)?|#b[0|1]+|#q[0-7]+|#h[0-9a-f]+)\s*$";
            }
            if (Regex.IsMatch(input, regexExpression, RegexOptions.IgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Judge input parameter is or not string(normal or quoted)
        /// </summary>
        /// <param name="input">Input parameter</param>
        /// <returns>Is or not</returns>
        private bool IsQuoteStr(string input)
        {
            // The text must start and end with the same quote kind; inner quotes are checked later
            // in GetParameterInfo.
            string regexExpression = @"^\s*("".*""|'.*')\s*$";
            if (Regex.IsMatch(input, regexExpression, RegexOptions.IgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Judge parameter input is or not numeric list
        /// </summary>
        /// <param name="input">Input parameter</param>
        private bool IsNumericList(string input)
        {
            // Accepts a parenthesized comma list of unsigned integers or 'a:b' spans with no inner
            // spaces, for example '(1,3:5)'.
            string regexExpression = @"^\s*\((\d+|(\d+:\d+))(,\d+|(,\d+:\d+))*\)\s*$";
            if (Regex.IsMatch(input, regexExpression, RegexOptions.IgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Judge input parameter is or not block data
        /// </summary>
        /// <param name="input">Input parameter</param>
        /// <returns>Is or not</returns>
        private bool IsBlockData(string input)
        {
            // Only the '#' and one digit are checked here; length consistency is checked in
            // GetParameterInfo.
            string regexExpression = @"^\s*#\d.*\s*$";
            if (Regex.IsMatch(input, regexExpression, RegexOptions.IgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parse input parameter to numberic
        /// </summary>
        /// <param name="input">Input parameter</param>
        /// <param name="error">Error code</param>
        /// <returns>Parameter infomation</returns>
        private ParameterInfo ParseToNumeric(string input, string defUnit, out CommandError error)
        {
            error = CommandError.No_error;
            ParameterInfo paramInfo = new ParameterInfo();
            int fromBase = 10;
            double result = 0;
            string regexExpression;
            // Group 1 captures the number without its base prefix. When a default unit exists,
            // group 2 captures the unit token that follows. ExplicitCapture leaves the unnamed
            // parentheses non-capturing, so these two named groups are the only ones filled.
            if (defUnit == String.Empty)
            {
                regexExpression = @"^\s*((?<1>[-|+]?(\.\d|\d+\.|\d)\d*\s*(e\s*(\-\d|\+\d|\d)\d*)?)" +
                                  @"|(#b(?<1>[0|1]+))|(#q(?<1>[0-7]+))|(#h(?<1>[0-9a-f]+)))\s*$";
            }
            else
            {
                regexExpression = @"^\s*((?<1>[-|+]?(\.\d|\d+\.|\d)\d*\s*(e\s*(\-\d|\+\d|\d)\d*)?)" +
                                 @"|(#b(?<1>[0|1]+))|(#q(?<1>[0-7]+))|(#h(?<1>[0-9a-f]+)))\s*(?<2>\S*)\s*$";
            }
            System.Text.RegularExpressions.Match m = Regex.Match(input, regexExpression, RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);
            if (m.Success)
            {
                // The letter after '#' picks the base, so '#h1F' is read as hex 1F = 31.
                if (input.Length > 2 && input[0] == '#')
                {
                    if (input[1] == 'b' || input[1] == 'B')
                    {
                        fromBase = 2;
                    }
                    else if (input[1] == 'q' || input[1] == 'Q')
                    {
                        fromBase = 8;
                    }
                    else if (input[1] == 'h' || input[1] == 'H')
                    {
                        fromBase = 16;
                    }
                }
                try
                {
                    if (fromBase == 10)
                    {
                        // Spaces allowed around the exponent are removed first, and the invariant
                        // culture fixes '.' as the decimal point. '1.5 e 3' becomes 1500.
                        result = Convert.ToDouble(m.Groups[1].Value.Replace(" ", String.Empty), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Non-decimal digits are read as a 32-bit unsigned value, so a value too
                        // long for that throws and is reported through the catch.
                        result = Convert.ToUInt32(m.Groups[1].Value, fromBase);
                    }
                    if (defUnit != String.Empty)
                    {
                        double ratio;
                        UnitInfo unitInfo;
                        // Without a unit token the default unit's factor applies; otherwise the
                        // named unit's factor does. For example, '5 mV' becomes 0.005 if 'mV' is
                        // registered with factor 0.001.
                        if (m.Groups[2].Value == String.Empty)
                        {
                            unitInfo = custUnitCollection.FindByName(defUnit);
                            ratio = unitInfo.ConversionFactor;
                        }
                        else
                        {
                            unitInfo = custUnitCollection.FindByName(m.Groups[2].Value);
                            ratio = unitInfo.ConversionFactor;
                        }
                        result *= ratio;
                        // A magnitude above 1E+43 after scaling is reported as Numeric_overflow,
                        // and the returned ParameterInfo is left unfilled.
                        if (Math.Abs(result) > 1E+43)
                        {
                            error = CommandError.Numeric_overflow;
                            return paramInfo;
                        }
                        // Unit reports the base unit, because the value has already been scaled to
                        // it.
                        paramInfo.Unit = unitInfo.BaseUnit;
                    }
                    else
                    {
                        paramInfo.Unit = String.Empty;
                    }
                    paramInfo.Type = ParameterType.Numeric;
                    paramInfo.Value = result.ToString();
                    // SubType comes from the formatted text: without a decimal separator it is
                    // Integer, so 2.0 formats as "2" and counts as Integer.
                    if (paramInfo.Value.IndexOf(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator) == -1)
                    {
                        paramInfo.SubType = NumericSubType.Integer;
                    }
                    else
                    {
                        paramInfo.SubType = NumericSubType.Real;
                    }
                    paramInfo.IsDefault = false;
                }
                catch
                {
                    // Any exception from conversion or unit lookup is reported as
                    // Numeric_overflow.
                    error = CommandError.Numeric_overflow;
                    return paramInfo;
                }
            }
            // If the pattern does not match, an empty ParameterInfo comes back with No_error; the
            // only caller checks IsNumeric first.
            return paramInfo;
        }

        /// <summary>
        /// Parse input parameter to boolean
        /// </summary>
        /// <param name="input">Input parameter</param>
        /// <param name="error">Error code</param>
        /// <returns>Parameter infomation</returns>
        private ParameterInfo ParseToBoolean(string input, out CommandError error)
        {
            error = CommandError.No_error;
            ParameterInfo paramInfo = new ParameterInfo();
            int fromBase = 10;
            double result = 0;
            // These are the same number forms as in ParseToNumeric, with no unit allowed.
            string regexExpression = @"^\s*((?<1>[-|+]?(\.\d|\d+\.|\d)\d*\s*(e\s*(\-\d|\+\d|\d)\d*)?)" +
                                  @"|(#b(?<1>[0|1]+))|(#q(?<1>[0-7]+))|(#h(?<1>[0-9a-f]+)))\s*$";
            System.Text.RegularExpressions.Match m = Regex.Match(input, regexExpression, RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);
            if (m.Success)
            {
                // The base comes from the second character; in the decimal form that position can
                // never hold b, q or h, so only a '#' prefix leads here.
                if (input.Length > 2)
                {
                    if (input[1] == 'b' || input[1] == 'B')
                    {
                        fromBase = 2;
                    }
                    else if (input[1] == 'q' || input[1] == 'Q')
                    {
                        fromBase = 8;
                    }
                    else if (input[1] == 'h' || input[1] == 'H')
                    {
                        fromBase = 16;
                    }
                }
                try
                {
                    if (fromBase == 10)
                    {
                        result = Convert.ToDouble(m.Groups[1].Value.Replace(" ", String.Empty), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        result = Convert.ToUInt32(m.Groups[1].Value, fromBase);
                    }
                    if (Math.Abs(result) > 1E+43)
                    {
                        error = CommandError.Numeric_overflow;
                        return paramInfo;
                    }
                    // The magnitude is rounded to the nearest integer, and any non-zero result is
                    // true: 0.4 gives '0', while 0.5 and -2 give '1'.
                    int Value = (int)(Math.Abs(result) + 0.5);
                    if (Value != 0)
                    {
                        paramInfo.Value = "1";
                    }
                    else
                    {
                        paramInfo.Value = "0";
                    }
                    paramInfo.Type = ParameterType.Boolean;
                    paramInfo.Unit = String.Empty;
                    paramInfo.SubType = NumericSubType.None;
                    paramInfo.IsDefault = false;
                }
                catch
                {
                    // A conversion that throws, such as an over-long '#h' value, is reported as
                    // Numeric_overflow.
                    error = CommandError.Numeric_overflow;
                    return paramInfo;
                }
            }
            return paramInfo;
        }

        /// <summary>
        /// Parse input parameter to block data
        /// </summary>
        /// <param name="input">Input parameter</param>
        /// <returns>Parameter infomation</returns>
        private ParameterInfo ParseToBlockData(string input)
        {
            ParameterInfo paramInfo = new ParameterInfo();
            // The header layout is the one validated in GetParameterInfo. '#0...' keeps everything
            // after the two header characters; otherwise the declared number of characters after
            // the length digits is taken, so '#15hello' gives 'hello'.
            int len = input[1] - 48;
            if (len == 0)
            {
                paramInfo.Value = input.Substring(2);
            }
            else
            {
                int dataLen = int.Parse(input.Substring(2, len));
                paramInfo.Value = input.Substring(2 + len, dataLen);
            }
            paramInfo.Type = ParameterType.BlockData;
            paramInfo.Unit = String.Empty;
            paramInfo.SubType = NumericSubType.None;
            paramInfo.IsDefault = false;
            return paramInfo;
        }

        /// <summary>
        /// Factorial function
        /// </summary>
        private int Factorial(int number)
        {
            // Computes n! by repeated multiplication, so 4 gives 24. GetCombinations calls it only
            // with positive numbers, because its branch requires 0 < selectCount < totalCount.
            int result;
            if (number < 0)
            {
                result = -1;
            }
            else if (number == 0)
            {
                result = 0;
            }
            else
            {
                result = number;
                while (number > 1)
                {
                    number--;
                    result *= number;
                }
            }
            return result;
        }

        /// <summary>
        /// Get combinations
        /// </summary>
        private bool[,] GetCombinations(int totalCount, int selectCount)
        {
            // Returns one row per way of choosing selectCount of totalCount positions, with chosen
            // positions true. For example, (3,2) yields [T,T,F], [T,F,T] and [F,T,T].
            bool[,] combinations;
            // Choosing all or more gives a single all-true row. With totalCount 0 this is one
            // empty row, which is what GetParametersInfo gets for a command without optional
            // parameters when the value count is exact.
            if (selectCount >= totalCount)
            {
                combinations = new bool[1, totalCount];
                for (int i = 0; i < totalCount; i++)
                {
                    combinations[0, i] = true;
                }
            }
            else if (selectCount == 0)
            {
                combinations = new bool[1, totalCount];
                for (int i = 0; i < totalCount; i++)
                {
                    combinations[0, i] = false;
                }
            }
            else
            {
                // The row count is the binomial coefficient n!/((n-k)!·k!); for (3,2) that is
                // 3!/(1!·2!) = 3.
                int count = Factorial(totalCount) / (Factorial(totalCount - selectCount) * Factorial(selectCount));
                combinations = new bool[count, totalCount];
                // First block: position 0 is true, and the remaining columns are copied from the
                // choices of selectCount-1 among the other positions.
                bool[,] subCombTT = GetCombinations(totalCount - 1, selectCount - 1);
                int subCombTTCount = subCombTT.GetLength(0);
                for (int i = 0; i < subCombTTCount; i++)
                {
                    combinations[i, 0] = true;
                    for (int j = 0; j < totalCount - 1; j++)
                    {
                        combinations[i, j + 1] = subCombTT[i, j];
                    }
                }
                // Second block: position 0 is false, and the remaining columns come from the
                // choices of selectCount among the others. The two blocks together fill exactly
                // the binomial row count.
                bool[,] subCombFT = GetCombinations(totalCount - 1, selectCount);
                int subCombFTCount = subCombFT.GetLength(0);
                for (int i = subCombTTCount; i < subCombTTCount + subCombFTCount; i++)
                {
                    combinations[i, 0] = false;
                    for (int j = 0; j < totalCount - 1; j++)
                    {
                        combinations[i, j+1] = subCombFT[i-subCombTTCount, j];
                    }
                }
            }
            return combinations;
        }
        #endregion
    }
}
