using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LANTAFEN.Apps.SensorTest;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.UI;
using LANTAFEN.Core.Settings;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Tests.SensorTest;
using LANTAFEN.Tests.Windows;
using LANTAFEN.UI.Components;
using Newtonsoft.Json;
using SelreFen.Application.Core;
using Xunit;
using Legacy = LANTAFEN.Apps.SensorTest.Config;

namespace LANTAFEN.Tests.ProgramStart
{
    /// <summary>
    /// The test tasks of the sensor-test application: made and saved as its wizard does, a task
    /// file of the older format, and deleting behind the password.
    /// </summary>
    [Collection("WinForms")]
    public class TaskTests
    {
        private static string EmptyTaskFolder()
        {
            string folder = SensorTestAppTests.TaskFolder;
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static TestChannelInfo Channel(ushort index, string sn)
        {
            TestChannelInfo channel = new TestChannelInfo(index);
            channel.EConfig = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.RTD);
            channel.SensorName = "Pt100(385)";
            channel.SensorSN = sn;
            return channel;
        }

        [Fact]
        public void TaskMadeAsTheWizardDoes_IsListedAndLoadsWithItsChannelsAndSetpoints()
        {
            EmptyTaskFolder();
            TestConfig config = TestConfig.CreateTestConfig(TestSensorType.RTD);
            config.TestChannelInfoConfig.AddRefChannels(Channel(1, "ref001"));
            config.TestChannelInfoConfig.SetTestChannelInfo(Channel(101, "dut1"));
            config.ConfigName = "bath";
            config.Creator = "ann";
            config.TestLastAccessedTime = DateTime.Now;
            TestConfig.Save(config);

            TestConfigSimple listed = TestConfig.GetAllConfig().Single();
            TestConfig loaded = TestConfig.Load(listed.IFileInfo.FullName);

            Assert.Equal(new[] { "bath", "ann" }, new[] { listed.ConfigName, listed.Creator });
            Assert.IsType<RtdDUTConfig>(loaded.TestChannelInfoConfig);
            Assert.Equal("ref001", loaded.TestChannelInfoConfig.RefChannels.Single().SensorSN);
            Assert.Equal("dut1", loaded.TestChannelInfoConfig.TestChannels[101].SensorSN);
            Assert.NotEmpty(loaded.SetpointsInfo.Setpoints);
            Assert.Equal(config.SetpointsInfo.Setpoints, loaded.SetpointsInfo.Setpoints);
            Assert.False(loaded.IsUpdateToNew);
        }

        /// <summary>
        /// The wizard's Back on the setpoints and task-settings pages shows the step before; a
        /// saved task renamed before Back is saved again in place of its file.
        /// </summary>
        [Fact]
        public void Wizard_BackOnSetpointsAndTaskSettings_ShowsTheStepBefore()
        {
            EmptyTaskFolder();
            TestConfig config = TestConfig.CreateTestConfig(TestSensorType.RTD);
            config.ConfigName = "saved";
            config.TestLastAccessedTime = new DateTime(2020, 1, 2, 3, 4, 5);
            config.TestChannelInfoConfig.AddRefChannels(Channel(1, "ref001"));
            config.TestChannelInfoConfig.SetTestChannelInfo(Channel(101, "dut1"));
            TestConfig.Save(config);
            List<string> shown = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            using (Timer timer = new Timer { Interval = 300 })
            {
                timer.Tick += delegate
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible);
                    if (top == null || shown.Count > 12 || !seen.Add(top)) return;
                    string name = top.GetType().Name;
                    shown.Add(name);
                    top.BeginInvoke(new MethodInvoker(delegate
                    {
                        if (top is TestConfigSettingsForm) ((TestConfigSettingsForm)top).TestConfigInfo.ConfigName = "renamed";
                        if (shown.Count(x => x == name) == 1 && (top is SetpointEditForm || top is TestConfigSettingsForm))
                            Touch.Tap(top, new System.Drawing.Point(1220, 630));       // Back
                        else
                            top.DialogResult = DialogResult.OK;
                    }));
                };
                timer.Start();
                Assert.True(config.TestChannelInfoConfig.StartConfigEdit(ref config));
            }

