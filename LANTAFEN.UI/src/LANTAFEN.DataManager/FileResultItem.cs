namespace LANTAFEN.DataManager
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// A saved result as the remote commands list it (serialized to JSON): a result folder
    /// "type_n_name_n_creator_n_time" or a result file "n_SN_n_operator_n_time_channel.pb", where
    /// each n is the length of the text after it and time is yyyy-MM-dd-HH-mm-ss.
    /// </summary>
    public class FileResultItem
    {
        private const string TimeFormat = "yyyy-MM-dd-HH-mm-ss";

        /// <summary>
        /// The folder's or file's name.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Folder: the test type it starts with.
        /// </summary>
        public string TestType { get; set; }

        /// <summary>
        /// Folder: the test name; file: the sensor's SN.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Folder: who created the test; file: its operator.
        /// </summary>
        public string Creator { get; set; }

        public DateTime Time { get; set; }

        /// <summary>
        /// File: the channel it holds.
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// Fills item from a result folder's path or name; false when the name is not one.
        /// </summary>
        public static bool GetDirectoryInfo(string path, ref FileResultItem item)
        {
            string name = Path.GetFileName(path.TrimEnd('\\', '/'));
            int first = name.IndexOf('_');
            List<string> parts;
            int end;
            DateTime time;
            if (first <= 0 || !ReadParts(name, first + 1, out parts, out end) || end != name.Length || !ParseTime(parts[2], out time))
                return false;
            item.FileName = name;
            item.TestType = name.Substring(0, first);
            item.Name = parts[0];
            item.Creator = parts[1];
            item.Time = time;
            return true;
        }

        /// <summary>
        /// Fills item from a result file's path or name; false when the name is not one.
        /// </summary>
        public static bool GetFileInfo(string path, ref FileResultItem item)
        {
            string name = Path.GetFileName(path);
            string body = Path.GetFileNameWithoutExtension(name);
            List<string> parts;
            int end;
            DateTime time;
            if (!ReadParts(body, 0, out parts, out end) || end >= body.Length || body[end] != '_' || !ParseTime(parts[2], out time))
                return false;
            item.FileName = name;
            item.Name = parts[0];
            item.Creator = parts[1];
            item.Time = time;
            item.Channel = body.Substring(end + 1);
            return true;
        }

        /// <summary>
        /// Splits a configuration's file name "n_name_n_creator_n_time" (without extension).
        /// </summary>
        public static bool ResolveFileInfo(string fileName, out string name, out string creator, out DateTime time)
        {
            List<string> parts;
            int end;
            name = creator = null;
            time = DateTime.MinValue;
            if (!ReadParts(fileName, 0, out parts, out end) || end != fileName.Length || !ParseTime(parts[2], out time))
                return false;
            name = parts[0];
            creator = parts[1];
            return true;
        }

        /// <summary>
        /// Reads three length-prefixed parts from start; end is where the third part ends.
        /// </summary>
        private static bool ReadParts(string text, int start, out List<string> parts, out int end)
        {
            parts = new List<string>();
            end = start;
            for (int i = 0; i < 3; i++)
            {
                if (i > 0)
                {
                    if (end >= text.Length || text[end] != '_')
                        return false;
                    end++;
                }
                int separator = text.IndexOf('_', end);
                int length;
                if (separator < 0 || !int.TryParse(text.Substring(end, separator - end), NumberStyles.None, CultureInfo.InvariantCulture, out length)
                    || separator + 1 + length > text.Length)
                    return false;
                parts.Add(text.Substring(separator + 1, length));
                end = separator + 1 + length;
            }
            return true;
        }

        private static bool ParseTime(string text, out DateTime time)
        {
            return DateTime.TryParseExact(text, TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
        }
    }
}
