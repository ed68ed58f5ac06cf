using System;
using System.Collections.Generic;
using System.IO;

namespace App.Updater
{
    /// <summary>
    /// The update log: "time [title] text" lines in Update.log of the folder given to Initial.
    /// Lines written before Initial are kept and written there first.
    /// </summary>
    public static class Log
    {
        private static readonly object locker = new object();
        private static readonly List<string> pending = new List<string>();
        private static string fileName = null;

        public static void Initial(string directory)
        {
            lock (locker)
            {
                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);
                fileName = Path.Combine(directory, "Update.log");
                File.AppendAllText(fileName, string.Concat(pending.ToArray()));
                pending.Clear();
            }
        }

        public static void WriteLine(string title, string text)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, title, text, Environment.NewLine);
            lock (locker)
            {
                if (fileName == null)
                {
                    pending.Add(line);
                    return;
                }
                try
                {
                    File.AppendAllText(fileName, line);
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
