using LANTAFEN.Resources;

namespace LANTAFEN.Apps.SensorTest.UI
{
    partial class SPRTDutChannelEditForm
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
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.ucPanel1 = new LANTAFEN.Windows.Forms.ucPanel();
            this.liSN = new LANTAFEN.Windows.Forms.ucListItem();
            this.liSensorType = new LANTAFEN.Windows.Forms.ucListItem();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(650, 65);
            this.titleBar.Style = LANTAFEN.UI.Components.TitleBarStyle.System;
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(650, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 580);
            this.toolBar.Style = LANTAFEN.UI.Components.ToolBarStyle.System;
            // 
            // ucPanel1
            // 
            this.ucPanel1.AutoScroll = true;
            this.ucPanel1.Controls.Add(this.liSN);
            this.ucPanel1.Controls.Add(this.liSensorType);
            this.ucPanel1.Controls.Add(this.titleBar);
            this.ucPanel1.Controls.Add(this.toolBar);
            this.ucPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPanel1.Location = new System.Drawing.Point(0, 0);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(750, 580);
            // 
            // liSN
            // 
            this.liSN.HeadText = "Serial Number";
            this.liSN.LocalizableHeadTextKeyword = "LANTAFEN_SN";
            this.liSN.Location = new System.Drawing.Point(5, 155);
            this.liSN.Name = "liSN";
            this.liSN.Size = new System.Drawing.Size(640, 80);
            this.liSN.TabIndex = 2;
            this.liSN.Text = "ucListItem1";
            this.liSN.Tapped += new System.EventHandler(this.liSN_Tapped);
            // 
            // liSensorType
            // 
            this.liSensorType.HeadText = "Name/Model";
            this.liSensorType.LocalizableHeadTextKeyword = "";
            this.liSensorType.Location = new System.Drawing.Point(5, 75);
            this.liSensorType.Name = "liSensorType";
            this.liSensorType.Size = new System.Drawing.Size(640, 80);
            this.liSensorType.TabIndex = 2;
            this.liSensorType.Text = "ucListItem1";
            this.liSensorType.Tapped += new System.EventHandler(this.liSensorType_Tapped);
            // 
            // SPRTDutChannelEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(750, 580);
            this.Controls.Add(this.ucPanel1);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "SPRTDutChannelEditForm";
            this.Text = "SPRTDutChannelEditForm";
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private LANTAFEN.UI.Components.ucTitleBar titleBar;
        private LANTAFEN.UI.Components.ucToolBar toolBar;
        private LANTAFEN.Windows.Forms.ucPanel ucPanel1;
        private LANTAFEN.Windows.Forms.ucListItem liSN;
        private LANTAFEN.Windows.Forms.ucListItem liSensorType;
    }
}
