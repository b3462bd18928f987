using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using IPhoneConnector;
using CalrivioPodLib;
using CalrivioPodLib.CPod;
using TransferUI.Utilities;
using TransferUI.View;
using ToolsHelper;
using ToolsHelper.RegisterInfo;
using ToolsHelper.SysLog;
using CalrivioPodLib.Util;
using TransferUI.View.Dialog;
using System.Windows.Media.Animation;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// Drives the startup screen: checks the iTunes installation, subscribes to device events,
    /// fades the splash out and hands over to the main window and its view model.
    /// </summary>
    public class SplashWindowViewModel : ViewModelBase
    {
        #region 构造函数
        /// <summary>
        /// The main window is created here but shown only in OpenMainWindow, so device handlers can
        /// hand it to MainWindowViewModel before it is visible.
        /// </summary>
        public SplashWindowViewModel()
        {
            try
            {
                #region 初始化日志目录
                SoftwareInfo softinfo = SoftwareInfo.getInstence();
                LogMessager.Init();
                string AppDataPath = ToolsHelper.Tool.CommonTools.GetAPPDATAPath();
                if (!string.IsNullOrEmpty(AppDataPath))
                {
                    // The device log path is set only when the application data path is known;
                    // otherwise it keeps whatever value it already had.
                    string tempPath = System.IO.Path.Combine(AppDataPath, "ErrorLog");
                    SoftwareInfo.CalrivioDevicePath = System.IO.Path.Combine(tempPath, "imobiledevice.log");
                }
                LogMessager.WriteInfo(
                    string.Format("{0}( version: {1}, releasetime{2} ) is opened.", softinfo.ProgramBaseInfo.AppName, softinfo.ProgramBaseInfo.AppVersion, softinfo.ReleaseTime)
                    );
                #endregion

                SoftwareInfo info = SoftwareInfo.getInstence();
                SplashImagePath = LanguageResManager.GetResourceValue("SplashWindow_Image");

                // The guard keeps a single main window even if this constructor runs again.
                if (_mainwindow == null)
                {
                    _mainwindow = new TransferUI.View.MainWindow();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region 属性
        private string _splashImagePath = "";

        /// <summary>
        /// 加载窗口图片路径
        /// </summary>
        public string SplashImagePath
        {
            get { return _splashImagePath; }
            set
            {
                _splashImagePath = value;
                base.OnPropertyChanged("SplashImagePath");
            }
        }

        /// <summary>
        /// 加载窗口
        /// </summary>
        public SplashWindow SplashWindow { get; set; }

        private bool IsHideSplash;
        #endregion

        #region 监听方法
        /// <summary>
        /// Both connectors come from shared instances, so handlers added here stay attached for the
        /// life of the process.
        /// </summary>
        private CalrivioPodLib.CPod.CIPodConnect _conn = CalrivioPodLib.CPod.CIPodConnect.GetInstance();
        private CalrivioPodLib.CPod.CIPodManager _maneger = CalrivioPodLib.CPod.CIPodManager.getInstence();
        public IntPtr WindowIntPtr = IntPtr.Zero;
        private string _connectedIdentity = "";
        private bool _isLoadConnected = false;
        private DispatcherTimer _timer = new DispatcherTimer();
        private MainWindow _mainwindow = null;
        /// <summary>
        /// Stays None when every check passes; any other value makes OpenMainWindow show the
        /// matching download or upgrade dialog.
        /// </summary>
        private DowniTunesType downiTunes = DowniTunesType.None;
        private MainWindowViewModel _mainWindowViewModel;
        private List<DeviceBaseInfo> baseInfoList;
        object FinishedLocker = new object();
        object DisConnectionLocker = new object();

        /// <summary>
        /// 监听方法
        /// </summary>
        public void MonitorMethod()
        {
            try
            {
                SoftwareInfo softinfo = SoftwareInfo.getInstence();

                // Runs before the iTunes checks so that the copy of iTunesMobileDevice.dll in the
                // program folder is already handled when the signatures are checked.
                CheckIPhoneEnvironment();

                bool installed = ToolsHelper.Tool.CommonTools.CheckiTunesInstall();
                if (installed)
                {
                    // A missing path or a component without the expected signer is recorded as
                    // Phishing, and no device listening is set up.
                    if (!CheckAnglingDLL())
                    {
                        downiTunes = DowniTunesType.Phishing;
                    }
                    else
                    {
                        if (softinfo.CheckiTunesIsSupportedBySoftware())
                        {
                            bool istransfer = false;
                            
                            if (!softinfo.IsRegister)
                            {
                                // Both branches verify support first; an unregistered copy also
                                // has to pass the newer-iTunes check before listening starts.
                                _conn.VerifyCigSupport();
                                if (!softinfo.CheckSoftwareIsNotSupportiTunesNew())
                                {
                                    istransfer = true;
                                }
                                else
                                {
                                    if (_mainwindow != null)
                                    {
                                        _mainwindow.isLoadiTunes = false;
                                    }
                                    downiTunes = DowniTunesType.UpgradeSoftWare;
                                    LogMessager.WriteInfo("Software need to Upgrade.");
                                }
                            }
                            else
                            {
                                _conn.VerifyCigSupport();
                                istransfer = true;
                            }
                            
                            // Handlers are attached before listening starts so that no connect,
                            // disconnect or load event raised at startup is lost.
                            if (istransfer)
                            {
                                //首次拷贝iTunes.dll文件，防止后面重拷无法覆盖
                                CheckiTunesBackup();
                                _conn.OnIPodConnected += new CalrivioPodLib.CPod.CIPodConnect.DeviceConnectedHandler(OnMonitorConnected);
                                _conn.OnIPodDisconnected += new CalrivioPodLib.CPod.CIPodConnect.DeviceDisconnectedHandlder(OnMonitorCloseConnected);
                                _conn.OnIPodCreatedFinished += new CalrivioPodLib.CPod.CIPodConnect.IPodCreatedFinishedEventHander(OnIpodFinished);
                                _conn.NeedCreateXMLEvent += new CalrivioPodLib.CPod.CIPodConnect.NeedCreateXMLExtentionHandler(OnNeedCreateXMLEvent);

                                IPhoneConnectionListener.FailToConnect += OnFailToConnect;
                                IPhoneConnectionListener.OpenServiceFaildEvent += OnOpenServiceFaild;

                                LogMessager.WriteInfo("Before ListenForDeviceChanges");
                                _conn.ListenForDeviceChanges(WindowIntPtr);
                                LogMessager.WriteInfo("After ListenForDeviceChanges");

                                LogMessager.WriteInfo("Before _conn.StartListen");
                                _conn.StartListen();
                                LogMessager.WriteInfo("After _conn.StartListen");

                                LogMessager.WriteInfo("Before _conn.ConnectedAllIPod");
                                _conn.ConnectedAllIPod(CalrivioPodLib.IPodLoadAction.oneDevice);
                                LogMessager.WriteInfo("After _conn.ConnectedAllIPod");
                            }
                        }
                        else
                        {
                            if (_mainwindow != null)
                            {
                                _mainwindow.isLoadiTunes = false;
                            }
                            downiTunes = DowniTunesType.NeedUpdate;
                            LogMessager.WriteInfo("iTunes need to update.");
                        }
                    }
                }
                else
                {
                    if (_mainwindow != null)
                    {
                        _mainwindow.isLoadiTunes = false;
                    }
                    downiTunes = DowniTunesType.NoInstall;
                    LogMessager.WriteInfo("iTunes is not installed");
                }

                LogMessager.WriteInfo("Before _conn.CloseSplashWindow");
                // Runs on every path, including unsupported iTunes, so the splash always closes;
                // failed checks show up later only as the downiTunes dialog.
                CloseSplashWindow(ConnectOrder.Connect);
                LogMessager.WriteInfo("After _conn.CloseSplashWindow");
                LogMessager.WriteInfo(string.Format("Administrator privileges to run the state is {0}", IsAdministrator()));

            }
            catch (Exception ex)
            {
                LogMessager.WriteInfo(string.Format("Failed to call MonitorMethod"));
                LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
            }
        }

        /// <summary>
        /// IsFirstConnect stops the one-second timer from closing the splash once a device has
        /// started connecting.
        /// </summary>
        bool IsFirstTimer;
        bool IsFirstConnect;

        /// <summary>
        /// 监听连接方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMonitorConnected(object sender, EventArgs e)
        {
            if (sender != null)
            {
                IsFirstConnect = true;
                DeviceBaseInfo baseInfo = (DeviceBaseInfo)sender;
                LogMessager.WriteInfo(string.Format("Begin to connect device: {0}", baseInfo.Serialnumber));
                try
                {
                    // Set before the dispatch so that a timer-driven fade already in progress
                    // opens the window in connected mode.
                    _isLoadConnected = true;
                    Dispatcher ThisDispatcher = System.Windows.Application.Current.Dispatcher;
                    ThisDispatcher.BeginInvoke(new Action(() =>
                    {
                        if (_mainWindowViewModel == null)
                        {
                            baseInfoList = new List<DeviceBaseInfo>();
                            baseInfoList.Add(baseInfo);
                            _mainWindowViewModel = new MainWindowViewModel(downiTunes, _mainwindow);
                        }
                        _mainWindowViewModel.IsCloseLastTab = false;
                        _mainWindowViewModel.StructureDeviceTabView(baseInfo);
                        LogMessager.WriteInfo(string.Format("Connecting device successfully: {0}", baseInfo.Serialnumber));
                    }));
                }
                catch (Exception)
                {
                    LogMessager.WriteInfo(string.Format("Failed to Connect device: {0}", baseInfo.Serialnumber));
                }
            }
        }

        /// <summary>
        /// May arrive before the main view model exists; a background thread then polls every 500
        /// ms until it exists and is initialised. The handler itself does not block.
        /// </summary>
        private void OnOpenServiceFaild()
        {
            if (_mainWindowViewModel == null)
            {
                Thread loadUIThread = new Thread(new ThreadStart(delegate
                {
                    while (_mainWindowViewModel == null)
                    {
                        Thread.Sleep(500);
                    }

                    while (!_mainWindowViewModel.IsInited)
                    {
                        Thread.Sleep(500); 
                    }
                    _mainWindowViewModel.OpenServiceFaild();
                }));
                loadUIThread.Start();
            }
            else
            {
                _mainWindowViewModel.OpenServiceFaild();
            }

            LogMessager.WriteInfo("Failed to Open Service.");
        }

        /// <summary>
        /// 判断登陆用户是否管理员权限
        /// </summary>
        /// <returns></returns>
        public bool IsAdministrator()
        {
            System.Security.Principal.WindowsIdentity Idetity = System.Security.Principal.WindowsIdentity.GetCurrent();
            System.Security.Principal.WindowsPrincipal WindowsPrincipal = new System.Security.Principal.WindowsPrincipal(Idetity);
            return WindowsPrincipal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// 监听设备移除连接方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMonitorCloseConnected(object sender, EventArgs e)
        {
            if (sender != null)
            {
                string Identity = sender as string;
                try
                {
                    LogMessager.WriteInfo(string.Format("Try to remove device: {0}", Identity));
                    if (_mainWindowViewModel != null)
                    {
                        bool isLockTaken = false;
                        try
                        {
                            Monitor.Enter(_mainWindowViewModel.TabLocker, ref isLockTaken);
                            IEnumerable<TabHeaderViewModel> matchingTabs =
                            from t in _mainWindowViewModel.TabButtonControlList
                            where t.DeviceIdentity == Identity
                            select t;
                            TabHeaderViewModel tab = null;
                            // Only the first tab whose identity matches is removed; with no match
                            // nothing happens, but the success message is still logged.
                            if (matchingTabs != null && matchingTabs.Count() > 0)
                            {
                                tab = matchingTabs.First();
                            }

                            if (tab != null && _mainWindowViewModel != null)
                            {
                                Dispatcher ThisDispatcher = System.Windows.Application.Current.Dispatcher;
                                ThisDispatcher.BeginInvoke(new Action(() =>
                                {
                                    int index = _mainWindowViewModel.TabButtonControlList.IndexOf(tab);
                                    int Count = _mainWindowViewModel.TabButtonControlList.Count();
                                    _mainWindowViewModel.CheckRemoveTabIndexOf(index, Count, tab);
                                }));
                            }
                        }
                        finally
                        {
                            if (isLockTaken)
                            {
                                Monitor.Exit(_mainWindowViewModel.TabLocker);
                            }
                        }
                    }
                    LogMessager.WriteInfo(string.Format("Removing device successfully: {0}", Identity));
                }
                catch (Exception)
                {
                    LogMessager.WriteInfo(string.Format("Failed to remove device: {0}", Identity));
                }
            }
        }

        /// <summary>
        /// 监听设备加载完成方法
        /// </summary>
        /// <param name="serialnumber"></param>
        private void OnIpodFinished(string serialnumber)
        {
            try
            {
                LogMessager.WriteInfo(string.Format("Begin to Load deviceInfo: {0}", serialnumber));
                SoftwareInfo info = SoftwareInfo.getInstence();
                if (!string.IsNullOrEmpty(serialnumber))
                {
                    IPod ipod = CIPodManager.getInstence().GetCIPodByKey(serialnumber);
                    // An unsupported iOS version shows the upgrade dialog synchronously on the UI
                    // thread and then ejects the device, but load-finish is still forwarded.
                    if (info.CheckSoftwareSupportIOS(ipod.DeviceInfo.Version) == false)
                    {
                        Dispatcher ThisDispatcher = Application.Current.Dispatcher;
                        ThisDispatcher.Invoke(new Action(() =>
                        {
                            DownloadiTunesView DownloadiTunesview = new TransferUI.View.Dialog.DownloadiTunesView(DowniTunesType.UpgradeSoftWare);
                            if (_mainwindow != null && _mainwindow.IsActive)
                            {
                                DownloadiTunesview.Owner = _mainwindow;
                            }
                            else
                            {
                                DownloadiTunesview.Topmost = true;
                            }
                            DownloadiTunesview.ShowDialog();

                            //弹出提示框之后eject
                            ipod.Eject();
                        }));
                    }

                    _connectedIdentity = serialnumber;
                    if (_mainWindowViewModel == null)
                    {
                        while (_mainWindowViewModel == null)
                        {
                            Thread.Sleep(500);
                        }

                        while (!_mainWindowViewModel.IsInited)
                        {
                            Thread.Sleep(500);
                        }
                        _mainWindowViewModel.IPodLoadFinish(serialnumber);
                    }
                    else
                    {
                        _mainWindowViewModel.IPodLoadFinish(serialnumber);
                    }
                }
                LogMessager.WriteInfo(string.Format("Loading deviceInfo successfully: {0}", serialnumber));
            }
            catch (Exception)
            {
                LogMessager.WriteInfo(string.Format("Failed to Loading deviceInfo: {0}", serialnumber));
            }
        }

        /// <summary>
        /// 等待主窗口初始化后转发创建XML请求
        /// </summary>
        /// <param name="RunHelperExe">是否运行辅助程序</param>
        private void OnNeedCreateXMLEvent(ref bool RunHelperExe)
        {
            try
            {
                if (_mainWindowViewModel == null)
                {
                    while (_mainWindowViewModel == null)
                    {
                        Thread.Sleep(500);
                    }

                    while (!_mainWindowViewModel.IsInited)
                    {
                        Thread.Sleep(500);
                    }
                    _mainWindowViewModel.OnNeedCreateXMLEvent(ref RunHelperExe);
                }
                else
                {
                    _mainWindowViewModel.OnNeedCreateXMLEvent(ref RunHelperExe);
                }
            }
            catch (Exception)
            {
                LogMessager.WriteInfo(string.Format("OnNeedCreateXMLEvent RunHelperExe: {0}", RunHelperExe));
            }
        }

        /// <summary>
        /// 监听连接失败消息方法
        /// </summary>
        /// <param name="errorMsgKey"></param>
        private void OnFailToConnect(string errorMsgKey)
        {
            // Raised off the UI thread, so the dialog is marshalled to the dispatcher; before the
            // main window is shown it has no owner.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                string errorMsg = LanguageResManager.GetResourceValue(errorMsgKey);
                MessageViewModel viewmodel = new MessageViewModel(errorMsg, ButtonType.Ok);
                TransferUI.View.Dialog.MessageView view = new TransferUI.View.Dialog.MessageView();
                view.DataContext = viewmodel;
                if (_mainwindow != null && _mainwindow.IsVisible)
                {
                    view.Owner = _mainwindow;
                }
                view.ShowDialog();
            }));
        }
        #endregion

        #region 判断是否超出时间

        /// <summary>
        /// 判断是否超出时间
        /// </summary>
        public void CheckIsConnectAndOpenWindow()
        {
            _timer.Tick += OnTick;
            _timer.Interval = TimeSpan.FromSeconds(1);
            _timer.Start();
        }

        /// <summary>
        /// 定时器事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTick(object sender, EventArgs e)
        {
            _timer.Stop();
            // If no device has connected within one second, the splash fades through the timer
            // path; otherwise the connect path is left to close it.
            if (!IsFirstConnect)
            {
                IsFirstTimer = true;
                CloseSplashWindow(ConnectOrder.Time);
            }
        }

        /// <summary>
        /// 设置加载窗口关闭事件方法
        /// </summary>
        /// <param name="connectorder">连接顺序</param>
        private void CloseSplashWindow(ConnectOrder connectorder)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                DoubleAnimation OpacityAnimation = new DoubleAnimation(
                    1
                    , 0
                    , new Duration(TimeSpan.FromSeconds(1))
                    );
                if (connectorder == ConnectOrder.Time)
                {
                    OpacityAnimation.Completed += TimerOpacityAnimation_Completed;
                }
                else
                {
                    OpacityAnimation.Completed += ConnectionAnimation_Completed;
                }

                SplashWindow.SplashBorder.BeginAnimation(System.Windows.UIElement.OpacityProperty, OpacityAnimation);
            }));
        }

        /// <summary>
        /// 设置加载图片事件完成方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimerOpacityAnimation_Completed(object sender, EventArgs e)
        {
            LogMessager.WriteInfo("TimerOpacityAnimation_Completed start");
            if (!_isLoadConnected)
            {
                LogMessager.WriteInfo("TimerOpacityAnimation_Completed !_isLoadConnected ");
                OpenMainWindow(false, true);
            }
            else
            {
                LogMessager.WriteInfo("TimerOpacityAnimation_Completed _isLoadConnected ");
                OpenMainWindow(true, true);
            }
            LogMessager.WriteInfo("TimerOpacityAnimation_Completed end");
        }

        private void ConnectionAnimation_Completed(object sender, EventArgs e)
        {
            LogMessager.WriteInfo("ConnectionAnimation_Completed start");
            OpenMainWindow(true, false);
            LogMessager.WriteInfo("ConnectionAnimation_Completed end");
        }
