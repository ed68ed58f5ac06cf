namespace LANTAFEN.UI.Base.Sensors
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.UI.Components;
    using LANTAFEN.Windows.Forms;
    using SelreFen.SensorLib;
    using SelreFen.SensorLib.DataAccess;
    using SelreFen.SensorLib.Sensors;

    /// <summary>
    /// The user's sensors of the library of the checked kinds, narrowed by a search text (name,
    /// SN or note); the ticked ones can be deleted, a tapped one is edited in the form that adds
    /// its kind.
    /// </summary>
    public class SensorMgrForm : ucForm
    {
        private readonly SensorsCheck check;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucGridView grid;
        private GVItem[] ticked = new GVItem[0];
        private string search = string.Empty;

        public SensorMgrForm(SensorsCheck check)
        {
            this.check = check;
            titleBar = FormParts.AddTitleBar(this);
            toolBar = FormParts.AddToolBar(this);
            toolBar.TitleButtons = TitleButtons.None;
            FormParts.AddToolButton(toolBar, 110, ImagesManager.File_Delete, btnDelete_Tapped);
            FormParts.AddToolButton(toolBar, 210, ImagesManager.Search, btnSearch_Tapped);
            grid = FormParts.AddList(this, GVStyle.CheckBox);
            grid.OnMultiSelectedChanged += delegate(ucGridView sender, GVItem[] items) { ticked = items; };
            grid.OnItemTapped += grid_OnItemTapped;
            LoadSensors();
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        private void LoadSensors()
        {
            SearchCondition condition = new SearchCondition();
            condition.Types = SensorsCheckTypes.Of(check);
            condition.IsReadOnlyEnable = true;
            condition.SensorString = search;
            List<TemperatureSensorInfo> sensors = TableUUTSensor.GetSensorInfo(condition);
            grid.Initialize(sensors.ConvertAll(x => string.Format("{0}    {1}", x.Name, x.SN)), sensors.ConvertAll(x => (object)x), -1);
            ticked = new GVItem[0];
        }

        private void grid_OnItemTapped(GVItem item)
        {
            TemperatureSensorInfo sensor = TableUUTSensor.GetSensor(((TemperatureSensorInfo)item.BindingContext).Id);
            Form form = sensor is RTDCVDSensor ? new SensorsCVDInfoForm((RTDCVDSensor)sensor)
                : sensor is RTDSensor ? new SensorsRTDInfoForm((RTDSensor)sensor)
                : sensor is SPRTSensor ? new SensorsSPRTInfoForm((SPRTSensor)sensor)
                : sensor is NTCSensor ? new SensorsNTCInfoForm((NTCSensor)sensor)
                : sensor is TCSStandardSensor ? new SensorsStandardTCInfoForm((TCSStandardSensor)sensor)
                : (Form)null;
            if (form == null)
                return;
            using (form)
            {
                if (form.ShowDialog() == DialogResult.OK)
                    LoadSensors();
            }
        }

        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            if (FormParts.DeleteTicked(ticked, Title, x => TableUUTSensor.DeleteSensor(((TemperatureSensorInfo)x).Id)))
                LoadSensors();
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
                LoadSensors();
            }
        }
    }
}
