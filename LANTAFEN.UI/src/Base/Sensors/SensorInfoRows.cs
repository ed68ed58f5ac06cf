namespace LANTAFEN.UI.Base.Sensors
{
    using System;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.UI.Components;
    using LANTAFEN.Windows.Forms;
    using SelreFen.Application.Core;
    using SelreFen.SensorLib.DataAccess;
    using SelreFen.SensorLib;
    using SelreFen.SensorLib.Sensors;

    /// <summary>
    /// What the sensor forms share: name, SN and temperature range rows, and OK adding the
    /// sensor the form builds to the sensor library (valid one year from today), or, for a stored
    /// sensor the form was filled with, updating it (its id, calibration and note kept).
    /// </summary>
    internal class SensorInfoRows
    {
        public const int IndateDays = 365;

        private readonly ucTitleBar titleBar;
        private readonly Func<TemperatureSensorInfo> build;
        public readonly ValueRow Name;
        public readonly ValueRow SN;
        public readonly ValueRow TMin;
        public readonly ValueRow TMax;
        private TemperatureSensorInfo stored;

        /// <summary>
        /// build gives the sensor to add, or null while a value it needs is missing.
        /// </summary>
        public SensorInfoRows(ucForm form, double tmin, double tmax, Func<TemperatureSensorInfo> build)
        {
            this.build = build;
            titleBar = FormParts.AddTitleBar(form);
            FormParts.AcceptWith(FormParts.AddToolBar(form), Save);
            Name = ValueRow.ForText(form, 0, StringsManager.GetString("LANTAFEN_Sensor_Name"), string.Empty, 50, false);
            SN = ValueRow.ForText(form, 1, StringsManager.GetString("LANTAFEN_SN"), string.Empty, 50, true);
            TMin = ValueRow.ForNumber(form, 2, StringsManager.GetString("LANTAFEN_Range_LowerLimit"), tmin, 2);
            TMax = ValueRow.ForNumber(form, 3, StringsManager.GetString("LANTAFEN_Range_UpperLimit"), tmax, 2);
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        public DateTime CalibrateDate
        {
            get { return DateTimeEx.Now.DateTime.Date; }
        }

        /// <summary>
        /// Fills the rows with a stored sensor, which OK then updates.
        /// </summary>
        public void Fill(TemperatureSensorInfo sensor)
        {
            stored = sensor;
            Title = string.Format("{0} {1}", StringsManager.GetString("LANTAFEN_Edit"), sensor.Name);
            Name.Set(sensor.Name);
            SN.Set(sensor.SN);
            TMin.Set(sensor.TMin);
            TMax.Set(sensor.TMax);
        }

        private bool Save()
        {
            TemperatureSensorInfo sensor = string.IsNullOrEmpty(Name.Text) ? null : build();
            try
            {
                if (sensor != null)
                {
                    if (stored == null)
                        TableUUTSensor.AddSensor(sensor);
                    else
                    {
                        sensor.Id = stored.Id;
                        sensor.CalibrateDate = stored.CalibrateDate;
                        sensor.IndateDays = stored.IndateDays;
                        sensor.Note = stored.Note;
                        TableUUTSensor.UpdateSensor(sensor);
                    }
                    return true;
                }
            }
            catch (Exception)
            {
            }
            IMessageBox.Show(StringsManager.GetString("LANTAFEN_Sensor_MsgSaveError"), Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }
}
