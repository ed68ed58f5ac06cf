/*
 * Stores sensor-test results on the device and turns them into CSV reports. A single shared
 * instance, reached through Entity, keeps an unfinished TestData as a JSON .temp file per config
 * name so the test can be resumed, and deletes that file afterwards. Finished results become one
 * SEPBDataSaveModel per channel, built here or passed in by the caller. Each model is serialized
 * with protobuf-net into its own .pb file inside a length-prefixed folder under DataSaveDic. CSV
 * text comes from the same models, either written straight to a plain-named folder under
 * U_DISK_NAME or rebuilt from a stored .pb file by GetStr. GetSPRTCsv and GetCsv build the two
 * layouts, and GetValueExportStr formats most of their numeric cells.
 */
using Newtonsoft.Json;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;


using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Core.Settings;

using SelreFen.Application.Core;
using LANTAFEN.Core.Utils;
using LANTAFEN.Resources;
using LANTAFEN.Core.Module;

namespace LANTAFEN.Apps.SensorTest
{
    /// <summary>
    /// 负责文件处理的操作
    /// </summary>
    public class DataStorageHelper
    {
        
        /// <summary>
        /// Not referenced by any code in this class.
        /// </summary>
        private const int PER_READING_OFFSET = 656;
        /// <summary>
        /// Root for the permanent .pb folders. It is internal static and not readonly, so other
        /// code in the assembly can reassign it, and every path below reads it at the moment of the
        /// call.
        /// </summary>
        internal static string DataSaveDic = @"\Storage_Card\ApplicationData\SensorTest\";
        /// <summary>
        /// Root for the resume files. WriteTempReadingData, ReadTempReadingData and DeleteTempFile
        /// all build their paths from it, so changing it moves all three together.
        /// </summary>
        internal static string DataTempDic = @"\Storage_Card\ApplicationData\SensorTestTemp\";
        /// <summary>
        /// Root for the human-readable CSV export in WriteToCSVFiles. Only that method writes here.
        /// The .pb files always go under DataSaveDic.
        /// </summary>
        private const string U_DISK_NAME = @"\Hard Disk"; 

        /// <summary>
        /// 本app所用的单例实体
        /// </summary>
        private static DataStorageHelper entity;
        /// <summary>
        /// 获取本app所用的单例实体
        /// </summary>
        public static DataStorageHelper Entity
        {
            // Double-checked lock so concurrent first calls create only one instance. instanceLocker is
            // initialised in the static field initialisers before any call can reach this getter.
            get
            {
                if (entity == null)
                {
                    lock (instanceLocker)
                    {
                        if (entity == null)
                            entity = new DataStorageHelper();
                    }
                }
                return entity;
            }
        }
        private static object instanceLocker = new object();

        /// <summary>
        /// Not read by any code in this class.
        /// </summary>
        private int setpointCount = 1;
        private int readingCount = 1;

        /// <summary>
        /// Private so that Entity is the only way to get an instance.
        /// </summary>
        private DataStorageHelper() { }

        /// <summary>
        /// Saves an unfinished test as JSON under DataTempDic so it can be resumed. It returns
        /// false when the storage card is absent or the write fails. It replaces any previous temp
        /// file for the same configFileName.
        /// </summary>
        public bool WriteTempReadingData(string configFileName, TestData testData)
        {
            // The path is DataTempDic, a separator and then configFileName with ".temp" added, so
            // configFileName "run1" gives a file run1.temp in that folder. ReadTempReadingData and
            // DeleteTempFile use the same format, and all three must stay identical or a saved
            // test can no longer be found.
            string filePath = string.Format("{0}\\{1}.temp", DataTempDic, configFileName);
            // The storage card root must exist, otherwise nothing is written and false is
            // returned.
            if (System.IO.Directory.Exists(@"\Storage_Card"))
            {
                // The temp folder is created on first use, so the first save on a fresh card still
                // succeeds.
                if (!System.IO.Directory.Exists(DataTempDic))
                {
                    System.IO.Directory.CreateDirectory(DataTempDic);
                }
                // Deleting first is best-effort, because the StreamWriter below overwrites the
                // file anyway (append is false).
                if (System.IO.File.Exists(filePath)) 
                {
                    try
                    {
                        System.IO.File.Delete(filePath);                        
                    }
                    catch { }
                }
                // The StreamWriter constructor runs outside the inner try, so an error opening the
                // file, such as a read-only card, leaves the method as an exception rather than
                // returning false.
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(filePath, false, Encoding.UTF8))
                {
                    // Serialization happens outside the try, so a serialization exception
                    // propagates to the caller instead of returning false.
                    string content = Newtonsoft.Json.JsonConvert.SerializeObject(testData);
                    try
                    {
                        writer.Write(content);
                        writer.Flush();
                        // Returning inside the using block still disposes the writer, so the file
                        // is closed before the caller sees true.
                        return true;
                    }
                    catch { return false; }
                }
            }
            // Reached only when the storage card root is missing. In that case no folder or file
            // has been touched.
            return false;
        }
        /// <summary>
        /// Returns false with readingData null when no temp file exists or the JSON cannot be
        /// parsed. Read errors other than parsing propagate.
        /// </summary>
        public bool ReadTempReadingData(string configFileName, out TestData readingData)
        {
            // The out value is set before any check, so every false return leaves readingData null
            // and the caller never sees a stale object.
            readingData = null;
            string filePath = string.Format("{0}\\{1}.temp", DataTempDic, configFileName);
            // A missing file is the normal "nothing to resume" case and returns false without any
            // exception.
            if (!System.IO.File.Exists(filePath))
            {
                return false;
            }
            // Opening and reading the file are not guarded, so an I/O error here reaches the
            // caller, while a JSON error is turned into false below.
            using (System.IO.StreamReader reader = new System.IO.StreamReader(filePath, Encoding.UTF8))
            {
                string content = reader.ReadToEnd();
                try
                {
                    // The JSON must match the TestData shape that WriteTempReadingData produced
                    // with JsonConvert.SerializeObject.
                    readingData = Newtonsoft.Json.JsonConvert.DeserializeObject<TestData>(content);
                    return true;
                }
                catch { return false; }
            }
        }
        /// <summary>
        /// Removes the resume copy. A failed delete is ignored, so the file may remain.
        /// </summary>
        public void DeleteTempFile(string configFileName) 
        {
            // Uses the same path format as the write and read methods, so it removes exactly the
            // file that WriteTempReadingData created for this configFileName.
            string filePath = string.Format("{0}\\{1}.temp", DataTempDic, configFileName);
            // A missing file is not an error, so calling this twice, or after a run that never
            // saved a temp file, does nothing.
            if (System.IO.File.Exists(filePath)) 
            {
                try
                {
                    System.IO.File.Delete(filePath);                        
                }
                catch { }
            }
        }

        
        /// <summary>
        /// 将每个通道的测试结果写成pb文件
        /// <para>文件夹名：测试类型_测试名长度_测试名_创建人长度_创建人_时间长度_时间</para>
        /// <para>文件名：SN长度_SN_操作人长度_操作人_时间长度_时间_通道号.pb</para>
        /// <para>时间 - 本次测试最后更新的时间</para>
        /// </summary>
        public bool WriteToFile(TestConfig config, List<DUTResults> results, 
            Dictionary<string, CoefficientResult> coefficientResults,
            Dictionary<string, double> selfHeatResult,
            Dictionary<string, CoefficientResult> zeroPowerCoefficientsResults)
        {
            // The timestamp goes into both the folder name and the file names, so every channel
            // file of one save shares the same folder. For example, it is 19 characters long, as
            // in 2024-01-31-08-05-09.
            string lastUpdateTime = config.LastUpdateTime.ToString("yyyy-MM-dd-HH-mm-ss");


            // Each free-text part is prefixed with its length, so a name containing '_' can still
            // be split unambiguously. For example, test name "A_B" becomes "3_A_B".
            List<string> list = new List<string>
            {
                config.TestChannelInfoConfig.TestType.ToString(),
                config.TestName.Length.ToString(),config.TestName,
                config.Creator.Length.ToString(),config.Creator,
                lastUpdateTime.Length.ToString(),lastUpdateTime
            };

            // The parts are joined with '_'. With test name "A_B", creator "op" and the
            // 19-character timestamp this gives TestType_3_A_B_2_op_19_ followed by the time, and
            // the counts let a reader split the name back into its fields.
            string dirName = string.Join(Convert.ToString('_'), list.ToArray());
            // The folder sits directly under DataSaveDic. Two saves of the same config with the
            // same LastUpdateTime therefore reuse one folder and overwrite its channel files.
            string folderPath = string.Format("{0}\\{1}", DataSaveDic, dirName);

            // The caller's config is updated with the folder that was actually used, so later
            // exports can find these files.
            config.TaskDicPath = folderPath;

            // Directory creation is not guarded. A failure here throws before any channel file is
            // written.
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            // Starts as true and becomes false as soon as any channel write fails. A later success
            // never resets it.
            bool em = true;
            foreach (DUTResults item in results)
            {
                // The file name repeats the length-prefix rule of the folder name and then adds
                // the channel index. SN "S1", operator "op" and channel 3 give 2_S1_2_op_19_, then
                // the time, then _3.pb.
                List<string> nums = new List<string>();
                nums.Add(item.TestChannel.SensorSN.Length.ToString());
                nums.Add(item.TestChannel.SensorSN);
                nums.Add(config.Operator.Length.ToString());
                nums.Add(config.Operator);
                nums.Add(lastUpdateTime.Length.ToString());
                nums.Add(lastUpdateTime);
                nums.Add(item.TestChannel.ChannelIndex.ToString());
                // Nothing guards against two channels with the same SN, operator and index. They
                // would map to one file, and the later channel would replace the earlier one.
                string pbName = string.Join(Convert.ToString('_'), nums.ToArray());

                // The .pb extension is added here. WriteToPBFiles instead takes the whole file
                // name from the model.
                string pbPath = string.Format("{0}\\{1}.pb", folderPath, pbName);
                         
                // The old file is deleted because FileMode.CreateNew below throws if the file
                // still exists.
                if (File.Exists(pbPath))
                {
                    // This delete is not wrapped in a try, so a locked file aborts the whole save
                    // with an exception instead of setting the result to false.
                    File.Delete(pbPath);
                }

                // The result dictionaries are keyed by channel Id as a string. A channel with no
                // entry gets null, or NaN for self-heat, which the CSV export treats as absent.
                CoefficientResult coefficientResult = coefficientResults == null || !coefficientResults.ContainsKey(item.TestChannel.Id.ToString()) ? null : coefficientResults[item.TestChannel.Id.ToString()];
                double selfHeatintResult = selfHeatResult == null || !selfHeatResult.ContainsKey(item.TestChannel.Id.ToString()) ? double.NaN : selfHeatResult[item.TestChannel.Id.ToString()];
                CoefficientResult zeroPowerCoefficientsRes = zeroPowerCoefficientsResults == null || !zeroPowerCoefficientsResults.ContainsKey(item.TestChannel.Id.ToString()) ? null : zeroPowerCoefficientsResults[item.TestChannel.Id.ToString()];

                // This constructor receives all three per-channel results. The first GetPBFiles
                // overload uses a shorter constructor that takes only one coefficient result.
                SEPBDataSaveModel model = new SEPBDataSaveModel(config, item, 
                    coefficientResult,
                    selfHeatintResult,
                    zeroPowerCoefficientsRes);
                // The bytes are produced before the file is opened, so a serialization failure
                // leaves no empty .pb file behind.
                byte[] content = GetWriterStrPB(model);

                // Only the write is guarded. Opening the stream or serializing can still throw out
                // of the method. A failed channel sets the result to false, but the loop still
                // continues with the remaining channels.
                using (FileStream fs = new FileStream(pbPath, FileMode.CreateNew, FileAccess.ReadWrite))
                {
                    try
                    {
                        fs.Write(content, 0, content.Length);
                        fs.Flush();
                    }
                    catch (Exception)
                    {
                        em = false;
                    }
                }
            }
            return em;
        }

