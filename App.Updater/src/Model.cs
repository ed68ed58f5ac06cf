/*
 * Plain data types for the updater. UpdateOptions stores the switches and identifiers that steer
 * an update, FileOptionMode lists file and directory operations, and FlashFileType is the image
 * kind read from a flash file header. The relative-path copy modes are the plain copy modes plus
 * 10, which gives 11 and 12. UpdateOptions only stores values; nothing here checks them or acts on
 * them.
 */
using System.Collections.Generic;

namespace App.Updater
{
    public class UpdateOptions
    {
        /// <summary>
        /// Firmware and hardware matching, result display and confirmation default to on. Factory
        /// restore, forced junction update and registry initialization default to off. Language,
        /// SNLists and both option lists stay null until assigned, so readers must allow for null.
        /// </summary>
        public UpdateOptions()
        {
            MatchFirmware = true;
            MatchHardware = true;
            ShowResult = true;
            NeedConfirm = true;
            PID = 0x011E;
            VID = 0x2E19;
            FactoryRestore = false;
            ForceJunctionUpdate = false;
            InitializeRegistry = false;
        }

        private bool _MatchFirmware;

        public bool MatchFirmware
        {
            get { return _MatchFirmware; }
            set { _MatchFirmware = value; }
        }

        private bool _MatchHardware;
        public bool MatchHardware
        {
            get { return _MatchHardware; }
            set { _MatchHardware = value; }
        }

        private bool _forcedJunctionUpdate;
        public bool ForceJunctionUpdate
        {
            get { return _forcedJunctionUpdate; }
            set { _forcedJunctionUpdate = value; }
        }

        private bool _ShowResult;
        public bool ShowResult
        {
            get { return _ShowResult; }
            set { _ShowResult = value; }
        }

        private bool _NeedConfirm;
        public bool NeedConfirm
        {
            get { return _NeedConfirm; }
            set { _NeedConfirm = value; }
        }

        private bool _InitializeRegistry = false;
        public bool InitializeRegistry
        {
            get { return _InitializeRegistry; }
            set { _InitializeRegistry = value; }
        }

        private ushort _VID;
        public ushort VID
        {
            get { return _VID; }
            set { _VID = value; }
        }

        private ushort _PID;
        public ushort PID
        {
            get { return _PID; }
            set { _PID = value; }
        }
        private string _Language;
        public string Language
        {
            get { return _Language; }
            set { _Language = value; }
        }

        /// <summary>
        /// Null unless a caller assigns a list; the constructor does not create one.
        /// </summary>
        private List<FileOption> _FileOptions;

        public List<FileOption> FileOptions
        {
            get { return _FileOptions; }
            set { _FileOptions = value; }
        }

        private bool _FactoryRestore;
        public bool FactoryRestore
        {
            get { return _FactoryRestore; }
            set { _FactoryRestore = value; }
        }

        private List<ProfileOption> _ProfileOptions;

        public List<ProfileOption> ProfileOptions
        {
            get { return _ProfileOptions; }
            set { _ProfileOptions = value; }
        }

        private string _SNLists;
        public string SNLists
        {
            get { return _SNLists; }
            set { _SNLists = value; }
        }
    }

    /// <summary>
    /// 升级文件搜索模式
    /// </summary>
    public enum FileOptionMode
    {
        /// <summary>
        /// 未定义文件搜索方式
        /// </summary>
        None = 0x00,
        /// <summary>
        /// 文件拷贝,根目录文件
        /// </summary>
        CopyFile = 0x01,
        /// <summary>
        /// 文件拷贝,需要递归查找文件
        /// </summary>
        CopyDirectory = 0x02,
        /// <summary>
        /// 文件删除
        /// </summary>
        DeleteFile = 0x03,
        /// <summary>
        /// 目录删除
        /// </summary>
        DeleteDirectory = 0x04,

        /// <summary>
        /// 文件拷贝,根目录文件,相对路径
        /// </summary>
        CopyFileRelativePath = 0x01 + 10,
        /// <summary>
        /// 文件拷贝,需要递归查找文件,相对路径
        /// </summary>
        CopyDirectoryRelativePath = 0x02 + 10
    }

    /// <summary>
    /// EIWare's header readers set this from the start address: 0x3C0000 gives Electricity,
    /// 0x200000 gives FPGA, and any other value or a read error gives Unknow.
    /// </summary>
    public enum FlashFileType
    {
        Electricity,
        FPGA,
        Unknow = 0xFF
    } 
}
