using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LANTAFEN.Apps.SensorTest;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.UI;
using LANTAFEN.Apps.SensorTest.UI.Settings;
using LANTAFEN.Core.Settings;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.StandardResistanceLib;
using LANTAFEN.Tests.SensorTest;
using LANTAFEN.Tests.Windows;
using LANTAFEN.UI.Base.ElectricalParams.StandardResistance;
using LANTAFEN.UI.Base.Sensors;
using LANTAFEN.UI.Components;
using LANTAFEN.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Sensors;
using Xunit;

namespace LANTAFEN.Tests.Tables
{
    /// <summary>
    /// The tables the task wizard picks from, used through its screens with the pointer of the X
    /// display: tolerance segments and industrial classes, and the sensor and standard-resistor
    /// libraries.
    /// </summary>
    [Collection("WinForms")]
    public class TablesTests : IDisposable
    {
        private static readonly Point Ok = new Point(1220, 745);
        private static readonly Point Cancel = new Point(1220, 55);
        // DissectFunctionSelectForm: the tool bar's Edit and Add, the first item of the grid.
        private static readonly Point Edit = new Point(1220, 160);
        private static readonly Point Add = new Point(1220, 260);
        private static readonly Point FirstItem = new Point(530, 178);

        private readonly string folder = Path.Combine(Path.GetTempPath(), "tables-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        /// <summary>
        /// The row at index of a settings list (FormParts.AddRow).
        /// </summary>
        private static Point Row(int index)
        {
            return new Point(5 + index / 8 * 578 + 286, 80 + index % 8 * 85 + 40);
        }

        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control inner in All(child)) yield return inner;
            }
        }

        /// <summary>
        /// Shows form modally; the user acts once on each dialog that comes on top (again when it
        /// is on top again). A run that hangs ends with Abort.
        /// </summary>
        private static DialogResult Drive(Form form, Action<Form> user)
        {
            HashSet<Form> acting = new HashSet<Form>();
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            using (Timer timer = new Timer { Interval = 300 })
            {
                timer.Tick += delegate
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible);
                    if (top == null) return;
                    if (watch.Elapsed.TotalSeconds > 30) top.DialogResult = DialogResult.Abort;
                    if (!acting.Add(top)) return;
                    // Acts after the tick: a tick may not wait for the dialogs its taps open.
                    top.BeginInvoke(new MethodInvoker(delegate
                    {
                        // A tap soon after the one that opened the dialog may read as a double click.
                        Touch.Pump(SystemInformation.DoubleClickTime);
                        user(top);
                        Touch.Pump(SystemInformation.DoubleClickTime);
                        acting.Remove(top);
                    }));
                };
                timer.Start();
                return form.ShowDialog();
            }
        }

        private static void Tap(Form form, Point point)
        {
            Touch.Tap(form, point);
            Touch.Pump(SystemInformation.DoubleClickTime);
        }

        /// <summary>
        /// The texts a grid of the form draws.
        /// </summary>
        private static List<string> Drawn(Form form)
        {
            ucGridView grid = All(form).OfType<ucGridView>().First();
            List<string> drawn = new List<string>();
            ucGridView.OnDrawGridHandler look = (g, item, active, color) => { if (!drawn.Contains(item.Text)) drawn.Add(item.Text); };
            grid.OnDrawGrid += look;
            grid.Refresh();
            grid.OnDrawGrid -= look;
            return drawn;
        }

        private static TestChannelInfo Channel(ushort index, string sn)
        {
            TestChannelInfo channel = new TestChannelInfo(index);
            channel.EConfig = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.RTD);
            channel.SensorName = "Pt100(385)";
            channel.SensorSN = sn;
            return channel;
        }

        /// <summary>
        /// SetpointEditForm's tolerance: an industrial class picked from the table, then a segment
        /// edited on the Formula tab; the task saved and loaded again judges readings by them.
        /// </summary>
        [Fact]
        public void ToleranceClassAndEditedSegment_AreSavedWithTheTaskAndJudgeReadings()
        {
            TestConfig config = TestConfig.CreateTestConfig(TestSensorType.RTD);
            config.TestChannelInfoConfig.AddRefChannels(Channel(1, "ref1"));
            config.TestChannelInfoConfig.SetTestChannelInfo(Channel(101, "dut1"));
            config.ConfigName = "tolerance";
            config.Creator = "ann";
            List<string> afterClass = null;
            int opened = 0;
            // The form shows and takes values in the system's unit.
            TemperatureUnit unit = SystemSettings.SystemTemperatureUnit;
            SystemSettings.SystemTemperatureUnit = TemperatureUnit.C;

            try
            {
                Drive(new SetpointEditForm(config), top =>
                {
                    if (top is SetpointEditForm)
                    {
                        if (opened == 1) afterClass = config.SetpointsInfo.ErrorInfo.SegmentErrorStrs.ToList();
                        if (opened++ < 2) Tap(top, new Point(580, 300));     // the tolerance button
                        else top.DialogResult = DialogResult.Cancel;
                    }
                    else if (top is ToleranceSettingForm)
                    {
                        if (opened == 1)
                        {
                            Tap(top, new Point(780, 27));                    // Industrial class
                            Tap(top, new Point(500, 210));                   // PRT class B
                        }
                        else
                        {
                            Tap(top, new Point(618, 100));                   // the fixed part of segment 1
                            Tap(top, Ok);
                        }
                    }
                    else if (top is RadioListForm)
                        Tap(top, new Point(576, 360));                       // 0.5
                });
            }
            finally
            {
                SystemSettings.SystemTemperatureUnit = unit;
            }

            Assert.Equal(new[] { "± (0.3+0.005*|t|) °C" }, afterClass);
            TestConfig.Save(config);
            TestConfig loaded = TestConfig.Load(Path.Combine(SensorTestAppTests.TaskFolder, config.ConfigFileName + ".json"));
            TestErrorDataInfo error = loaded.SetpointsInfo.ErrorInfo;
            Assert.Equal(new[] { -196.0, 600 }, error.SegmentPoints);
            Assert.Equal(new[] { "± (0.5+0.005*|t|) °C" }, error.SegmentErrorStrs);
            // At 100 °C the limit is 0.5 + 0.005 * 100 = 1.0.
            Assert.True(error.CheckPassed(100, -0.95));
            Assert.False(error.CheckPassed(100, 1.05));
        }

        /// <summary>
        /// SetpointInfoForm in deg F: a point's temperature entered as 212 deg F is kept as 100
        /// deg C.
        /// </summary>
        [Fact]
        public void SetpointEnteredInFahrenheit_IsKeptInCelsius()
        {
            SetpointsList setpoints = new SetpointsList();
            SetpointInfo point = new SetpointInfo(50, 0);
            setpoints.SetpointsInfo.Add(point);
            bool entered = false;
            TemperatureUnit unit = SystemSettings.SystemTemperatureUnit;
            SystemSettings.SystemTemperatureUnit = TemperatureUnit.F;

            try
            {
                Drive(new SetpointInfoForm(setpoints, point, setpoints.RangeLow, setpoints.RangeHigh), top =>
                {
                    if (top is SetpointInfoForm)
                    {
                        if (entered) top.DialogResult = DialogResult.Cancel;
                        else Tap(top, new Point(750, 115));                  // the point's temperature
                    }
                    else if (top is NumericBox)
                    {
                        entered = true;
                        ((NumericBox)top).Value = 212;
                        top.DialogResult = DialogResult.OK;
                    }
                });
            }
            finally
            {
                SystemSettings.SystemTemperatureUnit = unit;
            }

            Assert.True(entered);
            Assert.Equal(100, point.Setpoint, 6);
        }

        /// <summary>
        /// DUTChannelConfigForm of a voltage transmitter: the first wiring offered, three-wire,
        /// is the one the channel gets.
        /// </summary>
        [Fact]
        public void VoltageTransmitterWiring_FirstChoice_IsThreeWire()
        {
            TestChannelInfo channel = new TestChannelInfo(101);
            channel.EConfig = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.VoltageTransmitter);
            channel.EConfig.Wire = Wires.FourWire;
            bool picked = false;
            DUTChannelConfigForm form = new DUTChannelConfigForm(channel, ArrangeType.DUT, TestSensorType.Transmitter, new List<SelectedSensorType>());

            Drive(form, top =>
            {
                if (top is DUTChannelConfigForm)
                {
                    if (picked) top.DialogResult = DialogResult.Cancel;
                    else Tap(top, new Point(580, 260));                      // Wire
                }
                else if (top is RadioListForm)
                {
                    picked = true;
                    Tap(top, new Point(500, 120));                           // the first row
                }
            });

            Assert.True(picked);
            Assert.Equal(Wires.Three, form.ChannelInfo.EConfig.Wire);
        }

        /// <summary>
        /// DissectFunctionSelectForm's Add: a resistance thermometer with its own CVD
        /// coefficients goes to the sensor library; its R0 edited in the library (Edit, a tap on
        /// it), it is listed and picked into the channel.
        /// </summary>
        [Fact]
        public void NewCvdSensor_IsStoredWithItsCoefficientsEditedAndPicked()
        {
            TableUUTSensor.InitializeTableUUTSensor(Path.Combine(folder, "Sensors.db"));
            List<string> listed = null;
            bool editing = false;
            DissectFunctionSelectForm select = new DissectFunctionSelectForm(new List<SelectedSensorType> { SelectedSensorType.CVD, SelectedSensorType.CustomRTD });

            DialogResult result = Drive(select, top =>
            {
                if (top is DissectFunctionSelectForm)
                {
                    if (listed != null) Tap(top, FirstItem);
                    else
                    {
                        Tap(top, Add);
                        Tap(top, Edit);
                        listed = Drawn(top);
                    }
                }
                else if (top is SensorMgrForm)
                {
                    editing = true;
                    Tap(top, new Point(575, 120));                       // the sensor's name
                    Tap(top, Cancel);
                }
                else if (top is SensorsCVDInfoForm)
                {
                    if (!editing) Tap(top, Row(0));                      // Name
                    Tap(top, Row(4));                                    // R0
                    if (!editing) Tap(top, Row(5));                      // A
                    Tap(top, Ok);
                }
                else if (top is KeypadBox)
                {
                    ((KeypadBox)top).PadText = "Pt100-B7";
                    top.DialogResult = DialogResult.OK;
                }
                else if (top is NumericBox)
                {
                    NumericBox box = (NumericBox)top;
                    box.Value = box.Title == "A" ? 3.9101E-3 : editing ? 100.052 : 100.021;
                    top.DialogResult = DialogResult.OK;
                }
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Contains("Pt100-B7", listed);
            ElectricalFuncConfig config = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.RTD);
            select.SetFunctionConfigInfo(ref config);
            TemperatureConfig picked = Assert.IsAssignableFrom<TemperatureConfig>(config);
            Assert.Equal(ElectricalFunctionType.CVD, config.ElectricalFuncType);
            Assert.Equal("Pt100-B7", picked.SensorName);
            RTDCVDSensor stored = Assert.IsType<RTDCVDSensor>(TableUUTSensor.GetSensor(new Guid(picked.Id)));
            Assert.Equal(100.052, stored.R0);
            Assert.Equal(3.9101E-3, stored.A);
            Assert.Equal(-5.775E-7, stored.B);
        }

        /// <summary>
        /// The standard resistor of RunningInfoSettingsForm: a new one added through the library
        /// dialog, found by the library's search among the others, its value edited there (a tap
        /// on it), and picked with that value.
        /// </summary>
        [Fact]
        public void NewStandardResistor_IsFoundBySearchEditedAndPickedWithItsValue()
        {
            TableStandardResistance.InitializeTable(Path.Combine(folder, "StandardResistance.db"));
            TableStandardResistance.AddStandardRestance(new StandardResInfo { Id = Guid.NewGuid(), Name = "Rs100", SN = "R-1", Note = "", ResistanceValue = 100, CalibrateDate = DateTime.Today, IndateDays = 365 });
            List<string> found = null;
            bool added = false, editing = false;
            DissectFunctionSelectForm select = new DissectFunctionSelectForm(new List<SelectedSensorType> { SelectedSensorType.StandardResistance });

            DialogResult result = Drive(select, top =>
            {
                if (top is DissectFunctionSelectForm)
                {
                    if (found != null) Tap(top, new Point(770, 178));   // the second item: Rs25
                    else if (added) Tap(top, Edit);
                    else Tap(top, Add);
                }
                else if (top is SResInfoForm)
                {
                    if (!editing) Tap(top, Row(0));                      // Name
                    Tap(top, Row(2));                                    // Resistance
                    added = true;
                    Tap(top, Ok);
                }
                else if (top is SResManagerForm)
                {
                    Tap(top, new Point(1220, 260));                      // Search
                    editing = true;
                    Tap(top, new Point(575, 120));                       // the resistor found
                    found = Drawn(top);
                    Tap(top, Cancel);
                }
                else if (top is KeypadBox)
                {
                    // The new resistor's name, then the search text.
                    ((KeypadBox)top).PadText = added ? "25" : "Rs25";
                    top.DialogResult = DialogResult.OK;
                }
                else if (top is NumericBox)
                {
                    ((NumericBox)top).Value = editing ? 25.00051 : 25.00042;
                    top.DialogResult = DialogResult.OK;
                }
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Single(found);
            Assert.StartsWith("Rs25", found[0]);
            Assert.Contains("25.00051", found[0]);
            ElectricalFuncConfig config = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.StandardResistance);
            select.SetFunctionConfigInfo(ref config);
            StandardResistanceConfig picked = Assert.IsType<StandardResistanceConfig>(config);
            Assert.Equal(25.00051, picked.ResValue);
            Assert.Equal("Rs25", TableStandardResistance.GetStandardResInfo(new Guid(picked.Id)).Name);
        }
    }
}
