/*
 * Lets the user edit one test channel's sensor name and serial number. The constructor seeds both
 * values from the given TestChannelInfo and keeps the caller's list of serial numbers already in
 * use. Tapping either list item opens a KeypadBox and writes the accepted text back to the
 * property and the item's tail text. The bottom toolbar button closes the form with OK only when
 * both values are non-empty, after which the caller can read SensorName and SN.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using LANTAFEN.UI.Components;
using LANTAFEN.Resources;
using System;
using LANTAFEN.DataManager;


namespace LANTAFEN.Apps.SensorTest.UI
{
    public partial class SPRTDutChannelEditForm : ucTinyForm
    {
        public string SensorName

        {
            get { return _sensorName; }
            private set { _sensorName = value; }

        }
        public string SN
        {
            get { return _sn; }
            private set { this._sn = value; }

        }
        private string _sensorName = string.Empty;
        private string _sn = string.Empty;

        /// <summary>
        /// Replaced in the constructor by the caller's own list object; liSN_Tapped checks new
        /// entries against it to reject serial numbers already in use.
        /// </summary>
        private readonly List<string> OnlineSNs = new List<string>();


        public SPRTDutChannelEditForm(TestChannelInfo channelInfo, List<string> currentSNs)
        {
            InitializeComponent();

            titleBar.Title = StringsManager.GetString("LANTAFEN_Apps_SensorTest_HeadDSprt");
            SensorName = channelInfo.SensorName;
            SN = channelInfo.SensorSN;
            OnlineSNs = currentSNs;

            SuspendLayout();

            // Overrides the designer's fixed header with two localized words joined by a slash.
            liSensorType.HeadText = string.Format("{0}/{1}", StringsManager.GetString("Documenting_Name"), StringsManager.GetString("Model"));
            liSensorType.TailText = SensorName;
            liSN.TailText = SN;

            // With no DialogResult on the button, tapping it does not close the form by itself;
            // BottomButton_Tapped sets OK only after validation.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Tapped;
            ResumeLayout(false);

        }

        void BottomButton_Tapped(object sender, EventArgs e)
        {


            // Leaves the form open with a notice if either value is empty.
            if (string.IsNullOrEmpty(SensorName) || string.IsNullOrEmpty(SN))
            {
                IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_DUTConfigAbnormal"),
                                StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                return;
            }

            this.DialogResult = DialogResult.OK;


        }

        private void liSensorType_Tapped(object sender, EventArgs e)
        {

            using (var keypad = new KeypadBox())
            {
                keypad.Title = liSensorType.HeadText;
                keypad.IsEmptyable = false;
                keypad.PadText = SensorName;
                keypad.MaxLength = 50;
                // An empty name accepted here is still refused when the bottom button is tapped.
                keypad.IsEmptyable = true;

                if (keypad.ShowDialog() == DialogResult.OK)
                {
                    SensorName = keypad.PadText;
                    liSensorType.TailText = SensorName;
                }

            }
        }

        private void liSN_Tapped(object sender, EventArgs e)
        {

            using (var keypad = new KeypadBox())
            {
                keypad.Title = liSN.HeadText;
                keypad.PadText = SN;
                keypad.MaxLength = 50;

                if (keypad.ShowDialog() == DialogResult.OK)
                {
                    // Exact match against the in-use list; on a match the warning is shown and the
                    // previous SN is kept.
                    if (OnlineSNs.Contains(keypad.PadText))
                    {
                        IMessageBox.Show(StringsManager.GetString("Apps_SensorTest_MsgDuplicateSN"),
                         StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                         MessageBoxButtons.OK,
                         MessageBoxIcon.Warning);
                    }
                    else
                    {
                        SN = keypad.PadText;
                        liSN.TailText = SN;
                    }
                }


            }
        }



    }
}