        /// <summary>
        /// This overload keys coefficients by ChannelIndex, not by Id. Each item is cast with "as
        /// DUTTestResults", so an item of any other DUTResults type is passed as null.
        /// </summary>
        public List<SEPBDataSaveModel> GetPBFiles(TestConfig config, List<DUTResults> results, Dictionary<UInt16, CoefficientResult> coefficients)
        {
            // The result has one model per entry in results, in the same order. Nothing is written
            // to disk.
            List<SEPBDataSaveModel> list = new List<SEPBDataSaveModel>();
            // lastUpdateTime is not used in either GetPBFiles overload.
            string lastUpdateTime = config.LastUpdateTime.ToString("yyyy-MM-dd-HH-mm-ss");

            foreach (DUTResults item in results)
            {
                #region 生成PB数据
                // Coefficients are looked up by the numeric ChannelIndex here, while the other
                // overload and WriteToFile use the channel Id as a string. The two dictionaries
                // are not interchangeable.
                CoefficientResult coefficientResult = coefficients != null && coefficients.ContainsKey(item.TestChannel.ChannelIndex) ? coefficients[item.TestChannel.ChannelIndex] : null;
                // No self-heat or zero-power values are passed, so these models carry whatever
                // defaults that constructor sets.
                SEPBDataSaveModel model = new SEPBDataSaveModel(config, item as DUTTestResults, coefficientResult);
                list.Add(model);
                #endregion
            }
            // Returns an empty list when results is empty. A null results list throws in the
            // foreach.
            return list;
        }
        /// <summary>
        /// Builds the models without writing them. Missing dictionary entries give null
        /// coefficients and NaN self-heat, the same rule as in WriteToFile.
        /// </summary>
        public List<SEPBDataSaveModel> GetPBFiles(TestConfig config, List<DUTResults> results, 
            Dictionary<string, CoefficientResult> coefficientResults, Dictionary<string, double> selfHeatResult,
            Dictionary<string, CoefficientResult> zeroPowerCoefficientsResults) {
            // Builds exactly the models WriteToFile would write, so a caller can inspect or change
            // them before calling WriteToPBFiles.
            List<SEPBDataSaveModel> list = new List<SEPBDataSaveModel>();
            string lastUpdateTime = config.LastUpdateTime.ToString("yyyy-MM-dd-HH-mm-ss");

            foreach (DUTResults item in results)
            {
                #region 生成PB数据
                // Keyed by the channel Id as a string, like WriteToFile. A null dictionary behaves
                // as if every channel were missing.
                CoefficientResult coefficientResult = coefficientResults != null && coefficientResults.ContainsKey(item.TestChannel.Id.ToString()) ? coefficientResults[item.TestChannel.Id.ToString()] : null;
                double _selfHeating = selfHeatResult != null && selfHeatResult.ContainsKey(item.TestChannel.Id.ToString()) ? selfHeatResult[item.TestChannel.Id.ToString()] : double.NaN;
                CoefficientResult _selfHeating_res = zeroPowerCoefficientsResults != null && zeroPowerCoefficientsResults.ContainsKey(item.TestChannel.Id.ToString()) ? zeroPowerCoefficientsResults[item.TestChannel.Id.ToString()] : null;

                SEPBDataSaveModel model = new SEPBDataSaveModel(config, item,
                    coefficientResult,
                    _selfHeating,
                    _selfHeating_res);
                // The models are added in the order of results, and WriteToPBFiles and
                // WriteToCSVFiles write them in that same order.
                list.Add(model);
                #endregion
            }
            // The list is returned unchanged. Writing it is left to WriteToPBFiles or
            // WriteToCSVFiles.
            return list;
        }
        /// <summary>
        /// Uses the same length-prefixed folder naming as WriteToFile, so both write into the same
        /// folder for one config. The file names come from each model's PBFileName.
        /// </summary>
        public bool WriteToPBFiles(List<SEPBDataSaveModel> pbs, TestConfig config)
        {
            // The timestamp must come from the same config.LastUpdateTime as in WriteToFile, or
            // the folder name will differ.
            string lastUpdateTime = config.LastUpdateTime.ToString("yyyy-MM-dd-HH-mm-ss");

#region 创建文件夹
            // This list must stay identical to the one in WriteToFile so that both methods produce
            // the same folder name for one config.
            List<string> list = new List<string>
            {
                config.TestChannelInfoConfig.TestType.ToString(),
                config.TestName.Length.ToString(),config.TestName,
                config.Creator.Length.ToString(),config.Creator,
                lastUpdateTime.Length.ToString(),lastUpdateTime
            };

            // Unlike WriteToFile, this method does not store the folder in config.TaskDicPath. A
            // caller that relies on that property must set it separately.
            string dirName = string.Join(Convert.ToString('_'), list.ToArray());
            string folderPath = string.Format("{0}\\{1}", DataSaveDic, dirName);

            if (!Directory.Exists(folderPath))
            {
                // Creation is not guarded, so a failure throws before any model is written.
                Directory.CreateDirectory(folderPath);
            }

#endregion

            // Becomes false when any single file write fails. The loop still goes through the
            // remaining models.
            bool em = true;
            #region 写入文件
            // An empty list creates only the folder and returns true.
            foreach (SEPBDataSaveModel item in pbs)
            {
                #region 写文件
                // PBFileName is used as given, extension included, so the model alone decides the
                // file name.
                string pbPath = string.Format("{0}\\{1}", folderPath, item.PBFileName);
                if (File.Exists(pbPath))
                {
                    // The existing file is removed because FileMode.CreateNew below fails if the
                    // file is still there. The delete itself is not guarded.
                    File.Delete(pbPath);
                }
                // Serializing before the stream opens means a failure here leaves the old file
                // deleted and no new file created.
                byte[] content = GetWriterStrPB(item);

                // Only the write and flush are inside the try. Opening the stream can still throw
                // out of the method.
                using (FileStream fs = new FileStream(pbPath, FileMode.CreateNew, FileAccess.ReadWrite))
                {
                    try
                    {
                        fs.Write(content, 0, content.Length);
                        fs.Flush();
                    }
                    catch (Exception)
                    {
                        em = false;
                    }
                }
                #endregion
            }
            #endregion
            // True only if every model was written without an exception.
            return em;
        }
        /// <summary>
        /// The report folder on U_DISK_NAME uses plain names without length prefixes, because it is
        /// meant for people to read. The SPRT layout is chosen by SaveType. Rounding is always off
        /// in this export, so full-precision values are written.
        /// </summary>
        public bool WriteToCSVFiles(List<SEPBDataSaveModel> pbs, TestConfig config)
        {
            // The time string matches the .pb folder format, so the CSV folder and the .pb folder
            // share the same timestamp.
            string lastUpdateTime = config.LastUpdateTime.ToString("yyyy-MM-dd-HH-mm-ss");

            #region 创建文件夹
            // Without length prefixes this name can be ambiguous if a name contains '_'. It is
            // never parsed back here.
            List<string> list = new List<string>
            {
                ((int)config.TestChannelInfoConfig.TestType).ToString(),config.TestName,
                config.Creator,lastUpdateTime
            };

            // For example, test name "A_B" and creator "op" give the TestType number, then A_B_op_
            // and the time. Nothing here splits this name back into its fields.
            string dirName = string.Join(Convert.ToString('_'), list.ToArray());
            // The folder goes under U_DISK_NAME. This method does not check that the drive is
            // present, so creating the folder can throw when it is absent.
            string folderPath = string.Format("{0}\\{1}", U_DISK_NAME, dirName);

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            #endregion
            bool em = true;
            #region 写入文件
            // Each model gives one CSV file named by its CSVFileName, in list order.
            foreach (SEPBDataSaveModel item in pbs)
            {
                #region 写文件
                // CSVFileName is used as given, extension included.
                string csvPath = string.Format("{0}\\{1}", folderPath, item.CSVFileName);
                if (File.Exists(csvPath))
                {
                    File.Delete(csvPath);
                }

                // Rounding is turned off for this export. GetCsv catches its own errors and
                // returns null, while GetSPRTCsv has no try, so an SPRT layout error leaves this
                // method as an exception.
                string content = item.SaveType == TestSensorType.SPRT ? GetSPRTCsv(item, false) : GetCsv(item, false);
                // A null report from GetCsv marks the whole export as failed. The loop still
                // continues, and that file is created with no content because writing a null
                // string writes nothing.
                em = content != null && em;

                // append is false, so an existing file would be overwritten even without the
                // delete above.
                using (StreamWriter sw = new StreamWriter(csvPath, false, Encoding.UTF8))
                {
                    try
                    {
                        sw.Write(content);
                        sw.Flush();
                    }
                    catch (Exception)
                    {
                        // Only a failure while writing or flushing ends up here. Failures while
                        // building the content were already counted just above.
                        em = false;
                    }
                }
                #endregion
            }
            #endregion
            // True only when every model produced content and was written without an exception.
            return em;
        }

