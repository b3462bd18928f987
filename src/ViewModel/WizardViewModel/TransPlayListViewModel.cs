/*
 * Backs a wizard page where the user picks playlists to transfer, in one of two modes fixed by the
 * constructor: device playlists read through TrackRepository for the device of the selected tab,
 * or playlists of the iTunes library held by CommoniTunes. Each mode fills its own collection,
 * with a synthetic "All" master entry placed first and selected by default. PropertyChanged
 * handlers keep the master and individual selections exclusive and reselect the master when
 * nothing is left selected. Selection checks drive FinishViewModel.IsNextEnabled, and the track
 * and playlist getters then gather the content of the chosen entries. In device mode
 * GetPlayListInfo must run before CreatePlayList, ReLoadPlayListItem or the track getters, because
 * it sets the repository, the identity and PlaylistTracks.
 */
#region using directives

using iTunesAnalyze.Entity;
using CalrivioPodLib.Exceptions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

using TransferUI.DataAccess;
using TransferUI.Model;
using TransferUI.Model.Entity;
using TransferUI.Utilities;

using ToolsHelper.SysLog;
using iTunesAnalyze.LibraryAnalyze;
#endregion

#region Wizzard PlayList Page

namespace TransferUI.ViewModel.WizardViewModel
{
    public class TransPlayListViewModel : ViewModelBase
    {
        #region Private Members

        /// <summary>
        /// Set only by GetPlayListInfo; CreatePlayList, GetPlayListCount and both
        /// GetPlayListTrackList overloads read the playlist data it loaded.
        /// </summary>
        private TrackRepository _trackRepository;

        /// <summary>
        /// Its IsNextEnabled flag is switched on and off here whenever the lists are rebuilt or the
        /// selection is checked.
        /// </summary>
        private FinishViewModel _finishvm;

        /// <summary>
        /// 是否是iTunes Library 格式，不是的话就是普通Playlist格式
        /// </summary>
        public bool IsiTunesLib;

        /// <summary>
        /// Shows the device playlist list; always the opposite of iTuensplaylistVisibility, as set
        /// in the constructor.
        /// </summary>
        private Visibility _playlistVisibility;

        /// <summary>
        /// Device-mode entries, created lazily by GetPlayListInfo rather than by the constructor.
        /// </summary>
        private ObservableCollection<WizardPlayListViewModel> _playlistTracks;


        /// <summary>
        /// iTunes标准PlayList 列表数据
        /// </summary>
        private ObservableCollection<iTunesLibPlayListViewModel> _iTunesLibPlaylistTracks;
        #endregion //Private Members;

        #region Public Properties

        /// <summary>
        /// Device identity of the selected tab, stored by GetPlayListInfo and handed to
        /// CreatePlayListIcon; stays empty until a tab with an identity is found.
        /// </summary>
        string identity = "";

        public Visibility PlaylistVisibility
        {
            get
            {
                return _playlistVisibility;
            }
            set
            {
                _playlistVisibility = value;
                OnPropertyChanged("PlaylistVisibility");
            }
        }

        /// <summary>
        /// Starts collapsed, so the iTunes list stays hidden unless the constructor chooses iTunes
        /// mode.
        /// </summary>
        private Visibility _iTuensplaylistVisibility = Visibility.Collapsed;
        public Visibility iTuensplaylistVisibility
        {
            get 
            {
                return _iTuensplaylistVisibility;
            }
            set
            {
                _iTuensplaylistVisibility = value;
                OnPropertyChanged("iTuensplaylistVisibility");
            }
        }
		
        /// <summary>
        /// normal playlist
        /// </summary>
        public ObservableCollection<WizardPlayListViewModel> PlaylistTracks
        {
            get
            {
                return _playlistTracks;
            }
            set
            {
                if (_playlistTracks == value)
                    return;
                _playlistTracks = value;
                OnPropertyChanged("PlaylistTracks");
            }
        }

        /// <summary>
        /// iTunes标准playlist
        /// </summary>
        public ObservableCollection<iTunesLibPlayListViewModel> ITunesLibPlaylistTracks
        {
            get
            {
                return _iTunesLibPlaylistTracks;
            }
            set
            {
                if (_iTunesLibPlaylistTracks == value)
                    return;
                _iTunesLibPlaylistTracks = value;
                OnPropertyChanged("ITunesLibPlaylistTracks");
            }
        }
        #endregion //Public Properties

