/*
 * Holds one sample: a temperature in Celsius, an electrical reading and a cold-junction
 * temperature, each written by protobuf even at default. All three start as NaN, so a value a
 * constructor does not set reads as NaN. Clone copies all three fields.
 */
using System;
using ProtoBuf;
using LANTAFEN.Core.Module;
using SelreFen.Application.Core;

namespace LANTAFEN.Apps.SensorTest.Data
{
	[ProtoContract]
	public class DataCell
	{
		[ProtoMember(1, IsRequired = true)]
		public double TempValueCelsius
		{
			get
			{
				return this._tempValueCelsius;
			}
			set
			{
				this._tempValueCelsius = value;
			}
		}

		[ProtoMember(2, IsRequired = true)]
		public double ElectricalValue
		{
			get
			{
				return this._electricalValue;
			}
			set
			{
				this._electricalValue = value;
			}
		}

		[ProtoMember(3, IsRequired = true)]
		public double CJCValueCelsius
		{
			get
			{
				return this._cjcValueCelsius;
			}
			set
			{
				this._cjcValueCelsius = value;
			}
		}

		public DataCell()
		{
		}

		public DataCell(double elecValue, double tempValue)
		{
			this.ElectricalValue = elecValue;
			this.TempValueCelsius = tempValue;
		}

		public DataCell(double elecValue, double tempValue, double cjcValue)
		{
			this.ElectricalValue = elecValue;
			this.TempValueCelsius = tempValue;
			this.CJCValueCelsius = cjcValue;
		}

		/// <summary>
		/// Volt, millivolt and current readings are kept in their own unit. Any resistance unit is
		/// converted to ohms. Any other unit leaves ElectricalValue as NaN. A temperature with a
		/// TemperatureUnit is converted to Celsius, and anything else is stored unchanged.
		/// CJCValueCelsius stays NaN.
		/// </summary>
		public DataCell(TVar elecV, TVar tempValue)
		{
			if (elecV.Unit == ElectricUnit.mV || elecV.Unit == ElectricUnit.V)
			{
				this.ElectricalValue = elecV.Value;
			}
			else if (elecV.Unit.UnitType == UnitType.Resistance)
			{
				this.ElectricalValue = Unit.Convert(elecV.Value, elecV.Unit, ElectricUnit.ohm);
			}
			else if (elecV.Unit.UnitType == UnitType.ElectricCurrent)
			{
				this.ElectricalValue = elecV.Value;
			}
			if (tempValue.Unit is TemperatureUnit)
			{
				this.TempValueCelsius = (tempValue.Unit as TemperatureUnit).ConvertToCelsius(tempValue.Value);
			}
			else
			{
				this.TempValueCelsius = tempValue.Value;
			}
		}

		public DataCell Clone()
		{
			return new DataCell(this.ElectricalValue, this.TempValueCelsius, this.CJCValueCelsius);
		}

		/// <summary>
		/// NaN defaults let callers tell "not measured" apart from a real zero reading.
		/// </summary>
		private double _tempValueCelsius = double.NaN;

		private double _electricalValue = double.NaN;

		private double _cjcValueCelsius = double.NaN;
	}
}
