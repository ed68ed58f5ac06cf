/*
 * A full-screen, topmost, borderless form that shows status text and an optional progress bar. A
 * single instance is created and shown the first time Entity is read, and each public method
 * applies its changes inside a delegate passed to UIHelper.UIThread.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LANTAFEN.Windows.Forms;
using SelreFen.OS;

namespace App.Updater
{
    public class Splash : ucForm
    {
        private ucLabel lblProgress;
        private ucProgressBar progressBar;
        private ucLabel lblpbHead;
        private string _Message = string.Empty;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Keeps the text in _Message as well, makes the form visible if it was hidden, and
        /// repaints it immediately.
        /// </summary>
        public void ShowMessage(string message)
        {
            UIHelper.UIThread(this, () =>
            {
                _Message = message;
                lblProgress.Text = message;
                if (!this.Visible) this.Visible = true;
                this.Refresh();
            });
        }

        /// <summary>
        /// Shows or hides the head label and the bar together, and resets the bar to 0 on every
        /// call.
        /// </summary>
        public void ShowProgressBar(bool visiable, string headStr)
        {
            UIHelper.UIThread(this, () =>
            {
                lblpbHead.Text = headStr;
                lblpbHead.Visible = visiable;
                progressBar.Visible = visiable;
                progressBar.Value = 0f;
            });
        }

        public void RefreshProgressBarValue(float value)
        {
            UIHelper.UIThread(this, () => progressBar.Value = value);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.lblProgress = new LANTAFEN.Windows.Forms.ucLabel();
            this.progressBar = new LANTAFEN.Windows.Forms.ucProgressBar();
            this.lblpbHead = new LANTAFEN.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // lblProgress
            // 
            this.lblProgress.Alignment = LANTAFEN.Windows.Forms.Alignment.Center;
            this.lblProgress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.lblProgress.Location = new System.Drawing.Point(400, 250);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(480, 200);
            this.lblProgress.TabIndex = 0;
            this.lblProgress.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // progressBar
            // 
            this.progressBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.progressBar.DisplayFormat = LANTAFEN.Windows.Forms.DisplayFormat.Custom;
            this.progressBar.Enabled = false;
            this.progressBar.Font = new System.Drawing.Font("SimSun", 9F);
            this.progressBar.Location = new System.Drawing.Point(300, 650);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(720, 60);
            this.progressBar.TabIndex = 1;
            this.progressBar.Visible = false;
            // 
            // lblpbHead
            // 
            this.lblpbHead.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.lblpbHead.Location = new System.Drawing.Point(150, 650);
            this.lblpbHead.Name = "lblpbHead";
            this.lblpbHead.Size = new System.Drawing.Size(130, 60);
            this.lblpbHead.TabIndex = 2;
            this.lblpbHead.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblpbHead.Visible = false;
            // 
            // Splash
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.lblpbHead);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblProgress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Splash";
            this.Text = "FormSplash";
            this.TopMost = true;
            this.ResumeLayout(false);

        }
        #endregion

        #region Singleton
        static Splash _entity = null;

        private Splash()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates and shows the form on the first read; every later read returns that same
        /// instance.
        /// </summary>
        public static Splash Entity
        {
            get
            {
                if (_entity == null)
                {
                    _entity = new Splash();
                    _entity.Show();
                }
                return _entity;
            }
        }
        #endregion
    }
}
