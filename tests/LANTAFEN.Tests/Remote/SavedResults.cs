using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using LANTAFEN.Apps.SensorTest;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.UI;
using LANTAFEN.Tests.Run;
using SelreFen.Comm.Core;
using SelreFen.Protocols.SCPI;

namespace LANTAFEN.Tests.Remote
{
    /// <summary>
    /// A comparison run's results saved by the app's own save into a card folder of this test's
    /// own (the app's save and temp folders point there while it lasts), and the app's command
    /// table in ScpiListener.
    /// </summary>
    internal sealed class SavedResults : IDisposable, IClient
    {
        public readonly RunTask Task = new RunTask();
        public readonly string Root = Path.Combine(Path.GetTempPath(), "remote-" + Guid.NewGuid().ToString("N"));
        public readonly string SaveFolder, TempFolder;
        private readonly List<string> replies = new List<string>();
        private static readonly FieldInfo SaveDic = typeof(DataStorageHelper).GetField("DataSaveDic", BindingFlags.Static | BindingFlags.NonPublic);
        private static readonly FieldInfo TempDic = typeof(DataStorageHelper).GetField("DataTempDic", BindingFlags.Static | BindingFlags.NonPublic);
        private readonly object saveBefore = SaveDic.GetValue(null), tempBefore = TempDic.GetValue(null);
        private readonly SCommand[] commands = new SensorTestApp().InitializeApplicationCommands();

        public SavedResults()
        {
            SaveFolder = Path.Combine(Root, "SensorTest") + @"\";
            TempFolder = Path.Combine(Root, "SensorTestTemp") + @"\";
            SetFolders(SaveFolder, TempFolder);
            // First in the table, as in the program (other tests leave definitions of the same headers).
            ScpiListener.Entity.InsertCommands(0, commands);
            ScpiListener.Entity.ClearErrorQueue();
        }

        private static void SetFolders(object save, object temp)
        {
            SaveDic.SetValue(null, save);
            TempDic.SetValue(null, temp);
        }

        /// <summary>
        /// Saves a run of the task "name" (DUT-1 on CH1-01A, DUT-2 on CH1-02A) as the results view
        /// does; returns its result folder's name.
        /// </summary>
        public string Save(string name)
        {
            TestRunningManager manager = ResultTests.Readings(Task, name);
            TestConfig config = manager.TaskInfo.Config;
            config.LastUpdateTime = DateTime.Now;
            List<DUTResults> results = manager.GetTestReaingResults();
            List<int> r0, negative, positive;
            ReferenceCalculatingForm.SeparationCVDSetpoints(config.SetpointsInfo, out r0, out negative, out positive);
            if (!manager.ResultSave(RtdDUTConfig.ComputeCoefficientResults(results, new CVDCoefficientCalculator(), r0, negative, positive), true, false))
                throw new InvalidOperationException("save failed");
            return Path.GetFileName(Directory.GetDirectories(SaveFolder)[0]);
        }

        /// <summary>
        /// What the app answers to a command line, as the remote link would send it back.
        /// </summary>
        public string Send(string line)
        {
            replies.Clear();
            ScpiListener.Entity.ProcessCommand(line, this);
            return string.Join("\n", replies.ToArray());
        }

        void IClient.Send(string text)
        {
            replies.Add(text);
        }

        void IClient.Send(byte[] data)
        {
            replies.Add(Encoding.UTF8.GetString(data));
        }

        public void Dispose()
        {
            Task.Dispose();
            SetFolders(saveBefore, tempBefore);
            foreach (SCommand command in commands)
                ScpiListener.Entity.RemoveCommandAt(0);
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
        }
    }
}
