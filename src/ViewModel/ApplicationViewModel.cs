/*
 * View model for one device's application list, keyed by a device identifier. The constructor
 * reads the device's app export and import settings and picks grid column titles by iOS version.
 * It then fills ApplicationCollection on the UI dispatcher with placeholder text.
 * GetApplicationDetail starts a background thread that reads each app's metadata plist and icon
 * and writes the results back through the dispatcher. While that runs, the reload button on the
 * device's selected Applications menu entry is disabled. The command properties hand import,
 * export, delete and iTunes actions to that Applications left-menu entry.
 */
using IPhoneConnector;
using CalrivioPodLib;
using CalrivioPodLib.Applications;
using CalrivioPodLib.CPod;
using CalrivioPodLib.ConfigerPlists;
using CalrivioPodLib.Transfer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ToolsHelper;
using ToolsHelper.RegisterInfo;
using ToolsHelper.SysLog;
using TransferUI.Utilities;
using TransferUI.View;
using TransferUI.View.Dialog;

namespace TransferUI.ViewModel
{
    public class ApplicationViewModel : ViewModelBase
    {
        public ApplicationManager appManager;
        IPod _ipod;
        public AppProgressView _appProgress;
        /// <summary>
        /// Set when detail loading starts with at least one app. It blocks further
        /// GetApplicationDetail calls until RefreshApp clears it.
        /// </summary>
        public bool IsLoadDate = false;
        private string _identify = "";
        private System.Timers.Timer timer = new System.Timers.Timer();
        /// <summary>
        /// Starts at 1 and gains one for each app the detail thread finishes. RefreshApp resets it.
        /// </summary>
        private int loadingCount = 1;
        public bool IsImportJustData = true;
        public bool IsUpgrade = true;
        bool IsNewIos = false;
        public ArchiveTypeEnum ExportToiTunesType;
        public ArchiveTypeEnum ExportToPCType;
        public ArchiveTypeEnum ExportToDeviceType;
        public bool IsDowngrade = false;

        private DeviceViewModel _devicesViewModel = DeviceViewModel.getInstence();

        public DeviceViewModel DevicesViewModel
        {
            get { return _devicesViewModel; }
            set { _devicesViewModel = value; }
        }
        private double _progressWidth;

        public double ProgressWidth
        {
            get { return _progressWidth; }
            set
            {
                _progressWidth = value;
                base.OnPropertyChanged("ProgressWidth");
            }
        }
        private uint _refreshTimer = 2000;

        public uint RefreshTimer
        {
            get { return _refreshTimer; }
            set { _refreshTimer = value; }
        }
        //application
        private ObservableCollection<ApplicationDetailViewModel> _applicationCollection;

        public ObservableCollection<ApplicationDetailViewModel> ApplicationCollection
        {
            get { return _applicationCollection; }
            set
            {
                // Assigning the same instance raises no change notification.
                if (_applicationCollection == value) return;
                _applicationCollection = value;
                base.OnPropertyChanged("ApplicationCollection");
            }
        }
        /// <summary>
        /// ColumnsName
        /// </summary>
        private string _columnsName;

        public string ColumnsName
        {
            get { return _columnsName; }
            set
            {
                _columnsName = value;
                base.OnPropertyChanged("ColumnsName");
            }
        }
        private string _columnsTwoName;

        public string ColumnsTwoName
        {
            get { return _columnsTwoName; }
            set
            {
                _columnsTwoName = value;
                base.OnPropertyChanged("ColumnsTwoName");
            }
        }
        /// <summary>
        /// 文件拖动事件
        /// </summary>
        private ICommand _dropCommand;

        public ICommand DropCommand
        {
            get { return _dropCommand; }
            set
            {
                _dropCommand = value;
                base.OnPropertyChanged("DropCommand");
            }
        }

        private ICommand _importCommand;

        public ICommand ImportCommand
        {
            // Each read returns a new RelayCommand that runs ImportDate.
            get { return new RelayCommand((param) => this.ImportDate()); }
            set { _importCommand = value; }
        }
        private ICommand _deleteCommand;

        public ICommand DeleteCommand
        {
            get { return new RelayCommand((param) => this.DeletingDate()); }
            set { _deleteCommand = value; }
        }

        private ICommand _exportCommand;

        public ICommand ExportCommand
        {
            get { return new RelayCommand((param) => this.ExportDate()); }
            set { _exportCommand = value; }
        }

        private ICommand _toiTunesLibCommand;

