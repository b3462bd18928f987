/*
 * Builds the wizard's iTunes media picker. It makes a left menu of library playlists with file
 * counts, plus artist and album (or app) filter lists that narrow what gets transferred.
 * Construction reads the library, builds the menu and finally marks the all-media row; that row's
 * change handler loads the tracks into ListEntity and rebuilds the filter lists. The menu and
 * filter handlers share ListEntity, AristList, PlayListTrack and the isAllProperty flag, and
 * toggling rows inside a handler re-enters these same handlers. GetPlaylistTrackInfo leaves its
 * result in PlayListTrack, and GetSelectTrackList and GetAppInfoList turn the current selections
 * into track lists, while several handlers switch the shared FinishViewModel's IsNextEnabled.
 */
using iTunesAnalyze.Entity;
using iTunesAnalyze.LibraryAnalyze;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using TransferUI.Utilities;
using System.Collections.Generic;
using System.Linq;
using ToolsHelper.RegisterInfo;

namespace TransferUI.ViewModel.WizardViewModel
{
    public class TransiTunesMediaViewModel : ViewModelBase
    {
        private bool _isAlbumEnabled = true;
        /// <summary>
        /// Header over the artist column; it switches to the apps title when an Applications row is
        /// chosen and back to the artists title for any other row.
        /// </summary>
        private string _aristlistTitle = LanguageResManager.GetResourceValue("wizard_mediaType_artists");
        private string _checkContent = "";
        /// <summary>
        /// Wizard finish-step model handed in by the caller; this class only writes its
        /// IsNextEnabled.
        /// </summary>
        private FinishViewModel _finishvm;
        /// <summary>
        /// While true, leftmenuvm_PropertyChanged ignores changes on the media checkbox rows;
        /// leftmenuvm_AllPropertyChanged raises it only while it gathers the all-media tracks.
        /// </summary>
        private bool isAllProperty;
        /// <summary>
        /// Kind of the last radio row chosen in the left menu, -1 for the all-media row; it is
        /// written only in leftmenuvm_AllPropertyChanged.
        /// </summary>
        public int SelectDistinguishedkind;
        /// <summary>
        /// False while an Applications row is chosen, because that view fills only the app list and
        /// leaves the album list empty.
        /// </summary>
        public bool IsAlbumEnabled
        {
            get { return _isAlbumEnabled; }
            set
            {
                _isAlbumEnabled = value;
                OnPropertyChanged("IsAlbumEnabled");
            }
        }
        public string AristlistTitle
        {
            get { return _aristlistTitle; }
            set
            {
                _aristlistTitle = value;
                OnPropertyChanged("AristlistTitle");
            }
        }
        /// <summary>
        /// Text of the extra checkbox, set from resources by SetCheckContent and again when the
        /// all-media row is chosen.
        /// </summary>
        public string CheckContent
        {
            get { return _checkContent; }
            set
            {
                _checkContent = value;
                OnPropertyChanged("CheckContent");
            }
        }

        /// <summary>
        /// Starts as Visibility.Visible, the enum's default value, until SetCheckContent or a menu
        /// choice changes it.
        /// </summary>
        private Visibility _checkVisibility;
        public Visibility CheckVisibility
        {
            get { return _checkVisibility; }
            set
            {
                _checkVisibility = value;
                OnPropertyChanged("CheckVisibility");
            }
        }

