using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Physical quantity a unit measures; units convert only within one type.
    /// </summary>
    public enum UnitType
    {
        None = 0,
        Temperature,
        Voltage,
        ElectricCurrent,
        Resistance
    }

    /// <summary>
    /// A unit of measure with a numeric id (as stored in profiles and sensor records). A value in
    /// this unit is base * Scale + Offset, the base being the type's base unit (°C, V, A, Ω).
    /// Each unit exists once, so units compare by reference.
    /// </summary>
    public class Unit
    {
        private readonly int _id;
        private readonly string _name;
        private readonly UnitType _unitType;
        protected readonly double Scale;
        protected readonly double Offset;

        protected Unit(int id, string name, UnitType unitType, double scale, double offset)
        {
            _id = id;
            _name = name;
            _unitType = unitType;
            Scale = scale;
            Offset = offset;
        }

        public int Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public UnitType UnitType
        {
            get { return _unitType; }
        }

        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Converts value from one unit to another of the same type. A null unit, the same unit
        /// or units of different types give the value unchanged.
        /// </summary>
        public static double Convert(double value, Unit fromUnit, Unit toUnit)
        {
            if (fromUnit == null || toUnit == null || fromUnit == toUnit || fromUnit._unitType != toUnit._unitType)
                return value;
            double baseValue = (value - fromUnit.Offset) / fromUnit.Scale;
            return baseValue * toUnit.Scale + toUnit.Offset;
        }
    }
}
