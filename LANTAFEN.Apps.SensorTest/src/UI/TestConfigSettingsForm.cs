/*
 * Lets the user edit a test configuration object. The constructor copies its fields into tappable
 * list rows. Tapping a row opens a keypad or numeric dialog, writes the accepted value back into
 * TestConfigInfo and refreshes the row's tail text. The auto-save option controls whether the
 * panel of test-file fields (name, operator, note) is shown, and it is forced off for SPRT tests.
 * The form closes with OK only after the bottom button's check passes; the previous button closes
 * it with No without any check.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using LANTAFEN.UI.Components;
using LANTAFEN.Resources;
using SelreFen.Application.Core;
using LANTAFEN.Windows.Forms;
using LANTAFEN.Resources.Themes;
using LANTAFEN.ComputingLib;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public partial class TestConfigSettingsForm : ucForm
    {
        public TestConfigSettingsForm(LANTAFEN.Apps.SensorTest.ConfigNew.TestConfig config)
        {
            // InitializeComponent must run first, because every control used below is created
            // there.
            InitializeComponent();

            // TestConfigInfo must be assigned before the rows are filled, since every following
            // read goes through it.
            this.TestConfigInfo = config;

            this.SuspendLayout();


            this.liConfigName.TailText = TestConfigInfo.ConfigName;
            this.liCreator.TailText = TestConfigInfo.Creator;
            this.liNote.TailText = TestConfigInfo.ConfigNote;

            // LabTemperature is stored in Celsius and shown in the system temperature unit, with
            // that unit's name as the row's additional text.
            TemperatureUnit temp_unit = LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit;

            this.liLabTemperature.TailText = SelreFen.Conversion.TextConverter.Format(temp_unit.ConvertFromCelsius(TestConfigInfo.LabTemperature), 4, false);
            this.liLabTemperature.TailAdditionalText = temp_unit.Name;

            this.liLabHumidity.TailText = SelreFen.Conversion.TextConverter.Format(TestConfigInfo.LabHumidity, 2, false);
            this.liLabHumidity.TailAdditionalText = "%";

            // Buttons
            toolBar.BottomButton.DialogResult = DialogResult.None;
            // With DialogResult None the bottom button no longer closes the form by itself, so
            // BottomButton_Tapped decides whether to set OK.
            toolBar.BottomButton.Tapped += BottomButton_Tapped;

            this.btnPrev.Image = LANTAFEN.Resources.ImagesManager.AutoStep_PrevStep;
            // Previous closes with No and skips the name check.
            this.btnPrev.DialogResult = DialogResult.No;

            pnlTest.Visible = false;
            // For SPRT tests the auto-save row is hidden and forced to index 1, which is the Off
            // option in the designer's list. IsAutoSave is also set false directly, so the config
            // never carries auto-save for this test type.
            if (config.TestChannelInfoConfig.TestType == LANTAFEN.Apps.SensorTest.Enum.TestSensorType.SPRT)
            {
                this.liAutoSave.Visible = false;
                this.liAutoSave.SelectedIndex = 1;
                this.pnlTest.Visible = false;
                this.TestConfigInfo.IsAutoSave = false;

            }
            else
            {
                // Index 0 is On and index 1 is Off, matching the order of
                // LocalizeableOptionsTextKeywords.
                this.liAutoSave.SelectedIndex = TestConfigInfo.IsAutoSave ? 0 : 1;
                if (TestConfigInfo.IsAutoSave)
                {
                    this.pnlTest.Visible = true;                    
                }
                else
                {
                    this.pnlTest.Visible = false;
                }
            }

            // The test-file rows are filled even while pnlTest is hidden, so they already show the
            // stored values if auto-save is switched on later.
            this.liTestName.TailText = TestConfigInfo.TestName;
            this.liOperator.TailText = TestConfigInfo.Operator;
            this.liTestNote.TailText = TestConfigInfo.Note;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Closing is refused when ConfigName is empty, or when auto-save is on and TestName is
        /// empty. For example, a named config with auto-save on and no test name is rejected. Both
        /// cases show the same warning, and DialogResult stays None, so the form remains open.
        /// </summary>
        void BottomButton_Tapped(object sender, EventArgs e)
        {
            if ( (string.IsNullOrEmpty(TestConfigInfo.ConfigName))
                 || (  (TestConfigInfo.IsAutoSave)==true && string.IsNullOrEmpty(TestConfigInfo.TestName))
                ) 
            {
                LANTAFEN.Core.Sound.Error();
                IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_Msg_ConfigNameNotNull"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Warning);                
                return;
            }
            DialogResult = DialogResult.OK;
        }

        

        public string Title
        {
            get
            {
                return this.titleBar.Title;
            }
            set
            {
                this.titleBar.Title = value;
            }

        }

     

        /// <summary>
        /// The config name may not be empty and is limited to 20 characters. It is stored only when
        /// CheckInvalidFileName returns true. Otherwise the dialog's text is dropped, and the
        /// config and the row keep their old value.
        /// </summary>
        private void liConfigName_Tapped(object sender, EventArgs e)
        {

            using (KeypadBox box = new KeypadBox())
            {
                box.Title = this.liConfigName.HeadText;
                box.PadText = TestConfigInfo.ConfigName;
                box.IsEmptyable = false;
                box.MaxLength = 20;

                if (box.ShowDialog() == DialogResult.OK)
                {

                    if (LANTAFEN.UI.Components.TestSaveForm.CheckInvalidFileName(box.PadText))
                    {
                        TestConfigInfo.ConfigName = box.PadText;
                        this.liConfigName.TailText = box.PadText;                      
                    }
                    
                }
            }
        }

        /// <summary>
        /// The creator may not be empty, is limited to 50 characters and must pass the same
        /// CheckInvalidFileName test as the config name.
        /// </summary>
        private void liCreator_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox box = new KeypadBox())
            {
                box.Title = this.liCreator.HeadText;
                box.PadText = TestConfigInfo.Creator;
                box.IsEmptyable = false;
                box.MaxLength = 50;

                if (box.ShowDialog() == DialogResult.OK)
                {
                    if (LANTAFEN.UI.Components.TestSaveForm.CheckInvalidFileName(box.PadText))
                    {
                        TestConfigInfo.Creator = box.PadText;
                        this.liCreator.TailText = box.PadText;
                    }
                }
            }
        }

        /// <summary>
        /// The config note may be empty and is not checked as a file name.
        /// </summary>
        private void liNote_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox box = new KeypadBox())
            {
                box.Title = this.liNote.HeadText;
                box.PadText = TestConfigInfo.ConfigNote;
                box.IsEmptyable = true;
                box.MaxLength = 50;

                if (box.ShowDialog() == DialogResult.OK)
                {
                    TestConfigInfo.ConfigNote = box.PadText;
                    this.liNote.TailText = box.PadText;
                }
            }
        }

        private void liLabTemperature_Tapped(object sender, EventArgs e)
        {
            // The box works in the system unit, while the config keeps Celsius, so the value is
            // converted on the way in and converted back on the way out.
            TemperatureUnit temperatureUnit = LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit;

            using (NumericBox box = new NumericBox())
            {
                box.Title = this.liLabTemperature.HeadText;
                box.Value = Math.Round( temperatureUnit.ConvertFromCelsius(this.TestConfigInfo.LabTemperature),4);
                box.IsScientificNum = false;
                // The allowed range is fixed at -10 to 60 °C and converted into the display unit.
                // Floor and Ceiling round the converted limits outward only for the message text;
                // for example, a limit of 13.6 would read as 13.
                box.LowLimit = temperatureUnit.ConvertFromCelsius(-10f);
                box.HighLimit = temperatureUnit.ConvertFromCelsius(60f);
                box.Message = string.Format("({0}~{1}){2}", Math.Floor(box.LowLimit), Math.Ceiling(box.HighLimit), temperatureUnit.Name);

                if (box.ShowDialog() == DialogResult.OK)
                {
                    // The row shows the box's own text rather than reformatting the stored Celsius
                    // value.
                    TestConfigInfo.LabTemperature = temperatureUnit.ConvertToCelsius(box.Value);
                    this.liLabTemperature.TailText = box.ValueText;
                }
            }
        }

        private void liLabHumidity_Tapped(object sender, EventArgs e)
        {
            using (NumericBox box = new NumericBox())
            {
                box.Title = this.liLabHumidity.HeadText;
                box.Value = TestConfigInfo.LabHumidity;
                box.IsScientificNum = false;
                // Humidity is a plain percentage from 0 to 100, with no unit conversion.
                box.LowLimit = 0;
                box.HighLimit = 100;
                box.Message = string.Format("({0}~{1})%", box.LowLimit, box.HighLimit);

                if (box.ShowDialog() == DialogResult.OK)
                {
                    TestConfigInfo.LabHumidity = box.Value;
                    this.liLabHumidity.TailText = box.ValueText;
                }
            }
        }

        private void liAutoSave_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Selecting index 0 (On) enables auto-save and shows the test-file panel. Any other
            // index disables it and hides the panel.
            TestConfigInfo.IsAutoSave = liAutoSave.SelectedIndex == 0;
            if (TestConfigInfo.IsAutoSave)
            {
                this.pnlTest.Visible = true;
            }
            else
            {
                this.pnlTest.Visible = false;
            }
        }



        /// <summary>
        /// The test name may not be empty, is limited to 50 characters and must pass
        /// CheckInvalidFileName. BottomButton_Tapped requires it whenever auto-save is on.
        /// </summary>
        private void liTestName_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox box = new KeypadBox())
            {
                box.Title = this.liTestName.HeadText;
                box.PadText = TestConfigInfo.TestName;
                box.MaxLength = 50;
                box.IsEmptyable = false;

                if (box.ShowDialog() == DialogResult.OK)
                {
                    if (LANTAFEN.UI.Components.TestSaveForm.CheckInvalidFileName(box.PadText))
                    {
                        // The chained assignment stores the text in the config first and then
                        // shows that same value in the row.
                        this.liTestName.TailText = this.TestConfigInfo.TestName = box.PadText;
                    }
                }
            }
        }

        /// <summary>
        /// The operator may be empty and is stored without a file-name check.
        /// </summary>
        private void liOperator_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox box = new KeypadBox())
            {
                box.Title = this.liOperator.HeadText;
                box.PadText = this.TestConfigInfo.Operator;
                box.IsEmptyable = true;
                box.MaxLength = 50;

                if (box.ShowDialog() == DialogResult.OK)
                {
                    this.TestConfigInfo.Operator = box.PadText;
                    this.liOperator.TailText = box.PadText;
                }
            }
        }

        /// <summary>
        /// The test note may be empty and is stored without a file-name check.
        /// </summary>
        private void liTestNote_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox box = new KeypadBox())
            {
                box.Title = this.liTestNote.HeadText;
                box.PadText = this.TestConfigInfo.Note;
                box.IsEmptyable = true;
                box.MaxLength = 50;

                if (box.ShowDialog() == DialogResult.OK)
                {
                    TestConfigInfo.Note = box.PadText;
                    this.liTestNote.TailText = box.PadText;
                }
            }
        }
    }   

    
}