        private bool _isCheck;
        /// <summary>
        /// Cleared whenever a single radio row is chosen, or when the all-media row is chosen on a
        /// PC-folder wizard.
        /// </summary>
        public bool IsCheck
        {
            get { return _isCheck; }
            set
            {
                _isCheck = value;
                OnPropertyChanged("IsCheck");
            }
        }
        /// <summary>
        /// Index 0 is the all-media radio row. It is followed by indented checkbox rows for the
        /// media playlists, then radio rows for apps, ringtones and audiobooks.
        /// </summary>
        private ObservableCollection<MediaTypeDetailListViewModel> _leftMenuCollection;
        public ObservableCollection<MediaTypeDetailListViewModel> LeftMenuCollection
        {
            get { return _leftMenuCollection; }
            set
            {
                _leftMenuCollection = value;
                OnPropertyChanged("LeftMenuCollection");
            }
        }
        /// <summary>
        /// Output slot of FilteriTunesLib, which replaces it with a new list on each run; callers
        /// read it straight after GetPlaylistTrackInfo to collect one playlist's tracks.
        /// </summary>
        private List<Track> PlayListTrack = new List<Track>();
        /// <summary>
        /// Tracks of the current left-menu choice; the source for the artist, album and app lists
        /// and for the final selection.
        /// </summary>
        private List<Track> ListEntity = new List<Track>();
        /// <summary>
        /// Subset of ListEntity for the selected artists; it feeds the album list and is what
        /// GetSelectTrackList uses while the "all albums" row is selected.
        /// </summary>
        private List<Track> AristList = new List<Track>();
        /// <summary>
        /// Artist filter rows, with row 0 as the "all" row; they are reused as app rows when an
        /// Applications menu row is chosen.
        /// </summary>
        private ObservableCollection<FilterListDataViewModel> _aristTracks;
        public ObservableCollection<FilterListDataViewModel> AristTracks
        {
            get { return _aristTracks; }
            set
            {
                _aristTracks = value;
                OnPropertyChanged("AristTracks");
            }
        }
        /// <summary>
        /// Album filter rows, with row 0 as the "all" row.
        /// </summary>
        private ObservableCollection<FilterListDataViewModel> _albumTracks;
        public ObservableCollection<FilterListDataViewModel> AlbumTracks
        {
            get { return _albumTracks; }
            set
            {
                _albumTracks = value;
                OnPropertyChanged("AlbumTracks");
            }

        }
        /// <summary>
        /// The collections must exist before CreateiTunesLibLeftMenu, because CreateMenuList clears
        /// and fills LeftMenuCollection. On a new instance the backing fields start null, so each
        /// null check passes.
        /// </summary>
        public TransiTunesMediaViewModel(FinishViewModel finishvm)
        {
            _finishvm = finishvm;
            if (LeftMenuCollection == null)
            {
                LeftMenuCollection = new ObservableCollection<MediaTypeDetailListViewModel>();
            }
            if (AristTracks == null)
            {
                AristTracks = new ObservableCollection<FilterListDataViewModel>();
            }
            if (AlbumTracks == null)
            {
                AlbumTracks = new ObservableCollection<FilterListDataViewModel>();
            }
            CreateiTunesLibLeftMenu();
            SetCheckContent();
        }
        /// <summary>
        /// Gathers the library's system playlists of the listed kinds and keeps the kinds below 5
        /// as they are. It then appends the higher kinds in the fixed OrdersKey order: podcasts,
        /// iTunes U, a relabelled audiobook copy, ringtones and applications. A higher-kind
        /// playlist is added only when it has items. If no library is loaded it returns without
        /// touching the menu.
        /// </summary>
        public void CreateiTunesLibLeftMenu()
        {

            var lib = CommoniTunes.getInstence(true).Library;
            if (lib == null)
            {
                return ;
            }
            var tempPlaylistsAll = lib.Playlists;
            var tempPlaylists = tempPlaylistsAll.FindAll(p => p.Distinguishedkind == 4 || p.Distinguishedkind == 2
                   || p.Distinguishedkind == 3 || p.Distinguishedkind == (int)iTunesType.AudioBooks || p.Distinguishedkind == (int)iTunesType.Ring || p.Distinguishedkind == (int)iTunesType.PodcastiTunes || p.Distinguishedkind == (int)iTunesType.iTunesU || p.Distinguishedkind == (int)iTunesType.Applications);

            
            //tempPlaylists中选出Distinguishedkind小于5的節點
            var subParentPlaylists = tempPlaylists.FindAll(p => p.Distinguishedkind < 5);
            //与上面subParentPlaylists对比，得到不同
            Playlist NextMenu = null;
            // Except removes the kind-below-5 playlists, leaving only the higher kinds, sorted by
            // kind.
            var subPlaylists = tempPlaylists.Except(subParentPlaylists).OrderBy(p=>p.Distinguishedkind).ToList();
            var OrdersKey = new iTunesType[] { iTunesType.PodcastiTunes, iTunesType.iTunesU, iTunesType.AudioBooks, iTunesType.Ring, iTunesType.Applications, };
            var IsIncludeApp = false;
            var CurrentSoftware = SoftwareInfo.getInstence();
            // On the two iPod editions IsIncludeApp is true, and then none of the branches below
            // adds the Applications playlist; on other editions it becomes a menu row.
            if (CurrentSoftware.ProgramBaseInfo.AppName == AppNameEnum.APPNameIpod || CurrentSoftware.ProgramBaseInfo.AppName == AppNameEnum.APPNameIpod_mini)
            {
                IsIncludeApp = true;
            }
            if (subPlaylists != null && subPlaylists.Count() > 0)
            {
                for (var i = 0; i < OrdersKey.Length; i++)
                {
                    // Find returns the first playlist of the kind, so only one playlist per
                    // OrdersKey entry can reach the menu.
                    NextMenu = subPlaylists.Find(p => p.Distinguishedkind == (int)OrdersKey[i]);

                    if (NextMenu != null && NextMenu.Items.Count > 0)
                    {
                        if (OrdersKey[i] == iTunesType.Applications && !IsIncludeApp)
                        {
                            subParentPlaylists.Add(NextMenu);
                        }
                        else if (OrdersKey[i] == iTunesType.AudioBooks && NextMenu != null)
                        {
                            // The audiobook entry is a new Playlist with kind 8 that shares the
                            // source's Items list and persistent id. Kind 8 makes the counter and
                            // FilteriTunesLib keep only AudioBook media, while the shared
                            // persistent id still finds the source playlist in the library.
                            var audiobookNode = new Playlist();
                            audiobookNode.Name = LanguageResManager.GetResourceValue("iTunesLibrary_Menu_Audiobook");
                            audiobookNode.Distinguishedkind = 8;
                            audiobookNode.Hohmpodcast = NextMenu.Hohmpodcast;
                            audiobookNode.Items = NextMenu.Items;
                            audiobookNode.Master = NextMenu.Master;
                            audiobookNode.Music = NextMenu.Music;
                            audiobookNode.Playlistid = NextMenu.Playlistid;
                            audiobookNode.Playlistpersistentid = NextMenu.Playlistpersistentid;
                            subParentPlaylists.Add(audiobookNode);
                        }
                        else if (OrdersKey[i] != iTunesType.Applications)
                        {
                            subParentPlaylists.Add(NextMenu);
                        }
                    }
                }
                // CreateMenuList empties the list it is given when it is done; subParentPlaylists
                // is a new list returned by FindAll, so the library's own Playlists list keeps its
                // contents.
                CreateMenuList(subParentPlaylists, lib);
            }
        }
        /// <summary>
        /// Only Other_Device and PC_Folder are handled; for any other wizard type the checkbox
        /// keeps its current text and visibility.
        /// </summary>
        private void SetCheckContent()
        {
            WinzardType currentWinzardType = WinzardStepManager.getInstence().WinzardType;
            if (currentWinzardType == WinzardType.Other_Device)
            {
                CheckContent = LanguageResManager.GetResourceValue("iWizard_TransiTunes_MediaType_CheckContent");
                CheckVisibility = Visibility.Visible;
            }
            else if (currentWinzardType == WinzardType.PC_Folder)
            {
                CheckVisibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Builds the left menu from the collected playlists and drops any playlist whose filtered
        /// track count is 0. Media playlists become indented checkbox child rows and an all-media
        /// radio row goes in front. Applications, AudioBooks and Ring playlists become radio rows
        /// at the end. The last step sets IsAllSelect on row 0, so everything is selected by
        /// default.
        /// </summary>
        private void CreateMenuList(List<Playlist> tempSystemPlayList, iTunesAnalyze.LibraryAnalyze.Library lib)
        {
            var currentType = WinzardStepManager.getInstence().WinzardType;
            if (tempSystemPlayList != null && tempSystemPlayList.Count > 0)
            {
                // Starts from an empty menu, so a reload does not duplicate rows.
                LeftMenuCollection.Clear();
                //先创建不包含软件、有声读物、铃声的节点信息
                List<Playlist> allMedia = tempSystemPlayList.FindAll(t => t.Distinguishedkind != (int)iTunesType.Applications && t.Distinguishedkind != (int)iTunesType.AudioBooks && t.Distinguishedkind != (int)iTunesType.Ring);

                if (allMedia != null && allMedia.Count > 0)
                {
                    // totalCount adds up the per-row counts, so a track in two playlists is
                    // counted twice. For example, rows of 10 and 3 files give an all-media title
                    // formatted with 13.
                    int totalCount = 0;
                    foreach (var currentPlaylist in allMedia)
                    {
                        // The count uses the same track rules as FilteriTunesLib, so each title
                        // matches what selecting the row would load.
                        var fileCount = iTunesMenuFileCount(lib, currentPlaylist);
                        if (fileCount != 0)
                        {
                            totalCount = totalCount + fileCount;
                            MediaTypeDetailListViewModel leftmenuvm = new MediaTypeDetailListViewModel();
                            leftmenuvm.Identify = currentPlaylist.Playlistpersistentid;
                            leftmenuvm.Distinguishedkind = currentPlaylist.Distinguishedkind;
                            leftmenuvm.MenuResKey = LeftTreeNodesEnum.Category_iTunesLib;
                            try
                            {
                                leftmenuvm.MenuTitle = currentPlaylist.Name + " (" + fileCount.ToString() + ")";
                            }
                            catch (Exception ex)
                            {
                            }
                            leftmenuvm.IsChlid = true;
                            leftmenuvm.CheckBoxMargin = new Thickness(15, 0, 0, 0);
                            leftmenuvm.IsCheckBtnVisibility = Visibility.Visible;
                            leftmenuvm.IsradioBtnVisibility = Visibility.Collapsed;
                            // Checkbox rows report to leftmenuvm_PropertyChanged; the radio rows
                            // below report to leftmenuvm_AllPropertyChanged.
                            leftmenuvm.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(leftmenuvm_PropertyChanged);
                            LeftMenuCollection.Add(leftmenuvm);
                        }
                    }
                    MediaTypeDetailListViewModel leftmenuvmAll = new MediaTypeDetailListViewModel();
                    // Empty Identify and kind -1 mark the all-media row; the handlers and
                    // GetSelectTrackList test for -1 and leave it out of the media-row queries.
                    leftmenuvmAll.Identify = "";
                    leftmenuvmAll.MenuResKey = LeftTreeNodesEnum.Category_iTunesAllLib;
                    leftmenuvmAll.Distinguishedkind = -1;

                    string strPro = LanguageResManager.GetResourceValue("iWizard_MediaType_ListViewItem_AllMedia");
                    leftmenuvmAll.MenuTitle = string.Format(strPro, totalCount.ToString());
                    leftmenuvmAll.CheckBoxMargin = new Thickness(0, 0, 0, 0); ;
                    leftmenuvmAll.IsCheckBtnVisibility = Visibility.Collapsed;
                    leftmenuvmAll.IsradioBtnVisibility = Visibility.Visible;
                    leftmenuvmAll.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(leftmenuvm_AllPropertyChanged);
                    // Inserted at index 0 only after the loop, so its title can carry the final
                    // total.
                    LeftMenuCollection.Insert(0, leftmenuvmAll);
                    //创建包含软件、有声读物、铃声的节点信息
                    List<Playlist> appRingBookPlaylists = tempSystemPlayList.FindAll(t => t.Distinguishedkind == (int)iTunesType.Applications || t.Distinguishedkind == (int)iTunesType.AudioBooks || t.Distinguishedkind == (int)iTunesType.Ring);
                    if (appRingBookPlaylists != null && appRingBookPlaylists.Count > 0)
                    {
                        
                        foreach (var currentPlaylist in appRingBookPlaylists)
                        {
                            var fileCount = iTunesMenuFileCount(lib, currentPlaylist);
                            if (fileCount != 0)
                            {
                                // Both branches make the same call, so each app, ringtone or
                                // audiobook playlist with files gets one radio row whatever the
                                // wizard type.
                                if (currentPlaylist.Distinguishedkind == (int)iTunesType.AudioBooks && currentType != WinzardType.Other_Device)  
                                {
                                    CreateAppRingBooks(currentPlaylist, fileCount);
                                }
                                else
                                {
                                    CreateAppRingBooks(currentPlaylist, fileCount);
                                }
                            }
                        }
                    }
                    // Setting IsAllSelect on the all-media row runs leftmenuvm_AllPropertyChanged.
                    // That handler loads every media playlist's tracks, fills the artist and album
                    // lists and enables Next.
                    LeftMenuCollection[0].IsAllSelect = true;
                }
                tempSystemPlayList.Clear();
            }
        }
       
        /// <summary>
        /// Adds one unindented radio row for an app, ringtone or audiobook playlist, titled "name
        /// (count)". Like the all-media row it reports to leftmenuvm_AllPropertyChanged, so
        /// choosing it replaces the whole selection instead of adding to it.
        /// </summary>
        private void CreateAppRingBooks(Playlist item, int MediaFileCount)
        {
            MediaTypeDetailListViewModel leftmenuAppRingBooksvm = new MediaTypeDetailListViewModel();
            leftmenuAppRingBooksvm.Identify = item.Playlistpersistentid;
            leftmenuAppRingBooksvm.MenuResKey = LeftTreeNodesEnum.Category_iTunesLib;
            leftmenuAppRingBooksvm.Distinguishedkind = item.Distinguishedkind;
            leftmenuAppRingBooksvm.MenuTitle = item.Name + " (" + MediaFileCount.ToString() + ")";
            leftmenuAppRingBooksvm.CheckBoxMargin = new Thickness(0, 0, 0, 0); ;
            leftmenuAppRingBooksvm.IsCheckBtnVisibility = Visibility.Collapsed;
            leftmenuAppRingBooksvm.IsradioBtnVisibility = Visibility.Visible;
            leftmenuAppRingBooksvm.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(leftmenuvm_AllPropertyChanged);
            LeftMenuCollection.Add(leftmenuAppRingBooksvm);
           
        }

        /// <summary>
        /// Handles a radio row being chosen: the all-media row or an app, ringtone or audiobook
        /// row. It acts only when IsAllSelect turns true while the row's IsCheck is false; it then
        /// enables Next, empties ListEntity and records the row's kind. For the all-media row it
        /// enables the child checkboxes and loads every media row's tracks, whether checked or not.
        /// For any other row it disables and unchecks the children and loads just that playlist.
        /// </summary>
        private void leftmenuvm_AllPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var winzardType = WinzardStepManager.getInstence().WinzardType;
            var mediavm = sender as MediaTypeDetailListViewModel;
            if (e.PropertyName == "IsAllSelect" && mediavm.IsAllSelect && mediavm.IsCheck == false)
            {
                _finishvm.IsNextEnabled = true;
                ListEntity.Clear();
                SelectDistinguishedkind = mediavm.Distinguishedkind;
                // tempmediamAll is a lazy query that runs again at each use and covers only the
                // media checkbox rows.
                var tempmediamAll = LeftMenuCollection.Where(t => t.Distinguishedkind != (int)iTunesType.Applications && t.Distinguishedkind != (int)iTunesType.AudioBooks && t.Distinguishedkind != (int)iTunesType.Ring && t.Distinguishedkind != -1);
                 
                if (mediavm.Distinguishedkind == -1)
                {
                    // On a PC-folder wizard the extra checkbox is hidden and cleared; otherwise it
                    // is shown with the all-media wording.
                    if (winzardType == WinzardType.PC_Folder)
                    {
                        CheckVisibility = Visibility.Collapsed;
                        IsCheck = false;
                    }
                    else
                    {
                        CheckVisibility = Visibility.Visible;
                        CheckContent = LanguageResManager.GetResourceValue("iWizard_MediaType_CheckBox_Content");
                    }
                    var tempchlidList = LeftMenuCollection.Where(l => l.IsChlid == true);
                    if (tempchlidList != null && tempchlidList.Count() > 0)
                    {
                        foreach (var childRow in tempchlidList)
                        {
                            childRow.IsCheckBoxEnabled = true;
                        }
                    }

                    // The flag is up while the tracks are collected and comes down before the
                    // filter lists are rebuilt.
                    isAllProperty = true;
                    IsAlbumEnabled = true;
                    AristlistTitle = LanguageResManager.GetResourceValue("wizard_mediaType_artists");
                    if (tempmediamAll != null && tempmediamAll.Count() > 0)
                    {
                        foreach (var medialeftMenu in tempmediamAll)
                        {
                            // PlayListTrack holds this row's tracks only once GetPlaylistTrackInfo
                            // has returned, so the AddRange must come after the call.
                            GetPlaylistTrackInfo(medialeftMenu);
                            ListEntity.AddRange(PlayListTrack);
                        }
                        isAllProperty = false;
                        CreateArist();
                        CreateAlbum(ListEntity);
                    }
                }
                else
                {
                    var tempchlidList = LeftMenuCollection.Where(l => l.IsChlid == true);
                    if (tempchlidList != null && tempchlidList.Count() > 0)
                    {
                        foreach (var childRow in tempchlidList)
                        {
                            // A single radio choice excludes the media checkboxes, so they are
                            // disabled until the all-media row is chosen again.
                            childRow.IsCheckBoxEnabled = false;
                        }
                    }
                    CheckVisibility = Visibility.Collapsed;
                    IsCheck = false;
                    isAllProperty = false;
                    // isAllProperty is already false here. Unchecking each child fires
                    // leftmenuvm_PropertyChanged, which clears ListEntity and can turn Next off.
                    // The three statements after this loop therefore have to come after it.
                    if (tempmediamAll != null && tempmediamAll.Count() > 0)
                    {
                        foreach (var medialeftMenu in tempmediamAll)
                        {
                            medialeftMenu.IsCheck = false;
                        }
                    }
                    _finishvm.IsNextEnabled = true;
                    // Choosing a ringtone row, for example, leaves ListEntity holding only that
                    // playlist's filtered tracks.
                    GetPlaylistTrackInfo(mediavm);
                    ListEntity.AddRange(PlayListTrack);
                    // Apps replace the artist rows with app rows and empty the album list;
                    // IsAlbumEnabled and the title tell the view which layout to show.
                    if (mediavm.Distinguishedkind == (int)iTunesType.Applications)
                    {
                        IsAlbumEnabled = false;
                        AristlistTitle = LanguageResManager.GetResourceValue("wizard_mediaType_apps");
                        CreateAppNameList(ListEntity);
                    }
                    else
                    {
                        IsAlbumEnabled = true;
                        AristlistTitle = LanguageResManager.GetResourceValue("wizard_mediaType_artists");
                        CreateArist();
                        CreateAlbum(ListEntity);
                    }
                }

            }
        }
        /// <summary>
        /// Reacts to any property change on a media checkbox row while isAllProperty is false. It
        /// rebuilds ListEntity from the checked rows only, in menu order, and enables Next when at
        /// least one row is checked, disabling it otherwise. It then rebuilds the artist and album
        /// lists; when nothing is checked, only their "all" rows remain. For example, checking rows
        /// A and B gives A's tracks followed by B's.
        /// </summary>
        private void leftmenuvm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (isAllProperty == false)
            {
                var tempmediaList = LeftMenuCollection.Where(t => t.Distinguishedkind != (int)iTunesType.Applications && t.Distinguishedkind != (int)iTunesType.AudioBooks && t.Distinguishedkind != (int)iTunesType.Ring && t.Distinguishedkind != -1);
                if (tempmediaList != null && tempmediaList.Count() > 0)
                {
                    // ListEntity is rebuilt from scratch on every event, so unchecking a row
                    // removes its tracks.
                    ListEntity.Clear();
                    var currentMediaList = tempmediaList.Where(m => m.IsCheck == true);
                    if (currentMediaList != null && currentMediaList.Count() > 0)
                    {
                        foreach (var medialeftMenu in currentMediaList)
                        {
                            GetPlaylistTrackInfo(medialeftMenu);

                            ListEntity.AddRange(PlayListTrack);
                        }
                        
                        _finishvm.IsNextEnabled = true;

                    }
                    else
                    {
                        _finishvm.IsNextEnabled = false;
                    }
                    CreateArist();
                    CreateAlbum(ListEntity);
                   
                }

            }
        }
        /// <summary>
        /// Finds the library playlist whose persistent id equals the row's Identify and filters the
        /// library tracks by it into PlayListTrack. Only the first matching playlist is used.
        /// </summary>
        private void GetPlaylistTrackInfo(MediaTypeDetailListViewModel leftMenuDetailViewModel)
        {
            Library lib = CommoniTunes.getInstence(false).Library;
            var TrackList = lib.Tracks;
            string PlaylistPersistentId = leftMenuDetailViewModel.Identify;

            var tempPlayList = lib.Playlists.Where(p => p.Playlistpersistentid == PlaylistPersistentId);
            if (tempPlayList != null && tempPlayList.Count() > 0)
            {
                var tempItlPlayllist = tempPlayList.First();
                if (tempPlayList != null)
                {
                    // The audiobook copy is recognised by the kind 8 it was given, since its
                    // MenuTitle carries the file count after the name.
                    if (8 == leftMenuDetailViewModel.Distinguishedkind)
                    {
                        FilteriTunesLib(tempItlPlayllist, TrackList, true);
                    }
                    else
                    {
                        FilteriTunesLib(tempItlPlayllist, TrackList, false);
                    }
                }
            }
        }

