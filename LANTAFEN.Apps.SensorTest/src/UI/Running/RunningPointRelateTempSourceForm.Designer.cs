namespace LANTAFEN.Apps.SensorTest.UI.Running
{
    partial class RunningPointRelateTempSourceForm
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.btnInput = new LANTAFEN.Windows.Forms.ucToolButton();
            this.ucController1 = new LANTAFEN.Apps.SensorTest.UI.Running.ucControllerInfoMenuItem();
            this.ucController2 = new LANTAFEN.Apps.SensorTest.UI.Running.ucControllerInfoMenuItem();
            this.ucController3 = new LANTAFEN.Apps.SensorTest.UI.Running.ucControllerInfoMenuItem();
            this.ucController4 = new LANTAFEN.Apps.SensorTest.UI.Running.ucControllerInfoMenuItem();
            this.lblSourceTitle = new LANTAFEN.Windows.Forms.ucLabel();
            this.lblATTemperature = new LANTAFEN.Windows.Forms.ucLabel();
            this.lblControllerTAT1 = new LANTAFEN.Windows.Forms.ucLabel();
            this.lblControllerTAT2 = new LANTAFEN.Windows.Forms.ucLabel();
            this.lblControllerTAT3 = new LANTAFEN.Windows.Forms.ucLabel();
            this.lblControllerTAT4 = new LANTAFEN.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(120, 800);
            // 
            // btnInput
            // 
            this.btnInput.Location = new System.Drawing.Point(10, 110);
            this.btnInput.Size = new System.Drawing.Size(100, 100);
            this.btnInput.IsDownBorder = true;
            this.btnInput.TransParent = true;
            this.btnInput.Text = string.Empty;
            // 
            // ucController1
            // 
            this.ucController1.Location = new System.Drawing.Point(510, 85);
            this.ucController1.Name = "ucController1";
            this.ucController1.Size = new System.Drawing.Size(420, 170);
            this.ucController1.TabIndex = 1;
            // 
            // ucController2
            // 
            this.ucController2.Location = new System.Drawing.Point(510, 255);
            this.ucController2.Name = "ucController2";
            this.ucController2.Size = new System.Drawing.Size(420, 170);
            this.ucController2.TabIndex = 1;
            // 
            // ucController3
            // 
            this.ucController3.Location = new System.Drawing.Point(510, 425);
            this.ucController3.Name = "ucController3";
            this.ucController3.Size = new System.Drawing.Size(420, 170);
            this.ucController3.TabIndex = 1;
            // 
            // ucController4
            // 
            this.ucController4.Location = new System.Drawing.Point(510, 595);
            this.ucController4.Name = "ucController4";
            this.ucController4.Size = new System.Drawing.Size(420, 170);
            this.ucController4.TabIndex = 1;
            // 
            // lblSourceTitle
            // 
            this.lblSourceTitle.Location = new System.Drawing.Point(510, 5);
            this.lblSourceTitle.Name = "lblSourceTitle";
            this.lblSourceTitle.Size = new System.Drawing.Size(419, 80);
            this.lblSourceTitle.TabIndex = 3;
            this.lblSourceTitle.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Horizontal;
            // 
            // lblATTemperature
            // 
            this.lblATTemperature.Location = new System.Drawing.Point(931, 5);
            this.lblATTemperature.Size = new System.Drawing.Size(219, 80);
            this.lblATTemperature.Transparent = false;
            // 
            // lblControllerTAT1
            // 
            this.lblControllerTAT1.Location = new System.Drawing.Point(930, 85);
            this.lblControllerTAT1.Size = new System.Drawing.Size(220, 166);
            this.lblControllerTAT1.Transparent = true;
            this.lblControllerTAT1.Border = true;
            // 
            // lblControllerTAT2
            // 
            this.lblControllerTAT2.Location = new System.Drawing.Point(930, 255);
            this.lblControllerTAT2.Size = new System.Drawing.Size(220, 166);
            this.lblControllerTAT2.Transparent = true;
            this.lblControllerTAT2.Border = true;
            // 
            // lblControllerTAT3
            // 
            this.lblControllerTAT3.Location = new System.Drawing.Point(930, 425);
            this.lblControllerTAT3.Size = new System.Drawing.Size(220, 166);
            this.lblControllerTAT3.Transparent = true;
            this.lblControllerTAT3.Border = true;
            // 
            // lblControllerTAT4
            // 
            this.lblControllerTAT4.Location = new System.Drawing.Point(930, 595);
            this.lblControllerTAT4.Size = new System.Drawing.Size(220, 166);
            this.lblControllerTAT4.Transparent = true;
            this.lblControllerTAT4.Border = true;
            // 
            // RunningPointRelateTempSourceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.lblSourceTitle);
            this.Controls.Add(this.lblATTemperature);
            this.Controls.Add(this.ucController4);
            this.Controls.Add(this.ucController3);
            this.Controls.Add(this.ucController2);
            this.Controls.Add(this.ucController1);
            this.Controls.Add(this.lblControllerTAT1);
            this.Controls.Add(this.lblControllerTAT2);
            this.Controls.Add(this.lblControllerTAT3);
            this.Controls.Add(this.lblControllerTAT4);
            this.Controls.Add(this.toolBar);
            this.toolBar.Controls.Add(this.btnInput);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RunningPointRelateTempSourceForm";
            this.Text = "RunningPointRelateTempSourceForm";
            this.Load += new System.EventHandler(this.RunningPointRelateTempSourceForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.RunningPointRelateTempSourceForm_Closing);
            this.ResumeLayout(false);
        }

        #endregion

        private LANTAFEN.UI.Components.ucToolBar toolBar;
        private LANTAFEN.Apps.SensorTest.UI.Running.ucControllerInfoMenuItem ucController1;
        private LANTAFEN.Apps.SensorTest.UI.Running.ucControllerInfoMenuItem ucController2;
        private LANTAFEN.Apps.SensorTest.UI.Running.ucControllerInfoMenuItem ucController3;
        private LANTAFEN.Apps.SensorTest.UI.Running.ucControllerInfoMenuItem ucController4;
        private LANTAFEN.Windows.Forms.ucLabel lblControllerTAT1;
        private LANTAFEN.Windows.Forms.ucLabel lblControllerTAT2;
        private LANTAFEN.Windows.Forms.ucLabel lblControllerTAT3;
        private LANTAFEN.Windows.Forms.ucLabel lblControllerTAT4;
        private LANTAFEN.Windows.Forms.ucLabel lblSourceTitle;
        private LANTAFEN.Windows.Forms.ucLabel lblATTemperature;
        private LANTAFEN.Windows.Forms.ucToolButton btnInput;
    }
}
