namespace LANTAFEN.UI.Components
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// A list of texts; tapping one closes the form with OK and gives its index. With a custom
    /// entry (the last row) the user types a value instead: IsCustom and CustomValue.
    /// </summary>
    public class RadioListForm : ucForm
    {
        /// <summary>
        /// What the custom entry asks for: any text, or a number.
        /// </summary>
        public enum ItemRaidoType
        {
            Text,
            Float
        }

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucGridView grid;
        private readonly int itemCount;
        private int selectedIndex;

        public RadioListForm(string title, string[] items)
            : this(title, items, -1)
        {
        }

        /// <summary>
        /// selectedIndex marks the current item (-1: none).
        /// </summary>
        public RadioListForm(string title, string[] items, int selectedIndex)
            : this(title, items, selectedIndex, false)
        {
        }

        public RadioListForm(string title, string[] items, bool custom)
            : this(title, items, -1, custom)
        {
        }

        public RadioListForm(string title, string[] items, int selectedIndex, bool custom)
        {
            titleBar = FormParts.AddTitleBar(this);
            titleBar.Title = title;
            toolBar = FormParts.AddToolBar(this);
            toolBar.TitleButtons = TitleButtons.None;
            grid = FormParts.AddList(this, GVStyle.List);
            this.itemCount = items.Length;
            this.selectedIndex = selectedIndex;
            List<string> texts = new List<string>(items);
            if (custom)
                texts.Add(FormParts.Text("LANTAFEN_Custom"));
            List<object> indexes = new List<object>();
            for (int i = 0; i < texts.Count; i++)
                indexes.Add(i);
            grid.Initialize(texts, indexes, selectedIndex);
            grid.OnSingleSelectedChanged += grid_OnSingleSelectedChanged;
            CustomValue = string.Empty;
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
        }

        public ItemRaidoType ItemType { get; set; }

        public bool IsCustom { get; private set; }

        public string CustomValue { get; private set; }

        private void grid_OnSingleSelectedChanged(ucGridView sender, GVItem selItem, GVItem prevItem)
        {
            int index = (int)selItem.BindingContext;
            if (index < itemCount)
            {
                selectedIndex = index;
                IsCustom = false;
                DialogResult = DialogResult.OK;
            }
            else if (EditCustom())
            {
                IsCustom = true;
                DialogResult = DialogResult.OK;
            }
        }

        private bool EditCustom()
        {
            if (ItemType == ItemRaidoType.Float)
            {
                using (NumericBox box = new NumericBox())
                {
                    box.Title = titleBar.Title;
                    if (box.ShowDialog() != DialogResult.OK)
                        return false;
                    CustomValue = box.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                }
            }
            using (KeypadBox box = new KeypadBox())
            {
                box.Title = titleBar.Title;
                if (box.ShowDialog() != DialogResult.OK)
                    return false;
                CustomValue = box.PadText;
                return true;
            }
        }
    }
}
