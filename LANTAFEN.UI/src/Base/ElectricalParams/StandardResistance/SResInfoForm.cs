namespace LANTAFEN.UI.Base.ElectricalParams.StandardResistance
{
    using System;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.StandardResistanceLib;
    using LANTAFEN.UI.Components;
    using LANTAFEN.Windows.Forms;
    using SelreFen.Application.Core;

    /// <summary>
    /// Adds a standard resistor (name, SN, calibrated value) to the standard resistor library,
    /// calibrated today and valid one year; or edits a stored one (its id, calibration and note
    /// kept).
    /// </summary>
    public class SResInfoForm : ucForm
    {
        private const int IndateDays = 365;

        private ucTitleBar titleBar;
        private readonly ValueRow name, sn, value;
        private StandardResInfo stored;

        public SResInfoForm()
        {
            titleBar = FormParts.AddTitleBar(this);
            titleBar.Title = string.Format("{0} {1}", StringsManager.GetString("LANTAFEN_New"), StringsManager.GetString("Standard_Resistance"));
            FormParts.AcceptWith(FormParts.AddToolBar(this), Save);
            name = ValueRow.ForText(this, 0, StringsManager.GetString("LANTAFEN_Sensor_Name"), string.Empty, 50, false);
            sn = ValueRow.ForText(this, 1, StringsManager.GetString("LANTAFEN_SN"), string.Empty, 50, true);
            value = ValueRow.ForNumber(this, 2, StringsManager.GetString("LANTAFEN_Sensor_Resistance") + " (Ω)", double.NaN, 6);
        }

        public SResInfoForm(StandardResInfo resistor)
            : this()
        {
            stored = resistor;
            titleBar.Title = string.Format("{0} {1}", StringsManager.GetString("LANTAFEN_Edit"), resistor.Name);
            name.Set(resistor.Name);
            sn.Set(resistor.SN);
            value.Set(resistor.ResistanceValue);
        }

        private bool Save()
        {
            if (!string.IsNullOrEmpty(name.Text) && value.Number > 0)
            {
                DateTime date = DateTimeEx.Now.DateTime.Date;
                try
                {
                    StandardResInfo resistor = new StandardResInfo
                    {
                        Id = Guid.NewGuid(),
                        Name = name.Text,
                        SN = sn.Text,
                        Note = string.Empty,
                        ResistanceValue = value.Number,
                        CalibrateDate = date,
                        IndateDays = IndateDays,
                        NextCalDate = date.AddDays(IndateDays)
                    };
                    if (stored == null)
                        TableStandardResistance.AddStandardRestance(resistor);
                    else
                    {
                        resistor.Id = stored.Id;
                        resistor.Note = stored.Note;
                        resistor.CalibrateDate = stored.CalibrateDate;
                        resistor.IndateDays = stored.IndateDays;
                        TableStandardResistance.UpdateSResInfo(resistor);
                    }
                    return true;
                }
                catch (Exception)
                {
                }
            }
            IMessageBox.Show(StringsManager.GetString("LANTAFEN_Sensor_MsgSaveError"), titleBar.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }
}
