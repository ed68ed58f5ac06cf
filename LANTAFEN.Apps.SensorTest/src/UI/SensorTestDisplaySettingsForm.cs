/*
 * Lets the user choose, for the reference and for the unit under test, whether readings are shown
 * as temperature or electrical values. Each choice is an options list whose selected index maps
 * straight onto IndicationType. The first constructor loads both choices and can lock either list.
 * The second fixes the test side to Electrical and shows it as a plain row instead of an options
 * list. Option-change handlers keep the backing fields in step, so the caller reads RefType and
 * TestType after the form closes.
 */
using System;
using System.Text;
using LANTAFEN.Windows.Forms;
using LANTAFEN.UI.Components;
using LANTAFEN.Resources;
using LANTAFEN.Apps.SensorTest;
using LANTAFEN.Apps.SensorTest.Enum;
using SelreFen.Application.Core;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public class SensorTestDisplaySettingsForm : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private LANTAFEN.UI.Components.ucTitleBar titleBar;
        private LANTAFEN.UI.Components.ucToolBar toolBar;
        private LANTAFEN.Windows.Forms.ucListOptionsItem liRefIndication;
        private LANTAFEN.Windows.Forms.ucListOptionsItem liTestIndication;
        /// <summary>
        /// Defaults hold only until a constructor overwrites them, and both constructors do.
        /// </summary>
        private LANTAFEN.Apps.SensorTest.Enum.IndicationType _refType = LANTAFEN.Apps.SensorTest.Enum.IndicationType.Temperature;
        public LANTAFEN.Apps.SensorTest.Enum.IndicationType RefType
        {
            get { return _refType; }
        }
        private LANTAFEN.Apps.SensorTest.Enum.IndicationType _testType = LANTAFEN.Apps.SensorTest.Enum.IndicationType.Electrical;
        public LANTAFEN.Apps.SensorTest.Enum.IndicationType TestType
        {
            get { return _testType; }
        }
        public SensorTestDisplaySettingsForm(LANTAFEN.Apps.SensorTest.Enum.IndicationType refType, bool refEditable,
                                             LANTAFEN.Apps.SensorTest.Enum.IndicationType testType, bool testEditable)
            : base()
        {
            // SelectedIndex is set from the enum value cast to int. The enum's integer values must
            // therefore match the option order built in InitializeComponent: index 0 is
            // Temperature and index 1 is Electrical. A disabled list keeps its preset value as the
            // result.
            InitializeComponent();
            _refType = refType;
            _testType = testType;
            this.SuspendLayout();

            liRefIndication.SelectedIndex = (int)_refType;
            liTestIndication.SelectedIndex = (int)_testType;
            liRefIndication.Enabled = refEditable;
            liTestIndication.Enabled = testEditable;

            // The head text joins a fixed REF or UUT prefix with the localized indication-type
            // label. It does not come from LocalizableHeadTextKeyword, which is left empty.
            liRefIndication.HeadText = string.Format("REF {0}", StringsManager.GetString("LANTAFEN_Apps_SensorTest_IndicationType"));
            liTestIndication.HeadText = string.Format("UUT {0}", StringsManager.GetString("LANTAFEN_Apps_SensorTest_IndicationType"));

            this.ResumeLayout(false);
        }
        public SensorTestDisplaySettingsForm(LANTAFEN.Apps.SensorTest.Enum.IndicationType refType)
            : base()
        {
            InitializeComponent();
            _refType = refType;
            _testType = LANTAFEN.Apps.SensorTest.Enum.IndicationType.Electrical;
            this.SuspendLayout();

            liRefIndication.SelectedIndex = (int)_refType;
            // The options row is hidden and a plain ucListItem takes its exact position and size.
            // That row shows the localized description of Electrical as its tail text.
            liTestIndication.Visible = false;
            ucListItem testIndication = new ucListItem();
            testIndication.Border = true;
            testIndication.HeadText = string.Format("UUT {0}", StringsManager.GetString("LANTAFEN_Apps_SensorTest_IndicationType"));
            testIndication.Location = new System.Drawing.Point(5, 155);
            testIndication.Size = new System.Drawing.Size(1150, 80);
            testIndication.ItemStyle = ListItemStyle.SmallText;
            testIndication.Parent = this;
            testIndication.TailText = StringsManager.GetString(_testType.GetEnumDescription());

            liRefIndication.HeadText = string.Format("REF {0}", StringsManager.GetString("LANTAFEN_Apps_SensorTest_IndicationType"));

            this.ResumeLayout(false);
        }
        private void liRefIndication_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Casts the option index back to the enum, using the same index-to-value order as the
            // constructors.
            _refType = (LANTAFEN.Apps.SensorTest.Enum.IndicationType)liRefIndication.SelectedIndex;
        }
        private void liTestIndication_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            _testType = (LANTAFEN.Apps.SensorTest.Enum.IndicationType)liTestIndication.SelectedIndex;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.liRefIndication = new LANTAFEN.Windows.Forms.ucListOptionsItem();
            this.liTestIndication = new LANTAFEN.Windows.Forms.ucListOptionsItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.BottomBorder = true;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "LANTAFEN_Setup_DisplaySettings";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Display Settings";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liRefIndication
            // 
            this.liRefIndication.Border = true;
            this.liRefIndication.LocalizableHeadTextKeyword = "";
            this.liRefIndication.LocalizeableOptionsTextKeywords = new string[] {
        "LANTAFEN_Apps_SensorTest_IndicationTemperature",
        "LANTAFEN_Apps_SensorTest_IndicationElectrical"};
            this.liRefIndication.Location = new System.Drawing.Point(5, 75);
            this.liRefIndication.Name = "liRefIndication";
            this.liRefIndication.OptionsTexts = new string[] {
        "",
        ""};
            this.liRefIndication.Size = new System.Drawing.Size(1150, 80);
            this.liRefIndication.TabIndex = 2;
            this.liRefIndication.Text = "ucListOptionsItem1";
            this.liRefIndication.OnOptionsSelectedChanged += new LANTAFEN.Windows.Forms.OnOptionsSelectedChangedHandler(this.liRefIndication_OnOptionsSelectedChanged);
            // 
            // liTestIndication
            // 
            this.liTestIndication.Border = true;
            this.liTestIndication.LocalizableHeadTextKeyword = "";
            this.liTestIndication.LocalizeableOptionsTextKeywords = new string[] {
        "LANTAFEN_Apps_SensorTest_IndicationTemperature",
        "LANTAFEN_Apps_SensorTest_IndicationElectrical"};
            this.liTestIndication.Location = new System.Drawing.Point(5, 155);
            this.liTestIndication.Name = "liTestIndication";
            this.liTestIndication.OptionsTexts = new string[] {
        "",
        ""};
            this.liTestIndication.Size = new System.Drawing.Size(1150, 80);
            this.liTestIndication.TabIndex = 2;
            this.liTestIndication.Text = "ucListOptionsItem1";
            this.liTestIndication.OnOptionsSelectedChanged += new LANTAFEN.Windows.Forms.OnOptionsSelectedChangedHandler(this.liTestIndication_OnOptionsSelectedChanged);
            // 
            // SensorTestDisplaySettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.liTestIndication);
            this.Controls.Add(this.liRefIndication);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorTestDisplaySettingsForm";
            this.Text = "SensorTestDisplaySettingsForm";
            this.ResumeLayout(false);

        }
    }
}
