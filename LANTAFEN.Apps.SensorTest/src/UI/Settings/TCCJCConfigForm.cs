/*
 * A dialog that edits a CJC mode (auto or fixed) and a fixed temperature. The temperature is kept
 * internally in Celsius. It is converted to the system temperature unit only for display and for
 * the numeric editor, and converted back when the user confirms. The selected results are exposed
 * through CjcType and FixedValue.
 */
using System;
using System.Windows.Forms;
using LANTAFEN.Module.Electric;
using LANTAFEN.Core.Settings;
using LANTAFEN.Resources;
using LANTAFEN.UI.Components;
using LANTAFEN.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace LANTAFEN.Apps.SensorTest.UI.Settings
{
    public partial class TCCJCConfigForm : ucForm
    {
        private CJCType _cjcType = CJCType.CtrlAuto;
        private double _fixedValue = 0.0;

        /// <summary>
        /// Readonly, yet the constructor replaces it with the system setting; C applies only until
        /// the constructor runs.
        /// </summary>
        private readonly TemperatureUnit sysUnit = TemperatureUnit.C;

        public CJCType CjcType
        {
            get { return _cjcType; }
            private set { _cjcType = value; }
        }

        public double FixedValue
        {
            get { return _fixedValue; }
        }

        public TCCJCConfigForm(CJCType cjcType, double fixedValue, bool cjcTEditable)
        {
            InitializeComponent();
            _cjcType = cjcType;
            _fixedValue = fixedValue;

            sysUnit = SystemSettings.SystemTemperatureUnit;

            SuspendLayout();
            titleBar.Title = StringsManager.GetString("LANTAFEN_Sensor_TCCJCType");

            // When the mode cannot be edited, fixed is forced and the selector is disabled, so
            // only the fixed value stays editable.
            if (!cjcTEditable)
            {
                CjcType = CJCType.CtrlFixed;
                liCJCType.Enabled = false;
            }

            // item CJC Type
            liCJCType.SelectedIndex = (int)CjcType;

            // item CJC Fixed
            liCJCFixedValue.Visible = _cjcType == CJCType.CtrlFixed;
            liCJCFixedValue.TailAdditionalText = sysUnit.Name;
            // Converts the stored Celsius value to the display unit and shows three decimals.
            liCJCFixedValue.TailText = sysUnit.ConvertFromCelsius(FixedValue).Format(3, false);

            ResumeLayout(false);
        }

        private void liCJCType_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // The cast assumes the option order matches the enum's integer values, the same
            // mapping the constructor uses.
            _cjcType = (CJCType)liCJCType.SelectedIndex;
            liCJCFixedValue.Visible = _cjcType == CJCType.CtrlFixed;
        }

        private void liCJCFixedValue_Tapped(object sender, EventArgs e)
        {
            using (NumericBox box = new NumericBox())
            {
                box.Title = liCJCFixedValue.HeadText;
                box.Value = sysUnit.ConvertFromCelsius(FixedValue);
                // The allowed range is -20 to 100 °C expressed in the display unit and rounded to
                // 4 places; in Fahrenheit this gives -4 to 212.
                box.LowLimit = Math.Round(sysUnit.ConvertFromCelsius(-20f), 4);
                box.HighLimit = Math.Round(sysUnit.ConvertFromCelsius(100f), 4);
                box.Style = TextStyle.Numeric;
                box.Decimals = 3;
                box.Message = string.Format("({0}~{1}){2}", box.LowLimit, box.HighLimit, sysUnit.Name);
                if (box.ShowDialog() == DialogResult.OK)
                {
                    // Converted back to Celsius so FixedValue stays in Celsius whatever unit was
                    // used for editing.
                    _fixedValue = sysUnit.ConvertToCelsius(box.Value);
                    liCJCFixedValue.TailText = box.ValueText;
                }
            }
        }
    }
}