        /// <summary>
        /// 获取转化为proto buffer的bytes
        /// </summary>
        private static byte[] GetWriterStrPB(SEPBDataSaveModel readingData)
        {
            // Filled from the stream below, so the returned array is exactly the serialized
            // message.
            byte[] content = null;

            // 将对象序列化到内存中  
            using (MemoryStream stream = new MemoryStream())
            {
                // protobuf-net writes the model as a protocol buffer using the contract declared
                // on SEPBDataSaveModel. GetStr reads it back with Serializer.Deserialize.
                Serializer.Serialize(stream, readingData);
                // protobuf-net leaves the position at the end after writing, so it has to be
                // rewound before Read can copy the bytes.
                stream.Position = 0; //重置指针至开始位置，否则无法读取

                // The stream holds only this one message, so its Length is the full size of the
                // result.
                content = new byte[stream.Length];

                // MemoryStream.Read returns the whole buffer in one call, because stream.Length
                // bytes are available.
                stream.Read(content, 0, content.Length);
            }

            // WriteToFile and WriteToPBFiles write these bytes as the entire content of a .pb
            // file.
            return content;
        }

        /// <summary>
        /// Loads one stored .pb file and renders it as CSV text, choosing the layout by SaveType.
        /// </summary>
        public static string GetStr(string pbPath, bool EnableRounding)
        {
            // The method is static and so works without Entity. Any .pb path can be converted, not
            // only files under DataSaveDic.
            SEPBDataSaveModel pbModel;
            // A missing or locked file throws here. Nothing in this method catches it.
            using (FileStream fs = new FileStream(pbPath, FileMode.Open, FileAccess.Read))
            {
                // The whole file is loaded into memory before deserializing, sized from the file
                // length at open time.
                byte[] content = new byte[fs.Length];

                // A single Read is relied on to fill the whole file length. The return value is
                // not checked.
                fs.Read(content, 0, content.Length);
                using (MemoryStream stream = new MemoryStream(content))
                {
                    // A file that is not a valid SEPBDataSaveModel message throws out of GetStr.
                    pbModel = Serializer.Deserialize<SEPBDataSaveModel>(stream);
                }
            }

            // EnableRounding is passed through, so a caller can get a rounded report from a stored
            // file even though WriteToCSVFiles always writes unrounded values.
            return GetCsvFromPB(pbModel, EnableRounding);
        }

        #region Csv格式输出函数
        /// <summary>
        /// SPRT results have their own layout with resistance columns and root-2 rows. All other
        /// sensor types use GetCsv.
        /// </summary>
        private static string GetCsvFromPB(SEPBDataSaveModel readingData, bool EnableRounding) 
        {
            // The choice depends only on the SaveType stored in the model, so a stored file is
            // always rendered in the layout of the test that produced it.
            if (readingData.SaveType == TestSensorType.SPRT)
            {
                return DataStorageHelper.GetSPRTCsv(readingData, EnableRounding);
            }
            else
            {
                return DataStorageHelper.GetCsv(readingData, EnableRounding);
            }
        }

