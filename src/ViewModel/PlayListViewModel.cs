/*
 * Backs a two-pane playlist screen for one device: the left list holds playlist view models built
 * from the repository's PlayEntityList, and the right list holds the songs of the selected
 * playlist. Selecting a playlist raises PropertyChanged on its view model, and
 * playlistVm_PropertyChanged turns that into a song load, a totals update and a rebuilt context
 * menu. The refresh path instead loads on a worker thread and marshals every collection change
 * back through the application dispatcher. Add, rename and delete each show a modal dialog, run a
 * procedure in a modal progress view, then rebuild the left list with ReLoadPlayListData(false).
 * The flags IsRefreshLoading and IsUpdateTotal are shared between the UI thread and the loader
 * thread to hold back a second song load and the totals update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using TransferUI.Model.Entity;
using CalrivioPodLib.Exceptions;
using CalrivioPodLib.IPodDevice.FileSystems;
using CalrivioPodLib.Parsers.iTunesDB;
using CalrivioPodLib.Transfer;
using CalrivioPodLib.Transfer.MediaOperate;
using ToolsHelper.SysLog;
using TransferUI.DataAccess;
using TransferUI.Utilities;
using TransferUI.View;
using TransferUI.View.Dialog;
using TransferUI.View.Windows;
using CalrivioPodLib.CPod;
using CalrivioPodLib;

namespace TransferUI.ViewModel
{
    public class PlayListViewModel : ViewModelBase
    {
        #region Properties
        private TrackRepository _trackRepository;//数据访问
        /// <summary>
        /// Looked up by _identifyKey in the constructor; its DeviceInfo picks the master playlist
        /// icon, and its Purchase collection decides whether a Purchased entry is shown.
        /// </summary>
        private IPod ipod;//ipod
        /// <summary>
        /// Id of the last ordinary playlist the user selected; 0 means none yet, and then a refresh
        /// falls back to the master playlist.
        /// </summary>
        private long playlistid = 0L;//记录选则播放列表的id
        /// <summary>
        /// Key of the device this view model serves; every repository query and left-menu lookup in
        /// this class passes it.
        /// </summary>
        public string _identifyKey = "";
        //右边列表ListView
        public ListView mediaListview = null;
        //左边中间列表ListView
        public ListView playListview = null;
        //判断是否正在刷新列表
        bool IsRefreshLoading = false;
        /// <summary>
        /// 播放列表下歌曲集合
        /// </summary>
        private ObservableCollection<TrackViewModel> _playlistMediaTracks;
        /// <summary>
        /// The loader thread replaces this collection as a whole, while selection handling clears
        /// and refills it in place.
        /// </summary>
        public ObservableCollection<TrackViewModel> PlaylistMediaTracks
        {
            get { return _playlistMediaTracks; }
            set
            {
                // Assigning the same instance again raises no notification.
                if (_playlistMediaTracks == value)
                    return;
                _playlistMediaTracks = value;
                base.OnPropertyChanged("PlaylistMediaTracks");
            }
        }
        /// <summary>
        /// 播放列表
        /// </summary>
        private ObservableCollection<PlayListDetailViewModel> _playlistTracks;
        /// <summary>
        /// The CollectionChanged handler that mirrors the count onto the left menu is attached in
        /// the constructor to the collection created there; a collection assigned here later does
        /// not get it.
        /// </summary>
        public ObservableCollection<PlayListDetailViewModel> PlaylistTracks
        {
            get { return _playlistTracks; }
            set
            {
                if (_playlistTracks == value)
                    return;
                _playlistTracks = value;
                base.OnPropertyChanged("PlaylistTracks");
            }
        }

        /// <summary>
        /// 重命名事件
        /// </summary>
        private ICommand _renameCommand;
        public ICommand RenameCommand
        {
            // Each read builds a new RelayCommand that ignores its parameter and calls
            // RenamePlayList.
            get { return new RelayCommand(param => RenamePlayList()); }
            set { _renameCommand = value; }
        }

        /// <summary>
        /// 添加播放列表事件
        /// </summary>
        private ICommand _addCommand;
        public ICommand AddCommand
        {
            // Each read builds a new RelayCommand that calls AddPlayList.
            get { return new RelayCommand(param => AddPlayList()); }
            set { _addCommand = value; }
        }
        /// <summary>
        /// 删除播放列表事件
        /// </summary>
        private ICommand _deleteCommand;
        public ICommand DeleteCommand
        {
            // Each read builds a new RelayCommand that calls DeletePlayList for the selected
            // playlist.
            get { return new RelayCommand(param => DeletePlayList()); }
            set { _deleteCommand = value; }
        }

        /// <summary>
        /// 删除播放列表下歌曲事件
        /// </summary>
        private ICommand _deleteMediaCommand;
        public ICommand DeleteMediaCommand
        {
            // Each read builds a new RelayCommand that forwards song deletion to the left menu
            // entry.
            get { return new RelayCommand(param => DeletingMediaData()); }
            set { _deleteMediaCommand = value; }
        }

        /// <summary>
        /// 导出
        /// </summary>
        private ICommand _exportCommand;
        public ICommand ExportCommand
        {
            get { return new RelayCommand(param => ExportData()); }
            set { _exportCommand = value; }
        }

        /// <summary>
        /// 导入到itunes库
        /// </summary>
        private ICommand _toiTunesLibCommand;
        public ICommand ToiTunesLibCommand
        {
            get { return new RelayCommand(param => ToiTunesLibData()); }
            set { _toiTunesLibCommand = value; }
        }
        /// <summary>
        /// Counts songs wrapped by the loader thread; RefreshPlayList resets it to 1, or to 0 when
        /// the right list is empty.
        /// </summary>
        private int LoadingCount = 1;
        /// <summary>
        /// When false, the next LoadPlayListAndMediaDate run leaves the main window totals alone;
        /// ResetPlayListDate clears it and the loader thread sets it back to true.
        /// </summary>
        private bool IsUpdateTotal = true;
        #endregion

        #region Constructor
        public PlayListViewModel(string IdentifyKey)
        {
            _identifyKey = IdentifyKey;
            if (!String.IsNullOrEmpty(_identifyKey))
            {
                // Only a non-empty key builds anything; with an empty key both collections and the
                // repository stay null.
                ipod = CIPodManager.getInstence().GetCIPodByKey(_identifyKey);

                try
                {
                    _trackRepository = TrackRepository.CreateInstence();
                    // Fills the repository's PlayEntityList for this device's playlist category.
                    _trackRepository.QueryMediaOrPlayList(_identifyKey, LeftTreeNodesEnum.Category_Playlist, false);
                }
                catch (BaseCalrivioTransLibException t)
                {
                    // A library exception is logged and construction carries on, so the lists
                    // below are built from whatever the repository holds.
                    LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", t.StackTrace, t.Message), LogMessager.LogMessageType.Error);
                }

                if (PlaylistMediaTracks == null)
                {
                    PlaylistMediaTracks = new ObservableCollection<TrackViewModel>();
                }
                if (PlaylistTracks == null)
                {
                    PlaylistTracks = new ObservableCollection<PlayListDetailViewModel>();
                    // Attached once, to this collection only, so every Add, Insert or Clear
                    // updates the device's left menu count.
                    PlaylistTracks.CollectionChanged += OnCollectionChanged;
                }
                // With no playlist entities the left list stays empty and no Purchased entry is
                // added, even when the device has purchases.
                if (_trackRepository.PlayEntityList != null && _trackRepository.PlayEntityList.Count > 0)
                {
                    PlaylistTracks.Clear();
                    PlayListDetailViewModel playlistVm = null;
                    foreach (PlayListEntity playListEntity in _trackRepository.PlayEntityList)
                    {
                        playlistVm = new PlayListDetailViewModel(playListEntity);
                        playlistVm.PropertyChanged += playlistVm_PropertyChanged;
                        CreatePlayListIcon(playlistVm);
                        PlaylistTracks.Add(playlistVm);
                    }
                    //判断是否存在Purchase
                    if (ipod.Purchase != null && ipod.Purchase.PurchasesTracks.Count > 0)
                    {
                        // This playlist exists only in the view: it is built from the device
                        // object and flagged IsPurchases, and its songs come from ipod.Purchase
                        // rather than the repository.
                        Playlist playlist = new Playlist(ipod);
                        playlist.Name = LanguageResManager.GetResourceValue("PlayList_Purchased");
                        playlist.IsPurchases = true;
                        PlayListEntity playListEntity = new PlayListEntity(playlist) { };
                        playlistVm = new PlayListDetailViewModel(playListEntity);
                        playlistVm.PropertyChanged += playlistVm_PropertyChanged;
                        CreatePlayListIcon(playlistVm);
                        // Placed right after the first repository entry; for example, entities [A,
                        // B] become [A, Purchased, B].
                        PlaylistTracks.Insert(1, playlistVm);
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Shows a modal loading dialog; the reload starts when its view model raises RefreshEvent,
        /// and the loader thread closes it through messageviewmodel.MessageViewObject when done.
        /// </summary>
        public void RefreshPlayList()
        {
            LoadingCount = 1;
            // Set before the dialog opens and cleared by the loader thread after the songs are
            // loaded.
            IsRefreshLoading = true;
            MessageView Msgview = new MessageView(true);
            Msgview.Owner = MainViewManager.getInstence().MainWindowObject;
            if (PlaylistMediaTracks == null || PlaylistMediaTracks.Count() == 0)
                LoadingCount = 0;
            string strMsg = LanguageResManager.GetResourceValue("MSG_Loading");
            MessageViewModel msgvm = new MessageViewModel(strMsg);
            msgvm.LoadImgVisibility = 25;
            msgvm.IsRefreshDate = true;
            msgvm.RefreshEvent += new MessageViewModel.RefreshEventHandler(messageviewmodel_RefreshEvent);
            Msgview.DataContext = msgvm;
            // Blocks until the dialog closes, which happens only after the loader thread finishes.
            Msgview.ShowDialog();
        }
        /// <summary>
        /// Reloads the repository with ReloadTrackWithAirSync, then rebuilds both lists with
        /// IsRefresh true so the last selected ordinary playlist is highlighted and loaded again.
        /// </summary>
        void messageviewmodel_RefreshEvent(object sender)
        {
            _trackRepository = TrackRepository.CreateInstence();
            _trackRepository.ReloadTrackWithAirSync(_identifyKey, LeftTreeNodesEnum.Category_Playlist);
            LoadPlayListAndMediaDate(true, sender);
        }
        /// <summary>
        /// Rebuilds both lists from a fresh query without a dialog; IsRefresh is false, so the
        /// master playlist is selected, and IsUpdateTotal is cleared so this one run leaves the
        /// totals unchanged.
        /// </summary>
        public void ResetPlayListDate()
        {
            IsUpdateTotal = false;
            _trackRepository = TrackRepository.CreateInstence();
            _trackRepository.QueryMediaOrPlayList(_identifyKey, LeftTreeNodesEnum.Category_Playlist, false);
            LoadPlayListAndMediaDate(false, null);
        }
        /// <summary>
        /// 加载播放列表及列表下歌曲数据.
        /// </summary>
        private void LoadPlayListAndMediaDate(bool IsRefresh, object sender)
        {
            MessageViewModel messageviewmodel = sender as MessageViewModel;
            // Repository reads run on a new thread; every change to the bound collections goes
            // through Application.Current.Dispatcher.Invoke, which blocks this thread until the UI
            // thread has applied it.
            Thread th = new Thread(delegate()
            {
                // With no playlist entities the thread skips to clearing the flags and closing the
                // dialog, leaving both lists as they were.
                if (_trackRepository.PlayEntityList != null && _trackRepository.PlayEntityList.Count > 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Clearing raises CollectionChanged, so the left-menu count passes through
                        // 0 before the Adds below bring it back up.
                        PlaylistTracks.Clear();
                        PlayListDetailViewModel playlistVm = null;
                        foreach (PlayListEntity playListEntity in _trackRepository.PlayEntityList)
                        {
                            playlistVm = new PlayListDetailViewModel(playListEntity);
                            // The highlight follows the playlist whose songs are loaded below.
                            if ((IsRefresh && playlistid != 0L) ? playListEntity.Id == playlistid : playListEntity.IsMaster)
                            {
                                playlistVm.IsSelected = true;
                            }
                            // The handler is attached after IsSelected is set above, so that
                            // initial selection reaches no handler of this class.
                            playlistVm.PropertyChanged += playlistVm_PropertyChanged;
                            CreatePlayListIcon(playlistVm);
                            PlaylistTracks.Add(playlistVm);
                        }
                        //判断是否存在Purchase
                        if (ipod.Purchase != null && ipod.Purchase.PurchasesTracks.Count > 0)
                        {
                            // Selecting Purchased does not change playlistid, so a refresh after
                            // viewing Purchased reselects the last ordinary playlist chosen, or
                            // the master when none was.
                            Playlist playlist = new Playlist(ipod);
                            playlist.Name = LanguageResManager.GetResourceValue("PlayList_Purchased");
                            playlist.IsPurchases = true;
                            PlayListEntity playListEntity = new PlayListEntity(playlist) { };
                            playlistVm = new PlayListDetailViewModel(playListEntity);
                            playlistVm.PropertyChanged += playlistVm_PropertyChanged;
                            CreatePlayListIcon(playlistVm);
                            PlaylistTracks.Insert(1, playlistVm);
                        }
                    }));
                    // The songs loaded are those of the playlist highlighted above: found by id
                    // after a refresh with a known playlistid, otherwise by IsMaster.
                    PlayListEntity firstplaylist = null;
                    if (IsRefresh && playlistid != 0L)
                    {
                        firstplaylist = _trackRepository.PlayEntityList.Find(p => p.Id == playlistid);
                    }
                    else
                    {
                        firstplaylist = _trackRepository.PlayEntityList.Find(p => p.IsMaster);
                    }
                    if (firstplaylist != null)
                    {
                        // Read on this worker thread, outside the dispatcher.
                        List<TrackEntity> listtrackentity = _trackRepository.GetPlayListMediaData(firstplaylist.Id);
                        if (listtrackentity != null && listtrackentity.Count > 0)
                        {
                            List<TrackViewModel> listtrackvm = new List<TrackViewModel>();
                            foreach (TrackEntity te in listtrackentity)
                            {
                                TrackViewModel trackvm = new TrackViewModel(te);
                                listtrackvm.Add(trackvm);
                                LoadingCount++;
                                // Each song waits 100 ms, so a 50-song playlist spends about 5
                                // seconds here before the right list appears.
                                Thread.Sleep(100);
                            }
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                // Goes through the property setter, so bindings get the whole new
                                // list in one notification instead of one per song.
                                PlaylistMediaTracks = new ObservableCollection<TrackViewModel>(listtrackvm);
                                if (IsUpdateTotal)
                                {
                                    TotalMediaInfo(PlaylistMediaTracks);
                                }
                            }));
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                // An empty playlist still gets a fresh empty collection, so songs
                                // from the previous selection do not stay on the right.
                                PlaylistMediaTracks = new ObservableCollection<TrackViewModel>();
                                if (IsUpdateTotal)
                                {
                                    TotalMediaInfo(null);
                                }
                            }));
                        }
                    }
                    else
                    {
                        // No matching playlist was found; the dialog closes after this half-second
                        // pause.
                        Thread.Sleep(500);
                    }
                }
                // While this flag is true, the IsSelected change made above does not start a
                // second track load in playlistVm_PropertyChanged. It is cleared only after this
                // thread has loaded the songs, or found no playlists, and the loading dialog closes
                // either way.
                IsRefreshLoading = false;
                // Only the refresh path has a dialog to close; messageviewmodel is null whenever
                // sender was not a MessageViewModel.
                if (IsRefresh)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (messageviewmodel != null)
                        {
                            messageviewmodel.MessageViewObject.Close();
                        }
                    }));
                }
                // Restores totals for later loads, so the skip requested by ResetPlayListDate
                // covers one run only.
                IsUpdateTotal = true;
            });
            th.Start();
        }

        /// <summary>
        /// 创建播放列表图标
        /// </summary>
        /// <param name="playlistVm"></param>
        private void CreatePlayListIcon(PlayListDetailViewModel playlistVm)
        {
            if (playlistVm != null)
            {
                // Master playlists get a device-specific image: both iPhone types share one, iPad
                // has its own, and any other type uses the iPod image.
                if (playlistVm.IsMaster)
                {
                    if (ipod.DeviceInfo.DeviceType == DeviceTypeEnum.iPhone || ipod.DeviceInfo.DeviceType == DeviceTypeEnum.iPhone2G)
                    {
                        playlistVm.PlaylistIcon = new BitmapImage(new Uri("pack://application:,,,/Resources/Image/Common/playlist_iphone.png"));
                    }
                    else if (ipod.DeviceInfo.DeviceType == DeviceTypeEnum.iPad)
                    {
                        playlistVm.PlaylistIcon = new BitmapImage(new Uri("pack://application:,,,/Resources/Image/Common/playlist_ipad.png"));
                    }
                    else
                    {
                        playlistVm.PlaylistIcon = new BitmapImage(new Uri("pack://application:,,,/Resources/Image/Common/playlist_ipod.png"));
                    }
                }
                else
                {
                    // Purchases and smart playlists share the system playlist icon from
                    // ImageManage; ordinary playlists get the plain playlist icon.
                    if (playlistVm.IsPurchases)
                    {
                        playlistVm.PlaylistIcon = ImageManage.getInstence().SystemplaylistIcon;
                    }
                    else if (playlistVm.IsSmartPlaylist)
                    {
                        playlistVm.PlaylistIcon = ImageManage.getInstence().SystemplaylistIcon;
                    }
                    else
                    {
                        playlistVm.PlaylistIcon = ImageManage.getInstence().PlaylistIcon;
                    }
                }
            }
        }
        /// <summary>
        /// Writes the left list's count into the device's playlist menu entry and hides it at zero;
        /// after a Clear the entry shows "0" hidden, after three Adds "3" visible.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            DeviceViewModel devicevm = DeviceViewModel.getInstence();
            // Does nothing when the device has no left-menu entries under _identifyKey.
            if (devicevm != null && devicevm.DictionaryLeftMenu.ContainsKey(_identifyKey))
            {
                ObservableCollection<LeftMenuDetailViewModel> leftmenu = devicevm.DictionaryLeftMenu[_identifyKey];
                var temp = leftmenu.Where(m => m.MenuResKey == LeftTreeNodesEnum.Category_Playlist);
                if (temp != null)
                {
                    // Requires the device's left menu to hold a playlist category entry; First()
                    // throws InvalidOperationException when none matches.
                    LeftMenuDetailViewModel leftmenuvm = temp.First();
                    leftmenuvm.ContentCount = PlaylistTracks.Count().ToString();
                    if (PlaylistTracks.Count() == 0)
                    {
                        leftmenuvm.VisibilityContentCount = Visibility.Hidden;
                    }
                    else
                    {
                        leftmenuvm.VisibilityContentCount = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// Reacts only to IsSelected becoming true outside a refresh: it clears the right list and
        /// refills it from the repository for an ordinary playlist, or from the device's purchases
        /// for the Purchased entry, updating totals either way.
        /// </summary>
        private void playlistVm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!String.IsNullOrEmpty(e.PropertyName))
            {
                if (e.PropertyName == "IsSelected" && IsRefreshLoading == false)
                {
                    PlayListDetailViewModel playlistvmitem = sender as PlayListDetailViewModel;
                    if (playlistvmitem.IsSelected)
                    {
                        // The right list is edited in place here rather than replaced, so bound
                        // views see a reset followed by one add per song.
                        PlaylistMediaTracks.Clear();
                        if (playlistvmitem != null)
                        {
                            if (!playlistvmitem.IsPurchases)
                            {
                                // Only ordinary playlists update playlistid, which a later refresh
                                // uses to reselect the same playlist.
                                playlistid = playlistvmitem.Id;
                                // The repository is queried again on every selection, so the songs
                                // read reflect changes made since the last load.
                                _trackRepository.QueryMediaOrPlayList(_identifyKey, LeftTreeNodesEnum.Category_Playlist, false);
                                List<TrackEntity> listtrackentity = _trackRepository.GetPlayListMediaData(playlistid);
                                if (listtrackentity != null && listtrackentity.Count > 0)
                                {
                                    foreach (TrackEntity te in listtrackentity)
                                    {
                                        TrackViewModel trackvm = new TrackViewModel(te);
                                        PlaylistMediaTracks.Add(trackvm);
                                    }
                                    // Totals are updated only after all songs of the playlist have
                                    // been added.
                                    TotalMediaInfo(PlaylistMediaTracks);
                                }
                                else
                                {
                                    TotalMediaInfo(null);
                                }
                                // The add-to-playlist submenu is rebuilt on each ordinary
                                // selection so it leaves out the playlist now shown; selecting
                                // Purchased leaves it as it was.
                                CreatePlayListMenu(playlistvmitem);
                            }
                            else
                            {
                                if (ipod != null)
                                {
                                    // Purchased songs are wrapped straight from the device's Track
                                    // objects rather than read from the repository.
                                    if (ipod.Purchase.PurchasesTracks.Count > 0)
                                    {
                                        foreach (Track track in ipod.Purchase.PurchasesTracks)
                                        {
                                            TrackEntity trackentity = new TrackEntity(track);
                                            TrackViewModel trackvm = new TrackViewModel(trackentity);
                                            PlaylistMediaTracks.Add(trackvm);
                                        }
                                        TotalMediaInfo(PlaylistMediaTracks);
                                    }
                                    else
                                    {
                                        TotalMediaInfo(null);
                                    }
                                }
                                else
                                {
                                    TotalMediaInfo(null);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reloads the right list only while the first selected playlist is the master; with
        /// another playlist or none selected it does nothing.
        /// </summary>
        public void RefreshMasterplayListvm()
        {
            var temp_playlist = PlaylistTracks.Where(p => p.IsSelected == true);
            if(temp_playlist != null&&temp_playlist.Count()>0)
            {
                PlayListDetailViewModel masterplaylistvm = temp_playlist.First();
                if (masterplaylistvm.IsMaster)
                {
                    // Queried again so songs added or removed since the last load are picked up.
                    _trackRepository.QueryMediaOrPlayList(_identifyKey, LeftTreeNodesEnum.Category_Playlist, false);
                    List<TrackEntity> listtrackentity = _trackRepository.GetPlayListMediaData(masterplaylistvm.Id);
                    if (listtrackentity != null && listtrackentity.Count > 0)
                    {
                        // Cleared only once fresh data is known to exist, then refilled one song
                        // at a time.
                        PlaylistMediaTracks.Clear();
                        TrackViewModel trackvm = null;
                        foreach(TrackEntity te in listtrackentity)
                        {
                            trackvm = new TrackViewModel(te);
                            PlaylistMediaTracks.Add(trackvm);
                        }
                        TotalMediaInfo(PlaylistMediaTracks);
                    }
                    else
                    {
                        // A master playlist left empty, e.g. after its last songs were deleted,
                        // empties the right list too.
                        PlaylistMediaTracks.Clear();
                        TotalMediaInfo(null);
                    }
                }
            }
        }
        /// <summary>
        /// 创建播放列表右键菜单
        /// </summary>
        /// <param name="playlistvmitem"></param>
        private void CreatePlayListMenu(PlayListDetailViewModel playlistvmitem)
        {
            // Needs mediaListview set and its context menu holding at least one item; otherwise
            // the menu is left as it is.
            if (playlistvmitem != null && mediaListview != null && mediaListview.ContextMenu != null && mediaListview.ContextMenu.Items.Count > 0)
            {
                int itemscount = mediaListview.ContextMenu.Items.Count;
                // The last context-menu item is taken as the "add to playlist" parent when it is
                // the menu's playlist entry; its children are rebuilt even when it is empty.
                MenuItem AddMediaToPlayListparentmenu = mediaListview.ContextMenu.Items[itemscount - 1] as MenuItem;
                // The item counts only when its Tag is the string "playlist"; any other last item
                // leaves the menu unchanged.
                if (AddMediaToPlayListparentmenu != null && AddMediaToPlayListparentmenu.Items != null && "playlist".Equals(AddMediaToPlayListparentmenu.Tag))
                {
                    AddMediaToPlayListparentmenu.Items.Clear();
                    // Only ordinary playlists are offered: podcast, audiobook, iTunes U, smart and
                    // master playlists are filtered out, and this class never adds the view-only
                    // Purchased entry to PlayEntityList.
                    List<PlayListEntity> temp = _trackRepository.PlayEntityList.FindAll(p => p.IsPodcastPlaylist == false
                        && p.IsAudiobookPlaylist == false
                        && p.IsiTunesUPlaylist == false
                        && p.IsSmartPlaylist == false
                        && p.IsMaster == false
                        );
                    if (temp != null && temp.Count > 0)
                    {
                        foreach (PlayListEntity te in temp)
                        {
                            // The shown playlist is skipped; with A, B and C available and B
                            // selected, the submenu holds A and C.
                            if (playlistvmitem.Id != te.Id)
                            {
                                MenuItem playlistitemmenu = new MenuItem();
                                playlistitemmenu.Header = te.Name;
                                playlistitemmenu.Tag = te.Id;
                                Image playlistIcon = new Image();
                                playlistIcon.Width = 12;
                                playlistIcon.Height = 12;
                                playlistIcon.Source = ImageManage.getInstence().PlaylistIcon;
                                playlistitemmenu.Icon = playlistIcon;
                                // The command reads this menu item's Tag when clicked and passes
                                // the playlist id as a string to ToPlayList.
                                playlistitemmenu.Command = new RelayCommand(param => ToPlayList(playlistitemmenu.Tag.ToString()));
                                AddMediaToPlayListparentmenu.Items.Add(playlistitemmenu);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 计算右边歌曲列表数据总数
        /// </summary>
        /// <param name="MediaList"></param>
        internal void TotalMediaInfo(ObservableCollection<TrackViewModel> MediaList)
        {
            // Returns at once when MainWindowViewModel.IsShownPage reports false for this view
            // model, leaving the main window totals untouched.
            if (!MainWindowViewModel.IsShownPage(this)) return;
            MainWindowViewModel mainwindowvm = MainViewManager.getInstence().MainWindowVm;
            if (MediaList != null && MediaList.Count > 0)
            {
                if (mainwindowvm != null)
                {
                    // Passes the song count, summed TimeSeconds and summed FileSize.ByteCount;
                    // songs of 180 s/4,000,000 bytes and 240 s/6,000,000 bytes give (2, 420,
                    // 10000000, 1).
                    mainwindowvm.TotalMediaInfo(MediaList.Count, MediaList.Sum(m => m.TimeSeconds), MediaList.Sum(m => m.FileSize.ByteCount), 1);
                }
            }
            else
            {
                // A null list and an empty list both report zeros through the three-argument
                // overload.
                mainwindowvm.TotalMediaInfo(0, 0, 0);
            }
        }
        /// <summary>
        /// 重新加载播放列表数据.
        /// </summary>
        private void ReLoadPlayListData(bool IsLoadPlayListMedia)
        {
            // Refreshes PlayEntityList from the device with GetTrackListByMediaType, then either
            // runs the threaded loader or rebuilds only the left list on the calling thread.
            if (ipod != null && _trackRepository != null)
            {
                _trackRepository.GetTrackListByMediaType(ipod, LeftTreeNodesEnum.Category_Playlist);
                if (IsLoadPlayListMedia)
                {
                    LoadPlayListAndMediaDate(false, null);
                }
                else
                {
                    // Every playlist view model is recreated, so earlier selections are gone.
                    PlaylistTracks.Clear();
                    PlayListDetailViewModel playlistVm = null;
                    foreach (PlayListEntity playListEntity in _trackRepository.PlayEntityList)
                    {
                        playlistVm = new PlayListDetailViewModel(playListEntity);
                        playlistVm.PropertyChanged += playlistVm_PropertyChanged;
                        CreatePlayListIcon(playlistVm);
                        PlaylistTracks.Add(playlistVm);
                    }
                    if (PlaylistTracks != null && PlaylistTracks.Count > 0)
                    {
                        // Handlers are already attached, so this selection goes through
                        // playlistVm_PropertyChanged and loads the first playlist's songs, totals
                        // and menu, unless IsRefreshLoading is set.
                        PlaylistTracks[0].IsSelected = true;
                    }
                }
            }
        }
        /// <summary>
        /// 重命名
        /// </summary>
        private void RenamePlayList()
        {
            // Works on the first selected playlist; smart playlists first need an OK on a
            // confirmation dialog.
            if (ipod != null && PlaylistTracks != null)
            {
                PlayListDetailViewModel playlistvm = null;
                var temp = PlaylistTracks.Where(p => p.IsSelected == true);
                if (temp != null && temp.Count() > 0)
                {
                    bool IsRename = true;
                    playlistvm = temp.First();
                    if (playlistvm.IsSmartPlaylist)
                    {
                        // 弹出提示框
                        string msg = string.Format(LanguageResManager.GetResourceValue("MSG_Playlist_Is_Smart_Playlist"), playlistvm.Name) + " "
                        + string.Format(LanguageResManager.GetResourceValue("MSG_Playlist_Confirm_Rename_Playlist"), playlistvm.Name);
                        MessageView view = new MessageView();
                        MessageViewModel model = new MessageViewModel(msg, ButtonType.OkCancel);
                        view.Owner = MainViewManager.getInstence().MainWindowObject;
                        view.DataContext = model;
                        view.ShowDialog();

                        // Anything but a true dialog result cancels the rename here.
                        if (!(bool)model.DiaResult)
                        {
                            IsRename = false;
                        }
                    }
                    if (IsRename && playlistvm != null)
                    {
                        // 弹出显示框
                        AddOrEditWindow window = new AddOrEditWindow();
                        string title = LanguageResManager.GetResourceValue("PlayList_DataGrid_Header_Name");

                        // The dialog starts with the current name and is given
                        // addorEditVm_CheckAddOrEditIsExistEvent, which reports whether a name is
                        // already taken.
                        AddOrEditWindowViewModel addoreditvm = new AddOrEditWindowViewModel(title, playlistvm.Name, window);
                        addoreditvm.CheckAddOrEditIsExistEvent += addorEditVm_CheckAddOrEditIsExistEvent;
                        window.DataContext = addoreditvm;
                        window.Owner = MainViewManager.getInstence().MainWindowObject;
                        window.ShowDialog();
                        if (addoreditvm.OperationResult)
                        {
                            string newname = addoreditvm.TxtContent.Trim();
                            // A trimmed name equal to the current one skips both the device
                            // procedure and the reload.
                            if (newname != playlistvm.Name)
                            {
                                // RenamePlaylist runs inside a modal ProcedureView; the left list
                                // is rebuilt only after that window closes.
                                AbstractProcedure procedure = new RenamePlaylist(_identifyKey, newname, playlistvm.Id);
                                ProcedureView procedureview = new ProcedureView();
                                ProcedureViewModel procedurevm = new ProcedureViewModel(procedure, procedureview);
                                procedureview.DataContext = procedurevm;
                                procedureview.Owner = MainViewManager.getInstence().MainWindowObject;
                                procedureview.ShowDialog();
                                // The rebuild selects the first playlist, not the renamed one.
                                ReLoadPlayListData(false);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 添加播放列表
        /// </summary>
        private void AddPlayList()
        {
            // Names are trimmed before the AddPlaylist procedure runs; when the dialog is
            // cancelled nothing is added or reloaded.
            if (!String.IsNullOrEmpty(_identifyKey))
            {
                AddOrEditWindowViewModel addoreditvm = OpenAddOrEditWindow();
                if (addoreditvm.OperationResult)
                {
                    string newname = addoreditvm.TxtContent.Trim();
                    AbstractProcedure procedure = new AddPlaylist(_identifyKey, newname);
                    ProcedureView procedureview = new ProcedureView();
                    ProcedureViewModel procedurevm = new ProcedureViewModel(procedure, procedureview);
                    procedureview.DataContext = procedurevm;
                    procedureview.Owner = MainViewManager.getInstence().MainWindowObject;
                    procedureview.ShowDialog();
                    ReLoadPlayListData(false);
                }
            }
        }

        /// <summary>
        /// 打开添加界面
        /// </summary>
        private AddOrEditWindowViewModel OpenAddOrEditWindow()
        {
            // Blocks in ShowDialog and returns the view model, so callers read OperationResult and
            // TxtContent after the window closes.
            AddOrEditWindow window = new AddOrEditWindow();
            AddOrEditWindowViewModel addoreditvm = new AddOrEditWindowViewModel(window);
            addoreditvm.CheckAddOrEditIsExistEvent += addorEditVm_CheckAddOrEditIsExistEvent;
            window.DataContext = addoreditvm;
            window.Owner = MainViewManager.getInstence().MainWindowObject;
            window.ShowDialog();
            return addoreditvm;
        }
        /// <summary>
        /// 回调函数，检查添加播放列表名称是否允许
        /// </summary>
        /// <param name="txtContent"></param>
        /// <returns></returns>
        private bool addorEditVm_CheckAddOrEditIsExistEvent(string txtContent)
        {
            // Returns true when a playlist with the trimmed name already exists, compared
            // case-sensitively with ==; " Mix " matches "Mix" but "mix" does not, and an empty
            // left list always gives false.
            if (PlaylistTracks != null && PlaylistTracks.Count() > 0)
            {
                var temp = PlaylistTracks.Where(p => p.Name == txtContent.Trim());
                if (temp != null && temp.Count() > 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 删除播放列表
        /// </summary>
        private void DeletePlayList()
        {
            // Only ordinary and smart playlists can be deleted, after an OK; master and Purchased
            // entries get an OK-only message built from their flags plus the cannot-delete text.
            if (!String.IsNullOrEmpty(_identifyKey))
            {
                PlayListDetailViewModel playlistvm = null;
                var temp = PlaylistTracks.Where(p => p.IsSelected == true);
                if (temp != null && temp.Count() > 0)
                {
                    playlistvm = temp.First();
                    StringBuilder strMsg = new StringBuilder();
                    if (playlistvm.IsMaster == false && playlistvm.IsPurchases == false)
                    {
                        if (playlistvm.IsSmartPlaylist)
                        {
                            // Smart playlists get an extra warning placed before the usual
                            // confirmation text.
                            strMsg.Append(string.Format(LanguageResManager.GetResourceValue("MSG_Playlist_Is_Smart_Playlist"), playlistvm.Name));
                        }
                        strMsg.Append(string.Format(LanguageResManager.GetResourceValue("MSG_Playlist_Confirm_Remove_Playlist"), playlistvm.Name));
                        MessageView view = new MessageView();
                        MessageViewModel model = new MessageViewModel(strMsg.ToString(), ButtonType.OkCancel);
                        view.Owner = MainViewManager.getInstence().MainWindowObject;
                        view.DataContext = model;
                        view.ShowDialog();
                        if (model.DiaResult == true)
                        {
                            // DeletePlaylist receives the view model's Id; the reload afterwards
                            // selects the first remaining playlist.
                            AbstractProcedure procedure = new DeletePlaylist(_identifyKey, playlistvm.Id);
                            ProcedureView procedureview = new ProcedureView();
                            ProcedureViewModel procedurevm = new ProcedureViewModel(procedure, procedureview);
                            procedureview.DataContext = procedurevm;
                            procedureview.Owner = MainViewManager.getInstence().MainWindowObject;
                            procedureview.ShowDialog();
                            ReLoadPlayListData(false);
                        }
                    }
                    else
                    {
                        strMsg.Clear();
                        if (playlistvm.IsMaster)
                        {
                            strMsg.Append(string.Format(LanguageResManager.GetResourceValue("MSG_Playlist_Is_Master_Playlist"), playlistvm.Name));
                        }
                        if (playlistvm.IsPurchases)
                        {
                            strMsg.Append(string.Format(LanguageResManager.GetResourceValue("MSG_Playlist_Is_Purchases_Playlist"), playlistvm.Name));
                        }
                        strMsg.Append(LanguageResManager.GetResourceValue("MSG_Playlist_cannot_deleted"));
                        MessageView view = new MessageView();
                        MessageViewModel model = new MessageViewModel(strMsg.ToString(), ButtonType.Ok);
                        view.Owner = MainViewManager.getInstence().MainWindowObject;
                        view.DataContext = model;
                        view.ShowDialog();
                    }
                }
            }
        }
        /// <summary>
        /// 删除歌曲
        /// </summary>
        private void DeletingMediaData()
        {
            // Song deletion, export, iTunes import, copy to device and copy to a playlist all act
            // through the device's playlist left-menu entry from CommonTool; when none is found
            // the call does nothing.
            LeftMenuDetailViewModel leftmenuvm = CommonTool.GetLeftMenuDetail(_identifyKey, LeftTreeNodesEnum.Category_Playlist);
            if (leftmenuvm != null)
            {
                leftmenuvm.Delete();
            }
        }
        /// <summary>
        /// 导出
        /// </summary>
        private void ExportData()
        {
            LeftMenuDetailViewModel leftmenuvm = CommonTool.GetLeftMenuDetail(_identifyKey, LeftTreeNodesEnum.Category_Playlist);
            if (leftmenuvm != null)
            {
                // Export is run by the left menu entry.
                leftmenuvm.Export();
            }
        }
        /// <summary>
        /// 导出到itunes
        /// </summary>
        private void ToiTunesLibData()
        {
            LeftMenuDetailViewModel leftmenuvm = CommonTool.GetLeftMenuDetail(_identifyKey, LeftTreeNodesEnum.Category_Playlist);
            if (leftmenuvm != null)
            {
                // The iTunes import is run by the left menu entry.
                leftmenuvm.ImportToiTunes();
            }
        }
        /// <summary>
        /// 导入到设备.
        /// </summary>
        public void ToDeviceDate()
        {
            LeftMenuDetailViewModel leftmenuvm = CommonTool.GetLeftMenuDetail(_identifyKey, LeftTreeNodesEnum.Category_Playlist);
            if (leftmenuvm != null)
            {
                // Copying to the device is run by the left menu entry.
                leftmenuvm.ToDevice();
            }
        }
        /// <summary>
        /// 导入到播放列表.
        /// </summary>
        public void ToPlayList(string PlayListId)
        {
            LeftMenuDetailViewModel leftmenuvm = CommonTool.GetLeftMenuDetail(_identifyKey, LeftTreeNodesEnum.Category_Playlist);
            if (leftmenuvm != null)
            {
                // PlayListId arrives as a string, as the submenu built in CreatePlayListMenu
                // passes it.
                leftmenuvm.ToPlayList(PlayListId);
            }
        }
        /// <summary>
        /// 取消选择右边列表所有歌曲
        /// </summary>
        public void ClearSelectPlayList()
        {
            // plist is a lazy query over PlaylistMediaTracks; setting IsSelected does not change
            // the collection, so clearing while enumerating it is allowed.
            if (PlaylistMediaTracks != null && PlaylistMediaTracks.Count > 0)
            {
                var plist = PlaylistMediaTracks.Where(p => p.IsSelected == true);
                if (plist != null && plist.Count() > 0)
                {
                    foreach (TrackViewModel tvm in plist)
                    {
                        tvm.IsSelected = false;
                    }
                }
            }
        }
    }
}
