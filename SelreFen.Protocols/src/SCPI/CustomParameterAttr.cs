using System;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// What one defined parameter accepts: its types in the order they are tried, the values of
    /// a Character type, and what an omitted parameter holds.
    /// </summary>
    public class CustomParameterAttr
    {
        private string defaultValue;
        private ParameterType defaultType;
        private string defaultUnit;
        private ParameterType[] optionalTypes;
        private string[] optionalValues;
        private bool isOptional;

        public CustomParameterAttr(string defaultValue, ParameterType defaultType, string defaultUnit,
                                   ParameterType[] optionalTypes, string[] optionalValues, bool isOptional)
        {
            this.defaultValue = defaultValue;
            this.defaultType = defaultType;
            this.defaultUnit = defaultUnit;
            this.optionalTypes = optionalTypes;
            this.optionalValues = optionalValues;
            this.isOptional = isOptional;
        }

        public string DefaultValue
        {
            get { return defaultValue; }
        }

        public ParameterType DefaultType
        {
            get { return defaultType; }
        }

        /// <summary>
        /// Unit of a number given without one; "" when the parameter takes no unit.
        /// </summary>
        public string DefaultUnit
        {
            get { return defaultUnit; }
        }

        public ParameterType[] OptionalTypes
        {
            get { return optionalTypes; }
        }

        /// <summary>
        /// The words a Character parameter accepts, lower-case tails optional as in headers.
        /// </summary>
        public string[] OptionalValues
        {
            get { return optionalValues; }
        }

        public bool IsOptional
        {
            get { return isOptional; }
        }
    }
}
