using System;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// One parsed parameter. Numbers are given as text in the unit's base unit; quoted strings
    /// keep their quotes.
    /// </summary>
    public class ParameterInfo
    {
        private string value = String.Empty;
        private ParameterType type = ParameterType.None;
        private NumericSubType subType = NumericSubType.None;
        private string unit = String.Empty;
        private bool isDefault = false;

        public ParameterInfo()
        {
        }

        public ParameterInfo(string value, ParameterType type, NumericSubType subType, string unit, bool isDefault)
        {
            this.value = value;
            this.type = type;
            this.subType = subType;
            this.unit = unit;
            this.isDefault = isDefault;
        }

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public ParameterType Type
        {
            get { return type; }
            set { type = value; }
        }

        public NumericSubType SubType
        {
            get { return subType; }
            set { subType = value; }
        }

        public string Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        /// <summary>
        /// True when the parameter was omitted and holds its default.
        /// </summary>
        public bool IsDefault
        {
            get { return isDefault; }
            set { isDefault = value; }
        }
    }
}
