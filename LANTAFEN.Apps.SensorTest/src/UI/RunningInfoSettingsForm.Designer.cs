namespace LANTAFEN.Apps.SensorTest.UI
{
    using LANTAFEN.UI.Components;

    partial class RunningInfoSettingsForm
    {
        private LANTAFEN.UI.Components.ucTitleBar titleBar;
        private LANTAFEN.UI.Components.ucToolBar toolBar;
        private LANTAFEN.Windows.Forms.ucLabel lblStabilityHead;
        private LANTAFEN.Windows.Forms.ucListItem liTargetTolerance;
        private LANTAFEN.Windows.Forms.ucListItem liStabilityTolerance;
        private LANTAFEN.Windows.Forms.ucListItem liStabilityTime;
        private LANTAFEN.Windows.Forms.ucLabel lblSamplingHead;
        private LANTAFEN.Windows.Forms.ucListItem liLoopCount;
        private LANTAFEN.Windows.Forms.ucListComboItem liRoundTrip;
        private LANTAFEN.Windows.Forms.ucListItem liChannelDelay;
        private System.ComponentModel.IContainer components = null;

        private LANTAFEN.Windows.Forms.ucIndexButton btnRsEnable;
        private LANTAFEN.Windows.Forms.ucButton btnRsEConfig;
        private LANTAFEN.Windows.Forms.ucListItem liResidenceTime;
        private LANTAFEN.Windows.Forms.ucListItem liFilter;
        private LANTAFEN.Windows.Forms.ucToolButton btnPrev;


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.btnPrev = new LANTAFEN.Windows.Forms.ucToolButton();
            this.lblStabilityHead = new LANTAFEN.Windows.Forms.ucLabel();
            this.liTargetTolerance = new LANTAFEN.Windows.Forms.ucListItem();
            this.liStabilityTolerance = new LANTAFEN.Windows.Forms.ucListItem();
            this.liStabilityTime = new LANTAFEN.Windows.Forms.ucListItem();
            this.lblSamplingHead = new LANTAFEN.Windows.Forms.ucLabel();
            this.liLoopCount = new LANTAFEN.Windows.Forms.ucListItem();
            this.liRoundTrip = new LANTAFEN.Windows.Forms.ucListComboItem();
            this.liChannelDelay = new LANTAFEN.Windows.Forms.ucListItem();
            this.btnRsEnable = new LANTAFEN.Windows.Forms.ucIndexButton();
            this.btnRsEConfig = new LANTAFEN.Windows.Forms.ucButton();
            this.liResidenceTime = new LANTAFEN.Windows.Forms.ucListItem();
            this.liFilter = new LANTAFEN.Windows.Forms.ucListItem();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.BottomBorder = true;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnPrev);
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnPrev
            // 
            this.btnPrev.IsUpBorder = true;
            this.btnPrev.Location = new System.Drawing.Point(10, 580);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(100, 100);
            this.btnPrev.TabIndex = 2;
            this.btnPrev.TextHeight = 80;
            this.btnPrev.TransParent = true;
            // 
            // lblStabilityHead
            // 
            this.lblStabilityHead.Alignment = LANTAFEN.Windows.Forms.Alignment.TopCenter;
            this.lblStabilityHead.LocalizableTextKeyword = "LANTAFEN_Apps_SensorTest_StabilityCondition";
            this.lblStabilityHead.Location = new System.Drawing.Point(5, 75);
            this.lblStabilityHead.Name = "lblStabilityHead";
            this.lblStabilityHead.Size = new System.Drawing.Size(1150, 45);
            this.lblStabilityHead.TabIndex = 1;
            this.lblStabilityHead.Text = "Stability condition";
            this.lblStabilityHead.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Default;
            this.lblStabilityHead.Transparent = false;
            // 
            // liTargetTolerance
            // 
            this.liTargetTolerance.HeadText = "Target tolerance";
            this.liTargetTolerance.LocalizableHeadTextKeyword = "LANTAFEN_Controller_TargetTolerance";
            this.liTargetTolerance.Location = new System.Drawing.Point(5, 120);
            this.liTargetTolerance.Name = "liTargetTolerance";
            this.liTargetTolerance.Size = new System.Drawing.Size(1150, 70);
            this.liTargetTolerance.TabIndex = 2;
            this.liTargetTolerance.Text = "ucListItem1";
            this.liTargetTolerance.Tapped += new System.EventHandler(this.liTargetTolerance_Tapped);
            // 
            // liStabilityTolerance
            // 
            this.liStabilityTolerance.HeadText = "Stability tolerance";
            this.liStabilityTolerance.LocalizableHeadTextKeyword = "LANTAFEN_Controller_StabilityTolerance";
            this.liStabilityTolerance.Location = new System.Drawing.Point(5, 190);
            this.liStabilityTolerance.Name = "liStabilityTolerance";
            this.liStabilityTolerance.Size = new System.Drawing.Size(1150, 70);
            this.liStabilityTolerance.TabIndex = 3;
            this.liStabilityTolerance.Text = "ucListItem1";
            this.liStabilityTolerance.Tapped += new System.EventHandler(this.liStabilityTolerance_Tapped);
            // 
            // liStabilityTime
            // 
            this.liStabilityTime.HeadText = "Stability time";
            this.liStabilityTime.LocalizableHeadTextKeyword = "LANTAFEN_Controller_StabilityTime";
            this.liStabilityTime.Location = new System.Drawing.Point(5, 260);
            this.liStabilityTime.Name = "liStabilityTime";
            this.liStabilityTime.Size = new System.Drawing.Size(1150, 70);
            this.liStabilityTime.TabIndex = 4;
            this.liStabilityTime.Text = "ucListItem1";
            this.liStabilityTime.Tapped += new System.EventHandler(this.liStabilityTime_Tapped);
            // 
            // lblSamplingHead
            // 
            this.lblSamplingHead.Alignment = LANTAFEN.Windows.Forms.Alignment.TopCenter;
            this.lblSamplingHead.LocalizableTextKeyword = "LANTAFEN_Apps_SensorTest_SamplingSettings";
            this.lblSamplingHead.Location = new System.Drawing.Point(5, 400);
            this.lblSamplingHead.Name = "lblSamplingHead";
            this.lblSamplingHead.Size = new System.Drawing.Size(1150, 45);
            this.lblSamplingHead.TabIndex = 1;
            this.lblSamplingHead.Text = "Sampling settings";
            this.lblSamplingHead.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Default;
            this.lblSamplingHead.Transparent = false;
            // 
            // liLoopCount
            // 
            this.liLoopCount.HeadText = "Repeats";
            this.liLoopCount.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_LoopCount";
            this.liLoopCount.Location = new System.Drawing.Point(5, 445);
            this.liLoopCount.Name = "liLoopCount";
            this.liLoopCount.Size = new System.Drawing.Size(1150, 70);
            this.liLoopCount.TabIndex = 5;
            this.liLoopCount.Text = "ucListItem1";
            this.liLoopCount.Tapped += new System.EventHandler(this.liLoopCount_Tapped);
            // 
            // liRoundTrip
            // 
            this.liRoundTrip.Border = true;
            this.liRoundTrip.HeadText = "Round trip enable";
            this.liRoundTrip.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_RoundTrip";
            this.liRoundTrip.LocalizeableOptionsTextKeywords = new string[] {
        "Enable",
        "Disable"};
            this.liRoundTrip.Location = new System.Drawing.Point(5, 585);
            this.liRoundTrip.Name = "liRoundTrip";
            this.liRoundTrip.OptionsTexts = new string[] {
        "",
        ""};
            this.liRoundTrip.Size = new System.Drawing.Size(1150, 70);
            this.liRoundTrip.TabIndex = 7;
            this.liRoundTrip.Text = "ucListComboItem1";
            this.liRoundTrip.OnOptionsSelectedChanged += new LANTAFEN.Windows.Forms.OnOptionsSelectedChangedHandler(this.liRoundTrip_OnOptionsSelectedChanged);
            // 
            // liChannelDelay
            // 
            this.liChannelDelay.HeadText = "Channel delay";
            this.liChannelDelay.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_ChannelDelay";
            this.liChannelDelay.Location = new System.Drawing.Point(5, 655);
            this.liChannelDelay.Name = "liChannelDelay";
            this.liChannelDelay.Size = new System.Drawing.Size(1150, 70);
            this.liChannelDelay.TabIndex = 8;
            this.liChannelDelay.Text = "ucListItem1";
            this.liChannelDelay.Tapped += new System.EventHandler(this.liChannelDelay_Tapped);
            // 
            // btnRsEnable
            // 
            this.btnRsEnable.ButtonStyle = LANTAFEN.Windows.Forms.IndexButtonStyle.CheckButton;
            this.btnRsEnable.IndexText = null;
            this.btnRsEnable.LocalizableTextKeyword = "LANTAFEN_Apps_SensorTest_EnableExtRs";
            this.btnRsEnable.Location = new System.Drawing.Point(5, 725);
            this.btnRsEnable.Name = "btnRsEnable";
            this.btnRsEnable.Size = new System.Drawing.Size(570, 70);
            this.btnRsEnable.TabIndex = 10;
            this.btnRsEnable.TextHeight = 80;
            this.btnRsEnable.TransParent = false;
            this.btnRsEnable.Tapped += new System.EventHandler(this.btnRsEnable_Tapped);
            // 
            // btnRsEConfig
            // 
            this.btnRsEConfig.Location = new System.Drawing.Point(585, 725);
            this.btnRsEConfig.Name = "btnRsEConfig";
            this.btnRsEConfig.Size = new System.Drawing.Size(570, 70);
            this.btnRsEConfig.TabIndex = 12;
            this.btnRsEConfig.TextHeight = 80;
            this.btnRsEConfig.TransParent = false;
            this.btnRsEConfig.Tapped += new System.EventHandler(this.btnRsEConfig_Tapped);
            // 
            // liResidenceTime
            // 
            this.liResidenceTime.HeadText = "Residence time";
            this.liResidenceTime.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_ResidenceTime";
            this.liResidenceTime.Location = new System.Drawing.Point(5, 330);
            this.liResidenceTime.Name = "liResidenceTime";
            this.liResidenceTime.Size = new System.Drawing.Size(1150, 70);
            this.liResidenceTime.TabIndex = 13;
            this.liResidenceTime.Text = "ucListItem1";
            this.liResidenceTime.Tapped += new System.EventHandler(this.liResidenceTime_Tapped);
            // 
            // liFilter
            // 
            this.liFilter.HeadText = "Sample Number";
            this.liFilter.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_FilterNumber";
            this.liFilter.Location = new System.Drawing.Point(5, 515);
            this.liFilter.Name = "liFilter";
            this.liFilter.Size = new System.Drawing.Size(1150, 70);
            this.liFilter.TabIndex = 15;
            this.liFilter.Text = "ucListItem1";
            this.liFilter.Tapped += new System.EventHandler(this.liFilter_Tapped);
            // 
            // RunningInfoSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.liFilter);
            this.Controls.Add(this.liResidenceTime);
            this.Controls.Add(this.btnRsEConfig);
            this.Controls.Add(this.btnRsEnable);
            this.Controls.Add(this.liChannelDelay);
            this.Controls.Add(this.liRoundTrip);
            this.Controls.Add(this.liLoopCount);
            this.Controls.Add(this.liStabilityTime);
            this.Controls.Add(this.liStabilityTolerance);
            this.Controls.Add(this.liTargetTolerance);
            this.Controls.Add(this.lblSamplingHead);
            this.Controls.Add(this.lblStabilityHead);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RunningInfoSettingsForm";
            this.Text = "RunningInfoSettingsForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
