using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// The units numeric parameters may carry: a fixed table of common units plus the units
    /// added by the program. An added unit with a table unit's name takes its place.
    /// </summary>
    public class CustomUnitCollection
    {
        private static readonly UnitInfo[] originalUnits = new UnitInfo[]
        {
            new UnitInfo(UnitType.Pressure, "Pa", "Pa", 1),
            new UnitInfo(UnitType.Pressure, "hPa", "Pa", 1e2),
            new UnitInfo(UnitType.Pressure, "kPa", "Pa", 1e3),
            new UnitInfo(UnitType.Pressure, "MPa", "Pa", 1e6),
            new UnitInfo(UnitType.Pressure, "mbar", "Pa", 1e2),
            new UnitInfo(UnitType.Pressure, "bar", "Pa", 1e5),
            new UnitInfo(UnitType.Pressure, "psi", "Pa", 6894.757293168),
            new UnitInfo(UnitType.Voltage, "uV", "V", 1e-6),
            new UnitInfo(UnitType.Voltage, "mV", "V", 1e-3),
            new UnitInfo(UnitType.Voltage, "V", "V", 1),
            new UnitInfo(UnitType.Voltage, "kV", "V", 1e3),
            new UnitInfo(UnitType.Current, "uA", "A", 1e-6),
            new UnitInfo(UnitType.Current, "mA", "A", 1e-3),
            new UnitInfo(UnitType.Current, "A", "A", 1),
            new UnitInfo(UnitType.Resistance, "OHM", "OHM", 1),
            new UnitInfo(UnitType.Resistance, "kOHM", "OHM", 1e3),
            new UnitInfo(UnitType.Resistance, "MOHM", "OHM", 1e6),
            new UnitInfo(UnitType.Inductance, "uH", "H", 1e-6),
            new UnitInfo(UnitType.Inductance, "mH", "H", 1e-3),
            new UnitInfo(UnitType.Inductance, "H", "H", 1),
            new UnitInfo(UnitType.Capacitance, "pF", "F", 1e-12),
            new UnitInfo(UnitType.Capacitance, "nF", "F", 1e-9),
            new UnitInfo(UnitType.Capacitance, "uF", "F", 1e-6),
            new UnitInfo(UnitType.Capacitance, "mF", "F", 1e-3),
            new UnitInfo(UnitType.Capacitance, "F", "F", 1),
            new UnitInfo(UnitType.Power, "uW", "W", 1e-6),
            new UnitInfo(UnitType.Power, "mW", "W", 1e-3),
            new UnitInfo(UnitType.Power, "W", "W", 1),
            new UnitInfo(UnitType.Power, "kW", "W", 1e3),
            new UnitInfo(UnitType.Energy, "mJ", "J", 1e-3),
            new UnitInfo(UnitType.Energy, "J", "J", 1),
            new UnitInfo(UnitType.Energy, "kJ", "J", 1e3),
            new UnitInfo(UnitType.Frequency, "Hz", "Hz", 1),
            new UnitInfo(UnitType.Frequency, "kHz", "Hz", 1e3),
            new UnitInfo(UnitType.Frequency, "MHz", "Hz", 1e6),
            new UnitInfo(UnitType.Second, "ns", "s", 1e-9),
            new UnitInfo(UnitType.Second, "us", "s", 1e-6),
            new UnitInfo(UnitType.Second, "ms", "s", 1e-3),
            new UnitInfo(UnitType.Second, "s", "s", 1),
            new UnitInfo(UnitType.Temperature, "C", "C", 1)
        };

        private List<UnitInfo> customUnits = new List<UnitInfo>();

        public void Add(UnitType unitType, string unitName, string bUnit, double convFactor)
        {
            Add(new UnitInfo(unitType, unitName, bUnit, convFactor));
        }

        /// <summary>
        /// Replaces an added unit of the same name.
        /// </summary>
        public void Add(UnitInfo unit)
        {
            RemoveByName(unit.Name);
            customUnits.Add(unit);
        }

        /// <summary>
        /// Removes an added unit; table units stay. False when no added unit has the name.
        /// </summary>
        public bool RemoveByName(string unitName)
        {
            for (int i = 0; i < customUnits.Count; i++)
            {
                if (customUnits[i].Name == unitName)
                {
                    customUnits.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The added units.
        /// </summary>
        public UnitInfo[] GetAll()
        {
            return customUnits.ToArray();
        }

        /// <summary>
        /// Added units first, then the table; an exact name first, then one that differs only in
        /// case (the first in order, so "mv" is mV). Null when none fits.
        /// </summary>
        public UnitInfo FindByName(string unitName)
        {
            List<UnitInfo> all = AllUnits();
            foreach (UnitInfo unit in all)
            {
                if (unit.Name == unitName)
                    return unit;
            }
            foreach (UnitInfo unit in all)
            {
                if (string.Equals(unit.Name, unitName, StringComparison.OrdinalIgnoreCase))
                    return unit;
            }
            return null;
        }

        /// <summary>
        /// A regular expression matching the name of any unit of the type, e.g.
        /// "(?:kV|mV|uV|V)"; longer names come first so that a prefix is not taken for the unit.
        /// </summary>
        public string GetUnitRegexExpression(UnitType unitType)
        {
            List<string> names = new List<string>();
            foreach (UnitInfo unit in AllUnits())
            {
                if (unit.Type == unitType && !names.Contains(unit.Name))
                    names.Add(unit.Name);
            }
            names.Sort(delegate(string a, string b) { return b.Length.CompareTo(a.Length); });
            StringBuilder sb = new StringBuilder("(?:");
            for (int i = 0; i < names.Count; i++)
            {
                if (i > 0)
                    sb.Append('|');
                sb.Append(Regex.Escape(names[i]));
            }
            return sb.Append(')').ToString();
        }

        private List<UnitInfo> AllUnits()
        {
            List<UnitInfo> all = new List<UnitInfo>(customUnits);
            all.AddRange(originalUnits);
            return all;
        }
    }
}
