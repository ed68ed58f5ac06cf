namespace LANTAFEN.UI.TempControllers
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.TempControllers;
    using LANTAFEN.TempControllers.DataAccess;
    using LANTAFEN.UI.Components;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// The stored heat sources; tapping one connects it (if it is not yet) and closes the form
    /// with OK, SelectedController being its controller. The add button stores a new one.
    /// </summary>
    public class ControllerListForm : ucForm
    {
        private readonly bool onlineSelectable;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucGridView grid;

        /// <summary>
        /// onlineSelectable: a source already connected may be picked too.
        /// </summary>
        public ControllerListForm(bool onlineSelectable)
        {
            this.onlineSelectable = onlineSelectable;
            titleBar = FormParts.AddTitleBar(this);
            titleBar.Title = StringsManager.GetString("Temperature_Sources");
            toolBar = FormParts.AddToolBar(this);
            toolBar.TitleButtons = TitleButtons.None;
            FormParts.AddToolButton(toolBar, 110, ImagesManager.File_Add, btnAdd_Tapped);
            grid = FormParts.AddList(this, GVStyle.List);
            grid.OnSingleSelectedChanged += grid_OnSingleSelectedChanged;
            LoadControllers();
        }

        public ITempController SelectedController { get; private set; }

        private void LoadControllers()
        {
            List<ControllerInfo> infos = ControllerInfoManager.Load(0, ControllerTable.GetTotalCount());
            grid.Initialize(infos.ConvertAll(x => string.Format("{0}    {1}    {2}{3}", x.Name, x.SN, x.RangeText,
                TempControlServiceManager.FindConnectedController(x) != null ? "    " + StringsManager.GetString("Temperature_Sources_ConnectedDevices") : string.Empty)),
                infos.ConvertAll(x => (object)x), -1);
        }

        private void grid_OnSingleSelectedChanged(ucGridView sender, GVItem selItem, GVItem prevItem)
        {
            ControllerInfo info = (ControllerInfo)selItem.BindingContext;
            if (!onlineSelectable && TempControlServiceManager.FindConnectedController(info) != null)
                return;
            ITempController controller = ControllerConnector.Connect(info);
            if (controller != null)
            {
                SelectedController = controller;
                DialogResult = DialogResult.OK;
            }
        }

        private void btnAdd_Tapped(object sender, EventArgs e)
        {
            using (ControllerInfoForm form = new ControllerInfoForm(StringsManager.GetString("Temperature_Sources_Add"), null))
            {
                form.ShowDialog();
            }
            LoadControllers();
        }
    }
}
