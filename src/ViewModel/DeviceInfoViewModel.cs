/*
 * Backs the device information page for one connected device, which the constructor looks up by
 * serial number from the device manager and then puts into a loading state. LoadDeviceInfo fills
 * the name, image, type, version and, on iOS devices, the color, phone and battery rows on the
 * calling thread. It then starts a worker that waits for or rereads the device's music data and,
 * through the dispatcher, fills the storage totals, the per-category sizes and the widths of a
 * segmented usage bar. StatisticsMusicSize writes private size fields that LoadRectImage reads, so
 * it must run first. RefreshDeviceInfo does the same reload behind a modal loading dialog, and the
 * settings command opens a per-device settings page cached by serial number.
 */
using CalrivioPodLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Threading;
using TransferUI.Utilities;
using CalrivioPodLib.Parsers.iTunesDB;
using CalrivioPodLib.Databinding;
using ToolsHelper.RegisterInfo;
using CalrivioPodLib.Exceptions;
using System.Windows.Input;
using TransferUI.View.Dialog;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// 设备信息页
    /// </summary>
    public class DeviceInfoViewModel : ViewModelBase
    {
        #region 字段
        /// <summary>
        /// Serial number given to the constructor. SettingTransInfo uses it as the key into the
        /// per-device control dictionary; it stays "" when the constructor gets a null or empty
        /// serial.
        /// </summary>
        private string _serialnumber = "";
        //ipod设备信息
        private IPod ipod;
        /// <summary>
        /// Total disk size in bytes, copied by LoadCapacityInfo. LoadRectImage divides every
        /// category size by it, so LoadCapacityInfo has to run before LoadRectImage.
        /// </summary>
        private long DiskTotalCapacity;
        //音乐文件总大小
        private long MusicTotalSize;
        //视频文件总大小
        private long MovieTotalSize;
        //铃声文件总大小
        private long RingTonesSize;
        /// <summary>
        /// Book total in bytes, written only for iOS devices by StatisticsMusicSize; on other
        /// devices it keeps its default of 0, which LoadRectImage relies on.
        /// </summary>
        private long BooksTotalSize;
        //cell对应的tab VM
        private TabHeaderViewModel _tabViewModel;
        #region 页面显示内容
        private string _deviceName;
        /// <summary>
        /// iPod 名称
        /// </summary>
        public string DeviceName
        {
            get { return _deviceName; }
            set { _deviceName = value; OnPropertyChanged("DeviceName"); }
        }
        private string _deviceImg;
        /// <summary>
        /// iPod 图片
        /// </summary>
        public string DeviceImg
        {
            get { return _deviceImg; }
            set { _deviceImg = value; OnPropertyChanged("DeviceImg"); }
        }
        private string _familyName;
        /// <summary>
        /// 家族名称(iPod classic II等)
        /// </summary>
        public string FamilyName
        {
            get { return _familyName; }
            set { _familyName = value; OnPropertyChanged("FamilyName"); }
        }
        private string _deviceType;
        /// <summary>
        /// iPod 类型
        /// </summary>
        public string DeviceType
        {
            get { return _deviceType; }
            set { _deviceType = value; OnPropertyChanged("DeviceType"); }
        }
        /// <summary>
        /// 17 for iOS devices and 0 otherwise, set by LoadDeviceBaseInfo; when it is 0 the margin
        /// below is also cleared so the hidden row takes no space.
        /// </summary>
        private double _deviceColorPanelHeight;
        /// <summary>
        /// 设备颜色冒高度
        /// </summary>
        public double DeviceColorPanelHeight
        {
            get { return _deviceColorPanelHeight; }
            set { _deviceColorPanelHeight = value; OnPropertyChanged("DeviceColorPanelHeight"); }
        }
        /// <summary>
        /// Top gap of 19 used while the row is shown; LoadDeviceBaseInfo replaces it with a zero
        /// thickness for devices other than iOS.
        /// </summary>
        private System.Windows.Thickness _deviceColorPanelMargin = new Thickness(0, 19, 0, 0);
        /// <summary>
        /// 设备颜色Margin
        /// </summary>
        public System.Windows.Thickness DeviceColorPanelMargin
        {
            get { return _deviceColorPanelMargin; }
            set { _deviceColorPanelMargin = value; OnPropertyChanged("DeviceColorPanelMargin"); }
        }
        private string _deviceColor;
        /// <summary>
        /// 设备颜色
        /// </summary>
        public string DeviceColor
        {
            get { return _deviceColor; }
            set { _deviceColor = value; OnPropertyChanged("DeviceColor"); }
        }
        /// <summary>
        /// Same rule as the color row: 17 on iOS devices, 0 with a zero margin otherwise.
        /// </summary>
        private double _batteryPanelHeight;
        /// <summary>
        /// 电池面板高度
        /// </summary>
        public double BatteryPanelHeight
        {
            get { return _batteryPanelHeight; }
            set { _batteryPanelHeight = value; OnPropertyChanged("BatteryPanelHeight"); }
        }
        private System.Windows.Thickness _batteryPanelMargin = new Thickness(0, 19, 0, 0);
        /// <summary>
        /// 电池面板Margin
        /// </summary>
        public System.Windows.Thickness BatteryPanelMargin
        {
            get { return _batteryPanelMargin; }
            set { _batteryPanelMargin = value; OnPropertyChanged("BatteryPanelMargin"); }
        }
        /// <summary>
        /// Text such as "80%" or "Charging 80%" built by LoadBattery, or "loading..." while a
        /// refresh runs.
        /// </summary>
        private string _battery;
        /// <summary>
        /// 电量
        /// </summary>
        public string Battery
        {
            get { return _battery; }
            set { _battery = value; OnPropertyChanged("Battery"); }
        }
        private string _serialNumber;
        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; OnPropertyChanged("SerialNumber"); }
        }
        private string _version;
        /// <summary>
        /// 版本号
        /// </summary>
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
        /// <summary>
        /// 17 for iOS devices except the Castor and Harlan device types, which get 0 and a zero
        /// margin, like every device that is not iOS.
        /// </summary>
        private double _phoneNumberPanelHeight;
        /// <summary>
        /// 电话号码面板高度
        /// </summary>
        public double PhoneNumberPanelHeight
        {
            get { return _phoneNumberPanelHeight; }
            set { _phoneNumberPanelHeight = value; OnPropertyChanged("PhoneNumberPanelHeight"); }
        }
        private System.Windows.Thickness _phoneNumberPanelMargin = new Thickness(0, 19, 0, 0);
        /// <summary>
        /// 电话号码面板Margin
        /// </summary>
        public System.Windows.Thickness PhoneNumberPanelMargin
        {
            get { return _phoneNumberPanelMargin; }
            set { _phoneNumberPanelMargin = value; OnPropertyChanged("PhoneNumberPanelMargin"); }
        }
        private string _phoneNumber;
        /// <summary>
        /// 电话号码
        /// </summary>
        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; OnPropertyChanged("PhoneNumber"); }
        }
        private double _wifiConnectionPanelHeight;
        /// <summary>
        /// 二级页面显示面板高度
        /// </summary>
        public double WifiConnectionPanelHeight
        {
            get { return _wifiConnectionPanelHeight; }
            set { _wifiConnectionPanelHeight = value; OnPropertyChanged("WifiConnectionPanelHeight"); }
        }
        private System.Windows.Thickness _wifiConnectionPanelMargin = new Thickness(0, 19, 0, 0);
        /// <summary>
        /// 二级页面显示面板Margin
        /// </summary>
        public System.Windows.Thickness WifiConnectionPanelMargin
        {
            get { return _wifiConnectionPanelMargin; }
            set { _wifiConnectionPanelMargin = value; OnPropertyChanged("WifiConnectionPanelMargin"); }
        }
        private bool _wifiConnection;
        /// <summary>
        /// Wifi连接显示
        /// </summary>
        public bool WifiConnection
        {
            get { return _wifiConnection; }
            set { _wifiConnection = value; OnPropertyChanged("WifiConnection"); }
        }

        /// <summary>
        /// Total capacity in bytes; SetInitializedSize sets it to -1 while data is loading and
        /// LoadCapacityInfo replaces it with the device figure.
        /// </summary>
        private long _capacity;
        /// <summary>
        /// 容量
        /// </summary>
        public long Capacity
        {
            get { return _capacity; }
            set { _capacity = value; OnPropertyChanged("Capacity"); }
        }
        /// <summary>
        /// Computed as Capacity minus Free, so it is only meaningful once both are loaded; both are
        /// -1 while loading.
        /// </summary>
        private long _used;
        /// <summary>
        /// 已使用
        /// </summary>
        public long Used
        {
            get { return _used; }
            set { _used = value; OnPropertyChanged("Used"); }
        }
        private long _free;
        /// <summary>
        /// 可用
        /// </summary>
        public long Free
        {
            get { return _free; }
            set { _free = value; OnPropertyChanged("Free"); }
        }
        #region 已使用大小分项
        /// <summary>
        /// Bytes reported as system capacity on iOS devices; LoadRectImage sets it to 0 on other
        /// devices once it has used the value in the Others sum.
        /// </summary>
        private long _systemSize;
        /// <summary>
        /// 系统文件大小
        /// </summary>
        public long SystemSize
        {
            get { return _systemSize; }
            set { _systemSize = value; OnPropertyChanged("SystemSize"); }
        }
        private long _audioSize;
        /// <summary>
        /// 音频大小
        /// </summary>
        public long AudioSize
        {
            get { return _audioSize; }
            set { _audioSize = value; OnPropertyChanged("AudioSize"); }
        }
        private long _videoSize;
        /// <summary>
        /// 视频大小
        /// </summary>
        public long VideoSize
        {
            get { return _videoSize; }
            set { _videoSize = value; OnPropertyChanged("VideoSize"); }
        }
        private long _ringtoneSize;
        /// <summary>
        /// 铃声大小
        /// </summary>
        public long RingtoneSize
        {
            get { return _ringtoneSize; }
            set { _ringtoneSize = value; OnPropertyChanged("RingtoneSize"); }
        }
        private long _booksSize;
        /// <summary>
        /// 图书大小
        /// </summary>
        public long BooksSize
        {
            get { return _booksSize; }
            set { _booksSize = value; OnPropertyChanged("BooksSize"); }
        }
        private long _appsSize;
        /// <summary>
        /// 应用大小
        /// </summary>
        public long AppsSize
        {
            get { return _appsSize; }
            set { _appsSize = value; OnPropertyChanged("AppsSize"); }
        }
        /// <summary>
        /// Whatever disk space remains once the known categories and the free space are subtracted
        /// from the total, computed in LoadRectImage.
        /// </summary>
        private long _othersSize;
        /// <summary>
        /// 其他大小
        /// </summary>
        public long OthersSize
        {
            get { return _othersSize; }
            set { _othersSize = value; OnPropertyChanged("OthersSize"); }
        }
        #endregion
        #region 矩形条大小
        /// <summary>
        /// Pixel width of this category's segment in the 698-pixel usage bar, at least 5 when the
        /// category is nonzero; ClearRectWidth resets it to 0.
        /// </summary>
        private double _systemWidth;
        public double SystemWidth
        {
            get { return _systemWidth; }
            set { _systemWidth = value; OnPropertyChanged("SystemWidth"); }
        }
        private double _audioWidth;
        public double AudioWidth
        {
            get { return _audioWidth; }
            set { _audioWidth = value; OnPropertyChanged("AudioWidth"); }
        }
        private double _videoWidth;
        public double VideoWidth
        {
            get { return _videoWidth; }
            set { _videoWidth = value; OnPropertyChanged("VideoWidth"); }
        }
        private double _ringtonesWidth;
        public double RingtonesWidth
        {
            get { return _ringtonesWidth; }
            set { _ringtonesWidth = value; OnPropertyChanged("RingtonesWidth"); }
        }
        private double _booksWidth;
        public double BooksWidth
        {
            get { return _booksWidth; }
            set { _booksWidth = value; OnPropertyChanged("BooksWidth"); }
        }
        private double _appsWidth;
        public double AppsWidth
        {
            get { return _appsWidth; }
            set { _appsWidth = value; OnPropertyChanged("AppsWidth"); }
        }
        private double _othersWidth;
        public double OthersWidth
        {
            get { return _othersWidth; }
            set { _othersWidth = value; OnPropertyChanged("OthersWidth"); }
        }
        #endregion
        #region 控制容器的显示
        /// <summary>
        /// Starts hidden; SetInitializedSize shows it and the worker in LoadDeviceCapacityDetail or
        /// the refresh handler hides it as SizePanel is shown.
        /// </summary>
        private System.Windows.Visibility _loadingPanel = System.Windows.Visibility.Hidden;
        /// <summary>
        /// 显示加载容器
        /// </summary>
        public System.Windows.Visibility LoadingPanel
        {
            get { return _loadingPanel; }
            set { _loadingPanel = value; OnPropertyChanged("LoadingPanel"); }
        }
        /// <summary>
        /// Defaults to Visible, the zero value of Visibility, until SetInitializedSize hides it for
        /// a device with a serial number.
        /// </summary>
        private System.Windows.Visibility _sizePanel;
        /// <summary>
        /// 显示大小容器
        /// </summary>
        public System.Windows.Visibility SizePanel
        {
            get { return _sizePanel; }
            set { _sizePanel = value; OnPropertyChanged("SizePanel"); }
        }
        /// <summary>
        /// Built from a resource template with a single placeholder, filled with "iOS" for iOS
        /// devices and an empty string otherwise.
        /// </summary>
        private string _versionTitle = "";
        public string VersionTitle
        {
            get { return _versionTitle; }
            set { _versionTitle = value; OnPropertyChanged("VersionTitle"); }
        }
        /// <summary>
        /// Collapsed by default; the constructor makes it Visible unless the program type is
        /// Wholesale.
        /// </summary>
        private System.Windows.Visibility _preferencesVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// 设置面板是否显示
        /// </summary>
        public System.Windows.Visibility PreferencesVisibility
        {
            get { return _preferencesVisibility; }
            set { _preferencesVisibility = value; OnPropertyChanged("PreferencesVisibility"); }
        }
        #endregion
        #region 控制容器的边距
        /// <summary>
        /// Right gap of 7 separates this legend item from the next; LoadRectImage keeps it on iOS
        /// and clears it on other devices.
        /// </summary>
        private System.Windows.Thickness _booksPanelMargin = new System.Windows.Thickness(0, 5, 7, 0);
        /// <summary>
        /// 图书容器边距
        /// </summary>
        public System.Windows.Thickness BooksPanelMargin
        {
            get { return _booksPanelMargin; }
            set { _booksPanelMargin = value; OnPropertyChanged("BooksPanelMargin"); }
        }
        /// <summary>
        /// Keeps the 7-pixel right gap only when there is app usage to show; otherwise
        /// LoadRectImage sets it to zero.
        /// </summary>
        private System.Windows.Thickness _appsPanelMargin = new System.Windows.Thickness(0, 5, 7, 0);
        /// <summary>
        /// 应用容器边距
        /// </summary>
        public System.Windows.Thickness AppsPanelMargin
        {
            get { return _appsPanelMargin; }
            set { _appsPanelMargin = value; OnPropertyChanged("AppsPanelMargin"); }
        }
        #endregion
        #region 矩形容器大小
        /// <summary>
        /// 180 when there are ringtones and 0 otherwise, while the other legend slots use 160.
        /// </summary>
        private double _ringtonePanelWidth;
        /// <summary>
        /// 铃声容器大小
        /// </summary>
        public double RingtonePanelWidth
        {
            get { return _ringtonePanelWidth; }
            set { _ringtonePanelWidth = value; OnPropertyChanged("RingtonePanelWidth"); }
        }
        private double _booksPanelWidth;
        /// <summary>
        /// 图书容器大小
        /// </summary>
        public double BooksPanelWidth
        {
            get { return _booksPanelWidth; }
            set { _booksPanelWidth = value; OnPropertyChanged("BooksPanelWidth"); }
        }
        private double _appsPanelWidth;
        /// <summary>
        /// 应用区域大小
        /// </summary>
        public double AppsPanelWidth
        {
            get { return _appsPanelWidth; }
            set { _appsPanelWidth = value; OnPropertyChanged("AppsPanelWidth"); }
        }
        private double _systemPanelWidth;
        /// <summary>
        /// 系统文件容器大小
        /// </summary>
        public double SystemPanelWidth
        {
            get { return _systemPanelWidth; }
            set { _systemPanelWidth = value; OnPropertyChanged("SystemPanelWidth"); }
        }
        private double _audioPanelWidth;
        /// <summary>
        /// 音频容器大小
        /// </summary>
        public double AudioPanelWidth
        {
            get { return _audioPanelWidth; }
            set { _audioPanelWidth = value; OnPropertyChanged("AudioPanelWidth"); }
        }
        private double _videoPanelWidth;
        /// <summary>
        /// 视频区域大小
        /// </summary>
        public double VideoPanelWidth
        {
            get { return _videoPanelWidth; }
            set { _videoPanelWidth = value; OnPropertyChanged("VideoPanelWidth"); }
        }
        private double _othersPanelWidth;
        /// <summary>
        /// 其他容器大小
        /// </summary>
        public double OthersPanelWidth
        {
            get { return _othersPanelWidth; }
            set { _othersPanelWidth = value; OnPropertyChanged("OthersPanelWidth"); }
        }
        /// <summary>
        /// Made visible when a refresh starts and hidden by LoadRectImage once the percentages are
        /// computed.
        /// </summary>
        private System.Windows.Visibility _isProgressShowLoadTips;
        /// <summary>
        /// 进度条显示加载提示
        /// </summary>
        public System.Windows.Visibility IsProgressShowLoadTips
        {
            get { return _isProgressShowLoadTips; }
            set { _isProgressShowLoadTips = value; OnPropertyChanged("IsProgressShowLoadTips"); }
        }
        #endregion
        private ICommand _settingCommand;
        /// <summary>
        /// 设置按钮命令
        /// </summary>
        public ICommand SettingCommand
        {
            get
            {
                // Each read builds a new RelayCommand whose action ignores its parameter and calls
                // SettingTransInfo.
                return new RelayCommand(param => SettingTransInfo());
            }
            set { _settingCommand = value; }
        }
        #endregion
        #endregion
        #region 构造函数
        /// <param name="Serialnumber">设备序列号</param>
        /// <param name="tabViewModel">设备对应的tab VM</param>
        public DeviceInfoViewModel(string Serialnumber, TabHeaderViewModel tabViewModel)
        {
            // Program type comes from the shared SoftwareInfo instance; only the Wholesale type
            // hides the preferences panel.
            SoftwareInfo info = SoftwareInfo.getInstence();
            if (info.ProgramBaseInfo.AppType != ProgramType.Wholesale)
            {
                PreferencesVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
                PreferencesVisibility = System.Windows.Visibility.Collapsed;
            }
            // With a null or empty serial nothing else is set, so ipod and _tabViewModel stay null
            // and LoadDeviceInfo does nothing.
            if (!string.IsNullOrEmpty(Serialnumber))
            {
                _serialnumber = Serialnumber;
                // The lookup may return null for an unknown serial; LoadDeviceInfo checks for that
                // before reading any device data.
                ipod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(Serialnumber);
                this._tabViewModel = tabViewModel;
                // Puts the page in its loading state, with sizes at -1 and the size panel hidden,
                // before any device data is read.
                SetInitializedSize();
            }
        }
        #endregion
        #region 公共方法
        /// <summary>
        /// 加载设备信息
        /// </summary>
        public void LoadDeviceInfo()
        {
            // Needs a device found in the constructor; with none the page stays in its loading
            // state.
            if (ipod != null)
            {
                // Image and base info run synchronously on the caller's thread, while the capacity
                // breakdown runs on a worker because it may wait for the music database.
                LoadDeviceImage();
                LoadDeviceBaseInfo();
                // Fills Capacity, Free and Used at once; the worker started on the next line calls
                // it again after the music data is ready.
                LoadCapacityInfo();
                // False means the worker waits for the already loading music database instead of
                // rereading the device.
                LoadDeviceCapacityDetail(false);
            }
        }
        /// <summary>
        /// 重新刷新设备信息
        /// </summary>
        public void RefreshDeviceInfo()
        {
            // Modal "loading" dialog that blocks the caller until the refresh worker closes it.
            MessageView messageView = new MessageView();
            messageView.Owner = MainViewManager.getInstence().MainWindowObject;
            string refreshString = LanguageResManager.GetResourceValue("MSG_Loading");
            MessageViewModel messageViewModel = new MessageViewModel(refreshString);
            messageViewModel.IsRefreshDate = true;
            // The handler starts the actual reload; the dialog is closed from that handler's
            // worker once the new data is applied.
            messageViewModel.RefreshEvent += new MessageViewModel.RefreshEventHandler(messageviewmodel_RefreshEvent);
            messageView.DataContext = messageViewModel;
            messageView.Owner = MainViewManager.getInstence().MainWindowObject;
            messageView.ShowDialog();
        }
        private void messageviewmodel_RefreshEvent(object sender)
        {
            // Resets sizes, legend slots and bar segments so values from before the refresh are
            // not shown while loading.
            SetInitializedSize();
            ClearRectWidth();
            // Placeholder text until LoadBattery writes the new level in the dispatcher callback.
            Battery = "loading...";
            IsProgressShowLoadTips = System.Windows.Visibility.Visible;
            // Device reads run on a separate thread so the modal dialog stays responsive.
            Thread thread = new Thread(delegate()
            {
                // A failed read is caught so that it cannot end the program on this thread; the
                // panels then show what was read before the failure, and the loading dialog still
                // closes.
                try
                {
                    // Rereads device info and music, then ends the sync; if a call throws, the
                    // later ones are skipped.
                    ipod.RefreshDeviceInfo();
                    ipod.RefreshMusic();
                    ipod.EndSync();
                }
                catch (Exception)
                {
                }
                // Bound properties and the dialog window belong to the UI thread, so the updates
                // are marshalled there; Invoke blocks the worker until they finish.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    SizePanel = System.Windows.Visibility.Visible;
                    LoadingPanel = System.Windows.Visibility.Hidden;
                    LoadBattery();
                    LoadCapacityInfo();
                    // Must precede LoadRectImage, which reads the size fields that this call
                    // writes.
                    StatisticsMusicSize();
                    LoadRectImage();
                    // The sender is the MessageViewModel that raised the event; closing its view
                    // ends the ShowDialog call in RefreshDeviceInfo.
                    MessageViewModel messageViewModel = sender as MessageViewModel;
                    messageViewModel.MessageViewObject.Close();
                }));

            });
            thread.Start();
        }
        /// <summary>
        /// 加载设备余量
        /// </summary>
        /// <param name="IsReLoad">是否重新读取设备数据</param>
        public void LoadDeviceCapacityDetail(bool IsReLoad)
        {
            // Worker thread, so the wait or reread does not block the UI; results are applied
            // through the dispatcher below.
            Thread thread = new Thread(delegate()
            {
                try
                {
                    // True rereads device info and music from the device; false only waits until
                    // the music database already being loaded is ready.
                    if (IsReLoad)
                    {
                        //刷新ipod数据
                        ipod.RefreshDeviceInfo();
                        ipod.RefreshMusic();
                    }
                    else
                    {
                        ipod.WaitForMusicDBReady();
                    }
                }
                catch (BaseCalrivioTransLibException e)
                {
                    // The error dialog is shown modally on the UI thread, and the worker waits
                    // until the user dismisses it before going on.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MessageView message = new MessageView();
                        string mymessage = string.Format(LanguageResManager.GetResourceValue(e.MessageId), e.MsgParas);
                        MessageViewModel messageVm = new MessageViewModel(mymessage, ButtonType.Ok);
                        message.DataContext = messageVm;
                        message.Owner = MainViewManager.getInstence().MainWindowObject;
                        message.ShowDialog();
                    }));
                }
                // Reached after a successful read and after a caught library exception, so the
                // sync is ended on both paths.
                ipod.EndSync();

                // Same UI update as the refresh handler: show sizes, hide loading, then battery,
                // totals, category sums and finally the bar.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    SizePanel = System.Windows.Visibility.Visible;
                    LoadingPanel = System.Windows.Visibility.Hidden;
                    LoadBattery();
                    LoadCapacityInfo();
                    StatisticsMusicSize();
                    LoadRectImage();
                }));
            });
            thread.Start();
        }

        #endregion
        #region 私有方法
        /// <summary>
        /// -1 marks a size that has not been read yet; the real values arrive through
        /// LoadCapacityInfo.
        /// </summary>
        private void SetInitializedSize()
        {
            Capacity = -1;
            Free = -1;
            Used = -1;
            SizePanel = System.Windows.Visibility.Hidden;
            LoadingPanel = System.Windows.Visibility.Visible;
            SystemPanelWidth = 0;
            AudioPanelWidth = 0;
            VideoPanelWidth = 0;
            BooksPanelWidth = 0;
            AppsPanelWidth = 0;
            OthersPanelWidth = 0;
        }
        /// <summary>
        /// Empties every bar segment so the bar draws nothing until LoadRectImage computes new
        /// widths.
        /// </summary>
        private void ClearRectWidth()
        {
            SystemWidth = 0;
            AudioWidth = 0;
            VideoWidth = 0;
            RingtonesWidth = 0;
            BooksWidth = 0;
            AppsWidth = 0;
            OthersWidth = 0;
        }
        /// <summary>
        /// 加载设备图片
        /// </summary>
        private void LoadDeviceImage()
        {
            // Builds a resource key from the family name, for example family X gives "Image_X".
            string keyString = string.Format("Image_{0}", ipod.DeviceInfo.Family.ToString());
            string iPodImageString = LanguageResManager.GetResourceValue(keyString);
            // A family with no image resource, where the lookup gives null or empty, falls back to
            // the "Image_default" resource.
            if (!string.IsNullOrEmpty(iPodImageString))
            {
                DeviceImg = iPodImageString;
                return;
            }
            DeviceImg = LanguageResManager.GetResourceValue("Image_default");
        }
        /// <summary>
        /// 加载设备基本信息
        /// </summary>
        private void LoadDeviceBaseInfo()
        {
            //设备名称
            DeviceName = ipod.DeviceInfo.DeviceName;
            //获取家族名称
            FamilyName = ipod.DeviceInfo.DeviceType.ToString();
            //获取序列号
            SerialNumber = ipod.DeviceInfo.SerialNumber;
            //获取设备类型
            string deviceType = ipod.DeviceInfo.Family.ToString();
            // Underscores in the family name become spaces for display, for example "A_B" becomes
            // "A B".
            if (!string.IsNullOrEmpty(deviceType))
            {
                deviceType = deviceType.Replace("_", " ");
            }
            DeviceType = deviceType;
            //版本号
            string versionTitleString = LanguageResManager.GetResourceValue("DeviceInfo_Text_Version");

            // The version title template gets "iOS" for iOS devices and an empty string otherwise.
            if (ipod.DeviceInfo.IsIosDevice)
            {
                VersionTitle = string.Format(versionTitleString, "iOS");
            }
            else
            {
                VersionTitle = string.Format(versionTitleString, "");
            }
            Version = ipod.DeviceInfo.Version;

            if (ipod.DeviceInfo.IsIosDevice)
            {
                //设备颜色
                string deviceColorString = ipod.DeviceInfo.DeviceColor;
                // An empty color falls back to a default color string from the resources.
                if (string.IsNullOrEmpty(deviceColorString))
                {
                    deviceColorString = LanguageResManager.GetResourceValue("DeviceInfo_DeviceDefualtColor");
                }
                // Needs a non-empty string, since Substring(0, 1) throws on an empty one.
                string firstLetter = deviceColorString.Substring(0, 1);
                // Capitalizes the first letter unless it is "i" or "I": "silver" becomes "Silver",
                // while "ivory" stays as it is.
                if (firstLetter.ToLower() != "i")
                {
                    firstLetter = firstLetter.ToUpper();
                    deviceColorString = deviceColorString.Remove(0, 1);
                    deviceColorString = firstLetter + deviceColorString;
                }

                DeviceColor = deviceColorString;
                //设备电话号码
                PhoneNumber = ipod.DeviceInfo.PhoneNumber;
                //电量
                LoadBattery();
                //设置容器高度
                DeviceColorPanelHeight = 17;
                BatteryPanelHeight = 17;
                //判断设备类型
                if (ipod.DeviceInfo.DeviceType == CalrivioPodLib.IPodDevice.FileSystems.DeviceTypeEnum.Castor || ipod.DeviceInfo.DeviceType == CalrivioPodLib.IPodDevice.FileSystems.DeviceTypeEnum.Harlan)
                {
                    PhoneNumberPanelHeight = 0;
                    PhoneNumberPanelMargin = new Thickness(0);
                }
                else {
                    PhoneNumberPanelHeight = 17;
                }
            }
            else
            {
                // Devices other than iOS hide the color, battery and phone rows and clear their
                // margins so the rows take no space.
                DeviceColorPanelHeight = 0;
                BatteryPanelHeight = 0;
                PhoneNumberPanelHeight = 0;
                DeviceColorPanelMargin=new Thickness(0);
                BatteryPanelMargin = new Thickness(0);
                PhoneNumberPanelMargin = new Thickness(0);
            }
        }
        /// <summary>
        /// 加载电池
        /// </summary>
        private void LoadBattery()
        {
            // The charging flag picks both the tab icon and the battery text.
            if (ipod.DeviceInfo.BarreyCharging)
            {
                // The icon path is only assigned when it does not already name the charging image,
                // so a repeated load does not set it again.
                if (_tabViewModel!=null&&!_tabViewModel.ChargingImagePath.Contains("charging"))
                {
                    _tabViewModel.ChargingImagePath = "/Resources/Image/Common/charging.png";
                }
                // A CurrentCapacity of 80 gives "Charging 80%", and the branch below gives "80%".
                Battery = "Charging " + ipod.DeviceInfo.CurrentCapacity + "%";
            }
            else
            {
                if (_tabViewModel != null && !_tabViewModel.ChargingImagePath.Contains("full"))
                {
                    _tabViewModel.ChargingImagePath = "/Resources/Image/Common/full.png";
                }
                Battery = ipod.DeviceInfo.CurrentCapacity + "%";
            }
            if (_tabViewModel != null)
            {
                // The tab's charging indicator is shown once a level has been loaded, whether or
                // not the device is charging.
                _tabViewModel.VisibilityCharging = Visibility.Visible;
            }
        }
        /// <summary>
        /// 加载容量信息
        /// </summary>
        private void LoadCapacityInfo()
        {
            //磁盘总大小(已用容量+可用容量)
            DiskTotalCapacity = ipod.DeviceInfo.TotalDiskCapacity;
            // The total disk size is kept both as the bound Capacity and in DiskTotalCapacity,
            // which LoadRectImage divides by.
            Capacity = DiskTotalCapacity;
            Free = ipod.DeviceInfo.TotalDataAvailable;
            // For example, with 16,000,000,000 bytes total and 6,000,000,000 free, Used is
            // 10,000,000,000.
            Used = Capacity - Free;
        }
        /// <summary>
        /// 统计音乐大小
        /// </summary>
        private void StatisticsMusicSize()
        {
            //统计音乐大小,影片大小
            if (ipod.Tracks != null)
            {
                // Only tracks whose file exists are counted. Music leaves out podcasts, audiobooks
                // and video, while on iOS the books figure is made of exactly those podcasts and
                // audiobooks. On iOS ringtones are counted on their own and taken out of music.
                DataBoundList<Track> tracks = ipod.Tracks.BindingList;
                // Sums the sizes of existing tracks that are not podcasts, audiobooks or video;
                // when Tracks is null the fields keep their earlier values.
                var audiofiles =
                    from p in tracks
                    where p.MediaType != MediaType.Podcast && p.MediaType != MediaType.Audiobook && p.IsVideo == false && p.FileIsExist == true
                    select p.FileSize.ByteCount;
                // Sum over no rows gives 0, so a device without music reports a music size of 0.
                MusicTotalSize = audiofiles.Sum();
                var videofiles =
                    from p in tracks
                    where p.IsVideo == true && p.FileIsExist == true
                    select p.FileSize.ByteCount;
                // Video is counted by the IsVideo flag alone, whatever the media type.
                MovieTotalSize = videofiles.Sum();

                //统计电子书大小
                if (ipod.DeviceInfo.IsIosDevice)
                {
                    var bookfiles =
                    from p in tracks
                    where (p.MediaType == MediaType.Podcast || p.MediaType == MediaType.Audiobook) && p.FileIsExist == true
                    select p.FileSize.ByteCount;
                    // Counted only on iOS devices; podcasts and audiobooks are already left out of
                    // music, so nothing is counted twice.
                    BooksTotalSize = bookfiles.Sum();
                    //统计铃声大小
                    var ringfiles =
                    from p in tracks
                    where p.MediaType == MediaType.Ringtone && p.FileIsExist == true
                    select p.FileSize.ByteCount;
                    // Ringtones pass the music filter too, so their size is counted in
                    // MusicTotalSize up to this point.
                    RingTonesSize = ringfiles.Sum();
                    // For example, 5,000,000,000 bytes of music including 200,000,000 of ringtones
                    // leaves 4,800,000,000 for music.
                    MusicTotalSize -= RingTonesSize;
                }
            }
        }

        /// <summary>
        /// 加载矩阵图
        /// </summary>
        private void LoadRectImage()
        {
            // Any exception ends the method, leaving the properties already set in place and the
            // rest unchanged.
            try
            {
                long systemSize = ipod.DeviceInfo.TotalSystemCapacity;
                long appsSize = 0;
                long freeSize = ipod.DeviceInfo.TotalDataAvailable;
                //赋值大小
                SystemSize = systemSize;
                AudioSize = MusicTotalSize;
                VideoSize = MovieTotalSize;
                RingtoneSize = RingTonesSize;
                BooksSize = BooksTotalSize;
                if (ipod.DeviceInfo.IsIosDevice)
                {
                    appsSize = ipod.DeviceInfo.MobileApplicationUsage;
                    // On iOS devices Others is the remainder: for 16 GB total with 2 system, 1
                    // apps, 5 music, 3 video, 1 books, 3 free and 0.5 ringtones, Others is 0.5 GB.
                    OthersSize = DiskTotalCapacity - systemSize - appsSize - MusicTotalSize- MovieTotalSize- BooksTotalSize- freeSize - RingTonesSize;
                    AppsSize = appsSize;
                    BooksPanelMargin = new System.Windows.Thickness(0, 5, 7, 0);
                    if (AppsSize > 0)
                    {
                        AppsPanelMargin = new System.Windows.Thickness(0, 5, 7, 0);
                    }
                    else
                    {
                        AppsPanelMargin = new System.Windows.Thickness(0);
                    }
                }
                else
                {
                    // On other devices books, apps and ringtones are not subtracted; SystemSize is
                    // zeroed after this line, so it is still subtracted here.
                    OthersSize = DiskTotalCapacity - systemSize - MusicTotalSize - MovieTotalSize- freeSize;
                    SystemSize = 0;
                    BooksSize = 0;
                    AppsSize = 0;
                    BooksPanelMargin = new System.Windows.Thickness(0);
                    AppsPanelMargin = new System.Windows.Thickness(0);
                }
                //矩形容器大小
                SystemPanelWidth = SystemSize == 0 ? 0 : 160;
                AppsPanelWidth = AppsSize == 0 ? 0 : 160;
                AudioPanelWidth = AudioSize == 0 ? 0 : 160;
                VideoPanelWidth = VideoSize == 0 ? 0 : 160;
                RingtonePanelWidth = RingtoneSize == 0 ? 0 : 180;
                BooksPanelWidth = BooksSize == 0 ? 0 : 160;
                OthersPanelWidth = OthersSize == 0 ? 0 : 160;
                // Fractions of the total rounded to four places, for example 1.5 GB of 16 GB gives
                // 0.09375, rounded to 0.0938. The division is done in double, so a total of 0
                // gives NaN or infinity instead of throwing.
                double systemPercent = Math.Round((double)systemSize / (double)DiskTotalCapacity, 4);
                double appsPercent = Math.Round((double)appsSize / (double)DiskTotalCapacity, 4);
                double audioPercent = Math.Round((double)MusicTotalSize / (double)DiskTotalCapacity, 4);
                double videoPercent = Math.Round((double)MovieTotalSize / (double)DiskTotalCapacity, 4);
                double ringtonePercent = Math.Round((double)RingTonesSize / (double)DiskTotalCapacity, 4);
                double booksPercent = Math.Round((double)BooksTotalSize / (double)DiskTotalCapacity, 4);
                double freePercent = Math.Round((double)freeSize / (double)DiskTotalCapacity, 4);
                double otherPercent = Math.Round((double)OthersSize / (double)DiskTotalCapacity, 4);
                // The loading tip is hidden once the sizes and fractions are ready, before the bar
                // widths are set.
                IsProgressShowLoadTips = System.Windows.Visibility.Hidden;
                //设置矩形图的大小
                double rectWidth = 698;
                // Each segment is its fraction of the 698-pixel bar, for example 698 × 0.0938 ≈
                // 65.5 pixels.
                SystemWidth = ConvertsWidth(rectWidth * systemPercent);
                AudioWidth = ConvertsWidth(rectWidth * audioPercent);
                VideoWidth = ConvertsWidth(rectWidth * videoPercent);
                RingtonesWidth = ConvertsWidth(rectWidth * ringtonePercent);
                BooksWidth = ConvertsWidth(rectWidth * booksPercent);
                AppsWidth = ConvertsWidth(rectWidth * appsPercent);
                OthersWidth = ConvertsWidth(rectWidth * otherPercent);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 边界移置
        /// </summary>
        /// <param name="RectWidth"></param>
        /// <returns></returns>
        private double ConvertsWidth(double RectWidth)
        {
            // Widths strictly between 0 and 5 become 5, so a tiny category still shows: 2.3 gives
            // 5, while 0 and 5.7 are returned unchanged.
            if (RectWidth > 0 && RectWidth < 5)
            {
                return 5;
            }
            else
            {
                return RectWidth;
            }
        }
        /// <summary>
        /// 跳转至传输设置页面
        /// </summary>
        private void SettingTransInfo()
        {
            // Nothing happens unless the main window's device dictionary has an entry for this
            // serial number.
            SettingViewModel settingViewModel = null;
            MainWindowViewModel mainViewModel = MainViewManager.getInstence().MainWindowVm;
            if (mainViewModel.DevicesViewModel.DictionaryDeviceControl.ContainsKey(_serialnumber))
            {
                Dictionary<string, ViewModelBase> deviceControls = mainViewModel.DevicesViewModel.DictionaryDeviceControl[_serialnumber];
                // A settings view model cached under "setting" is reused, its transcoding check is
                // switched on and its device options are reset before its view is shown.
                if (deviceControls.ContainsKey("setting"))
                {
                    settingViewModel = deviceControls["setting"] as SettingViewModel;
                    settingViewModel.TransCodingCheck = true;
                    settingViewModel.SetDevicesOptionVisibility();
                    mainViewModel.LoadControl = settingViewModel._settingView;
                }
                else
                {
                    // On first use a settings view and view model are created and cached under
                    // "setting", so later calls take the reuse branch above.
                    TransferUI.View.SettingView settingView = new TransferUI.View.SettingView();
                    settingViewModel = new SettingViewModel(_serialnumber, settingView);
                    deviceControls.Add("setting", settingViewModel);
                    settingView.DataContext = settingViewModel;
                    mainViewModel.LoadControl = settingView;
                }
            }
        }
        #endregion
    }
}
