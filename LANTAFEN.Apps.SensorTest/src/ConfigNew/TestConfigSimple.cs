/*
 * Holds a configuration's descriptive data: its name, its creator, its file name without
 * directory, and the FileInfo of its file. LastUpdateTime is read from that FileInfo, so it only
 * reflects the file once IFileInfo has been assigned.
 */
using System;
using System.IO;
using Newtonsoft.Json;
namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
    public class TestConfigSimple
    {
        private string _configName = string.Empty;
        public string ConfigName
        {
            get { return _configName; }
            set { _configName = value; }
        }
        private string _creator = string.Empty;

        public string Creator
        {
            get { return _creator; }
            set { _creator = value; }
        }

        public DateTime LastUpdateTime
        {
            get
            {
                // With no FileInfo assigned, the current time is returned, so the value changes on
                // every read rather than staying fixed.
                if (IFileInfo != null)
                {
                    return IFileInfo.LastWriteTime;
                }
                return DateTime.Now;
            }
        }

        private string _fileNameWithoutDic = string.Empty;
        /// <summary>
        /// 文件名称：不包含路径,例如test.cfg
        /// </summary>
        public string FileNameWithoutDic
        {
            get { return _fileNameWithoutDic; }
            set { _fileNameWithoutDic = value; }
        }
        /// <summary>
        /// Stays null until set from outside, and LastUpdateTime falls back to the current time
        /// while it is null.
        /// </summary>
        private FileInfo _iFileInfo = null;
        public FileInfo IFileInfo
        {
            get { return _iFileInfo; }
            set { _iFileInfo = value; }
        }
    }

}