        /// <summary>
        /// Counts the distinct library tracks in a playlist with the same three rules as
        /// FilteriTunesLib, but into a local list so the PlayListTrack field is left alone. Any
        /// exception gives 0, and CreateMenuList then drops the playlist.
        /// </summary>
        private int iTunesMenuFileCount(iTunesAnalyze.LibraryAnalyze.Library lib, Playlist playlist)
        {
            var fileCount = 0;
            try
            {
                var TrackList = lib.Tracks;
                var items = playlist.Items;
                List<iTunesAnalyze.Entity.Track> PlayListTrack = null;
                if (8 == playlist.Distinguishedkind)
                {
                    // Example of the pairing: Items [5, 5, 9] with library tracks ordered 9 then
                    // 5, both with a Kind, yields track 9 once and track 5 twice. Distinct leaves
                    // [9, 5], so the count is 2. Kind 8 keeps AudioBook tracks only.
                    PlayListTrack = TrackList.SelectMany(t => items, (t, p) => new { t, p }).Where(a => a.t.Trackid == a.p && !string.IsNullOrEmpty(a.t.Kind) && a.t.MediaType== iTunesAnalyze.Entity.ItlMediaType.AudioBook).Select(a => a.t).Distinct().ToList();
                }
                else if ((int)iTunesType.AudioBooks == playlist.Distinguishedkind)
                {
                    
                   // A playlist of the AudioBooks kind that was not relabelled counts only its
                   // tracks whose MediaType is not AudioBook.
                   PlayListTrack = TrackList.SelectMany(t => items, (t, p) => new { t, p }).Where(a => a.t.Trackid == a.p && !string.IsNullOrEmpty(a.t.Kind) && a.t.MediaType != iTunesAnalyze.Entity.ItlMediaType.AudioBook).Select(a => a.t).Distinct().ToList();

                }
                else
                {
                   PlayListTrack = TrackList.SelectMany(t => items, (t, p) => new { t, p }).Where(a => a.t.Trackid == a.p && !string.IsNullOrEmpty(a.t.Kind)).Select(a => a.t).Distinct().ToList();
                }

                if (PlayListTrack != null && PlayListTrack.Count > 0)
                {
                    fileCount = PlayListTrack.Count;
                }
                else
                {
                    fileCount = 0;
                }
            }
            catch (Exception ex)
            {
                fileCount = 0;
            }
            return fileCount;
        }
        /// <summary>
        /// Writes a playlist's matching tracks into PlayListTrack in library order, dropping
        /// duplicates and tracks without a Kind. IsAudiobook keeps only AudioBook media, a playlist
        /// of the AudioBooks kind keeps all other media, and any other playlist keeps every match.
        /// A null or empty TrackList leaves PlayListTrack as it was.
        /// </summary>
        private void FilteriTunesLib(Playlist playlist, List<iTunesAnalyze.Entity.Track> TrackList, bool IsAudiobook)
        {
            if (TrackList != null && TrackList.Count > 0)
            {
                var items = playlist.Items;
                // Clearing before reassignment also empties the list object the field held until
                // now.
                PlayListTrack.Clear();
                if (IsAudiobook) //有声读物
                {
                    PlayListTrack = TrackList.SelectMany(t => items, (t, p) => new { t, p }).Where(a => a.t.Trackid == a.p && !string.IsNullOrEmpty(a.t.Kind) && a.t.MediaType == iTunesAnalyze.Entity.ItlMediaType.AudioBook).Select(a => a.t).Distinct().ToList();
                    return;
                }
                if ((int)iTunesType.AudioBooks == playlist.Distinguishedkind)
                {
                    PlayListTrack = TrackList.SelectMany(t => items, (t, p) => new { t, p }).Where(a => a.t.Trackid == a.p && !string.IsNullOrEmpty(a.t.Kind) && a.t.MediaType != iTunesAnalyze.Entity.ItlMediaType.AudioBook).Select(a => a.t).Distinct().ToList();
                }
                else
                {
                    PlayListTrack = TrackList.SelectMany(t => items, (t, p) => new { t, p }).Where(a => a.t.Trackid == a.p && !string.IsNullOrEmpty(a.t.Kind)).Select(a => a.t).Distinct().ToList();
                }
            }
        }

