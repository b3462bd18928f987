// Stand-in for the outside device library CalrivioPodLib (namespaces ConfigerPlists,
// Converter.DeviceConfig, Converter.MediaEntity): per-device settings, each kept in a property
// list file in the device folder (AppConfig.plist, Config.plist, WifiConfig.plist,
// RingtoneConfig.plist). A missing or unreadable file gives the defaults.
using System;
using System.IO;
using System.Threading;
using Claunia.PropertyList;
using CalrivioPodLib.Converter.MediaEntity;
using IPhoneConnector;

namespace CalrivioPodLib
{
    /// <summary>
    /// One settings property list of a device.
    /// </summary>
    internal class DevicePlist
    {
        private readonly string _path;
        private readonly NSDictionary _values;

        public DevicePlist(IPod ipod, string fileName)
        {
            _path = Path.Combine(ipod.FolderPath, fileName);
            try
            {
                _values = File.Exists(_path) ? PropertyListParser.Parse(new FileInfo(_path)) as NSDictionary : null;
            }
            catch (Exception)
            {
                _values = null;
            }
            if (_values == null)
            {
                _values = new NSDictionary();
            }
        }

        public bool GetBool(string key, bool fallback)
        {
            NSNumber value = _values.ContainsKey(key) ? _values[key] as NSNumber : null;
            return value == null ? fallback : value.ToBool();
        }

        public double GetDouble(string key, double fallback)
        {
            NSNumber value = _values.ContainsKey(key) ? _values[key] as NSNumber : null;
            return value == null ? fallback : value.ToDouble();
        }

        public T GetEnum<T>(string key, T fallback) where T : struct
        {
            NSString value = _values.ContainsKey(key) ? _values[key] as NSString : null;
            T result;
            return value != null && Enum.TryParse(value.Content, out result) ? result : fallback;
        }

        public void Set(string key, object value)
        {
            _values[key] = value is Enum ? new NSString(value.ToString()) : NSObject.Wrap(value);
        }

        public void Save()
        {
            PropertyListParser.SaveAsXml(_values, new FileInfo(_path));
        }
    }
}

namespace CalrivioPodLib.Converter.MediaEntity
{
    /// <summary>
    /// Target format of converted files; VideoOrg and AudioOrg keep the original.
    /// </summary>
    public enum MediaFormatEnum
    {
        VideoOrg,
        MPEG4,
        H264Mp4,
        AudioOrg,
        AAC,
        Mp3
    }

    public enum QualityTypeEnum
    {
        High,
        Low
    }
}

namespace CalrivioPodLib.ConfigerPlists
{
    /// <summary>
    /// App transfer settings (AppConfig.plist).
    /// </summary>
    public class AppConfigPlist
    {
        const string FileName = "AppConfig.plist";
        private readonly DevicePlist _plist;

        public AppConfigPlist(IPod ipod)
        {
            _plist = new DevicePlist(ipod, FileName);
        }

        public ArchiveTypeEnum AppExportToiTunesType { get { return _plist.GetEnum("AppExportToiTunesType", ArchiveTypeEnum.IPhoneOS); } }
        public ArchiveTypeEnum AppExportToPCType { get { return _plist.GetEnum("AppExportToPCType", ArchiveTypeEnum.IPhoneOS); } }
        public ArchiveTypeEnum AppExportToDeviceType { get { return _plist.GetEnum("AppExportToDeviceType", ArchiveTypeEnum.IPhoneOS); } }
        public bool IsAppImportJustData { get { return _plist.GetBool("IsAppImportJustData", true); } }
        public bool IsAppUpgrade { get { return _plist.GetBool("IsAppUpgrade", true); } }
        public bool IsAppDowngrade { get { return _plist.GetBool("IsAppDowngrade", false); } }

