namespace LANTAFEN.Apps.SensorTest.UI
{
    partial class ReferenceCalculatingForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.tabControl = new LANTAFEN.Windows.Forms.ucTabControl();
            this.tpSPRT = new LANTAFEN.Windows.Forms.ucTabPage();
            this.liSprtNegative = new LANTAFEN.Windows.Forms.ucListItem();
            this.liSprtPositive = new LANTAFEN.Windows.Forms.ucListItem();
            this.liSprtRtp = new LANTAFEN.Windows.Forms.ucListItem();
            this.liTestRange = new LANTAFEN.Windows.Forms.ucListItem();
            this.tpCVD = new LANTAFEN.Windows.Forms.ucTabPage();
            this.liCvdNegative = new LANTAFEN.Windows.Forms.ucListItem();
            this.liR0Setpoints = new LANTAFEN.Windows.Forms.ucListItem();
            this.liCvdPositive = new LANTAFEN.Windows.Forms.ucListItem();
            this.tabControl.SuspendLayout();
            this.tpSPRT.SuspendLayout();
            this.tpCVD.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.BackColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(120, 800);
            // 
            // tabControl
            // 
            this.tabControl.AutoScroll = true;
            this.tabControl.BackColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tabControl.Controls.Add(this.tpSPRT);
            this.tabControl.Controls.Add(this.tpCVD);
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedTab = this.tpSPRT;
            this.tabControl.Size = new System.Drawing.Size(1160, 800);
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tpSPRT
            // 
            this.tpSPRT.AutoScroll = true;
            this.tpSPRT.BackColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tpSPRT.Controls.Add(this.liSprtNegative);
            this.tpSPRT.Controls.Add(this.liSprtPositive);
            this.tpSPRT.Controls.Add(this.liSprtRtp);
            this.tpSPRT.Controls.Add(this.liTestRange);
            this.tpSPRT.LocalizableTitleKeyword = "LANTAFEN_Sensor_SPRT";
            this.tpSPRT.Location = new System.Drawing.Point(1, 55);
            this.tpSPRT.Name = "tpSPRT";
            this.tpSPRT.Size = new System.Drawing.Size(1158, 745);
            this.tpSPRT.TitleText = "ITS-90";
            // 
            // liSprtNegative
            // 
            this.liSprtNegative.BackColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.liSprtNegative.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.liSprtNegative.HeadText = "Negative temperature setpoints";
            this.liSprtNegative.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_NegativeTemperaturePoints";
            this.liSprtNegative.Location = new System.Drawing.Point(5, 250);
            this.liSprtNegative.Name = "liSprtNegative";
            this.liSprtNegative.Size = new System.Drawing.Size(1148, 80);
            this.liSprtNegative.TabIndex = 3;
            this.liSprtNegative.Text = "ucListItem1";
            this.liSprtNegative.Tapped += new System.EventHandler(this.liSprtNegative_Tapped);
            // 
            // liSprtPositive
            // 
            this.liSprtPositive.BackColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.liSprtPositive.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.liSprtPositive.HeadText = "Positive temperature setpoints";
            this.liSprtPositive.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_PositiveTemperaturePoints";
            this.liSprtPositive.Location = new System.Drawing.Point(5, 330);
            this.liSprtPositive.Name = "liSprtPositive";
            this.liSprtPositive.Size = new System.Drawing.Size(1148, 80);
            this.liSprtPositive.TabIndex = 2;
            this.liSprtPositive.Text = "ucListItem1";
            this.liSprtPositive.Tapped += new System.EventHandler(this.liSprtPositive_Tapped);
            // 
            // liSprtRtp
            // 
            this.liSprtRtp.BackColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.liSprtRtp.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.liSprtRtp.HeadText = "Rtp setpoints";
            this.liSprtRtp.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_RtpPoints";
            this.liSprtRtp.Location = new System.Drawing.Point(5, 170);
            this.liSprtRtp.Name = "liSprtRtp";
            this.liSprtRtp.Size = new System.Drawing.Size(1148, 80);
            this.liSprtRtp.TabIndex = 2;
            this.liSprtRtp.Text = "ucListItem1";
            this.liSprtRtp.Tapped += new System.EventHandler(this.liSprtRtp_Tapped);
            // 
            // liTestRange
            // 
            this.liTestRange.BackColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.liTestRange.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.liTestRange.LocalizableHeadTextKeyword = "";
            this.liTestRange.Location = new System.Drawing.Point(5, 5);
            this.liTestRange.Name = "liTestRange";
            this.liTestRange.Size = new System.Drawing.Size(1148, 160);
            this.liTestRange.TabIndex = 0;
            this.liTestRange.Text = "ucListItem1";
            this.liTestRange.Tapped += new System.EventHandler(this.liTestRange_Tapped);
            // 
            // tpCVD
            // 
            this.tpCVD.AutoScroll = true;
            this.tpCVD.BackColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tpCVD.Controls.Add(this.liCvdNegative);
            this.tpCVD.Controls.Add(this.liR0Setpoints);
            this.tpCVD.Controls.Add(this.liCvdPositive);
            this.tpCVD.LocalizableTitleKeyword = "LANTAFEN_Sensor_CVD";
            this.tpCVD.Location = new System.Drawing.Point(1, 55);
            this.tpCVD.Name = "tpCVD";
            this.tpCVD.Size = new System.Drawing.Size(1158, 745);
            this.tpCVD.TitleText = "CVD equation";
            // 
            // liCvdNegative
            // 
            this.liCvdNegative.BackColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.liCvdNegative.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.liCvdNegative.HeadText = "Negative temperature setpoints";
            this.liCvdNegative.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_NegativeTemperaturePoints";
            this.liCvdNegative.Location = new System.Drawing.Point(5, 85);
            this.liCvdNegative.Name = "liCvdNegative";
            this.liCvdNegative.Size = new System.Drawing.Size(1148, 80);
            this.liCvdNegative.TabIndex = 6;
            this.liCvdNegative.Text = "ucListItem1";
            this.liCvdNegative.Tapped += new System.EventHandler(this.liCvdNegative_Tapped);
            // 
            // liR0Setpoints
            // 
            this.liR0Setpoints.BackColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.liR0Setpoints.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.liR0Setpoints.HeadText = "R0 setpoints";
            this.liR0Setpoints.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_R0Points";
            this.liR0Setpoints.Location = new System.Drawing.Point(5, 5);
            this.liR0Setpoints.Name = "liR0Setpoints";
            this.liR0Setpoints.Size = new System.Drawing.Size(1148, 80);
            this.liR0Setpoints.TabIndex = 5;
            this.liR0Setpoints.Text = "ucListItem1";
            this.liR0Setpoints.Tapped += new System.EventHandler(this.liR0Setpoints_Tapped);
            // 
            // liCvdPositive
            // 
            this.liCvdPositive.BackColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.liCvdPositive.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            this.liCvdPositive.HeadText = "Positive temperature setpoints";
            this.liCvdPositive.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_PositiveTemperaturePoints";
            this.liCvdPositive.Location = new System.Drawing.Point(5, 165);
            this.liCvdPositive.Name = "liCvdPositive";
            this.liCvdPositive.Size = new System.Drawing.Size(1148, 80);
            this.liCvdPositive.TabIndex = 4;
            this.liCvdPositive.Text = "ucListItem1";
            this.liCvdPositive.Tapped += new System.EventHandler(this.liCvdPositive_Tapped);
            // 
            // ReferenceCalculatingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ReferenceCalculatingForm";
            this.Text = "ReferenceCalculatingForm";
            this.Load += new System.EventHandler(this.ReferenceCalculatingForm_Load);
            this.tabControl.ResumeLayout(false);
            this.tpSPRT.ResumeLayout(false);
            this.tpCVD.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private LANTAFEN.UI.Components.ucToolBar toolBar;
        private LANTAFEN.Windows.Forms.ucTabControl tabControl;
        private LANTAFEN.Windows.Forms.ucTabPage tpSPRT;
        private LANTAFEN.Windows.Forms.ucTabPage tpCVD;
        private LANTAFEN.Windows.Forms.ucListItem liTestRange;
        private LANTAFEN.Windows.Forms.ucListItem liSprtRtp;
        private LANTAFEN.Windows.Forms.ucListItem liSprtPositive;
        private LANTAFEN.Windows.Forms.ucListItem liCvdPositive;
        private LANTAFEN.Windows.Forms.ucListItem liR0Setpoints;
        private LANTAFEN.Windows.Forms.ucListItem liSprtNegative;
        private LANTAFEN.Windows.Forms.ucListItem liCvdNegative;
    }
}
