using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LANTAFEN.Apps.SensorTest;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.UI;
using LANTAFEN.Windows.Forms;
using Xunit;

namespace LANTAFEN.Tests.SensorTest
{
    /// <summary>
    /// The sensor-test application as the instrument program opens it.
    /// </summary>
    [Collection("WinForms")]
    public class SensorTestAppTests
    {
        /// <summary>
        /// The folder TestConfig keeps its task files in.
        /// </summary>
        internal static string TaskFolder
        {
            get { return Path.Combine(SelreFen.OS.Utility.StartupPath, "Applications", "Profiles", "SensorTest"); }
        }

        internal static TestConfig SaveTask(string name, string creator, TestSensorType type)
        {
            TestConfig config = TestConfig.CreateTestConfig(type);
            config.ConfigName = name;
            config.Creator = creator;
            TestConfig.Save(config);
            return config;
        }

        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control inner in All(child)) yield return inner;
            }
        }

        [Fact]
        public void Open_ListsTheTaskConfigsOfItsFolderAndReturnsWhenClosed()
        {
            if (Directory.Exists(TaskFolder)) Directory.Delete(TaskFolder, true);
            SaveTask("Bath RTD", "Ann", TestSensorType.RTD);
            SaveTask("Furnace TC", "Bob", TestSensorType.TC);

            List<string> shown = null;
            Timer timer = new Timer { Interval = 300 };
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.OfType<TestTaskManagerForm>().FirstOrDefault();
                if (form == null || !form.Visible) return;
                timer.Stop();
                // What the home grid draws: one tile per task config.
                ucGridView grid = All(form).OfType<ucGridView>().Single();
                List<string> drawn = new List<string>();
                grid.OnDrawGrid += (g, item, active, color) =>
                {
                    TestConfigSimple task = item.BindingContext as TestConfigSimple;
                    if (task != null && !drawn.Contains(task.ConfigName)) drawn.Add(task.ConfigName);
                };
                grid.Refresh();
                shown = drawn;
                form.DialogResult = DialogResult.Cancel;
            };
            timer.Start();

            new SensorTestApp().Open();
            timer.Dispose();

            Assert.NotNull(shown);
            Assert.Equal(new[] { "Bath RTD", "Furnace TC" }, shown.OrderBy(x => x).ToArray());
        }
    }
}
