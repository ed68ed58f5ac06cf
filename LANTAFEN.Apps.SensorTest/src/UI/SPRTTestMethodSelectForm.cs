/*
 * Builds a full-screen picker with two large buttons and reports the operator's choice through
 * TestMethod. InitializeComponent lays out the controls and wires each button's Tapped event to
 * its handler. The constructor then stores the config and overrides the title and fonts inside one
 * SuspendLayout/ResumeLayout pair.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using LANTAFEN.Windows.Forms;
using LANTAFEN.UI.Components;
using LANTAFEN.Resources;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;

namespace LANTAFEN.Apps.SensorTest.UI
{
    /// <summary>
    /// Lets the operator pick the SPRT test method, fixed point or comparison. Either button keeps
    /// its method in TestMethod and closes the form with OK.
    /// </summary>
    public class SPRTTestMethodSelectForm : ucForm
    {
        private ucTitleBar titleBar;

        private ucToolBar toolBar;

        private ucButton btnFixed;

        private ucButton btnComparison;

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
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.btnFixed = new ucButton();
            this.btnComparison = new ucButton();
            base.SuspendLayout();
            this.titleBar.BottomBorder = true;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;
            this.btnFixed.LocalizableTextKeyword = "LANTAFEN_Apps_SPRT_FixedPoint";
            this.btnFixed.Location = new Point(210, 280);
            this.btnFixed.Name = "btnFixed";
            this.btnFixed.Size = new Size(700, 96);
            this.btnFixed.TabIndex = 3;
            this.btnFixed.Text = "Fixed point";
            this.btnFixed.TextHeight = 80;
            this.btnFixed.TransParent = false;
            this.btnFixed.Tapped += new EventHandler(this.btnFixed_Tapped);
            this.btnComparison.Font = new Font("SimSun", 9f, FontStyle.Regular);
            this.btnComparison.LocalizableTextKeyword = "LANTAFEN_Apps_SPRT_Comparison";
            this.btnComparison.Location = new Point(210, 450);
            this.btnComparison.Name = "btnComparison";
            this.btnComparison.Size = new Size(700, 96);
            this.btnComparison.TabIndex = 4;
            this.btnComparison.Text = "Comparison";
            this.btnComparison.TextHeight = 80;
            this.btnComparison.TransParent = false;
            this.btnComparison.Tapped += new EventHandler(this.btnComparison_Tapped);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            base.ClientSize = new Size(1280, 800);
            base.Controls.Add(this.toolBar);
            base.Controls.Add(this.titleBar);
            base.Controls.Add(this.btnFixed);
            base.Controls.Add(this.btnComparison);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "SPRTTestMethodSelectForm";
            this.Text = "SPRTTestMethodSelectForm";
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The setter is private and is only called from the constructor, so this value never
        /// changes after construction.
        /// </summary>
        public SprtDUTConfig DutConfig
        {
            get
            {
                return this._dutConfig;
            }
            private set
            {
                this._dutConfig = value;
            }
        }

        /// <summary>
        /// Until a button is tapped this holds the enum's default value, so callers should trust it
        /// only when the form reports OK.
        /// </summary>
        public SPRTTestMethod TestMethod { get; private set; }

        private global::System.ComponentModel.IContainer components = null;

        private SprtDUTConfig _dutConfig = null;

        public SPRTTestMethodSelectForm(SprtDUTConfig dutConfig)
        {
            this.InitializeComponent();
            // Stores the given config unchanged. This form neither reads nor modifies it.
            this.DutConfig = dutConfig;
            base.SuspendLayout();
            // The keyword is resolved when the form is built, replacing the empty Title set in
            // InitializeComponent.
            this.titleBar.Title = StringsManager.GetString("LANTAFEN_Apps_SensorTest_TestMethod");
            // Replaces the fonts set in InitializeComponent, so both buttons share one 18-pt bold
            // font.
            this.btnComparison.Font = this.btnFixed.Font = new Font("Lucida Sans Unicode", 18f, FontStyle.Bold);
            base.ResumeLayout(false);
        }

        private void btnFixed_Tapped(object sender, EventArgs e)
        {
            this.TestMethod = SPRTTestMethod.FixedPointMethod;
            // TestMethod is assigned before DialogResult, so the choice is already stored when the
            // form reports OK.
            base.DialogResult = DialogResult.OK;
        }

        private void btnComparison_Tapped(object sender, EventArgs e)
        {
            this.TestMethod = SPRTTestMethod.ComparisonMethod;
            base.DialogResult = DialogResult.OK;
        }
    }
}
