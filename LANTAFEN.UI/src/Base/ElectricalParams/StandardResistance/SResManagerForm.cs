namespace LANTAFEN.UI.Base.ElectricalParams.StandardResistance
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.StandardResistanceLib;
    using LANTAFEN.UI.Components;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// The standard resistors of the library, narrowed by a search text (name, SN or note); the
    /// ticked ones can be deleted, a tapped one is edited in the form that adds one.
    /// </summary>
    public class SResManagerForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucGridView grid;
        private GVItem[] ticked = new GVItem[0];
        private string search = string.Empty;

        public SResManagerForm()
        {
            titleBar = FormParts.AddTitleBar(this);
            toolBar = FormParts.AddToolBar(this);
            toolBar.TitleButtons = TitleButtons.None;
            FormParts.AddToolButton(toolBar, 110, ImagesManager.File_Delete, btnDelete_Tapped);
            FormParts.AddToolButton(toolBar, 210, ImagesManager.Search, btnSearch_Tapped);
            grid = FormParts.AddList(this, GVStyle.CheckBox);
            grid.OnMultiSelectedChanged += delegate(ucGridView sender, GVItem[] items) { ticked = items; };
            grid.OnItemTapped += grid_OnItemTapped;
            LoadResistors();
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        private void LoadResistors()
        {
            List<StandardResInfo> resistors = TableStandardResistance.GetStandardResInfos(new SResSearchCondition { SearchString = search });
            grid.Initialize(resistors.ConvertAll(x => string.Format("{0}    {1}    {2} Ω", x.Name, x.SN, x.ResistanceValue)),
                resistors.ConvertAll(x => (object)x), -1);
            ticked = new GVItem[0];
        }

        private void grid_OnItemTapped(GVItem item)
        {
            using (SResInfoForm form = new SResInfoForm((StandardResInfo)item.BindingContext))
            {
                if (form.ShowDialog() == DialogResult.OK)
                    LoadResistors();
            }
        }

        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            if (FormParts.DeleteTicked(ticked, Title, x => TableStandardResistance.DeleteSResInfo(((StandardResInfo)x).Id)))
                LoadResistors();
        }

        private void btnSearch_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox box = new KeypadBox())
            {
                box.Title = StringsManager.GetString("LANTAFEN_Search");
                box.PadText = search;
                if (box.ShowDialog() != DialogResult.OK)
                    return;
                search = box.PadText;
                LoadResistors();
            }
        }
    }
}
