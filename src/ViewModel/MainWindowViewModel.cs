using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalrivioPodLib;
using CalrivioPodLib.CPod;
using ToolsHelper.RegisterInfo;
using ToolsHelper.SysLog;
using TransferUI.Model.Entity;
using TransferUI.Utilities;
using TransferUI.View;
using TransferUI.View.Dialog;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// 主窗口视图模型：设备标签、左侧菜单、页面和统计栏
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        #region 字段
        private ObservableCollection<TabHeaderViewModel> _tabButtonControlList = new ObservableCollection<TabHeaderViewModel>();
        private readonly object _tabLocker = new object();
        private ObservableCollection<LeftMenuDetailViewModel> _leftMenuDetailViewList;
        private DeviceViewModel _devicesViewModel = DeviceViewModel.getInstence();
        private object _loadControl;
        private ViewLayout _currViewlayout = ViewLayout.Routine;
        private Visibility _registerVisibility = Visibility.Visible;
        private string _windowTitle;
        private string _totalTextInfo;
        private MainWindow _mainWindow;
        private NoConnectViewModel _noConnectViewModel;
        private DowniTunesType _downiTunes;
        #endregion

        #region 构造函数
        /// <summary>
        /// Until a device tab exists the no-device screen fills NoConnectBorder.
        /// </summary>
        public MainWindowViewModel(DowniTunesType downiTunes, MainWindow mainWindow)
        {
            // Registered first so that IsShownPage and the other code reaching the view model
            // through MainViewManager find this instance.
            MainViewManager.getInstence().MainWindowVm = this;
            _devicesViewModel.MainWindowViewModel = this;
            // The dictionaries live on the shared DeviceViewModel instance; they are created only
            // when absent, so existing entries are kept.
            if (_devicesViewModel.DictionaryLeftMenu == null)
            {
                _devicesViewModel.DictionaryLeftMenu = new Dictionary<string, ObservableCollection<LeftMenuDetailViewModel>>();
            }
            if (_devicesViewModel.DictionaryDeviceControl == null)
            {
                _devicesViewModel.DictionaryDeviceControl = new Dictionary<string, Dictionary<string, ViewModelBase>>();
            }
            _downiTunes = downiTunes;
            _mainWindow = mainWindow;
            WindowTitle = CommonTool.SetWindowTitle();
            // The register entry is hidden once the program is registered.
            RegisterVisibility = SoftwareInfo.getInstence().IsRegister ? Visibility.Collapsed : Visibility.Visible;

            _noConnectViewModel = new NoConnectViewModel();
            NoConnectView noConnectView = new NoConnectView();
            noConnectView.DataContext = _noConnectViewModel;
            // Without a main window no no-device screen is set up, and SetNoConnectVisibility then
            // does nothing.
            if (_mainWindow != null)
            {
                _mainWindow.NoConnectBorder.Child = noConnectView;
                OpacityNoConnectBorder = _mainWindow.NoConnectBorder;
            }
            // 资料库标签：资料库页面，其左侧菜单为 DictionaryLeftMenu["iTunesMenu"]；资料库检查未通过时不建
            if (_mainWindow != null && _mainWindow.isLoadiTunes)
            {
                iTuneslibViewControl = new iTunesLibView();
                iTuneslibViewControl.DataContext = new iTunesLibViewModel();
                TabHeaderViewModel iTunesTab = new TabHeaderViewModel();
                iTunesTab.IsiTunesLib = true;
                iTunesTab.DeviceIdentity = "";
                iTunesTab.DeviceName = LanguageResManager.GetResourceValue(LeftTreeNodesEnum.Category_iTunesLib.ToString());
                iTunesTab.VisibilityClose = Visibility.Collapsed;
                iTunesTab.VisibilityCharging = Visibility.Collapsed;
                // Tab_PropertyChanged recognises this tab by IsiTunesLib before any device lookup.
                iTunesTab.PropertyChanged += new PropertyChangedEventHandler(Tab_PropertyChanged);
                TabButtonControlList.Add(iTunesTab);
            }
            IsInited = true;
        }
        #endregion

        #region 属性
        /// <summary>
        /// 设备标签集合
        /// </summary>
        public ObservableCollection<TabHeaderViewModel> TabButtonControlList
        {
            get { return _tabButtonControlList; }
        }

        /// <summary>
        /// 标签集合锁
        /// </summary>
        public object TabLocker
        {
            get { return _tabLocker; }
        }

        /// <summary>
        /// 当前标签的左侧菜单
        /// </summary>
        public ObservableCollection<LeftMenuDetailViewModel> LeftMenuDetailViewList
        {
            get { return _leftMenuDetailViewList; }
            set
            {
                _leftMenuDetailViewList = value;
                OnPropertyChanged("LeftMenuDetailViewList");
            }
        }

        public DeviceViewModel DevicesViewModel
        {
            get { return _devicesViewModel; }
        }

        /// <summary>
        /// 右侧显示的页面
        /// </summary>
        public object LoadControl
        {
            get { return _loadControl; }
            set
            {
                _loadControl = value;
                OnPropertyChanged("LoadControl");
            }
        }

        public UIElement ControlView { get; set; }

        public UIElement OpacityNoConnectBorder { get; set; }

        public UIElement NavRowPanel { get; set; }

        public SplashWindow splashwindow { get; set; }

        /// <summary>
        /// 资料库页面（资料库标签）
        /// </summary>
        public iTunesLibView iTuneslibViewControl { get; set; }

        /// <summary>
        /// 列表布局；切换后重新显示当前节点的页面
        /// </summary>
        public ViewLayout CurrViewlayout
        {
            get { return _currViewlayout; }
            set
            {
                // Always shows the page again, even for the same layout, so a new view of the
                // right kind replaces the old one.
                _currViewlayout = value;
                OnPropertyChanged("CurrViewlayout");
                // FilterEnabled is derived from the layout, so it is notified as well.
                OnPropertyChanged("FilterEnabled");
                ShowSelectedMenuPage();
            }
        }

        /// <summary>
        /// 筛选栏是否打开
        /// </summary>
        public bool FilterEnabled
        {
            get { return _currViewlayout == ViewLayout.Filter; }
            set { CurrViewlayout = value ? ViewLayout.Filter : ViewLayout.Routine; }
        }

        public bool IsCloseLastTab { get; set; }

        /// <summary>
        /// Set once the view model is built; worker threads wait for it before calling in.
        /// </summary>
        public bool IsInited { get; set; }

        public bool IsToiTunesData { get; set; }

        public Visibility RegisterVisibility
        {
            get { return _registerVisibility; }
            set
            {
                _registerVisibility = value;
                OnPropertyChanged("RegisterVisibility");
            }
        }

        public string WindowTitle
        {
            get { return _windowTitle; }
            set
            {
                _windowTitle = value;
                OnPropertyChanged("WindowTitle");
            }
        }

        /// <summary>
        /// 统计栏文字
        /// </summary>
        public string TotalTextInfo
        {
            get { return _totalTextInfo; }
            set
            {
                _totalTextInfo = value;
                OnPropertyChanged("TotalTextInfo");
            }
        }
        #endregion

        #region 统计栏
        public void TotalMediaInfo(int count, long totalSeconds, long totalBytes)
        {
            TotalMediaInfo(count, totalSeconds, totalBytes, 0);
        }

        /// <summary>
        /// "n items, time, size"; an empty list clears the bar. Kind 1 (playlists, voice memos)
        /// always shows the time, other lists only when there is any.
        /// </summary>
        public void TotalMediaInfo(int count, long totalSeconds, long totalBytes, int kind)
        {
            if (count <= 0)
            {
                TotalTextInfo = "";
                return;
            }
            string items = LanguageResManager.GetResourceValue(count > 1 ? "iTunesLibrary_MSG_Items" : "iTunesLibrary_MSG_Item");
            string text = count + " " + items;
            // Example: 3725 seconds shows "1:02:05"; TotalHours keeps 90000 seconds as "25:00:00"
            // instead of wrapping into days. A count of 1 takes the singular resource.
            if (totalSeconds > 0 || kind == 1)
            {
                TimeSpan time = TimeSpan.FromSeconds(totalSeconds);
                text += ", " + string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
            }
            text += ", " + ToolsHelper.Tool.CommonTools.GetFileSizeString(totalBytes, 2);
            TotalTextInfo = text;
        }
        #endregion

        #region 设备标签
        /// <summary>
        /// Builds the tab and side menu of a connected device; its pages follow in IPodLoadFinish.
        /// </summary>
        public void StructureDeviceTabView(DeviceBaseInfo baseInfo)
        {
            string identity = baseInfo.Serialnumber;
            _noConnectViewModel.updateConnectPrompt(DeviceConnectType.connecting);
            // A device that already has a tab is ignored, though the connecting prompt has already
            // been shown.
            if (TabButtonControlList.Any(t => t.DeviceIdentity == identity))
            {
                return;
            }

            IPod ipod = CIPodManager.getInstence().GetCIPodByKey(identity);
            TabHeaderViewModel tab = new TabHeaderViewModel();
            tab.DeviceIdentity = identity;
            // A device unknown to the manager gets its identity as tab name, and the menu is built
            // with every flag set to true.
            tab.DeviceName = (ipod != null) ? ipod.DeviceInfo.DeviceName : identity;
            tab.VisibilityCharging = Visibility.Hidden;
            // Wi-Fi connections are recognised by the DeviceBaseInfo.WIFI marker in their
            // identity.
            tab.VisibilityWifi = identity.Contains(DeviceBaseInfo.WIFI) ? Visibility.Visible : Visibility.Hidden;
            ConnDevicesManager.getInstence().AddConnDevicesSerialnumber(identity);

            List<LeftTreeNodesEnum> nodes = (ipod != null)
                ? ConnDevicesManager.GetDeviceMenuNodes(ipod.DeviceInfo.IsIosDevice, ipod.DeviceInfo.IsSupportVideo, ipod.DeviceInfo.IsSupportIBook, ipod.DeviceInfo.IsSupportRingtone)
                : ConnDevicesManager.GetDeviceMenuNodes(true, true, true, true);
            ObservableCollection<LeftMenuDetailViewModel> menus = new ObservableCollection<LeftMenuDetailViewModel>();
            foreach (LeftTreeNodesEnum node in nodes)
            {
                MainMenuEntity entity = new MainMenuEntity();
                entity.IdentifyKey = identity;
                entity.ResKeyName = node;
                entity.TitleName = LanguageResManager.GetResourceValue(node.ToString());
                // Summary starts selected, so it is the page shown once IPodLoadFinish has built
                // the pages.
                entity.SelectMenu = node == LeftTreeNodesEnum.Category_Summary;
                LeftMenuDetailViewModel menu = new LeftMenuDetailViewModel(entity);
                menu.PropertyChanged += new PropertyChangedEventHandler(LeftMenu_PropertyChanged);
                menus.Add(menu);
            }
            // Indexer assignment replaces any stale entry left for the same identity.
            _devicesViewModel.DictionaryLeftMenu[identity] = menus;
            // Empty until IPodLoadFinish, so selecting the tab now shows no page yet:
            // ShowSelectedMenuPage returns early.
            _devicesViewModel.DictionaryDeviceControl[identity] = new Dictionary<string, ViewModelBase>();

            tab.PropertyChanged += new PropertyChangedEventHandler(Tab_PropertyChanged);
            lock (TabLocker)
            {
                TabButtonControlList.Add(tab);
            }
            // Selected only after it is added and subscribed, so Tab_PropertyChanged deselects the
            // other tabs and switches to this side menu.
            tab.IsSelectTab = true;
            _noConnectViewModel.updateConnectPrompt(DeviceConnectType.preparedate);
        }

        /// <summary>
        /// Creates the pages of every side-menu node of the device and shows its summary. Called
        /// from the library's thread, so the work is queued on the UI thread behind the connect
        /// handler that builds the tab, once the main window is open (the pages fill their lists
        /// only then).
        /// </summary>
        public void IPodLoadFinish(string serialNumber)
        {
            // Runs on the caller's thread and waits in 100 ms steps until the main window object
            // exists.
            while (MainViewManager.getInstence().MainWindowObject == null)
            {
                Thread.Sleep(100);
            }
            // Queued, so this call returns without waiting for the pages to be built.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                TabHeaderViewModel tab = TabButtonControlList.FirstOrDefault(t => t.DeviceIdentity == serialNumber);
                // A tab closed or never built in the meantime gets no pages.
                if (tab == null || !_devicesViewModel.DictionaryLeftMenu.ContainsKey(serialNumber))
                {
                    return;
                }
                _noConnectViewModel.updateConnectPrompt(DeviceConnectType.loadingview);
                IPod ipod = CIPodManager.getInstence().GetCIPodByKey(serialNumber);
                if (ipod != null)
                {
                    tab.DeviceName = ipod.DeviceInfo.DeviceName;
                }
                Dictionary<string, ViewModelBase> pages = _devicesViewModel.DictionaryDeviceControl[serialNumber];
                foreach (LeftMenuDetailViewModel menu in _devicesViewModel.DictionaryLeftMenu[serialNumber])
                {
                    // A page that cannot be built is left out; the other pages still come up.
                    try
                    {
                        ViewModelBase page = CreatePageViewModel(menu.MenuResKey, serialNumber, tab);
                        if (page != null)
                        {
                            // Pages are keyed by the menu's localized title, the same key
                            // ShowSelectedMenuPage looks up; nodes with the same title would share
                            // one entry.
                            pages[menu.MenuTitle] = page;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
                    }
                }
                SetNoConnectVisibility(Visibility.Collapsed);
                // Shown only when this device's tab is the selected one; otherwise the page
                // appears when the tab is selected.
                if (tab.IsSelectTab)
                {
                    ShowSelectedMenuPage();
                }
                IsInited = true;
            }));
        }

        /// <summary>
        /// Nodes without a page give null and are left out of the device's pages, so selecting them
        /// shows nothing.
        /// </summary>
        private ViewModelBase CreatePageViewModel(LeftTreeNodesEnum node, string identity, TabHeaderViewModel tab)
        {
            switch (node)
            {
                case LeftTreeNodesEnum.Category_Summary:
                    DeviceInfoViewModel deviceInfo = new DeviceInfoViewModel(identity, tab);
                    deviceInfo.LoadDeviceInfo();
                    return deviceInfo;
                case LeftTreeNodesEnum.Category_Music:
                case LeftTreeNodesEnum.Category_Movies:
                case LeftTreeNodesEnum.Category_TVShow:
                case LeftTreeNodesEnum.Category_MusicVideo:
                case LeftTreeNodesEnum.Category_PodCasts:
                case LeftTreeNodesEnum.Category_iTunesU:
                case LeftTreeNodesEnum.Category_Audiobook:
                case LeftTreeNodesEnum.Category_Ringtone:
                case LeftTreeNodesEnum.Category_iBooks:
                    return new MediaListViewModel(identity, node);
                case LeftTreeNodesEnum.Category_Playlist:
                    return new PlayListViewModel(identity);
                case LeftTreeNodesEnum.Category_Applications:
                    return new ApplicationViewModel(identity);
                case LeftTreeNodesEnum.Category_VoiceMemos:
                    return new VoiceMemosViewModel(identity);
                case LeftTreeNodesEnum.Category_Photos:
                    return new PhotosViewModel(identity, true);
            }
            return null;
        }

        /// <summary>
        /// Shows the page of the selected node of the shown side menu.
        /// </summary>
        private void ShowSelectedMenuPage()
        {
            if (LeftMenuDetailViewList == null)
            {
                return;
            }
            // The first selected menu item decides the page.
            LeftMenuDetailViewModel menu = LeftMenuDetailViewList.FirstOrDefault(l => l.IsSelected);
            if (menu == null || !_devicesViewModel.DictionaryDeviceControl.ContainsKey(menu.IdentifyKey))
            {
                return;
            }
            Dictionary<string, ViewModelBase> pages = _devicesViewModel.DictionaryDeviceControl[menu.IdentifyKey];
            if (!pages.ContainsKey(menu.MenuTitle))
            {
                return;
            }
            // Must run before LoadControl changes, because LeaveShownPage finds the old page
            // through it.
            LeaveShownPage();
            UserControl view = null;
            switch (menu.MenuResKey)
            {
                case LeftTreeNodesEnum.Category_Summary:
                    view = new DeviceInfoView();
                    break;
                case LeftTreeNodesEnum.Category_iBooks:
                    view = new iBooksView();
                    break;
                case LeftTreeNodesEnum.Category_Playlist:
                    view = new PlayListView();
                    break;
                case LeftTreeNodesEnum.Category_Applications:
                    view = new ApplicationView();
                    break;
                case LeftTreeNodesEnum.Category_VoiceMemos:
                    view = new VoiceMemosView();
                    break;
                case LeftTreeNodesEnum.Category_Photos:
                    view = new PhotosView();
                    break;
                // Every media node shares these views; each call builds a new view, so a layout
                // change takes effect at once.
                default:
                    if (CurrViewlayout == ViewLayout.Filter)
                    {
                        view = new FilterMediaView();
                    }
                    else
                    {
                        view = new MediaListView(menu);
                    }
                    break;
            }
            // DataContext and LoadControl are set before the totals, because IsShownPage only
            // accepts the page once it is the shown one.
            view.DataContext = pages[menu.MenuTitle];
            LoadControl = view;
            ShowPageTotal(pages[menu.MenuTitle]);
        }

        /// <summary>
        /// The shown page is left: its selections (and the filter's picks) are cleared, and the
        /// settings page saves its options and gives Summary back its reload button, as its Back
        /// button does.
        /// </summary>
        private void LeaveShownPage()
        {
            // The library view or no view at all has no page here, and nothing is cleared.
            FrameworkElement view = LoadControl as FrameworkElement;
            object page = (view != null) ? view.DataContext : null;
            if (page is MediaListViewModel)
            {
                // Filter picks exist only while the filter view was shown and albums were loaded.
                if (view is FilterMediaView && ((MediaListViewModel)page).AlbumTracks != null)
                {
                    ((MediaListViewModel)page).ClearFilterListInfo();
                }
                ((MediaListViewModel)page).CleanSelectItems();
            }
            else if (page is PlayListViewModel)
            {
                ((PlayListViewModel)page).ClearSelectPlayList();
            }
            else if (page is ApplicationViewModel)
            {
                ((ApplicationViewModel)page).ClearAppListSelect();
            }
            else if (page is VoiceMemosViewModel)
            {
                ((VoiceMemosViewModel)page).ClearSelectVoiceMemos();
            }
            else if (page is PhotosViewModel)
            {
                ((PhotosViewModel)page).ClearSelectItems();
            }
            else if (page is SettingViewModel)
            {
                // A tab click takes no focus: the box still being typed in gives its value first.
                TextBox box = FocusManager.GetFocusedElement(FocusManager.GetFocusScope(view)) as TextBox;
                // The value must reach the view model before SetConfigInfo saves it.
                if (box != null && view.IsAncestorOf(box)) box.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                ((SettingViewModel)page).SetConfigInfo();
                ((SettingViewModel)page).HideSummaryReLoad(Visibility.Visible);
            }
        }

        /// <summary>
        /// True while page is the one shown: the totals bar takes only its numbers.
        /// </summary>
        public static bool IsShownPage(ViewModelBase page)
        {
            MainWindowViewModel main = MainViewManager.getInstence().MainWindowVm;
            FrameworkElement view = (main != null) ? main.LoadControl as FrameworkElement : null;
            return view != null && view.DataContext == page;
        }

        /// <summary>
        /// The totals bar follows the shown page: each page sums its own list.
        /// </summary>
        private void ShowPageTotal(ViewModelBase page)
        {
            // Cleared first, so pages that report no totals, such as Summary, leave the bar empty.
            TotalTextInfo = "";
            if (page is MediaListViewModel)
            {
                ((MediaListViewModel)page).UpdateTotal();
            }
            else if (page is PlayListViewModel)
            {
                ((PlayListViewModel)page).TotalMediaInfo(((PlayListViewModel)page).PlaylistMediaTracks);
            }
            else if (page is ApplicationViewModel)
            {
                ((ApplicationViewModel)page).SetAppTotalSize(false);
            }
            else if (page is VoiceMemosViewModel)
            {
                ((VoiceMemosViewModel)page).TotalMediaInfo();
            }
            else if (page is PhotosViewModel)
            {
                ((PhotosViewModel)page).TotalCollection();
            }
        }

        private void LeftMenu_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            LeftMenuDetailViewModel menu = sender as LeftMenuDetailViewModel;
            // Only a newly selected item of the shown side menu counts; deselections and items of
            // other devices' menus are ignored.
            if (e.PropertyName == "IsSelected" && menu != null && menu.IsSelected && LeftMenuDetailViewList != null && LeftMenuDetailViewList.Contains(menu))
            {
                ShowSelectedMenuPage();
            }
        }

        /// <summary>
        /// A selected tab shows its side menu and page; a "CloseTab" notification removes it.
        /// </summary>
        private void Tab_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TabHeaderViewModel tab = sender as TabHeaderViewModel;
            if (tab == null)
            {
                return;
            }
            if (e.PropertyName == "IsSelectTab" && tab.IsSelectTab)
            {
                // Deselecting the others re-enters this handler, which ignores false values.
                foreach (TabHeaderViewModel other in TabButtonControlList.Where(t => t != tab && t.IsSelectTab).ToList())
                {
                    other.IsSelectTab = false;
                }
                // Left before the side menu and LoadControl change, while the old page is still
                // reachable.
                LeaveShownPage();
                if (tab.IsiTunesLib)
                {
                    // The library side menu may not exist yet, in which case no side menu is
                    // shown.
                    LeftMenuDetailViewList = _devicesViewModel.DictionaryLeftMenu.ContainsKey(iTunesLibViewModel.iTunesMenuKey) ? _devicesViewModel.DictionaryLeftMenu[iTunesLibViewModel.iTunesMenuKey] : null;
                    LoadControl = iTuneslibViewControl;
                    TotalTextInfo = "";
                    SetNoConnectVisibility(Visibility.Collapsed);
                    return;
                }
                if (_devicesViewModel.DictionaryLeftMenu.ContainsKey(tab.DeviceIdentity))
                {
                    LeftMenuDetailViewList = _devicesViewModel.DictionaryLeftMenu[tab.DeviceIdentity];
                }
                // Cleared first: if the device's pages are not built yet, the area stays empty
                // until IPodLoadFinish shows Summary.
                LoadControl = null;
                TotalTextInfo = "";
                ShowSelectedMenuPage();
            }
            else if (e.PropertyName == "CloseTab")
            {
                // The count passed is taken before the removal.
                CheckRemoveTabIndexOf(TabButtonControlList.IndexOf(tab), TabButtonControlList.Count, tab);
            }
        }

        /// <summary>
        /// Removes the tab at index (count = tabs before removal), its side menu, its pages and its
        /// connected-device entry; the neighbour tab is selected, or after the last device tab
        /// (the library tab stays) the no-device screen comes back.
        /// </summary>
        public void CheckRemoveTabIndexOf(int index, int count, TabHeaderViewModel tab)
        {
            // A negative index means the tab is not in the list.
            if (index < 0 || tab == null)
            {
                return;
            }
            lock (TabLocker)
            {
                TabButtonControlList.Remove(tab);
            }
            // Unsubscribed so later notifications from the removed tab do nothing; a new delegate
            // with the same target and method removes the old one.
            tab.PropertyChanged -= new PropertyChangedEventHandler(Tab_PropertyChanged);
            string identity = tab.DeviceIdentity;
            if (identity != null)
            {
                _devicesViewModel.DictionaryLeftMenu.Remove(identity);
                _devicesViewModel.DictionaryDeviceControl.Remove(identity);
                ConnDevicesManager.getInstence().RemoveConnDevicesSerialnumber(identity);
            }

            // Device tabs remain: another tab is selected if needed.
            if (TabButtonControlList.Any(t => !t.IsiTunesLib))
            {
                // Reselects only when the closed tab was selected or no tab is selected any more.
                if (tab.IsSelectTab || !TabButtonControlList.Any(t => t.IsSelectTab))
                {
                    // The index now points at the tab that followed; closing the last one picks
                    // the new last. Example: 3 tabs, closing index 2 selects index 1.
                    TabButtonControlList[Math.Min(index, TabButtonControlList.Count - 1)].IsSelectTab = true;
                }
            }
            else
            {
                // With no device tab left the no-device screen returns, even while the library tab
                // stays.
                LeaveShownPage();
                IsCloseLastTab = true;
                LeftMenuDetailViewList = null;
                LoadControl = null;
                TotalTextInfo = "";
                _noConnectViewModel.updateConnectPrompt(DeviceConnectType.reconnect);
                SetNoConnectVisibility(Visibility.Visible);
            }
        }

        /// <summary>
        /// 按设备标识删除标签
        /// </summary>
        public void DeleteTabByKey(string identity)
        {
            // With duplicate identities the first tab found is removed.
            TabHeaderViewModel tab = TabButtonControlList.FirstOrDefault(t => t.DeviceIdentity == identity);
            if (tab != null)
            {
                CheckRemoveTabIndexOf(TabButtonControlList.IndexOf(tab), TabButtonControlList.Count, tab);
            }
        }

        private void SetNoConnectVisibility(Visibility visibility)
        {
            if (OpacityNoConnectBorder != null)
            {
                OpacityNoConnectBorder.Visibility = visibility;
            }
        }
        #endregion

        #region 设备事件
        /// <summary>
        /// A device service could not be opened: tell the user to unlock and reconnect the device.
        /// </summary>
        public void OpenServiceFaild()
        {
            // Queued on the UI thread so it can be called from any thread.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                MessageViewModel viewmodel = new MessageViewModel(LanguageResManager.GetResourceValue("MSG_OpenService_Failed"), ButtonType.Ok);
                MessageView view = new MessageView(true);
                view.DataContext = viewmodel;
                // WPF accepts only a window that has been shown as owner, so the dialog is owned
                // only while the main window is visible.
                if (_mainWindow != null && _mainWindow.IsVisible)
                {
                    view.Owner = _mainWindow;
                }
                view.ShowDialog();
            }));
        }

        /// <summary>
        /// The library has to prepare the device's data with its helper program: let it run and show
        /// the "preparing data" step on the no-device screen.
        /// </summary>
        public void OnNeedCreateXMLEvent(ref bool runHelperExe)
        {
            // Set before returning because the caller reads it after the call; only the prompt
            // update is queued.
            runHelperExe = true;
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _noConnectViewModel.updateConnectPrompt(DeviceConnectType.preparedate);
            }));
        }
        #endregion

        #region 注册、升级、支持、关于、恢复窗口
        public System.Windows.Input.ICommand RegisterCommand
        {
            // Each read builds a new command object.
            get { return new RelayCommand(param => this.OpenRegisterWindow()); }
        }

        public System.Windows.Input.ICommand UpdateCommand
        {
            get { return new RelayCommand(param => new UpdateViewModel().ManualGetSoftwareUpdateInfo()); }
        }

        public System.Windows.Input.ICommand SupportCommand
        {
            get { return new RelayCommand(param => this.ShowOwnedDialog(new View.Windows.SupportWindow(), new SupportWindowViewModel())); }
        }

        public System.Windows.Input.ICommand AboutCommand
        {
            get { return new RelayCommand(param => this.ShowOwnedDialog(new View.Windows.AboutWindow(), new WindowViewModel.AboutWindowViewModel())); }
        }

        public System.Windows.Input.ICommand RestoreCommand
        {
            get { return new RelayCommand(param => this.OpenRestoreWindow()); }
        }

        private void OpenRegisterWindow()
        {
            View.Windows.RegisterWindow registerWindow = new View.Windows.RegisterWindow();
            ShowOwnedDialog(registerWindow, new ShareViewModel.RegisterViewModel(registerWindow));
        }

        private void OpenRestoreWindow()
        {
            View.Windows.RestoreWindow restoreWindow = new View.Windows.RestoreWindow();
            ShowOwnedDialog(restoreWindow, new WindowViewModel.RestoreViewModel(restoreWindow));
        }

        /// <summary>
        /// 以主窗口为所有者打开对话框
        /// </summary>
        private void ShowOwnedDialog(Window window, ViewModelBase viewModel)
        {
            window.DataContext = viewModel;
            window.Owner = MainViewManager.getInstence().MainWindowObject;
            // Modal: returns only after the dialog is closed.
            window.ShowDialog();
        }
        #endregion
    }
}
