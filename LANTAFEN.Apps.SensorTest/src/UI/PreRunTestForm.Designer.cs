namespace LANTAFEN.Apps.SensorTest.UI
{
    partial class PreRunTestForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.btnRestart = new LANTAFEN.Windows.Forms.ucToolButton();
            this.rtcREF1 = new ucRunTestChannel();
            this.rtcREF2 = new ucRunTestChannel();
            this.tabControl = new LANTAFEN.Windows.Forms.ucTabControl();
            this.tpModule1 = new LANTAFEN.Windows.Forms.ucTabPage();
            this.lblMessage = new LANTAFEN.Windows.Forms.ucLabel();
            this.ucRunTestModule1 = new LANTAFEN.Apps.SensorTest.UI.Running.ucRunTestModule();
            this.toolBar.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tpModule1.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.LocalizableTitleKeyword = "LANTAFEN_Apps_SensorTest_PreRunTest";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(1160, 70);
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Pre-run test";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnRestart);
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(120, 800);
            // 
            // btnRestart
            // 
            this.btnRestart.IsUpBorder = true;
            this.btnRestart.Location = new System.Drawing.Point(10, 580);
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Size = new System.Drawing.Size(100, 100);
            this.btnRestart.TabIndex = 2;
            this.btnRestart.TransParent = true;
            this.btnRestart.Tapped += new System.EventHandler(this.btnRestart_Tapped);
            // 
            // rtcREF1
            // 
            this.rtcREF1.ChannelIndex = "REF1";
            this.rtcREF1.Location = new System.Drawing.Point(5, 80);
            this.rtcREF1.Name = "rtcREF1";
            this.rtcREF1.Size = new System.Drawing.Size(230, 220);
            this.rtcREF1.TabIndex = 1;
            // 
            // rtcREF2
            // 
            this.rtcREF2.ChannelIndex = "REF2";
            this.rtcREF2.Location = new System.Drawing.Point(235, 80);
            this.rtcREF2.Name = "rtcREF2";
            this.rtcREF2.Size = new System.Drawing.Size(230, 220);
            this.rtcREF2.TabIndex = 1;
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(800, 80);
            this.lblMessage.Size = new System.Drawing.Size(350, 50);
            this.lblMessage.Transparent = false;
            this.lblMessage.LocalizableTextKeyword = "LANTAFEN_Apps_SensorTest_MsgUnderPreTesting";
            // 
            // tabControl
            // 
            this.tabControl.AutoScroll = true;
            this.tabControl.Controls.Add(this.tpModule1);
            this.tabControl.Location = new System.Drawing.Point(0, 305);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedTab = this.tpModule1;
            this.tabControl.Size = new System.Drawing.Size(1160, 495);
            // 
            // tpModule1
            // 
            this.tpModule1.AutoScroll = true;
            this.tpModule1.Controls.Add(this.ucRunTestModule1);
            this.tpModule1.LocalizableTitleKeyword = "";
            this.tpModule1.Location = new System.Drawing.Point(1, 55);
            this.tpModule1.Name = "tpModule1";
            this.tpModule1.Size = new System.Drawing.Size(1158, 440);
            this.tpModule1.TitleText = "1";
            // 
            // ucRunTestModule1
            // 
            this.ucRunTestModule1.Location = new System.Drawing.Point(5, 5);
            this.ucRunTestModule1.Name = "ucRunTestModule1";
            this.ucRunTestModule1.Size = new System.Drawing.Size(1135, 430);
            this.ucRunTestModule1.TabIndex = 0;
            // 
            // PreRunTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.rtcREF2);
            this.Controls.Add(this.rtcREF1);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PreRunTestForm";
            this.Text = "PreRunTestForm";
            this.Load += new System.EventHandler(this.PreRunTestForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.PreRunTestForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tpModule1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private LANTAFEN.UI.Components.ucTitleBar titleBar;
        private LANTAFEN.UI.Components.ucToolBar toolBar;
        private ucRunTestChannel rtcREF1;
        private ucRunTestChannel rtcREF2;
        private LANTAFEN.Windows.Forms.ucToolButton btnRestart;
        private LANTAFEN.Windows.Forms.ucTabControl tabControl;
        private LANTAFEN.Windows.Forms.ucTabPage tpModule1;
        private LANTAFEN.Apps.SensorTest.UI.Running.ucRunTestModule ucRunTestModule1;
        private LANTAFEN.Windows.Forms.ucLabel lblMessage;
    }
}