#endregion

        #region 设置加载窗口隐藏，设置主窗口显示

        /// <summary>
        /// 设置加载窗口隐藏，设置主窗口显示
        /// </summary>
        /// <param name="IsConnected"></param>
        /// <param name="IsTimer"></param>
        public void OpenMainWindow(bool IsConnected, bool IsTimer)
        {
            LogMessager.WriteInfo("OpenMainWindow start");
            // Both fades (connect and timer) end here; only the first opens the main window.
            if (IsHideSplash)
            {
                return;
            }
            if (_mainWindowViewModel == null)
            {
                _mainWindowViewModel = new MainWindowViewModel(downiTunes, _mainwindow);
            }

            SplashWindow.Hide();
            IsHideSplash = true;
            if (_mainwindow != null)
            {
                LogMessager.WriteInfo("OpenMainWindow _mainwindow exist1");
                _mainWindowViewModel.splashwindow = SplashWindow;
                _mainWindowViewModel.OpacityNoConnectBorder = _mainwindow.NoConnectBorder;
                _mainWindowViewModel.ControlView = _mainwindow.ControlView;
                _mainWindowViewModel.NavRowPanel = _mainwindow.NavRowPanel;
                _mainwindow.DataContext = _mainWindowViewModel;
                LogMessager.WriteInfo("OpenMainWindow _mainwindow exist2");
                MainViewManager.getInstence().MainWindowObject = _mainwindow;
                LogMessager.WriteInfo("Before OpenMainWindow start");
                _mainwindow.Show();
                LogMessager.WriteInfo("After OpenMainWindow show");

                // A dialog is shown only when one of the startup checks failed; its owner is the
                // main window only if that window is active, otherwise it is kept topmost.
                if (downiTunes != DowniTunesType.None)
                {
                    try
                    {
                        DownloadiTunesView DownloadiTunesview = new TransferUI.View.Dialog.DownloadiTunesView(downiTunes);
                        if (_mainwindow != null && _mainwindow.IsActive)
                        {
                            DownloadiTunesview.Owner = _mainwindow;
                        }
                        else
                        {
                            DownloadiTunesview.Topmost = true;
                        }
                        DownloadiTunesview.ShowDialog();
                    }
                    catch (Exception ex)
                    {
                        LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
                    }
                }
            }
            LogMessager.WriteInfo("OpenMainWindow end");
        }

        #endregion

        #region 检测依赖文件
        /// <summary>
        /// 检测依赖文件
        /// </summary>
        private bool CheckAnglingDLL()
        {
            bool CheckFlag = false;
            try
            {
                #region  检查AppleInc 签名项。
                string sigName = "Apple Inc.";

                SoftwareInfo cfginfo = SoftwareInfo.getInstence();
                if (string.IsNullOrEmpty(cfginfo.iTunesMobileDeviceDllPath))
                {
                    return false;
                }
                if (string.IsNullOrEmpty(cfginfo.AirTrafficHostDllPath))
                {
                    return false;
                }
                if (string.IsNullOrEmpty(cfginfo.iTunesDllPath))
                {
                    return false;
                }
                if (!ToolsHelper.Tool.CommonTools.GetNameOfSigner(cfginfo.iTunesMobileDeviceDllPath, sigName))
                {
                    return false;
                }
                if (!ToolsHelper.Tool.CommonTools.GetNameOfSigner(cfginfo.AirTrafficHostDllPath, sigName))
                {
                    return false;
                }
                if (!ToolsHelper.Tool.CommonTools.GetNameOfSigner(cfginfo.iTunesDllPath, sigName))
                {
                    return false;
                }

                string iTunesMobileDeviceDllPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "iTunesMobileDevice.dll");
                string AirTrafficHostDllPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "AirTrafficHost.dll");

                // Local copies in the program folder are optional, but when present they must be
                // signed by one of the two named signers.
                if (System.IO.File.Exists(iTunesMobileDeviceDllPath) && !ToolsHelper.Tool.CommonTools.GetNameOfSigner(iTunesMobileDeviceDllPath, sigName)
                    && !ToolsHelper.Tool.CommonTools.GetNameOfSigner(iTunesMobileDeviceDllPath, "calriVio Co., Ltd"))
                {
                    return false;
                }
                if (System.IO.File.Exists(AirTrafficHostDllPath) && !ToolsHelper.Tool.CommonTools.GetNameOfSigner(AirTrafficHostDllPath, sigName)
                    && !ToolsHelper.Tool.CommonTools.GetNameOfSigner(AirTrafficHostDllPath, "calriVio Co., Ltd"))
                {
                    return false;
                }

                CheckFlag = true;
                #endregion
            }
            catch (Exception)
            {
                CheckFlag = false;
            }
            return CheckFlag;
        }

        #endregion

        #region 判断是否需拷贝文件

        /// <summary>
        /// 判断是否需拷贝文件
        /// </summary>
        private void CheckiTunesBackup()
        {
            try
            {
                int cigOffset = GlobalTools.GetCigOffset();
                if (cigOffset > 0)
                {
                    string AppDataTempPath = GlobalTools.GetAppDataTempPath();
                    if (!string.IsNullOrEmpty(AppDataTempPath))
                    {
                        string iTunesTempPath = System.IO.Path.Combine(AppDataTempPath, "iTunes.dll");
                        string iTunesPath = System.IO.Path.Combine(ToolsHelper.Tool.CommonTools.iTunesFolderPath(ToolsHelper.Tool.CommonTools.FolderType.Folder), "iTunes.dll");
                        if (System.IO.File.Exists(iTunesTempPath))
                        {
                            string iTunesVer = GlobalTools.GetiTunesVersion();
                            string fileVer = GlobalTools.GetFileVersion(iTunesTempPath);
                            if (!string.IsNullOrEmpty(fileVer))
                            {
                                // Compared as Version objects, so 12.10 is newer than 12.9; a
                                // malformed string throws and is only logged.
                                if (new Version(iTunesVer) > new Version(fileVer))
                                {
                                    System.IO.File.Copy(iTunesPath, iTunesTempPath, true);
                                }
                            }
                            else
                            {
                                System.IO.File.Copy(iTunesPath, iTunesTempPath, true);
                            }
                        }
                        else
                        {
                            System.IO.File.Copy(iTunesPath, iTunesTempPath, true);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
            }
        }
#endregion

        #region 检查移动设备依赖文件
        /// <summary>
        /// 检查移动设备依赖文件
        /// </summary>
        /// <returns></returns>
        private static void CheckIPhoneEnvironment()
        {
            try
            {
                ToolsHelper.Tool.CommonTools.SystemOSEnum SystemOperation = ToolsHelper.Tool.CommonTools.GetSystemVersion();
                string iTunesDllPath = System.IO.Path.Combine(
                System.AppDomain.CurrentDomain.BaseDirectory
                , "iTunesMobileDevice.dll"
                );

                if (SystemOperation == ToolsHelper.Tool.CommonTools.SystemOSEnum.Win32NT && System.IO.File.Exists(iTunesDllPath))
                {
                    System.IO.File.Delete(iTunesDllPath);
                    if (System.IO.File.Exists(iTunesDllPath))
                    {
                        string errorMsg = string.Format(LanguageResManager.GetResourceValue("Message_Delete_File_Failed"), iTunesDllPath);
                        TransferUI.View.Dialog.MessageView viewError = new TransferUI.View.Dialog.MessageView(true);
                        MessageViewModel viewmodelError = new MessageViewModel(errorMsg, ButtonType.Ok);
                        viewError.DataContext = viewmodelError;
                        viewError.Topmost = true;
                        viewError.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
            }
        }
#endregion
    }
}