        /// <summary>
        /// Rebuilds the artist list on the UI thread through the dispatcher. It starts with a
        /// selected "all" row titled with count 0, then adds one row per distinct artist in
        /// ListEntity. The "all" row is selected before its handler is attached, so no selection
        /// event fires and AristList stays the empty list made here. Exceptions are caught and
        /// ignored.
        /// </summary>
        private void CreateArist()
        {
            try
            {
                Application.Current.Dispatcher.Invoke((Action)(() => 
                {

                    AristTracks.Clear();
                    // The rebuilt list starts on "all", so tracks of artists picked before are
                    // dropped.
                    AristList = new List<Track>();
                    var allAristTitle = string.Format(LanguageResManager.GetResourceValue("Filter_AllArists_Title"), 0);
                    FilterListDataViewModel filterallVM = new FilterListDataViewModel() { IsSelected = false, IsAllSelect = true, DisplayText = allAristTitle, DisplayValue = allAristTitle };
                    filterallVM.IsSelected = true;
                    filterallVM.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnAristTrackViewModelPropertyChanged);
                    AristTracks.Add(filterallVM);
                    if (ListEntity != null && ListEntity.Count > 0)
                    {
                        foreach (var track in ListEntity)
                        {
                            CreateSingleArist(track);
                        }
                    }
                }));
            }
            catch (Exception ex)
            {

            }
        }
        private void CreateSingleArist(Track track)
        {
            // Placeholder shown for tracks with no artist; IsNoName turns it back into "" when
            // matching tracks.
            var unknownArist = "<" + LanguageResManager.GetResourceValue("Filter_unKnow_artist") + ">";
            var aristValue = string.IsNullOrEmpty(track.Artist) ? unknownArist : track.Artist;
            if (AristTracks != null)
            {
                // A row is added only when no existing row has the same DisplayValue, so each
                // artist appears once.
                FilterListDataViewModel TempFilterTrackvm = AristTracks.Count > 0 ? AristTracks.FirstOrDefault(g => g.DisplayValue == aristValue) : null;

                if (TempFilterTrackvm == null)
                {
                    // DisplayText keeps the raw, possibly empty, artist while DisplayValue holds
                    // the placeholder.
                    FilterListDataViewModel Filtervm = new FilterListDataViewModel() { IsSelected = false, DisplayText = track.Artist, DisplayValue = string.IsNullOrEmpty(track.Artist) ? unknownArist : track.Artist };
                    Filtervm.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnAristTrackViewModelPropertyChanged);
                    AristTracks.Add(Filtervm);
                    // The "all" row is retitled with the row count minus itself. For example,
                    // artists "A", "" and "A" give the rows all, A and the unknown row, and a
                    // title formatted with 2.
                    var allAristTitle = string.Format(LanguageResManager.GetResourceValue("Filter_AllArists_Title"), AristTracks.Count() != 0 ? AristTracks.Count - 1 : 0);
                    AristTracks.First().DisplayValue = allAristTitle;
                    AristTracks.First().DisplayText = allAristTitle;

                }
            }
        }
        /// <summary>
        /// Rebuilds the album list from the given tracks, either ListEntity or the artist subset,
        /// in the same way as the artist list but without the dispatcher. The "all" row is again
        /// selected before its handler is attached, so building the list fires no selection events.
        /// Exceptions are caught and ignored.
        /// </summary>
        private void CreateAlbum(List<Track> AristListEntity)
        {
            try
            {
                AlbumTracks.Clear();
                var allAlbumTitle = string.Format(LanguageResManager.GetResourceValue("Filter_AllAlbums_Title"), 0);
                FilterListDataViewModel filterallVM = new FilterListDataViewModel() { IsSelected = false, IsAllSelect = true, DisplayText = allAlbumTitle, DisplayValue = allAlbumTitle };
                filterallVM.IsSelected = true;
                filterallVM.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnAlbumsTrackViewModelPropertyChanged);
                AlbumTracks.Add(filterallVM);
                if (AristListEntity != null && AristListEntity.Count > 0)
                {
                    foreach (var t in AristListEntity)
                    {
                        CreateSingleAlbum(t);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Adds one row per distinct album, using the unknown-album placeholder for empty names,
        /// and retitles the "all" row with the row count minus one.
        /// </summary>
        private void CreateSingleAlbum(Track t)
        {
            var unknownAlbum = "<" + LanguageResManager.GetResourceValue("Filter_unKnow_album") + ">";
            var albumValue = string.IsNullOrEmpty(t.Album) ? unknownAlbum : t.Album;
            if (AlbumTracks != null)
            {
                FilterListDataViewModel TempAlbumvm = AlbumTracks.Count > 0 ? AlbumTracks.FirstOrDefault(g => g.DisplayValue == albumValue) : null;
                if (TempAlbumvm == null)
                {
                    FilterListDataViewModel Filtervm = new FilterListDataViewModel() { IsSelected = false, DisplayText = t.Album, DisplayValue = string.IsNullOrEmpty(t.Album) ? unknownAlbum : t.Album };
                    Filtervm.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnAlbumsTrackViewModelPropertyChanged);
                    AlbumTracks.Add(Filtervm);
                    var allAlbumTitle = string.Format(LanguageResManager.GetResourceValue("Filter_AllAlbums_Title"), AlbumTracks.Count() != 0 ? AlbumTracks.Count -1 :0);
                    AlbumTracks.First().DisplayText = allAlbumTitle;
                    AlbumTracks.First().DisplayValue = allAlbumTitle;

                }
            }
        }
        /// <summary>
        /// Fills AristTracks with one row per app track and empties AlbumTracks; the "all apps" row
        /// is added only when there is at least one track. Rows are not merged. DisplayText holds
        /// the Trackid as text, which GetAppInfoList matches against, and DisplayValue holds the
        /// app name. The "all" title is reformatted after each row and ends on the number of app
        /// rows.
        /// </summary>
        private void CreateAppNameList(List<Track> ListEntity)
        {
            AristTracks.Clear();
            AlbumTracks.Clear();
            if (ListEntity != null && ListEntity.Count > 0)
            {
                var allAppText = string.Format(LanguageResManager.GetResourceValue("Filter_AllApp_Title"), 0);
                FilterListDataViewModel filterallVM = new FilterListDataViewModel() { IsSelected = false, IsAllSelect = true, DisplayText = allAppText, DisplayValue = allAppText };
                filterallVM.IsSelected = true;
                filterallVM.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnAppViewModelPropertyChanged);
                AristTracks.Add(filterallVM);
                if (ListEntity != null && ListEntity.Count > 0)
                {
                    foreach (var track in ListEntity)
                    {
                        FilterListDataViewModel filterforaristvm = new FilterListDataViewModel() { IsSelected = false, DisplayText = track.Trackid.ToString(), DisplayValue = track.Name };
                        filterforaristvm.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnAppViewModelPropertyChanged);
                        AristTracks.Add(filterforaristvm);
                        var allAppTitle = string.Format(LanguageResManager.GetResourceValue("Filter_AllApp_Title"), AristTracks.Count() != 0 ? AristTracks.Count - 1 : 0);
                        AristTracks.First().DisplayValue = allAppTitle;
                        AristTracks.First().DisplayText = allAppTitle;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a filter row's DisplayValue back to a track field value. Any text that contains the
        /// unknown artist, genre or album resource text becomes "", which matches tracks with an
        /// empty field, and null also becomes "". All other text passes through unchanged, so the
        /// "all" row's title matches only a field equal to that title.
        /// </summary>
        private string IsNoName(object ValidateText)
        {
            if (ValidateText != null)
            {
                string DefaultGenereValue = LanguageResManager.GetResourceValue("Filter_unKnow_genre");
                string DefaultArist = LanguageResManager.GetResourceValue("Filter_unKnow_artist");
                string DefaultAlbum = LanguageResManager.GetResourceValue("Filter_unKnow_album");
                string orginalStr = ValidateText.ToString();
                if (orginalStr.Contains(DefaultArist) || orginalStr.Contains(DefaultGenereValue) || orginalStr.Contains(DefaultAlbum))
                {
                    return "";
                }
                else
                {
                    return orginalStr;
                }
            }
            return "";
        }

        /// <summary>
        /// Keeps the album selection consistent. Selecting "all" deselects every other row,
        /// selecting another row deselects "all", and deselecting the last other row reselects
        /// "all". Any selection enables Next. Each deselection inside these loops re-enters this
        /// handler.
        /// </summary>
        private void OnAlbumsTrackViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var filtervm = sender as FilterListDataViewModel;
            if (e.PropertyName == "IsSelected" && filtervm.IsSelected)
            {
                if (filtervm.IsAllSelect)
                {
                    var SelectAlbumItems = AlbumTracks.Where(a => a.IsAllSelect == false && a.IsSelected == true);
                    if (SelectAlbumItems != null && SelectAlbumItems.Count() > 0)
                    {
                        foreach (var selectobj in SelectAlbumItems)
                        {
                            selectobj.IsSelected = false;
                        }
                    }
                }
                else
                {
                    var SelectAllAlbum = AlbumTracks.Where(a => a.IsAllSelect == true);
                    if (SelectAllAlbum != null && SelectAllAlbum.Count() > 0)
                    {
                        SelectAllAlbum.First().IsSelected = false;
                    }
                }

                _finishvm.IsNextEnabled = true;
            }
            else if (e.PropertyName == "IsSelected" && filtervm.IsSelected == false)
            {
                // With no individual album left selected, the "all" row at index 0 is selected
                // again, so GetSelectTrackList always finds a selected row.
                var Filters = AlbumTracks.Where(a => a.IsAllSelect == false && a.IsSelected == true);
                if (Filters == null || Filters.Count() == 0)
                {
                    if (AlbumTracks != null && AlbumTracks.Count > 0)
                    {
                        AlbumTracks.First().IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same selection rules to artists, and on each change also recomputes
        /// AristList and rebuilds the album list, which resets the album choice to "all".
        /// Exceptions are caught and ignored.
        /// </summary>
        private void OnAristTrackViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                var filtervm = sender as FilterListDataViewModel;
                if (e.PropertyName == "IsSelected" && filtervm.IsSelected)
                {
                    if (filtervm.IsAllSelect)
                    {
                        var SelectAristItems = AristTracks.Where(a => a.IsAllSelect == false && a.IsSelected == true);
                        if (SelectAristItems != null && SelectAristItems.Count() > 0)
                        {
                            foreach (var selectobj in SelectAristItems)
                            {
                                selectobj.IsSelected = false;
                            }
                        }
                    }
                    else
                    {
                        var SelectAllArist = AristTracks.Where(a => a.IsAllSelect == true);
                        if (SelectAllArist != null && SelectAllArist.Count() > 0)
                        {
                            SelectAllArist.First().IsSelected = false;
                        }
                    }
                    if (filtervm.IsAllSelect == false)
                    {
                        // Selected rows pass through IsNoName. For example, "A" and the
                        // unknown-artist row become "A" and "", so AristList gets the tracks whose
                        // artist is "A" or empty, in ListEntity order.
                        AristList = (from t in ListEntity
                        from a in AristTracks
                                     where a.IsSelected == true && t.Artist == IsNoName(a.DisplayValue)
                                     select t).ToList();
                    }
                    else
                    {
                        // With "all artists" chosen, AristList refers to ListEntity itself.
                        AristList = ListEntity;
                    }
                    CreateAlbum(AristList);
                }
                else if (e.PropertyName == "IsSelected" && filtervm.IsSelected == false)
                {
                    var Filters = AristTracks.Where(a => a.IsAllSelect == false && a.IsSelected == true);
                    if (Filters == null || Filters.Count() == 0)
                    {
                        if (AristTracks != null && AristTracks.Count > 0)
                        {
                            AristTracks.First().IsSelected = true;
                        }
                    }
                    else
                    {
                        AristList = (from t in ListEntity
                                     from a in AristTracks
                                     where a.IsSelected == true && t.Artist == IsNoName(a.DisplayValue)
                                     select t).ToList();
                        // After a deselection the album list is rebuilt only when the remaining
                        // artists have tracks.
                        if (AristList != null && AristList.Count > 0)
                        {
                            CreateAlbum(AristList);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Applies the same selection rules to app rows and recomputes nothing, because
        /// GetAppInfoList reads the selection when it is called.
        /// </summary>
        private void OnAppViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var filtervm = sender as FilterListDataViewModel;
            if (e.PropertyName == "IsSelected" && filtervm.IsSelected)
            {
                if (filtervm.IsAllSelect)
                {
                    var SelectAristItems = AristTracks.Where(a => a.IsAllSelect == false && a.IsSelected == true);
                    if (SelectAristItems != null && SelectAristItems.Count() > 0)
                    {
                        foreach (var selectobj in SelectAristItems)
                        {
                            selectobj.IsSelected = false;
                        }
                    }
                }
                else
                {
                    var SelectAllArist = AristTracks.Where(a => a.IsAllSelect == true);
                    if (SelectAllArist != null && SelectAllArist.Count() > 0)
                    {
                        SelectAllArist.First().IsSelected = false;
                    }
                }
                _finishvm.IsNextEnabled = true;
            }
            else if (e.PropertyName == "IsSelected" && filtervm.IsSelected == false)
            {
                var Filters = AristTracks.Where(a => a.IsAllSelect == false && a.IsSelected == true);
                if (Filters == null || Filters.Count() == 0)
                {
                    if (AristTracks != null && AristTracks.Count > 0)
                    {
                        AristTracks.First().IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the album and artist selections into the tracks to transfer, falling back to the
        /// left-menu choice when the filters yield nothing. It returns null when the fallback is
        /// empty too. For example, right after a rebuild both "all" rows are selected and AristList
        /// is empty, so the album step yields nothing and the artist branch returns all of
        /// ListEntity.
        /// </summary>
        public List<Track> GetSelectTrackList()
        {
            var finallist = new List<Track>();
            var tempAristTrack = new List<Track>();
            var ListFilterAlbums = new List<Track>();
            var ListFilterAristEntity = new List<Track>();
            if (AlbumTracks != null && AlbumTracks.Count > 0)
            {
                // Uses the first selected album row; individual albums are matched against
                // ListEntity, not against AristList.
                if (AlbumTracks.Where(a => a.IsSelected == true).First().IsAllSelect == true)
                {
                    if (AristList != null)
                    {
                        ListFilterAristEntity.AddRange(AristList);
                    }
                }
                else
                {
                    var SelectedFilterListAlbumTrackDataViewModel = AlbumTracks.Where(a => a.IsSelected == true);
                    foreach (var album in SelectedFilterListAlbumTrackDataViewModel)
                    {
                        var ListFilterAlbumEntity = ListEntity.FindAll(t => t.Album == IsNoName(album.DisplayValue));
                        ListFilterAristEntity.AddRange(ListFilterAlbumEntity);
                    }
                }
            }
            // The album step gave tracks, so they are narrowed by the artist selection.
            if (ListFilterAristEntity != null && ListFilterAristEntity.Count > 0)
            {
                var SelectFilterListAristTrackDataViewModel = AristTracks.Where(a => a.IsSelected == true);
                if (SelectFilterListAristTrackDataViewModel != null && SelectFilterListAristTrackDataViewModel.Count() > 0)
                {
                    if (SelectFilterListAristTrackDataViewModel.First().IsAllSelect == true)
                    {
                        // With "all artists" chosen, every row is tried, including the "all" row,
                        // and a track is added once for each row whose value matches its artist.
                        foreach (FilterListDataViewModel arist in AristTracks)
                        {
                            var ListFilterArist = ListFilterAristEntity.FindAll(t => t.Artist == IsNoName(arist.DisplayValue));
                            ListFilterAlbums.AddRange(ListFilterArist);
                        }
                    }
                    else
                    {
                        foreach (FilterListDataViewModel arist in SelectFilterListAristTrackDataViewModel)
                        {
                            var ListFilterArist = ListFilterAristEntity.FindAll(t => t.Artist == IsNoName(arist.DisplayValue));
                            ListFilterAlbums.AddRange(ListFilterArist);
                        }
                    }

                    // If narrowing by artist leaves nothing, control falls through to the
                    // left-menu fallback instead of returning.
                    if (ListFilterAlbums.Count != 0)
                    {
                        foreach (Track track in ListFilterAlbums)
                        {
                            finallist.Add(track);
                        }
                        ListFilterAristEntity.Clear();
                        ListFilterAlbums.Clear();
                        return finallist;
                    }
                }
                else
                {

                    // With no artist row selected, the album result is returned as it is.
                    foreach (Track tr in ListFilterAristEntity)
                    {
                        finallist.Add(tr);
                    }
                    ListFilterAristEntity.Clear();
                    return finallist;

                }
            }
            else
            {
                // The album step gave nothing, so the artist selection is applied to ListEntity
                // directly; here the mapped artist text is trimmed before comparing.
                var SelectFilterListAristTrackDataViewModel = AristTracks.Where(a => a.IsSelected == true);
                if (SelectFilterListAristTrackDataViewModel != null && SelectFilterListAristTrackDataViewModel.Count() > 0)
                {
                    if (SelectFilterListAristTrackDataViewModel.First().IsAllSelect == true)
                    {

                        ListFilterAlbums.AddRange(ListEntity);

                    }
                    else
                    {
                        foreach (FilterListDataViewModel arist in SelectFilterListAristTrackDataViewModel)
                        {
                            tempAristTrack = new List<Track>();
                            foreach (Track track in ListEntity)
                            {
                                if (track.Artist == IsNoName(arist.DisplayValue).Trim())
                                {
                                    tempAristTrack.Add(track);
                                }
                            }
                            ListFilterAlbums.AddRange(tempAristTrack);
                        }
                    }
                }
                if (ListFilterAlbums.Count != 0)
                {
                    foreach (Track track in ListFilterAlbums)
                    {
                        finallist.Add(track);
                    }
                    ListFilterAlbums.Clear();
                    return finallist;
                }
            }
            // Fallback from the radio rows marked IsAllSelect. The all-media row takes only the
            // checked media rows, another non-Applications row reloads its own playlist, and an
            // Applications row adds nothing.
            var mediaviewmodel = LeftMenuCollection.Where(l => l.IsAllSelect == true);
            if (mediaviewmodel != null && mediaviewmodel.Count() > 0)
            {
                var first = mediaviewmodel.First();
                if (first.Distinguishedkind == -1)
                {
                    var tempmediamAll = LeftMenuCollection.Where(t => t.Distinguishedkind != (int)iTunesType.Applications && t.Distinguishedkind != (int)iTunesType.AudioBooks && t.Distinguishedkind != (int)iTunesType.Ring && t.Distinguishedkind != -1);
                    if (tempmediamAll != null && tempmediamAll.Count() > 0)
                    {
                        var currentMediaList = tempmediamAll.Where(m => m.IsCheck == true);
                        if (currentMediaList != null && currentMediaList.Count() > 0)
                        {
                            foreach (var medialeftMenu in currentMediaList)
                            {
                                GetPlaylistTrackInfo(medialeftMenu);
                                tempAristTrack.AddRange(PlayListTrack);
                            }
                        }
                    }
                }
                else if (first.Distinguishedkind != (int)iTunesType.Applications)
                {
                    foreach (var menuRow in mediaviewmodel)
                    {
                        GetPlaylistTrackInfo(menuRow);
                        tempAristTrack.AddRange(PlayListTrack);
                    }
                }

            }
            if (tempAristTrack.Count > 0)
            {
                foreach (Track tr in tempAristTrack)
                {
                    finallist.Add(tr);
                }
                tempAristTrack.Clear();
                return finallist;
            }
            // Reached only when the filters and the fallback all produced no tracks.
            return null;
        }
        /// <summary>
        ///  获取所有媒体文件数据
        /// </summary>
        /// <returns></returns>
        public List<Track> GetAllMediaTrackList()
        {
            // Concatenates the tracks of the checked media rows in menu order; the result can be
            // empty but is never null.
            var ListFilterAristEntity = new List<Track>();
            var tempmediamAll = LeftMenuCollection.Where(t => t.Distinguishedkind != (int)iTunesType.Applications && t.Distinguishedkind != (int)iTunesType.AudioBooks && t.Distinguishedkind != (int)iTunesType.Ring && t.Distinguishedkind != -1);
            if (tempmediamAll != null && tempmediamAll.Count() > 0)
            {
                var currentMediaList = tempmediamAll.Where(m => m.IsCheck == true);
                if (currentMediaList != null && currentMediaList.Count() > 0)
                {
                    foreach (var medialeftMenu in currentMediaList)
                    {
                        GetPlaylistTrackInfo(medialeftMenu);
                        ListFilterAristEntity.AddRange(PlayListTrack);
                    }
                }
            }
            return ListFilterAristEntity;
        }
        /// <summary>
        /// 获取所有多媒体文件
        /// </summary>
        /// <returns></returns>
        public List<Track> AllMediaTrackInfoList()
        {
            // Reads the library directly and ignores the menu selections. It returns null when no
            // library is loaded, and otherwise the tracks flagged as media files, not books, with
            // a known MediaType.
            List<Track> MediaTracks = null;
            Library lib = CommoniTunes.getInstence(false).Library;
            if (lib != null)
            {
                List<Track> TrackList = lib.Tracks;
                MediaTracks = TrackList.FindAll(t => t.IsMediaFile == true && t.IsBooks == false && t.MediaType != iTunesAnalyze.Entity.ItlMediaType.Unknown);
            }

            return MediaTracks;
        }
        /// <summary>
        /// 用户定义的播放列表
        /// </summary>
        /// <returns></returns>
        public List<Playlist> UserDefinedPlaylists()
        {
            // Playlists of kind 0 with no Smartinfo; null when no library is loaded.
            List<Playlist> playlist = null;
            Library lib = CommoniTunes.getInstence(false).Library;
            if (lib != null)
            {
                List<Playlist> ListPlaylist = lib.Playlists;
                playlist = ListPlaylist.FindAll(p => p.Distinguishedkind == 0 && p.Smartinfo == null);

            }

            return playlist;
        }
        /// <summary>
        /// Empties all three lists and rebuilds the menu from the library without running
        /// SetCheckContent again; if no library is loaded, the lists stay empty.
        /// </summary>
        public void ReLoadiTunesMediaList()
        {
            LeftMenuCollection.Clear();
            AristTracks.Clear();
            AlbumTracks.Clear();
            CreateiTunesLibLeftMenu();
        }
        /// <summary>
        /// With "all apps" selected it returns all of ListEntity; otherwise it returns the tracks
        /// whose Trackid text equals a selected row's DisplayText. The list is empty when nothing
        /// is selected or the app list is empty.
        /// </summary>
        public List<Track> GetAppInfoList()
        {
            var finallist = new List<Track>();
            if (AristTracks != null && AristTracks.Count > 0)
            {
                var tempAppList = AristTracks.Where(a => a.IsSelected == true);
                if (tempAppList != null && tempAppList.Count() > 0)
                {
                    if (tempAppList.First().IsAllSelect == true)
                    {
                        finallist.AddRange(ListEntity);
                    }
                    else
                    {
                        foreach (var app in tempAppList)
                        {
                            // Matches on DisplayText because CreateAppNameList stores each app's
                            // Trackid there.
                            var appTracks = ListEntity.FindAll(t=>t.Trackid.ToString()==app.DisplayText);
                            finallist.AddRange(appTracks);
                        }
                    }
                }
            }
            return finallist;
        }
    }
}
