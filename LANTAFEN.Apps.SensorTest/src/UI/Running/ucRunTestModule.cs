/*
 * Lays out ten channel views in two rows of five and exposes them by channel number.
 * InitializeComponent places channels 1 to 5 across the top row and 6 to 10 beneath them, each
 * view 225 by 210 pixels. The constructor must run it before filling the lookup dictionary, which
 * Channels then hands to callers. Background painting is suppressed.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LANTAFEN.Windows.Forms;

namespace LANTAFEN.Apps.SensorTest.UI.Running
{
    public class ucRunTestModule : ucUserControl
    {
        #region
        #region Dispose
        /// <summary>
        /// Only the designer container is released here; the ten views sit in Controls, and
        /// base.Dispose disposes child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucRunCh1 = new LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel();
            this.ucRunCh6 = new LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel();
            this.ucRunCh2 = new LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel();
            this.ucRunCh7 = new LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel();
            this.ucRunCh3 = new LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel();
            this.ucRunCh8 = new LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel();
            this.ucRunCh4 = new LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel();
            this.ucRunCh9 = new LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel();
            this.ucRunCh5 = new LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel();
            this.ucRunCh10 = new LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel();
            this.SuspendLayout();
            // 
            // ucRunCh1
            // 
            this.ucRunCh1.ChannelIndex = "01";
            this.ucRunCh1.Location = new System.Drawing.Point(5, 5);
            this.ucRunCh1.Name = "ucRunCh1";
            this.ucRunCh1.Size = new System.Drawing.Size(225, 210);
            this.ucRunCh1.TabIndex = 0;
            this.ucRunCh1.Text = "ucRunTestChannel1";
            // 
            // ucRunCh6
            // 
            this.ucRunCh6.ChannelIndex = "06";
            this.ucRunCh6.Location = new System.Drawing.Point(5, 215);
            this.ucRunCh6.Name = "ucRunCh6";
            this.ucRunCh6.Size = new System.Drawing.Size(225, 210);
            this.ucRunCh6.TabIndex = 0;
            this.ucRunCh6.Text = "ucRunTestChannel1";
            // 
            // ucRunCh2
            // 
            this.ucRunCh2.ChannelIndex = "02";
            this.ucRunCh2.Location = new System.Drawing.Point(230, 5);
            this.ucRunCh2.Name = "ucRunCh2";
            this.ucRunCh2.Size = new System.Drawing.Size(225, 210);
            this.ucRunCh2.TabIndex = 0;
            this.ucRunCh2.Text = "ucRunTestChannel1";
            // 
            // ucRunCh7
            // 
            this.ucRunCh7.ChannelIndex = "07";
            this.ucRunCh7.Location = new System.Drawing.Point(230, 215);
            this.ucRunCh7.Name = "ucRunCh7";
            this.ucRunCh7.Size = new System.Drawing.Size(225, 210);
            this.ucRunCh7.TabIndex = 0;
            this.ucRunCh7.Text = "ucRunTestChannel1";
            // 
            // ucRunCh3
            // 
            this.ucRunCh3.ChannelIndex = "03";
            this.ucRunCh3.Location = new System.Drawing.Point(455, 5);
            this.ucRunCh3.Name = "ucRunCh3";
            this.ucRunCh3.Size = new System.Drawing.Size(225, 210);
            this.ucRunCh3.TabIndex = 0;
            this.ucRunCh3.Text = "ucRunTestChannel1";
            // 
            // ucRunCh8
            // 
            this.ucRunCh8.ChannelIndex = "08";
            this.ucRunCh8.Location = new System.Drawing.Point(455, 215);
            this.ucRunCh8.Name = "ucRunCh8";
            this.ucRunCh8.Size = new System.Drawing.Size(225, 210);
            this.ucRunCh8.TabIndex = 0;
            this.ucRunCh8.Text = "ucRunTestChannel1";
            // 
            // ucRunCh4
            // 
            this.ucRunCh4.ChannelIndex = "04";
            this.ucRunCh4.Location = new System.Drawing.Point(680, 5);
            this.ucRunCh4.Name = "ucRunCh4";
            this.ucRunCh4.Size = new System.Drawing.Size(225, 210);
            this.ucRunCh4.TabIndex = 0;
            this.ucRunCh4.Text = "ucRunTestChannel1";
            // 
            // ucRunCh9
            // 
            this.ucRunCh9.ChannelIndex = "09";
            this.ucRunCh9.Location = new System.Drawing.Point(680, 215);
            this.ucRunCh9.Name = "ucRunCh9";
            this.ucRunCh9.Size = new System.Drawing.Size(225, 210);
            this.ucRunCh9.TabIndex = 0;
            this.ucRunCh9.Text = "ucRunTestChannel1";
            // 
            // ucRunCh5
            // 
            this.ucRunCh5.ChannelIndex = "05";
            this.ucRunCh5.Location = new System.Drawing.Point(905, 5);
            this.ucRunCh5.Name = "ucRunCh5";
            this.ucRunCh5.Size = new System.Drawing.Size(225, 210);
            this.ucRunCh5.TabIndex = 0;
            this.ucRunCh5.Text = "ucRunTestChannel1";
            // 
            // ucRunCh10
            // 
            this.ucRunCh10.ChannelIndex = "10";
            this.ucRunCh10.Location = new System.Drawing.Point(905, 215);
            this.ucRunCh10.Name = "ucRunCh10";
            this.ucRunCh10.Size = new System.Drawing.Size(225, 210);
            this.ucRunCh10.TabIndex = 0;
            this.ucRunCh10.Text = "ucRunTestChannel1";
            // 
            // ucRunTestModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.ucRunCh10);
            this.Controls.Add(this.ucRunCh5);
            this.Controls.Add(this.ucRunCh9);
            this.Controls.Add(this.ucRunCh4);
            this.Controls.Add(this.ucRunCh8);
            this.Controls.Add(this.ucRunCh3);
            this.Controls.Add(this.ucRunCh7);
            this.Controls.Add(this.ucRunCh2);
            this.Controls.Add(this.ucRunCh6);
            this.Controls.Add(this.ucRunCh1);
            this.Name = "ucRunTestModule";
            this.Size = new System.Drawing.Size(1135, 430);
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Fields come in column pairs, with channel n in the top row above channel n+5, at x = 5 +
        /// 225·(n−1). For example ucRunCh8 sits in column 3 at x = 5 + 2·225 = 455 and y = 5 + 210
        /// = 215, and the control is 5 + 5·225 + 5 = 1135 wide.
        /// </summary>
        private LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel ucRunCh1;
        private LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel ucRunCh6;
        private LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel ucRunCh2;
        private LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel ucRunCh7;
        private LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel ucRunCh3;
        private LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel ucRunCh8;
        private LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel ucRunCh4;
        private LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel ucRunCh9;
        private LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel ucRunCh5;
        private LANTAFEN.Apps.SensorTest.UI.ucRunTestChannel ucRunCh10;

        #endregion

        public ucRunTestModule()
        {
            InitializeComponent();

            // Keys run 1 to 10 and match each view's ChannelIndex, not a 0-based index. They are
            // filled after InitializeComponent because the view fields are null until then.
            channels[1] = ucRunCh1;
            channels[2] = ucRunCh2;
            channels[3] = ucRunCh3;
            channels[4] = ucRunCh4;
            channels[5] = ucRunCh5;
            channels[6] = ucRunCh6;
            channels[7] = ucRunCh7;
            channels[8] = ucRunCh8;
            channels[9] = ucRunCh9;
            channels[10] = ucRunCh10;
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so the dictionary already exists
        /// when the constructor adds its entries; readonly fixes only the reference, not the
        /// contents.
        /// </summary>
        readonly Dictionary<byte, ucRunTestChannel> channels = new Dictionary<byte, ucRunTestChannel>();

        /// <summary>
        /// This hands out the live dictionary, so callers see and can change the same entries. The
        /// indexer throws KeyNotFoundException for keys outside 1 to 10.
        /// </summary>
        public Dictionary<byte, ucRunTestChannel> Channels
        {
            get { return channels; }
        }

        /// <summary>
        /// The empty override skips the background erase entirely. The ten views cover everything
        /// except a 5-pixel border.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // do not draw background
        }
    }
}
