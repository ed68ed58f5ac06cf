namespace LANTAFEN.UI.Base
{
    using System;
    using System.Collections.Generic;
    using LANTAFEN.Core.Settings;
    using LANTAFEN.Module.Electric.Enums;
    using LANTAFEN.Resources;
    using LANTAFEN.UI.Components;
    using LANTAFEN.Windows.Forms;
    using SelreFen.Application.Core;

    /// <summary>
    /// The display settings of the program (SystemSettings): temperature unit, digits of
    /// electrical and temperature values, NPLC and, when asked for, the filter window. A pick
    /// takes effect at once.
    /// </summary>
    public class DisplaySettingsForm : ucForm
    {
        private static readonly TemperatureUnit[] units = { TemperatureUnit.C, TemperatureUnit.F };
        private static readonly string[] digits = { "6", "7", "8", "9" };
        private static readonly NPLCType[] nplcTypes = { NPLCType.NPLCType_1, NPLCType.NPLC100, NPLCType.NPLC1000 };
        private static readonly int[] nplcValues = { 1, 100, 1000 };

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private readonly List<int> nplcOffered = new List<int>();

        /// <summary>
        /// lowestNplc is the first NPLC offered; filterWindow shows the filter window row.
        /// </summary>
        public DisplaySettingsForm(NPLCType lowestNplc, bool filterWindow)
        {
            titleBar = FormParts.AddTitleBar(this);
            titleBar.Title = StringsManager.GetString("LANTAFEN_Setup_DisplaySettings");
            toolBar = FormParts.AddToolBar(this);
            toolBar.TitleButtons = TitleButtons.OK;
            for (int i = Math.Max(0, Array.IndexOf(nplcTypes, lowestNplc)); i < nplcTypes.Length; i++)
                nplcOffered.Add(nplcValues[i]);

            FormParts.AddRow(this, 0, StringsManager.GetString("LANTAFEN_Unit"), SystemSettings.SystemTemperatureUnit.Name, Unit_Tapped);
            FormParts.AddRow(this, 1, StringsManager.GetString("LANTAFEN_Setup_Resolution"), SystemSettings.SystemDisplayDigits.ToString(), Digits_Tapped);
            FormParts.AddRow(this, 2, StringsManager.GetString("LANTAFEN_Setup_Resolution") + " (" + SystemSettings.SystemTemperatureUnit.Name + ")",
                SystemSettings.SystemTempDisplayDigits.ToString(), TempDigits_Tapped);
            FormParts.AddRow(this, 3, StringsManager.GetString("DisplayNPLC"), SystemSettings.Nplc.ToString(), Nplc_Tapped);
            if (filterWindow)
                FormParts.AddRow(this, 4, StringsManager.GetString("FilterWindow"), SystemSettings.FilterWindow.ToString(), FilterWindow_Tapped);
        }

        private void Unit_Tapped(object sender, EventArgs e)
        {
            ucListItem row = (ucListItem)sender;
            int index = FormParts.Pick(row.HeadText, new[] { StringsManager.GetString("LANTAFEN_Unit_Celsius"), StringsManager.GetString("LANTAFEN_Unit_Fahrenheit") },
                Array.IndexOf(units, SystemSettings.SystemTemperatureUnit));
            if (index >= 0)
            {
                SystemSettings.SystemTemperatureUnit = units[index];
                row.TailText = units[index].Name;
            }
        }

        private void Digits_Tapped(object sender, EventArgs e)
        {
            int value = PickDigits((ucListItem)sender, SystemSettings.SystemDisplayDigits);
            if (value > 0)
                SystemSettings.SystemDisplayDigits = value;
        }

        private void TempDigits_Tapped(object sender, EventArgs e)
        {
            int value = PickDigits((ucListItem)sender, SystemSettings.SystemTempDisplayDigits);
            if (value > 0)
                SystemSettings.SystemTempDisplayDigits = value;
        }

        /// <summary>
        /// The digits picked (shown in the row), or 0 when cancelled.
        /// </summary>
        private static int PickDigits(ucListItem row, int current)
        {
            int index = FormParts.Pick(row.HeadText, digits, Array.IndexOf(digits, current.ToString()));
            if (index < 0)
                return 0;
            row.TailText = digits[index];
            return int.Parse(digits[index]);
        }

        private void Nplc_Tapped(object sender, EventArgs e)
        {
            ucListItem row = (ucListItem)sender;
            int index = FormParts.Pick(row.HeadText, nplcOffered.ConvertAll(x => x.ToString()).ToArray(), nplcOffered.IndexOf(SystemSettings.Nplc));
            if (index >= 0)
            {
                SystemSettings.Nplc = nplcOffered[index];
                row.TailText = nplcOffered[index].ToString();
            }
        }

        private void FilterWindow_Tapped(object sender, EventArgs e)
        {
            ucListItem row = (ucListItem)sender;
            double value = SystemSettings.FilterWindow;
            if (FormParts.EditNumber(row, ref value, 0, 1, 100))
                SystemSettings.FilterWindow = (int)value;
        }
    }
}
