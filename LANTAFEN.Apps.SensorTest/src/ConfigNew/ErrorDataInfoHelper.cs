using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LANTAFEN.Apps.SensorTest.Enum;
using SelreFen.OS;

namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
    /// <summary>
    /// Lazily loaded singleton holding every error-limit entry read from the JSON file; all queries
    /// filter this one in-memory list.
    /// </summary>
    public class ErrorDataInfoHelper
    {
        static string DataFileDic = $"{Utility.StartupPath}\\Applications\\Profiles\\SensorTest\\";
        static string DataFilePath = $"{DataFileDic}\\ErrorData.json";
        private List<DITErrorDataInfo> errorDataInfo = new List<DITErrorDataInfo>();
        private static ErrorDataInfoHelper _entity;
        public static ErrorDataInfoHelper Entity
        {
            get
            {
                // Not locked, so two threads reaching this at once could each build and load their
                // own instance.
                if (_entity == null)
                {
                    if (!System.IO.Directory.Exists(DataFileDic))
                    {
                        System.IO.Directory.CreateDirectory(DataFileDic);
                    }
                    // A missing file is seeded with the built-in fixed errors before loading, so
                    // the first run reads back the defaults.
                    if (!System.IO.File.Exists(DataFilePath))
                    {
                        CreateDefaultInfoFile();
                    }
                    _entity = new ErrorDataInfoHelper();
                    _entity.LoadAllDITErrorInfo();
                }
                return _entity;
            }
        }

        /// <summary>
        /// Any failure here is swallowed; loading then falls back to the built-in list, so a failed
        /// write only means nothing is persisted.
        /// </summary>
        static void CreateDefaultInfoFile()
        {
            try
            {
                // The stream from File.Create is owned by the writer below and closed when the
                // writer is disposed.
                var fileStem = System.IO.File.Create(DataFilePath);
                using (var writer = new System.IO.StreamWriter(fileStem, Encoding.UTF8))
                {
                    string js = JsonConvert.SerializeObject(DITErrorDataInfo.fixedErrors, Formatting.Indented);
                    writer.Write(js);
                    writer.Flush();
                }
            }
            catch
            {
            }
            
        }
        /// <summary>
        /// Falls back to the built-in list whenever the file is missing or unreadable, so
        /// errorDataInfo is never left null by a failed parse.
        /// </summary>
        private void LoadAllDITErrorInfo()
        {
            if (System.IO.File.Exists(DataFilePath))
            {
                try
                {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(DataFilePath))
                    {
                        var fileStr = sr.ReadToEnd();
                        var dataInfo = JsonConvert.DeserializeObject<DITErrorDataInfo[]>(fileStr);
                        // A file holding the JSON literal null deserializes to null, which throws
                        // here and also lands in the fallback.
                        errorDataInfo = dataInfo.ToList();
                        return;
                    }
                }
                catch
                {
                }
            }
            // Round-tripping through JSON gives copies, so edits to loaded entries cannot change
            // the shared fixedErrors array.
            var s = JsonConvert.SerializeObject(DITErrorDataInfo.fixedErrors);
            var d = JsonConvert.DeserializeObject<DITErrorDataInfo[]>(s);
            errorDataInfo = d.ToList();
        }
        public int GetCategoryCount(TestSensorType type)
        {
            return errorDataInfo.FindAll(x => x.Category == type).Count;
        }
        /// <summary>
        /// Mark matching is a case-sensitive substring test; an empty mark matches every entry of
        /// the type, and a null Mark throws.
        /// </summary>
        public int GetCountByMark(TestSensorType type, string mark)
        {
            return errorDataInfo.FindAll(x => x.Category == type && x.Mark.Contains(mark)).Count;
        }
        /// <summary>
        /// Returns up to count entries starting at index within the filtered list; an index past
        /// the end gives an empty list, e.g. 25 entries, index 20, count 10 returns 5.
        /// </summary>
        public List<DITErrorDataInfo> LoadCategoryPage(TestSensorType type, int index, int count)
        {
            var rs = errorDataInfo.FindAll(x => x.Category == type);
            var ers = new List<DITErrorDataInfo>();
            for (int i = index; i < Math.Min(rs.Count, index + count); i++)
            {
                ers.Add(rs[i]);
            }
            return ers;
        }
        /// <summary>
        /// Same paging as LoadCategoryPage, applied after the Mark substring filter, so page counts
        /// must come from GetCountByMark.
        /// </summary>
        public List<DITErrorDataInfo> LoadPageByMark(TestSensorType type, string mark, int index, int count)
        {
            var rs = errorDataInfo.FindAll(x => x.Category == type && x.Mark.Contains(mark));
            var ers = new List<DITErrorDataInfo>();
            for (int i = index; i < Math.Min(rs.Count, index + count); i++)
            {
                ers.Add(rs[i]);
            }
            return ers;
        }
    }
}
