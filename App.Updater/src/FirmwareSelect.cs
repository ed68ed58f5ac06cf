/*
 * Shows one radio button for each firmware file path inside the panel and remembers the path of
 * the one that was checked last. SelectedItem returns that path only when the dialog closed with
 * OK, and null otherwise.
 */
using System;
using LANTAFEN.Windows.Forms;

namespace App.Updater
{
    public partial class FirmwareSelect : ucForm
    {
        public FirmwareSelect(string[] Files)
        {
            InitializeComponent();
            this.SuspendLayout();
            int intY = 10;
            for (int i = 0; i < Files.Length; i++)
            {
                System.IO.FileInfo file = new System.IO.FileInfo(Files[i]);
                LANTAFEN.Windows.Forms.ucRadioButton rbtn = new ucRadioButton();
                rbtn.Size = new System.Drawing.Size(800, 70);
                // Buttons are 800 px wide, centred in the panel and stacked 5 px apart from y =
                // 10, so their tops are at 10, 85, 160 and so on.
                rbtn.Location = new System.Drawing.Point((panel.Width - rbtn.Width) / 2, intY);
                // The full path goes in Tag for the checked handler to read, while the label shows
                // only the file name without its extension.
                rbtn.Tag = Files[i];
                rbtn.Text = System.IO.Path.GetFileNameWithoutExtension(Files[i]);
                rbtn.Parent = panel;
                rbtn.CheckedChanged += new EventHandler(rbtn_CheckedChanged);
                intY += rbtn.Height + 5;
            }
            this.ResumeLayout(false);
        }

        void rbtn_CheckedChanged(object sender, EventArgs e)
        {
            ucRadioButton rbtn = (ucRadioButton)sender;
            if (rbtn.Checked)
                this.selectedItem = (string)rbtn.Tag;
        }

        private string selectedItem = null;
        /// <summary>
        /// The tapped file once the dialog closed with OK; a cancelled dialog leaves it empty.
        /// </summary>
        public string SelectedItem
        {
            get { return DialogResult == System.Windows.Forms.DialogResult.OK ? selectedItem : null; }
            set { selectedItem = value; }
        }
    }
}
