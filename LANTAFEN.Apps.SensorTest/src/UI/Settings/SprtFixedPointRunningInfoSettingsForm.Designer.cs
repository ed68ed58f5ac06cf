#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.Enums;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Resources;
using LANTAFEN.UI.Components;
using LANTAFEN.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Formulae;
using SelreFen.Protocols;
using LANTAFEN.Core.Settings;

#endregion

namespace LANTAFEN.Apps.SensorTest.UI.Settings
{
    public partial class SprtFixedPointRunningInfoSettingsForm : ucForm
    {
        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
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
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.btnPrev = new LANTAFEN.Windows.Forms.ucToolButton();
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.lblSamplingHead = new LANTAFEN.Windows.Forms.ucLabel();
            this.liSample = new LANTAFEN.Windows.Forms.ucListItem();
            this.liChannelDelay = new LANTAFEN.Windows.Forms.ucListItem();
            this.liRoundTrip = new LANTAFEN.Windows.Forms.ucListComboItem();
            this.liLoopCount = new LANTAFEN.Windows.Forms.ucListItem();
            this.btnRsEConfig = new LANTAFEN.Windows.Forms.ucButton();
            this.btnRsEnable = new LANTAFEN.Windows.Forms.ucIndexButton();
            this.liFilter = new LANTAFEN.Windows.Forms.ucListItem();
            this.liNplc = new LANTAFEN.Windows.Forms.ucListComboItem();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnPrev);
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(120, 800);
            // 
            // btnPrev
            // 
            this.btnPrev.IsUpBorder = true;
            this.btnPrev.Location = new System.Drawing.Point(10, 580);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(100, 100);
            this.btnPrev.TabIndex = 23;
            this.btnPrev.TextHeight = 80;
            this.btnPrev.TransParent = true;
            // 
            // titleBar
            // 
            this.titleBar.BottomBorder = true;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(1160, 70);
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            // 
            // lblSamplingHead
            // 
            this.lblSamplingHead.Alignment = LANTAFEN.Windows.Forms.Alignment.Center;
            this.lblSamplingHead.LocalizableTextKeyword = "LANTAFEN_Apps_SensorTest_SamplingSettings";
            this.lblSamplingHead.Location = new System.Drawing.Point(5, 75);
            this.lblSamplingHead.Name = "lblSamplingHead";
            this.lblSamplingHead.Size = new System.Drawing.Size(1150, 45);
            this.lblSamplingHead.TabIndex = 2;
            this.lblSamplingHead.Text = "Sampling settings";
            this.lblSamplingHead.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Flow;
            // 
            // liSample
            // 
            this.liSample.HeadText = "Sample Number";
            this.liSample.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_FilterNumber";
            this.liSample.Location = new System.Drawing.Point(5, 200);
            this.liSample.Name = "liSample";
            this.liSample.Size = new System.Drawing.Size(1150, 80);
            this.liSample.TabIndex = 19;
            this.liSample.Text = "ucListItem1";
            this.liSample.Tapped += new System.EventHandler(this.liSample_Tapped);
            // 
            // liChannelDelay
            // 
            this.liChannelDelay.HeadText = "Channel delay";
            this.liChannelDelay.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_ChannelDelay";
            this.liChannelDelay.Location = new System.Drawing.Point(5, 360);
            this.liChannelDelay.Name = "liChannelDelay";
            this.liChannelDelay.Size = new System.Drawing.Size(1150, 80);
            this.liChannelDelay.TabIndex = 18;
            this.liChannelDelay.Text = "ucListItem1";
            this.liChannelDelay.Tapped += new System.EventHandler(this.liChannelDelay_Tapped);
            // 
            // liRoundTrip
            // 
            this.liRoundTrip.Border = true;
            this.liRoundTrip.HeadText = "Round trip enable";
            this.liRoundTrip.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_RoundTrip";
            this.liRoundTrip.LocalizeableOptionsTextKeywords = new string[] {
        "Enable",
        "Disable"};
            this.liRoundTrip.Location = new System.Drawing.Point(5, 280);
            this.liRoundTrip.Name = "liRoundTrip";
            this.liRoundTrip.OptionsTexts = new string[] {
        "",
        ""};
            this.liRoundTrip.Size = new System.Drawing.Size(1150, 80);
            this.liRoundTrip.TabIndex = 17;
            this.liRoundTrip.Text = "ucListComboItem1";
            this.liRoundTrip.OnOptionsSelectedChanged += new LANTAFEN.Windows.Forms.OnOptionsSelectedChangedHandler(this.liRoundTrip_OnOptionsSelectedChanged);
            // 
            // liLoopCount
            // 
            this.liLoopCount.HeadText = "Repeats";
            this.liLoopCount.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_LoopCount";
            this.liLoopCount.Location = new System.Drawing.Point(5, 120);
            this.liLoopCount.Name = "liLoopCount";
            this.liLoopCount.Size = new System.Drawing.Size(1150, 80);
            this.liLoopCount.TabIndex = 16;
            this.liLoopCount.Text = "ucListItem1";
            this.liLoopCount.Tapped += new System.EventHandler(this.liLoopCount_Tapped);
            // 
            // btnRsEConfig
            // 
            this.btnRsEConfig.Location = new System.Drawing.Point(585, 725);
            this.btnRsEConfig.Name = "btnRsEConfig";
            this.btnRsEConfig.Size = new System.Drawing.Size(570, 70);
            this.btnRsEConfig.TabIndex = 22;
            this.btnRsEConfig.TextHeight = 80;
            this.btnRsEConfig.TransParent = false;
            this.btnRsEConfig.Tapped += new System.EventHandler(this.btnRsEConfig_Tapped);
            // 
            // btnRsEnable
            // 
            this.btnRsEnable.ButtonStyle = LANTAFEN.Windows.Forms.IndexButtonStyle.DepressOnly;
            this.btnRsEnable.IndexText = null;
            this.btnRsEnable.LocalizableTextKeyword = "LANTAFEN_Apps_SensorTest_EnableExtRs";
            this.btnRsEnable.Location = new System.Drawing.Point(5, 725);
            this.btnRsEnable.Name = "btnRsEnable";
            this.btnRsEnable.Size = new System.Drawing.Size(570, 70);
            this.btnRsEnable.TabIndex = 21;
            this.btnRsEnable.TextHeight = 80;
            this.btnRsEnable.TransParent = false;
            this.btnRsEnable.Tapped += new System.EventHandler(this.btnRsEnable_Tapped);
            // 
            // liFilter
            // 
            this.liFilter.HeadText = "FilterWindow";
            this.liFilter.LocalizableHeadTextKeyword = "FilterWindow";
            this.liFilter.Location = new System.Drawing.Point(5, 440);
            this.liFilter.Name = "liFilter";
            this.liFilter.Size = new System.Drawing.Size(1150, 80);
            this.liFilter.TabIndex = 23;
            this.liFilter.Text = "ucListItem1";
            this.liFilter.Visible = false;
            this.liFilter.Tapped += new System.EventHandler(this.liFilter_Tapped);
            // 
            // liNplc
            // 
            this.liNplc.Border = true;
            this.liNplc.HeadText = "NPLC";
            this.liNplc.LocalizableHeadTextKeyword = "DisplayNPLC";
            this.liNplc.LocalizeableOptionsTextKeywords = new string[] {
        "LANTAFEN_SampleRate_Medium",
        "LANTAFEN_SampleRate_Slow"};
            this.liNplc.Location = new System.Drawing.Point(5, 520);
            this.liNplc.Name = "liNplc";
            this.liNplc.OptionsTexts = new string[] {
        "",
        ""};
            this.liNplc.Size = new System.Drawing.Size(1150, 80);
            this.liNplc.TabIndex = 26;
            this.liNplc.Text = "ucListComboItem1";
            this.liNplc.Visible = false;
            this.liNplc.OnOptionsSelectedChanged += new LANTAFEN.Windows.Forms.OnOptionsSelectedChangedHandler(this.liNplc_OnOptionsSelectedChanged);
            // 
            // SprtFixedPointRunningInfoSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.liNplc);
            this.Controls.Add(this.liFilter);
            this.Controls.Add(this.btnRsEConfig);
            this.Controls.Add(this.btnRsEnable);
            this.Controls.Add(this.liSample);
            this.Controls.Add(this.liChannelDelay);
            this.Controls.Add(this.liLoopCount);
            this.Controls.Add(this.lblSamplingHead);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.liRoundTrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SprtFixedPointRunningInfoSettingsForm";
            this.Text = "SprtFixedPointRunningInfoSettingsForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private LANTAFEN.UI.Components.ucToolBar toolBar;
        private LANTAFEN.UI.Components.ucTitleBar titleBar;
        private LANTAFEN.Windows.Forms.ucLabel lblSamplingHead;
        private LANTAFEN.Windows.Forms.ucListItem liSample;
        private LANTAFEN.Windows.Forms.ucListItem liChannelDelay;
        private LANTAFEN.Windows.Forms.ucListComboItem liRoundTrip;
        private LANTAFEN.Windows.Forms.ucListItem liLoopCount;
        private LANTAFEN.Windows.Forms.ucButton btnRsEConfig;
        private LANTAFEN.Windows.Forms.ucIndexButton btnRsEnable;
        private LANTAFEN.Windows.Forms.ucToolButton btnPrev;
        private LANTAFEN.Windows.Forms.ucListItem liFilter;
        private LANTAFEN.Windows.Forms.ucListComboItem liNplc;
        private TestConfig _runningInfo;

        #region Property

        public string Title
        {
            get { return titleBar.Title; }

            set { titleBar.Title = value; }
        }

        public TestConfig RunningInfo
        {
            get { return _runningInfo; }
            set
            {
                _runningInfo = value;
            }
        }

        #endregion
    }
}
