/*
 * Shows a borderless, full-screen step for editing the setpoint list of a sensor test, built
 * around a setpoint editor control and a tool bar with back and next buttons. The constructor
 * builds the layout and, only when the channel under test uses SprtDUTConfig, adds self-heat,
 * zero-power and stabilizing-time controls that write straight into the shared TestConfig. On Load
 * the editor receives the config and invalid reference channels are cleared. Tapping the next
 * button first fills in default reference channels and takes the editor's setpoints. For
 * RtdDUTConfig it then checks that the setpoints cover the fitting method before closing with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;

using LANTAFEN.UI.Components;

using LANTAFEN.Windows.Forms;

namespace LANTAFEN.Apps.SensorTest.UI
{
    /// <summary>
    /// Setpoint Edit Form
    /// </summary>
    public class SetpointEditForm : ucForm
    {
        #region private members

        /// <summary>
        /// Shared with the caller: the self-heat handlers and CheckRefChannel change this object
        /// and its setpoints in place, not a copy.
        /// </summary>
        private readonly TestConfig config;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private usSetpointEdit ucSetpointEdit;
        private ucToolButton btnPrev;
        /// <summary>
        /// These three controls are created with the form but only laid out and parented in the
        /// SprtDUTConfig branch of the constructor; they are not added to components, so
        /// SetpointEditForm_Closing disposes them.
        /// </summary>
        private ucIndexButton btnSelfHeat = new ucIndexButton();
        private ucIndexButton btnZeroPower = new ucIndexButton();
        private ucListItem liSelfStabilityTime = new ucListItem();
        private System.Drawing.Font btnFont = new System.Drawing.Font("Lucida Sans Unicode", 18F, System.Drawing.FontStyle.Bold);
        private System.Drawing.Font listFont = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);        
        /// <summary>
        /// Starts as the config's own list and is replaced by the editor's setpoints in
        /// BottomButton_Tapped, before the validation checks run.
        /// </summary>
        private SetpointsList _setpointsInfo;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region public members

        /// <summary>
        /// Form's Title
        /// </summary>
        public string Title
        {
            // The title is held only by the title bar, so reading it before InitializeComponent
            // would fail on a null titleBar.
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        /// <summary>
        /// Callers read this after the form closes with OK to get the edited setpoints.
        /// </summary>
        public SetpointsList SetpointsInfo
        {
            get { return _setpointsInfo; }
            set { _setpointsInfo = value; }
        }
        #endregion

        #region constructor

        /// <summary>
        /// InitializeComponent must run first because the code below uses toolBar, btnPrev and
        /// ucSetpointEdit.
        /// </summary>
        public SetpointEditForm(TestConfig config)
        {
            InitializeComponent();

            this.config = config;
            this._setpointsInfo = config.SetpointsInfo;

            this.SuspendLayout();

            #region    Bottom Button

            // None keeps a tap from closing the form by itself; BottomButton_Tapped closes it by
            // setting DialogResult only once validation passes or the user accepts the warning.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);

            #endregion

            //Title
            Title = LANTAFEN.Resources.StringsManager.GetString("LANTAFEN_Setpoint");

            #region SelfHeat    
            // For any other channel config the self-heat controls are never parented, so they
            // never appear and their tap handlers are never wired.
            if (config.TestChannelInfoConfig is SprtDUTConfig)
            {
                SprtDUTConfig sprtDUT = config.TestChannelInfoConfig as SprtDUTConfig;

            this.btnSelfHeat.ButtonStyle = IndexButtonStyle.CheckBox;
                this.btnSelfHeat.Checked = sprtDUT.EnableSelfHeat;
            this.btnSelfHeat.Font = btnFont;
            this.btnSelfHeat.IndexText = null;
                this.btnSelfHeat.LocalizableTextKeyword = "LANTAFEN_Apps_SelfHeatEffect";
            this.btnSelfHeat.Location = new System.Drawing.Point(5, 645);
            this.btnSelfHeat.Name = "btnSelfHeat";
            this.btnSelfHeat.Size = new System.Drawing.Size(350, 70);
            this.btnSelfHeat.TextHeight = 80;
            this.btnSelfHeat.TransParent = false;            
            this.btnSelfHeat.Tapped += new System.EventHandler(btnSelfHeat_Tapped);
            // Parenting into the editor makes the location relative to it; y=645 sits near the
            // bottom of its 720-pixel height.
            this.btnSelfHeat.Parent = this.ucSetpointEdit;
            this.btnSelfHeat.Visible = true;

            this.btnZeroPower.ButtonStyle = IndexButtonStyle.CheckBox;
                this.btnZeroPower.Checked = sprtDUT.EnableZeroPower;
            this.btnZeroPower.Font = btnFont;
            this.btnZeroPower.IndexText = null;
                this.btnZeroPower.LocalizableTextKeyword = "LANTAFEN_Apps_SensorTest_ZeroPower";
            this.btnZeroPower.Location = new System.Drawing.Point(360, 645);
            this.btnZeroPower.Name = "btnZeroPower";
            this.btnZeroPower.Size = new System.Drawing.Size(350, 70);
            this.btnZeroPower.TextHeight = 80;
            this.btnZeroPower.TransParent = false;            
            this.btnZeroPower.Tapped += new System.EventHandler(btnZeroPower_Tapped);
            this.btnZeroPower.Parent = this.ucSetpointEdit;
                // Zero power and stabilizing time only make sense with self-heat on, so both start
                // hidden when it is off; btnSelfHeat_Tapped keeps them in step afterwards.
                this.btnZeroPower.Visible = this.btnSelfHeat.Checked;

            // Also used as the title of the numeric entry dialog in liSelfStabilityTime_Tapped.
            this.liSelfStabilityTime.HeadText = "Self-heating Stabilizing Time";
            this.liSelfStabilityTime.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_SelfHeatStabilizing";
            this.liSelfStabilityTime.Location = new System.Drawing.Point(715, 645);
            this.liSelfStabilityTime.Name = "liSelfStabilityTime";
            this.liSelfStabilityTime.Size = new System.Drawing.Size(440, 70);
            this.liSelfStabilityTime.TailAdditionalText = "s";
                this.liSelfStabilityTime.Tapped += new System.EventHandler(liSelfStabilityTime_Tapped);
                this.liSelfStabilityTime.Visible = this.btnSelfHeat.Checked;
                this.liSelfStabilityTime.TailText = sprtDUT.SelfHeatStabilizingTime.ToString();
            this.liSelfStabilityTime.Parent = this.ucSetpointEdit;
            this.liSelfStabilityTime.Font = listFont;
            }
            #endregion

            //BottomButton Image
            toolBar.BottomButton.Image = LANTAFEN.Resources.ImagesManager.AutoStep_NextStep;
            btnPrev.Image = LANTAFEN.Resources.ImagesManager.AutoStep_PrevStep;
            // The back button closes the form with No, which the wizard reads as the step back.
            btnPrev.DialogResult = DialogResult.No;

            this.ResumeLayout(false);
        }

        #endregion

        #region private methots

        /// <summary>
        /// The editor gets the config here rather than in the constructor; CheckRefChannel(false)
        /// only clears references to channels that are not reference channels, leaving gaps for the
        /// user to fill instead of guessing defaults.
        /// </summary>
        private void SetpointEditForm_Load(object sender, EventArgs e)
        {
            this.ucSetpointEdit.Config = config;
            this.ucSetpointEdit.Invalidate();
            CheckRefChannel(false);
        }

        /// <summary>
        /// Disposes the controls created at field level, which the components container does not
        /// track.
        /// </summary>
        private void SetpointEditForm_Closing(object sender, CancelEventArgs e)
        {
            btnSelfHeat.Dispose();
            btnZeroPower.Dispose();
            liSelfStabilityTime.Dispose();
        }

        /// <summary>
        /// Copies the checkbox state into the config. Turning self-heat off also clears zero power
        /// in both config and button, so a hidden zero-power option cannot stay enabled.
        /// </summary>
        private void btnSelfHeat_Tapped(object sender, EventArgs e)
        {
            if (config.TestChannelInfoConfig is SprtDUTConfig)
            {
                SprtDUTConfig sprtDUT = config.TestChannelInfoConfig as SprtDUTConfig;
                sprtDUT.EnableSelfHeat = this.btnSelfHeat.Checked;
                this.btnZeroPower.Visible = this.liSelfStabilityTime.Visible = sprtDUT.EnableSelfHeat;
                if (!sprtDUT.EnableSelfHeat)
                {
                    sprtDUT.EnableZeroPower = false;
                    this.btnZeroPower.Checked = false;
                }
            }
        }

        /// <summary>
        /// Copies the checkbox state straight into the config; no other setting depends on it.
        /// </summary>
        private void btnZeroPower_Tapped(object sender, EventArgs e)
        {
            if (config.TestChannelInfoConfig is SprtDUTConfig)
            {
                SprtDUTConfig sprtDUT = config.TestChannelInfoConfig as SprtDUTConfig;
                sprtDUT.EnableZeroPower = this.btnZeroPower.Checked;
            }
        }

        /// <summary>
        /// The cast is not checked because this handler is only wired in the SprtDUTConfig branch
        /// of the constructor. The value is limited to 0–7200 seconds, shown as "(0~7200)s"; the
        /// label and the config change only when the dialog returns OK.
        /// </summary>
        private void liSelfStabilityTime_Tapped(object sender, EventArgs e)
        {
            SprtDUTConfig sprtDUT = config.TestChannelInfoConfig as SprtDUTConfig;
            using (LANTAFEN.UI.Components.NumericBox nb = new LANTAFEN.UI.Components.NumericBox())
            {
                nb.Title = this.liSelfStabilityTime.HeadText;
                nb.Value = sprtDUT.SelfHeatStabilizingTime;
                nb.LowLimit = 0;
                nb.HighLimit = 7200;
                nb.Message = string.Format("({0}~{1})s", nb.LowLimit, nb.HighLimit);
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    this.liSelfStabilityTime.TailText = nb.ValueText;
                    sprtDUT.SelfHeatStabilizingTime = Convert.ToUInt32(nb.Value);
                }
            }
        }

        /// <summary>
        /// Runs CheckRefChannel(true) before taking the setpoints so every setpoint has a valid
        /// Ref1. Only RtdDUTConfig is validated; if its methods include SPRT, the CVD check is
        /// skipped. A failed check asks Yes/No: Yes closes with OK anyway, anything else returns
        /// and leaves the form open. Other configs close with OK directly.
        /// </summary>
        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            CheckRefChannel(true);
            this.SetpointsInfo = this.ucSetpointEdit.Setpoints;

            if (this.ucSetpointEdit.Config.TestChannelInfoConfig is LANTAFEN.Apps.SensorTest.ConfigNew.RtdDUTConfig)
            {
                LANTAFEN.Apps.SensorTest.ConfigNew.RtdDUTConfig RtdDUTConfig
                    = this.ucSetpointEdit.Config.TestChannelInfoConfig as LANTAFEN.Apps.SensorTest.ConfigNew.RtdDUTConfig;

                List<IndexingMethod> methods = RtdDUTConfig.TestMethods;
                if (methods.Contains(IndexingMethod.SPRT))
                {
                    if (!CheckSPRTPoints(SetpointsInfo))
                    {
                        //configuration contains error.
                        if (LANTAFEN.UI.Components.IMessageBox.Show(
                            LANTAFEN.Resources.StringsManager.GetString("LANTAFEN_Apps_SensorTest_LackSetpointsSprt"),
                            Title,
                            System.Windows.Forms.MessageBoxButtons.YesNo,
                            System.Windows.Forms.MessageBoxIcon.Information) != DialogResult.Yes)
                        {
                            return;
                        }
                    }
                }
                else if (methods.Contains(IndexingMethod.CVD))
                {
                    if (!CheckCVDPoints(SetpointsInfo))
                    {
                        //configuration contains error.
                        if (LANTAFEN.UI.Components.IMessageBox.Show(
                            LANTAFEN.Resources.StringsManager.GetString("LANTAFEN_Apps_SensorTest_LackSetpointsCvd"),
                            Title,
                            System.Windows.Forms.MessageBoxButtons.YesNo,
                            System.Windows.Forms.MessageBoxIcon.Information) != DialogResult.Yes)
                        {
                            return;
                        }
                    }
                }
            }

            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Check SetpointsInfo,return false if CVD setpoints missing.
        /// </summary>
        private bool CheckCVDPoints(SetpointsList setpointsList)
        {
            // span is a 1% tolerance of the range width, e.g. range -200..600 gives span 8, so
            // "zero" means -8..8. A non-negative range needs at least two points above +span and
            // one near zero; a range reaching below zero also needs one below -span. With range
            // 0..400 (span 4), setpoints 0, 100, 300 pass and 0, 100 fail.
            List<double> setp = setpointsList.SetpointsInfo.ConvertAll<double>(
                delegate(SetpointInfo x) { return x.Setpoint; });

            double span = Math.Abs(setpointsList.RangeHigh - setpointsList.RangeLow) * 0.01;
            if (setpointsList.RangeLow >= 0)
            {
                return setp.FindAll(delegate(double x)
                {
                    return x > 0 + span;
                }).Count >= 2
                    && setp.FindAll(delegate(double x)
                    {
                        return x <= 0 + span && x >= 0 - span;
                    }).Count > 0;
            }
            else
            {
                return setp.FindAll(delegate(double x)
                {
                    return x > 0 + span;
                }).Count >= 2
                    && setp.FindAll(delegate(double x)
                    {
                        return x <= 0 + span && x >= 0 - span;
                    }).Count > 0
                    && setp.FindAll(delegate(double x)
                    {
                        return x < 0 - span;
                    }).Count > 0;
            }
        }

        /// <summary>
        /// Check SetpointsInfo,return false if SPRT setpoints missing.
        /// </summary>
        private bool CheckSPRTPoints(SetpointsList setpoints)
        {
            List<double> setp = setpoints.SetpointsInfo.ConvertAll<double>(
                delegate(SetpointInfo x) { return x.Setpoint; });

            // Same 1% tolerance as the CVD check; every range needs at least one point within
            // ±span of zero before the upper and lower rules are applied.
            double span = Math.Abs(setpoints.RangeHigh - setpoints.RangeLow) * 0.01F;
            if (setp.FindAll(delegate(double x) { return x >= 0 - span && x <= 0 + span; }).Count < 1)
                return false;
            // The highest band needs three points in (5, 665.323] plus one in (660.323, 965]; a
            // point between 660.323 and 665.323 counts toward both.
            if (setpoints.RangeHigh > 665.323)
            {
                if ((setp.FindAll(delegate(double x) { return x > 5 && x <= 665.323; }).Count < 3)
                    || (setp.FindAll(delegate(double x) { return x > 660.323 && x <= 965; }).Count < 1))
                    return false;
            }
            else
            {
                if (setpoints.RangeHigh > 424.527)
                {
                    if (setp.FindAll(delegate(double x) { return x > 5 && x <= 665.323; }).Count < 3)
                        return false;
                }
                else
                {
                    // The two comparisons together hold whenever RangeHigh > 161.5985, so that is
                    // the effective threshold for needing two points above 5.
                    if (setpoints.RangeHigh > 236.928 || setpoints.RangeHigh > 161.5985)
                    {
                        if (setp.FindAll(delegate(double x) { return x > 5; }).Count < 2)
                            return false;
                    }
                    else
                    {
                        // Effectively RangeHigh > 5.01; a RangeHigh at or below that adds no upper
                        // requirement.
                        if (setpoints.RangeHigh > 34.7646 || setpoints.RangeHigh > 5.01)
                        {
                            if (setp.FindAll(delegate(double x) { return x > 5; }).Count < 1)
                                return false;
                        }
                    }
                }
            }

            // Lower rules are checked on top of the upper ones. Example: range -50..100 gives span
            // 1.5; it needs a point in [-1.5, 1.5], one above 5 (100 falls in the 5.01 band) and
            // two below zero, so -40, -20, 0, 50 pass.
            if (setpoints.RangeLow < -43.8344)
            {
                if (setp.FindAll(delegate(double x) { return x < 0; }).Count < 2)
                    return false;
            }
            else
            {
                // Between -43.8344 and -4.99 one negative point is enough, but a point in (5, 35)
                // is also required; a RangeLow at or above -4.99 adds nothing.
                if (setpoints.RangeLow < -4.99)
                {
                    if ((setp.FindAll(delegate(double x) { return x < 0; }).Count < 1) ||
                        (setp.FindAll(delegate(double x) { return x > 5 && x < 35; }).Count < 1))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Check SetSetpoints ref certain ref channels
        /// </summary>
        /// <param name="assignDefault">if true,assig default ref channel to which not specified</param>
        private void CheckRefChannel(bool assignDefault)
        {
            // Works on the editor's setpoint objects in place.
            SetpointInfo info;
            if (assignDefault)
            {
                // Default mode: a Ref2 on the same channel as Ref1 is dropped, a missing or
                // non-reference Ref1 becomes RefChannels[0], which therefore needs at least one
                // entry, and valid references are replaced by the config's own channel info for
                // that index.
                foreach (LANTAFEN.Apps.SensorTest.ConfigNew.SetpointInfo Setpoint in this.ucSetpointEdit.Setpoints.SetpointsInfo)
                {
                    info = Setpoint;
                    if (info.Ref1 != null && info.Ref2 != null && info.Ref1.ChannelIndex == info.Ref2.ChannelIndex)
                    {
                        info.Ref2 = null;
                    }
                    if (info.Ref1 == null)
                    {
                        // A setpoint with no Ref1 gets the first reference channel and never keeps
                        // a Ref2.
                        info.Ref1 = this.config.TestChannelInfoConfig.RefChannels[0];
                        info.Ref2 = null;
                    }
                    else
                    {
                        if (!this.config.TestChannelInfoConfig.IsChannelRef(info.Ref1.ChannelIndex))
                        {
                            info.Ref1 = this.config.TestChannelInfoConfig.RefChannels[0];
                        }
                        else
                        {
                            info.Ref1 = this.config.TestChannelInfoConfig.GetRefChannelInfo(info.Ref1.ChannelIndex);
                        }
                    }
                    // Ref2 is kept only if it still names a reference channel, and then points at
                    // the config's channel info.
                    if (info.Ref2 != null)
                    {
                        if (this.config.TestChannelInfoConfig.IsChannelRef(info.Ref2.ChannelIndex))
                        {
                            info.Ref2 = this.config.TestChannelInfoConfig.GetRefChannelInfo(info.Ref2.ChannelIndex);
                        }
                        else
                        {
                            info.Ref2 = null;
                        }
                    }
                }
            }
            else
            {
                // Load mode only clears references that no longer name a reference channel;
                // nothing is filled in.
                foreach (LANTAFEN.Apps.SensorTest.ConfigNew.SetpointInfo Setpoint in this.ucSetpointEdit.Setpoints.SetpointsInfo)
                {
                    info = Setpoint;
                    if (info.Ref1 == null)
                    {
                        info.Ref1 = null;
                        info.Ref2 = null;
                    }
                    else
                    {
                        if (!this.config.TestChannelInfoConfig.IsChannelRef(info.Ref1.ChannelIndex))
                        {
                            info.Ref1 = null;
                        }
                    }
                    if (info.Ref2 != null)
                    {
                        if (!this.config.TestChannelInfoConfig.IsChannelRef(info.Ref2.ChannelIndex))
                        {
                            info.Ref2 = null;
                        }
                    }
                }
            }
        }
        #endregion

        #region Dispose Function

        /// <summary>
        /// Disposes the designer container, if any, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vatiables: InitializeComponent

        /// <summary>
        /// Builds the title bar, the tool bar holding the back button at x=1160, and the setpoint
        /// editor at (5,80) in a 1280x800 client area, and wires Load and Closing.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.ucSetpointEdit = new usSetpointEdit();
            this.btnPrev = new LANTAFEN.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            base.SuspendLayout();
            this.titleBar.BottomBorder = true;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnPrev);
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.ucSetpointEdit.BottomBorder = true;
            this.ucSetpointEdit.Location = new System.Drawing.Point(5, 80);
            this.ucSetpointEdit.Name = "ucSetpointEdit";
            this.ucSetpointEdit.Size = new System.Drawing.Size(1150, 720);
            this.ucSetpointEdit.TabIndex = 1;
            this.btnPrev.IsUpBorder = true;
            this.btnPrev.Location = new System.Drawing.Point(10, 580);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(100, 100);
            this.btnPrev.TabIndex = 2;
            this.btnPrev.TextHeight = 80;
            this.btnPrev.TransParent = true;
            base.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            base.ClientSize = new System.Drawing.Size(1280, 800);
            base.Controls.Add(this.ucSetpointEdit);
            base.Controls.Add(this.toolBar);
            base.Controls.Add(this.titleBar);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            base.Name = "SetpointEditForm";
            this.Text = "SetpointEditForm";
            base.Load += new System.EventHandler(this.SetpointEditForm_Load);
            base.Closing += new System.ComponentModel.CancelEventHandler(this.SetpointEditForm_Closing);
            this.toolBar.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
