using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using iTunesAnalyze.Entity;
using iTunesAnalyze.LibraryAnalyze;
using TransferUI.Model.Entity;
using TransferUI.Utilities;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// 媒体资料库页面的ViewModel：左侧菜单、播放列表和媒体列表
    /// </summary>
    public class iTunesLibViewModel : ViewModelBase
    {
        #region 字段(Fields)
        /// <summary>
        /// DeviceViewModel.DictionaryLeftMenu中资料库菜单的键
        /// </summary>
        public const string iTunesMenuKey = "iTunesMenu";

        /// <summary>
        /// 播放列表节点的IdentifyKey；其他节点用播放列表的PersistentId，全部媒体用空串
        /// </summary>
        public const string PlayListNodeKey = "iTunesLibPlayList";

        private ObservableCollection<iTunesLibTrackViewModel> _iTunesLibMediaTracks = new ObservableCollection<iTunesLibTrackViewModel>();
        private ObservableCollection<iTunesLibPlayListViewModel> _iTunesLibPlayLists = new ObservableCollection<iTunesLibPlayListViewModel>();
        private ObservableCollection<LeftMenuDetailViewModel> _leftMenuCollection = new ObservableCollection<LeftMenuDetailViewModel>();
        private string _identify = "";
        private bool _isAudioBookPlayList;

        /// <summary>
        /// 页面对象，由iTunesLibView加载时设置
        /// </summary>
        public TransferUI.View.iTunesLibView iTunesLibViewObject;
        #endregion 字段(Fields)

        /// <summary>
        /// The menu is built before being registered under iTunesMenuKey. A later instance replaces
        /// the collection registered by an earlier one.
        /// </summary>
        public iTunesLibViewModel()
        {
            CreateLeftMenu();
            DeviceViewModel deviceVm = DeviceViewModel.getInstence();
            if (deviceVm.DictionaryLeftMenu == null)
            {
                deviceVm.DictionaryLeftMenu = new Dictionary<string, ObservableCollection<LeftMenuDetailViewModel>>();
            }
            deviceVm.DictionaryLeftMenu[iTunesMenuKey] = LeftMenuCollection;
            // _identify starts as "", so the page opens on all media.
            LoadNode();
        }

        #region 属性(Properties)
        /// <summary>
        /// 当前节点的媒体
        /// </summary>
        public ObservableCollection<iTunesLibTrackViewModel> ITunesLibMediaTracks
        {
            get { return _iTunesLibMediaTracks; }
        }

        /// <summary>
        /// 播放列表节点的用户播放列表
        /// </summary>
        public ObservableCollection<iTunesLibPlayListViewModel> ITunesLibPlayLists
        {
            get { return _iTunesLibPlayLists; }
        }

        /// <summary>
        /// 资料库左侧菜单
        /// </summary>
        public ObservableCollection<LeftMenuDetailViewModel> LeftMenuCollection
        {
            get { return _leftMenuCollection; }
        }
        #endregion 属性(Properties)

        #region 方法(Methods)
        /// <summary>
        /// 刷新资料库页面；isToiTunesData为true时先从磁盘重新读取资料库（有数据拷入资料库之后）
        /// </summary>
        public void RefreshiTunesLibInfo(string identify, bool isAudioBookPlayList, bool isToiTunesData)
        {
            // A null identify is treated as "", the all-media node.
            _identify = identify ?? "";
            _isAudioBookPlayList = isAudioBookPlayList;
            if (isToiTunesData)
            {
                // Reload before rebuilding the menu so the counts come from the new data. The flag
                // is cleared so the next selection does not reload again.
                CommoniTunes.getInstence(true);
                MainWindowViewModel mvm = MainViewManager.getInstence().MainWindowVm;
                if (mvm != null)
                {
                    mvm.IsToiTunesData = false;
                }
                // The rebuild computes SelectMenu from _identify and _isAudioBookPlayList, so both
                // must be set above.
                CreateLeftMenu();
            }
            LoadNode();
        }

        /// <summary>
        /// 创建左侧菜单：全部媒体、各分类、播放列表
        /// </summary>
        private void CreateLeftMenu()
        {
            LeftMenuCollection.Clear();
            Library lib = CommoniTunes.getInstence(false).Library;
            // Its count uses the same filter as loading the node with "".
            AddMenu("", LanguageResManager.GetResourceValue(LeftTreeNodesEnum.Category_iTunesAllLib.ToString()), LeftTreeNodesEnum.Category_iTunesAllLib, 0,
                NodeTracks(lib, "", false).Count);
            foreach (Playlist playlist in CategoryPlaylists(lib))
            {
                // Apps node: titled like a device's apps page, which ImporterPart looks up by title
                AddMenu(playlist.Playlistpersistentid, playlist.Distinguishedkind == (int)iTunesType.Applications ? LanguageResManager.GetResourceValue(LeftTreeNodesEnum.Category_Applications.ToString()) : playlist.Name, LeftTreeNodesEnum.Category_iTunesLib, playlist.Distinguishedkind,
                    NodeTracks(lib, playlist.Playlistpersistentid, playlist.Distinguishedkind == 8).Count);
            }
            AddMenu(PlayListNodeKey, LanguageResManager.GetResourceValue(LeftTreeNodesEnum.Category_iTunesLibPlayList.ToString()), LeftTreeNodesEnum.Category_iTunesLibPlayList, 0,
                UserPlaylists(lib).Count);
        }

        private void AddMenu(string identify, string title, LeftTreeNodesEnum resKey, int distinguishedkind, int count)
        {
            MainMenuEntity entity = new MainMenuEntity();
            entity.IdentifyKey = identify;
            entity.TitleName = title;
            entity.ResKeyName = resKey;
            entity.Distinguishedkind = distinguishedkind;
            entity.FilesCount = count.ToString();
            entity.VisibilityFileCount = Visibility.Visible;
            // 选中状态在挂上事件前设置，不会重复加载
            entity.SelectMenu = identify == _identify && (title == LanguageResManager.GetResourceValue("iTunesLibrary_Menu_Audiobook")) == _isAudioBookPlayList;
            LeftMenuDetailViewModel menu = new LeftMenuDetailViewModel(entity);
            menu.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(menu_PropertyChanged);
            LeftMenuCollection.Add(menu);
        }

        /// <summary>
        /// 选中左侧菜单节点时加载该节点
        /// </summary>
        private void menu_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            LeftMenuDetailViewModel menu = sender as LeftMenuDetailViewModel;
            // Only a node becoming selected loads; the previous node's deselection is ignored.
            if (e.PropertyName == "IsSelected" && menu != null && menu.IsSelected)
            {
                bool isToiTunesData = false;
                MainWindowViewModel mvm = MainViewManager.getInstence().MainWindowVm;
                if (mvm != null)
                {
                    isToiTunesData = mvm.IsToiTunesData;
                }
                // Whether the node is the audiobook copy is known only from its title.
                RefreshiTunesLibInfo(menu.IdentifyKey, menu.MenuTitle == LanguageResManager.GetResourceValue("iTunesLibrary_Menu_Audiobook"), isToiTunesData);
            }
        }

        /// <summary>
        /// 载入当前节点的播放列表和媒体
        /// </summary>
        private void LoadNode()
        {
            Library lib = CommoniTunes.getInstence(false).Library;
            // Cleared on every load, so the list stays empty on nodes other than the playlist
            // node.
            ITunesLibPlayLists.Clear();
            if (_identify == PlayListNodeKey)
            {
                foreach (Playlist playlist in UserPlaylists(lib))
                {
                    iTunesLibPlayListViewModel playlistvm = new iTunesLibPlayListViewModel(playlist);
                    // For example, 12 items show " (12)"; no items show nothing.
                    playlistvm.PlayListMediaCount = playlist.Items != null && playlist.Items.Count > 0 ? " (" + playlist.Items.Count + ")" : "";
                    playlistvm.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(playlist_PropertyChanged);
                    ITunesLibPlayLists.Add(playlistvm);
                }
                LoadPlayListTracks();
            }
            else
            {
                ShowTracks(NodeTracks(lib, _identify, _isAudioBookPlayList));
            }
        }

        private void playlist_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                // Selection and deselection both reload, so the list follows a multiple selection
                // as it changes.
                LoadPlayListTracks();
            }
        }

        /// <summary>
        /// 播放列表节点：显示选中播放列表的媒体，未选中时显示全部播放列表的媒体
        /// </summary>
        private void LoadPlayListTracks()
        {
            var selected = ITunesLibPlayLists.Where(p => p.IsSelected);
            // With nothing selected, the tracks of every listed playlist are shown together.
            if (selected.Count() == 0)
            {
                selected = ITunesLibPlayLists;
            }
            ShowTracks(PlaylistTracks(CommoniTunes.getInstence(false).Library, selected.Select(p => p._playList).ToList()));
        }

        private void ShowTracks(List<Track> tracks)
        {
            ITunesLibMediaTracks.Clear();
            foreach (Track track in tracks)
            {
                ITunesLibMediaTracks.Add(new iTunesLibTrackViewModel(track));
            }
            if (iTunesLibViewObject != null)
            {
                // The list background is redrawn for the new row count.
                iTunesLibViewObject.CreateListBackGround(iTunesLibViewObject.ActualHeight, ITunesLibMediaTracks.Count);
            }
        }

        /// <summary>
        /// 左侧菜单分类：kinds under 5 as they are, then podcasts, the course category, audiobooks, ringtones and
        /// apps when they have items; audiobooks become a kind 8 copy named from resources.
        /// </summary>
        private static List<Playlist> CategoryPlaylists(Library lib)
        {
            List<Playlist> menu = new List<Playlist>();
            if (lib == null || lib.Playlists == null)
            {
                return menu;
            }
            // Kinds 2, 3 and 4 are taken here, in library order.
            menu.AddRange(lib.Playlists.FindAll(p => p.Distinguishedkind == 2 || p.Distinguishedkind == 3 || p.Distinguishedkind == 4));
            // This array sets the menu order after the kinds above. Find takes the first playlist
            // of each kind.
            var kindOrder = new iTunesType[] { iTunesType.PodcastiTunes, iTunesType.iTunesU, iTunesType.AudioBooks, iTunesType.Ring, iTunesType.Applications, };
            foreach (iTunesType key in kindOrder)
            {
                Playlist kindPlaylist = lib.Playlists.Find(p => p.Distinguishedkind == (int)key);
                // Kinds that are missing or have no items get no menu node.
                if (kindPlaylist == null || kindPlaylist.Items == null || kindPlaylist.Items.Count == 0)
                {
                    continue;
                }
                if (key == iTunesType.AudioBooks)
                {
                    // A new playlist is built instead of changing the library's own. It keeps the
                    // source's persistent id, so selecting it loads the source playlist, filtered
                    // to audiobooks.
                    var audiobookNode = new Playlist();
                    audiobookNode.Name = LanguageResManager.GetResourceValue("iTunesLibrary_Menu_Audiobook");
                    audiobookNode.Distinguishedkind = 8;
                    audiobookNode.Items = kindPlaylist.Items;
                    audiobookNode.Master = kindPlaylist.Master;
                    audiobookNode.Music = kindPlaylist.Music;
                    audiobookNode.Playlistid = kindPlaylist.Playlistid;
                    audiobookNode.Playlistpersistentid = kindPlaylist.Playlistpersistentid;
                    menu.Add(audiobookNode);
                }
                else
                {
                    menu.Add(kindPlaylist);
                }
            }
            return menu;
        }

        /// <summary>
        /// 节点媒体：an empty or unknown identify gives all media; otherwise the tracks of the playlist
        /// with that persistent id whose Kind is set (the audiobook copy keeps only audiobooks).
        /// </summary>
        private static List<Track> NodeTracks(Library lib, string identify, bool isAudioBookPlayList)
        {
            if (lib == null || lib.Tracks == null)
            {
                return new List<Track>();
            }
            Playlist playlist = string.IsNullOrEmpty(identify) ? null : lib.Playlists.Find(p => p.Playlistpersistentid == identify);
            if (playlist == null)
            {
                // All media leaves out books, non-media entries and entries of unknown media type.
                return lib.Tracks.FindAll(t => t.IsMediaFile == true && t.IsBooks == false && t.MediaType != ItlMediaType.Unknown);
            }
            var tracks = PlaylistTracks(lib, new Playlist[] { playlist });
            if (isAudioBookPlayList)
            {
                return tracks.FindAll(t => t.MediaType == ItlMediaType.AudioBook);
            }
            // The AudioBooks playlist reached without the audiobook flag shows only its other
            // items.
            if ((int)iTunesType.AudioBooks == playlist.Distinguishedkind)
            {
                return tracks.FindAll(t => t.MediaType != ItlMediaType.AudioBook);
            }
            return tracks;
        }

        /// <summary>
        /// 用户播放列表：kind 0 and not smart.
        /// </summary>
        private static List<Playlist> UserPlaylists(Library lib)
        {
            if (lib == null || lib.Playlists == null)
            {
                return new List<Playlist>();
            }
            // Smart playlists carry Smartinfo and are left out.
            return lib.Playlists.FindAll(p => p.Distinguishedkind == 0 && p.Smartinfo == null);
        }

        /// <summary>
        /// 播放列表媒体：library tracks listed in the playlists' Items, with a Kind, each once.
        /// </summary>
        private static List<Track> PlaylistTracks(Library lib, IEnumerable<Playlist> playlists)
        {
            List<Track> tracks = new List<Track>();
            if (lib == null || lib.Tracks == null)
            {
                return tracks;
            }
            foreach (Playlist playlist in playlists)
            {
                if (playlist.Items == null)
                {
                    continue;
                }
                // Items hold track ids. Each id is looked up with a linear search of lib.Tracks,
                // and tracks without a Kind are skipped.
                foreach (int id in playlist.Items)
                {
                    Track track = lib.Tracks.Find(t => t.Trackid == id && !string.IsNullOrEmpty(t.Kind));
                    // Duplicates across playlists are kept once in first-seen order. For example,
                    // [1, 2] and [2, 3] give 1, 2, 3.
                    if (track != null && !tracks.Contains(track))
                    {
                        tracks.Add(track);
                    }
                }
            }
            return tracks;
        }
        #endregion 方法(Methods)
    }
}
