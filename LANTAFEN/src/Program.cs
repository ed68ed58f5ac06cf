using System;
using System.Globalization;
using System.Windows.Forms;
using LANTAFEN.Apps.SensorTest;
using LANTAFEN.ComputingLib.Transducer;
using LANTAFEN.Core.Settings;
using LANTAFEN.Module.Channels;
using LANTAFEN.Resources.Themes;
using LANTAFEN.TempControllers;
using LANTAFEN.TempControllers.DataAccess;
using LANTAFEN.TempControllers.Services;
using LANTAFEN.UI.Base;
using LANTAFEN.Windows.Forms;
using SelreFen.Comm.Core;
using SelreFen.Formulae.Temperature.NTCS;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.IO.Profile;
using SelreFen.OS;
using SelreFen.Protocols.SCPI;
using SelreFen.SensorLib.DataAccess;
using Stubs.TempControllers;

namespace LANTAFEN
{
    /// <summary>
    /// The instrument program: opens its stores, measurement modules and heat source, registers
    /// the sensor-test application's remote commands on the serial link, and opens the application.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Dark is the one theme there is (SystemSettings.SelectedThemeName).
            ThemeResourceManager.CurrentThemeResource = new DarkTheme();
            TableUUTSensor.InitializeTableUUTSensor(SensorSQLiteHelper.dataFilePath);
            // The RTD and thermistor types offered for a sensor are the predefined ones.
            RTD.InitializeUserRTDList(RTD.SystemRTDs);
            NTC.InitializeUserNTCList(NTC.YSI_44104);
            // The measurement modules are found and started (Electricity.Entity.ModuleStatus).
            FunctionManager.Entity.GetAllModules();
            StartHeatSource(new iProfile(string.Format(@"{0}\Profiles\Config\VirtualBath.config", Utility.StartupPath)));
            StoreTransducers(new iProfile(string.Format(@"{0}\Profiles\Config\Transducers.config", Utility.StartupPath)));

            ucForm main = new ucForm();
            ucStatusBar.Entity.Parent = main;
            SensorTestApp app = new SensorTestApp();
            app.IsSupportHighPrecision = LANTAFENHost.IsSupportHighPrecision;
            ScpiListener.Entity.AddCommands(app.InitializeApplicationCommands());
            SerialClient link = new SerialClient(SerialPortSettings.PortName, SerialPortSettings.Baudrate, SerialPortSettings.Parity, SerialPortSettings.DataBits, SerialPortSettings.StopBits);
            try
            {
                new RemoteClient(link).Start();
            }
            catch (System.IO.IOException)
            {
                // No remote link on this port: the instrument runs without remote control.
            }

            main.Shown += delegate
            {
                app.Open();
                main.Close();
            };
            Application.Run(main);
            // Mono's exit waits for a read pending on the link; ScpiListener's worker never ends.
            link.Close();
            Environment.Exit(0);
        }

        /// <summary>
        /// With the transducer library empty, stores the transducers the setting names, separated
        /// by ';': "name,SN,Current|Voltage,input low,input high,output low,output high" (deg C
        /// onto mA or V).
        /// </summary>
        private static void StoreTransducers(iProfile settings)
        {
            if (TableUUTTransducer.GetSensorHeaders(OutputType.Current, InputType.Temperature).Count
                + TableUUTTransducer.GetSensorHeaders(OutputType.Voltage, InputType.Temperature).Count > 0)
                return;
            foreach (string item in settings.GetValue("Transducers", "List").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = item.Split(',');
                Func<int, double> n = i => double.Parse(f[i], CultureInfo.InvariantCulture);
                TableUUTTransducer.AddTransducer(new TransducerInfo(Guid.NewGuid(), f[0], f[1], (OutputType)Enum.Parse(typeof(OutputType), f[2]),
                    InputType.Temperature, n(3), n(4), n(5), n(6)));
            }
        }

        /// <summary>
        /// Starts the heat-source stand-in on the set port; with an Address set and no heat source
        /// stored yet, stores one reaching it there.
        /// </summary>
        private static void StartHeatSource(iProfile settings)
        {
            VirtualBath bath = new VirtualBath(int.Parse(settings.GetValue("VirtualBath", "Port", "5100")),
                double.Parse(settings.GetValue("VirtualBath", "Rate", "1"), CultureInfo.InvariantCulture));
            bath.Start();
            string address = settings.GetValue("VirtualBath", "Address");
            if (address.Length > 0 && ControllerTable.GetTotalCount() == 0)
            {
                ControllerTable.SaveBinaryData(new DIControllerInfo
                {
                    Id = Guid.NewGuid(),
                    Name = "VirtualBath",
                    SN = bath.SN,
                    ServiceURN = AsciiServiceStub.URN,
                    LRV = -40,
                    URV = 300,
                    ConnectionSetting = new TCPConnectionSetting { IpAddress = address, Port = bath.Port }
                });
            }
        }
    }
}
