/*
 * Sensor-test application that opens the task manager dialog, clears stored data on factory
 * restore and serves saved results over SCPI. The SCPI handlers registered in
 * InitializeApplicationCommands count, list, search, fetch and delete items under
 * DataStorageHelper.DataSaveDic. An item is either a result subdirectory whose name fits the
 * station pattern or a ".pb" file inside one such directory. Handlers that accept a
 * caller-supplied path check it with IsUnderDataSaveDic before touching disk, and SearchFileInfo
 * scans only DataSaveDic's own subdirectories. Every handler writes its reply to ScpiListener's
 * output buffer, and failures go through AddMessageToErrorQueue.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Newtonsoft.Json;
using SelreFen.Application.Core;
using SelreFen.Protocols.SCPI;
using SelreFen.CRC;
using LANTAFEN.Apps.AppBase;
using LANTAFEN.Apps.SensorTest.UI;
using LANTAFEN.UI.Base;
using Config = LANTAFEN.Apps.SensorTest.ConfigNew;
using Data = LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.DataManager;
using LANTAFEN.Resources;
using LANTAFEN.Core;
using LANTAFEN.Core.Settings;
using LANTAFEN.Core.Module;

namespace LANTAFEN.Apps.SensorTest
{
    public class SensorTestApp : ApplicationBase
    {
        public override string AppName
        {
            get { return StringsManager.GetString("LANTAFEN_Apps_SensorTest"); }
        }

        public override System.Drawing.Image AppImage
        {
            get { return ImagesManager.SensorTest; }
        }

        /// <summary>
        /// Shows the task manager form modally, borrowing the shared status bar for the duration of
        /// the dialog and putting it back afterwards.
        /// </summary>
        public override void Open()
        {
            using (TestTaskManagerForm form = new TestTaskManagerForm())
            {
                // Parent, location and title are saved first so the shared status bar can be
                // returned exactly as it was once the dialog closes.
                Control p = ucStatusBar.Entity.Parent;
                Point l = ucStatusBar.Entity.Location;
                string t = ucStatusBar.Entity.lbTitle.Text;

                ucStatusBar.Entity.Parent = form;
                ucStatusBar.Entity.Location = new Point(0, 0);
                ucStatusBar.Entity.Style = StatusBarStyle.Simple;
                ucStatusBar.Entity.lbTitle.Text = AppName;
                SystemSettings.Nplc = 1000;
                ChannelSettingsForm.Entity.SupportHighPrecision = IsSupportHighPrecision;

                // ShowDialog blocks until the form closes, so the restore steps below run only
                // after the user leaves the app.
                form.ShowDialog();

                // The bar is moved back to its old parent before the using block disposes the
                // form; left as a child, it would be disposed along with the form's controls.
                ucStatusBar.Entity.Parent = p;
                ucStatusBar.Entity.Location = l;
                ucStatusBar.Entity.Style = StatusBarStyle.Normal;
                ucStatusBar.Entity.lbTitle.Text = t;
            }
        }

        /// <summary>
        /// Deletes the temporary data folder and the config folder for any role, and deletes saved
        /// results only for ADMIN. Each deletion is tried on its own and its errors are swallowed,
        /// so one failure does not stop the next.
        /// </summary>
        public override void FactoryRestore(Roles role)
        {
            if (Directory.Exists(DataStorageHelper.DataTempDic))
            {
                try
                {
                    Directory.Delete(DataStorageHelper.DataTempDic, true);
                }
                catch { } 
            }

            if (Directory.Exists(Config.TestConfig.ConfigDicPath))
            {
                try
                {
                    Directory.Delete(Config.TestConfig.ConfigDicPath, true);
                }
                catch { }
            }

            // Saved test results survive a restore unless the caller is an administrator.
            if (role == Roles.ADMIN)
            {
                if (Directory.Exists(DataStorageHelper.DataSaveDic))
                {
                    try
                    {
                        Directory.Delete(DataStorageHelper.DataSaveDic, true);
                    }
                    catch { }
                }
            }
        }

        public override bool DataEnable
        {
            get { return true; }
        }

        public override string DataDicPath
        {
            get { return DataStorageHelper.DataSaveDic; }
        }

        public override string GetCsvStr(string pbPath, bool EnableRounding)
        {
            return DataStorageHelper.GetStr(pbPath, EnableRounding);
        }

        /// <summary>
        /// Maps each SCPI pattern to its handler. Bracketed parts are optional, and each handler
        /// reads the parameters by position in ParamInfo, so an optional parameter still takes its
        /// slot.
        /// </summary>
        public override SCommand[] InitializeApplicationCommands()
        {
            SCommand[] commandArray = new SCommand[]{
                new SCommand( "[APPLication:]TDATa:COUNt:SE? [<QuoteStr>]",                                 new OnCommandEventHandler(GetDataCount)),
                new SCommand( "JSON:[APPLication:]TDINfo:SE? <Numeric>,<Numeric>[,<QuoteStr>]",             new OnCommandEventHandler(GetFileInfoList)),
                new SCommand( "PB:[APPLication:]TDATa:SE? <QuoteStr>[,<QuoteStr>]",                         new OnCommandEventHandler(GetDataPB)),
                new SCommand( "DELete:[APPLication:]TDATa:SE <QuoteStr>[,<QuoteStr>]",                      new OnCommandEventHandler(DeleteFile)),
                new SCommand( "SEARch:JSON:[APPLication:]TDINfo:SE? <QuoteStr>",                            new OnCommandEventHandler(SearchFileInfo))
            };
            return commandArray;
        }

        /// <summary>
        /// Drops the first and last characters without checking that they are quotes, for example
        /// "\"abc\"" becomes "abc". Input of two characters or fewer, such as an empty quoted
        /// string, yields an empty string.
        /// </summary>
        private static string TrimQuoteStr(string value)
        {
            string ret = string.Empty;
            if (value.Length > 2)
            {
                ret = value.Substring(1, value.Length - 2);
            }

            return ret;
        }

        /// <summary>
        /// Resolves both paths to absolute form and strips trailing separators. It then accepts the
        /// path only if it equals the root or starts with the root plus a separator. The added
        /// separator keeps a sibling such as "Data2" from passing as inside "Data". An empty root
        /// resolves to the current directory, and any exception from path resolution yields false.
        /// </summary>
        private static bool IsUnderDataSaveDic(string path)
        {
            try
            {
                string root = DataStorageHelper.DataSaveDic;
                string rootFull = Path.GetFullPath(string.IsNullOrEmpty(root) ? "." : root).TrimEnd('\\', '/');
                string full = Path.GetFullPath(path).TrimEnd('\\', '/');
                return full.Equals(rootFull, StringComparison.OrdinalIgnoreCase)
                    || full.StartsWith(rootFull + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The single parameter is a quoted Base64 blob holding a serialized search condition. Any
        /// exception, including bad Base64, returns false without writing a reply or queuing an
        /// error.
        /// </summary>
        private static bool SearchFileInfo(CommandInfo commandInfo)
        {
            try
            {
                AppsSearchCondition asc = AppsSearchCondition.DeserializeSearchCondition(Convert.FromBase64String(TrimQuoteStr(commandInfo.ParamInfo[0].Value)));
                SensorSearchCondition ssc = null;
                // Only the sensor-specific condition is accepted; any other condition type is a
                // parameter error.
                if (asc is SensorSearchCondition)
                {
                    ssc = (SensorSearchCondition)asc;
                }
                else 
                {
                    AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
                    return false;
                }

                string upath = DataStorageHelper.DataSaveDic;
                List<FileResultItem> result = new List<FileResultItem>();

                if (Directory.Exists(upath))
                {
                    DirectoryInfo root = new DirectoryInfo(upath);

                    List<FileResultItem> tmp = new List<FileResultItem>();
                    // Every direct subdirectory is collected, with no station-name filter as in
                    // GetFileInfoList. Directories that GetDirectoryInfo rejects are skipped
                    // before the condition filters the rest.
                    DirectoryInfo[] direcInfos = root.GetDirectories();
                    foreach (DirectoryInfo info in direcInfos)
                    {
                        FileResultItem item = new FileResultItem();
                        if (FileResultItem.GetDirectoryInfo(info.FullName, ref item))
                        {
                            tmp.Add(item);
                        }
                    }

                    result = SensorSearchCondition.SensorConfromedSearching(tmp, ssc);                   
                }

                // When the save folder does not exist, the reply is an empty JSON array.
                string jstr = JsonConvert.SerializeObject(result);          
                ScpiListener.Entity.WriteToOutBuffer(jstr);
                return true;
            }
            catch 
            {
                return false;
            }      
        }

        /// <summary>
        /// Deletes one file, or the whole folder when no file name is given, and replies "True" or
        /// "False" in every outcome. Failed outcomes also queue an execution error.
        /// </summary>
        private static bool DeleteFile(CommandInfo commandInfo)
        {
            string folder = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            string filen = string.Empty;

            if (commandInfo.ParamInfo[1].Value != string.Empty)
            {
                filen = TrimQuoteStr(commandInfo.ParamInfo[1].Value.ToString());
            }

            // The folder name is appended directly to DataSaveDic with no separator added here.
            string folderPath = DataStorageHelper.DataSaveDic + folder;
            string fullPath = DataStorageHelper.DataSaveDic + folder + "\\" + filen;

            try
            {
                if (IsUnderDataSaveDic(folderPath) && Directory.Exists(folderPath))
                {
                    if (filen != string.Empty)
                    {
                        if (IsUnderDataSaveDic(fullPath) && File.Exists(fullPath))
                        {
                            File.Delete(fullPath);
                            ScpiListener.Entity.WriteToOutBuffer("True");
                            return true;
                        }
                        else
                        {
                            AddMessageToErrorQueue(ExecutionError.File_name_not_found, commandInfo);
                            ScpiListener.Entity.WriteToOutBuffer("False");
                            return false;
                        }
                    }
                    else
                    {
                        // An empty or "." folder name resolves to the save root itself. That case
                        // is refused so the command cannot wipe every stored result.
                        if (Path.GetFullPath(folderPath).TrimEnd('\\', '/').Equals(Path.GetFullPath(DataStorageHelper.DataSaveDic).TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase))
                        {
                            AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
                            ScpiListener.Entity.WriteToOutBuffer("False");
                            return false;
                        }
                        Directory.Delete(folderPath, true);
                        ScpiListener.Entity.WriteToOutBuffer("True");
                        return true; 
                    }
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.File_name_not_found, commandInfo);
                    ScpiListener.Entity.WriteToOutBuffer("False");
                    return false;
                }
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                ScpiListener.Entity.WriteToOutBuffer("False");
                return false;
            }
           
        }

        /// <summary>
        /// Replies with "SEPBDataSaveModel", the quoted Base64 data and the quoted checksums,
        /// comma-separated. With a file name it sends that one file. Without one it sends every
        /// ".pb" file in the folder, each joined by commas inside one quoted string, with a
        /// matching checksum list in the same order. Error branches queue an error but write no
        /// reply.
        /// </summary>
        private static bool GetDataPB(CommandInfo commandInfo)
        {
            string folder = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            string filen = string.Empty;

            if (commandInfo.ParamInfo[1].Value != string.Empty)
            {
                filen = TrimQuoteStr(commandInfo.ParamInfo[1].Value.ToString());
            }

            ushort sum;
            String targetPath = DataStorageHelper.DataSaveDic + folder + "\\" + filen;
            String folderPath = DataStorageHelper.DataSaveDic + folder;

            if (IsUnderDataSaveDic(folderPath) && Directory.Exists(folderPath))
            {
                // The second parameter must be present and still non-empty after stripping its
                // quotes to count as a file name. Otherwise the whole folder is returned.
                if (!string.IsNullOrEmpty(commandInfo.ParamInfo[1].Value) && !string.IsNullOrEmpty(filen))
                {
                    if (IsUnderDataSaveDic(targetPath) && File.Exists(targetPath))
                    {
                        string ret = string.Empty;
                        using (FileStream FS = new FileStream(targetPath, FileMode.Open, FileAccess.Read))
                        {
                            byte[] byteArray = new byte[FS.Length];
                            FS.Read(byteArray, 0, byteArray.Length);
                            ret = Convert.ToBase64String(byteArray);

                            CRCEntity crcEntity = new CRCEntity(CRCCoding.Cycle);
                            // The checksum is cast to ushort, so only its low 16 bits are sent.
                            sum = (ushort)crcEntity.Sum(byteArray);
                        }

                        ret = "\"" + ret + "\"";
                        var sumRet = "\"" + sum.ToString() + "\"";
                        ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", typeof(Data.SEPBDataSaveModel).Name, ret, sumRet));
                        return true;
                    }
                    else
                    {
                        AddMessageToErrorQueue(ExecutionError.File_name_not_found, commandInfo);
                        return false;
                    }
                }
                else
                {
                    
                    // GetFiles has no defined order, so the Base64 list and the checksum list rely
                    // on sharing this one loop to stay aligned.
                    DirectoryInfo root = new DirectoryInfo(folderPath);
                    FileInfo[] files = root.GetFiles();

                    StringBuilder retALL = new StringBuilder();
                    StringBuilder retSumALL = new StringBuilder(); 

                    retALL.Append("\"");
                    retSumALL.Append("\"");

                    int iLoop = 0;
               
                    foreach (FileInfo file in files)
                    {
                        if (file.Name.EndsWith(".pb", StringComparison.OrdinalIgnoreCase))
                        {
                            CRCEntity crcEntity = new CRCEntity(CRCCoding.Cycle);
                            
                            // iLoop counts only ".pb" files and decides whether a comma separator
                            // goes first. With three files the data reads "\"A,B,C\"" and the sums
                            // read "\"s1,s2,s3\"".
                            if (iLoop == 0)
                            {
                                using (FileStream FS = new FileStream(file.FullName, FileMode.Open, FileAccess.Read))
                                {
                                    byte[] byteArray = new byte[FS.Length];
                                    FS.Read(byteArray, 0, byteArray.Length);
                                    retALL.Append(Convert.ToBase64String(byteArray));
                                    retSumALL.Append((ushort)crcEntity.Sum(byteArray));
                                }

                            }
                            else
                            {
                                using (FileStream FS = new FileStream(file.FullName, FileMode.Open, FileAccess.Read))
                                {
                                    byte[] byteArray = new byte[FS.Length];
                                    FS.Read(byteArray, 0, byteArray.Length);                               
                                    retALL.Append(",");
                                    retALL.Append(Convert.ToBase64String(byteArray));

                                    retSumALL.Append(",");
                                    retSumALL.Append((ushort)crcEntity.Sum(byteArray));
                                }

                            }

                            iLoop++;
                        }
                    }

                    // A folder with no ".pb" files still gets a reply, with two empty quoted
                    // strings.
                    retALL.Append("\"");
                    retSumALL.Append("\""); 
                  
                    ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", typeof(Data.SEPBDataSaveModel).Name, retALL.ToString(), retSumALL.ToString()));
                    return true;
                }
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.File_name_not_found, commandInfo);
                return false;
            }     
        }

        /// <summary>
        /// Replies with a JSON page of result entries. With a folder name it lists that folder's
        /// ".pb" files. Without one it lists the station result directories in the save root. Both
        /// counts are parsed with int.Parse.
        /// </summary>
        private static bool GetFileInfoList(CommandInfo commandInfo)
        {
            int firstFileNum = int.Parse(commandInfo.ParamInfo[0].Value.ToString());
            int maxFileNumber = int.Parse(commandInfo.ParamInfo[1].Value.ToString());
            string file2search = string.Empty;

            if (commandInfo.ParamInfo[2].Value != string.Empty)
            {
                file2search = TrimQuoteStr(commandInfo.ParamInfo[2].Value);
            }

            // Paging is 1-based: items with index i where first <= i < first + max are kept. For
            // example, 3,5 returns items 3 to 7, and 11,5 returns items 11 to 15. Negative values
            // are rejected.
            if (firstFileNum < 0 || maxFileNumber < 0)
            {
                AddMessageToErrorQueue(ExecutionError.Parameter_error, commandInfo);
                return false; 
            }

            string upath = DataStorageHelper.DataSaveDic + file2search;
            List<FileResultItem> result = new List<FileResultItem>();

            if (IsUnderDataSaveDic(upath) && Directory.Exists(upath))
            {
                DirectoryInfo root = new DirectoryInfo(upath);

                List<FileResultItem> tmp = new List<FileResultItem>();

                if (!string.IsNullOrEmpty(file2search))             //查找指定目录下的文件
                {
                    FileInfo[] fileTmp = root.GetFiles();
                    // The files are sorted by creation time, then reversed, so page numbering
                    // starts at the newest file.
                    List<FileInfo> file = fileTmp.OrderBy(x => x.CreationTime).Reverse().ToList();
                    // The counter starts at 1, so a start of 0 behaves like 1 with one fewer item;
                    // for example, 0,5 keeps items 1 to 4.
                    int iLoop = 1;

                    foreach (FileInfo info in file)
                    {
                        if (info.Name.EndsWith(".pb", StringComparison.OrdinalIgnoreCase))
                        {
                            FileResultItem item = new FileResultItem();
                            if (FileResultItem.GetFileInfo(info.FullName, ref item))
                            {
                                if (iLoop >= firstFileNum && iLoop < firstFileNum + maxFileNumber)
                                {
                                    tmp.Add(item);
                                }
                            }
                            // The counter advances for every ".pb" file, even when GetFileInfo
                            // fails, so an unreadable file still takes up a page slot.
                            iLoop++;
                        }
                    }
                }
                else                                                //查找设备保存的结果文件
                {
                    DirectoryInfo[] direcInfos = root.GetDirectories();
                    // Accepts names that start with letters, an underscore and a digit. For
                    // example, "ST_3x" matches, while "3_ST" and "ST-3" do not.
                    Regex rgx = new Regex(@"^[a-zA-Z]+_[0-9]");

                    int iLoop = 1;
                    foreach (DirectoryInfo info in direcInfos)
                    {
                        if (rgx.IsMatch(info.Name))                 //以工位名开头的子目录名为一个条结果目录
                        {
                            FileResultItem item = new FileResultItem();
                            // Only the directory name is passed here, while SearchFileInfo passes
                            // the full path.
                            if (FileResultItem.GetDirectoryInfo(info.Name, ref item))
                            {
                                if (iLoop >= firstFileNum && iLoop < firstFileNum + maxFileNumber)
                                {
                                    tmp.Add(item);
                                }   
                            }
                            iLoop++;
                        }
                    }
                }

                // A path outside the save root or a missing folder leaves the result empty, and
                // the reply is an empty JSON array with a true return.
                result = tmp;                
            }

            string jresult = JsonConvert.SerializeObject(result);                       
            ScpiListener.Entity.WriteToOutBuffer(jresult);
            return true;
        }

        /// <summary>
        /// Counts the same items GetFileInfoList would list: ".pb" files in the named folder, or
        /// station result directories in the save root. It replies 0 when the path is missing or
        /// outside the save root.
        /// </summary>
        private static bool GetDataCount(CommandInfo commandInfo)
        {
            int ret = 0;
            string file2search = string.Empty;

            if (commandInfo.ParamInfo[0].Value != string.Empty)
            {
                file2search = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            }

            string uPath = DataStorageHelper.DataSaveDic + file2search;
            
            if (IsUnderDataSaveDic(uPath) && Directory.Exists(uPath))
            {
                if (!string.IsNullOrEmpty(file2search))    //查找指定目录下的文件
                {
                    DirectoryInfo root = new DirectoryInfo(uPath);
                    FileInfo[] file = root.GetFiles();

                    foreach (FileInfo info in file)
                    {
                        if (info.Name.EndsWith(".pb", StringComparison.OrdinalIgnoreCase))
                        {
                            ret++;
                        }
                    }
                }
                else
                {
                    DirectoryInfo root = new DirectoryInfo(uPath);
                    DirectoryInfo[] direcInfos = root.GetDirectories();
                    Regex rgx = new Regex(@"^[a-zA-Z]+_[0-9]");
                    foreach (DirectoryInfo info in direcInfos)
                    {
                        if (rgx.IsMatch(info.Name))                 //以工位名开头的子目录名为一个条结果目录
                        {
                            ret++;
                        }
                    }
                 }     
            }           
                  
            ScpiListener.Entity.WriteToOutBuffer(ret.ToString());
            return true;
        }

        /// <summary>
        /// Sounds the error beep and queues an SCPI error entry. The entry holds the numeric error
        /// code, then a quoted string with the enum name, its underscores turned to spaces, and the
        /// original header and parameters after a semicolon. For example, Parameter_error appears
        /// as "Parameter error".
        /// </summary>
        private static void AddMessageToErrorQueue(ExecutionError error, CommandInfo commandInfo)
        {
            BeepError();
            string programName = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);
            string scpiMessage = string.Format("{0},\"{1};{2}\"", (int)error, error.ToString().Replace("_", " "), programName.Trim());
            ScpiListener.Entity.AddItemToErrorQueue(scpiMessage, ErrorType.ExecutionError);
        }

        private static void BeepError()
        {
            Sound.Error();
        }       
    }
}
