using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// A command definition such as "JSON:[APPLication:]TDINfo:SE? &lt;Numeric&gt;,&lt;Numeric&gt;[,&lt;QuoteStr&gt;]".
    /// Header: keywords separated by ':', capitals the short form and the lower-case tail
    /// optional (only the short or the whole long form matches), "[...]" an optional part,
    /// "#(1:4)" after a keyword a numeric suffix with its allowed values ("#(-1)": any), a
    /// final "?" for a query; a leading ':' in the input is allowed. Parameters after one space:
    /// "&lt;Type&gt;" slots separated by ',', "[...]" around optional ones. A slot lists its types
    /// in the order they are tried, separated by '|': Numeric, Boolean, Character, QuoteStr,
    /// UnquoStr, NumericList, BlockData. "Numeric(V)" takes a unit of V's kind (V when none is
    /// given); "Character(ON|OFF)" lists the accepted words. An omitted parameter holds "".
    /// </summary>
    public class CustomCommandInfo
    {
        private string head;
        private string param;
        private int minParamCount;
        private int maxParamCount;
        private string paramRegexExpression;
        private CustomParameterAttr[] customParamAttr;
        private Regex headRegex;

        public CustomCommandInfo(string command)
        {
            command = command.Trim();
            int space = command.IndexOf(' ');
            head = space == -1 ? command : command.Substring(0, space);
            param = space == -1 ? String.Empty : command.Substring(space + 1).Trim();
            headRegex = new Regex(BuildHeadRegex(head), RegexOptions.IgnoreCase);
            ParseParameters();
        }

        public string Head
        {
            get { return head; }
        }

        public string Param
        {
            get { return param; }
        }

        public int MinParamCount
        {
            get { return minParamCount; }
        }

        public int MaxParamCount
        {
            get { return maxParamCount; }
        }

        /// <summary>
        /// Anchored pattern of the whole parameter text; {'unit'} stands for any unit of that
        /// unit's kind.
        /// </summary>
        public string ParamRegexExpression
        {
            get { return paramRegexExpression; }
        }

        public CustomParameterAttr[] CustomParamAttr
        {
            get { return customParamAttr; }
        }

        /// <summary>
        /// True when a received header (e.g. ":TDAT:COUN:SE?") fits this definition.
        /// </summary>
        internal bool Matches(string header)
        {
            return headRegex.IsMatch(header);
        }

        private static string BuildHeadRegex(string head)
        {
            string h = Regex.Replace(head, @"#\([^\(\)]*\)", "#").TrimStart(':');
            StringBuilder sb = new StringBuilder("^:?");
            int i = 0;
            while (i < h.Length)
            {
                char c = h[i];
                if (c >= 'a' && c <= 'z')
                {
                    int j = i;
                    while (j < h.Length && h[j] >= 'a' && h[j] <= 'z')
                        j++;
                    sb.Append("(?:").Append(h, i, j - i).Append(")?");
                    i = j;
                    continue;
                }
                if (c == '[')
                    sb.Append("(?:");
                else if (c == ']')
                    sb.Append(")?");
                else if (c == '#')
                    sb.Append("[0-9]*");
                else
                    sb.Append(Regex.Escape(c.ToString()));
                i++;
            }
            return sb.Append('$').ToString();
        }

        private void ParseParameters()
        {
            List<CustomParameterAttr> attrs = new List<CustomParameterAttr>();
            StringBuilder rx = new StringBuilder("^");
            int depth = 0;
            for (int i = 0; i < param.Length; i++)
            {
                char c = param[i];
                if (c == '[')
                {
                    depth++;
                    rx.Append("(?:");
                }
                else if (c == ']')
                {
                    depth--;
                    rx.Append(")?");
                }
                else if (c == ',')
                {
                    rx.Append(',');
                }
                else if (c == '<')
                {
                    int end = param.IndexOf('>', i);
                    if (end == -1)
                        throw new ArgumentException("Unclosed '<' in " + param);
                    attrs.Add(ParseSlot(param.Substring(i + 1, end - i - 1), depth > 0, rx));
                    i = end;
                }
                else if (!Char.IsWhiteSpace(c))
                {
                    throw new ArgumentException("Unexpected '" + c + "' in " + param);
                }
            }
            rx.Append('$');
            customParamAttr = attrs.ToArray();
            paramRegexExpression = rx.ToString();
            maxParamCount = customParamAttr.Length;
            minParamCount = 0;
            foreach (CustomParameterAttr attr in customParamAttr)
            {
                if (!attr.IsOptional)
                    minParamCount++;
            }
        }

        /// <summary>
        /// Parses "Type(args)|Type..." and appends the slot's pattern.
        /// </summary>
        private static CustomParameterAttr ParseSlot(string slot, bool isOptional, StringBuilder rx)
        {
            List<ParameterType> types = new List<ParameterType>();
            string[] values = new string[0];
            string unit = String.Empty;
            rx.Append("(?:");
            foreach (string alternative in SplitOutsideParentheses(slot))
            {
                string name = alternative.Trim();
                string args = null;
                int open = name.IndexOf('(');
                if (open != -1 && name.EndsWith(")"))
                {
                    args = name.Substring(open + 1, name.Length - open - 2).Trim();
                    name = name.Substring(0, open).Trim();
                }
                ParameterType type = (ParameterType)Enum.Parse(typeof(ParameterType), name, true);
                if (types.Count > 0)
                    rx.Append('|');
                types.Add(type);
                switch (type)
                {
                    case ParameterType.Numeric:
                        rx.Append(ScpiParser.NumRegexExpression);
                        if (!String.IsNullOrEmpty(args))
                        {
                            unit = args;
                            rx.Append("(?:{'").Append(unit).Append("'})?\\s*");
                        }
                        break;
                    case ParameterType.Boolean:
                        rx.Append(ScpiParser.NumRegexExpression);
                        break;
                    case ParameterType.Character:
                        values = (args ?? String.Empty).Split('|');
                        rx.Append("\\s*(?:");
                        for (int i = 0; i < values.Length; i++)
                        {
                            values[i] = values[i].Trim();
                            if (i > 0)
                                rx.Append('|');
                            rx.Append(Regex.Replace(values[i], "(?<name>[a-z]+)", "(${name})?").Replace(" ", "[ ]+"));
                        }
                        rx.Append(")\\s*");
                        break;
                    case ParameterType.QuoteStr:
                        rx.Append(ScpiParser.StrRegexExpression);
                        break;
                    case ParameterType.UnquoStr:
                        rx.Append(ScpiParser.UnqstrRegexExpression);
                        break;
                    case ParameterType.NumericList:
                        rx.Append(ScpiParser.NumListRegexExpression);
                        break;
                    case ParameterType.BlockData:
                        rx.Append(ScpiParser.BlockDataRegexExpression);
                        break;
                    default:
                        throw new ArgumentException("Unknown parameter type " + name);
                }
            }
            rx.Append(')');
            return new CustomParameterAttr(String.Empty, types[0], unit, types.ToArray(), values, isOptional);
        }

        private static List<string> SplitOutsideParentheses(string text)
        {
            List<string> parts = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '(')
                    depth++;
                else if (text[i] == ')')
                    depth--;
                else if (text[i] == '|' && depth == 0)
                {
                    parts.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start));
            return parts;
        }
    }
}
