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
        public TransferUI.View.iTunesLibView iTuneslibvm;
        #endregion 字段(Fields)

        public iTunesLibViewModel()
        {
            CreateLeftMenu();
            DeviceViewModel deviceVm = DeviceViewModel.getInstence();
            if (deviceVm.DictionaryLeftMenu == null)
            {
                deviceVm.DictionaryLeftMenu = new Dictionary<string, ObservableCollection<LeftMenuDetailViewModel>>();
            }
            deviceVm.DictionaryLeftMenu[iTunesMenuKey] = LeftMenuCollection;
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
            _identify = identify ?? "";
            _isAudioBookPlayList = isAudioBookPlayList;
            if (isToiTunesData)
            {
                CommoniTunes.getInstence(true);
                MainWindowViewModel mvm = MainViewManager.getInstence().MainWindowVm;
                if (mvm != null)
                {
                    mvm.IsToiTunesData = false;
                }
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
            AddMenu("", LanguageResManager.GetResourceValue(LeftTreeNodesEnum.Category_iTunesAllLib.ToString()), LeftTreeNodesEnum.Category_iTunesAllLib, 0,
                iTunesLibNodeReader.NodeTracks(lib, "", false).Count);
            foreach (Playlist playlist in iTunesLibNodeReader.CategoryPlaylists(lib))
            {
                AddMenu(playlist.Playlistpersistentid, playlist.Name, LeftTreeNodesEnum.Category_iTunesLib, playlist.Distinguishedkind,
                    iTunesLibNodeReader.NodeTracks(lib, playlist.Playlistpersistentid, playlist.Distinguishedkind == 8).Count);
            }
            AddMenu(PlayListNodeKey, LanguageResManager.GetResourceValue(LeftTreeNodesEnum.Category_iTunesLibPlayList.ToString()), LeftTreeNodesEnum.Category_iTunesLibPlayList, 0,
                iTunesLibNodeReader.UserPlaylists(lib).Count);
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
            if (e.PropertyName == "IsSelected" && menu != null && menu.IsSelected)
            {
                bool isToiTunesData = false;
                MainWindowViewModel mvm = MainViewManager.getInstence().MainWindowVm;
                if (mvm != null)
                {
                    isToiTunesData = mvm.IsToiTunesData;
                }
                RefreshiTunesLibInfo(menu.IdentifyKey, menu.MenuTitle == LanguageResManager.GetResourceValue("iTunesLibrary_Menu_Audiobook"), isToiTunesData);
            }
        }

        /// <summary>
        /// 载入当前节点的播放列表和媒体
        /// </summary>
        private void LoadNode()
        {
            Library lib = CommoniTunes.getInstence(false).Library;
            ITunesLibPlayLists.Clear();
            if (_identify == PlayListNodeKey)
            {
                foreach (Playlist playlist in iTunesLibNodeReader.UserPlaylists(lib))
                {
                    iTunesLibPlayListViewModel playlistvm = new iTunesLibPlayListViewModel(playlist);
                    playlistvm.PlayListMediaCount = playlist.Items != null && playlist.Items.Count > 0 ? " (" + playlist.Items.Count + ")" : "";
                    playlistvm.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(playlist_PropertyChanged);
                    ITunesLibPlayLists.Add(playlistvm);
                }
                LoadPlayListTracks();
            }
            else
            {
                ShowTracks(iTunesLibNodeReader.NodeTracks(lib, _identify, _isAudioBookPlayList));
            }
        }

        private void playlist_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                LoadPlayListTracks();
            }
        }

        /// <summary>
        /// 播放列表节点：显示选中播放列表的媒体，未选中时显示全部播放列表的媒体
        /// </summary>
        private void LoadPlayListTracks()
        {
            var selected = ITunesLibPlayLists.Where(p => p.IsSelected);
            if (selected.Count() == 0)
            {
                selected = ITunesLibPlayLists;
            }
            ShowTracks(iTunesLibNodeReader.PlaylistTracks(CommoniTunes.getInstence(false).Library, selected.Select(p => p._playList).ToList()));
        }

        private void ShowTracks(List<Track> tracks)
        {
            ITunesLibMediaTracks.Clear();
            foreach (Track track in tracks)
            {
                ITunesLibMediaTracks.Add(new iTunesLibTrackViewModel(track));
            }
            if (iTuneslibvm != null)
            {
                iTuneslibvm.CreateListBackGround(iTuneslibvm.ActualHeight, ITunesLibMediaTracks.Count);
            }
        }
        #endregion 方法(Methods)
    }
}
