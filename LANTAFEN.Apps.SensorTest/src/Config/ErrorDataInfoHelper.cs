/*
 * Keeps one shared, lazily built list of DITErrorDataInfo records read from ErrorData.json in the
 * application's SensorTest profile folder, and answers count and page queries over it filtered by
 * sensor category and mark. The first read of Entity creates the folder, writes the built-in
 * fixedErrors list to the file if the file is missing, then loads the file. The list is read only
 * once, so later edits to the file are not seen by the running instance.
 */
using System;
using Newtonsoft.Json;
using System.IO;
using System.Collections.Generic;
using LANTAFEN.Apps.SensorTest.Enum;
using SelreFen.OS;
using System.Text;
using System.Linq;

namespace LANTAFEN.Apps.SensorTest.Config
{
    public class ErrorDataInfoHelper
    {
        /// <summary>
        /// Replaced as a whole by LoadAllDITErrorInfo; every query below filters this list in its
        /// stored order.
        /// </summary>
        private List<DITErrorDataInfo> errorDataInfo = new List<DITErrorDataInfo>();

        #region stuff related single instance
        private static ErrorDataInfoHelper _entity;
        public static ErrorDataInfoHelper Entity
        {
            get
            {
                // The folder and file are prepared before loading, so a first run writes the
                // defaults and then reads them back from disk.
                if (_entity == null)
                {
                    if (!Directory.Exists(DataFileDic))
                    {
                        Directory.CreateDirectory(DataFileDic);
                    }
                    if (!File.Exists(DataFilePath))
                    {
                        CreateDefaultInfoFile();
                    }
                    _entity = new ErrorDataInfoHelper();
                    _entity.LoadAllDITErrorInfo();
                }
                return _entity;
            }
        }
        #endregion

        private static string DataFileDic = string.Format("{0}\\Applications\\Profiles\\SensorTest\\", Utility.StartupPath);
        private static string DataFilePath = string.Format("{0}\\ErrorData.json", DataFileDic);

        /// <summary>
        /// Write failures are swallowed; the load then finds no usable file and falls back to the
        /// in-memory defaults.
        /// </summary>
        private static void CreateDefaultInfoFile()
        {
            try
            {
                var fs = File.Create(DataFilePath);
                // Disposing the writer also closes the FileStream returned by File.Create.
                using (var sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    string jsonString = JsonConvert.SerializeObject(DITErrorDataInfo.fixedErrors, Formatting.Indented);
                    sw.Write(jsonString);
                    sw.Flush();
                }
            }
            catch
            {
            }
        }

        private void LoadAllDITErrorInfo()
        {
            if (File.Exists(DataFilePath))
            {
                try
                {
                    using (var sr = new StreamReader(DataFilePath))
                    {
                        string jsonString = sr.ReadToEnd();
                        // A file holding only "null" makes ToList throw, which the catch handles
                        // like an unreadable file.
                        DITErrorDataInfo[] configs = JsonConvert.DeserializeObject<DITErrorDataInfo[]>(jsonString);
                        errorDataInfo = configs.ToList<DITErrorDataInfo>();
                        return;
                    }
                }
                catch
                {
                }
            }

            // Serializing and then deserializing fixedErrors yields new objects, so the working
            // list shares no instances with the built-in defaults.
            string defaultJsonString = JsonConvert.SerializeObject(DITErrorDataInfo.fixedErrors);
            DITErrorDataInfo[] defaultConfig = JsonConvert.DeserializeObject<DITErrorDataInfo[]>(defaultJsonString);
            errorDataInfo = defaultConfig.ToList<DITErrorDataInfo>();
        }

        public int GetCategoryCount(TestSensorType type)
        {
            return errorDataInfo.FindAll((x) => { return x.Category == type; }).Count;
        }

        public int GetCountByMark(TestSensorType type, string mark)
        {
            // The mark test is a substring match, so "K" also counts any mark that contains K; a
            // null mark throws.
            return errorDataInfo.FindAll((x) => { return x.Category == type && x.Mark.Contains(mark); }).Count;
        }

        public List<DITErrorDataInfo> LoadCategoryPage(TestSensorType type, int index, int count)
        {
            var infoList = errorDataInfo.FindAll((x) => { return x.Category == type; });
            var sublist = new List<DITErrorDataInfo>();
            // Yields at most count items starting at index; an index at or past the end gives an
            // empty list, and index must not be negative. E.g. 7 matches, index 5, count 5: items
            // 5 and 6.
            for (int i = index; i < Math.Min(infoList.Count, index + count); i++)
            {
                sublist.Add(infoList[i]);
            }
            return sublist;
        }

        public List<DITErrorDataInfo> LoadPageByMark(TestSensorType type, string mark, int index, int count)
        {
            var infoList = errorDataInfo.FindAll((x) => { return x.Category == type && x.Mark.Contains(mark); });
            var sublist = new List<DITErrorDataInfo>();
            for (int i = index; i < Math.Min(infoList.Count, index + count); i++)
            {
                sublist.Add(infoList[i]);
            }
            return sublist;
        }
    }
}
