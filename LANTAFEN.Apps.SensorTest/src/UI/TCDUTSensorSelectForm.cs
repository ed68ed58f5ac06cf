/*
 * Shows a full-window grid of thermocouple types as buttons and reports the one tapped through
 * SelectedTC. The constructor chooses the entries from the test type passed in, binds each grid
 * item to its TC object, and labels it with that type's name. A tap stores the bound TC and sets
 * DialogResult to OK, which ends the dialog when the form is shown modally. The caller reads
 * SelectedTC afterwards.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using SelreFen.OS;
using SelreFen.Formulae.Temperature.TCS;
using LANTAFEN.Windows.Forms;
using LANTAFEN.UI.Components;
using LANTAFEN.Resources;
using LANTAFEN.Apps.SensorTest.Enum;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public class TCDUTSensorSelectForm : ucForm
    {
        private LANTAFEN.UI.Components.ucToolBar toolBar;

        private LANTAFEN.UI.Components.ucTitleBar titleBar;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            base.SuspendLayout();
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.Back;
            this.titleBar.BottomBorder = true;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 6;
            this.titleBar.Title = "";
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            base.ClientSize = new Size(1280, 800);
            base.Controls.Add(this.titleBar);
            base.Controls.Add(this.toolBar);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "TCDUTSensorSelectForm";
            this.Text = "TCUUTSensorSelectForm";
            base.Closing += new global::System.ComponentModel.CancelEventHandler(this.TCDUTSensorSelectForm_Closing);
            base.ResumeLayout(false);
        }

        public TC SelectedTC
        {
            get
            {
                return this._selectedTC;
            }
        }

        private global::System.ComponentModel.IContainer components = null;

        private Font txtFont = new Font("Lucida Sans Unicode", 22f, FontStyle.Bold);

        private ucGridView gridTcs = new ucGridView();

        /// <summary>
        /// Stays TC.K when the form closes without a tap, for example through the Back button. It
        /// becomes null when the unknown entry is tapped.
        /// </summary>
        private TC _selectedTC = TC.K;

        private TestSensorType testType = TestSensorType.TC;

        public TCDUTSensorSelectForm(TestSensorType testSensor)
        {
            this.InitializeComponent();
            this.testType = testSensor;
            base.SuspendLayout();
            this.titleBar.Title = StringsManager.GetString("LANTAFEN_Apps_SensorTest_SelectTestTC");
            this.gridTcs.Size = new Size(1150, 720);
            this.gridTcs.Location = new Point(5, 75);
            this.gridTcs.ItemHeight = 96;
            this.gridTcs.Columns = 3;
            this.gridTcs.ItemWidth = 350;
            this.gridTcs.MarginLeft = 25;
            this.gridTcs.MarginRight = 25;
            this.gridTcs.MarginTop = 40;
            this.gridTcs.MarginBottom = 40;
            this.gridTcs.Style = GVStyle.Button;
            this.gridTcs.OnSingleSelectedChanged += new OnSingleSelectedChangedHandler(this.gridTcs_OnSingleSelectedChanged);
            this.gridTcs.Visible = true;
            this.gridTcs.Font = this.txtFont;
            this.gridTcs.Parent = this;
            List<TC> tcs = new List<TC>();
            // For TC tests, every built-in type that is temperature-convertible and whose TMin is
            // not below absolute zero (-273.15) is offered. StandardTC offers only S and B, and
            // any other test type leaves the grid empty.
            if (this.testType == TestSensorType.TC)
            {
                foreach (TC tc in TC.InnerTCs)
                {
                    if (tc.IsTemperatureConvertible && tc.TMin >= -273.15)
                    {
                        tcs.Add(tc);
                    }
                }
            }
            else if (this.testType == TestSensorType.StandardTC)
            {
                tcs.Add(TC.S);
                tcs.Add(TC.B);
            }
            // Names are taken before the null entry is added, because tc.Name on null would throw.
            // The localized label is then appended to names separately, so both lists stay
            // index-aligned.
            List<string> names = tcs.ConvertAll<string>(tc => tc.Name);
            if (this.testType == TestSensorType.TC)
            {
                tcs.Add(null);
                names.Add(StringsManager.GetString("LANTAFEN_Apps_SensorTest_UnknowTC"));
            }
            this.gridTcs.Initialize(names, tcs.ConvertAll<object>(tc => tc), new int[] { -1 });
            base.ResumeLayout(false);
        }

        private void gridTcs_OnSingleSelectedChanged(ucGridView sender, GVItem selItem, GVItem prevItem)
        {
            // The cast yields null for the trailing unknown entry, so callers must allow a null
            // SelectedTC.
            this._selectedTC = selItem.BindingContext as TC;
            base.DialogResult = DialogResult.OK;
        }

        private void TCDUTSensorSelectForm_Closing(object sender, global::System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