        public ICommand ToiTunesLibCommand
        {
            get { return new RelayCommand((param) => this.ToiTunesLibDate()); }
            set { _toiTunesLibCommand = value; }
        }
        
        /// <summary>
        /// An empty identifier leaves an empty collection and no device. An identifier that matches
        /// no device also skips the settings and list loading.
        /// </summary>
        public ApplicationViewModel(string Identify)
        {
            if (ApplicationCollection == null)
            {
                ApplicationCollection = new ObservableCollection<ApplicationDetailViewModel>();
            }
            if (!string.IsNullOrEmpty(Identify))
            {
                _identify = Identify;
                GetAppConfigInfo(_identify);
                _ipod = CIPodManager.getInstence().GetCIPodByKey(Identify);
                if (_ipod != null)
                {
                    if (_ipod.DeviceInfo.IsIosDevice)
                    {
                        string Iosversion = _ipod.DeviceInfo.Version;
                        // Compared as versions, so "5.1.1" takes the old columns while "6.0" or
                        // "7.0.4" take the new ones. Non-iOS devices leave both titles unset and
                        // IsNewIos false.
                        if (!string.IsNullOrEmpty(Iosversion) && new Version(Iosversion) >= new Version("6.0"))
                        {
                            IsNewIos = true;
                            ColumnsName = LanguageResManager.GetResourceValue("Application_DataGrid_Title_MinimumOSVersion");
                            ColumnsTwoName = LanguageResManager.GetResourceValue("Application_DataGrid_Title_PlatformName");
                        }
                        else
                        {
                            ColumnsName = LanguageResManager.GetResourceValue("Application_DataGrid_Title_AppleID");
                            ColumnsTwoName = LanguageResManager.GetResourceValue("Application_DataGrid_Title_Copyright");
                        }
                    }
                    appManager = _ipod.ApplicationManager;
                    GetApplicationList();
                }
            }
        }

