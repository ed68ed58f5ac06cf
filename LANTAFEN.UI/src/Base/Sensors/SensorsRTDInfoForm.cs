namespace LANTAFEN.UI.Base.Sensors
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LANTAFEN.Resources;
    using LANTAFEN.UI.Components;
    using LANTAFEN.Windows.Forms;
    using SelreFen.Formulae.Temperature.RTDS;
    using SelreFen.SensorLib;
    using SelreFen.SensorLib.Sensors;

    /// <summary>
    /// Adds a resistance thermometer of a built-in curve (its R0 the sensor's own) to the sensor
    /// library, or edits a stored one. A copied RTD, R0 and official name fill the form in.
    /// </summary>
    public class SensorsRTDInfoForm : ucForm
    {
        private readonly SensorInfoRows rows;
        private readonly ValueRow r0;
        private readonly List<RTD> curves = RTD.UserRTDs.Where(x => x.IsTemperatureConvertible).ToList();
        private RTD curve;

        /// <summary>
        /// rtd (or, when null, the RTD of officialName) is the curve to start from; r0 its R0
        /// (NaN: the curve's).
        /// </summary>
        public SensorsRTDInfoForm(RTD rtd, double r0, string officialName)
        {
            curve = rtd ?? (string.IsNullOrEmpty(officialName) ? null : RTD.GetRTDByOfficalName(officialName, false));
            rows = new SensorInfoRows(this, double.NaN, double.NaN, Build);
            rows.TMin.Item.Visible = rows.TMax.Item.Visible = false;
            FormParts.AddRow(this, 2, StringsManager.GetString("LANTAFEN_Sensor_RTD"), curve != null ? curve.Name : null, Curve_Tapped);
            this.r0 = ValueRow.ForNumber(this, 3, "R0 (Ω)", !double.IsNaN(r0) || curve == null ? r0 : curve.R0, 4);
        }

        public SensorsRTDInfoForm(RTDSensor sensor)
            : this(null, sensor.R0, sensor.BaseSensorName)
        {
            rows.Fill(sensor);
        }

        public string Title
        {
            get { return rows.Title; }
            set { rows.Title = value; }
        }

        private void Curve_Tapped(object sender, EventArgs e)
        {
            ucListItem row = (ucListItem)sender;
            int index = FormParts.Pick(row.HeadText, curves.ConvertAll(x => x.Name).ToArray(), curves.IndexOf(curve));
            if (index >= 0)
            {
                curve = curves[index];
                row.TailText = curve.Name;
            }
        }

        private TemperatureSensorInfo Build()
        {
            if (curve == null || double.IsNaN(r0.Number))
                return null;
            return new RTDSensor(Guid.NewGuid(), rows.Name.Text, rows.CalibrateDate, SensorInfoRows.IndateDays, rows.SN.Text, string.Empty, r0.Number, curve);
        }
    }
}
