namespace LANTAFEN.UI.Base.Sensors
{
    using System;
    using LANTAFEN.Windows.Forms;
    using LANTAFEN.UI.Components;
    using SelreFen.Application.Core;
    using SelreFen.SensorLib;
    using SelreFen.SensorLib.Sensors;

    /// <summary>
    /// Adds a thermistor of the Beta model (R = Rn at Tn, B) to the sensor library, or edits a
    /// stored one.
    /// </summary>
    public class SensorsNTCInfoForm : ucForm
    {
        private readonly SensorInfoRows rows;
        private readonly ValueRow rn, tn, b;

        public SensorsNTCInfoForm()
        {
            rows = new SensorInfoRows(this, double.NaN, double.NaN, Build);
            rn = ValueRow.ForNumber(this, 4, "Rn (Ω)", double.NaN, 4);
            tn = ValueRow.ForNumber(this, 5, "Tn (°C)", 25, 2);
            b = ValueRow.ForNumber(this, 6, "B", double.NaN, 2);
        }

        public SensorsNTCInfoForm(NTCSensor sensor)
            : this()
        {
            rows.Fill(sensor);
            rn.Set(sensor.Rn);
            tn.Set(sensor.Tn);
            b.Set(sensor.B);
        }

        public string Title
        {
            get { return rows.Title; }
            set { rows.Title = value; }
        }

        private TemperatureSensorInfo Build()
        {
            if (double.IsNaN(rows.TMin.Number) || double.IsNaN(rows.TMax.Number) || double.IsNaN(rn.Number) || double.IsNaN(tn.Number) || double.IsNaN(b.Number))
                return null;
            return new NTCSensor(Guid.NewGuid(), rows.Name.Text, ElectricUnit.ohm.Id, TemperatureUnit.C.Id, rows.TMin.Number, rows.TMax.Number,
                rows.CalibrateDate, SensorInfoRows.IndateDays, rows.SN.Text, string.Empty, rn.Number, tn.Number, b.Number);
        }
    }
}
