using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// All known units, looked up by id.
    /// </summary>
    public static class Units
    {
        private static readonly Unit[] all = new Unit[]
        {
            TemperatureUnit.C, TemperatureUnit.F,
            ElectricUnit.V, ElectricUnit.mV, ElectricUnit.mA,
            ElectricUnit.ohm, ElectricUnit.kohm, ElectricUnit.Mohm
        };

        /// <summary>
        /// Null for an unknown id.
        /// </summary>
        public static Unit GetUnitById(int id)
        {
            foreach (Unit unit in all)
            {
                if (unit.Id == id)
                    return unit;
            }
            return null;
        }

        public static double Convert(double value, Unit fromUnit, Unit toUnit)
        {
            return Unit.Convert(value, fromUnit, toUnit);
        }
    }
}
