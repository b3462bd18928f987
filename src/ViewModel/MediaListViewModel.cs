/*
 * Holds one key and category's track list, read from a TrackRepository, and pushes its count,
 * total time and size to the main window and to the side menu badge. The list is filled on the UI
 * thread at construction, by ResetMediaDate, or by Refresh, which swaps in a new collection behind
 * a modal loading dialog. Toolbar commands are handed to the side menu node found by the same key
 * and category. The filter bar keeps a copy of the list plus genre, artist and album lists, each
 * headed by an all entry. A pick narrows the copy, and earlier genre and artist picks narrow the
 * later ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using TransferUI.DataAccess;
using TransferUI.Model.Entity;
using TransferUI.Utilities;
using TransferUI.View.Dialog;
using TransferUI.View.Windows;
using TransferUI.ViewModel.WindowViewModel;
using System.Windows.Input;
using System.Windows.Threading;
using TransferUI.View;
using TransferUI.ViewModel;
using CalrivioPodLib.Exceptions;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// 媒体界面model
    /// </summary>
    public class MediaListViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for IsExistBooks. TipsInstalliBooks shows its prompt only while this is
        /// false, and nothing in this class sets it to true.
        /// </summary>
        bool _isExistBooks = false;
        /// <summary>
        /// IBooks是否已经安装
        /// </summary>
        public bool IsExistBooks
        {
            get { return _isExistBooks; }
            set { _isExistBooks = value; }
        }
        /// <summary>
        /// Once true, DialogRingToneConfigWindow opens no more windows for this instance. It is set
        /// after the user confirms a configuration.
        /// </summary>
        public bool isRingToneRemind = false;
        /// <summary>
        /// Set when the user ticks the box on the iBooks prompt and confirms, after which
        /// TipsInstalliBooks stays silent for this instance.
        /// </summary>
        public bool IsBooksRemind = false;
        #region 全局变量
        /// <summary>
        /// Refresh resets this to 1, or to 0 when the list is empty, and the reload thread raises
        /// it by one for each track it builds.
        /// </summary>
        int LoadingCount = 1;
        /// <summary>
        /// While false, UpdateTotal still refreshes the side menu badge but sends nothing to the
        /// main window. ResetMediaDate clears it during its rebuild.
        /// </summary>
        bool IsUpdateTotal = true;
        /// <summary>
        /// True only while AddLoadedTracks adds tracks, so UpdateTotal does not push one total per
        /// added track. AddLoadedTracks sends a single total up front instead.
        /// </summary>
        bool IsLoad;
        /// <summary>
        /// 部署信息接口
        /// </summary>
        public DeviceViewModel DevicesViewModel { get { return _devicesViewModel; } set { _devicesViewModel = value; } }
        /// <summary>
        /// Device key used with _selectType to find the side menu node and this list's entry in
        /// DictionaryLeftMenu. The constructor and ResetMediaDate set it.
        /// </summary>
        public string _identifyKey = "";
        /// <summary>
        /// Replaced with a fresh instance on every load. Its TrackEnittyList feeds the
        /// constructor's load, ResetMediaDate and Refresh.
        /// </summary>
        TrackRepository _trackRepository = null;
        public LeftTreeNodesEnum _selectType = LeftTreeNodesEnum.Category_Music;
        /// <summary>
        /// Taken from the DeviceViewModel singleton, so every instance of this class reads the same
        /// side menu dictionary.
        /// </summary>
        DeviceViewModel _devicesViewModel = DeviceViewModel.getInstence();
        #endregion

        #region UI全局属性
        ICommand _dropCommand;
        /// <summary>
        /// Unlike the other commands, this one is a stored value assigned from outside, and it
        /// raises a change notice for binding.
        /// </summary>
        public ICommand DropCommand
        {
            get { return _dropCommand; }
            set
            {
                _dropCommand = value;
                OnPropertyChanged("DropCommand");
            }
        }
        ICommand _importCommand;
        public ICommand ImportCommand
        {
            get
            {
                // Each read builds a new RelayCommand, so the action always goes to the node for
                // the current key and category, even after ResetMediaDate has changed them.
                return new RelayCommand((param) =>
                    {
                        ImportDate();
                    });
            }
            set { _importCommand = value; }
        }
        ICommand _deleteCommand;
        public ICommand DeleteCommand
        {
            get
            {
                return new RelayCommand((param) =>
                    {
                        DeletingDate();
                    });
            }
            set { _deleteCommand = value; }
        }
        ICommand _exportCommand;
        public ICommand ExportCommand
        {
            get
            {
                return new RelayCommand((param) =>
                    {
                        ExportDate();
                    });
            }
            set { _exportCommand = value; }
        }
        ICommand _toiTunesLibCommand;
        public ICommand ToiTunesLibCommand
        {
            get
            {
                return new RelayCommand((param) =>
                   {
                       ToiTunesLibDate();
                   });
            }
            set { _toiTunesLibCommand = value; }
        }
        ICommand _toDevicesCommand;
        public ICommand ToDevicesCommand
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    ToDeviceDate();
                });
            }
            set { _toDevicesCommand = value; }
        }
        /// <summary>
        /// Deletes through the side menu node that matches this key and category. Nothing happens
        /// when there is no device view model or no matching node, and the export, import, iTunes
        /// and to-device methods below follow the same pattern.
        /// </summary>
        private void DeletingDate()
        {
            if (DevicesViewModel != null)
            {
                LeftMenuDetailViewModel leftMenuDetailViewModel = CommonTool.GetLeftMenuDetail(_identifyKey, _selectType);
                if (leftMenuDetailViewModel != null)
                {
                    leftMenuDetailViewModel.Delete();
                }
            }
        }
        private void ExportDate()
        {
            if (DevicesViewModel != null)
            {
                LeftMenuDetailViewModel leftMenuDetailViewModel = CommonTool.GetLeftMenuDetail(_identifyKey, _selectType);
                if (leftMenuDetailViewModel != null)
                {
                    leftMenuDetailViewModel.Export();
                }
            }
        }
        private void ImportDate()
        {
            if (DevicesViewModel != null)
            {
                LeftMenuDetailViewModel leftMenuDetailViewModel = CommonTool.GetLeftMenuDetail(_identifyKey, _selectType);
                if (leftMenuDetailViewModel != null)
                {
                    leftMenuDetailViewModel.Import();
                }
            }
        }
        private void ToiTunesLibDate()
        {
            if (DevicesViewModel != null)
            {
                LeftMenuDetailViewModel leftMenuDetailViewModel = CommonTool.GetLeftMenuDetail(_identifyKey, _selectType);
                if (leftMenuDetailViewModel != null)
                {
                    leftMenuDetailViewModel.ImportToiTunes();
                }
            }
        }
        /// <summary>
        /// Public, unlike the other toolbar actions, so callers can trigger the node's ToDevice
        /// directly.
        /// </summary>
        public void ToDeviceDate()
        {
            if (DevicesViewModel != null)
            {
                LeftMenuDetailViewModel leftMenuDetailViewModel = CommonTool.GetLeftMenuDetail(_identifyKey, _selectType);
                if (leftMenuDetailViewModel != null)
                {
                    leftMenuDetailViewModel.ToDevice();
                }
            }
        }
        /// <summary>
        /// Passes the playlist id unchanged to the matching node's ToPlayList, under the same null
        /// checks as the toolbar actions.
        /// </summary>
        public void ToPlayList(string PlayListId)
        {
            if (DevicesViewModel != null)
            {
                LeftMenuDetailViewModel leftMenuDetailViewModel = CommonTool.GetLeftMenuDetail(_identifyKey, _selectType);
                if (leftMenuDetailViewModel != null)
                {
                    leftMenuDetailViewModel.ToPlayList(PlayListId);
                }
            }
        }
        /// <summary>
        /// Backing store of the main list, which the constructor guarantees is non-null.
        /// OnCollectionChanged is hooked to whichever instance is current, and Refresh swaps the
        /// instance instead of clearing it.
        /// </summary>
        ObservableCollection<TrackViewModel> _allSelectTracks;
        /// <summary>
        /// 界面上显示数据的集合
        /// </summary>
        public ObservableCollection<TrackViewModel> AllSelectTracks
        {
            get
            {
                return _allSelectTracks;
            }
            set
            {
                // Notifies only when a different instance is assigned. Adds and removes inside the
                // same collection reach bindings through the collection's own events.
                if (_allSelectTracks != value)
                {
                    _allSelectTracks = value;
                    OnPropertyChanged("AllSelectTracks");
                }
            }
        }
        /// <summary>
        /// Set only by Refresh, to the number of tracks after the reload.
        /// </summary>
        double _totalSelectedCount;
        /// <summary>
        /// 总行数
        /// </summary>
        public double TotalSelectedCount
        {
            get
            {
                return _totalSelectedCount;
            }
            set
            {
                // An equal value skips the change notice. The same check guards the size and time
                // setters.
                if (_totalSelectedCount == value)
                    return;
                else
                    _totalSelectedCount = value;
                OnPropertyChanged("TotalSelectedCount");
            }
        }
        /// <summary>
        /// Set by Refresh to the sum of FileSize.ByteCount over all tracks.
        /// </summary>
        double _totalSelectedSize;
        /// <summary>
        /// 总空间
        /// </summary>
        public double TotalSelectedSize
        {
            get
            {
                return _totalSelectedSize;
            }
            set
            {
                if (_totalSelectedSize == value)
                    return;
                else
                    _totalSelectedSize = value;
                OnPropertyChanged("TotalSelectedSize");
            }
        }
        /// <summary>
        /// Set by Refresh to the sum of Length.MilliSeconds over all tracks, while the main window
        /// totals are summed from TimeSeconds.
        /// </summary>
        double _totalSelectedTime;
        /// <summary>
        /// 总时间
        /// </summary>
        public double TotalSelectedTime
        {
            get
            {
                return _totalSelectedTime;
            }
            set
            {
                if (_totalSelectedTime == value)
                    return;
                else
                    _totalSelectedTime = value;
                OnPropertyChanged("TotalSelectedTime");
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="IdentifyKey"></param>
        /// <param name="SelectType"></param>
        public MediaListViewModel(string IdentifyKey, LeftTreeNodesEnum SelectType)
        {
            // The key and category are stored first, because the query below and every later
            // command use them.
            _identifyKey = IdentifyKey;
            _selectType = SelectType;
            try
            {
                // A library exception from creating or querying the repository is shown to the
                // user, and construction continues with whatever TrackEnittyList then holds.
                _trackRepository = TrackRepository.CreateInstence();
                _trackRepository.QueryMediaOrPlayList(_identifyKey, _selectType, false);
            }
            catch (BaseCalrivioTransLibException ex)
            {
                // Invoke runs the modal box on the UI thread and waits until it is closed.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MessageView view = new MessageView();
                        // The resource text for the exception's MessageId is a format string,
                        // filled with its MsgParas.
                        string Content = string.Format(LanguageResManager.GetResourceValue(ex.MessageId), ex.MsgParas);
                        MessageViewModel viewmodel = new MessageViewModel(Content, ButtonType.Ok);
                        view.DataContext = viewmodel;
                        view.Owner = MainViewManager.getInstence().MainWindowObject;
                        view.ShowDialog();
                    }));
            }
            // Makes sure a collection exists before the worker thread fills it, since
            // AddLoadedTracks and UpdateTotal use it without a null check.
            if (AllSelectTracks == null) AllSelectTracks = new ObservableCollection<TrackViewModel>();
            // Returns without waiting: a worker thread marshals the adds back onto the UI thread.
            LoadMediaDate();
        }
        /// <summary>
        /// 从新加载界面数据
        /// </summary>
        /// <param name="identfy"></param>
        /// <param name="selectType"></param>
        public void ResetMediaDate(string identfy, LeftTreeNodesEnum selectType)
        {
            // Turning totals off keeps UpdateTotal from pushing partial counts to the main window
            // while the list is rebuilt; it is turned back on inside the dispatcher block, after
            // the last track is added. The node is stored first, as in the constructor, since the
            // count update and every later command look it up by these two values.
            _identifyKey = identfy;
            _selectType = selectType;
            IsUpdateTotal = false;
            // The new repository is queried on the calling thread before any UI work, so the
            // dispatcher block below only copies finished entities.
            _trackRepository = TrackRepository.CreateInstence();
            _trackRepository.QueryMediaOrPlayList(identfy, selectType, false);
            // Invoke blocks until the rebuild is done, so when ResetMediaDate returns, the shown
            // list matches the new node.
            Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Detaching first keeps Clear and each Add from calling UpdateTotal once per
                    // item. The handler is attached again after the loop.
                    AllSelectTracks.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnCollectionChanged);
                    if (AllSelectTracks != null) AllSelectTracks.Clear();
                    // A null or empty result leaves the list empty, and the totals then report
                    // zeros.
                    if (_trackRepository.TrackEnittyList != null && _trackRepository.TrackEnittyList.Count() > 0)
                    {
                        foreach (TrackEntity t in _trackRepository.TrackEnittyList)
                        {
                            TrackViewModel model = new TrackViewModel(t);
                            AllSelectTracks.Add(model);
                        }
                    }
                    // Both flags are set before the call below, because UpdateTotal pushes to the
                    // main window only when IsLoad is false and IsUpdateTotal is true.
                    IsLoad = false;
                    IsUpdateTotal = true;
                    // Called directly because the handler is detached, so the side menu count
                    // and the totals bar would otherwise keep the old values.
                    UpdateTotal();
                    AllSelectTracks.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnCollectionChanged);
                    // As in a refresh, an open filter bar is rebuilt from the reloaded tracks, so
                    // it no longer lists deleted tracks or the replaced track objects.
                    MainWindowViewModel mainvm = MainViewManager.getInstence().MainWindowVm;
                    if (mainvm != null && mainvm.FilterEnabled)
                    {
                        LoadFilterMediaTracks();
                    }
                }));

        }
        /// <summary>
        /// 清空点击过的对象
        /// </summary>
        public void CleanSelectItems()
        {
            // Where is lazy, so the selected rows are found while the loop runs. Changing
            // IsSelected does not alter the collection, so the enumeration stays valid.
            IEnumerable<TrackViewModel> SelectTracks = AllSelectTracks.Where((TrackViewModel a) => { return a.IsSelected; });
            if (SelectTracks != null && SelectTracks.Count() > 0)
            {
                foreach (TrackViewModel t in SelectTracks)
                {
                    t.IsSelected = false;
                }
            }
        }
        /// <summary>
        /// Returns at once. The list fills later through ShowLoadedTracks and AddLoadedTracks.
        /// </summary>
        private void LoadMediaDate()
        {
            // A foreground thread that nothing joins. It ends once AddLoadedTracks has finished on
            // the UI thread.
            Thread t = new Thread(new ThreadStart(ShowLoadedTracks));
            t.Start();
        }

        private void ShowLoadedTracks()
        {
            // With no entity list, AddLoadedTracks never runs. The collection handler is then not
            // attached, and changes do not update the totals until a reset or a refresh.
            if (_trackRepository.TrackEnittyList != null)
            {
                // Invoke keeps the worker waiting until every track has been added on the UI
                // thread, the only thread where the bound collection is changed.
                Application.Current.Dispatcher.Invoke(new Action(AddLoadedTracks));
            }
        }

        private void AddLoadedTracks()
        {
            // Set before the handler is attached, so each Add below calls UpdateTotal, but that
            // call only updates the side menu badge.
            IsLoad = true;
            AllSelectTracks.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnCollectionChanged);
            // Tracks are added only when the main window exists. With no window, the list stays
            // empty.
            MainWindow window = MainViewManager.getInstence().MainWindowObject;
            if (window != null)
            {
                MainWindowViewModel viewmodel = window.DataContext as MainWindowViewModel;
                if (_trackRepository.TrackEnittyList != null && _trackRepository.TrackEnittyList.Count > 0)
                {
                    // Totals come from the entities before any view model is built, so the main
                    // window gets one final figure. Example: two tracks of 200 and 180 seconds and
                    // 4000000 and 3500000 bytes send 2, 380 and 7500000.
                    int count = _trackRepository.TrackEnittyList.Count();
                    long totaltime = _trackRepository.TrackEnittyList.Sum((TrackEntity t) => { return t.TimeSeconds; });
                    long totalsize = _trackRepository.TrackEnittyList.Sum((TrackEntity t) => { return t.FileSize.ByteCount; });
                    // Sent only when this page is the one on show, so a page loading in the
                    // background leaves the displayed totals alone.
                    if (MainWindowViewModel.IsShownPage(this)) viewmodel.TotalMediaInfo(count, totaltime, totalsize);
                    foreach (TrackEntity entity in _trackRepository.TrackEnittyList)
                    {
                        TrackViewModel model = new TrackViewModel(entity);
                        // Subscribes each track to OnTrackViewModelPropertyChanged, whose body is
                        // empty.
                        model.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnTrackViewModelPropertyChanged);
                        AllSelectTracks.Add(model);
                    }
                }
                else
                {
                    // An empty list still resets the main window figures to zero when this page is
                    // shown.
                    if (MainWindowViewModel.IsShownPage(this)) viewmodel.TotalMediaInfo(0, 0, 0);
                }
            }
            // From here on, each collection change pushes fresh totals through UpdateTotal.
            IsLoad = false;
        }

        private void OnTrackViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// 当集合发送改变的时候
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // UpdateTotal reads AllSelectTracks, so the handler checks it for null first.
            if (AllSelectTracks != null)
            {
                UpdateTotal();
            }
        }
        /// <summary>
        /// 计算MainWindow左侧TreeView节点下MediaList播放列表的量
        /// </summary>
        internal void UpdateTotal()
        {
            // The badge is refreshed on every call, even while loading or with totals turned off.
            // Only the push to the main window depends on the flags.
            UpdateLeftMenuViewModel();
            // Pushes only when no initial load is running, totals are on, and this page is the one
            // shown.
            if (!IsLoad && IsUpdateTotal && MainWindowViewModel.IsShownPage(this))
            {
                MainWindow window = MainViewManager.getInstence().MainWindowObject;
                if (window != null)
                {
                    MainWindowViewModel viewmodel = window.DataContext as MainWindowViewModel;
                    // Example: three tracks of 200, 180 and 240 seconds give TotalMediaInfo(3,
                    // 620, total bytes). An empty list sends zeros.
                    if (AllSelectTracks != null && AllSelectTracks.Count > 0)
                    {
                        int count = AllSelectTracks.Count();
                        long totaltime = AllSelectTracks.Sum((TrackViewModel t) => { return t.TimeSeconds; });
                        long totalsize = AllSelectTracks.Sum((TrackViewModel t) => { return t.ByteCount; });
                        viewmodel.TotalMediaInfo(count, totaltime, totalsize);
                    }
                    else
                    {
                        viewmodel.TotalMediaInfo(0, 0, 0);
                    }
                }
            }
        }
        private void UpdateLeftMenuViewModel()
        {
            // DictionaryLeftMenu maps a device key to that device's side menu nodes. With no entry
            // for this key, no badge changes.
            if (DevicesViewModel != null && DevicesViewModel.DictionaryLeftMenu.ContainsKey(_identifyKey))
            {
                   
                ObservableCollection<LeftMenuDetailViewModel> leftMenuDetailViewModels = DevicesViewModel.DictionaryLeftMenu[this._identifyKey];
                // The node whose MenuResKey equals this list's category is the one whose badge
                // shows this list's size.
                IEnumerable<LeftMenuDetailViewModel> LeftMenuDetailResults = leftMenuDetailViewModels.Where((LeftMenuDetailViewModel m) => { return m.MenuResKey == _selectType; });
                if (LeftMenuDetailResults != null)
                {
                    LeftMenuDetailViewModel viewModel = LeftMenuDetailResults.First();
                    // Info, Applications and VoiceMemos nodes keep their own badges and are never
                    // overwritten with a track count.
                    if (viewModel.MenuResKey != LeftTreeNodesEnum.Category_Info&& viewModel.MenuResKey != LeftTreeNodesEnum.Category_Applications && viewModel.MenuResKey != LeftTreeNodesEnum.Category_VoiceMemos)
                    {
                        // Example: 12 tracks set the badge text to "12" and make it visible. 0
                        // tracks set "0" and hide the badge.
                        viewModel.ContentCount = AllSelectTracks.Count().ToString();
                        if (AllSelectTracks.Count() == 0) 
                        { 
                            viewModel.VisibilityContentCount = Visibility.Hidden; 
                        }
                        else
                            viewModel.VisibilityContentCount = Visibility.Visible;  
                    }
                    
                }
            }
        }
        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            // LoadingCount starts at 1, or at 0 when the list is empty, and the reload adds one
            // per track.
            LoadingCount = 1;
            // The current collection is about to be replaced by a new instance, which gets its own
            // handler when the reload finishes.
            AllSelectTracks.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnCollectionChanged);
            // ShowDialog is modal, so Refresh does not return until the reload thread closes this
            // dialog through MessageViewObject.Close.
            MessageView Message = new MessageView(true);
            Message.Owner = MainViewManager.getInstence().MainWindowObject;
            if (AllSelectTracks == null || AllSelectTracks.Count() == 0) LoadingCount = 0;
            string Content = LanguageResManager.GetResourceValue("MSG_Loading");
            MessageViewModel viewmodel = new MessageViewModel(Content);
            // IsRefreshDate and RefreshEvent let the dialog's view model start the reload.
            // messageviewmodel_RefreshEvent then runs it on a worker thread.
            viewmodel.IsRefreshDate = true;
            viewmodel.RefreshEvent += new MessageViewModel.RefreshEventHandler(messageviewmodel_RefreshEvent);
            Message.DataContext = viewmodel;
            Message.ShowDialog();
        }

        /// <summary>
        /// 当刷新数据的时候
        /// </summary>
        /// <param name="sender"></param>
        void messageviewmodel_RefreshEvent(object sender)
        {
            // The outer try covers only creating and starting the thread. Code inside the thread
            // body runs outside it.
            try
            {
                Thread thread = new Thread(() =>
                    {
                        // The sender is the dialog's view model, kept so the dialog can be closed
                        // at the end.
                        MessageViewModel messageviewmodel = sender as MessageViewModel;
                        _trackRepository = TrackRepository.CreateInstence();
                        try
                        {
                            // Reloads the tracks for this key and category. A library exception is
                            // shown in a modal box, and the reload goes on with whatever list the
                            // repository holds.
                            _trackRepository.ReloadTrackWithAirSync(_identifyKey, _selectType);
                        }
                        catch (BaseCalrivioTransLibException ex)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    MessageView view = new MessageView();
                                    string Content = string.Format(LanguageResManager.GetResourceValue(ex.MessageId), ex.MsgParas);
                                    MessageViewModel viewmodel = new MessageViewModel(Content, ButtonType.Ok);
                                    view.DataContext = viewmodel;
                                    view.Owner = MainViewManager.getInstence().MainWindowObject;
                                    view.ShowDialog();
                                }));
                        }
                        // Built off the bound collection and handed to the UI in one piece, so
                        // bindings see the new list once instead of once per track.
                        List<TrackViewModel> trackvmlist = new List<TrackViewModel>();

                        if (_trackRepository.TrackEnittyList != null && _trackRepository.TrackEnittyList.Count() > 0)
                        {
                            foreach (TrackEntity t in _trackRepository.TrackEnittyList)
                            {
                                TrackViewModel trackvm = new TrackViewModel(t);
                                trackvm.PropertyChanged +=new System.ComponentModel.PropertyChangedEventHandler(OnTrackViewModelPropertyChanged);
                                // Each add is marshalled to the UI thread and waited for, so the
                                // list keeps the entity order.
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        trackvmlist.Add(trackvm);
                                    }));
                                LoadingCount++;
                            }
                        }
                        else
                        {
                            // With no tracks, the worker waits half a second before the dialog is
                            // closed.
                            Thread.Sleep(500);
                        }
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // A new instance raises AllSelectTracks' change notice, so bound views
                            // rebind to the reloaded list.
                            AllSelectTracks = new ObservableCollection<TrackViewModel>(trackvmlist);
                            // Attached after the collection is filled, so building it fired no
                            // handler. The badge and totals are therefore set by hand below.
                            AllSelectTracks.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnCollectionChanged);   
                            // These three totals are set only here. Time is summed from
                            // Length.MilliSeconds, unlike the TimeSeconds sum sent to the main
                            // window below.
                            TotalSelectedCount = AllSelectTracks.Count();
                            TotalSelectedSize = AllSelectTracks.Sum((TrackViewModel t) => { return t.FileSize.ByteCount; });
                            TotalSelectedTime = AllSelectTracks.Sum((TrackViewModel t) => { return t.Length.MilliSeconds; });

                            #region 关掉进度条
                            // Updates the side menu badge for the new count.
                            UpdateLeftMenuViewModel();
                            MainWindow window = MainViewManager.getInstence().MainWindowObject;
                            if (window != null)
                            {
                                MainWindowViewModel viewmodel = window.DataContext as MainWindowViewModel;
                                // An open filter bar is rebuilt from the new track objects, since
                                // its lists still hold the replaced ones.
                                if (viewmodel.FilterEnabled)
                                {
                                    LoadFilterMediaTracks();
                                }

                                int count = AllSelectTracks.Count();
                                long totaltime = AllSelectTracks.Sum((TrackViewModel t) => { return t.TimeSeconds; });
                                long totalsize = AllSelectTracks.Sum((TrackViewModel t) => { return t.ByteCount; });
                                // Sent only when this page is shown, as in UpdateTotal.
                                if (MainWindowViewModel.IsShownPage(this)) viewmodel.TotalMediaInfo(count, totaltime, totalsize);
                            }
                            #endregion

                            // Closing the dialog ends the ShowDialog call in Refresh. It runs
                            // last, after the list, badge and totals are in place.
                            messageviewmodel.MessageViewObject.Close();
                        }));
                    });
                thread.Start();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 检测iBooks是否存在
        /// </summary>
        /// <param name="AppViewModel"></param>
        /// <returns></returns>
        static bool CheckIsExistiBooks(ApplicationViewModel AppViewModel)
        {
            // A null or empty application list counts as not installed.
            if (AppViewModel.ApplicationCollection != null && AppViewModel.ApplicationCollection.Count > 0)
            {
                // Matches any app whose name contains "ibooks" in any letter case. For example,
                // "iBooks" lowercases to "ibooks" and matches.
                IEnumerable<ApplicationDetailViewModel> BookModels= AppViewModel.ApplicationCollection.Where((ApplicationDetailViewModel m) => { return m.AppName.ToLower().Contains("ibooks"); });
                if ( BookModels!= null && BookModels.Count()>0 )
                    return true;
                return false;
            }
            return false;
        }
        /// <summary>
        /// 安装IBook提示
        /// </summary>
        public void TipsInstalliBooks()
        {
            // The prompt appears only while iBooks is not marked present and the user has not
            // turned the reminder off.
            if (!IsExistBooks && !IsBooksRemind)
            {
                string Content=LanguageResManager.GetResourceValue("MSG_iBook_Need_Install");
                MessageViewModel viewmodel = new MessageViewModel(Content, ButtonType.Ok, true);
                viewmodel.MinBtnVisibility = System.Windows.Visibility.Hidden;
                MessageView messageview = new MessageView();
                messageview.Owner = MainViewManager.getInstence().MainWindowObject;
                messageview.DataContext = viewmodel;
                messageview.ShowDialog();
                // DiaResult and IsCheckBox are read after the modal dialog returns. A true result
                // with the box ticked stops later prompts for this instance.
                if (viewmodel.DiaResult.Value)
                {
                    if (viewmodel.IsCheckBox) IsBooksRemind = true;
                    messageview.Close();
                }
            }
        }
        /// <summary>
        /// 设置铃声提示
        /// </summary>
        /// <param name="Identify"></param>
        public void DialogRingToneConfigWindow(string Identify)
        {
            // The window opens only until one configuration has been confirmed, which
            // IsDialogConfig on its view model reports after it closes.
            if(!isRingToneRemind)
            {
                RingToneConfigWindow ringtoneWindows = new RingToneConfigWindow();
                RingToneConfigViewModel  RingToneViewModel=new RingToneConfigViewModel(ringtoneWindows, Identify);
                ringtoneWindows.DataContext = RingToneViewModel;
                ringtoneWindows.Owner = MainViewManager.getInstence().MainWindowObject;
                ringtoneWindows.ShowDialog();
                if(RingToneViewModel.IsDialogConfig)
                {
                    isRingToneRemind = true;
                }
            }
              
        }
        #endregion
        #region 过滤
        /// <summary>
        /// 过滤媒体歌曲集合
        /// </summary>
        private ObservableCollection<TrackViewModel> _filterMediaTracks;
        /// <summary>
        /// 界面上显示数据的集合
        /// </summary>
        public ObservableCollection<TrackViewModel> FilterMediaTracks
        {
            get
            {
                return _filterMediaTracks;
            }
            set
            {
                // Assigning replaces the filtered view outright. LoadFilterMediaTracks attaches
                // the totals handler to each new instance it makes.
                _filterMediaTracks = value;
                OnPropertyChanged("FilterMediaTracks");
            }
        }
        private ObservableCollection<FilterListDataViewModel> _genreTracks;
        public ObservableCollection<FilterListDataViewModel> GenreTracks
        {
            get { return _genreTracks; }
            set { _genreTracks = value; OnPropertyChanged("GenreTracks"); }
        }
        private ObservableCollection<FilterListDataViewModel> _aristTracks;
        public ObservableCollection<FilterListDataViewModel> AristTracks
        {
            get { return _aristTracks; }
            set { _aristTracks = value; OnPropertyChanged("AristTracks"); }
        }
        private ObservableCollection<FilterListDataViewModel> _albumTracks;
        public ObservableCollection<FilterListDataViewModel> AlbumTracks
        {
            get { return _albumTracks; }
            set { _albumTracks = value; OnPropertyChanged("AlbumTracks"); }
        }
        /// <summary>
        /// Tracks from the last genre pick. The artist handler narrows within this list when it is
        /// not empty.
        /// </summary>
        private List<TrackViewModel> trackGenreVM;
        /// <summary>
        /// Tracks from the last artist pick. The album handler narrows within this list when it is
        /// not empty.
        /// </summary>
        private List<TrackViewModel> trackAristVM;
        /// <summary>
        /// 加载过滤条的数据
        /// </summary>
        public void LoadFilterMediaTracks()
        {
            #region 清空菜单点击过的数据
            // Row selections are cleared first, so no row stays selected across the rebuild.
            if (AllSelectTracks != null && AllSelectTracks.Count() > 0)
            {
                IEnumerable<TrackViewModel> SelectTracks = AllSelectTracks.Where((TrackViewModel a) => { return a.IsSelected; });
                if (SelectTracks != null && SelectTracks.Count() > 0)
                {
                    foreach (TrackViewModel t in SelectTracks)
                    {
                        t.IsSelected = false;
                    }
                }
            }
            #endregion
            // A new collection that holds the same track objects as the full list. Removing rows
            // from it changes only the filtered view.
            FilterMediaTracks = new ObservableCollection<TrackViewModel>(AllSelectTracks);
            // Attached after the copy is made, so the initial fill sends no totals. Later Clear
            // and Add calls each push the filtered count, time and size.
            FilterMediaTracks.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(FilterMediaTracks_CollectionChanged);
            // Genre and artist picks made before the rebuild hold the old track objects, so they
            // are dropped as the lists start over.
            if (trackGenreVM != null) trackGenreVM.Clear();
            if (trackAristVM != null) trackAristVM.Clear();
            // Each builder reads FilterMediaTracks, which now holds every track, so the three
            // lists cover the whole category.
            CreateFilterListView();
            CreateArist();
            CreateAlbum();
        }
        /// <summary>
        /// 清除筛选过滤的数据
        /// </summary>
        public void ClearFilterListInfo()
        {
            #region 清空菜单点击过的数据
            // Same selection reset as in LoadFilterMediaTracks.
            if (AllSelectTracks != null && AllSelectTracks.Count() > 0)
            {
                IEnumerable<TrackViewModel> SelectTracks = AllSelectTracks.Where((TrackViewModel a) => { return a.IsSelected; });
              
                    foreach (TrackViewModel t in SelectTracks)
                    {
                        t.IsSelected = false;
                    }
                
            }
            #endregion
            // The three lists must already exist, as they do after LoadFilterMediaTracks. They
            // stay as empty instances for the next build.
            AlbumTracks.Clear();
            AristTracks.Clear();
            GenreTracks.Clear();
            if (trackGenreVM != null) trackGenreVM.Clear();
            if (trackAristVM != null) trackAristVM.Clear();
            // Clearing before the handler is removed fires it one more time, so the main window
            // totals drop to zero.
            if (FilterMediaTracks != null)
            {
                FilterMediaTracks.Clear();
            }
            // If FilterMediaTracks is null, the removal throws and the exception is swallowed.
            try
            {
                FilterMediaTracks.CollectionChanged -= FilterMediaTracks_CollectionChanged;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs on every change to the filtered view. A refill of N tracks pushes N+1 totals, one
        /// for Clear and one per Add, and the last matches the final set.
        /// </summary>
        void FilterMediaTracks_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            MainWindow window = MainViewManager.getInstence().MainWindowObject;
            if (window != null)
            {
                MainWindowViewModel viewmodel = window.DataContext as MainWindowViewModel;
                if (FilterMediaTracks != null && FilterMediaTracks.Count > 0)
                {
                    int count = FilterMediaTracks.Count();
                    long totaltime = FilterMediaTracks.Sum((TrackViewModel t) => { return t.TimeSeconds; });
                    long totalsize = FilterMediaTracks.Sum((TrackViewModel t) => { return t.ByteCount; });
                    viewmodel.TotalMediaInfo(count, totaltime, totalsize);
                }
                else
                {
                    viewmodel.TotalMediaInfo(0, 0, 0);
                }

            }
        }

        /// <summary>
        /// Builds the genre list: a header entry flagged IsAllSelect, then one entry for each
        /// distinct genre in the filtered view.
        /// </summary>
        private void CreateFilterListView()
        {
            try
            {
                #region 加载曲目的屏蔽字段
                // Created outside the dispatcher call, so its change notice fires on the calling
                // thread. The list itself is filled inside the call.
                if (GenreTracks == null) GenreTracks = new ObservableCollection<FilterListDataViewModel>();
                if (FilterMediaTracks != null)
                {
                    // Invoke runs inline when already on the UI thread and waits otherwise, so the
                    // list is complete when this returns.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        GenreTracks.Clear();
                        // The header starts with a count of 0, and CreateSingleGenre rewrites it
                        // as entries are added.
                        string GenreAll = string.Format(LanguageResManager.GetResourceValue("Filter_AllGenres_Title"), 0);
                        // The header's PropertyChanged goes to the genre handler, where picking it
                        // filters by every listed genre.
                        FilterListDataViewModel GenreTitle = new FilterListDataViewModel() { IsSelected = false, IsAllSelect = true, DisplayText = GenreAll, DisplayValue = GenreAll, };
                        GenreTitle.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnGenreTrackViewModelPropertyChanged);
                        GenreTracks.Add(GenreTitle);
                        if (FilterMediaTracks.Count > 0)
                        {
                            foreach (var g in FilterMediaTracks)
                            {
                                CreateSingleGenre(g);
                            }
                        }
                    }));

                }
                else
                {
                    // With no filtered view, the list has no entries at all, not even a header.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        GenreTracks.Clear();
                    }));
                }
                #endregion
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// 添加soundgenre
        /// </summary>
        /// <param name="f"></param>
        public void CreateSingleGenre(TrackViewModel f)
        {
            // Tracks with an empty or null genre are grouped under this angle-bracketed
            // placeholder.
            string GenreMsg = "<" + LanguageResManager.GetResourceValue("Filter_unKnow_genre") + ">";
            string checkValue = string.IsNullOrEmpty(f.Genre) ? GenreMsg : f.Genre;
            if (GenreTracks != null)
            {
                // Entries are unique by DisplayValue, so a genre that is seen again adds nothing.
                FilterListDataViewModel existing = GenreTracks.Count <= 0 ? null : GenreTracks.FirstOrDefault((FilterListDataViewModel g) => { return g.DisplayValue == checkValue; });
                if (existing == null)
                {
                    // DisplayText keeps the raw genre, which may be empty, while DisplayValue
                    // holds the placeholder. The filter handlers match against DisplayValue.
                    FilterListDataViewModel genre = new FilterListDataViewModel() { IsSelected = false, DisplayText = f.Genre, DisplayValue = string.IsNullOrEmpty(f.Genre) ? GenreMsg : f.Genre };
                    genre.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnGenreTrackViewModelPropertyChanged);
                    GenreTracks.Add(genre);
                    // The header count leaves out the header itself. Example: the header plus
                    // Rock, Jazz and the placeholder make four entries, so the header is formatted
                    // with 3.
                    string GenreAll = string.Format(LanguageResManager.GetResourceValue("Filter_AllGenres_Title"), GenreTracks.Count() == 0 ? 0 : GenreTracks.Count - 1);
                    GenreTracks.First().DisplayValue = GenreAll;
                    GenreTracks.First().DisplayText = GenreAll;
                }
            }
        }
        /// <summary>
        /// Builds the artist list the same way as the genre list, with the entries wired to the
        /// artist handler.
        /// </summary>
        private void CreateArist()
        {
            try
            {
                #region 加载曲目的屏蔽字段
                // Created outside the dispatcher call and filled inside it, as in
                // CreateFilterListView.
                if (AristTracks == null) AristTracks = new ObservableCollection<FilterListDataViewModel>();
                if (FilterMediaTracks != null)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        AristTracks.Clear();
                        // The header starts at 0 and is recounted by CreateSingleArist.
                        string AristFirst = string.Format(LanguageResManager.GetResourceValue("Filter_AllArists_Title"), 0);
                        FilterListDataViewModel ArtisTitle = new FilterListDataViewModel() { IsSelected = false, IsAllSelect = true, DisplayText = AristFirst, DisplayValue = AristFirst };
                        ArtisTitle.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnAristTrackViewModelPropertyChanged);
                        AristTracks.Add(ArtisTitle);
                        if (FilterMediaTracks.Count > 0)
                        {
                                foreach (var f in FilterMediaTracks)
                                {
                                    CreateSingleArist(f);
                                }
                        }

                    }));
                }
                else
                {
                    // With no filtered view, the artist list ends up empty.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            AristTracks.Clear();
                        }));
                }
                #endregion
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// 添加sound的arist
        /// </summary>
        /// <param name="f"></param>
        public void CreateSingleArist(TrackViewModel f)
        {
            // Same rules as CreateSingleGenre, keyed on Artist: one entry per distinct value, and
            // an empty or null artist goes under the placeholder.
            string AristMsg = "<" + LanguageResManager.GetResourceValue("Filter_unKnow_artist") + ">";
            string checkValue = string.IsNullOrEmpty(f.Artist) ? AristMsg : f.Artist;
            if (AristTracks != null)
            {
                FilterListDataViewModel existing = AristTracks.Count <= 0 ? null : AristTracks.FirstOrDefault((FilterListDataViewModel g) => { return g.DisplayValue == checkValue; });
                if (existing == null)
                {
                    FilterListDataViewModel ArtisTrack = new FilterListDataViewModel() { IsSelected = false, DisplayText = f.Artist, DisplayValue = string.IsNullOrEmpty(f.Artist) ? AristMsg : f.Artist };
                    ArtisTrack.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnAristTrackViewModelPropertyChanged);
                    AristTracks.Add(ArtisTrack);
                    // Example: the header plus two artists make three entries, so the header is
                    // formatted with 2.
                    string AristAll = string.Format(LanguageResManager.GetResourceValue("Filter_AllArists_Title"), AristTracks.Count() == 0 ? 0 : AristTracks.Count - 1);
                    AristTracks.First().DisplayValue = AristAll;
                    AristTracks.First().DisplayText = AristAll;
                }
            }
        }
        /// <summary>
        /// Builds the album list the same way, with the entries wired to the album handler.
        /// </summary>
        private void CreateAlbum()
        {
            try
            {
                #region 加载曲目的屏蔽字段
                if (AlbumTracks == null) AlbumTracks = new ObservableCollection<FilterListDataViewModel>();
                if (FilterMediaTracks != null)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        AlbumTracks.Clear();
                        // The header starts at 0 and is recounted by CreateSingleAlbum.
                        string AblumFirst = string.Format(LanguageResManager.GetResourceValue("Filter_AllAlbums_Title"), 0);
                        FilterListDataViewModel AlbumTitle = new FilterListDataViewModel() { IsSelected = false, IsAllSelect = true, DisplayText = AblumFirst, DisplayValue = AblumFirst };
                        AlbumTitle.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnAlbumTrackViewModelPropertyChanged);
                        AlbumTracks.Add(AlbumTitle);
                        if (FilterMediaTracks.Count > 0)
                        {
                                foreach (var f in FilterMediaTracks)
                                {
                                    CreateSingleAlbum(f);
                                }
                        }

                    }));
                }
                else
                {
                    // With no filtered view, the album list ends up empty.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            AlbumTracks.Clear();
                        }));
                }
                #endregion
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// 添加sound的album
        /// </summary>
        /// <param name="f"></param>
        public void CreateSingleAlbum(TrackViewModel f)
        {
            // Same rules as CreateSingleGenre, keyed on Album.
            string AlbumMsg = "<" + LanguageResManager.GetResourceValue("Filter_unKnow_album") + ">";
            string checkValue = string.IsNullOrEmpty(f.Album) ? AlbumMsg : f.Album;
            if (AlbumTracks != null)
            {
                FilterListDataViewModel existing = AlbumTracks.Count <= 0 ? null : AlbumTracks.FirstOrDefault((FilterListDataViewModel g) => { return g.DisplayValue == checkValue; });
                if (existing == null)
                {
                    FilterListDataViewModel AlbumTrack = new FilterListDataViewModel() { IsSelected = false, DisplayText = f.Album, DisplayValue = string.IsNullOrEmpty(f.Album) ? AlbumMsg : f.Album };
                    AlbumTrack.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnAlbumTrackViewModelPropertyChanged);
                    AlbumTracks.Add(AlbumTrack);
                    // The header count again leaves out the header entry itself.
                    string AlbumAll = string.Format(LanguageResManager.GetResourceValue("Filter_AllAlbums_Title"), AlbumTracks.Count() == 0 ? 0 : AlbumTracks.Count - 1);
                    AlbumTracks.First().DisplayValue = AlbumAll;
                    AlbumTracks.First().DisplayText = AlbumAll;
                }
            }
        }

        #region 移除过滤信息
        /// <summary>
        /// Removes a track from the filtered view and drops its genre, artist and album entries
        /// that no other track left in the view has, then recounts each header. The full list is
        /// not touched.
        /// </summary>
        public void RemoveFiltersDate(TrackViewModel t)
        {
            // A null or empty filtered view ignores the call.
            if (FilterMediaTracks != null && FilterMediaTracks.Count() > 0)
            {
                // Removed before the checks below, so they see only the remaining tracks.
                // Otherwise the removed track would keep its own entries alive.
                FilterMediaTracks.Remove(t);
                this.RemoveGenre(t);
                this.RemoveArist(t);
                this.RemoveAlbum(t);

            }
        }
        private void RemoveGenre(TrackViewModel t)
        {
            // An empty genre maps to the Filter_No_genre resource text here.
            string GenreMsg = LanguageResManager.GetResourceValue("Filter_No_genre");
            string checkValue = string.IsNullOrEmpty(t.Genre) ? GenreMsg : t.Genre;
            FilterListDataViewModel entry = GenreTracks.Count <= 0 ? null : GenreTracks.FirstOrDefault((FilterListDataViewModel g) => { return g.DisplayValue == checkValue; });
            // The entry goes only when no remaining filtered track maps to the same value.
            // Example: removing one of two Rock tracks keeps Rock, and removing the last one drops
            // it.
            if (entry != null && !FilterMediaTracks.Any((TrackViewModel m) => { return (string.IsNullOrEmpty(m.Genre) ? GenreMsg : m.Genre) == checkValue; }))
            {
                if (GenreTracks != null && GenreTracks.Count() > 0)
                {
                    GenreTracks.Remove(entry);
                    // The header is recounted after the removal.
                    CalculateCollectionCount(GenreTracks, "genres");
                }
            }
        }
        private void RemoveArist(TrackViewModel t)
        {
            // Same removal rule as RemoveGenre, keyed on Artist, with Filter_No_arist standing for
            // an empty artist.
            string AristMsg = LanguageResManager.GetResourceValue("Filter_No_arist");
            string checkValue = string.IsNullOrEmpty(t.Artist) ? AristMsg : t.Artist;
            FilterListDataViewModel entry = AristTracks.Count <= 0 ? null : AristTracks.FirstOrDefault((FilterListDataViewModel g) => { return g.DisplayValue == checkValue; });
            if (entry != null && !FilterMediaTracks.Any((TrackViewModel m) => { return (string.IsNullOrEmpty(m.Artist) ? AristMsg : m.Artist) == checkValue; }))
            {
                if (AristTracks != null && AristTracks.Count() > 0)
                {
                    AristTracks.Remove(entry);
                    CalculateCollectionCount(AristTracks, "arists");
                }
            }
        }
        private void RemoveAlbum(TrackViewModel t)
        {
            // Same removal rule as RemoveGenre, keyed on Album, with Filter_No_album standing for
            // an empty album.
            string AlbumMsg = LanguageResManager.GetResourceValue("Filter_No_album");
            string checkValue = string.IsNullOrEmpty(t.Album) ? AlbumMsg : t.Album;
            FilterListDataViewModel entry = AlbumTracks.Count <= 0 ? null : AlbumTracks.FirstOrDefault((FilterListDataViewModel g) => { return g.DisplayValue == checkValue; });
            if (entry != null && !FilterMediaTracks.Any((TrackViewModel m) => { return (string.IsNullOrEmpty(m.Album) ? AlbumMsg : m.Album) == checkValue; }))
            {
                if (AlbumTracks != null && AlbumTracks.Count() > 0)
                {
                    AlbumTracks.Remove(entry);
                    CalculateCollectionCount(AlbumTracks, "albums");
                }
            }
        }
        /// <summary>
        /// 计算集合的数量
        /// </summary>
        /// <param name="FilterList"></param>
        /// <param name="FilterText"></param>
        private void CalculateCollectionCount(ObservableCollection<FilterListDataViewModel> FilterList, string FilterText)
        {
            // The header is found by its IsAllSelect flag, not by its position.
            IEnumerable<FilterListDataViewModel> modelfirsts = FilterList.Where((FilterListDataViewModel p) => { return p.IsAllSelect; });
            if (modelfirsts != null && modelfirsts.Count() > 0)
            {
                FilterListDataViewModel viewModel = modelfirsts.First();
                if (viewModel != null)
                {
                    // Example: the header plus four entries make five items, giving "All - 4
                    // genres". This text is fixed English built here, not a resource string.
                    viewModel.DisplayValue = "All - " + (FilterList.Count() == 0 ? 0 : FilterList.Count - 1) + " " + FilterText;
                    viewModel.DisplayText = "All - " + (FilterList.Count() == 0 ? 0 : FilterList.Count - 1) + " " + FilterText;
                }
            }
        }
        #endregion
        /// <summary>
        /// 加载筛选的过滤函数
        /// </summary>
        public void LoadFilter()
        {
            // Public entry point that rebuilds the whole filter bar from the full list.
            LoadFilterMediaTracks();
        }
        #endregion
        #region 过滤函数
        /// <summary>
        /// 检查过滤的条件 
        /// </summary>
        /// <param name="ValidateText"></param>
        /// <returns></returns>
        string IsNoName(object ValidateText)
        {
            // Turns an entry's DisplayValue into the value a track field must equal. Text
            // containing the unknown-genre, unknown-artist or unknown-album resource becomes
            // empty, null becomes empty, and any other text is returned unchanged.
            if (ValidateText != null)
            {
                string GenreMsg = LanguageResManager.GetResourceValue("Filter_unKnow_genre");
                string AristMsg = LanguageResManager.GetResourceValue("Filter_unKnow_artist");
                string AlbumMsg = LanguageResManager.GetResourceValue("Filter_unKnow_album");
                string msg = ValidateText.ToString();
                // Example: the placeholder built from the unknown-genre text contains that text,
                // so it yields "" and matches tracks whose genre is the empty string.
                if (msg.Contains(AristMsg) || msg.Contains(GenreMsg) || msg.Contains(AlbumMsg))
                {
                    return "";
                }
                return msg;
            }
            return "";
        }
        /// <summary>
        /// 过滤筛选的genre
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnGenreTrackViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Exceptions raised directly in this try are swallowed. The queued work below runs
            // later, outside it.
            try
            {

                FilterListDataViewModel filtervM = sender as FilterListDataViewModel;
                // Acts only when an entry becomes selected. Deselecting does not refilter.
                if (e.PropertyName == "IsSelected" && filtervM.IsSelected)
                {
                    // Skipped while shift selection is active, since OnShiftDown does its own
                    // filtering, and skipped when there are no tracks.
                    if (!isShiftDown && AllSelectTracks != null && AllSelectTracks.Count > 0)
                    {
                        // BeginInvoke queues the work, so the handler returns before the query
                        // runs.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // The header selects every track whose genre equals any listed
                                // entry, in the order of the full list.
                                if (filtervM.IsAllSelect)
                                {
                                    trackGenreVM = AllSelectTracks.SelectMany(t => GenreTracks, (t, d) => new { t, d }).Where(a => a.t.Genre == IsNoName(a.d.DisplayValue)).Select(a => a.t).ToList();

                                }
                                else
                                {
                                    // Example: with Rock selected and Jazz not, tracks A (Rock), B
                                    // (Jazz) and C (Rock) give A and C. Entry values are unique,
                                    // so a track matches at most one selected entry and appears
                                    // once.
                                    trackGenreVM = AllSelectTracks.SelectMany(t => GenreTracks, (t, d) => new { t, d }).Where(a => a.d.IsSelected == true && a.t.Genre == IsNoName(a.d.DisplayValue)).Select(a => a.t).ToList();
                                }
                                // The query runs queued on the UI thread, after this selection
                                // change is done: the bound lists are read and changed only there,
                                // and quick picks are applied one after another in their order.
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
									// Refills the filtered view in place, so its totals handler
									// reports the new set.
									FilterMediaTracks.Clear();
									foreach (TrackViewModel t in trackGenreVM)
                                    {
                                        FilterMediaTracks.Add(t);
									}

                                    }));

                                // The artist and album lists are rebuilt from the narrowed view,
                                // which drops any earlier artist and album picks.
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        AristTracks.Clear();
                                        #region 加载曲目的屏蔽字段
                                        CreateArist();

                                        AlbumTracks.Clear();
                                        CreateAlbum();

                                        #endregion
                                    }));

                            }));
                    }


                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// 过滤筛选的arist
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnAristTrackViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {

                FilterListDataViewModel filtervM = sender as FilterListDataViewModel;
                // Same trigger rules as the genre handler, but with no check on the full list's
                // size.
                if (e.PropertyName == "IsSelected" && filtervM.IsSelected && !isShiftDown)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                            // With no genre result to narrow, artists filter the full list.
                            // Otherwise they filter only the genre result.
                            if (trackGenreVM == null || trackGenreVM.Count == 0)
                            {
                                if (filtervM.IsAllSelect)
                                {
                                    trackAristVM = AllSelectTracks.SelectMany(t => AristTracks, (t, a) => new { t, a }).Where(a => a.t.Artist == IsNoName(a.a.DisplayValue)).Select(a => a.t).ToList();

                                }
                                else
                                {
                                    trackAristVM = AllSelectTracks.SelectMany(t => AristTracks, (t, a) => new { t, a }).Where(a => a.a.IsSelected == true && a.t.Artist == IsNoName(a.a.DisplayValue)).Select(a => a.t).ToList();

                                }
                            }
                            else
                            {
                                if (filtervM.IsAllSelect)
                                {
                                    // The header keeps every genre-filtered track whose artist
                                    // matches any listed entry.
                                    trackAristVM = trackGenreVM.SelectMany(t => AristTracks, (t, a) => new { t, a }).Where(a => a.t.Artist == IsNoName(a.a.DisplayValue)).Select(a => a.t).ToList();

                                }
                                else
                                {
                                    trackAristVM = trackGenreVM.SelectMany(t => AristTracks, (t, a) => new { t, a }).Where(a => a.a.IsSelected == true && a.t.Artist == IsNoName(a.a.DisplayValue)).Select(a => a.t).ToList();

                                }
                            }

                            // Refills the filtered view with the artist result, which its totals
                            // handler then reports.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    FilterMediaTracks.Clear();
                                    foreach (TrackViewModel t in trackAristVM)
                                    {
                                        FilterMediaTracks.Add(t);
                                    }

                                }));

                            // Only the album list is rebuilt. The genre list keeps its current
                            // entries.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    #region 加载曲目的屏蔽字段
                                    AlbumTracks.Clear();
                                    CreateAlbum();

                                    #endregion
                                }));
                    }));

                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// 过滤筛选的album
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnAlbumTrackViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                FilterListDataViewModel filtervM = sender as FilterListDataViewModel;
                if (e.PropertyName == "IsSelected" && filtervM.IsSelected && !isShiftDown)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                            List<TrackViewModel> trackVM = null;
                            // Albums narrow the last artist result when there is one. trackGenreVM
                            // is not consulted, and the album result is not stored.
                            if (trackAristVM == null || trackAristVM.Count == 0)
                            {
                                if (filtervM.IsAllSelect)
                                {
                                    // The header keeps every track whose album matches any listed
                                    // entry.
                                    trackVM = AllSelectTracks.SelectMany(t => AlbumTracks, (t, a) => new { t, a }).Where(a => a.t.Album == IsNoName(a.a.DisplayValue)).Select(a => a.t).ToList();

                                }
                                else
                                {
                                    trackVM = AllSelectTracks.SelectMany(t => AlbumTracks, (t, a) => new { t, a }).Where(a => a.a.IsSelected == true && a.t.Album == IsNoName(a.a.DisplayValue)).Select(a => a.t).ToList();

                                }
                            }
                            else if (filtervM.IsAllSelect)
                            {
                                trackVM = trackAristVM.SelectMany(t => AlbumTracks, (t, a) => new { t, a }).Where(a => a.t.Album == IsNoName(a.a.DisplayValue)).Select(a => a.t).ToList();
                            }
                            else
                            {
                                trackVM = trackAristVM.SelectMany(t => AlbumTracks, (t, a) => new { t, a }).Where(a => a.a.IsSelected == true && a.t.Album == IsNoName(a.a.DisplayValue)).Select(a => a.t).ToList();

                            }
                            // No list is rebuilt after an album pick, since albums are the last
                            // step.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    FilterMediaTracks.Clear();
                                    foreach (TrackViewModel t in trackVM)
                                    {
                                        FilterMediaTracks.Add(t);
                                    }

                                }));

                    }));
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// 筛选的shit控制
        /// </summary> 
        public bool isShiftDown = false;
        /// <summary>
        /// Applies a shift pick. It sets isShiftDown, and while that flag is true the three
        /// selection handlers ignore picks. It then filters the full list by every entry in the
        /// given collection, whatever each entry's IsSelected state.
        /// </summary>
        public void OnShiftDown(ObservableCollection<FilterListDataViewModel> filterCollection, string QueryType)
        {
            try
            {
                isShiftDown = true;
                // A null or empty collection changes nothing apart from setting the flag.
                if (filterCollection != null && filterCollection.Count() > 0)
                {
                    List<TrackViewModel> trackVM = null;
                    // QueryType is compared with the FilterType names. Any value other than genre
                    // or artist falls through to the album branch.
                    if (QueryType == FilterType.genre.ToString())
                    {
                        // Matching uses IsNoName as in the click handlers, so a placeholder entry
                        // selects tracks whose field is empty.
                        trackVM = AllSelectTracks.SelectMany(t => filterCollection, (t, a) => new { t, a }).Where(a => a.t.Genre == IsNoName(a.a.DisplayValue)).Select(a => a.t).ToList();
                    }
                    else if (QueryType == FilterType.artist.ToString())
                    {
                        trackVM = AllSelectTracks.SelectMany(t => filterCollection, (t, a) => new { t, a }).Where(a => a.t.Artist == IsNoName(a.a.DisplayValue)).Select(a => a.t).ToList();
                    }
                    else
                    {
                        trackVM = AllSelectTracks.SelectMany(t => filterCollection, (t, a) => new { t, a }).Where(a => a.t.Album == IsNoName(a.a.DisplayValue)).Select(a => a.t).ToList();
                    }
                    // Runs on the calling thread, unlike the click handlers' queued work, and
                    // leaves trackGenreVM and trackAristVM unchanged.
                    FilterMediaTracks.Clear();
                    foreach (TrackViewModel t in trackVM)
                    {
                        FilterMediaTracks.Add(t);
                    }
                    // A genre pick rebuilds both later lists, an artist pick rebuilds only the
                    // album list, and an album pick rebuilds none.
                    if (QueryType == FilterType.genre.ToString())
                    {
                        AristTracks.Clear();
                        #region 加载曲目的屏蔽字段
                        CreateArist();

                        AlbumTracks.Clear();
                        CreateAlbum();

                        #endregion
                    }
                    else if (QueryType == FilterType.artist.ToString())
                    {
                        #region 加载曲目的屏蔽字段
                        AlbumTracks.Clear();
                        CreateAlbum();

                        #endregion
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }
        #endregion
    }
}