        public void CreateConfigFile(ArchiveTypeEnum toiTunes, ArchiveTypeEnum toPC, ArchiveTypeEnum toDevice, bool importJustData, bool upgrade, bool downgrade)
        {
            _plist.Set("AppExportToiTunesType", toiTunes);
            _plist.Set("AppExportToPCType", toPC);
            _plist.Set("AppExportToDeviceType", toDevice);
            _plist.Set("IsAppImportJustData", importJustData);
            _plist.Set("IsAppUpgrade", upgrade);
            _plist.Set("IsAppDowngrade", downgrade);
            _plist.Save();
        }
    }

    /// <summary>
    /// Conversion settings for media copied to the device (Config.plist).
    /// </summary>
    public class ConfigPlist
    {
        const string FileName = "Config.plist";
        private readonly DevicePlist _plist;

        public ConfigPlist(IPod ipod)
        {
            _plist = new DevicePlist(ipod, FileName);
        }

        public MediaFormatEnum MediaFormat { get { return _plist.GetEnum("MediaFormat", MediaFormatEnum.VideoOrg); } }
        public bool AutoSize { get { return _plist.GetBool("AutoSize", true); } }
        public MediaFormatEnum AudioFormat { get { return _plist.GetEnum("AudioFormat", MediaFormatEnum.AudioOrg); } }
        public QualityTypeEnum Quality { get { return _plist.GetEnum("Quality", QualityTypeEnum.High); } }

        public void CreateConfigFile(MediaFormatEnum videoFormat, bool autoSize, MediaFormatEnum audioFormat, QualityTypeEnum quality)
        {
            _plist.Set("MediaFormat", videoFormat);
            _plist.Set("AutoSize", autoSize);
            _plist.Set("AudioFormat", audioFormat);
            _plist.Set("Quality", quality);
            _plist.Save();
        }
    }

    /// <summary>
    /// Wireless connection settings (WifiConfig.plist).
    /// </summary>
    public class WifiConfigPlist
    {
        const string FileName = "WifiConfig.plist";
        private readonly DevicePlist _plist;

        public WifiConfigPlist(IPod ipod)
        {
            _plist = new DevicePlist(ipod, FileName);
        }

        public bool EnableWifi { get { return _plist.GetBool("EnableWifi", false); } }
        public bool EnableSwitchUSBToWifi { get { return _plist.GetBool("EnableSwitchUSBToWifi", false); } }

        public void CreateConfigFile(bool wifiConnection, bool usbToWifi, bool wifiToUsb)
        {
            _plist.Set("EnableWifi", wifiConnection);
            _plist.Set("EnableSwitchUSBToWifi", usbToWifi);
            _plist.Set("EnableSwitchWifiToUSB", wifiToUsb);
            _plist.Save();
        }
    }
}

namespace CalrivioPodLib.Converter.DeviceConfig
{
    /// <summary>
    /// Length of a ringtone made from a song: text tone, ringtone, or the whole song.
    /// </summary>
    public enum RingtoneSizeEnum
    {
        TextToneSize,
        RingToneSize,
        OriginalSize
    }

    /// <summary>
    /// Ringtone conversion settings (RingtoneConfig.plist).
    /// </summary>
    public class RingtoneConfigPlist
    {
        const string FileName = "RingtoneConfig.plist";
        private readonly DevicePlist _plist;

        public RingtoneConfigPlist(IPod ipod)
        {
            _plist = new DevicePlist(ipod, FileName);
        }

        /// <summary>
        /// Where in the song the ringtone starts, in seconds.
        /// </summary>
        public double StartSecond { get { return _plist.GetDouble("StartSecond", 0); } }

        public RingtoneSizeEnum ConvertSize { get { return _plist.GetEnum("ConvertSize", RingtoneSizeEnum.RingToneSize); } }

        /// <summary>
        /// Writes the settings; with async true the file is written on a worker thread.
        /// </summary>
        public void CreateConfigFile(double startSecond, RingtoneSizeEnum size, bool async)
        {
            _plist.Set("StartSecond", startSecond);
            _plist.Set("ConvertSize", size);
            if (async)
            {
                new Thread(() => _plist.Save()) { IsBackground = true }.Start();
            }
            else
            {
                _plist.Save();
            }
        }
    }
}
