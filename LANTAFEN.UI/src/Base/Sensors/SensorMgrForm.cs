namespace LANTAFEN.UI.Base.Sensors
{
    using System;
    using System.Collections.Generic;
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
        private ucGridView grid;
        private GVItem[] ticked = new GVItem[0];

        public SensorMgrForm(SensorsCheck check)
        {
            this.check = check;
            titleBar = FormParts.AddTitleBar(this);
            toolBar = FormParts.AddToolBar(this);
            toolBar.TitleButtons = TitleButtons.None;
            FormParts.AddToolButton(toolBar, 110, ImagesManager.File_Delete, btnDelete_Tapped);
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
            if (FormParts.DeleteTicked(ticked, Title, x => TableUUTSensor.DeleteSensor(((TemperatureSensorInfo)x).Id)))
                LoadSensors();
        }
    }
}
