/*
 * Lets the user pick a probe type to test from a column of large buttons. Each button's tap
 * handler stores the matching TestSensorType in ProbeType and sets DialogResult to OK, so a caller
 * using ShowDialog can read ProbeType afterwards. The constructor collects the buttons, sets their
 * fonts and localizes the title. On T209V hosts it also hides SPRT and shifts the buttons up. If
 * no button is tapped, ProbeType keeps its default of RTD.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using LANTAFEN.Apps.SensorTest;
using LANTAFEN.Core;
using LANTAFEN.Resources;
using LANTAFEN.UI.Components;
using LANTAFEN.UI.DataManager;
using LANTAFEN.Windows.Forms;
using LANTAFEN.Apps.SensorTest.Enum;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public partial class ProbeTypeSelectForm : ucForm
    {
        /// <summary>
        /// Holds all seven option buttons so the T209V layout shift below moves them together.
        /// </summary>
        List<ucButton> btns = new List<ucButton>();
        public ProbeTypeSelectForm()
        {
            InitializeComponent();
            btns.Add(btnSPRT);
            btns.Add(btnPRT);
            btns.Add(btnTC);
            btns.Add(btnStandardTC);
            btns.Add(btnThermister);
            btns.Add(btnTransmitter);
            btns.Add(btnCombination);
            
            SuspendLayout();

            btnSPRT.Font = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
            btnPRT.Font = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
            btnTC.Font = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
            btnStandardTC.Font = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
            btnThermister.Font = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
            btnTransmitter.Font = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);


            titleBar.Title = StringsManager.GetString("LANTAFEN_Apps_SensorTest_ProbeTypeSelect");


            // On T209V hosts SPRT is hidden and every listed button moves up 30 pixels, the hidden
            // one included. For example, btnPRT goes from y=180 to y=150.
            if (LANTAFEN.Core.Settings.LANTAFENHost.Category == LANTAFENCategory.T209V)
            {
                btnSPRT.Visible = false;
                foreach (ucButton btn in btns)
                {
                    btn.Location = new Point(btn.Location.X,btn.Location.Y - 30);
                }
            }

            ResumeLayout(false);
        }

        private void btnSPRT_Tapped(object sender, EventArgs e)
        {
            // Each tap handler follows this pattern: record the type, then set DialogResult to OK
            // to end the dialog with a result the caller can check.
            this.ProbeType = TestSensorType.SPRT;
            DialogResult = DialogResult.OK;
        }

        private void btnPRT_Tapped(object sender, EventArgs e)
        {
            // The PRT button maps to TestSensorType.RTD, which is also the value ProbeType starts
            // with.
            this.ProbeType = TestSensorType.RTD;
            DialogResult = DialogResult.OK;
        }

        private void btnTC_Tapped(object sender, EventArgs e)
        {
            this.ProbeType = TestSensorType.TC;
            DialogResult = DialogResult.OK;
        }

        private void btnThermister_Tapped(object sender, EventArgs e)
        {
            this.ProbeType = TestSensorType.Thermistor;
            DialogResult = DialogResult.OK;
        }

        private void btnTransmitter_Tapped(object sender, EventArgs e)
        {
            this.ProbeType = TestSensorType.Transmitter;
            DialogResult = DialogResult.OK;
        }	
        private void btnStandardTC_Tapped(object sender, EventArgs e)
        {
            this.ProbeType = TestSensorType.StandardTC;
            DialogResult = DialogResult.OK;
        }
        
        private void btnCombination_Tapped(object sender, EventArgs e)
        {
            // Combination stays visible on every host and is the lowest button, at y=630, or y=600
            // after the T209V shift.
            this.ProbeType = TestSensorType.Combination;
            DialogResult = DialogResult.OK;
        }
        
    }
}