        #region Constructor

        /// <summary>
        /// Chooses the mode once. In iTunes mode the collection is created here so that
        /// GetiTunesPlayListInfo can clear and fill it; the two visibility properties are set so
        /// that exactly one list is shown.
        /// </summary>
        public TransPlayListViewModel(FinishViewModel finishvm,bool isiTunesLib)
        {
            this._finishvm = finishvm;
            this.IsiTunesLib = isiTunesLib;
            if (IsiTunesLib)
            {
                if (ITunesLibPlaylistTracks == null)
                {
                    ITunesLibPlaylistTracks = new ObservableCollection<iTunesLibPlayListViewModel>();
                }
                PlaylistVisibility = Visibility.Collapsed;
                iTuensplaylistVisibility = Visibility.Visible;

            }
            else
            {
                PlaylistVisibility = Visibility.Visible;
                iTuensplaylistVisibility = Visibility.Collapsed;
            }
        }

        #endregion //Constructor

        #region Public Method                     

        /// <summary>
        /// 获取播放列表信息
        /// </summary>
        public  void GetPlayListInfo()
        {
            // Does nothing, and leaves IsNextEnabled untouched, when there is no main window, no
            // tabs, no selected tab, or a selected tab with an empty identity.
            try
            {
                MainWindowViewModel mainWindowViewModel = MainViewManager.getInstence().MainWindowVm;
                if (mainWindowViewModel != null && mainWindowViewModel.TabButtonControlList != null && mainWindowViewModel.TabButtonControlList.Count > 0)
                {
                    // Only the first selected tab is used if several report IsSelectTab.
                    IEnumerable<TabHeaderViewModel> tablist = mainWindowViewModel.TabButtonControlList.Where(t => t.IsSelectTab);
                    if (tablist != null && tablist.Count() > 0)
                    {
                        identity = tablist.First().DeviceIdentity;
                        if (!string.IsNullOrEmpty(identity))
                        {
                            _trackRepository = TrackRepository.CreateInstence();
                            // Loads the device's playlist category into the repository, whose
                            // PlayEntityList CreatePlayList then reads.
                            _trackRepository.QueryMediaOrPlayList(identity, LeftTreeNodesEnum.Category_Playlist, false);
                            if (PlaylistTracks == null)
                            {
                                PlaylistTracks = new ObservableCollection<WizardPlayListViewModel>();
                            }
                            CreatePlayList();
                        }
                    }
                }
            }
            catch (BaseCalrivioTransLibException bx)
            {
                LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", bx.StackTrace, bx.Message), LogMessager.LogMessageType.ERROR);

            }
        }

        /// <summary>
        /// 获取iTunes播放列表信息
        /// </summary>
        public  void GetiTunesPlayListInfo()
        {
            // Reads the library already held by CommoniTunes; with no library loaded, nothing
            // changes.
            Library iTunesLibInfo = CommoniTunes.getInstence(false).Library;
            if (iTunesLibInfo != null)
            {
                // Because Distinguishedkind must equal 0, this keeps only playlists without smart
                // info and with distinguished kind 0.
                List<Playlist> playlistlist = iTunesLibInfo.Playlists.FindAll(p => p.Smartinfo == null && p.Distinguishedkind == 0 && p.Distinguishedkind != (int)iTunesType.iTunesU && p.Distinguishedkind != 17 && p.Distinguishedkind != (int)iTunesType.Applications);
                if (playlistlist != null && playlistlist.Count > 0)
                {
                    // When no playlist qualifies, the else branch disables Next but leaves the
                    // current entries in place, since this Clear is only reached when at least one
                    // playlist qualifies.
                    ITunesLibPlaylistTracks.Clear();

                    //增加Master List
                    Playlist MasterList = new Playlist();
                    // Count is taken before the insert, so 4 playlists give "All - 4 playlist" and
                    // a list of 5 entries.
                    MasterList.Name = "All - " + playlistlist.Count +" playlist";
                    MasterList.Master = true;
                    playlistlist.Insert(0, MasterList);

                    _finishvm.IsNextEnabled = true;

                    int MediaTrackCount = 0;
                    foreach (Playlist playlist in playlistlist)
                    {
                        iTunesLibPlayListViewModel playlistvm = new iTunesLibPlayListViewModel(playlist);
                        // The master starts selected; its icon is hidden while the playlist icon
                        // is still assigned below.
                        if (playlist.Master)
                        {
                            playlistvm.IsSelected = true;
                            playlistvm.PlayIconVisibility = System.Windows.Visibility.Collapsed;
                        }
                        playlistvm.PlaylistIcon = ImageManage.getInstence().PlaylistIcon;

                        if (playlist.Items != null && playlist.Items.Count > 0)
                        {
                            MediaTrackCount += playlist.Items.Count;
                            // A playlist with 12 items shows " (12)"; an empty one, or one with
                            // null Items, shows nothing.
                            playlistvm.PlayListMediaCount = " (" + playlist.Items.Count + ")";
                        }
                        else
                        {
                            playlistvm.PlayListMediaCount = "";
                        }

                        // Subscribing each entry lets ituneslibplaylist_PropertyChanged enforce
                        // the master/individual selection rule.
                        playlistvm.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ituneslibplaylist_PropertyChanged);
                        ITunesLibPlaylistTracks.Add(playlistvm);
                    }
                    _finishvm.IsNextEnabled = true;
                }
                else
                {
                    _finishvm.IsNextEnabled = false;
                }
            }
        }

        

