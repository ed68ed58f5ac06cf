/*
 * Lets the user tick any number of test configurations in an owner-drawn grid, then passes the
 * ticked ones to a caller-supplied callback when the bottom toolbar button is tapped. The
 * fileSelected list is the shared state: the selection handler toggles entries in it, and the draw
 * handler reads it to choose a checked or unchecked box. The form closes with DialogResult OK only
 * when the callback returns true, so the caller can refuse and keep the form open.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections.Generic;
using LANTAFEN.Windows.Forms;
using LANTAFEN.Windows.Drawing;
using LANTAFEN.UI.Components;
using LANTAFEN.Resources;
using SelreFen.OS;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.ConfigNew;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public class TestTaskDeleteForm : ucForm
    {
        private LANTAFEN.UI.Components.ucTitleBar titleBar;

        private LANTAFEN.UI.Components.ucToolBar toolBar;

        private LANTAFEN.Windows.Forms.ucPanel ucPanel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.ucPanel = new LANTAFEN.Windows.Forms.ucPanel();
            base.SuspendLayout();
            this.titleBar.BottomBorder = true;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.ucPanel.AutoScroll = true;
            this.ucPanel.Location = new Point(0, 72);
            this.ucPanel.Name = "ucPanel";
            this.ucPanel.Size = new Size(1160, 728);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            base.ClientSize = new Size(1280, 800);
            base.Controls.Add(this.ucPanel);
            base.Controls.Add(this.toolBar);
            base.Controls.Add(this.titleBar);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "TestTaskDeleteForm";
            this.Text = "TestTaskDeleteForm";
            base.Closing += new global::System.ComponentModel.CancelEventHandler(this.TestTaskDeleteForm_Closing);
            base.ResumeLayout(false);
        }

        public string Title
        {
            get
            {
                return this.titleBar.Title;
            }
            set
            {
                this.titleBar.Title = value;
            }
        }

        private global::System.ComponentModel.IContainer components = null;

        private OnConfirmTappedEventHandler bottomBtnHandler = null;

        /// <summary>
        /// Replaced by the list passed to the constructor, whose order fixes the order of the grid
        /// items.
        /// </summary>
        private List<TestConfigSimple> fileInfos = new List<TestConfigSimple>();

        /// <summary>
        /// Holds the ticked configurations in tap order. It starts empty, so nothing is ticked when
        /// the form opens.
        /// </summary>
        private List<TestConfigSimple> fileSelected = new List<TestConfigSimple>();

        private List<TestConfigSimple> sensorsToDelete = new List<TestConfigSimple>();

        private ucGridView grid = new ucGridView();

        private Font gridFont = new Font("Lucida Sans Unicode", 25f, FontStyle.Bold);

        private Font gridSecondFont = new Font("Lucida Sans Unicode", 18f, FontStyle.Regular);

        public TestTaskDeleteForm(List<TestConfigSimple> tsInfos, OnConfirmTappedEventHandler bottombtn)
        {
            this.InitializeComponent();
            this.fileInfos = tsInfos;
            this.bottomBtnHandler = bottombtn;
            base.SuspendLayout();
            // With DialogResult None the button no longer closes the form by itself, which leaves
            // OnOk_Click to decide after the callback runs.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(this.OnOk_Click);
            this.grid.Location = new Point(5, 10);
            this.grid.Size = new Size(1160, 715);
            this.grid.Font = this.gridFont;
            this.grid.Parent = this.ucPanel;
            this.grid.Style = GVStyle.OwnerDraw;
            this.grid.OnDrawGrid += new ucGridView.OnDrawGridHandler(this.grid_OnDrawGrid);
            this.grid.Font = new Font("Lucida Sans Unicode", 14f, FontStyle.Bold);
            this.grid.Visible = true;
            this.grid.OnSingleSelectedChanged += new OnSingleSelectedChangedHandler(this.grid_OnSingleSelectedChanged);
            this.grid.ItemHSpace = 3;
            this.grid.ItemVSpace = 4;
            this.grid.Columns = 4;
            this.grid.MarginTop = 4;
            this.grid.MarginLeft = 4;
            this.grid.ItemWidth = 284;
            this.grid.ItemHeight = 150;
            // Names and bound objects come from the same list in the same order, so item i shows
            // the ConfigName of configuration i and carries that configuration as its
            // BindingContext.
            List<string> names = this.fileInfos.ConvertAll<string>(info => info.ConfigName);
            List<object> items = this.fileInfos.ConvertAll<object>(info => info);
            this.grid.Initialize(names, items, new int[1]);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Draws one tile: a checkbox at the left edge, then the creator, the last update time and
        /// the configuration name stacked in a text column that starts 70 px in from the tile's
        /// left. With the 284 x 150 tiles set in the constructor, titleHeight is 60 and dateHeight
        /// is 45. The three lines start 0, 50 and 90 px below the tile top.
        /// </summary>
        private void grid_OnDrawGrid(Graphics g, GVItem item, bool isActive, Color textClr)
        {
            int textLeft = item.Rect.Left + 5;
            TestConfigSimple config = item.BindingContext as TestConfigSimple;
            Brush textBrush = new SolidBrush(textClr);
            Image checkImage = this.fileSelected.Contains(config) ? ImagesManager.CheckBox_Checked : ImagesManager.CheckBox_UnChecked;
            int imageLeft = item.Rect.Left + 5;
            int imageTop = item.Rect.Top;
            ImageAttributes attributes = new ImageAttributes();
            // The image's background key color is made transparent, so only the checkbox glyph is
            // painted over the tile.
            Color keyColor = ImageHelper.BackgroundKeyColor(checkImage);
            attributes.SetColorKey(keyColor, keyColor);
            GraphicsHelper.DrawImage(g, checkImage, new Rectangle(imageLeft, imageTop + 5, checkImage.Width, checkImage.Height), new Rectangle(0, 0, checkImage.Width, checkImage.Height), Alignment.MiddleLeft, attributes);
            int imageSpace = checkImage.Width + 10;
            // textWidth leaves 5 px margins on both sides plus the checkbox width and a 10 px gap.
            // For example, a 40 px image in a 284 px tile gives 284 - 10 - 50 = 224.
            int textWidth = item.Rect.Width - 10 - imageSpace;
            int titleHeight = item.Rect.Height * 2 / 5;
            int dateHeight = item.Rect.Height * 3 / 10;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;
            int drawFlags = 0x48000 | 0x4;
            Font creatorFont = new Font("Lucida Sans Unicode", 20f, FontStyle.Bold);
            Font dateFont = new Font("Lucida Sans Unicode", 14f, FontStyle.Regular);
            Font nameFont = new Font("Lucida Sans Unicode", 28f, FontStyle.Bold);
            Native.DrawText(g, config.Creator, creatorFont, Color.Orange, new Rectangle(textLeft + 65, item.Rect.Top, textWidth, titleHeight), drawFlags);
            g.DrawString(config.LastUpdateTime.ToString("yyyy-MM-dd HH:mm"), dateFont, textBrush, new RectangleF(textLeft + 65, (float)(item.Rect.Top + 50), (float)textWidth, (float)dateHeight), format);
            Native.DrawText(g, config.ConfigName, nameFont, Color.YellowGreen, new Rectangle(textLeft + 65, item.Rect.Top + 90, textWidth, titleHeight), drawFlags);
            // A new set of fonts, brush, format and attributes is created on every call, so each
            // one is disposed before returning.
            creatorFont.Dispose();
            dateFont.Dispose();
            nameFont.Dispose();
            format.Dispose();
            attributes.Dispose();
            textBrush.Dispose();
        }

        private void grid_OnSingleSelectedChanged(ucGridView sender, GVItem selItem, GVItem prevItem)
        {
            TestConfigSimple config = selItem.BindingContext as TestConfigSimple;
            // Tapping a tile toggles it, so a second tap on the same configuration removes it
            // again.
            if (this.fileSelected.Contains(config))
            {
                this.fileSelected.Remove(config);
            }
            else
            {
                this.fileSelected.Add(config);
            }
            // The grid is refreshed so the draw handler repaints the checkbox with the new state.
            this.grid.Update();
        }

        private void OnOk_Click(object sender, EventArgs e)
        {
            // The handler receives the form's own fileSelected list, not a copy. With no handler
            // set, or when it returns false, the tap does nothing and the form stays open.
            if (this.bottomBtnHandler != null)
            {
                if (this.bottomBtnHandler(this.fileSelected))
                {
                    base.DialogResult = DialogResult.OK;
                }
            }
        }

        private void TestTaskDeleteForm_Closing(object sender, global::System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
