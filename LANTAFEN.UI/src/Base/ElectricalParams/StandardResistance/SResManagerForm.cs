namespace LANTAFEN.UI.Base.ElectricalParams.StandardResistance
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.StandardResistanceLib;
    using LANTAFEN.UI.Components;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// The standard resistors of the library; the ticked ones can be deleted.
    /// </summary>
    public class SResManagerForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucToolButton btnDelete = new ucToolButton();
        private ucGridView grid;
        private GVItem[] ticked = new GVItem[0];

        public SResManagerForm()
        {
            titleBar = FormParts.AddTitleBar(this);
            toolBar = FormParts.AddToolBar(this);
            toolBar.TitleButtons = TitleButtons.None;
            btnDelete.Location = new Point(10, 110);
            btnDelete.Size = new Size(100, 100);
            btnDelete.Image = ImagesManager.File_Delete;
            btnDelete.TransParent = true;
            btnDelete.Tapped += btnDelete_Tapped;
            btnDelete.Parent = toolBar;
            grid = FormParts.AddList(this, GVStyle.CheckBox);
            grid.OnMultiSelectedChanged += delegate(ucGridView sender, GVItem[] items) { ticked = items; };
            LoadResistors();
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        private void LoadResistors()
        {
            List<StandardResInfo> resistors = TableStandardResistance.GetStandardResInfos();
            grid.Initialize(resistors.ConvertAll(x => string.Format("{0}    {1}    {2} Ω", x.Name, x.SN, x.ResistanceValue)),
                resistors.ConvertAll(x => (object)x), -1);
            ticked = new GVItem[0];
        }

        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            if (ticked.Length == 0 || IMessageBox.Show(StringsManager.GetString("LANTAFEN_Setup_MsgAskDataDelete"), Title,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            foreach (GVItem item in ticked)
                TableStandardResistance.DeleteSResInfo(((StandardResInfo)item.BindingContext).Id);
            LoadResistors();
        }
    }
}
