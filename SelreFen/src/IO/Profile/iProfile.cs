using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SelreFen.IO.Profile
{
    /// <summary>
    /// A profile file of "[Section]" lines followed by "Key=Value" lines. Sections and keys are
    /// found without regard to case; lines starting with ';' or '#' are comments. Every call reads
    /// the file again, and every change writes it back, so several instances over one file agree.
    /// Where '\' is no path separator (Mono on Linux) it is read as one, so the code's paths
    /// such as "{0}\Profiles\Config\System.config" work there too.
    /// </summary>
    public class iProfile
    {
        private static readonly object fileLock = new object();
        private string _fileName;

        public iProfile(string fileName)
        {
            _fileName = LocalPath(fileName);
        }

        /// <summary>
        /// The value, or "" when the file, section or key is missing.
        /// </summary>
        public string GetValue(string section, string key)
        {
            return GetValue(section, key, string.Empty);
        }

        /// <summary>
        /// The value, or defaultValue when the file, section or key is missing.
        /// </summary>
        public string GetValue(string section, string key, string defaultValue)
        {
            lock (fileLock)
            {
                List<string> lines = ReadLines(_fileName);
                int index = FindKey(lines, section, key);
                return index < 0 ? defaultValue : ValueOf(lines[index]);
            }
        }

        /// <summary>
        /// Writes value.ToString() (null as ""), adding the section and key when missing; the
        /// file and its folder are created when needed.
        /// </summary>
        public void SetValue(string section, string key, object value)
        {
            string text = value == null ? string.Empty : value.ToString();
            lock (fileLock)
            {
                List<string> lines = ReadLines(_fileName);
                int index = FindKey(lines, section, key);
                if (index >= 0)
                {
                    lines[index] = key + "=" + text;
                }
                else
                {
                    int start = FindSection(lines, section);
                    if (start < 0)
                    {
                        lines.Add("[" + section + "]");
                        lines.Add(key + "=" + text);
                    }
                    else
                    {
                        // After the section's last non-empty line.
                        int end = SectionEnd(lines, start);
                        while (end > start + 1 && lines[end - 1].Trim().Length == 0)
                            end--;
                        lines.Insert(end, key + "=" + text);
                    }
                }
                WriteLines(_fileName, lines);
            }
        }

        public void DeleteKey(string section, string key)
        {
            lock (fileLock)
            {
                List<string> lines = ReadLines(_fileName);
                int index = FindKey(lines, section, key);
                if (index >= 0)
                {
                    lines.RemoveAt(index);
                    WriteLines(_fileName, lines);
                }
            }
        }

        /// <summary>
        /// Removes each named section with all its keys.
        /// </summary>
        public void DeleteSections(params string[] sections)
        {
            lock (fileLock)
            {
                List<string> lines = ReadLines(_fileName);
                bool changed = false;
                foreach (string section in sections)
                {
                    int start;
                    while ((start = FindSection(lines, section)) >= 0)
                    {
                        lines.RemoveRange(start, SectionEnd(lines, start) - start);
                        changed = true;
                    }
                }
                if (changed)
                    WriteLines(_fileName, lines);
            }
        }

        /// <summary>
        /// The value of the first "key=value" line in the file, whatever its section; "" when
        /// there is none.
        /// </summary>
        public static string GetValueFrom(string fileName, string key)
        {
            lock (fileLock)
            {
                foreach (string line in ReadLines(LocalPath(fileName)))
                {
                    if (IsKey(line, key))
                        return ValueOf(line);
                }
                return string.Empty;
            }
        }

        private static string LocalPath(string fileName)
        {
            if (fileName == null || Path.DirectorySeparatorChar == '\\')
                return fileName;
            return fileName.Replace('\\', Path.DirectorySeparatorChar);
        }

        private static List<string> ReadLines(string fileName)
        {
            if (!File.Exists(fileName))
                return new List<string>();
            return new List<string>(File.ReadAllLines(fileName, Encoding.UTF8));
        }

        private static void WriteLines(string fileName, List<string> lines)
        {
            string dir = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            File.WriteAllLines(fileName, lines.ToArray(), new UTF8Encoding(false));
        }

        private static string SectionName(string line)
        {
            string t = line.Trim();
            if (t.Length >= 2 && t[0] == '[' && t[t.Length - 1] == ']')
                return t.Substring(1, t.Length - 2).Trim();
            return null;
        }

        private static int FindSection(List<string> lines, string section)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                string name = SectionName(lines[i]);
                if (name != null && string.Equals(name, section, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Index of the next section line after start, or the line count.
        /// </summary>
        private static int SectionEnd(List<string> lines, int start)
        {
            int i = start + 1;
            while (i < lines.Count && SectionName(lines[i]) == null)
                i++;
            return i;
        }

        private static int FindKey(List<string> lines, string section, string key)
        {
            int start = FindSection(lines, section);
            if (start < 0)
                return -1;
            int end = SectionEnd(lines, start);
            for (int i = start + 1; i < end; i++)
            {
                if (IsKey(lines[i], key))
                    return i;
            }
            return -1;
        }

        private static bool IsKey(string line, string key)
        {
            string t = line.TrimStart();
            if (t.Length == 0 || t[0] == ';' || t[0] == '#')
                return false;
            int eq = t.IndexOf('=');
            return eq > 0 && string.Equals(t.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase);
        }

        private static string ValueOf(string line)
        {
            return line.Substring(line.IndexOf('=') + 1).Trim();
        }
    }
}
