using System;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// A unit a numeric parameter may carry: a value in it times ConversionFactor is the value
    /// in BaseUnit.
    /// </summary>
    public class UnitInfo
    {
        private UnitType type;
        private string name;
        private string baseUnit;
        private double conversionFactor;

        public UnitInfo(UnitType type, string name, string baseUnit, double conversionFactor)
        {
            this.type = type;
            this.name = name;
            this.baseUnit = baseUnit;
            this.conversionFactor = conversionFactor;
        }

        public UnitType Type
        {
            get { return type; }
        }

        public string Name
        {
            get { return name; }
        }

        public string BaseUnit
        {
            get { return baseUnit; }
        }

        public double ConversionFactor
        {
            get { return conversionFactor; }
        }
    }
}
