// Stand-in for the outside helper library ToolsHelper (namespace ToolsHelper.RegisterInfo): the
// program's identity, licence state, trial quotas and the support checks of the desktop library
// and of the device OS.
//
// Licence: this copy is unregistered and stays so. There is no licence store; RegisterClass refuses
// every code, and GetRegisterInfo always finds the copy unregistered. The trial quotas ImportNum and
// ExportNum are fixed numbers. The edition is the ordinary one (ProgramType.Normal).
//
// Support ranges: the desktop library's version (CommonTools.ReadLibraryVersion, from "version.txt"
// in the TRANSFERUI_LIBRARY_DIR folder) must be at least 10.0 and below 13.0; the device OS version
// must be at least 3.0 and below 18.0 (a device that reports no OS version is not checked).
using System;
using System.IO;
using System.Reflection;
using ToolsHelper.Tool;

namespace ToolsHelper.RegisterInfo
{
    /// <summary>
    /// 程序名称
    /// </summary>
    public enum AppNameEnum
    {
        TransferUI,
        Trans,
        PodTrans,
        PhoneTrans,
        IpcTrans,
        ePodTrans,
        ePhoneTrans,
        evPodTrans,
        iPodTransfer,
        DemoiPodTransfer,
        APPNameIpod,
        APPNameIpod_mini,
        iPodLo,
        PhoneTrans_iOS,
        PhoneTrans_Android,
        Company_Mac_WebSiteEdition,
        Personal_Win_WebsiteEdition
    }

    /// <summary>
    /// 程序版本类型；Normal 为普通版
    /// </summary>
    public enum ProgramType
    {
        Normal,
        Trial,
        Free,
        rdm,
        Business,
        Wholesale,
        TransferWithoutiTunes,
        ipodTransferBackup,
        iMediaSecretary
    }

    /// <summary>
    /// 程序基本信息
    /// </summary>
    public class ProgramBaseInfo
    {
        public AppNameEnum AppName { get; internal set; }

        /// <summary>
        /// 程序版本，可用 System.Version 解析
        /// </summary>
        public string AppVersion { get; internal set; }

        public ProgramType AppType { get; internal set; }
    }

    public class SoftwareInfo
    {
        const int TrialImportNum = 20;
        const int TrialExportNum = 20;

        static readonly Version MinLibraryVersion = new Version(10, 0);
        static readonly Version LibraryVersionLimit = new Version(13, 0);
        static readonly Version MinDeviceOSVersion = new Version(3, 0);
        static readonly Version DeviceOSVersionLimit = new Version(18, 0);

        private static SoftwareInfo _softwareInfo;
        private static readonly object _locker = new object();

        private SoftwareInfo()
        {
            Assembly program = Assembly.GetEntryAssembly() ?? typeof(SoftwareInfo).Assembly;
            ProgramBaseInfo = new ProgramBaseInfo
            {
                AppName = AppNameEnum.TransferUI,
                AppVersion = program.GetName().Version.ToString(),
                AppType = ProgramType.Normal
            };
            ProductName = "TransferUI";
            try
            {
                ReleaseTime = File.GetLastWriteTime(program.Location).ToString("yyyy-MM-dd");
            }
            catch (Exception)
            {
                ReleaseTime = "";
            }
            GetRegisterInfo();
        }

        public static SoftwareInfo getInstence()
        {
            lock (_locker)
            {
                if (_softwareInfo == null)
                {
                    _softwareInfo = new SoftwareInfo();
                }
                return _softwareInfo;
            }
        }

        /// <summary>
        /// 设备日志路径
        /// </summary>
        public static string CalrivioDevicePath { get; set; }

        public ProgramBaseInfo ProgramBaseInfo { get; private set; }

        public string ProductName { get; private set; }

        /// <summary>
        /// 发布日期（程序文件的日期）
        /// </summary>
        public string ReleaseTime { get; private set; }

        /// <summary>
        /// 是否已注册
        /// </summary>
        public bool IsRegister { get; private set; }

        /// <summary>
        /// 是否仍需注册
        /// </summary>
        public bool IsNeedRegister { get; private set; }

        /// <summary>
        /// 未注册时每台设备可导入的次数
        /// </summary>
        public int ImportNum
        {
            get { return TrialImportNum; }
        }

        /// <summary>
        /// 未注册时每台设备可导出的次数
        /// </summary>
        public int ExportNum
        {
            get { return TrialExportNum; }
        }

        public string iTunesMobileDeviceDllPath
        {
            get { return LibraryFile("iTunesMobileDevice.dll"); }
        }

        public string AirTrafficHostDllPath
        {
            get { return LibraryFile("AirTrafficHost.dll"); }
        }

        public string iTunesDllPath
        {
            get { return LibraryFile("iTunes.dll"); }
        }

        /// <summary>
        /// Full path of a component in the desktop library's folder; empty when no folder is set.
        /// </summary>
        static string LibraryFile(string name)
        {
            string dir = CommonTools.GetLibraryFolder();
            return string.IsNullOrEmpty(dir) ? "" : Path.Combine(dir, name);
        }

        /// <summary>
        /// 读取注册状态：没有注册信息存储，本副本始终未注册
        /// </summary>
        public void GetRegisterInfo()
        {
            IsRegister = false;
            IsNeedRegister = true;
        }

        /// <summary>
        /// 桌面媒体库的版本不低于本程序支持的最低版本
        /// </summary>
        public bool CheckiTunesIsSupportedBySoftware()
        {
            Version version = CommonTools.ReadLibraryVersion();
            return version != null && version >= MinLibraryVersion;
        }

        /// <summary>
        /// 桌面媒体库的版本比本程序支持的更新（或无法读取）
        /// </summary>
        public bool CheckSoftwareIsNotSupportiTunesNew()
        {
            Version version = CommonTools.ReadLibraryVersion();
            return version == null || version >= LibraryVersionLimit;
        }

        /// <summary>
        /// 设备系统版本在支持范围内
        /// </summary>
        public bool CheckSoftwareSupportIOS(string deviceOsVersion)
        {
            if (string.IsNullOrEmpty(deviceOsVersion))
            {
                return true;
            }
            string text = deviceOsVersion.Trim();
            if (text.IndexOf('.') < 0)
            {
                text += ".0";
            }
            Version version;
            if (!Version.TryParse(text, out version))
            {
                return false;
            }
            return version >= MinDeviceOSVersion && version < DeviceOSVersionLimit;
        }
    }
}