            string arrange = "ChannelsModuleArrangeForm", setpoints = "SetpointEditForm", running = "RunningInfoSettingsForm", task = "TestConfigSettingsForm";
            Assert.Equal(new[] { arrange, arrange, setpoints, arrange, setpoints, running, task, running, task }, shown);
            Assert.Equal("renamed", TestConfig.GetAllConfig().Single().ConfigName);
        }

        [Fact]
        public void TaskFileOfTheOlderFormat_IsListedAndLoadsAsTheNewConfig()
        {
            string folder = EmptyTaskFolder();
            Legacy.TestConfig old = new Legacy.TestConfig(1) { ConfigName = "legacy", Creator = "old", TestLastAccessedTime = new DateTime(2020, 1, 2, 3, 4, 5) };
            old.TestChannelInfo = new Legacy.RtdDUTConfig { ChannelRef1 = Channel(1, "ref009") };
            old.TestChannelInfo.TestChannels[102] = Channel(102, "dut9");
            old.SetpointsInfo.SetpointsInfo.Add(new Legacy.SetpointInfo { Setpoint = 100 });
            old.SetpointsInfo.ErrorInfo = new Legacy.TestErrorDataInfo { Level = "A", SegmentPoints = new[] { -200.0, 850 }, SegmentErrorStrs = new[] { "± (0.15+0.002*|t|) °C" } };
            JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
            File.WriteAllText(Path.Combine(folder, "6_legacy_3_old_19_2020-01-02-03-04-05.json"), JsonConvert.SerializeObject(old, settings), Encoding.UTF8);

            TestConfigSimple listed = TestConfig.GetAllConfig().Single();
            TestConfig loaded = TestConfig.Load(listed.IFileInfo.FullName);

            Assert.Equal(new[] { "legacy", "old" }, new[] { listed.ConfigName, listed.Creator });
            Assert.True(loaded.IsUpdateToNew);
            Assert.Equal("legacy", loaded.ConfigName);
            Assert.IsType<RtdDUTConfig>(loaded.TestChannelInfoConfig);
            Assert.Equal("ref009", loaded.TestChannelInfoConfig.RefChannels.Single().SensorSN);
            Assert.Equal("dut9", loaded.TestChannelInfoConfig.TestChannels[102].SensorSN);
            Assert.Equal(new[] { 100.0 }, loaded.SetpointsInfo.Setpoints);
            Assert.Equal(new[] { "± (0.15+0.002*|t|) °C" }, loaded.SetpointsInfo.ErrorInfo.SegmentErrorStrs);
        }

        /// <summary>
        /// From the task screen: Delete asks for the password; a wrong one deletes nothing, the
        /// right one opens the list, where the tapped task is deleted once confirmed.
        /// </summary>
        [Fact]
        public void Delete_WithAWrongPasswordDeletesNothing_WithTheRightOneTheTickedTask()
        {
            EmptyTaskFolder();
            SensorTestAppTests.SaveTask("first", "ann", TestSensorType.RTD);
            SensorTestAppTests.SaveTask("second", "bob", TestSensorType.TC);
            List<TestConfigSimple> shown = TestConfig.GetAllConfig();
            bool security = SystemSettings.EnableApplicationProfileSecurity;
            string password = SystemSettings.DataPassword;
            SystemSettings.EnableApplicationProfileSecurity = true;
            SystemSettings.DataPassword = AuthorityManager.GetPasswordMD5("right");
            List<string> afterWrongPassword = null;
            Queue<string> passwords = new Queue<string>(new[] { "wrong", "right" });
            int step = 0;
            HashSet<Form> acting = new HashSet<Form>();
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            try
            {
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
                            if (top is TestTaskManagerForm)
                            {
                                if (step == 1) afterWrongPassword = TestConfig.GetAllConfig().ConvertAll(x => x.ConfigName);
                                if (step == 2) top.DialogResult = DialogResult.Cancel;
                                else Touch.Tap(top, new System.Drawing.Point(1220, 180));      // Delete
                            }
                            else if (top is KeypadBox)
                            {
                                ((KeypadBox)top).PadText = passwords.Dequeue();
                                top.DialogResult = DialogResult.OK;
                                step++;
                            }
                            else if (top is IMessageBox)
                                top.DialogResult = step == 2 ? DialogResult.Yes : DialogResult.OK;
                            else if (top is TestTaskDeleteForm)
                            {
                                Touch.Tap(top, new System.Drawing.Point(450, 160));        // the second tile
                                Touch.Pump(SystemInformation.DoubleClickTime);
                                Touch.Tap(top, new System.Drawing.Point(1220, 745));       // OK
                            }
                            acting.Remove(top);
                        }));
                    };
                    timer.Start();
                    new SensorTestApp().Open();
                }
            }
            finally
            {
                SystemSettings.EnableApplicationProfileSecurity = security;
                SystemSettings.DataPassword = password;
            }

            Assert.Equal(shown.ConvertAll(x => x.ConfigName), afterWrongPassword);
            Assert.Equal(new[] { shown[0].ConfigName }, TestConfig.GetAllConfig().ConvertAll(x => x.ConfigName));
        }
    }
}
