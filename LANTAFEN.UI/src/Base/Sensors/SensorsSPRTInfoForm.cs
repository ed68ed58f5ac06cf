namespace LANTAFEN.UI.Base.Sensors
{
    using System;
    using LANTAFEN.Resources;
    using LANTAFEN.UI.Components;
    using LANTAFEN.Windows.Forms;
    using SelreFen.Application.Core;
    using SelreFen.Formulae.Temperature.SPRTS;
    using SelreFen.SensorLib;
    using SelreFen.SensorLib.Sensors;

    /// <summary>
    /// Adds an SPRT with its ITS-90 deviation coefficients to the sensor library: Rtp, the
    /// sub-range below 0 °C (LR type, a4, b4) and the one above (HR type, a, b, c, d, W(660.323)),
    /// or edits a stored one.
    /// </summary>
    public class SensorsSPRTInfoForm : ucForm
    {
        private readonly SensorInfoRows rows;
        private readonly ValueRow rtp, a4, b4, a, b, c, d, w660;
        private readonly ucListItem lrRow, hrRow;
        private SPRT_LR_Type lrType = SPRT_LR_Type.A4B4;
        private SRPT_HR_Type hrType = SRPT_HR_Type.A6B6C6DW660_323;

        public SensorsSPRTInfoForm()
        {
            rows = new SensorInfoRows(this, -189.3442, 660.323, Build);
            rtp = ValueRow.ForNumber(this, 4, "Rtp (Ω)", 25.5, 6);
            lrRow = FormParts.AddRow(this, 5, StringsManager.GetString("LANTAFEN_Sensor_SPRT_LRType"), lrType.ToString(), LRType_Tapped);
            a4 = ValueRow.ForNumber(this, 6, "a4", 0, -1);
            b4 = ValueRow.ForNumber(this, 7, "b4", 0, -1);
            hrRow = FormParts.AddRow(this, 8, StringsManager.GetString("LANTAFEN_Sensor_SPRT_HRType"), hrType.ToString(), HRType_Tapped);
            a = ValueRow.ForNumber(this, 9, "a", 0, -1);
            b = ValueRow.ForNumber(this, 10, "b", 0, -1);
            c = ValueRow.ForNumber(this, 11, "c", 0, -1);
            d = ValueRow.ForNumber(this, 12, "d", 0, -1);
            w660 = ValueRow.ForNumber(this, 13, "W(660.323)", double.NaN, -1);
        }

        public SensorsSPRTInfoForm(SPRTSensor sensor)
            : this()
        {
            rows.Fill(sensor);
            rtp.Set(sensor.Rtp);
            lrType = (SPRT_LR_Type)sensor.LRType;
            lrRow.TailText = lrType.ToString();
            a4.Set(sensor.a4);
            b4.Set(sensor.b4);
            hrType = (SRPT_HR_Type)sensor.HRType;
            hrRow.TailText = hrType.ToString();
            a.Set(sensor.a);
            b.Set(sensor.b);
            c.Set(sensor.c);
            d.Set(sensor.d);
            w660.Set(sensor.W660_323);
        }

        public string Title
        {
            get { return rows.Title; }
            set { rows.Title = value; }
        }

        private void LRType_Tapped(object sender, EventArgs e)
        {
            lrType = Pick((ucListItem)sender, lrType);
        }

        private void HRType_Tapped(object sender, EventArgs e)
        {
            hrType = Pick((ucListItem)sender, hrType);
        }

        private static T Pick<T>(ucListItem row, T current)
        {
            string[] names = Enum.GetNames(typeof(T));
            int index = FormParts.Pick(row.HeadText, names, Array.IndexOf(names, current.ToString()));
            if (index < 0)
                return current;
            row.TailText = names[index];
            return (T)Enum.Parse(typeof(T), names[index]);
        }

        private TemperatureSensorInfo Build()
        {
            if (double.IsNaN(rows.TMin.Number) || double.IsNaN(rows.TMax.Number) || double.IsNaN(rtp.Number))
                return null;
            return new SPRTSensor(Guid.NewGuid(), rows.Name.Text, ElectricUnit.ohm.Id, TemperatureUnit.C.Id, rows.TMin.Number, rows.TMax.Number,
                rows.CalibrateDate, SensorInfoRows.IndateDays, rows.SN.Text, string.Empty, rtp.Number, w660.Number,
                a.Number, b.Number, c.Number, d.Number, a4.Number, b4.Number, (byte)lrType, (byte)hrType);
        }
    }
}