        /// <summary>
        /// 构造播放列表info
        /// </summary>
        private void CreatePlayList()
        {
            // If the repository holds no entries at all, the current list and IsNextEnabled are
            // left as they were.
            if (_trackRepository != null && _trackRepository.PlayEntityList != null && _trackRepository.PlayEntityList.Count > 0)
            {
                PlaylistTracks.Clear();

                // Smart playlists and the device's own master playlist are dropped; the master row
                // added below stands in for "all".
                List<PlayListEntity> playlist = _trackRepository.PlayEntityList.Where(p => !p.IsSmartPlaylist && !p.IsMaster).ToList();

                if (playlist != null && playlist.Count() > 0)
                {
                    //增加 Master List
                    WizardPlayListViewModel masterPlaylistVm = new WizardPlayListViewModel();
                    // For example, 3 remaining entries give "All - 3 playlist".
                    masterPlaylistVm.Name =  "All - " + playlist.Count() + " playlist";
                    masterPlaylistVm.IsSelected = true;
                    masterPlaylistVm.PlayIconVisibility = System.Windows.Visibility.Collapsed;
                    masterPlaylistVm.IsMaster = true;
                    // The master subscribes to the same handler as the ordinary rows so that
                    // selecting it clears the others.
                    masterPlaylistVm.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(playlistVm_PropertyChanged);
                    PlaylistTracks.Add(masterPlaylistVm);

                    foreach (PlayListEntity playlistEntity in playlist)
                    {
                        WizardPlayListViewModel playlistVm = new WizardPlayListViewModel();
                        // Playlists of distinguished kind 17 are left out.
                        if (playlistEntity.DistinguishedKind != 17)
                        {
                            playlistVm.Name = playlistEntity.Name;
                            playlistVm.Id = playlistEntity.Id;
                            playlistVm.Playlists = playlistEntity._playlist;
                            CreatePlayListIcon(playlistVm, identity);
                            int playlistMediaCount = 0;
                            // Loads the playlist's tracks from the repository only to count them;
                            // 0 leaves the count label empty.
                            playlistMediaCount = GetPlayListCount(playlistVm.Id);
                            if (playlistMediaCount != 0)
                            {
                                playlistVm.PlayListMediaCount = " (" + playlistMediaCount + ")";
                            }
                            else
                            {
                                playlistVm.PlayListMediaCount = "";
                            }
                            playlistVm.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(playlistVm_PropertyChanged);
                            PlaylistTracks.Add(playlistVm);
                        }
                    }
                    _finishvm.IsNextEnabled = true;
                }
                else
                {
                    // Reached when every repository entry was smart or master: the list has been
                    // cleared and Next is disabled.
                    _finishvm.IsNextEnabled = false;
                }
            }
        }

