namespace LANTAFEN.UI.Base.Sensors
{
    using System;
    using LANTAFEN.Windows.Forms;
    using LANTAFEN.UI.Components;
    using SelreFen.Application.Core;
    using SelreFen.Formulae.Temperature.RTDS;
    using SelreFen.SensorLib;
    using SelreFen.SensorLib.Sensors;

    /// <summary>
    /// Adds a platinum resistance thermometer of the Callendar-Van Dusen model (R0, A, B, C) to
    /// the sensor library, or edits a stored one.
    /// </summary>
    public class SensorsCVDInfoForm : ucForm
    {
        private readonly SensorInfoRows rows;
        private readonly ValueRow r0, a, b, c;

        public SensorsCVDInfoForm()
        {
            rows = new SensorInfoRows(this, -200, 850, Build);
            r0 = ValueRow.ForNumber(this, 4, "R0 (Ω)", 100, 4);
            a = ValueRow.ForNumber(this, 5, "A", 3.9083E-3, -1);
            b = ValueRow.ForNumber(this, 6, "B", -5.775E-7, -1);
            c = ValueRow.ForNumber(this, 7, "C", -4.183E-12, -1);
        }

        public SensorsCVDInfoForm(RTDCVDSensor sensor)
            : this()
        {
            rows.Fill(sensor);
            r0.Set(sensor.R0);
            a.Set(sensor.A);
            b.Set(sensor.B);
            c.Set(sensor.C);
        }

        public string Title
        {
            get { return rows.Title; }
            set { rows.Title = value; }
        }

        private TemperatureSensorInfo Build()
        {
            if (double.IsNaN(rows.TMin.Number) || double.IsNaN(rows.TMax.Number) || double.IsNaN(r0.Number))
                return null;
            // The resistance limits are those of the curve at the range ends.
            CVDEquation curve = new CVDEquation(string.Empty, rows.SN.Text, rows.Name.Text, rows.Name.Text, TemperatureUnit.C.Id,
                r0.Number, a.Number, b.Number, c.Number, 0, 0, rows.TMin.Number, rows.TMax.Number);
            double emin = curve.EMin, emax = curve.EMax;
            return new RTDCVDSensor(Guid.NewGuid(), rows.Name.Text, ElectricUnit.ohm.Id, TemperatureUnit.C.Id, rows.TMin.Number, rows.TMax.Number,
                rows.CalibrateDate, SensorInfoRows.IndateDays, rows.SN.Text, string.Empty, r0.Number, emin, emax, a.Number, b.Number, c.Number);
        }
    }
}
