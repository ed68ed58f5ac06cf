using System;
using System.Diagnostics;
using System.IO;

namespace SelreFen.OS
{
    /// <summary>
    /// The process list, by program file name (as the WinCE process snapshot gives it).
    /// </summary>
    public static class CEProcess
    {
        public static bool IsRunning(string path)
        {
            foreach (Process process in Process.GetProcesses())
            {
                if (IsProgram(process, path))
                    return true;
            }
            return false;
        }

        public static void Kill(string path)
        {
            foreach (Process process in Process.GetProcesses())
            {
                if (IsProgram(process, path))
                {
                    try
                    {
                        process.Kill();
                    }
                    catch (InvalidOperationException)
                    {
                        // exited meanwhile
                    }
                }
            }
        }

        // Compares the program's file name. Under Mono every managed program runs as "mono
        // x.exe", so the first ".exe" of its command line is the program. The calling process is
        // never matched.
        private static bool IsProgram(Process process, string path)
        {
            if (process.Id == Process.GetCurrentProcess().Id)
                return false;

            string wanted = Path.GetFileName(path.Replace('\\', '/'));
            string program = process.ProcessName + ".exe";
            string cmdline = string.Format("/proc/{0}/cmdline", process.Id);
            try
            {
                if (File.Exists(cmdline))
                {
                    foreach (string arg in File.ReadAllText(cmdline).Split('\0'))
                    {
                        if (arg.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                        {
                            program = Path.GetFileName(arg.Replace('\\', '/'));
                            break;
                        }
                    }
                }
            }
            catch (IOException)
            {
                // exited meanwhile
            }
            catch (UnauthorizedAccessException)
            {
            }
            return string.Equals(program, wanted, StringComparison.OrdinalIgnoreCase);
        }
    }
}
