using LANTAFEN.Windows.Forms;
using LANTAFEN.UI.Components;

namespace LANTAFEN.Apps.SensorTest.UI
{
    partial class SetpointSortForm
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

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucButton btnNext;
        private ucButton btnPre;
        private void InitializeComponent()
        {
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.btnNext = new LANTAFEN.Windows.Forms.ucButton();
            this.btnPre = new LANTAFEN.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.BottomBorder = true;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(1160, 70);
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(120, 800);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(600, 690);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(100, 100);
            this.btnNext.TabIndex = 1;
            this.btnNext.TransParent = true;
            this.btnNext.Tapped += new System.EventHandler(this.btnDown_Tapped);
            // 
            // btnPre
            // 
            this.btnPre.Location = new System.Drawing.Point(400, 690);
            this.btnPre.Name = "btnPre";
            this.btnPre.Size = new System.Drawing.Size(100, 100);
            this.btnPre.TabIndex = 1;
            this.btnPre.TransParent = true;
            this.btnPre.Tapped += new System.EventHandler(this.btnUp_Tapped);
            // 
            // SetpointSortForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.btnPre);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SetpointSortForm";
            this.Text = "SetpointSortForm";
            this.ResumeLayout(false);

        }

      

    }
}
