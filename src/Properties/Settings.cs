using System.Configuration;

namespace TransferUI.Properties
{
    /// <summary>
    /// The user settings the program reads and saves.
    /// </summary>
    public sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that property reads and writes from several threads
        /// are serialized.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// User-scoped values are kept per user and persist only after Save is called on Default.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ConvertCachePath
        {
            get { return (string)this["ConvertCachePath"]; }
            set { this["ConvertCachePath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string WinzardToPcPath
        {
            get { return (string)this["WinzardToPcPath"]; }
            set { this["WinzardToPcPath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string WinzardToiTunesPath
        {
            get { return (string)this["WinzardToiTunesPath"]; }
            set { this["WinzardToiTunesPath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string WinzardToiTunesOtherPath
        {
            get { return (string)this["WinzardToiTunesOtherPath"]; }
            set { this["WinzardToiTunesOtherPath"] = value; }
        }

        /// <summary>
        /// The default text "False" is converted to the bool type of the property.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool UpdateSkip
        {
            get { return (bool)this["UpdateSkip"]; }
            set { this["UpdateSkip"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SkipVersion
        {
            get { return (string)this["SkipVersion"]; }
            set { this["SkipVersion"] = value; }
        }
    }
}
