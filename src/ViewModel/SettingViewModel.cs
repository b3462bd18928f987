/*
 * Loads one device's sync options into a settings page and writes them back. Transcoding, Wi-Fi
 * sync, ringtone length and app import/export settings each come from the device's config plist
 * objects. Transcoding is held directly in the SettingView's radio buttons; the other groups are
 * held in bindable properties. The constructor stores the serial and view, then
 * SetDevicesOptionVisibility picks which groups show and loads them. Every tab switch or return to
 * the summary first calls SetConfigInfo, so edits on the current tab are written before anything
 * is reloaded. Most loads and saves look the device up by serial through CIPodManager and do
 * nothing when it is not found.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using TransferUI.Utilities;
using TransferUI.View;
using CalrivioPodLib.CPod;
using CalrivioPodLib.ConfigerPlists;
using CalrivioPodLib;
using IPhoneConnector;
using CalrivioPodLib.Converter.MediaEntity;
using CalrivioPodLib.Converter.DeviceConfig;
using ToolsHelper.RegisterInfo;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// Bound to one device (by serial) and one SettingView instance; the view's named radio buttons
    /// are read and written directly, so this type only works with that view.
    /// </summary>
    public class SettingViewModel : ViewModelBase
    {
        #region Fields
        #region Private Fields
        /// <summary>
        /// Key for CIPodManager lookups and for the device and left-menu dictionaries; an empty
        /// serial makes most methods return without doing anything.
        /// </summary>
        string _serialnumber = "";
        /// <summary>
        /// Dereferenced without a null check whenever the device is found, both while loading and
        /// while saving transcoding options.
        /// </summary>
        public TransferUI.View.SettingView _settingView;
        /// <summary>
        /// Fields without an initializer start at Visibility's zero value, Visible; SetConfigInfo
        /// therefore treats the Wi-Fi and ringtone groups as shown until SetDevicesOptionVisibility
        /// collapses them.
        /// </summary>
        Visibility _wifiGroupVisibility;
        Visibility _ringtoneGroupVisibility;
        Visibility _transCodingVisibility;
        Visibility _generalVisibility;
        Visibility _generalLineVisibility;
        /// <summary>
        /// Starts Collapsed, unlike the other visibility fields, so general content stays hidden
        /// until a device branch or tab switch shows it.
        /// </summary>
        Visibility _generalContentVisibility = Visibility.Collapsed;

        bool _transCodingCheck;

        ICommand _transCodingCommand;
        ICommand _wifiCommand;
        ICommand _backCommand;
        ICommand _transCodingRadioCommand;

        ICommand _wifiConnCommand;
        /// <summary>
        /// Wi-Fi state; the Enabled flags below gate the two sync-mode options, and GetWifiConfig
        /// and SelectWifiCheckBox keep both options false and disabled whenever the connection is
        /// off.
        /// </summary>
        bool _wifiConnetion;
        bool _wifiToUsb;
        bool _usbToWifi;
        bool _wifiToConnEnabled;
        bool _wifiToUsbEnabled;
        bool _usbToWifiEnabled;

        /// <summary>
        /// Ringtone start offset, loaded from the ringtone plist's StartSecond and passed back
        /// unchanged when saving.
        /// </summary>
        double _startTime;
        /// <summary>
        /// The three ringtone length choices; loading sets exactly one of them, and the
        /// ringtone-size default starts true.
        /// </summary>
        bool _texttoneTime;
        bool _ringtoneTime = true;
        bool _ringtoneRemainTime;

        /// <summary>
        /// Export choices come in pairs (selected apps versus all) per target; the device target
        /// has a third choice for data only.
        /// </summary>
        bool _exportAppToiTunesChecked;
        /// <summary>
        /// The field defaults here (export all, overwrite existing, allow upgrade, ringtone length)
        /// match the fallbacks used when loading and saving; SetConfigInfo saves no group that was
        /// hidden and so never loaded.
        /// </summary>
        bool _exportAllToiTunesChecked = true;
        bool _exportAppToPCChecked;
        bool _exportAllToPCChecked = true;
        bool _exportAppToDeviceChecked;
        bool _exportDataToDeviceChecked;
        bool _exportAllToDeviceChecked = true;
        /// <summary>
        /// Import behaviour flags; existing apps and upgrades default on, downgrades off.
        /// </summary>
        bool _existAppChecked = true;
        bool _upgradeAppChecked = true;
        bool _downgradeAppChecked;
        /// <summary>
        /// Label for the Wi-Fi option, filled in GetWifiConfig with the device name.
        /// </summary>
        string _wifiRadioContent = "";

        #endregion
        #region Public Fields
        /// <summary>
        /// Collapsed in SetDevicesOptionVisibility for iOS devices without air sync; SetConfigInfo
        /// then skips saving Wi-Fi.
        /// </summary>
        public Visibility WifiGroupVisibility
        {
            get { return _wifiGroupVisibility; }
            set
            {
                _wifiGroupVisibility = value;
                base.OnPropertyChanged("WifiGroupVisibility");
            }
        }
        /// <summary>
        /// Collapsed for iOS devices that lack ringtone support; SetConfigInfo then skips saving
        /// ringtones.
        /// </summary>
        public Visibility RingtoneGroupVisibility
        {
            get { return _ringtoneGroupVisibility; }
            set
            {
                _ringtoneGroupVisibility = value;
                base.OnPropertyChanged("RingtoneGroupVisibility");
            }
        }
        /// <summary>
        /// Shows the transcoding panel; every device branch ends with it Visible, and the general
        /// tab command collapses it.
        /// </summary>
        public Visibility TransCodingVisibility
        {
            get { return _transCodingVisibility; }
            set
            {
                _transCodingVisibility = value;
                base.OnPropertyChanged("TransCodingVisibility");
            }
        }

        /// <summary>
        /// Toggled opposite to TransCodingVisibility by SettingPageView so only one tab's content
        /// is shown at a time.
        /// </summary>
        public Visibility GeneralContentVisibility
        {
            get { return _generalContentVisibility; }
            set
            {
                _generalContentVisibility = value;
                base.OnPropertyChanged("GeneralContentVisibility");
            }
        }

        /// <summary>
        /// 转码配置Checked
        /// </summary>
        public bool TransCodingCheck
        {
            get { return _transCodingCheck; }
            set
            {
                _transCodingCheck = value;
                base.OnPropertyChanged("TransCodingCheck");
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand; executing it saves the visible groups, switches to
        /// the transcoding panel and reloads its radios.
        /// </summary>
        public ICommand TransCodingCommand
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    SettingPageView(SettingType.TransCoding);
                });
            }
            set
            {
                _transCodingCommand = value;
            }
        }

        /// <summary>
        /// Switches to the general tab: saves first, then reloads Wi-Fi, app and ringtone values.
        /// </summary>
        public ICommand WifiCommand
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    SettingPageView(SettingType.Setting);
                });
            }
            set
            {
                _wifiCommand = value;
            }
        }

        /// <summary>
        /// Saves all visible groups, then replaces the main content with the device summary view.
        /// </summary>
        public ICommand BackCommand
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    SettingPageView(SettingType.Back);
                });
            }
            set
            {
                _backCommand = value;
            }
        }

        /// <summary>
        /// Saves only the transcoding radios at once, without switching tabs, so a radio click is
        /// persisted immediately.
        /// </summary>
        public ICommand TransCodingRadioCommand
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    SetTransCodingConfig();
                });
            }
            set
            {
                _transCodingRadioCommand = value;
            }
        }

        /// <summary>
        /// Reacts to the Wi-Fi connection checkbox by resetting the two sync-mode options from the
        /// current WifiConnetion value.
        /// </summary>
        public ICommand WifiConnCommand
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    SelectWifiCheckBox();
                });
            }
            set
            {
                _wifiConnCommand = value;
            }
        }

        /// <summary>
        /// WiFi连接
        /// </summary>
        public bool WifiConnetion
        {
            get { return _wifiConnetion; }
            set
            {
                _wifiConnetion = value;
                base.OnPropertyChanged("WifiConnetion");
            }
        }
        /// <summary>
        /// 只通过WiFi同步
        /// </summary>
        public bool WifiToUsb
        {
            get { return _wifiToUsb; }
            set
            {
                _wifiToUsb = value;
                base.OnPropertyChanged("WifiToUsb");
            }
        }
        /// <summary>
        /// 首先通过USB同步，如果USB连接失败，再通过WiFi同步
        /// </summary>
        public bool UsbToWifi
        {
            get { return _usbToWifi; }
            set
            {
                _usbToWifi = value;
                base.OnPropertyChanged("UsbToWifi");
            }
        }

        public bool WifiToConnEnabled
        {
            get { return _wifiToConnEnabled; }
            set
            {
                _wifiToConnEnabled = value;
                base.OnPropertyChanged("WifiToConnEnabled");
            }
        }

        public bool WifiToUsbEnabled
        {
            get { return _wifiToUsbEnabled; }
            set
            {
                _wifiToUsbEnabled = value;
                base.OnPropertyChanged("WifiToUsbEnabled");
            }
        }

        public bool UsbToWifiEnabled
        {
            get { return _usbToWifiEnabled; }
            set
            {
                _usbToWifiEnabled = value;
                base.OnPropertyChanged("UsbToWifiEnabled");
            }
        }



        /// <summary>
        /// Bound ringtone start value; no range check is done here before it is written to the
        /// plist.
        /// </summary>
        public double StartTime
        {
            get { return _startTime; }
            set
            {
                _startTime = value;
                base.OnPropertyChanged("StartTime");
            }
        }

        /// <summary>
        /// SetRingToneConfig checks the ringtone flags in this order: text tone, then ringtone,
        /// then falls back to original size. With several true, text tone wins; with none true,
        /// original size is saved.
        /// </summary>
        public bool TexttoneTime
        {
            get { return _texttoneTime; }
            set
            {
                _texttoneTime = value;
                base.OnPropertyChanged("TexttoneTime");
            }
        }

        public bool RingtoneTime
        {
            get { return _ringtoneTime; }
            set
            {
                _ringtoneTime = value;
                base.OnPropertyChanged("RingtoneTime");
            }
        }

        public bool RingtoneRemainTime
        {
            get { return _ringtoneRemainTime; }
            set
            {
                _ringtoneRemainTime = value;
                base.OnPropertyChanged("RingtoneRemainTime");
            }
        }

        /// <summary>
        /// 导出应用到iTunes 仅选中应用
        /// </summary>
        public bool ExportAppToiTunesChecked
        {
            get { return _exportAppToiTunesChecked; }
            set
            {
                _exportAppToiTunesChecked = value;
                base.OnPropertyChanged("ExportAppToiTunesChecked");
            }
        }

        /// <summary>
        /// 导出应用到iTunes 导出全部
        /// </summary>
        public bool ExportAllToiTunesChecked
        {
            get { return _exportAllToiTunesChecked; }
            set
            {
                _exportAllToiTunesChecked = value;
                base.OnPropertyChanged("ExportAllToiTunesChecked");
            }
        }

        /// <summary>
        /// 导出应用到电脑 仅选中应用
        /// </summary>
        public bool ExportAppToPCChecked
        {
            get { return _exportAppToPCChecked; }
            set
            {
                _exportAppToPCChecked = value;
                base.OnPropertyChanged("ExportAppToPCChecked");
            }
        }

        /// <summary>
        /// 导出应用到电脑 导出全部
        /// </summary>
        public bool ExportAllToPCChecked
        {
            get { return _exportAllToPCChecked; }
            set
            {
                _exportAllToPCChecked = value;
                base.OnPropertyChanged("ExportAllToPCChecked");
            }
        }

        /// <summary>
        /// 导出应用到设备 导出选中应用和数据
        /// </summary>
        public bool ExportAppToDeviceChecked
        {
            get { return _exportAppToDeviceChecked; }
            set
            {
                _exportAppToDeviceChecked = value;
                base.OnPropertyChanged("ExportAppToDeviceChecked");
            }
        }

        /// <summary>
        /// 导出应用到设备 仅选中数据
        /// </summary>
        public bool ExportDataToDeviceChecked
        {
            get { return _exportDataToDeviceChecked; }
            set
            {
                _exportDataToDeviceChecked = value;
                base.OnPropertyChanged("ExportDataToDeviceChecked");
            }
        }

        /// <summary>
        /// 导出应用到设备 导出全部
        /// </summary>
        public bool ExportAllToDeviceChecked
        {
            get { return _exportAllToDeviceChecked; }
            set
            {
                _exportAllToDeviceChecked = value;
                base.OnPropertyChanged("ExportAllToDeviceChecked");
            }
        }

        /// <summary>
        /// 设备中应用已存在 覆盖已有应用
        /// </summary>
        public bool ExistAppChecked
        {
            get { return _existAppChecked; }
            set
            {
                _existAppChecked = value;
                base.OnPropertyChanged("ExistAppChecked");
            }
        }

        /// <summary>
        /// 允许应用升级
        /// </summary>
        public bool UpgradeAppChecked
        {
            get { return _upgradeAppChecked; }
            set
            {
                _upgradeAppChecked = value;
                base.OnPropertyChanged("UpgradeAppChecked");
            }
        }

        /// <summary>
        /// 允许应用降级
        /// </summary>
        public bool DowngradeAppChecked
        {
            get { return _downgradeAppChecked; }
            set
            {
                _downgradeAppChecked = value;
                base.OnPropertyChanged("DowngradeAppChecked");
            }
        }

        /// <summary>
        /// Gate for all three general groups in SetConfigInfo; Collapsed on non-iOS devices, so
        /// only transcoding is saved for them.
        /// </summary>
        public Visibility GeneralVisibility
        {
            get { return _generalVisibility; }
            set
            {
                _generalVisibility = value;
                base.OnPropertyChanged("GeneralVisibility");
            }
        }

        /// <summary>
        /// Set Hidden rather than Collapsed on non-iOS devices, so the separator keeps its layout
        /// space while invisible.
        /// </summary>
        public Visibility GeneralLineVisibility
        {
            get { return _generalLineVisibility; }
            set
            {
                _generalLineVisibility = value;
                base.OnPropertyChanged("GeneralLineVisibility");
            }
        }

        public string WifiRadioContent
        {
            get { return _wifiRadioContent; }
            set
            {
                _wifiRadioContent = value;
                base.OnPropertyChanged("WifiRadioContent");
            }
        }

        #endregion
        #endregion
        #region Constructor
        /// <summary>
        /// Loads and lays out the page during construction, so the view passed in must already have
        /// its named radio buttons created.
        /// </summary>
        public SettingViewModel(string serialnumber, TransferUI.View.SettingView settingView)
        {
            _serialnumber = serialnumber;
            _settingView = settingView;

            SetDevicesOptionVisibility();

        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Each handled case calls SetConfigInfo before changing panels, so values still on screen
        /// are written before being replaced by a reload.
        /// </summary>
        public void SettingPageView(SettingType settingType)
        {
            switch (settingType)
            {
                case SettingType.TransCoding://转码选项
                    SetConfigInfo();
                    TransCodingVisibility = Visibility.Visible;
                    GeneralContentVisibility = Visibility.Collapsed;
                    // Reloads the radios from the plist just written, so the panel shows what was
                    // actually saved.
                    GetTransCodingConfig();
                    break;
                case SettingType.Setting://常规选项
                    SetConfigInfo();
                    TransCodingVisibility = Visibility.Collapsed;
                    GeneralContentVisibility = Visibility.Visible;
                    // These loads run whatever the group visibilities are; they refresh values but
                    // never change which groups are shown.
                    GetWifiConfig();
                    GetApp();
                    GetRingTones();

                    break;
                case SettingType.Back://返回同步
                    SetConfigInfo();
                    // Stays null when either the serial or the localized summary key is missing,
                    // and the summary view is then created with a null DataContext.
                    DeviceInfoViewModel deviceInfoModel = null;
                    MainWindowViewModel mainViewModel = MainViewManager.getInstence().MainWindowVm;
                    if (mainViewModel.DevicesViewModel.DictionaryDeviceControl.ContainsKey(_serialnumber))
                    {
                        var dictionaryDevices = mainViewModel.DevicesViewModel.DictionaryDeviceControl;
                        // The inner dictionary is keyed by the localized summary caption, so this
                        // lookup only matches when the same language resource was used when the
                        // dictionary was filled.
                        var deviceResName = LanguageResManager.GetResourceValue(LeftTreeNodesEnum.Category_Summary.ToString());
                        if (dictionaryDevices[_serialnumber].ContainsKey(deviceResName))
                        {
                            deviceInfoModel = dictionaryDevices[_serialnumber][deviceResName] as DeviceInfoViewModel;
                        }
                    }
                    // Restores the summary reload button that SetDevicesOptionVisibility collapsed
                    // while settings were open.
                    this.HideSummaryReLoad(Visibility.Visible);
                    DeviceInfoView deviceInfoView = new DeviceInfoView();
                    deviceInfoView.DataContext = deviceInfoModel;
                    // Replacing LoadControl swaps the main content area to the newly built summary
                    // view.
                    mainViewModel.LoadControl = deviceInfoView;
                    break;
                // Does nothing, not even saving the current values.
                case SettingType.RingTones:
                    break;
            }
        }


        /// <summary>
        /// Hides the summary's reload button while settings are open, then shows the group set for
        /// the device's kind. If the device is not found, nothing is loaded and every visibility
        /// keeps its prior value.
        /// </summary>
        public void SetDevicesOptionVisibility()
        {
            if (!string.IsNullOrEmpty(_serialnumber))
            {
                this.HideSummaryReLoad(Visibility.Collapsed);

                IPod ipod = CIPodManager.getInstence().GetCIPodByKey(_serialnumber);
                if (ipod != null)
                {
                    SoftwareInfo.getInstence();
                    if (ipod.DeviceInfo.IsIosDevice)
                    {
                        // iOS path: general tab selected and shown, with transcoding briefly
                        // collapsed and set Visible again once the general groups are loaded.
                        GeneralVisibility = Visibility.Visible;
                        TransCodingVisibility = Visibility.Collapsed;
                        GeneralContentVisibility = Visibility.Visible;
                        GeneralLineVisibility = Visibility.Visible;
                        _settingView.generalRadio.IsChecked = true;

                        //获取无线配置
                        if (ipod.DeviceInfo.IsAirSync)
                        {
                            // Only air-sync devices load Wi-Fi; otherwise the group is collapsed
                            // and SetConfigInfo will not save it.
                            GetWifiConfig();
                        }
                        else
                        {
                            WifiGroupVisibility = Visibility.Collapsed;
                        }

                        // App options load for every iOS device, with no capability check.
                        GetApp();

                        if (ipod.DeviceInfo.IsSupportRingtone)
                        {
                            GetRingTones();
                        }
                        else
                        {
                            RingtoneGroupVisibility = Visibility.Collapsed;
                        }

                        // Turns transcoding back on after the collapse above, so on iOS both
                        // panels' values are loaded up front.
                        TransCodingVisibility = Visibility.Visible;
                        GetTransCodingConfig();

                    }
                    else
                    {//安卓：转码
                        // Non-iOS path: only transcoding is shown and selected, so SetConfigInfo
                        // skips every general group.
                        GeneralVisibility = Visibility.Collapsed;
                        TransCodingVisibility = Visibility.Visible;
                        GeneralContentVisibility = Visibility.Collapsed;
                        GeneralLineVisibility = Visibility.Hidden;
                        _settingView.transcodingRadio.IsChecked = true;
                        GetTransCodingConfig();
                    }
                }
            }
        }

        /// <summary>
        /// Finds this device's left-menu entry whose MenuResKey is the summary category and sets
        /// the visibility of its first command whose StyleName is "reload". Any missing dictionary
        /// entry, empty list or missing reload command leaves everything unchanged.
        /// </summary>
        public void HideSummaryReLoad(Visibility ReloadVisibility)
        {
            if (!string.IsNullOrEmpty(_serialnumber))
            {
                DeviceViewModel deviceVM = DeviceViewModel.getInstence();
                if (deviceVM != null)
                {
                    LeftMenuDetailViewModel leftModel = null;
                    if (deviceVM.DictionaryLeftMenu.ContainsKey(_serialnumber))
                    {
                        ObservableCollection<LeftMenuDetailViewModel> ocLeftMenu = deviceVM.DictionaryLeftMenu[_serialnumber];
                        if (ocLeftMenu != null && ocLeftMenu.Count > 0)
                        {
                            var summaryMenus = ocLeftMenu.Where(l => l.MenuResKey == LeftTreeNodesEnum.Category_Summary);
                            if (summaryMenus != null)
                            {
                                // First requires the list to contain at least one summary entry;
                                // it throws InvalidOperationException when none matches.
                                leftModel = summaryMenus.First();
                            }

                        }
                    }
                    if (leftModel != null)
                    {
                        // Only the first matching reload command is changed.
                        var reloadCommands = leftModel.Commands.Where(c => c.StyleName == "reload");
                        if (reloadCommands != null && reloadCommands.Count() > 0)
                        {
                            reloadCommands.First().ButtonVisibility = ReloadVisibility;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the option groups for the device in this order: transcoding, Wi-Fi, ringtone, app.
        /// A group that SetDevicesOptionVisibility hides (all three general groups on Android, Wi-Fi
        /// without Wi-Fi sync, ringtones without ringtone support) was never loaded, so it is not
        /// saved over the device's stored options. Each setter builds its values from the current
        /// UI state and returns without writing when the device is not found.
        /// </summary>
        public void SetConfigInfo()
        {
            // Transcoding has no visibility gate; its radios are loaded in both device branches,
            // and the setter does nothing when the device is not found.
            this.SetTransCodingConfig();
            if (GeneralVisibility == Visibility.Visible)
            {
                if (WifiGroupVisibility == Visibility.Visible)
                {
                    this.SetWifiConfig();
                }
                if (RingtoneGroupVisibility == Visibility.Visible)
                {
                    this.SetRingToneConfig();
                }
                this.SetAppConfig();
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// 获取转码设置
        /// </summary>
        private void GetTransCodingConfig()
        {
            // Maps stored values to radios. A video format other than MPEG4 or H264Mp4 checks
            // no-conversion, an audio format other than AAC or Mp3 checks no-audio-conversion, and
            // any quality other than High checks low quality.
            if (!string.IsNullOrEmpty(_serialnumber))
            {
                var ipod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(_serialnumber);
                if (ipod != null)
                {
                    ConfigPlist configPlist = new ConfigPlist(ipod);
                    if (configPlist.MediaFormat == MediaFormatEnum.MPEG4)
                    {
                        _settingView.MpegRadio.IsChecked = true;
                    }
                    else if (configPlist.MediaFormat == MediaFormatEnum.H264Mp4)
                    {
                        _settingView.H264Radio.IsChecked = true;
                    }
                    else
                    {
                        _settingView.NoneConvertRadio.IsChecked = true;
                    }
                    if (configPlist.AutoSize)
                    {
                        _settingView.AutoSizeRadio.IsChecked = true;
                    }
                    else
                    {
                        _settingView.OriginalSizeRadio.IsChecked = true;
                    }
                    if (configPlist.AudioFormat == MediaFormatEnum.AAC)
                    {
                        _settingView.AccRadio.IsChecked = true;
                    }
                    else if (configPlist.AudioFormat == MediaFormatEnum.Mp3)
                    {
                        _settingView.Mp3Radio.IsChecked = true;
                    }
                    else
                    {
                        _settingView.noneAudioRadio.IsChecked = true;
                    }
                    if (configPlist.Quality == QualityTypeEnum.High)
                    {
                        _settingView.HighQualityRadio.IsChecked = true;
                    }
                    else
                    {
                        _settingView.LowQualityRadio.IsChecked = true;
                    }

                }
            }

        }

        /// <summary>
        /// 获取Wifi设置
        /// </summary>
        private void GetWifiConfig()
        {
            // Enables all three Wi-Fi controls, then narrows them from the Wi-Fi plist. The
            // plist's EnableWifi is also pushed to the device, so loading this page can change the
            // device's Wi-Fi state.
            if (!string.IsNullOrEmpty(_serialnumber))
            {
                var ipod = CIPodManager.getInstence().GetCIPodByKey(_serialnumber);
                if (ipod != null)
                {
                    // The localized resource is a format string that receives the device name.
                    WifiRadioContent = string.Format(LanguageResManager.GetResourceValue("Messag_Setting_ConWiFi"), ipod.DeviceInfo.DeviceName);
                    WifiToConnEnabled = true;
                    WifiToUsbEnabled = true;
                    UsbToWifiEnabled = true;

                    WifiConfigPlist item = new WifiConfigPlist(ipod);
                    try
                    {
                        // Failures from the device are swallowed so the rest of the Wi-Fi state
                        // still loads.
                        ipod.EnableWifi(item.EnableWifi);
                    }
                    catch (Exception)
                    {

                    }

                    if (item.EnableWifi)
                    {
                        WifiConnetion = item.EnableWifi;
                        // WifiToUsb is forced true whenever Wi-Fi is on, whatever the plist holds;
                        // only UsbToWifi comes from EnableSwitchUSBToWifi.
                        WifiToUsb = true;
                        UsbToWifi = item.EnableSwitchUSBToWifi;
                    }
                    else
                    {
                        WifiToUsb = false;
                        UsbToWifi = false;
                        WifiToUsbEnabled = false;
                        UsbToWifiEnabled = false;
                    }

                }
            }

        }

        /// <summary>
        /// 选择无线连接
        /// </summary>
        private void SelectWifiCheckBox()
        {
            // Acts on the current WifiConnetion value. Turning on gives WifiToUsb true, UsbToWifi
            // false, both enabled, matching what GetWifiConfig shows for a plist whose
            // USB-to-Wi-Fi flag is off. Turning off clears and disables both.
            if (!WifiConnetion)
            {
                WifiToUsb = false;
                UsbToWifi = false;
                WifiToUsbEnabled = false;
                UsbToWifiEnabled = false;
            }
            else
            {
                WifiToUsb = true;
                UsbToWifi = false;
                WifiToUsbEnabled = true;
                UsbToWifiEnabled = true;
            }
        }

        /// <summary>
        /// 新建||获取铃声
        /// </summary>
        private void GetRingTones()
        {
            // Sets exactly one length flag. TextToneSize and RingToneSize map to their own flags;
            // any other value, such as OriginalSize, selects remaining time. SetRingToneConfig
            // maps that back to OriginalSize, so the value round-trips.
            if (!string.IsNullOrEmpty(_serialnumber))
            {
                var ipod = CIPodManager.getInstence().GetCIPodByKey(_serialnumber);
                if (ipod != null)
                {
                    RingtoneConfigPlist item = new RingtoneConfigPlist(ipod);
                    StartTime = item.StartSecond;
                    if (item.ConvertSize == RingtoneSizeEnum.TextToneSize)
                    {
                        TexttoneTime = true;
                        RingtoneTime = false;
                        RingtoneRemainTime = false;
                    }
                    else if (item.ConvertSize == RingtoneSizeEnum.RingToneSize)
                    {
                        TexttoneTime = false;
                        RingtoneTime = true;
                        RingtoneRemainTime = false;
                    }
                    else
                    {
                        TexttoneTime = false;
                        RingtoneTime = false;
                        RingtoneRemainTime = true;
                    }
                }
            }
        }

        /// <summary>
        /// 得到应用导入导出支持
        /// </summary>
        private void GetApp()
        {
            // No empty-serial check here, unlike the other loaders; the lookup result alone
            // decides whether anything is loaded.
            var ipod = CIPodManager.getInstence().GetCIPodByKey(_serialnumber);
            if (ipod != null)
            {
                AppConfigPlist item = new AppConfigPlist(ipod);
                // For iTunes and PC, only Seleted picks the selected-apps option; every other
                // stored value shows as export-all.
                if (item.AppExportToiTunesType == ArchiveTypeEnum.Seleted)
                {
                    ExportAppToiTunesChecked = true;
                    ExportAllToiTunesChecked = false;
                }
                else
                {
                    ExportAppToiTunesChecked = false;
                    ExportAllToiTunesChecked = true;
                }

                if (item.AppExportToPCType == ArchiveTypeEnum.Seleted)
                {
                    ExportAppToPCChecked = true;
                    ExportAllToPCChecked = false;
                }
                else
                {
                    ExportAppToPCChecked = false;
                    ExportAllToPCChecked = true;
                }

                // Three-way choice for the device target: Seleted, Document, or anything else as
                // all.
                if (item.AppExportToDeviceType == ArchiveTypeEnum.Seleted)
                {
                    ExportAppToDeviceChecked = true;
                    ExportDataToDeviceChecked = false;
                    ExportAllToDeviceChecked = false;
                }
                else if (item.AppExportToDeviceType == ArchiveTypeEnum.Document)
                {
                    ExportAppToDeviceChecked = false;
                    ExportDataToDeviceChecked = true;
                    ExportAllToDeviceChecked = false;
                }
                else
                {
                    ExportAppToDeviceChecked = false;
                    ExportDataToDeviceChecked = false;
                    ExportAllToDeviceChecked = true;
                }

                // The three import flags are copied one to one from the plist booleans.
                if (item.IsAppImportJustData)
                {
                    ExistAppChecked = true;
                }
                else
                {
                    ExistAppChecked = false;
                }

                if (item.IsAppUpgrade)
                {
                    UpgradeAppChecked = true;
                }
                else
                {
                    UpgradeAppChecked = false;
                }

                if (item.IsAppDowngrade)
                {
                    DowngradeAppChecked = true;
                }
                else
                {
                    DowngradeAppChecked = false;
                }
            }
        }

        /// <summary>
        /// 保存转码设置
        /// </summary>
        private void SetTransCodingConfig()
        {
            // Reads the radios back into enum values and writes all four at once. If no radio in a
            // group is checked, that group keeps its default: MPEG4 video, AAC audio, High
            // quality, autoSize false. For example, with no video radio checked, MPEG4 is saved.
            if (!string.IsNullOrEmpty(_serialnumber))
            {
                var ipod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(_serialnumber);
                if (ipod != null)
                {
                    ConfigPlist configPlist = new ConfigPlist(ipod);
                    MediaFormatEnum videoFormat = MediaFormatEnum.MPEG4;
                    bool autoSize = false;
                    MediaFormatEnum audioFormat = MediaFormatEnum.AAC;
                    QualityTypeEnum qualityType = QualityTypeEnum.High;

                    if (_settingView.MpegRadio.IsChecked == true)
                    {
                        videoFormat = MediaFormatEnum.MPEG4;
                    }
                    else if (_settingView.H264Radio.IsChecked == true)
                    {
                        videoFormat = MediaFormatEnum.H264Mp4;
                    }
                    else if (_settingView.NoneConvertRadio.IsChecked == true)
                    {
                        videoFormat = MediaFormatEnum.VideoOrg;
                    }
                    if (_settingView.AutoSizeRadio.IsChecked == true)
                    {
                        autoSize = true;
                    }
                    else
                    {
                        autoSize = false;
                    }
                    if (_settingView.AccRadio.IsChecked == true)
                    {
                        audioFormat = MediaFormatEnum.AAC;
                    }
                    else if (_settingView.Mp3Radio.IsChecked == true)
                    {
                        audioFormat = MediaFormatEnum.Mp3;
                    }
                    else if (_settingView.noneAudioRadio.IsChecked == true)
                    {
                        audioFormat = MediaFormatEnum.AudioOrg;
                    }
                    if (_settingView.HighQualityRadio.IsChecked == true)
                    {
                        qualityType = QualityTypeEnum.High;
                    }
                    else if (_settingView.LowQualityRadio.IsChecked == true)
                    {
                        qualityType = QualityTypeEnum.Low;
                    }

                    configPlist.CreateConfigFile(videoFormat, autoSize, audioFormat, qualityType);
                }
            }
        }

        /// <summary>
        /// 保存wifi设置
        /// </summary>
        private void SetWifiConfig()
        {
            // Pushes WifiConnetion to the device first, ignoring failures, then writes the plist.
            // The plist is written even when the device call throws.
            IPod ipod = null;
            if (!string.IsNullOrEmpty(_serialnumber))
            {
                ipod = CIPodManager.getInstence().GetCIPodByKey(_serialnumber);
                if (ipod != null)
                {

                    {
                        WifiConfigPlist item = new WifiConfigPlist(ipod);
                        if (item != null)
                        {

                            try
                            {
                                ipod.EnableWifi(WifiConnetion);
                            }
                            catch (Exception)
                            {

                            }

                            // Argument order is connection, USB-to-Wi-Fi, Wi-Fi-only, not the
                            // order the properties are declared in; keep it when editing.
                            item.CreateConfigFile(WifiConnetion, UsbToWifi, WifiToUsb);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 保存铃声设置
        /// </summary>
        private void SetRingToneConfig()
        {
            IPod ipod = null;
            if (!string.IsNullOrEmpty(_serialnumber))
            {
                ipod = CIPodManager.getInstence().GetCIPodByKey(_serialnumber);
                if (ipod != null)
                {

                    {
                        RingtoneConfigPlist item = new RingtoneConfigPlist(ipod);
                        // The initial value is overwritten by every branch below. The priority is
                        // text tone, then ringtone, then original size for anything else.
                        RingtoneSizeEnum ringType = RingtoneSizeEnum.RingToneSize;
                        if (TexttoneTime)
                        {
                            ringType = RingtoneSizeEnum.TextToneSize;
                        }
                        else if (RingtoneTime)
                        {
                            ringType = RingtoneSizeEnum.RingToneSize;
                        }
                        else
                        {
                            ringType = RingtoneSizeEnum.OriginalSize;
                        }
                        // StartTime is passed through without change; the last argument is always
                        // false here.
                        item.CreateConfigFile(StartTime, ringType, false);
                    }
                }
            }
        }

        /// <summary>
        /// 保存应用设置
        /// </summary>
        private void SetAppConfig()
        {
            // As in GetApp, there is no empty-serial check; a device that is not found means
            // nothing is written.
            var ipod = CIPodManager.getInstence().GetCIPodByKey(_serialnumber);
            if (ipod != null)
            {
                AppConfigPlist item = new AppConfigPlist(ipod);

                // The defaults are overwritten by the branches below, since every flag has an
                // explicit else.
                ArchiveTypeEnum exportToITunes = ArchiveTypeEnum.All;
                ArchiveTypeEnum exportToPC = ArchiveTypeEnum.All;
                ArchiveTypeEnum exportToDevice = ArchiveTypeEnum.All;
                bool isAppImportJustData = true;
                bool isAppUpgrade = true;
                bool isAppDowngrade = false;

                if (ExportAppToiTunesChecked)
                {
                    exportToITunes = ArchiveTypeEnum.Seleted;
                }
                else
                {
                    exportToITunes = ArchiveTypeEnum.All;
                }

                if (ExportAppToPCChecked)
                {
                    exportToPC = ArchiveTypeEnum.Seleted;
                }
                else
                {
                    exportToPC = ArchiveTypeEnum.All;
                }

                // If both the app and data options are true, the app option wins and Seleted is
                // saved; if neither is true, All is saved.
                if (ExportAppToDeviceChecked)
                {
                    exportToDevice = ArchiveTypeEnum.Seleted;
                }
                else if (ExportDataToDeviceChecked)
                {
                    exportToDevice = ArchiveTypeEnum.Document;
                }
                else
                {
                    exportToDevice = ArchiveTypeEnum.All;
                }

                if (ExistAppChecked)
                {
                    isAppImportJustData = true;
                }
                else
                {
                    isAppImportJustData = false;
                }

                if (UpgradeAppChecked)
                {
                    isAppUpgrade = true;
                }
                else
                {
                    isAppUpgrade = false;
                }

                if (DowngradeAppChecked)
                {
                    isAppDowngrade = true;
                }
                else
                {
                    isAppDowngrade = false;
                }

                // All six values are written in one call, so the import and export choices always
                // reach the plist together.
                item.CreateConfigFile(exportToITunes, exportToPC, exportToDevice, isAppImportJustData, isAppUpgrade, isAppDowngrade);
            }
        }
        #endregion
    }
}