        /// <summary>
        /// clear select items
        /// </summary>
        public void CleanSelectItems()
        {
            var SelectList = ApplicationCollection.Where(a => a.IsSelected);
            if (SelectList != null && SelectList.Count() > 0)
            {
                foreach (var item in SelectList)
                {
                    item.IsSelected = false;
                }
            }
        }
        /// <summary>
        /// Writes the app count into this device's Applications left-menu entry and hides the count
        /// badge at zero. For example, 12 apps show "12". Returns true only when that entry was
        /// found and updated.
        /// </summary>
        private bool UpdateLeftMenuViewModel()
        {
            var result = false;
            if (DevicesViewModel != null && DevicesViewModel.DictionaryLeftMenu.ContainsKey(_identify))
            {
                var deviceItem = DevicesViewModel.DictionaryLeftMenu[_identify];
                var menuItems = deviceItem.Where(m => m.MenuResKey == LeftTreeNodesEnum.Category_Applications);
                if (menuItems != null)
                {
                    var count = ApplicationCollection.Count();
                    var tabItem = menuItems.First();

                    if (tabItem.MenuResKey == LeftTreeNodesEnum.Category_Applications)
                    {
                        result = true;
                        tabItem.ContentCount = count.ToString();
                        if (count == 0)
                        {
                            tabItem.VisibilityContentCount = Visibility.Hidden;
                        }
                        else
                        {
                            tabItem.VisibilityContentCount = Visibility.Visible;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Get App DetailI nfo
        /// </summary>
        public void GetApplicationDetail()
        {
            if (!IsLoadDate)
                LoadAppDetails();
        }
        /// <summary>
        /// Get App Size
        /// </summary>
        /// <param name="isReload"></param>
        public long GetAllAppSize(bool isReload)
        {
            try
            {
                if (isReload)
                {
                    _ipod.RefreshAppUsage();
                }
            }
            catch { }
            if ((_ipod != null && _ipod.DeviceInfo != null))
                return _ipod.DeviceInfo.MobileApplicationUsage;
            else
                return 0;

        }
        /// <summary>
        ///Init App Event
        /// </summary>
        private void LoadAppDetails()
        {
            try
            {
                // Runs while IsLoadDate is still false, so SetMainWidowToolBtn here disables the
                // reload button before loading.
                this.SetAppTotalSize(true);
                SetMainWidowToolBtn(IsLoadDate);
            }
            catch (Exception er)
            {
                LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", er.StackTrace, er.Message), LogMessager.LogMessageType.Error);
            }
            if (ApplicationCollection != null && ApplicationCollection.Count() > 0)
            {
                // Set before the thread starts, so a second GetApplicationDetail call during
                // loading does nothing.
                IsLoadDate = true;
                ThreadStart ts = new ThreadStart(() =>
                {
                    foreach (var item in ApplicationCollection)
                    {
                        // The plist and icon reads run on the worker thread. Only the item updates
                        // go through Dispatcher.Invoke, which waits for the UI thread, so items
                        // fill in one at a time.
                        var AppItem = _ipod.ApplicationManager.getAppPlist(item.AppKey, "iTunesMetadata.plist", item._applicationEntry);
                        var AppIconItem = _ipod.ApplicationManager.GetApplicationIcon(item.AppKey, "iTunesArtwork", item._applicationEntry);
                        App.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                if (!IsNewIos)
                                {
                                    item.AppStoreID = AppItem.AppStoreID;
                                    item.Copyright = AppItem.Copyright;
                                    item.PurchaseDate = AppItem.PurchaseDate;
                                }
                                else
                                {
                                    item.AppStoreID = AppItem.MinimumOSVersion;
                                    item.Copyright = AppItem.DTPlatformName;
                                }
                                item.AppIcon = ImageHelper.GetIconBitMapSource(AppIconItem.AppIcon);
                            }
                            catch (Exception er)
                            {
                                // A failure on one app is logged and the loop goes on to the next.
                                LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", er.StackTrace, er.Message), LogMessager.LogMessageType.Error);
                            }
                        }));
                        loadingCount = loadingCount + 1;
                    }
                    // Called from the worker thread with IsLoadDate now true, so reload is enabled
                    // again after the last app.
                    SetMainWidowToolBtn(IsLoadDate);
                });
                var t = new Thread(ts);
                t.Start();

            }
            else
            {
                // With no apps no loader runs, so the reload button disabled above is enabled
                // again here.
                SetMainWidowToolBtn(true);
            }
            // Runs right after the thread is started, without waiting for it to finish.
            _ipod.ApplicationManager.SetHandleInfo();
        }
        /// <summary>
        /// Get App List
        /// </summary>
        public void GetApplicationList()
        {
            // Appends to the collection without clearing it, so a reload must clear first, as
            // RefreshApp does. Each item is added through the dispatcher, so this can run off the
            // UI thread.
            if (_ipod != null)
            {
                if (ApplicationCollection == null)
                {
                    ApplicationCollection = new ObservableCollection<ApplicationDetailViewModel>();
                }
                var AppList = _ipod.ApplicationManager.ParseAppList();
                if (AppList != null)
                {
                    var RegisterModel = SoftwareInfo.getInstence();
                    var LoadingStr = LanguageResManager.GetResourceValue("DeviceInfo_Text_loading");
                    foreach (var item in AppList)
                    {
                        // Older devices show the loading text until the detail thread fills in the
                        // real values. 6.0+ devices already have their values in the parsed list.
                        if (!IsNewIos)
                        {
                            item.AppStoreID = LoadingStr;
                            item.Copyright = LoadingStr;
                            item.PurchaseDate = LoadingStr;
                        }
                        else
                        {
                            item.AppStoreID = item.MinimumOSVersion;
                            item.Copyright = item.DTPlatformName;
                        }
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            var appItem = new ApplicationDetailViewModel(item);
                            appItem.AppIcon = ImageHelper.GetIconBitMapSource(item.AppIcon);
                            ApplicationCollection.Add(appItem);
                        }));
                    }

                }
            }
        }
        private IPhoneConnector.AppRootPath GetApplicationRootInfo(string AppKey)
        {
            return _ipod.ApplicationManager.GetAppRootInfo(AppKey);

        }
        public void RefreshApp()
        {
            // Order matters here. IsLoadDate must be false before GetApplicationDetail, or details
            // are not reloaded. The collection must be cleared, because GetApplicationList only
            // appends.
            loadingCount = 1;
            IsLoadDate = false;
            ApplicationCollection.Clear();
            GetApplicationList();
            GetApplicationDetail();
        }
        /// <summary>
        /// Set App TOP info
        /// </summary>
        /// <param name="isReadLoadApp">isReadLoadApp</param>
        public void SetAppTotalSize(bool isReadLoadApp)
        {
            // The left-menu count is always updated. The main window totals are updated only when
            // this view model's page is the one shown, and isReadLoadApp decides whether device
            // usage is recomputed first.
            UpdateLeftMenuViewModel();

            var Main = MainViewManager.getInstence().MainWindowObject;
            if (Main != null)
            {
                MainWindowViewModel mainwindow = Main.DataContext as MainWindowViewModel;
                var appCount = ApplicationCollection.Count();
                var appSize = GetAllAppSize(isReadLoadApp);
                if (MainWindowViewModel.IsShownPage(this)) mainwindow.TotalMediaInfo(appCount, 0, appSize);
            }

        }
        /// <summary>
        /// 设置主界面按钮是否可用
        /// </summary>
        /// <param name="IsEnabled"></param>
        public void SetMainWidowToolBtn(bool IsEnabled)
        {
            try
            {
                // Acts only when the device's selected left-menu entry is Applications. It toggles
                // the first of that entry's commands whose style name contains "reload". Any
                // exception, such as from First on an empty selection, is logged and swallowed.
                if (DevicesViewModel.DictionaryLeftMenu.ContainsKey(_identify))
                {
                    var deviceItem = DevicesViewModel.DictionaryLeftMenu[_identify];
                    var menuItems = deviceItem.Where(m => m.IsSelected);
                    if (menuItems != null)
                    {
                        var tabItem = menuItems.First();
                        if (tabItem != null && tabItem.MenuResKey == LeftTreeNodesEnum.Category_Applications)
                        {
                            var reloadBtn = tabItem.Commands.Where(c => c.StyleName.Contains("reload"));
                            if (reloadBtn != null && reloadBtn.Count() > 0)
                            {
                                reloadBtn.First().IsBtnEnabled = IsEnabled;
                            }
                        }
                    }
                }
            }
            catch (Exception er)
            {
                LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", er.StackTrace, er.Message), LogMessager.LogMessageType.Error);
            }

        }
        #region delete

        private void DeletingDate()
        {
            // Each of these action methods hands off to the device's Applications left-menu entry.
            // Nothing happens if that entry isn't found.
            if (DevicesViewModel != null)
            {
                var leftMenuItem = CommonTool.GetLeftMenuDetail(_identify, LeftTreeNodesEnum.Category_Applications);
                if (leftMenuItem != null)
                {
                    leftMenuItem.Delete();
                }
            }
        }

        #endregion

        #region Export
        private void ExportDate()
        {
            if (DevicesViewModel != null)
            {
                var leftMenuItem = CommonTool.GetLeftMenuDetail(_identify, LeftTreeNodesEnum.Category_Applications);
                if (leftMenuItem != null)
                {
                    leftMenuItem.Export();
                }
            }
        }
        #endregion

        #region Import
        private void ImportDate()
        {
            if (DevicesViewModel != null)
            {
                var leftMenuItem = CommonTool.GetLeftMenuDetail(_identify, LeftTreeNodesEnum.Category_Applications);
                if (leftMenuItem != null)
                {
                    leftMenuItem.Import();
                }
            }
        }
        #endregion

        #region To ITunesLibrary
        private void ToiTunesLibDate()
        {
            if (DevicesViewModel != null)
            {
                var leftMenuItem = CommonTool.GetLeftMenuDetail(_identify, LeftTreeNodesEnum.Category_Applications);
                if (leftMenuItem != null)
                {
                    leftMenuItem.ImportToiTunes();
                }
            }
        }
        public void ToDeviceDate()
        {
            if (DevicesViewModel != null)
            {
                var leftMenuItem = CommonTool.GetLeftMenuDetail(_identify, LeftTreeNodesEnum.Category_Applications);
                if (leftMenuItem != null)
                {
                    leftMenuItem.ToDevice();
                }
            }
        }
        #endregion

        public void ClearAppListSelect()
        {
            // Unticks every selected app. A null or empty collection is skipped.
            if (ApplicationCollection != null && ApplicationCollection.Count > 0)
            {
                var selectItems = ApplicationCollection.Where(a => a.IsSelected);
                if (selectItems != null && selectItems.Count() > 0)
                {
                    foreach (var item in selectItems)
                    {
                        item.IsSelected = false;
                    }
                }
            }
        }
        private void GetAppConfigInfo(string identify)
        {
            // Copies the device's stored app settings into the public fields. An unknown device
            // leaves the defaults: import just data and upgrade on, downgrade off.
            var ipod = CIPodManager.getInstence().GetCIPodByKey(identify);
            if (ipod != null)
            {
                var appConfig = new AppConfigPlist(ipod);
                ExportToiTunesType = appConfig.AppExportToiTunesType;
                ExportToPCType = appConfig.AppExportToPCType;
                ExportToDeviceType = appConfig.AppExportToDeviceType;
                IsImportJustData = appConfig.IsAppImportJustData;
                IsUpgrade = appConfig.IsAppUpgrade;
                IsDowngrade = appConfig.IsAppDowngrade;
            }
        }
    }
}