        private static string GetSPRTCsv(SEPBDataSaveModel readingData, bool EnableRounding)
        {
            // The unit is read once per call, so every temperature in one report uses the same
            // unit, even if the setting changes during the export.
            TemperatureUnit systemTemperatureUnit = SystemSettings.SystemTemperatureUnit;    //系统的温度单位


            // All sections are appended in a fixed order. The report is only returned at the end,
            // so the caller never sees a partly built string.
            StringBuilder csv = new StringBuilder();
            // The separator and line break come from the CsvFormatEx settings, so the column
            // layout depends on those global values at export time.
            char separator = Convert.ToChar(CsvFormatEx.ListSeparator.Symbol);      //csv列分隔符
            // The line break is used as given and can be more than one character.
            string newline = CsvFormatEx.LineBreak.Symbol;

            //测试名称
            csv.Append(String.Format("{0}:", StringsManager.GetString("Documenting_Name")));
            csv.Append(separator);
            csv.Append(readingData.TestName);

            //操作人
            csv.Append(separator);
            csv.Append(String.Format("{0}:", StringsManager.GetString("Operator")));
            csv.Append(separator);
            csv.Append(readingData.Operator);

            csv.Append(separator);
            csv.Append(String.Format("{0}:", StringsManager.GetString("EndTime")));
            csv.Append(separator);
            // This uses a readable format with spaces and colons, unlike the dash-only form used
            // in folder and file names.
            csv.Append(readingData.LastUpdateTime.ToString("yyyy-MM-dd HH:mm:ss"));

            csv.Append(separator);
            csv.Append(String.Format("{0}:", StringsManager.GetString("LANTAFEN_Note")));
            csv.Append(separator);
            csv.Append(readingData.Note);

            csv.Append(newline);
            // The REF label opens the reference section. In single-reference mode the reference
            // details continue on this same line.
            csv.Append(StringsManager.GetString("Task_REF"));

            // The multi-reference layout gives one row per set point with its reference. Otherwise
            // a single reference is written on the REF line.
            if (readingData.IsMultiReference)
            {
                csv.Append(newline);
                // The set point column header carries the current unit name so the values below
                // can be read without context.
                csv.Append(string.Format("{0}({1})", StringsManager.GetString("LANTAFEN_Setpoint"), systemTemperatureUnit.Name));
                csv.Append(separator);
                csv.Append(StringsManager.GetString("LANTAFEN_Sensor_Name"));
                csv.Append(separator);
                csv.Append(StringsManager.GetString("LANTAFEN_SN"));

                // In multi-reference mode only set points whose Ref-1 is online get a row.
                // Ref1SensorNames and Ref1SensorSNs are indexed by set point, so they must hold
                // entries for those indexes.
                for (int i = 0; i < readingData.SetpointsInfo.Count; i++)
                {
                    // A set point with no entry in IsRef1Onlines, or with false, gets no row at
                    // all, so this table can have fewer rows than SetpointsInfo.
                    if (readingData.IsRef1Onlines.ContainsKey(i) && readingData.IsRef1Onlines[i])
                    {
                        csv.Append(newline);
                        // Set points use 4 decimals without fixed trailing zeros when rounding is
                        // on. For example 25 would stay 25 rather than become 25.0000.
                        csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(readingData.SetPointsValue[i]), EnableRounding, 4, false));
                        csv.Append(separator);
                        csv.Append(readingData.Ref1SensorNames[i]);
                        csv.Append(separator);
                        csv.Append(readingData.Ref1SensorSNs[i]);
                        // Every row ends with a separator, so a spreadsheet shows one extra empty
                        // column here.
                        csv.Append(separator);
                    }
                }
                // Closes the last reference row so the following sections start on a new line.
                csv.Append(newline);
            }
            else
            {
                // No newline is written before this block, so the sensor name and SN follow the
                // REF label on the same row.
                if (readingData.IsRef1Online)
                {
                    csv.Append(separator);
                    csv.Append(StringsManager.GetString("LANTAFEN_Sensor_Name"));
                    csv.Append(separator);
                    csv.Append(readingData.Ref1SensorName);

                    csv.Append(separator);
                    csv.Append(StringsManager.GetString("LANTAFEN_SN"));
                    csv.Append(separator);
                    csv.Append(readingData.Ref1SensorSN);
                    csv.Append(separator);
                }
            }

            // The temperature sources line is written only when a controller was online.
            if (readingData.IsControllerOnline)
            {
                csv.Append(newline);
                csv.Append(String.Format("{0}:", StringsManager.GetString("Temperature_Sources")));
                csv.Append(separator);
                // Every controller SN gets its own column after the label.
                csv.Append(string.Join(separator.ToString(), readingData.ControllerSN));
            }

            // Both the flag and the object are checked, so a flagged but missing standard resistor
            // is simply skipped.
            if (readingData.EnableStandardRes && readingData.StandardResInfo != null)
            {
                csv.Append(newline);
                csv.Append(string.Format("{0}:", StringsManager.GetString("Standard_Resistance")));
                csv.Append(separator);
                csv.Append(readingData.StandardResInfo.Name);
                csv.Append(separator);
                csv.Append(readingData.StandardResInfo.SN);
                csv.Append(separator);
                // ResistanceValue is appended directly and does not go through GetValueExportStr,
                // so it is neither rounded nor passed through the CsvFormatEx number formatting.
                csv.Append(readingData.StandardResInfo.ResistanceValue);
                csv.Append(separator);
                csv.Append(readingData.StandardResInfo.Note);
            }
            // The environment row appears when at least one of temperature and humidity is a
            // number. It is skipped only when both are NaN.
            if (!double.IsNaN(readingData.LabTemperature)
               || !double.IsNaN(readingData.LabHumidity))
            {
                csv.Append(newline);
                // Argument {0} is the separator, so the result reads as label, value, label,
                // value. A NaN value is written as NaN when only one of the two was measured.
                csv.Append(string.Format("{1}:{0}{2}{0}{3}:{0}{4}",
                    separator,
                    StringsManager.GetString("Environment_Test_Temperature"),
                    readingData.LabTemperature,
                    StringsManager.GetString("Environment_Test_Humidity"),
                    readingData.LabHumidity));
            }

            // The SPRT path checks ErrorInfo for null, so a tolerance flag without tolerance data
            // just omits this line.
            if (readingData.IsWithTolerance && readingData.ErrorInfo != null)
            {
                csv.Append(newline);
                csv.Append(String.Format("{0}:", StringsManager.GetString("LANTAFEN_Apps_Tolerance")));
                csv.Append(separator);
                // Each segment tolerance string goes into its own column.
                csv.Append(string.Join(separator.ToString(), readingData.ErrorInfo.SegmentErrorStrs));
            }

            csv.Append(newline);
            // The UUT label is a fixed text and is not localised, unlike the other labels.
            csv.Append("UUT");
            csv.Append(separator);
            csv.Append(StringsManager.GetString("LANTAFEN_Sensor_Name"));
            csv.Append(separator);
            csv.Append(readingData.UUTSensorName);

            csv.Append(separator);
            csv.Append(StringsManager.GetString("LANTAFEN_SN"));
            csv.Append(separator);
            csv.Append(readingData.UUTSensorSN);

            // This newline ends the UUT row, and the next one leaves an empty line between the
            // header block and the data table.
            csv.Append(newline);

            #region 表头信息
            csv.Append(newline);
            // The SPRT table has exactly three columns: set point, reference temperature, and UUT
            // resistance in ohm.
            csv.Append(string.Format("{0}({1})", StringsManager.GetString("LANTAFEN_Setpoint"), systemTemperatureUnit.Name));
            csv.Append(separator);
            csv.Append(string.Format("REF({0})", systemTemperatureUnit.Name));
            csv.Append(separator);
            csv.Append(string.Format("UUT({0})", ElectricUnit.ohm.Name));
            csv.Append(separator);
            // The header row ends with a separator, but the data rows below do not end with one.
            csv.Append(newline);
            #endregion

            #region 数据

            // Each set point gives ReadingCount rows. With 2 set points and 3 readings that is 6
            // rows, plus 3 more for each set point that has root-2 enabled.
            for (int i = 0; i < readingData.SetPointCount; i++)
            {
                // Unlike GetCsv, the SPRT export indexes DataRef and DataTest without a length
                // check. Both lists must therefore hold at least SetPointCount entries.
                DataCellPB[] DataRef = readingData.DataRef[i].Data;
                DataCellPB[] DataTest = readingData.DataTest[i].Data;
                for (int j = 0; j < readingData.ReadingCount; j++)
                {
                    // The set point is repeated on every reading row so each row stands alone when
                    // sorted or filtered.
                    csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(readingData.SetPointsValue[i]), EnableRounding, 4, false));//平衡点
                    csv.Append(separator);

                    // A set point with fewer reference readings than ReadingCount leaves the REF
                    // cell empty, and the separator after it keeps the UUT column in place.
                    if (DataRef != null && DataRef.Length > j)
                    {
                        // Reference temperatures use 6 decimals with fixed trailing zeros when
                        // rounding is on.
                        csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(DataRef[j].TempValueCelsius), EnableRounding, 6, true));
                    }

                    csv.Append(separator);
                    if (DataTest != null && DataTest.Length > j)
                    {
                        // The UUT cell is the raw electrical value and is not converted, matching
                        // the ohm unit in the header.
                        csv.Append(GetValueExportStr(DataTest[j].ElectricalValue, EnableRounding, 6, true));
                    }
                    csv.Append(newline);
                }

                // A set point flagged in IsRoot2TestEnable gets a second block of ReadingCount
                // rows taken from DataRefRoot/DataTestRoot. These rows are marked with a "(√2mA)"
                // suffix on the set point.
                if (readingData.IsRoot2TestEnable[i])
                {
                    for (int j = 0; j < readingData.ReadingCount; j++)
                    {
                        // These arrays depend only on i, so they are re-read each iteration with
                        // the same result. DataRefRoot must have an entry for every set point that
                        // has root-2 testing enabled.
                        DataCellPB[] DataRefRoot = readingData.DataRefRoot[i].Data;
                        DataCellPB[] DataTestRoot = readingData.DataTestRoot[i].Data;
                        // The suffix is added after formatting, so with 25 as the set point the
                        // cell reads 25(√2mA).
                        csv.Append(string.Format("{0}(√2mA)", GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(readingData.SetPointsValue[i]), EnableRounding, 4, false)));//平衡点
                        csv.Append(separator);

                        if (DataRefRoot != null && DataRefRoot.Length > j)
                        {
                            csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(DataRefRoot[j].TempValueCelsius), EnableRounding, 6, true));
                        }
                        csv.Append(separator);
                        if (DataTestRoot != null && DataTestRoot.Length > j)
                        {
                            csv.Append(GetValueExportStr(DataTestRoot[j].ElectricalValue, EnableRounding, 6, true));
                        }
                        csv.Append(newline);
                    }
                }
            }

            #endregion

            #region 容差

            // The tolerance table is separate from the reading table and has one row per set
            // point.
            if (readingData.IsWithTolerance)
            {
                csv.Append(newline);
                // The header repeats the set point label and adds a ∆t column in the current unit.
                csv.Append(string.Format("{0}({1})", StringsManager.GetString("LANTAFEN_Setpoint"), systemTemperatureUnit.Name));
                csv.Append(separator);
                csv.Append(string.Format("∆t({0})", systemTemperatureUnit.Name));
                csv.Append(newline);

                for (int i = 0; i < readingData.SetPointCount; i++)
                {
                    // Uses the same set point formatting as the data table, so both tables show
                    // matching set point text.
                    csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(readingData.SetPointsValue[i]), EnableRounding, 4, false));//平衡点
                    csv.Append(separator);
                    // ErrorTemp may be shorter than SetPointCount. Missing tolerance values leave
                    // the ∆t cell empty.
                    if (readingData.ErrorTemp.Count > i)
                    {
                        // ConvertDiffFromCelsius converts a temperature difference, not an
                        // absolute value, so no offset is applied. For example, 0.1 °C becomes
                        // 0.18 °F.
                        csv.Append(GetValueExportStr(TemperatureUnit.ConvertDiffFromCelsius(readingData.ErrorTemp[i].IndicationError, systemTemperatureUnit), EnableRounding, 4, true));
                    }
                    csv.Append(newline);
                }
            }
            #endregion

            #region SPRT信息

            // The coefficient block appears only when base coefficients exist. It lists item and
            // value pairs under their own two-column header.
            if (readingData.BaseCoe != null)
            {
                csv.Append(newline);
                csv.Append(StringsManager.GetString("LANTAFEN_Apps_ReferenceIndex"));
                csv.Append(newline);
                csv.Append(StringsManager.GetString("LANTAFEN_Apps_SPRT_Item"));
                csv.Append(separator);
                csv.Append(StringsManager.GetString("LANTAFEN_Apps_SPRT_Value"));
                csv.Append(newline);
                // The loop follows ParamDescription, so extra Param values beyond the last
                // description are not written.
                for (int i = 0; i < readingData.BaseCoe.ParamDescription.Length; i++)
                {
                    csv.Append(readingData.BaseCoe.ParamDescription[i]);
                    csv.Append(separator);
                    if (readingData.BaseCoe.Param.Length > i)
                    {
                        // Coefficients are always formatted to 5 significant places through
                        // DoubleNumConverter, whether or not rounding is enabled. Descriptions
                        // without a matching Param entry get an empty value cell.
                        csv.Append(CsvFormatEx.FormatNumberText(DoubleNumConverter.Format(readingData.BaseCoe.Param[i], 5)));
                    }
                    csv.Append(newline);
                }
            }


            #endregion

            #region 自热补偿信息

            // SelfHeat is stored in the base temperature unit and exported in milli-units. For
            // example, 0.0025 is written as 2.5 mK with 2 decimals. NaN means no result for this
            // channel, and the row is then skipped.
            if (readingData.EnableSelfHeat && !double.IsNaN(readingData.SelfHeat))
            {
                // The label carries the mK unit because the value below is multiplied by 1000.
                csv.Append(string.Format("{0}(mK)", StringsManager.GetString("LANTAFEN_Apps_SelfHeatEffect")));
                csv.Append(separator);
                // Uses 2 decimals with fixed trailing zeros when rounding is on, so 2.5 becomes
                // 2.50.
                csv.Append(GetValueExportStr(readingData.SelfHeat * 1000, EnableRounding, 2, true));
                csv.Append(newline);
            }
            // The zero-power coefficient block uses the same item and value layout as the base
            // coefficients, under its own title.
            if (readingData.EnableZeroPower && readingData.ZeroCoefficient != null)
            {
                csv.Append(newline);
                csv.Append(StringsManager.GetString("LANTAFEN_Apps_SensorTest_ZeroPowerIndex"));
                csv.Append(newline);
                csv.Append(StringsManager.GetString("LANTAFEN_Apps_SPRT_Item"));
                csv.Append(separator);
                csv.Append(StringsManager.GetString("LANTAFEN_Apps_SPRT_Value"));
                csv.Append(newline);
                // As with BaseCoe, the number of rows follows ParamDescription, not Param.
                for (int i = 0; i < readingData.ZeroCoefficient.ParamDescription.Length; i++)
                {
                    csv.Append(readingData.ZeroCoefficient.ParamDescription[i]);
                    csv.Append(separator);
                    if (readingData.ZeroCoefficient.Param.Length > i)
                    {
                        // Zero-power coefficients use the same fixed 5-place formatting as the
                        // base coefficients and ignore EnableRounding.
                        csv.Append(CsvFormatEx.FormatNumberText(DoubleNumConverter.Format(readingData.ZeroCoefficient.Param[i], 5)));
                    }
                    csv.Append(newline);
                }
            }

            #endregion

            // The SPRT report has no try, so any exception while building it reaches the caller
            // instead of becoming null.
            return csv.ToString();
        }
        private static string GetCsv(SEPBDataSaveModel readingData, bool EnableRounding)
        {
            // Read once so every temperature in this report uses one unit.
            TemperatureUnit systemTemperatureUnit = SystemSettings.SystemTemperatureUnit;    //系统的温度单位


            StringBuilder csv = new StringBuilder();
            char separator = Convert.ToChar(CsvFormatEx.ListSeparator.Symbol);      //csv列分隔符
            // Separator and line break come from the same CsvFormatEx settings as the SPRT layout.
            string newline = CsvFormatEx.LineBreak.Symbol;
            // Any exception while building the report gives null, so the caller reports the
            // failure rather than a truncated CSV.
            try
            {
                // Version 0 files use the older single-reference column layout. Any other version
                // uses the layout with optional Ref-1/Ref-2 columns. Keep both branches, because
                // stored .pb files of either version can still be exported.
                if (readingData.Version == 0)
                {
                    //测试名称
                    csv.Append(String.Format("{0}:", StringsManager.GetString("Documenting_Name")));
                    csv.Append(separator);
                    csv.Append(readingData.TestName);

                    //操作人
                    csv.Append(separator);
                    csv.Append(String.Format("{0}:", StringsManager.GetString("Operator")));
                    csv.Append(separator);
                    csv.Append(readingData.Operator);

                    csv.Append(separator);
                    csv.Append(String.Format("{0}:", StringsManager.GetString("EndTime")));
                    csv.Append(separator);
                    csv.Append(readingData.LastUpdateTime.ToString("yyyy-MM-dd HH:mm:ss"));

                    csv.Append(separator);
                    csv.Append(String.Format("{0}:", StringsManager.GetString("LANTAFEN_Note")));
                    csv.Append(separator);
                    csv.Append(readingData.Note);

                    csv.Append(newline);
                    csv.Append(StringsManager.GetString("Task_REF"));
                    // In this layout each set point row carries its own "Ref-1:" and "Ref-2:"
                    // label blocks inline, so there is no separate header row for references.
                    if (readingData.IsMultiReference)
                    {
                        for (int i = 0; i < readingData.SetpointsInfo.Count; i++)
                        {
                            csv.Append(newline);
                            csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(readingData.SetPointsValue[i]), EnableRounding, 4, false));

                            // When Ref-1 is offline its block is skipped entirely, so a Ref-2
                            // block on that row starts further left than on rows where Ref-1 is
                            // online.
                            if (readingData.IsRef1Onlines.ContainsKey(i) && readingData.IsRef1Onlines[i])
                            {
                                csv.Append(separator);
                                csv.Append("Ref-1:");
                                csv.Append(separator);
                                csv.Append(StringsManager.GetString("LANTAFEN_Sensor_Name"));
                                csv.Append(separator);
                                csv.Append(readingData.Ref1SensorNames[i]);
                                csv.Append(separator);
                                csv.Append(StringsManager.GetString("LANTAFEN_SN"));
                                csv.Append(separator);
                                csv.Append(readingData.Ref1SensorSNs[i]);
                                csv.Append(separator);
                            }
                            // The two extra separators put an empty column between the Ref-1 block
                            // and the Ref-2 label.
                            if (readingData.IsRef2Onlines.ContainsKey(i) && readingData.IsRef2Onlines[i])
                            {
                                csv.Append(separator);
                                csv.Append(separator);
                                csv.Append("Ref-2:");
                                csv.Append(separator);
                                csv.Append(StringsManager.GetString("LANTAFEN_Sensor_Name"));
                                csv.Append(separator);
                                csv.Append(readingData.Ref2SensorNames[i]);
                                csv.Append(separator);
                                csv.Append(StringsManager.GetString("LANTAFEN_SN"));
                                csv.Append(separator);
                                csv.Append(readingData.Ref2SensorSNs[i]);
                                csv.Append(separator);
                            }
                        }
                        // Ends the last set point row before the sections that follow.
                        csv.Append(newline);
                    }
                    else
                    {
                        // In single-reference mode each online reference gets its own labelled
                        // line. Offline references produce no line at all.
                        if (readingData.IsRef1Online)
                        {
                            csv.Append(newline);
                            csv.Append("Ref-1:");
                            csv.Append(separator);
                            csv.Append(StringsManager.GetString("LANTAFEN_Sensor_Name"));
                            csv.Append(separator);
                            csv.Append(readingData.Ref1SensorName);

                            csv.Append(separator);
                            csv.Append(StringsManager.GetString("LANTAFEN_SN"));
                            csv.Append(separator);
                            csv.Append(readingData.Ref1SensorSN);
                            csv.Append(separator);
                        }
                        if (readingData.IsRef2Online)
                        {
                            csv.Append(newline);
                            csv.Append("Ref-2:");
                            csv.Append(separator);
                            csv.Append(StringsManager.GetString("LANTAFEN_Sensor_Name"));
                            csv.Append(separator);
                            csv.Append(readingData.Ref2SensorName);

                            csv.Append(separator);
                            csv.Append(StringsManager.GetString("LANTAFEN_SN"));
                            csv.Append(separator);
                            csv.Append(readingData.Ref2SensorSN);
                            csv.Append(separator);
                        }
                    }

                    // Controller serial numbers are listed in their own columns after the label,
                    // as in the SPRT layout.
                    if (readingData.IsControllerOnline)
                    {
                        csv.Append(newline);
                        csv.Append(String.Format("{0}:", StringsManager.GetString("Temperature_Sources")));
                        csv.Append(separator);
                        csv.Append(string.Join(separator.ToString(), readingData.ControllerSN));
                    }
                    // Both the flag and the object must be set for the standard resistor line to
                    // appear.
                    if (readingData.EnableStandardRes && readingData.StandardResInfo != null)
                    {
                        csv.Append(newline);
                        csv.Append(string.Format("{0}:", StringsManager.GetString("Standard_Resistance")));
                        csv.Append(separator);
                        csv.Append(readingData.StandardResInfo.Name);
                        csv.Append(separator);
                        csv.Append(readingData.StandardResInfo.SN);
                        csv.Append(separator);
                        csv.Append(readingData.StandardResInfo.ResistanceValue);
                        csv.Append(separator);
                        csv.Append(readingData.StandardResInfo.Note);
                    }

                    // Written when either environment value is a number. The missing one appears
                    // as NaN.
                    if (!double.IsNaN(readingData.LabTemperature)
                        || !double.IsNaN(readingData.LabHumidity))
                    {
                        csv.Append(newline);
                        csv.Append(string.Format("{1}:{0}{2}{0}{3}:{0}{4}",
                            separator,
                            StringsManager.GetString("Environment_Test_Temperature"),
                            readingData.LabTemperature,
                            StringsManager.GetString("Environment_Test_Humidity"),
                            readingData.LabHumidity));
                    }

                    // Version 0 checks ErrorInfo without a null check, unlike the SPRT path. With
                    // IsWithTolerance set and ErrorInfo null, the report fails here.
                    if (readingData.IsWithTolerance)
                    {
                        csv.Append(newline);
                        csv.Append(String.Format("{0}:", StringsManager.GetString("LANTAFEN_Apps_Tolerance")));
                        csv.Append(separator);
                        csv.Append(string.Join(separator.ToString(), readingData.ErrorInfo.SegmentErrorStrs));
                    }

                    csv.Append(newline);
                    csv.Append("UUT");
                    csv.Append(separator);
                    csv.Append(StringsManager.GetString("LANTAFEN_Sensor_Name"));
                    csv.Append(separator);
                    csv.Append(readingData.UUTSensorName);

                    csv.Append(separator);
                    csv.Append(StringsManager.GetString("LANTAFEN_SN"));
                    csv.Append(separator);
                    csv.Append(readingData.UUTSensorSN);

                    csv.Append(newline);

                    #region 表头信息
                    // A blank line separates the header block from the table header.
                    csv.Append(newline);
                    csv.Append(string.Format("{0}({1})", StringsManager.GetString("LANTAFEN_Setpoint"), systemTemperatureUnit.Name));
                    csv.Append(separator);

                    // The reference temperature column is always present. The columns that follow
                    // depend on the same flags the data rows check.
                    csv.Append(string.Format("REF({0})", systemTemperatureUnit.Name));
                    csv.Append(separator);
                    // These header columns must match the data cells written below under the same
                    // flags.
                    if (!readingData.Ref1IsTempController)
                    {
                        csv.Append(string.Format("REF({0})", readingData.RefElecUnitName));
                        csv.Append(separator);
                    }
                    // The REF CJC column appears only when IsRefWithCjc is set, and then every
                    // data row with reference data writes a CJC value.
                    if (readingData.IsRefWithCjc)
                    {
                        csv.Append(string.Format("REF CJC({0})", systemTemperatureUnit.Name));
                        csv.Append(separator);
                    }

                    // UUT temperature uses UUTUnitName, while the data cells below are converted
                    // with the system temperature unit.
                    csv.Append(string.Format("UUT({0})", readingData.UUTUnitName));
                    csv.Append(separator);
                    // An optional raw UUT column appears in the unit named by UUTElecUnitName.
                    if (readingData.IsUUTWithRawValue)
                    {
                        csv.Append(string.Format("UUT({0})", readingData.UUTElecUnitName));
                        csv.Append(separator);
                    }
                    if (readingData.IsUUTWithCjc)
                    {
                        csv.Append(string.Format("UUT CJC({0})", systemTemperatureUnit.Name));
                        csv.Append(separator);
                    }
                    // The header row ends with a separator after the last column.
                    csv.Append(newline);
                    #endregion

                    #region 数据

                    // Each set point gives ReadingCount rows. For example, 3 set points with 5
                    // readings give 15 data rows.
                    for (int i = 0; i < readingData.SetPointCount; i++)
                    {
                        // Set points without a DataRef/DataTest entry use an empty array. That row
                        // then gets only padding separators, and no index exception is thrown.
                        DataCellPB[] DataRef = readingData.DataRef.Count > i ? readingData.DataRef[i].Data : new DataCellPB[] { };
                        DataCellPB[] DataTest = readingData.DataTest.Count > i ? readingData.DataTest[i].Data : new DataCellPB[] { };
                        for (int j = 0; j < readingData.ReadingCount; j++)
                        {
                            // The set point is repeated on every row with 4 decimals, not fixed.
                            csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(readingData.SetPointsValue[i]), EnableRounding, 4, false));//平衡点
                            csv.Append(separator);

                            // A set point with fewer reference readings than ReadingCount falls to
                            // the padding branch for the missing rows.
                            if (DataRef != null && DataRef.Length > j)
                            {
                                csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(DataRef[j].TempValueCelsius), EnableRounding, 6, true));
                                // The raw reference value is written only when
                                // Ref1IsTempController is false, which matches the header column
                                // added under the same flag.
                                if (!readingData.Ref1IsTempController)
                                {
                                    csv.Append(separator);
                                    csv.Append(GetValueExportStr(DataRef[j].ElectricalValue, EnableRounding, 6, true));
                                }
                                // The CJC temperature is converted from Celsius like the main
                                // reading, with 6 fixed decimals.
                                if (readingData.IsRefWithCjc)
                                {
                                    csv.Append(separator);
                                    csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(DataRef[j].CJCValueCelsius), EnableRounding, 6, true));
                                }
                            }
                            else
                            {
                                // With no reference reading, a single separator stands in for the
                                // temperature column, plus one more for CJC when IsRefWithCjc is
                                // set. The raw column written when Ref1IsTempController is false
                                // is not padded here.
                                csv.Append(separator);
                                if (readingData.IsRefWithCjc)
                                {
                                    csv.Append(separator);
                                }
                            }

                            // This separator always divides the reference group from the UUT
                            // group, whether the reference cells were filled or padded.
                            csv.Append(separator);
                            if (DataTest != null && DataTest.Length > j)
                            {
                                // Unlike the SPRT layout, the UUT main value here is a temperature
                                // converted from Celsius.
                                csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(DataTest[j].TempValueCelsius), EnableRounding, 6, true));
                                // The raw UUT electrical value follows only when IsUUTWithRawValue
                                // is set, as in the header.
                                if (readingData.IsUUTWithRawValue)
                                {
                                    csv.Append(separator);
                                    csv.Append(GetValueExportStr(DataTest[j].ElectricalValue, EnableRounding, 6, true));
                                }
                                if (readingData.IsUUTWithCjc)
                                {
                                    csv.Append(separator);
                                    csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(DataTest[j].CJCValueCelsius), EnableRounding, 6, true));
                                }
                            }
                            else
                            {
                                // Missing UUT readings get one separator, plus one for CJC. The
                                // optional raw column is not padded here.
                                csv.Append(separator);
                                if (readingData.IsUUTWithCjc)
                                {
                                    csv.Append(separator);
                                }
                            }
                            // Each reading row ends with a newline and no trailing separator.
                            csv.Append(newline);
                        }
                    }

                    #endregion

                    #region 容差

                    // One tolerance row per set point, after a blank line and its own header.
                    if (readingData.IsWithTolerance)
                    {
                        csv.Append(newline);
                        csv.Append(string.Format("{0}({1})", StringsManager.GetString("LANTAFEN_Setpoint"), systemTemperatureUnit.Name));
                        csv.Append(separator);
                        csv.Append(string.Format("∆t({0})", systemTemperatureUnit.Name));
                        csv.Append(newline);

                        for (int i = 0; i < readingData.SetPointCount; i++)
                        {
                            csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(readingData.SetPointsValue[i]), EnableRounding, 4, false));//平衡点
                            csv.Append(separator);
                            // ErrorTemp is checked for null here, so a missing list just leaves
                            // the ∆t cells empty.
                            if (readingData.ErrorTemp != null && readingData.ErrorTemp.Count > i)
                            {
                                csv.Append(GetValueExportStr(TemperatureUnit.ConvertDiffFromCelsius(readingData.ErrorTemp[i].IndicationError, systemTemperatureUnit), EnableRounding, 4, true));
                            }
                            csv.Append(newline);
                        }
                    }
                    #endregion

                    #region SPRT信息

                    // Coefficient items are listed under the same item and value headers as in the
                    // SPRT layout.
                    if (readingData.BaseCoe != null)
                    {
                        csv.Append(newline);
                        csv.Append(StringsManager.GetString("LANTAFEN_Apps_ReferenceIndex"));
                        csv.Append(newline);
                        csv.Append(StringsManager.GetString("LANTAFEN_Apps_SPRT_Item"));
                        csv.Append(separator);
                        csv.Append(StringsManager.GetString("LANTAFEN_Apps_SPRT_Value"));
                        csv.Append(newline);
                        for (int i = 0; i < readingData.BaseCoe.ParamDescription.Length; i++)
                        {
                            csv.Append(readingData.BaseCoe.ParamDescription[i]);
                            csv.Append(separator);
                            if (readingData.BaseCoe.Param.Length > i)
                            {
                                // Coefficients are always written with 5 places through
                                // DoubleNumConverter, whatever EnableRounding is.
                                csv.Append(CsvFormatEx.FormatNumberText(DoubleNumConverter.Format(readingData.BaseCoe.Param[i], 5)));
                            }
                            csv.Append(newline);
                        }
                    }
