namespace LANTAFEN.UI.Base.Sensors
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.UI.Components;
    using LANTAFEN.Windows.Forms;
    using SelreFen.SensorLib;
    using SelreFen.SensorLib.DataAccess;

    /// <summary>
    /// The user's sensors of the library of the checked kinds; the ticked ones can be deleted.
    /// </summary>
    public class SensorMgrForm : ucForm
    {
        private readonly SensorsCheck check;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucToolButton btnDelete = new ucToolButton();
        private ucGridView grid;
        private GVItem[] ticked = new GVItem[0];

        public SensorMgrForm(SensorsCheck check)
        {
            this.check = check;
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
            LoadSensors();
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        private void LoadSensors()
        {
            List<TemperatureSensorInfo> sensors = TableUUTSensor.GetSensorInfo(SensorsCheckTypes.Of(check), false);
            grid.Initialize(sensors.ConvertAll(x => string.Format("{0}    {1}", x.Name, x.SN)), sensors.ConvertAll(x => (object)x), -1);
            ticked = new GVItem[0];
        }

        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            if (ticked.Length == 0 || IMessageBox.Show(StringsManager.GetString("LANTAFEN_Setup_MsgAskDataDelete"), Title,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            foreach (GVItem item in ticked)
                TableUUTSensor.DeleteSensor(((TemperatureSensorInfo)item.BindingContext).Id);
            LoadSensors();
        }
    }
}
