namespace App.Updater
{
    partial class FirmwareSelect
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
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.panel = new LANTAFEN.Windows.Forms.ucPanel();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.BottomBorder = true;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            // 
            // panel
            // 
            this.panel.Location = new System.Drawing.Point(5, 80);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(1150, 700);
            this.panel.TransParent = true;
            // 
            // FirmwareSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.ControlBox = false;
            this.Controls.Add(this.panel);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FirmwareSelect";
            this.Text = "FirmwareSelect";
            this.ResumeLayout(false);

        }

        #endregion

        private LANTAFEN.UI.Components.ucTitleBar titleBar;
        private LANTAFEN.UI.Components.ucToolBar toolBar;
        private LANTAFEN.Windows.Forms.ucPanel panel;
    }
}
