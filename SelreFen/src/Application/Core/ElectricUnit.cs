using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Electrical units; the bases are V, A and Ω (ids: ohm 1281, mV 1243 as in the sensor
    /// formulae).
    /// </summary>
    public class ElectricUnit : Unit
    {
        public static readonly ElectricUnit V = new ElectricUnit(1240, "V", UnitType.Voltage, 1);
        public static readonly ElectricUnit mV = new ElectricUnit(1243, "mV", UnitType.Voltage, 1e3);
        public static readonly ElectricUnit mA = new ElectricUnit(1263, "mA", UnitType.ElectricCurrent, 1e3);
        public static readonly ElectricUnit ohm = new ElectricUnit(1281, "Ω", UnitType.Resistance, 1);
        public static readonly ElectricUnit kohm = new ElectricUnit(1278, "kΩ", UnitType.Resistance, 1e-3);
        public static readonly ElectricUnit Mohm = new ElectricUnit(1275, "MΩ", UnitType.Resistance, 1e-6);

        private ElectricUnit(int id, string name, UnitType unitType, double scale)
            : base(id, name, unitType, scale, 0)
        {
        }
    }
}
