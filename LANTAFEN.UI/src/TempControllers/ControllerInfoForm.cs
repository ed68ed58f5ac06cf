namespace LANTAFEN.UI.TempControllers
{
    using System;
    using System.IO.Ports;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.TempControllers;
    using LANTAFEN.TempControllers.DataAccess;
    using LANTAFEN.TempControllers.Services;
    using LANTAFEN.UI.Components;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// Stores a heat source (a new one when info is null, else info edited): name, SN, range and
    /// how it is reached (network address and port, or COM port and baud rate). OK connects it
    /// and, once connected, stores it under the form's one Id; the form then closes with OK for a
    /// new source, Retry for an edited one, and ControllerInfo is the stored source with its
    /// reading controller.
    /// </summary>
    public class ControllerInfoForm : ucForm
    {
        private static readonly string[] modes = { "LANTAFEN_Communication_Ethernet", "LANTAFEN_Controller_Connection_Port" };

        private readonly ControllerInfo edited;
        private readonly Guid id;
        private ucTitleBar titleBar;
        private readonly ValueRow name, sn, lrv, urv, ipAddress, tcpPort, comPort, baudRate;
        private ucListItem liMode;
        private bool serial;

        public ControllerInfoForm(string title, ControllerInfo info)
        {
            edited = info;
            id = info != null ? info.Id : Guid.NewGuid();
            titleBar = FormParts.AddTitleBar(this);
            titleBar.Title = title;
            ucToolBar toolBar = FormParts.AddToolBar(this);
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Tapped;

            TCPConnectionSetting tcp = info != null ? info.ConnectionSetting as TCPConnectionSetting : null;
            SerialConnectionSetting com = info != null ? info.ConnectionSetting as SerialConnectionSetting : null;
            serial = com != null;
            name = ValueRow.ForText(this, 0, StringsManager.GetString("LANTAFEN_Sensor_Name"), info != null ? info.Name : string.Empty, 50, false);
            sn = ValueRow.ForText(this, 1, StringsManager.GetString("LANTAFEN_SN"), info != null ? info.SN : string.Empty, 50, true);
            lrv = ValueRow.ForNumber(this, 2, StringsManager.GetString("LANTAFEN_Range_LowerLimit"), info != null ? info.Range.LRV : double.NaN, 2);
            urv = ValueRow.ForNumber(this, 3, StringsManager.GetString("LANTAFEN_Range_UpperLimit"), info != null ? info.Range.URV : double.NaN, 2);
            FormParts.AddRow(this, 4, StringsManager.GetString("LANTAFEN_Controller_Model"),
                ServiceIdentifier.Find(info != null ? info.ServiceURN : AsciiServiceStub.URN).Name, null);
            liMode = FormParts.AddRow(this, 5, StringsManager.GetString("LANTAFEN_Controller_Connection_Type"), null, Mode_Tapped);
            ipAddress = ValueRow.ForText(this, 6, StringsManager.GetString("LANTAFEN_Controller_Connection_IPAddress"), tcp != null ? tcp.IpAddress : string.Empty, 40, false);
            tcpPort = ValueRow.ForNumber(this, 7, StringsManager.GetString("LANTAFEN_Ethernet_Port"), tcp != null ? tcp.Port : double.NaN, 0);
            comPort = ValueRow.ForText(this, 6, StringsManager.GetString("LANTAFEN_Controller_Connection_Port"), com != null ? com.PortName : string.Empty, 40, false);
            baudRate = ValueRow.ForNumber(this, 7, StringsManager.GetString("LANTAFEN_Serialport_Baudrate"), com != null ? com.BaudRate : 9600, 0);
            ShowMode();
        }

        public ControllerInfo ControllerInfo { get; private set; }

        private void ShowMode()
        {
            liMode.TailText = StringsManager.GetString(modes[serial ? 1 : 0]);
            ipAddress.Item.Visible = tcpPort.Item.Visible = !serial;
            comPort.Item.Visible = baudRate.Item.Visible = serial;
        }

        private void Mode_Tapped(object sender, EventArgs e)
        {
            int index = FormParts.Pick(liMode.HeadText, Array.ConvertAll(modes, StringsManager.GetString), serial ? 1 : 0);
            if (index >= 0)
            {
                serial = index == 1;
                ShowMode();
            }
        }

        private ConnectionSetting Connection()
        {
            if (serial)
            {
                if (string.IsNullOrEmpty(comPort.Text) || !(baudRate.Number > 0))
                    return null;
                return new SerialConnectionSetting { PortName = comPort.Text, BaudRate = (int)baudRate.Number, DataBits = 8, Parity = Parity.None, StopBits = StopBits.One };
            }
            if (string.IsNullOrEmpty(ipAddress.Text) || !(tcpPort.Number > 0))
                return null;
            return new TCPConnectionSetting { IpAddress = ipAddress.Text, Port = (int)tcpPort.Number };
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            ConnectionSetting connection = Connection();
            if (string.IsNullOrEmpty(name.Text) || double.IsNaN(lrv.Number) || double.IsNaN(urv.Number) || connection == null)
            {
                IMessageBox.Show(StringsManager.GetString("LANTAFEN_Calibration_NotNumber"), titleBar.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DIControllerInfo data = new DIControllerInfo
            {
                Id = id,
                Name = name.Text,
                SN = sn.Text,
                ServiceURN = edited != null ? edited.ServiceURN : AsciiServiceStub.URN,
                LRV = lrv.Number,
                URV = urv.Number,
                ConnectionSetting = connection
            };
            if (edited != null)
            {
                ITempController old = TempControlServiceManager.FindConnectedController(edited);
                if (old != null)
                    TempControlServiceManager.StopService(old.Service);
            }
            ControllerInfo = new ControllerInfo(data);
            if (ControllerConnector.Connect(ControllerInfo) != null)
            {
                ControllerTable.SaveBinaryData(data);
                DialogResult = edited != null ? DialogResult.Retry : DialogResult.OK;
            }
        }
    }
}
