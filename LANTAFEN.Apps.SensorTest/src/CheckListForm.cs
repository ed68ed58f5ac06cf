/*
 * Shows a list of options as a grid of checkboxes inside the form's scrolling panel and keeps
 * track of which option positions are checked. Each constructor overload fills in missing
 * arguments and chains to the four-argument constructor, which builds the grid, binds every item
 * to its position in the options array and checks the positions in selIdx. The grid's multi-select
 * event rebuilds the selectedIndex list, and SelectedIndex returns a sorted copy of that list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LANTAFEN.Windows.Forms;

namespace LANTAFEN.Apps.SensorTest
{
    public partial class CheckListForm : ucForm
    {
        const int mLeft = 5;
        const int mTop = 5;

        List<int> selectedIndex;

        /// <summary>
        /// Sorts the live list in place before copying it, so callers get ascending positions
        /// whatever order the grid reported them in.
        /// </summary>
        public int[] SelectedIndex
        {
            get
            {
                selectedIndex.Sort();
                return selectedIndex.ToArray();
            }
        }

        /// <summary>
        /// The column count follows the option count, e.g. 12 options give GetGridColumns(12) = 2
        /// columns.
        /// </summary>
        public CheckListForm(string title, string[] options) : this(title, options, new int[] { }, GetGridColumns(options.Length))
        {
        }

        public CheckListForm(string title, string[] options, int[] selIdx) : this(title, options, selIdx, GetGridColumns(options.Length))
        {
        }
        public CheckListForm(string title, string[] options, int gridColumns) : this(title, options, new int[] { }, gridColumns)
        {
        }

        public CheckListForm(string title, string[] options, int[] selIdx, int gridColumns)
        {
            InitializeComponent();
            SuspendLayout();

            // The list is a separate copy, while selIdx itself is still passed to the grid to
            // pre-check those items.
            selectedIndex = selIdx.ToList();
            selectedIndex.Sort();

            titleBar.Title = title;
            ucGridView grid = new ucGridView();
            grid.Location = new System.Drawing.Point(0, 5);
            grid.Size = new Size(1160, 715);
            grid.ItemHeight = 70;
            grid.Columns = gridColumns;
            grid.ItemWidth = GetGridWidth(gridColumns);
            grid.MarginLeft = 5;
            grid.MarginTop = 5;
            grid.Style = GVStyle.CheckBox;
            grid.OnMultiSelectedChanged += grid_OnMultiSelectedChanged;
            grid.Visible = true;
            grid.Font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
            grid.Parent = ucPanel1;
            List<string> li = new List<string>();
            List<object> idxLi = new List<object>();
            li.AddRange(options);
            // Each item's binding value is its position as a boxed int, which the change handler
            // turns back into an index.
            for (int i = 0; i < options.Length; i++)
            {
                idxLi.Add(i);
            }
            grid.Initialize(li, idxLi, selIdx);

            ResumeLayout(false);

        }

        private void grid_OnMultiSelectedChanged(ucGridView sender, GVItem[] selItems)
        {
            // The grid passes the whole current selection rather than a change, so the list is
            // cleared and rebuilt each time.
            selectedIndex.Clear();
            foreach (var item in selItems)
            {
                int idx = Convert.ToInt32(item.BindingContext);
                selectedIndex.Add(idx);
            }
        }

        /// <summary>
        /// Allows up to nine rows per column and caps the result at four columns, so 10 to 18
        /// options give 2 and anything over 27 gives 4.
        /// </summary>
        private static int GetGridColumns(int maxTotalCount)
        {
            if (maxTotalCount <= 9)
                return 1;
            else if (maxTotalCount <= 18)
                return 2;
            else if (maxTotalCount <= 27)
                return 3;
            else
                return 4;
        }
        private static int GetGridWidth(int columns)
        {
            switch (columns)
            {
                case 1:
                    return 1148;
                case 2:
                    return 570;
                case 3:
                    return 375;
                case 4:
                default:
                    return 280;
            }
        }
    }
}