#endregion
}
                else
                {
                    //测试名称
                    csv.Append(String.Format("{0}:", StringsManager.GetString("Documenting_Name")));
                    csv.Append(separator);
                    csv.Append(readingData.TestName);

                    //操作人
                    csv.Append(separator);
                    csv.Append(String.Format("{0}:", StringsManager.GetString("Operator")));
                    csv.Append(separator);
                    csv.Append(readingData.Operator);

                    csv.Append(separator);
                    csv.Append(String.Format("{0}:", StringsManager.GetString("EndTime")));
                    csv.Append(separator);
                    csv.Append(readingData.LastUpdateTime.ToString("yyyy-MM-dd HH:mm:ss"));

                    csv.Append(separator);
                    csv.Append(String.Format("{0}:", StringsManager.GetString("LANTAFEN_Note")));
                    csv.Append(separator);
                    csv.Append(readingData.Note);

                    csv.Append(newline);
                    // What follows the REF label depends on IsMultiReference, as in the other
                    // layouts.
                    csv.Append(StringsManager.GetString("Task_REF"));

                    #region Ref

                    // Newer files use a real table for multiple references: one header row and
                    // then fixed columns per set point.
                    if (readingData.IsMultiReference)
                    {
                        csv.Append(newline);
                        // Unlike the other set point headers, this one has no unit suffix,
                        // although the values below are converted to the system unit.
                        csv.Append(StringsManager.GetString("LANTAFEN_Setpoint"));
                        csv.Append(separator);

                        csv.Append("Ref-1 " + StringsManager.GetString("LANTAFEN_Sensor_Name"));
                        csv.Append(separator);
                        csv.Append("Ref-1 " + StringsManager.GetString("LANTAFEN_SN"));
                        csv.Append(separator);
                        csv.Append("Ref-2 " + StringsManager.GetString("LANTAFEN_Sensor_Name"));
                        csv.Append(separator);
                        csv.Append("Ref-2 " + StringsManager.GetString("LANTAFEN_SN"));

                        // Multi-reference rows list Ref-1 and then Ref-2 per set point. When Ref-1
                        // is offline its cells are left empty, so Ref-2 values stay under the
                        // Ref-2 headings.
                        for (int i = 0; i < readingData.SetpointsInfo.Count; i++)
                        {
                            csv.Append(newline);
                            // Set points use 4 decimals, not fixed. Unlike the SPRT layout, every
                            // set point gets a row here, whether a reference is online or not.
                            csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(readingData.SetPointsValue[i]), EnableRounding, 4, false));

                            // The Ref-1 block writes a leading separator, then name, SN and a
                            // trailing separator. That is three separators in total, matching the
                            // padding in the else branch.
                            if (readingData.IsRef1Onlines.ContainsKey(i) && readingData.IsRef1Onlines[i])
                            {
                                csv.Append(separator);

                                csv.Append(readingData.Ref1SensorNames[i]);
                                csv.Append(separator);
                                csv.Append(readingData.Ref1SensorSNs[i]);
                                csv.Append(separator);
                            }
                            else
                            {
                                // Three bare separators stand in for the missing Ref-1 name and
                                // SN. The Ref-2 name therefore always lands in the fourth column.
                                csv.Append(separator);
                                csv.Append(separator);
                                csv.Append(separator);
                            }

                            // No leading separator is needed here because both Ref-1 branches end
                            // with one.
                            if (readingData.IsRef2Onlines.ContainsKey(i) && readingData.IsRef2Onlines[i])
                            {
                                csv.Append(readingData.Ref2SensorNames[i]);
                                csv.Append(separator);
                                csv.Append(readingData.Ref2SensorSNs[i]);
                                csv.Append(separator);
                            }
                        }
                        // Closes the last set point row.
                        csv.Append(newline);
                    }
                    else
                    {
                        // Without multiple references each online reference gets its own labelled
                        // line, the same as in version 0.
                        if (readingData.IsRef1Online)
                        {
                            csv.Append(newline);
                            csv.Append("Ref-1:");
                            csv.Append(separator);
                            csv.Append(StringsManager.GetString("LANTAFEN_Sensor_Name"));
                            csv.Append(separator);
                            csv.Append(readingData.Ref1SensorName);

                            csv.Append(separator);
                            csv.Append(StringsManager.GetString("LANTAFEN_SN"));
                            csv.Append(separator);
                            csv.Append(readingData.Ref1SensorSN);
                            csv.Append(separator);
                        }
                        if (readingData.IsRef2Online)
                        {
                            csv.Append(newline);
                            csv.Append("Ref-2:");
                            csv.Append(separator);
                            csv.Append(StringsManager.GetString("LANTAFEN_Sensor_Name"));
                            csv.Append(separator);
                            csv.Append(readingData.Ref2SensorName);

                            csv.Append(separator);
                            csv.Append(StringsManager.GetString("LANTAFEN_SN"));
                            csv.Append(separator);
                            csv.Append(readingData.Ref2SensorSN);
                            csv.Append(separator);
                        }
                    }
                    #endregion

                    // The temperature sources line lists every controller SN in its own column.
                    if (readingData.IsControllerOnline)
                    {
                        csv.Append(newline);
                        csv.Append(String.Format("{0}:", StringsManager.GetString("Temperature_Sources")));
                        csv.Append(separator);
                        csv.Append(string.Join(separator.ToString(), readingData.ControllerSN));
                    }
                    // Skipped when either the flag is off or no resistor information was saved.
                    if (readingData.EnableStandardRes && readingData.StandardResInfo != null)
                    {
                        csv.Append(newline);
                        csv.Append(string.Format("{0}:", StringsManager.GetString("Standard_Resistance")));
                        csv.Append(separator);
                        csv.Append(readingData.StandardResInfo.Name);
                        csv.Append(separator);
                        csv.Append(readingData.StandardResInfo.SN);
                        csv.Append(separator);
                        csv.Append(readingData.StandardResInfo.ResistanceValue);
                        csv.Append(separator);
                        csv.Append(readingData.StandardResInfo.Note);
                    }

                    // Written when at least one environment value is a number, with NaN for the
                    // missing one.
                    if (!double.IsNaN(readingData.LabTemperature)
                        || !double.IsNaN(readingData.LabHumidity))
                    {
                        csv.Append(newline);
                        csv.Append(string.Format("{1}:{0}{2}{0}{3}:{0}{4}",
                            separator,
                            StringsManager.GetString("Environment_Test_Temperature"),
                            readingData.LabTemperature,
                            StringsManager.GetString("Environment_Test_Humidity"),
                            readingData.LabHumidity));
                    }

                    // The tolerance summary lists each segment tolerance string in its own column.
                    if (readingData.IsWithTolerance)
                    {
                        csv.Append(newline);
                        csv.Append(String.Format("{0}:", StringsManager.GetString("LANTAFEN_Apps_Tolerance")));
                        csv.Append(separator);
                        csv.Append(string.Join(separator.ToString(), readingData.ErrorInfo.SegmentErrorStrs));
                    }

                    // The UUT identification line is the same in every layout.
                    csv.Append(newline);
                    csv.Append("UUT");
                    csv.Append(separator);
                    csv.Append(StringsManager.GetString("LANTAFEN_Sensor_Name"));
                    csv.Append(separator);
                    csv.Append(readingData.UUTSensorName);

                    csv.Append(separator);
                    csv.Append(StringsManager.GetString("LANTAFEN_SN"));
                    csv.Append(separator);
                    csv.Append(readingData.UUTSensorSN);

                    csv.Append(newline);

                    #region Head

                    // A blank line is inserted before the table header, as in version 0.
                    csv.Append(newline);
                    csv.Append(string.Format("{0}({1})", StringsManager.GetString("LANTAFEN_Setpoint"), systemTemperatureUnit.Name));
                    csv.Append(separator);

                    // IsWithRef2Standard chooses between the two-reference and single-reference
                    // header. It must agree with the data branch chosen below.
                    if (readingData.IsWithRef2Standard)
                    {
                        // Ref-1 gets a temperature column in the system unit, followed by an
                        // unlabelled raw-value column headed "REF-1".
                        csv.Append(string.Format("REF-1({0})", systemTemperatureUnit.Name));
                        csv.Append(separator);
                        csv.Append(string.Format("REF-1"));
                        csv.Append(separator);
                        // The Ref-1 CJC header appears only when IsRef1WithCjc is set. The data
                        // rows add a CJC cell under the same flag.
                        if (readingData.IsRef1WithCjc)
                        {
                            csv.Append(string.Format("REF-1 CJC({0})", systemTemperatureUnit.Name));
                            csv.Append(separator);
                        }

                        csv.Append(string.Format("REF-2({0})", systemTemperatureUnit.Name));
                        // In the two-reference layout each reference gets a temperature column and
                        // an unlabelled raw-value column, plus a CJC column when its flag is set.
                        // The data rows below must emit the same number of separators per
                        // reference, or every later column shifts.
                        csv.Append(separator);
                        csv.Append(string.Format("REF-2"));
                        csv.Append(separator);
                        if (readingData.IsRef2WithCjc)
                        {
                            csv.Append(string.Format("REF-2 CJC({0})", systemTemperatureUnit.Name));
                            csv.Append(separator);
                        }
                    }
                    else
                    {
                        // In this single-reference header the raw REF column is always present.
                        // The version-0 layout adds it only when Ref1IsTempController is false.
                        csv.Append(string.Format("REF({0})", systemTemperatureUnit.Name));
                        csv.Append(separator);
                        csv.Append(string.Format("REF({0})", readingData.RefElecUnitName));
                        csv.Append(separator);
                        if (readingData.IsRef1WithCjc)
                        {
                            csv.Append(string.Format("REF CJC({0})", systemTemperatureUnit.Name));
                            csv.Append(separator);
                        }
                    }

                    // The UUT columns are the same for both reference layouts.
                    csv.Append(string.Format("UUT({0})", readingData.UUTUnitName));
                    csv.Append(separator);
                    if (readingData.IsUUTWithRawValue)
                    {
                        csv.Append(string.Format("UUT({0})", readingData.UUTElecUnitName));
                        csv.Append(separator);
                    }
                    if (readingData.IsUUTWithCjc)
                    {
                        csv.Append(string.Format("UUT CJC({0})", systemTemperatureUnit.Name));
                        csv.Append(separator);
                    }
                    // Ends the header row after its trailing separator.
                    csv.Append(newline);
                    #endregion

                    #region 数据

                    // This must test the same flag as the header above, or the data columns will
                    // not line up with their headings.
                    if (!readingData.IsWithRef2Standard)
                    {
                        #region 数据

                        // One block of ReadingCount rows per set point, like version 0.
                        for (int i = 0; i < readingData.SetPointCount; i++)
                        {
                            // A missing DataRef or DataTest entry becomes an empty array, so every
                            // row of that set point is padded instead of throwing.
                            DataCellPB[] DataRef = readingData.DataRef.Count > i ? readingData.DataRef[i].Data : new DataCellPB[] { };
                            DataCellPB[] DataTest = readingData.DataTest.Count > i ? readingData.DataTest[i].Data : new DataCellPB[] { };
                            for (int j = 0; j < readingData.ReadingCount; j++)
                            {
                                // Set point text uses 4 decimals, not fixed.
                                csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(readingData.SetPointsValue[i]), EnableRounding, 4, false));//平衡点
                                csv.Append(separator);

                                if (DataRef != null && DataRef.Length > j)
                                {
                                    csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(DataRef[j].TempValueCelsius), EnableRounding, 6, true));
                                    // The Ref-1 raw column is decided per set point through
                                    // IsRef1IsTempSources[i], while the header always reserves it
                                    // in this layout. The else branch still writes a separator, so
                                    // a temperature-source point leaves that cell blank instead of
                                    // dropping the column.
                                    if (!readingData.IsRef1IsTempSources[i])
                                    {
                                        // The raw reference cell is written for set points that do
                                        // not use a temperature source as Ref-1.
                                        csv.Append(separator);
                                        csv.Append(GetValueExportStr(DataRef[j].ElectricalValue, EnableRounding, 6, true));
                                    }
                                    else
                                    {
                                        csv.Append(separator);
                                    }
                                    // The CJC cell follows under the same flag as the REF CJC
                                    // header.
                                    if (readingData.IsRef1WithCjc)
                                    {
                                        csv.Append(separator);
                                        csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(DataRef[j].CJCValueCelsius), EnableRounding, 6, true));
                                    }
                                }
                                else
                                {
                                    // Padding for missing reference readings works as in version
                                    // 0: one separator for the temperature, plus one for CJC.
                                    csv.Append(separator);
                                    if (readingData.IsRef1WithCjc)
                                    {
                                        csv.Append(separator);
                                    }
                                }

                                // The separator between the reference group and the UUT group.
                                csv.Append(separator);
                                if (DataTest != null && DataTest.Length > j)
                                {
                                    // The UUT temperature is converted from Celsius to the system
                                    // unit with 6 fixed decimals.
                                    csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(DataTest[j].TempValueCelsius), EnableRounding, 6, true));
                                    if (readingData.IsUUTWithRawValue)
                                    {
                                        csv.Append(separator);
                                        csv.Append(GetValueExportStr(DataTest[j].ElectricalValue, EnableRounding, 6, true));
                                    }
                                    if (readingData.IsUUTWithCjc)
                                    {
                                        csv.Append(separator);
                                        csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(DataTest[j].CJCValueCelsius), EnableRounding, 6, true));
                                    }
                                }
                                else
                                {
                                    // Padding for a missing UUT reading: one separator, plus one
                                    // more when the CJC column is present.
                                    csv.Append(separator);
                                    if (readingData.IsUUTWithCjc)
                                    {
                                        csv.Append(separator);
                                    }
                                }
                                // Each reading row ends with a newline.
                                csv.Append(newline);
                            }
                        }

                        #endregion
                    }
                    else
                    {
                        #region 数据

                        // Two-reference rows: Ref-1 values come from DataRef and Ref-2 values from
                        // DataRef2. Each group pads with bare separators when a set point has
                        // fewer readings than ReadingCount, so the UUT columns stay aligned with
                        // the header.
                        for (int i = 0; i < readingData.SetPointCount; i++)
                        {
                            // Ref-1 readings for this set point. A missing entry becomes an empty
                            // array.
                            DataCellPB[] DataRef = readingData.DataRef.Count > i ? readingData.DataRef[i].Data : new DataCellPB[] { };
                            // DataRefRoot holds DataRef2, the Ref-2 readings. A missing entry
                            // becomes an empty array so the Ref-2 cells are padded.
                            DataCellPB[] DataRefRoot = readingData.DataRef2.Count > i ? readingData.DataRef2[i].Data : new DataCellPB[] { };
                            // UUT readings for this set point, handled as in the single-reference
                            // branch.
                            DataCellPB[] DataTest = readingData.DataTest.Count > i ? readingData.DataTest[i].Data : new DataCellPB[] { };
                            for (int j = 0; j < readingData.ReadingCount; j++)
                            {
                                // Every reading row starts with the set point, 4 decimals, not
                                // fixed.
                                csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(readingData.SetPointsValue[i]), EnableRounding, 4, false));//平衡点
                                csv.Append(separator);

                                if (DataRef != null && DataRef.Length > j)
                                {
                                    csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(DataRef[j].TempValueCelsius), EnableRounding, 6, true));
                                    // IsRef1IsTempSources is indexed directly, so it needs an
                                    // entry for every set point up to SetPointCount.
                                    if (!readingData.IsRef1IsTempSources[i])
                                    {
                                        csv.Append(separator);
                                        csv.Append(GetValueExportStr(DataRef[j].ElectricalValue, EnableRounding, 6, true));
                                    }
                                    else
                                    {
                                        csv.Append(separator);
                                    }
                                    if (readingData.IsRef1WithCjc)
                                    {
                                        // The header reserves a CJC column whenever IsRef1WithCjc
                                        // is set, but only set points flagged in IsRefWithCjcs
                                        // carry a value. The other points get an empty cell so the
                                        // column count matches the header.
                                        if (readingData.IsRefWithCjcs.Keys.Contains(i) && readingData.IsRefWithCjcs[i])
                                        {
                                            csv.Append(separator);
                                            csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(DataRef[j].CJCValueCelsius), EnableRounding, 6, true));
                                        }
                                        else
                                            csv.Append(separator);
                                    }
                                }
                                else
                                {
                                    // No Ref-1 reading for this row: one separator, plus one for
                                    // the CJC column when IsRef1WithCjc is set.
                                    csv.Append(separator);
                                    if (readingData.IsRef1WithCjc)
                                    {
                                        csv.Append(separator);
                                    }
                                }

                                // Divides the Ref-1 group from the Ref-2 group.
                                csv.Append(separator);
                                if (DataRefRoot != null && DataRefRoot.Length > j)
                                {
                                    // The Ref-2 temperature is converted from Celsius, with 6
                                    // fixed decimals.
                                    csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(DataRefRoot[j].TempValueCelsius), EnableRounding, 6, true));
                                    // Whether Ref-2 gets a raw value column depends on
                                    // Ref1IsTempController, not on a per-set-point flag. The
                                    // header always writes a "REF-2" column, so rows where this is
                                    // true get an empty cell there.
                                    if (!readingData.Ref1IsTempController)
                                    {
                                        csv.Append(separator);
                                        csv.Append(GetValueExportStr(DataRefRoot[j].ElectricalValue, EnableRounding, 6, true));
                                    }
                                    else
                                    {
                                        csv.Append(separator);
                                    }
                                    if (readingData.IsRef2WithCjc)
                                    {
                                        // Same rule as for Ref-1: CJC is written only for set
                                        // points flagged in IsRef2WithCjcs, and an empty cell is
                                        // written otherwise.
                                        if (readingData.IsRef2WithCjcs.Keys.Contains(i) && readingData.IsRef2WithCjcs[i])
                                        {
                                            csv.Append(separator);
                                            csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(DataRefRoot[j].CJCValueCelsius), EnableRounding, 6, true));
                                        }
                                        else
                                            csv.Append(separator);
                                    }
                                }
                                else
                                {
                                    // No Ref-2 reading for this row: one separator, plus one for
                                    // CJC when IsRef2WithCjc is set.
                                    csv.Append(separator);
                                    if (readingData.IsRef2WithCjc)
                                    {
                                        csv.Append(separator);
                                    }
                                }

                                // Divides the Ref-2 group from the UUT group.
                                csv.Append(separator);
                                if (DataTest != null && DataTest.Length > j)
                                {
                                    // The UUT columns are filled the same way as in the
                                    // single-reference branch.
                                    csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(DataTest[j].TempValueCelsius), EnableRounding, 6, true));
                                    if (readingData.IsUUTWithRawValue)
                                    {
                                        csv.Append(separator);
                                        csv.Append(GetValueExportStr(DataTest[j].ElectricalValue, EnableRounding, 6, true));
                                    }
                                    if (readingData.IsUUTWithCjc)
                                    {
                                        csv.Append(separator);
                                        csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(DataTest[j].CJCValueCelsius), EnableRounding, 6, true));
                                    }
                                }
                                else
                                {
                                    // Padding for a missing UUT reading, the same as in the
                                    // single-reference branch.
                                    csv.Append(separator);
                                    if (readingData.IsUUTWithCjc)
                                    {
                                        csv.Append(separator);
                                    }
                                }
                                // Ends the row. The next reading or set point starts on a new
                                // line.
                                csv.Append(newline);
                            }
                        }

                        #endregion
                    }

                    #endregion

                    #region 容差

                    // The tolerance table is the same as in version 0: one row per set point with
                    // the ∆t difference.
                    if (readingData.IsWithTolerance)
                    {
                        csv.Append(newline);
                        csv.Append(string.Format("{0}({1})", StringsManager.GetString("LANTAFEN_Setpoint"), systemTemperatureUnit.Name));
                        csv.Append(separator);
                        csv.Append(string.Format("∆t({0})", systemTemperatureUnit.Name));
                        csv.Append(newline);

                        for (int i = 0; i < readingData.SetPointCount; i++)
                        {
                            csv.Append(GetValueExportStr(systemTemperatureUnit.ConvertFromCelsius(readingData.SetPointsValue[i]), EnableRounding, 4, false));//平衡点
                            csv.Append(separator);
                            // Checks for null and for length, so set points without a tolerance
                            // result get an empty ∆t cell.
                            if (readingData.ErrorTemp != null && readingData.ErrorTemp.Count > i)
                            {
                                csv.Append(GetValueExportStr(TemperatureUnit.ConvertDiffFromCelsius(readingData.ErrorTemp[i].IndicationError, systemTemperatureUnit), EnableRounding, 4, true));
                            }
                            csv.Append(newline);
                        }
                    }
                    #endregion

                    #region SPRT信息

                    // The coefficient block is the same as in the other layouts and is written
                    // only when BaseCoe is present.
                    if (readingData.BaseCoe != null)
                    {
                        csv.Append(newline);
                        csv.Append(StringsManager.GetString("LANTAFEN_Apps_ReferenceIndex"));
                        csv.Append(newline);
                        csv.Append(StringsManager.GetString("LANTAFEN_Apps_SPRT_Item"));
                        csv.Append(separator);
                        csv.Append(StringsManager.GetString("LANTAFEN_Apps_SPRT_Value"));
                        csv.Append(newline);
                        for (int i = 0; i < readingData.BaseCoe.ParamDescription.Length; i++)
                        {
                            csv.Append(readingData.BaseCoe.ParamDescription[i]);
                            csv.Append(separator);
                            if (readingData.BaseCoe.Param.Length > i)
                            {
                                // Coefficients always use 5 places through DoubleNumConverter and
                                // ignore EnableRounding.
                                csv.Append(CsvFormatEx.FormatNumberText(DoubleNumConverter.Format(readingData.BaseCoe.Param[i], 5)));
                            }
                            csv.Append(newline);
                        }
                    }

                    #endregion
                }

                
            }
            catch
            {
                // Every exception inside the report, including indexing and null errors, ends
                // here. WriteToCSVFiles turns the null into a false result.
                return null;
            }
            // Reached only when the whole layout was built without an exception.
            return csv.ToString();
        }
        /// <summary>
        /// 获取Csv格式导出数值，会格式化小数点位数
        /// </summary>
        /// <param name="value">待格式化的数值</param>
        /// <param name="enableRounding">是否进行四舍五入操作</param>
        /// <param name="decimals">参与四舍五入的小数位数</param>
        /// <param name="isDecimalsTextFixed">是否固定小数位数显示</param>
        /// <returns>返回导出的内容</returns>
        private static string GetValueExportStr(double value, bool enableRounding, int decimals, bool isDecimalsTextFixed)
        {
            // With rounding, the value is formatted to the given decimals, and when
            // isDecimalsTextFixed is true trailing zeros are kept, for example 4 decimals giving
            // 12.5000. Without rounding, the full number is written unchanged.
            if (enableRounding)
            {
                // With rounding, the decimals argument sets the number of places.
                // isDecimalsTextFixed decides whether trailing zeros are kept.
                return CsvFormatEx.Format(value, decimals, isDecimalsTextFixed);
            }
            else
            {
                // Without rounding, decimals and isDecimalsTextFixed are ignored and the number is
                // written at full precision.
                return CsvFormatEx.FormatNumber(value);
            }
        }
#endregion
    }
}
