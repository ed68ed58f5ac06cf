namespace LANTAFEN.UI.Components
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// The parts the dialogs of this library share: title bar, tool bar, the rows of a settings
    /// list and the boxes that edit a row's value.
    /// </summary>
    internal static class FormParts
    {
        public const int RowHeight = 80;

        public static ucTitleBar AddTitleBar(Control form)
        {
            ucTitleBar titleBar = new ucTitleBar();
            titleBar.Location = new Point(0, 0);
            titleBar.Size = new Size(1160, 70);
            titleBar.BottomBorder = true;
            titleBar.Parent = form;
            return titleBar;
        }

        public static ucToolBar AddToolBar(Control form)
        {
            ucToolBar toolBar = new ucToolBar();
            toolBar.Location = new Point(1160, 0);
            toolBar.Parent = form;
            return toolBar;
        }

        /// <summary>
        /// The row at index of a list that starts under the title bar: eight rows a column, two
        /// columns.
        /// </summary>
        public static ucListItem AddRow(Control parent, int index, string head, string tail, EventHandler tapped)
        {
            ucListItem row = new ucListItem();
            row.Location = new Point(5 + index / 8 * 578, 80 + index % 8 * (RowHeight + 5));
            row.Size = new Size(572, RowHeight);
            row.HeadText = head;
            row.TailText = tail;
            if (tapped != null)
                row.Tapped += tapped;
            row.Parent = parent;
            return row;
        }

        public static ucGridView AddList(Control parent, GVStyle style)
        {
            ucGridView grid = new ucGridView();
            grid.Location = new Point(5, 80);
            grid.Size = new Size(1150, 715);
            grid.Style = style;
            grid.Columns = 1;
            grid.ItemWidth = 1140;
            grid.ItemHeight = RowHeight;
            grid.Font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
            grid.Parent = parent;
            return grid;
        }

        /// <summary>
        /// A tool button of the caller's in the tool bar, at top.
        /// </summary>
        public static ucToolButton AddToolButton(ucToolBar toolBar, int top, Image image, EventHandler tapped)
        {
            ucToolButton button = new ucToolButton();
            button.Location = new Point(10, top);
            button.Size = new Size(100, 100);
            button.Image = image;
            button.TransParent = true;
            button.Tapped += tapped;
            button.Parent = toolBar;
            return button;
        }

        /// <summary>
        /// Asks before deleting what the ticked items are bound to; false when nothing is ticked
        /// or the user says no.
        /// </summary>
        public static bool DeleteTicked(GVItem[] ticked, string caption, Action<object> delete)
        {
            if (ticked.Length == 0 || IMessageBox.Show(StringsManager.GetString("LANTAFEN_Setup_MsgAskDataDelete"), caption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return false;
            foreach (GVItem item in ticked)
                delete(item.BindingContext);
            return true;
        }

        /// <summary>
        /// Edits the text shown as the row's tail in a KeypadBox; false when cancelled.
        /// </summary>
        public static bool EditText(ucListItem row, ref string value, int maxLength, bool emptyable)
        {
            using (KeypadBox box = new KeypadBox())
            {
                box.Title = row.HeadText;
                box.PadText = value;
                box.MaxLength = maxLength;
                box.IsEmptyable = emptyable;
                if (box.ShowDialog() != DialogResult.OK)
                    return false;
                value = box.PadText;
                row.TailText = value;
                return true;
            }
        }

        /// <summary>
        /// Edits the number shown as the row's tail in a NumericBox within low..high (NaN: no
        /// limit); false when cancelled.
        /// </summary>
        public static bool EditNumber(ucListItem row, ref double value, int decimals, double low, double high)
        {
            using (NumericBox box = new NumericBox())
            {
                box.Title = row.HeadText;
                box.Decimals = decimals;
                box.LowLimit = low;
                box.HighLimit = high;
                if (!double.IsNaN(low) && !double.IsNaN(high))
                    box.Message = string.Format("({0}~{1})", low, high);
                box.Value = value;
                if (box.ShowDialog() != DialogResult.OK)
                    return false;
                value = box.Value;
                row.TailText = box.ValueText;
                return true;
            }
        }

        /// <summary>
        /// Lets the form's bottom button close it with OK only when accept returns true.
        /// </summary>
        public static void AcceptWith(ucToolBar toolBar, Func<bool> accept)
        {
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += delegate
            {
                if (accept())
                    toolBar.FindForm().DialogResult = DialogResult.OK;
            };
        }

        /// <summary>
        /// The index picked in a RadioListForm, or -1 when cancelled.
        /// </summary>
        public static int Pick(string title, string[] items, int selectedIndex)
        {
            using (RadioListForm form = new RadioListForm(title, items, selectedIndex))
            {
                return form.ShowDialog() == DialogResult.OK ? form.SelectedIndex : -1;
            }
        }

        public static string Format(double value, int decimals)
        {
            if (double.IsNaN(value))
                return string.Empty;
            return decimals >= 0 ? value.ToString("F" + decimals, CultureInfo.InvariantCulture) : value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The text of a string key; the key itself when the resources have none.
        /// </summary>
        public static string Text(string key)
        {
            string text = StringsManager.GetString(key);
            return string.IsNullOrEmpty(text) ? key : text;
        }
    }

    /// <summary>
    /// A settings row holding a text or a number the user edits by tapping it.
    /// </summary>
    internal class ValueRow
    {
        public readonly ucListItem Item;
        public string Text;
        public double Number = double.NaN;
        private int decimals;

        private ValueRow(Control parent, int index, string head)
        {
            Item = FormParts.AddRow(parent, index, head, null, null);
        }

        public static ValueRow ForText(Control parent, int index, string head, string value, int maxLength, bool emptyable)
        {
            ValueRow row = new ValueRow(parent, index, head);
            row.Set(value);
            row.Item.Tapped += delegate { FormParts.EditText(row.Item, ref row.Text, maxLength, emptyable); };
            return row;
        }

        public static ValueRow ForNumber(Control parent, int index, string head, double value, int decimals)
        {
            ValueRow row = new ValueRow(parent, index, head);
            row.decimals = decimals;
            row.Set(value);
            row.Item.Tapped += delegate { FormParts.EditNumber(row.Item, ref row.Number, decimals, double.NaN, double.NaN); };
            return row;
        }

        /// <summary>
        /// Puts a text into a text row.
        /// </summary>
        public void Set(string value)
        {
            Text = value ?? string.Empty;
            Item.TailText = Text;
        }

        /// <summary>
        /// Puts a number into a number row.
        /// </summary>
        public void Set(double value)
        {
            Number = value;
            Item.TailText = FormParts.Format(value, decimals);
        }
    }
}
