namespace LANTAFEN.UI.Components
{
    using System;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// Asks how to save a result: its name, operator and note, and whether to save it on the
    /// instrument (SaveLocal) and on the USB disk (SaveUDisk). OK needs a name that
    /// CheckInvalidFileName accepts.
    /// </summary>
    public class TestSaveForm : ucForm
    {
        /// <summary>
        /// Characters a file name on the instrument cannot hold.
        /// </summary>
        private static readonly char[] invalidChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liName;
        private ucListItem liOperator;
        private ucListItem liNote;
        private ucListItem liLocal;
        private ucListItem liUDisk;
        private string dataName;
        private string dataOperator;
        private string dataNote;

        public TestSaveForm(string title, string name, string dataOperator, string note)
        {
            titleBar = FormParts.AddTitleBar(this);
            titleBar.Title = title;
            toolBar = FormParts.AddToolBar(this);
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Tapped;
            this.dataName = name ?? string.Empty;
            this.dataOperator = dataOperator ?? string.Empty;
            this.dataNote = note ?? string.Empty;

            liName = FormParts.AddRow(this, 0, StringsManager.GetString("LANTAFEN_FileName"), dataName,
                delegate { FormParts.EditText(liName, ref this.dataName, 20, false); });
            liOperator = FormParts.AddRow(this, 1, StringsManager.GetString("Operator"), this.dataOperator,
                delegate { FormParts.EditText(liOperator, ref this.dataOperator, 50, true); });
            liNote = FormParts.AddRow(this, 2, StringsManager.GetString("LANTAFEN_Note"), dataNote,
                delegate { FormParts.EditText(liNote, ref this.dataNote, 50, true); });
            liLocal = FormParts.AddRow(this, 3, StringsManager.GetString("LANTAFEN_Sensor_Inside"), null, Toggle);
            liLocal.ItemStyle = ListItemStyle.Check;
            liLocal.Checked = true;
            liUDisk = FormParts.AddRow(this, 4, StringsManager.GetString("LANTAFEN_Sensor_External"), null, Toggle);
            liUDisk.ItemStyle = ListItemStyle.Check;
        }

        public string DataName
        {
            get { return dataName; }
        }

        public string Operator
        {
            get { return dataOperator; }
        }

        public string DataNote
        {
            get { return dataNote; }
        }

        public bool SaveLocal
        {
            get { return liLocal.Checked; }
        }

        public bool SaveUDisk
        {
            get { return liUDisk.Checked; }
        }

        /// <summary>
        /// True when name is not empty and holds no character a file name cannot hold.
        /// </summary>
        public static bool CheckInvalidFileName(string name)
        {
            return !string.IsNullOrEmpty(name) && name.IndexOfAny(invalidChars) < 0;
        }

        private void Toggle(object sender, EventArgs e)
        {
            ucListItem item = (ucListItem)sender;
            item.Checked = !item.Checked;
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            if (!CheckInvalidFileName(dataName) || !CheckInvalidFileName(dataOperator) && dataOperator.Length > 0)
            {
                IMessageBox.Show(StringsManager.GetString("LANTAFEN_Calibration_NotNumber"), titleBar.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
