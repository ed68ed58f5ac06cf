using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Pages (ucTabPage children) under a strip of heads, one page shown at a time. A tap on a
    /// head selects its page and raises SelectedIndexChanged.
    /// </summary>
    public class ucTabControl : ucUserControl
    {
        private const int HeadHeight = 54;
        private const int FixedHeadWidth = 200;

        /// <summary>
        /// The pages in order. Adding or removing one adds it to or removes it from Controls.
        /// </summary>
        public class TabPageCollection : Collection<ucTabPage>
        {
            private readonly ucTabControl owner;

            internal TabPageCollection(ucTabControl owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, ucTabPage page)
            {
                base.InsertItem(index, page);
                if (page.Parent != owner)
                    owner.Controls.Add(page);
                owner.ShowSelected();
            }

            protected override void RemoveItem(int index)
            {
                ucTabPage page = this[index];
                base.RemoveItem(index);
                if (page.Parent == owner)
                    owner.Controls.Remove(page);
                owner.ShowSelected();
            }
        }

        private readonly TabPageCollection tabPages;
        private int selectedIndex = -1;

        public event EventHandler SelectedIndexChanged;

        public ucTabControl()
        {
            tabPages = new TabPageCollection(this);
            BackColor = ThemesManager.Theme.TabControlBackClr;
            ForeColor = ThemesManager.Theme.TabControlForeClr;
            Font = new Font("Lucida Sans Unicode", 16f, FontStyle.Bold);
        }

        public TabPageCollection TabPages
        {
            get { return tabPages; }
        }

        public TabControlStyle Style { get; set; }

        public HorizontalAlignment HeadAlignment { get; set; }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    ShowSelected();
                    if (SelectedIndexChanged != null)
                        SelectedIndexChanged(this, EventArgs.Empty);
                }
            }
        }

        public ucTabPage SelectedTab
        {
            get { return selectedIndex >= 0 && selectedIndex < tabPages.Count ? tabPages[selectedIndex] : null; }
            set { SelectedIndex = tabPages.IndexOf(value); }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            ucTabPage page = e.Control as ucTabPage;
            if (page != null && !tabPages.Contains(page))
                tabPages.Add(page);
            base.OnControlAdded(e);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            ucTabPage page = e.Control as ucTabPage;
            if (page != null && tabPages.Contains(page))
                tabPages.Remove(page);
            base.OnControlRemoved(e);
        }

        private void ShowSelected()
        {
            for (int i = 0; i < tabPages.Count; i++)
                tabPages[i].Visible = i == selectedIndex;
            Invalidate();
        }

        private Rectangle HeadRectangle(int index)
        {
            int count = tabPages.Count;
            if (Style == TabControlStyle.Normal)
                return new Rectangle(index * Width / count, 0, Width / count, HeadHeight);
            int left = 0;
            if (HeadAlignment == HorizontalAlignment.Center)
                left = (Width - count * FixedHeadWidth) / 2;
            else if (HeadAlignment == HorizontalAlignment.Right)
                left = Width - count * FixedHeadWidth;
            return new Rectangle(left + index * FixedHeadWidth, 0, FixedHeadWidth, HeadHeight);
        }

        protected override void OnTap(GestureEventArgs e)
        {
            for (int i = 0; i < tabPages.Count; i++)
            {
                if (HeadRectangle(i).Contains(e.X, e.Y))
                {
                    Utils.TouchingSound();
                    SelectedIndex = i;
                    break;
                }
            }
            base.OnTap(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Bitmap buffer = new Bitmap(Math.Max(1, Width), HeadHeight + 1))
            {
                using (Graphics g = Graphics.FromImage(buffer))
                using (Brush focused = new SolidBrush(ThemesManager.Theme.TabControlFocusedBackClr))
                using (Pen line = new Pen(ThemesManager.Theme.TabControlSeparateLineClr))
                {
                    g.Clear(BackColor);
                    for (int i = 0; i < tabPages.Count; i++)
                    {
                        Rectangle head = HeadRectangle(i);
                        bool selected = i == selectedIndex;
                        if (selected)
                            g.FillRectangle(focused, head);
                        GraphicsHelper.DrawString(g, tabPages[i].TitleText, Font,
                            selected ? ThemesManager.Theme.TabControlFocusedForeClr : ForeColor, head, Alignment.MiddleCenter, true);
                        g.DrawLine(line, head.Right - 1, 8, head.Right - 1, HeadHeight - 8);
                    }
                    g.DrawLine(line, 0, HeadHeight, Width, HeadHeight);
                }
                e.Graphics.Clear(BackColor);
                e.Graphics.DrawImage(buffer, 0, 0);
            }
        }
    }
}