        /// <summary>
        /// 创建播放列表图标
        /// </summary>
        private void CreatePlayListIcon(WizardPlayListViewModel playlistVm, string identity)
        {
            // Picks the system icon for smart playlists and the ordinary playlist icon otherwise;
            // the identity argument does not affect the choice.
            if (playlistVm != null)
            {
                if (playlistVm.IsSmartPlayList == true)
                {
                    playlistVm.PlaylistIcon = ImageManage.getInstence().SystemplaylistIcon;
                }
                else
                {
                    playlistVm.PlaylistIcon = ImageManage.getInstence().PlaylistIcon;
                }
            }
        }

        /// <summary>
        /// Selecting the master clears every other entry; selecting any other entry clears the
        /// master. Each of those changes re-enters this handler with IsSelected false and falls to
        /// the else branch, which finds something still selected and does nothing. When the user
        /// unchecks the last selected entry, the else branch finds none selected and reselects the
        /// master.
        /// </summary>
        private void ituneslibplaylist_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            iTunesLibPlayListViewModel iTunesLibPlaylist = sender as iTunesLibPlayListViewModel;
            iTunesLibPlayListViewModel MasterList = null;
            var ml = ITunesLibPlaylistTracks.Where(p => p.Master == true);
            if (ml != null && ml.Count() > 0)
            {
                MasterList = ml.First();
            }
            // The else branch also runs for a change to any property other than IsSelected.
            if (e.PropertyName == "IsSelected" && iTunesLibPlaylist.IsSelected)
            {
                var items = ITunesLibPlaylistTracks.Where(p => p.Master == false);
                if (iTunesLibPlaylist.Master)
                {
                    if (items != null && items.Count() > 0)
                    {
                        foreach (iTunesLibPlayListViewModel lib in items)
                        {
                            lib.IsSelected = false;
                        }
                    }
                }
                else
                {
                    if (items != null)
                    {
                        MasterList.IsSelected = false;
                    }
                }
            }
            else
            {
                // Where is lazy, so Count evaluates the selection as it is after the changes
                // above.
                var isLibs = ITunesLibPlaylistTracks.Where(p => p.IsSelected == true);
                if (isLibs == null || isLibs.Count() == 0)
                {
                    MasterList.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// 播放列表状态发生变化
        /// </summary>
        private void playlistVm_PropertyChanged(object sender,System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Same selection rule as ituneslibplaylist_PropertyChanged, applied to the device list
            // through IsMaster.
            WizardPlayListViewModel playlistvm = sender as WizardPlayListViewModel;
            WizardPlayListViewModel MasterList= null ;
            var ml = PlaylistTracks.Where(p => p.IsMaster == true);
            if (ml != null && ml.Count() > 0)
            {
                MasterList = ml.First();
            }
            if (e.PropertyName == "IsSelected" && playlistvm.IsSelected)
            {
                var items = PlaylistTracks.Where(p => p.IsMaster == false);
                if (playlistvm.IsMaster)
                {
                    if (items != null && items.Count() > 0)
                    {
                        foreach (WizardPlayListViewModel wiz in items)
                        {
                            wiz.IsSelected = false;
                        }
                    }
                }
                else
                {
                    if (items != null)
                    {
                        MasterList.IsSelected = false;
                    }
                }
            }
            else
            {
                // For example, with the master off and one playlist checked, unchecking it leaves
                // none selected, so the master is checked again.
                var isplaylists = PlaylistTracks.Where(p => p.IsSelected == true);
                if (isplaylists == null || isplaylists.Count() == 0)
                {
                    MasterList.IsSelected = true;
                }
            }

        }

        /// <summary>
        /// 检查所选择的播放列表个数
        /// </summary>
        public void CheckSelectPlaylist()
        {
            // Counts the master too, so Next stays enabled while only "All" is checked; does
            // nothing if the list was never created.
            if (PlaylistTracks != null)
            {
                IEnumerable<WizardPlayListViewModel> selectPlaylists = PlaylistTracks.Where(p => p.IsSelected == true);
                if (selectPlaylists != null)
                {
                    if (selectPlaylists.Count() > 0)
                    {
                        _finishvm.IsNextEnabled = true;
                    }
                    else
                    {
                        _finishvm.IsNextEnabled = false;
                    }
                }
                else
                {
                    _finishvm.IsNextEnabled = false;
                }
            }
        }


        /// <summary>
        /// 检查所选择的播放列表个数
        /// </summary>
        public void CheckSelectiTunesPlayList()
        {
            // Same check as CheckSelectPlaylist, for the iTunes list created in the constructor.
            if (ITunesLibPlaylistTracks != null)
            {
                IEnumerable<iTunesLibPlayListViewModel> selectiTunesPlaylists = ITunesLibPlaylistTracks.Where(p => p.IsSelected == true);
                if (selectiTunesPlaylists != null)
                {
                    if (selectiTunesPlaylists.Count() > 0)
                    {
                        _finishvm.IsNextEnabled = true;
                    }
                    else
                    {
                        _finishvm.IsNextEnabled = false;
                    }
                }
                else
                {
                    _finishvm.IsNextEnabled = false;
                }
            }
        }

        /// <summary>
        /// 获取播放列表中的媒体数目
        /// </summary>
        int GetPlayListCount(Int64 playlistid)
        {
            // Returns 0 when the repository gives null or an empty list.
            int count = 0;
            List<TrackEntity> playlistTrack = _trackRepository.GetPlayListMediaData(playlistid);
            if (playlistTrack != null && playlistTrack.Count > 0)
            {
                count = playlistTrack.Count;
            }
            return count;
        }

        /// <summary>
        /// Appends to the caller's list without clearing it. For the master, the tracks of every
        /// non-master row are added whatever their own selection; a track found in two playlists is
        /// added twice.
        /// </summary>
        public  void GetPlayListTrackList(WizardPlayListViewModel playlistvm, List<CalrivioPodLib.Parsers.iTunesDB.Track> PlayListTrack)
        {
            if (playlistvm != null)
            {
                if (playlistvm.IsMaster)
                {
                    //获取所有播放列表Track
                    var plist = PlaylistTracks.Where(p => p.IsMaster == false);
                    if (plist != null && plist.Count() > 0)
                    {
                        foreach (WizardPlayListViewModel iplaylist in plist)
                        {
                            List<TrackEntity> trackdatalist = _trackRepository.GetPlayListMediaData(iplaylist.Id);
                            if (trackdatalist != null && trackdatalist.Count > 0)
                            {
                                foreach (TrackEntity trackentity in trackdatalist)
                                {
                                    PlayListTrack.Add(trackentity.Track);
                                }
                            }
                        }
                    }
                }
                else
                {
                    List<TrackEntity> trackdatalist = _trackRepository.GetPlayListMediaData(playlistvm.Id);
                    if (trackdatalist != null && trackdatalist.Count > 0)
                    {
                        foreach (TrackEntity trackentity in trackdatalist)
                        {
                            PlayListTrack.Add(trackentity.Track);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as the overload above, but also appends each contributing row's Playlists object,
        /// one per playlist, even when that playlist has no tracks.
        /// </summary>
        public void GetPlayListTrackList(WizardPlayListViewModel playlistvm, List<CalrivioPodLib.Parsers.iTunesDB.Track> PlayListTrack,List<CalrivioPodLib.Parsers.iTunesDB.Playlist> PlayList)
        {
            if (playlistvm != null)
            {
                if (playlistvm.IsMaster)
                {
                    var plist = PlaylistTracks.Where(p => p.IsMaster == false);
                    if (plist != null && plist.Count() > 0)
                    {
                        foreach (WizardPlayListViewModel iplaylist in plist)
                        {
                            List<TrackEntity> trackdatalist = _trackRepository.GetPlayListMediaData(iplaylist.Id);
                            if (trackdatalist != null && trackdatalist.Count > 0)
                            {
                                foreach (TrackEntity trackentity in trackdatalist)
                                {
                                    PlayListTrack.Add(trackentity.Track);
                                }
                            }
                            PlayList.Add(iplaylist.Playlists);   
                        }
                    }
                }
                else
                {
                    List<TrackEntity> trackdatalist = _trackRepository.GetPlayListMediaData(playlistvm.Id);
                    if (trackdatalist != null && trackdatalist.Count > 0)
                    {
                        foreach (TrackEntity trackentity in trackdatalist)
                        {
                            PlayListTrack.Add(trackentity.Track);
                        }
                    }
                    PlayList.Add(playlistvm.Playlists);
                }
            }
        }

        /// <summary>
        /// Rebuilds the list for the current mode from data already loaded; device mode does not
        /// query the repository again.
        /// </summary>
        public void ReLoadPlayListItem()
        {
            if(IsiTunesLib)
            {
                GetiTunesPlayListInfo();
            }
            else
            {
                CreatePlayList();
            }
        }

        /// <summary>
        /// 获取itunes的播放列表的Track信息
        /// </summary>
        public List<Track> GetiTunesPlayListTrack()
        {
            // Returns an empty list, never null, when nothing is chosen or nothing matches.
            List<Track> newtracklist = new List<Track>();
            Library iTunesLibInfo = CommoniTunes.getInstence(false).Library;

            IEnumerable<iTunesLibPlayListViewModel> chosenPlaylists = null;
            // A selected master stands for all non-master entries, whatever their own IsSelected
            // state.
            IEnumerable<iTunesLibPlayListViewModel> mlist = ITunesLibPlaylistTracks.Where(i => i.Master && i.IsSelected);
            if (mlist != null && mlist.Count() > 0)
            {
                chosenPlaylists = ITunesLibPlaylistTracks.Where(i => i.Master == false);
            }
            else
            {
                chosenPlaylists = ITunesLibPlaylistTracks.Where(i => i.IsSelected);
            }
            if (chosenPlaylists != null && chosenPlaylists.Count() > 0)
            {
                foreach (var item in chosenPlaylists)
                {
                    // Entries are matched back to the library by persistent id; the first match is
                    // used and entries with no match are skipped.
                    IEnumerable<Playlist> matchingPlaylists = iTunesLibInfo.Playlists.Where(p => p.Playlistpersistentid == item.Playlistpersistentid);
                    if (matchingPlaylists != null && matchingPlaylists.Count() > 0)
                    {
                        Playlist list = matchingPlaylists.First();
                        List<Track> tracklist = FilteriTunesLib(list, iTunesLibInfo.Tracks);
                        if (tracklist != null)
                        {
                            // Tracks are not deduplicated across playlists, so a track in two
                            // chosen playlists appears twice.
                            newtracklist.AddRange(tracklist);
                        }
                    }
                }
            }
            return newtracklist;
        }

        /// <summary>
        /// 获取所选的iTunes播放列表
        /// </summary>
        public List<Playlist> GetPlayList()
        {
            // The master row is never returned: a selected master expands to every non-master
            // entry, otherwise only selected rows are taken.
            List<Playlist> playlistlist = new List<Playlist>(); 
            IEnumerable<iTunesLibPlayListViewModel> chosenPlaylists = null;
            IEnumerable<iTunesLibPlayListViewModel> mlist = ITunesLibPlaylistTracks.Where(i => i.Master && i.IsSelected);
            if (mlist != null && mlist.Count() > 0)
            {
                chosenPlaylists = ITunesLibPlaylistTracks.Where(i => i.Master == false);
            }
            else
            {
                chosenPlaylists = ITunesLibPlaylistTracks.Where(i => i.IsSelected);
            }
            if (chosenPlaylists != null && chosenPlaylists.Count() > 0)
            {
                foreach (var item in chosenPlaylists)
                {
                    playlistlist.Add(item._playList);
                }
            }
            return playlistlist;
        }
        /// <summary>
        /// 过滤出iTunes Library中的Track信息
        /// </summary>
        private List<Track> FilteriTunesLib(Playlist playlist, List<Track> TrackList)
        {
            // Returns null when the library has no tracks or the playlist has null Items, which
            // GetiTunesPlayListTrack skips.
            List<Track> tracklist = null;
            if (TrackList != null && TrackList.Count > 0 && playlist.Items != null)
            {
                List<int> plyitems = playlist.Items;
                // Keeps library tracks whose Trackid appears in Items and whose Kind is not empty;
                // results follow the order of TrackList, not of the playlist. Distinct collapses
                // the repeats a duplicated item id would produce, so Items [5, 5, 9] yields tracks
                // 5 and 9 once each.
                tracklist = (from t in TrackList from p in plyitems where t.Trackid == p && !String.IsNullOrEmpty(t.Kind) select t).Distinct().ToList<Track>();
            }

            return tracklist;
        }
        #endregion //Public Methods
    }

}

#endregion
