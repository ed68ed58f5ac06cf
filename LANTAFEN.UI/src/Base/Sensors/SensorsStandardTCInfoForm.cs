namespace LANTAFEN.UI.Base.Sensors
{
    using System;
    using System.Collections.Generic;
    using LANTAFEN.Resources;
    using LANTAFEN.UI.Components;
    using LANTAFEN.Windows.Forms;
    using SelreFen.Application.Core;
    using SelreFen.Formulae.Temperature.TCS;
    using SelreFen.SensorLib;
    using SelreFen.SensorLib.Sensors;

    /// <summary>
    /// Adds a standard thermocouple to the sensor library: a built-in type and its deviation
    /// emf = a + b·t + c·t² (mV); or edits a stored one.
    /// </summary>
    public class SensorsStandardTCInfoForm : ucForm
    {
        private readonly SensorInfoRows rows;
        private readonly ValueRow a, b, c;
        private readonly List<TC> baseTCs = TC.InnerTCs.FindAll(x => x.IsTemperatureConvertible);
        private readonly ucListItem baseTCRow;
        private TC baseTC;

        public SensorsStandardTCInfoForm()
        {
            rows = new SensorInfoRows(this, 0, 1300, Build);
            baseTCRow = FormParts.AddRow(this, 4, StringsManager.GetString("LANTAFEN_Sensor_TC"), null, BaseTC_Tapped);
            a = ValueRow.ForNumber(this, 5, "a (mV)", 0, -1);
            b = ValueRow.ForNumber(this, 6, "b", 0, -1);
            c = ValueRow.ForNumber(this, 7, "c", 0, -1);
        }

        public SensorsStandardTCInfoForm(TCSStandardSensor sensor)
            : this()
        {
            rows.Fill(sensor);
            baseTC = baseTCs.Find(x => x.Name == sensor.BaseTCName);
            baseTCRow.TailText = baseTC != null ? baseTC.Name : null;
            a.Set(sensor.a);
            b.Set(sensor.b);
            c.Set(sensor.c);
        }

        public string Title
        {
            get { return rows.Title; }
            set { rows.Title = value; }
        }

        private void BaseTC_Tapped(object sender, EventArgs e)
        {
            ucListItem row = (ucListItem)sender;
            int index = FormParts.Pick(row.HeadText, baseTCs.ConvertAll(x => x.Name).ToArray(), baseTCs.IndexOf(baseTC));
            if (index >= 0)
            {
                baseTC = baseTCs[index];
                row.TailText = baseTC.Name;
            }
        }

        private TemperatureSensorInfo Build()
        {
            if (baseTC == null || double.IsNaN(rows.TMin.Number) || double.IsNaN(rows.TMax.Number))
                return null;
            return new TCSStandardSensor(Guid.NewGuid(), rows.Name.Text, ElectricUnit.mV.Id, TemperatureUnit.C.Id, rows.TMin.Number, rows.TMax.Number,
                rows.CalibrateDate, SensorInfoRows.IndateDays, rows.SN.Text, string.Empty, baseTC.Name, StandardTCType.A_B_C, a.Number, b.Number, c.Number);
        }
    }
}
