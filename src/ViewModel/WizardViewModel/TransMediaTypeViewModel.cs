/*
 * Drives the media-type step of a transfer wizard. It builds a left list of media categories from
 * the main window's menu, and two right-hand filter lists (artists or apps, and albums) from the
 * tracks of whatever is picked on the left. The constructor loads the device's music tracks on a
 * worker thread and then builds the left list on the UI thread. Picking a left row re-queries
 * tracks into MediaTrackList and rebuilds both filter lists. Selection handlers on the filter rows
 * keep an "all" row and the specific rows exclusive and set FinishViewModel's Next state.
 * GetSelectTrackList, GetAllMediaTypeTrack and GetAppInfoList then read the current selections
 * back as tracks or application entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalrivioPodLib.Parsers.iTunesDB;
using TransferUI.Model.Entity;
using System.Windows;
using TransferUI.Utilities;
using System.Windows.Threading;
using TransferUI.DataAccess;
using System.Threading;
using CalrivioPodLib.Applications;
using ToolsHelper.RegisterInfo;

namespace TransferUI.ViewModel.WizardViewModel
{
    /// <summary>
    /// 媒体详情列表ViewModel
    /// </summary>
    public class TransMediaTypeViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared repository for the queries made after loading. Each QueryMediaOrPlayList call
        /// refills its TrackEnittyList, so every caller here copies that list before the next
        /// query. In this class it is created only in the summary branch of
        /// leftmenuvm_AllPropertyChanged, and the other query sites use it as it stands.
        /// </summary>
        public TrackRepository _trackRepository;
        /// <summary>
        /// False only while the Applications row is chosen, where the album list is not used; every
        /// other left row sets it back to true.
        /// </summary>
        public bool IsAlbumEnabled
        {
            get
            {
                return _isAlbumEnabled;
            }
            set
            {
                _isAlbumEnabled = value;
                this.OnPropertyChanged("IsAlbumEnabled");
            }
        }
        /// <summary>
        /// Header of the first filter list. It switches between the artists and the apps resource
        /// text because AristTracks holds application rows while Applications is chosen.
        /// </summary>
        public string AristlistTitle
        {
            get
            {
                return _aristlistTitle;
            }
            set
            {
                _aristlistTitle = value;
                this.OnPropertyChanged("AristlistTitle");
            }
        }

        /// <summary>
        /// Label of the wizard-level check box, picked per wizard type by SetCheckContent. It is
        /// not set for PC_Folder, where the box is collapsed.
        /// </summary>
        public string CheckContent
        {
            get
            {
                return _checkContent;
            }
            set
            {
                _checkContent = value;
                this.OnPropertyChanged("CheckContent");
            }
        }

        /// <summary>
        /// State of the wizard-level check box; left-row changes that hide the box also reset it to
        /// false.
        /// </summary>
        public bool IsCheck
        {
            get
            {
                return _isCheck;
            }
            set
            {
                _isCheck = value;
                this.OnPropertyChanged("IsCheck");
            }
        }

        /// <summary>
        /// Visible, Hidden or Collapsed depending on the wizard type and the left row. Hidden (any
        /// non-summary row) keeps the box's layout space, while Collapsed (PC_Folder) removes it.
        /// </summary>
        public Visibility CheckVisibility
        {
            get
            {
                return _checkVisibility;
            }
            set
            {
                _checkVisibility = value;
                this.OnPropertyChanged("CheckVisibility");
            }
        }

        /// <summary>
        /// 左侧列表菜单栏项数据集合
        /// </summary>
        public ObservableCollection<MediaTypeDetailListViewModel> LeftMenuDetailViewList
        {
            // Rows of this step's own left list, rebuilt from the main window's menu by
            // LoadMediaType. Index 0 is the summary row when the main menu has one, followed by
            // indented media rows and then unindented ringtone, iBooks and Applications rows.
            get
            {
                return _leftMenuDetailViewList;
            }
            set
            {
                _leftMenuDetailViewList = value;
                OnPropertyChanged("LeftMenuDetailViewList");
            }
        }

        /// <summary>
        /// iTem过滤艺术家歌曲集合列表属性
        /// </summary>
        public ObservableCollection<FilterListDataViewModel> AristTracks
        {
            // Artist filter rows, or application rows while Applications is chosen. Whenever the
            // list is filled, row 0 is the "all" row, whose title carries the count of the other
            // rows.
            get
            {
                return _aristTracks;
            }
            set
            {
                _aristTracks = value;
                OnPropertyChanged("AristTracks");
            }
        }

        /// <summary>
        /// iTem过滤专辑歌曲集合列表属性
        /// </summary>
        public ObservableCollection<FilterListDataViewModel> AlbumTracks
        {
            // Album filter rows built by CreateAlbum, with the same "all" row at index 0. They are
            // rebuilt whenever the artist selection or the left row changes.
            get
            {
                return _albumTracks;
            }
            set
            {
                _albumTracks = value;
                OnPropertyChanged("AlbumTracks");
            }
        }
        /// <summary>
        /// 选中媒体类型的音乐表信息列表
        /// </summary>
        private List<TrackEntity> MediaTrackList = new List<TrackEntity>();

        /// <summary>
        /// 应用列表
        /// </summary>
        private List<ApplicationEntry> Appinfolist=new List<ApplicationEntry>();
        /// <summary>
        /// 艺术家列表ViewModel列表
        /// </summary>
        /// <param name="finishvm"></param>
        public TransMediaTypeViewModel(FinishViewModel finishvm)
        {
            //完成界面的ViewMode，用于控制右侧选择内容是否为空的情况
            _finishvm = finishvm;

            // The backing fields start as null, so both filter collections are created here before
            // anything binds to them or clears them.
            if (AristTracks == null)
            {
                AristTracks = new ObservableCollection<FilterListDataViewModel>();
            }
            if (AlbumTracks == null)
            {
                AlbumTracks = new ObservableCollection<FilterListDataViewModel>();
            }
            // Sets the check box text and visibility for the current wizard type before any data
            // arrives.
            SetCheckContent();
            // The device comes from the selected tab of the main window. With no window, no tabs,
            // no selected tab or an empty identity, nothing is loaded and the step stays empty.
            MainWindowViewModel mwvm = MainViewManager.getInstence().MainWindowVm;
            if (mwvm != null && mwvm.TabButtonControlList != null && mwvm.TabButtonControlList.Count > 0)
            {
                var tabviewmodel = mwvm.TabButtonControlList.Where(t => t.IsSelectTab == true);
                if (tabviewmodel != null && tabviewmodel.Count() > 0)
                {
                    var sidentify = tabviewmodel.First().DeviceIdentity;
                    //重新加载左侧树列表载入ViewModel列表,将所有数据库查询、UI操作等删掉，不至于出现线程间的访问
                    if (!String.IsNullOrEmpty(sidentify))
                    {
                        // The database query runs off the UI thread. LoadMediaType hands its own
                        // work to the dispatcher, so this thread only touches MediaTrackList.
                        new Thread(() =>
                        {
                            //查询左侧列表
                            TrackRepository trackrecord = TrackRepository.CreateInstence();
                            // LoadMediaType runs only when this query returned a list, so a null
                            // result leaves the left list unbuilt.
                            trackrecord.QueryMediaOrPlayList(sidentify, LeftTreeNodesEnum.Category_Music, false);
                            if (trackrecord.TrackEnittyList != null)
                            {
                                this.MediaTrackList.AddRange(trackrecord.TrackEnittyList);
                                this.LoadMediaType();
                            }
                            return;
                        }).Start();
                    }
                }
            }
        }
        #region 函数私有变量定义
        /// <summary>
        /// Field defaults: album list enabled, artists header and empty check text. These hold
        /// until the first left row is chosen.
        /// </summary>
        private bool _isAlbumEnabled = true;
        private string _aristlistTitle = LanguageResManager.GetResourceValue("wizard_mediaType_artists");
        private string _checkContent=String.Empty;
        private ObservableCollection<MediaTypeDetailListViewModel> _leftMenuDetailViewList = new ObservableCollection<MediaTypeDetailListViewModel>();
        private bool _isCheck;
        private Visibility _checkVisibility;
        private ObservableCollection<FilterListDataViewModel> _aristTracks;
        private ObservableCollection<FilterListDataViewModel> _albumTracks;
        private FinishViewModel _finishvm;
        /// <summary>
        /// Guard raised while leftmenuvm_AllPropertyChanged loads tracks for the summary row. While
        /// it is true, leftmenuvm_PropertyChanged does nothing, so child-row changes cannot rebuild
        /// MediaTrackList midway.
        /// </summary>
        private bool isAllProperty;
        /// <summary>
        /// 选中的媒体类型，为下一步传输做准备
        /// </summary>
        public LeftTreeNodesEnum MediaTypeSelectEnum;
        /// <summary>
        /// Tracks that match the selected artists, or MediaTrackList itself when the "all" artist
        /// row is selected. GetSelectTrackList uses it when the "all" album row is selected.
        /// </summary>
        List<TrackEntity> AristList = null;
        #endregion

        /// <summary>
        /// 设置CheckContent的内容
        /// </summary>
        private void SetCheckContent()
        {
            // Shows the box first, then picks its text for Other_Device or iTunes_Library, or
            // collapses it for PC_Folder. Any other wizard type keeps the box visible with the
            // text it had before.
            WinzardType curwinzardtype = WinzardStepManager.getInstence().WinzardType;
            //显示CheckBox
            CheckVisibility = Visibility.Visible;
            if (curwinzardtype == WinzardType.Other_Device)
            {
                CheckContent = LanguageResManager
                    .GetResourceValue("iWizard_TransMediaType_OtherDevice_CheckContent");
            }
            else  if (curwinzardtype == WinzardType.iTunes_Library)
            {
                CheckContent = LanguageResManager
                    .GetResourceValue("iWizard_TransMediaType_iTunesLibrary_CheckContent");
            }
            else if (curwinzardtype == WinzardType.PC_Folder)
            {
                // PC_Folder offers no check box option, so the box is removed from the layout.
                CheckVisibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 手动触发载入过滤列表方法
        /// </summary>
        public void ReLoadMediaList()
        {
            // Clears all three lists before rebuilding, so rows are not added twice. LoadMediaType
            // then reselects row 0, which reloads the filter lists.
            LeftMenuDetailViewList.Clear();
            AristTracks.Clear();
            AlbumTracks.Clear();
            LoadMediaType();
        }
        /// <summary>
        /// 载入媒体列表
        /// </summary>
        private void LoadMediaType()
        {
            // Invoke blocks the calling thread until the UI thread has built the list, since
            // LeftMenuDetailViewList and its bindings belong to the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                WinzardType curwinzardtype = WinzardStepManager.getInstence().WinzardType;

                MainWindowViewModel mwvm = MainViewManager.getInstence().MainWindowVm;
                if (mwvm != null && mwvm.LeftMenuDetailViewList != null)
                {
                    // Keeps only media categories for indented check box rows. Summary, ringtone,
                    // iBooks and Applications get their own rows further down, and file system,
                    // playlist, storage, voice memo and photo entries are left out of this step.
                    var templist = mwvm.LeftMenuDetailViewList
                                     .Where(l => l.MenuResKey != LeftTreeNodesEnum.Category_Summary
                                                 && l.MenuResKey != LeftTreeNodesEnum.Category_FileSystem
                                                 && l.MenuResKey != LeftTreeNodesEnum.Category_Playlist
                                                 && l.MenuResKey != LeftTreeNodesEnum.Category_Storage
                                                 && l.MenuResKey != LeftTreeNodesEnum.Category_Ringtone
                                                 && l.MenuResKey != LeftTreeNodesEnum.Category_iBooks
                                                 && l.MenuResKey != LeftTreeNodesEnum.Category_Applications
                                                 && l.MenuResKey != LeftTreeNodesEnum.Category_VoiceMemos
                                                 && l.MenuResKey != LeftTreeNodesEnum.Category_Photos);
                    if (templist != null && templist.Count() > 0)
                    {
                        int allcount = 0;
                        foreach (var item in templist)
                        {
                            //转换过来的显示列表内容数必须大于零
                            if (item.VisibilityContentCount == Visibility.Visible
                                && item.ContentCount != "0")
                            {
                                // A row is added only when the main menu shows a count and that
                                // count is not "0", so empty categories never appear.
                                MediaTypeDetailListViewModel detailvm = new MediaTypeDetailListViewModel();
                                detailvm.MenuIcon = item.MenuIcon;
                                detailvm.Identify = item.IdentifyKey;
                                detailvm.MenuResKey = item.MenuResKey;
                                // The count is appended to the menu title; for example, a title T
                                // with count 12 becomes "T (12)".
                                detailvm.MenuTitle = item.MenuTitle + " (" + item.ContentCount + ")";
                                try
                                {
                                    // Running total for the summary row title; for example, counts
                                    // "12" and "30" give 42. A count that is not an integer is
                                    // dropped by the empty catch, so that row is still listed but
                                    // adds nothing.
                                    allcount += Convert.ToInt32(item.ContentCount);
                                }
                                catch (Exception)
                                {
                                }
                                // Marks the row as a child of the summary row. The handlers find
                                // these rows through IsChlid to enable, disable or uncheck their
                                // boxes.
                                detailvm.IsChlid = true;
                                #region 设置控件属性
                                //设置checkbox的缩进
                                detailvm.CheckBoxMargin = new Thickness(15, 0, 0, 0);
                                detailvm.IsCheckBtnVisibility = Visibility.Visible;
                                detailvm.IsradioBtnVisibility = Visibility.Collapsed;
                                #endregion
                                // Changes on these rows go to leftmenuvm_PropertyChanged, which
                                // rebuilds MediaTrackList from the checked rows.
                                detailvm.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(leftmenuvm_PropertyChanged);
                                LeftMenuDetailViewList.Add(detailvm);
                            }
                        }
                        #region 设置左侧列表第一项显示内容
                        // The summary row is inserted at index 0 with a radio button and titled
                        // with the summed count. Without a summary item in the main menu no row is
                        // inserted, and index 0 is then the first media row.
                        var summary = mwvm.LeftMenuDetailViewList.Where(l => l.MenuResKey == LeftTreeNodesEnum.Category_Summary);
                        if (summary != null && summary.Count() > 0)
                        {
                            LeftMenuDetailViewModel leftviewmodel = summary.First();
                            MediaTypeDetailListViewModel detailvm = new MediaTypeDetailListViewModel();
                            detailvm.MenuIcon = leftviewmodel.MenuIcon;
                            detailvm.Identify = leftviewmodel.IdentifyKey;
                            detailvm.MenuResKey = LeftTreeNodesEnum.Category_Summary;
                            detailvm.MenuTitle = String.Format(LanguageResManager.GetResourceValue("iWizard_MediaType_ListViewItem_Media"), allcount.ToString());
                            detailvm.IsCheckBtnVisibility = Visibility.Collapsed;
                            detailvm.IsradioBtnVisibility = Visibility.Visible;
                            //默认选中此项
                            detailvm.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(leftmenuvm_AllPropertyChanged);
                            LeftMenuDetailViewList.Insert(0, detailvm);
                        }
                        #endregion

                        //如果是WebSite版本 隐藏相关应用
                        bool IsWebSite = false;

                        // Website editions leave the Applications row out of this step.
                        if (SoftwareInfo.getInstence().ProgramBaseInfo.AppName == AppNameEnum.Company_Mac_WebSiteEdition
                            || SoftwareInfo.getInstence().ProgramBaseInfo.AppName == AppNameEnum.Personal_Win_WebsiteEdition)
                        {
                            IsWebSite = true;
                        }

                        // Ringtone, iBooks and Applications become top-level radio rows with no
                        // check box, and they are never part of the summary's track set.
                        var TempAppRings = mwvm.LeftMenuDetailViewList
                                     .Where(l => l.MenuResKey == LeftTreeNodesEnum.Category_Ringtone
                                                 || l.MenuResKey == LeftTreeNodesEnum.Category_iBooks
                                                 || l.MenuResKey == LeftTreeNodesEnum.Category_Applications);
                        if (TempAppRings != null && TempAppRings.Count() > 0)
                        {
                            foreach (var item in TempAppRings)
                            {
                                if (item.VisibilityContentCount == Visibility.Visible
                                    && item.ContentCount != "0")
                                {
                                    // Applications can pass only the second branch, so it is added
                                    // only outside website editions. Any other item that misses
                                    // the first branch reaches the third branch and is added
                                    // there.
                                    if (item.MenuResKey == LeftTreeNodesEnum.Category_iBooks
                                            && curwinzardtype != WinzardType.Other_Device)
                                    {
                                        CreateAppRingBooks(item);
                                    }
                                    else if (item.MenuResKey == LeftTreeNodesEnum.Category_Applications
                                            && !IsWebSite)
                                    {
                                        CreateAppRingBooks(item);
                                    }
                                    else if (item.MenuResKey != LeftTreeNodesEnum.Category_Applications)
                                    {
                                        CreateAppRingBooks(item);
                                    }
                                }
                            }
                        }
                        //最后载入“所有媒体”数据
                        MediaTypeDetailListViewModel detailAllMedia = LeftMenuDetailViewList[0];
                        // Setting IsAllSelect on row 0 performs the first load through the handler
                        // attached to that row, so the right-hand lists stay empty until this line
                        // runs.
                        if (detailAllMedia != null)
                        {
                            detailAllMedia.IsAllSelect = true;
                        }
                    }
                }
            }));
        }
        /// <summary>
        /// 创建左侧menu Item的子Item
        /// </summary>
        /// <param name="item"></param>
        private void CreateAppRingBooks(LeftMenuDetailViewModel item)
        {
            // Unlike the media rows, these rows have no indent and a radio button, and they report
            // to leftmenuvm_AllPropertyChanged. Picking one therefore replaces the whole selection
            // rather than adding to it.
            MediaTypeDetailListViewModel detailvm = new MediaTypeDetailListViewModel();
            detailvm.MenuIcon = item.MenuIcon;
            detailvm.Identify = item.IdentifyKey;
            detailvm.MenuResKey = item.MenuResKey;
            detailvm.MenuTitle = item.MenuTitle + " (" + item.ContentCount + ")";
            #region 设置控件属性
            //设置checkbox的缩进
            detailvm.CheckBoxMargin = new Thickness(0, 0, 0, 0);
            detailvm.IsCheckBtnVisibility = Visibility.Collapsed;
            detailvm.IsradioBtnVisibility = Visibility.Visible;
            #endregion
            detailvm.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(leftmenuvm_AllPropertyChanged);
            LeftMenuDetailViewList.Add(detailvm);
        }
        /// <summary>
        /// 左侧列表“所有音乐”ViewModel属性Changed的Handel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void leftmenuvm_AllPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Acts only when a row has just become IsAllSelect while its IsCheck is false; every
            // other property change on radio rows is ignored.
            WinzardType curwinzardtype = WinzardStepManager.getInstence().WinzardType;
            MediaTypeDetailListViewModel detailvm = sender as MediaTypeDetailListViewModel;
            if (e.PropertyName == "IsAllSelect" && detailvm.IsAllSelect == true && detailvm.IsCheck == false)
            {
                //开始点击载入过滤项的所有数据
                _finishvm.IsNextEnabled = true;

                // Cleared before either branch refills it, so tracks from the previous left row
                // never mix with the new ones.
                MediaTrackList.Clear();
                // Records which left row was chosen, as a public field that other code reads.
                this.MediaTypeSelectEnum = detailvm.MenuResKey;
                //此方法是将右侧列表内容填满此媒体类型下所有的歌曲信息
                var temp = LeftMenuDetailViewList.Where(l => l.MenuResKey != LeftTreeNodesEnum.Category_Ringtone
                                    && l.MenuResKey != LeftTreeNodesEnum.Category_iBooks
                                    && l.MenuResKey != LeftTreeNodesEnum.Category_Applications
                                    && l.MenuResKey != LeftTreeNodesEnum.Category_Summary);
                // The summary row covers every media category: its branch re-enables the child
                // check boxes and loads tracks for all media rows. Any other row disables the
                // boxes and loads only its own tracks.
                if (detailvm.MenuResKey == LeftTreeNodesEnum.Category_Summary)
                {
                    //1.显示Checkbox
                    if (curwinzardtype == WinzardType.PC_Folder)
                    {
                        // PC_Folder has no check box option, so the box is collapsed and cleared.
                        // Other wizard types get the box back through SetCheckContent after a
                        // non-summary row hid it.
                        CheckVisibility = Visibility.Collapsed;
                        //2.取消选中
                        IsCheck = false;
                    }
                    else
                    {
                        SetCheckContent();
                    }
                    //3.选中左侧列表所有的subitem的checkbox
                    var allitemview = LeftMenuDetailViewList.Where(l => l.IsChlid);
                    if (allitemview != null && allitemview.Count() > 0)
                    {
                        foreach (MediaTypeDetailListViewModel viewmodel in allitemview)
                        {
                            // Child check boxes become usable again only under the summary row.
                            viewmodel.IsCheckBoxEnabled = true;
                        }
                    }
                    // Raised so that leftmenuvm_PropertyChanged stays idle while the summary
                    // loads. It is lowered only when there were media rows to query; with none, it
                    // stays raised until a non-summary row is picked.
                    isAllProperty = true;
                    //4.并且将左侧媒体列表相关内容添加到右侧列表中
                    if (temp != null && temp.Count() > 0)
                    {
                        // First creation point of the shared repository; later queries in this
                        // class reuse this instance.
                        if (_trackRepository == null)
                        {
                            _trackRepository = TrackRepository.CreateInstence();
                        }
                        foreach (MediaTypeDetailListViewModel viewmodel in temp)
                        {
                            // Every media row is loaded here whatever the state of its check box,
                            // so the summary starts with the whole set. Each result is appended
                            // before the next query refills TrackEnittyList.
                            _trackRepository.QueryMediaOrPlayList(viewmodel.Identify, viewmodel.MenuResKey, false);
                            if (_trackRepository.TrackEnittyList != null)
                            {
                                this.MediaTrackList.AddRange(_trackRepository.TrackEnittyList);
                            }
                        }
                        isAllProperty = false;
                    }
                    // The artist rows are rebuilt from the full set and the album rows from the
                    // same list, both starting on their "all" row.
                    IsAlbumEnabled = true;
                    AristlistTitle = LanguageResManager.GetResourceValue("wizard_mediaType_artists");
                    CreateArist();
                    CreateAlbum(MediaTrackList);
                }
                else
                {
                    //1.隐藏CheckBox
                    var childvm = LeftMenuDetailViewList.Where(l => l.IsChlid);
                    // Child boxes are disabled first, so media rows cannot be checked while a
                    // single left row is in charge.
                    if (childvm != null && childvm.Count() > 0)
                    {
                        foreach (MediaTypeDetailListViewModel viewvm in childvm)
                        {
                            viewvm.IsCheckBoxEnabled = false;
                        }
                    }
                    //2.隐藏Content
                    CheckVisibility = Visibility.Hidden;
                    // The box is hidden, keeping its space, and cleared while a non-summary row is
                    // chosen.
                    IsCheck = false;
                    //3.取消左侧列表所有的subitem的checkbox
                    isAllProperty = false;
                    // The guard is lowered before the children are unchecked, so any change event
                    // these rows raise reaches leftmenuvm_PropertyChanged, which turns Next off
                    // when no child is left checked. Next is turned on again right after the loop,
                    // so the chosen row can still move on.
                    if (temp != null && temp.Count() > 0)
                    {
                        foreach (MediaTypeDetailListViewModel viewvm in temp)
                        {
                            viewvm.IsCheck = false;
                        }
                    }
                    //5.切换左侧列表
                    _finishvm.IsNextEnabled = true;

                    // Applications switches the first filter list to application rows and disables
                    // albums. MediaTrackList stays empty for this row.
                    if (detailvm.MenuResKey == LeftTreeNodesEnum.Category_Applications)
                    {
                        this.IsAlbumEnabled = false;
                        this.AristlistTitle = LanguageResManager.GetResourceValue("wizard_mediaType_apps");
                        //点击载入左侧应用的时候直接创建应用列表
                        CreateAppNameList();
                    }
                    else
                    {
                        this.IsAlbumEnabled = true;
                        this.AristlistTitle = LanguageResManager.GetResourceValue("wizard_mediaType_artists");
                        //默认选中第一项时候的状态
                        //查询歌曲
                        _trackRepository.QueryMediaOrPlayList(detailvm.Identify, detailvm.MenuResKey, false);
                        // Loads only the chosen row's tracks, for example a ringtone row's, and
                        // then rebuilds artists and albums from them.
                        if (_trackRepository.TrackEnittyList != null)
                        {
                            this.MediaTrackList.AddRange(_trackRepository.TrackEnittyList);
                        }
                        CreateArist();
                        CreateAlbum(MediaTrackList);
                    }
                }
            }
        }
        /// <summary>
        /// 左侧列表ViewModel属性Changed的Handel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void leftmenuvm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Runs for any property change on a media child row. Each time, the whole track set is
            // rebuilt from the checked rows rather than adjusted for the one row that changed.
            if (!isAllProperty)
            {
                var childRefvm = LeftMenuDetailViewList.Where(l => l.MenuResKey != LeftTreeNodesEnum.Category_Ringtone
                                    && l.MenuResKey != LeftTreeNodesEnum.Category_iBooks
                                    && l.MenuResKey != LeftTreeNodesEnum.Category_Applications
                                    && l.MenuResKey != LeftTreeNodesEnum.Category_Summary);
                if (childRefvm != null && childRefvm.Count() > 0)
                {
                    // Cleared and refilled from every checked media row; with two rows checked,
                    // both are queried and their tracks appended in list order.
                    MediaTrackList.Clear();
                    #region 判断项之前是否选中的子项
                    var selectchildvms = childRefvm.Where(m => m.IsCheck == true);
                    if (selectchildvms != null && selectchildvms.Count() > 0)
                    {
                        foreach (MediaTypeDetailListViewModel viewmodel in selectchildvms)
                        {
                            _trackRepository.QueryMediaOrPlayList(viewmodel.Identify, viewmodel.MenuResKey, false);
                            if (_trackRepository.TrackEnittyList != null)
                            {
                                this.MediaTrackList.AddRange(_trackRepository.TrackEnittyList);
                            }
                        }
                        // Next follows the check boxes: at least one checked media row enables it
                        // and none disables it. In the latter case the filter lists are rebuilt
                        // from an empty track set, leaving only their "all" rows.
                        _finishvm.IsNextEnabled = true;
                    }
                    else
                    {
                        _finishvm.IsNextEnabled = false;
                    }
                    #endregion
                    CreateArist();
                    CreateAlbum(MediaTrackList);
                }
            }
        }
        /// <summary>
        /// 艺术家列表过滤项Item载入
        /// </summary>
        private void CreateArist()
        {
            // Runs on the UI thread through Invoke because AristTracks is bound to the view. Any
            // exception inside is caught and dropped, leaving the list as far as it got.
            try
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.Invoke(new Action(() =>
                {
                    AristTracks.Clear();
                    // The rebuilt list starts on "all", so tracks of artists picked before are
                    // dropped.
                    AristList = null;
                    //索引第一项为全选项的时候
                    string displayText = string.Format(LanguageResManager.GetResourceValue("Filter_AllArists_Title"), 0);
                    // The "all" row starts with a count of 0; CreateSingleArist rewrites its title
                    // as artists are added.
                    FilterListDataViewModel filtervM = new FilterListDataViewModel()
                    {
                        IsSelected = false,
                        IsAllSelect = true,
                        DisplayText = displayText,
                        DisplayValue = displayText
                    };
                    // Selected before the handler is attached, so this default selection does not
                    // run OnAristTrackViewModelPropertyChanged and does not set AristList.
                    filtervM.IsSelected = true;
                    filtervM.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnAristTrackViewModelPropertyChanged);
                    AristTracks.Add(filtervM);

                    if (MediaTrackList != null && MediaTrackList.Count > 0)
                    {
                        foreach (TrackEntity entity in MediaTrackList)
                        {
                            // One pass over MediaTrackList. CreateSingleArist skips artists
                            // already listed, so each artist appears once, in first-seen order.
                            CreateSingleArist(entity);
                        }
                    }

                }));
            }
            catch (Exception)
            { }
        }
        /// <summary>
        ///艺术家列表过滤项Item载入单个数据条目
        /// </summary>
        private void CreateSingleArist(TrackEntity trackentity)
        {
            // Tracks with a null or empty artist share one placeholder row, labelled "<" +
            // resource text + ">". Lookups match on DisplayValue, so that placeholder is the key
            // for all of them.
            string noName = "<" + LanguageResManager.GetResourceValue("Filter_unKnow_artist") + ">";
            string checkValue = string.IsNullOrEmpty(trackentity.Artist) ? noName : trackentity.Artist;
            //艺术家专辑
            if (AristTracks != null)
            {
                FilterListDataViewModel temp = AristTracks.Count == 0 ? null : AristTracks.FirstOrDefault(g => g.DisplayValue == checkValue);
                if (temp == null)
                {
                    // DisplayText keeps the raw artist, which is null or empty for the placeholder
                    // row. DisplayValue holds the key, and IsNoName later maps that key back to an
                    // empty string.
                    FilterListDataViewModel filtermodel = new FilterListDataViewModel()
                    {
                        IsSelected = false,
                        DisplayText = trackentity.Artist,
                        DisplayValue = string.IsNullOrEmpty(trackentity.Artist) ? noName : trackentity.Artist
                    };
                    filtermodel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnAristTrackViewModelPropertyChanged);
                    AristTracks.Add(filtermodel);
                    // The "all" row's count leaves itself out; with rows all, A, B and a
                    // placeholder, Count is 4 and the title is formatted with 3. Both text fields
                    // of row 0 are rewritten after each new artist.
                    string displayText = string.Format(LanguageResManager.GetResourceValue("Filter_AllArists_Title"), AristTracks.Count() == 0 ? 0 : (AristTracks.Count() - 1));
                    AristTracks.First().DisplayValue = displayText;
                    AristTracks.First().DisplayText = displayText;
                }
            }
        }
        /// <summary>
        /// 专辑列表过滤项Item载入
        /// </summary>
        private void CreateAlbum(List<TrackEntity> ListEntity)
        {
            // Builds album rows from the list it is given: MediaTrackList after a left-row change,
            // or AristList after an artist change. In the second case only albums of the selected
            // artists appear. Exceptions are caught and dropped, as in CreateArist.
            try
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.Invoke(new Action(() =>
                {
                    AlbumTracks.Clear();
                    //索引第一项为全选项的时候
                    string displayText = string.Format(LanguageResManager.GetResourceValue("Filter_AllAlbums_Title"), 0);
                    FilterListDataViewModel filtervM = new FilterListDataViewModel()
                    {
                        IsSelected = false,
                        IsAllSelect = true,
                        DisplayText = displayText,
                        DisplayValue = displayText
                    };
                    // As with artists, the default selection is set before the handler is
                    // attached, so it runs no selection logic.
                    filtervM.IsSelected = true;
                    filtervM.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnAlbumsTrackViewModelPropertyChanged);
                    AlbumTracks.Add(filtervM);
                    if (ListEntity != null && ListEntity.Count > 0)
                    {
                        foreach (TrackEntity entity in ListEntity)
                        {
                            CreateSingleAlbum(entity);
                        }
                    }

                }));
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// 专辑列表过滤项Item载入单个数据条目
        /// </summary>
        private void CreateSingleAlbum(TrackEntity trackentity)
        {
            // Same deduplication as CreateSingleArist, keyed on the album name or the bracketed
            // placeholder. For example, albums X, X, Y and one empty album give rows all, X, Y and
            // placeholder, with an "all" count of 3.
            string noName = "<" + LanguageResManager.GetResourceValue("Filter_unKnow_album") + ">";
            string checkValue = string.IsNullOrEmpty(trackentity.Album) ? noName : trackentity.Album;
            if (AlbumTracks != null)
            {
                FilterListDataViewModel temp = AlbumTracks.Count == 0 ? null : AlbumTracks.FirstOrDefault(g => g.DisplayValue == checkValue);
                if (temp == null)
                {
                    FilterListDataViewModel filtermodel = new FilterListDataViewModel()
                    {
                        IsSelected = false,
                        DisplayText = trackentity.Album,
                        DisplayValue = string.IsNullOrEmpty(trackentity.Album) ? noName : trackentity.Album
                    };
                    filtermodel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnAlbumsTrackViewModelPropertyChanged);
                    AlbumTracks.Add(filtermodel);
                    string displayText = string.Format(LanguageResManager.GetResourceValue("Filter_AllAlbums_Title"), AlbumTracks.Count() == 0 ? 0 : (AlbumTracks.Count() - 1));
                    AlbumTracks.First().DisplayValue = displayText;
                    AlbumTracks.First().DisplayText = displayText;
                }
            }
        }

        /// <summary>
        /// Unlike the track lists, this runs directly on the calling thread. It copies the entries
        /// of the device's Applications view model into Appinfolist and lists them in AristTracks,
        /// while AlbumTracks stays empty.
        /// </summary>
        private void CreateAppNameList()
        {
            AristTracks.Clear();
            AlbumTracks.Clear();
            Appinfolist.Clear();
            // The device here comes from WinzardStepManager, while the constructor took it from
            // the selected main window tab.
            string sidentify = WinzardStepManager.getInstence().DeviceIdentity;
            ApplicationViewModel appviewModel = GetAppViewModel(sidentify);
            // With no applications, both filter lists stay empty, without even an "all" row.
            if (appviewModel.ApplicationCollection != null && appviewModel.ApplicationCollection.Count > 0)
            {
                foreach (ApplicationDetailViewModel detailmodel in appviewModel.ApplicationCollection)
                {
                    Appinfolist.Add(detailmodel._applicationEntry);
                }

                //开始绘制应用名称列表
                //索引第一项为全选项的时候
                string displayText = string.Format(LanguageResManager.GetResourceValue("Filter_AllApp_Title"), 0);
                FilterListDataViewModel filtervM = new FilterListDataViewModel()
                {
                    IsSelected = false,
                    IsAllSelect = true,
                    DisplayText = displayText,
                    DisplayValue = displayText
                };
                // Selected before the handler is attached, so this default selection runs no
                // handler logic.
                filtervM.IsSelected = true;
                filtervM.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnAppViewModelPropertyChanged);
                AristTracks.Add(filtervM);

                if (Appinfolist != null && Appinfolist.Count > 0)
                {
                    foreach (ApplicationEntry appentry in Appinfolist)
                    {
                        // DisplayText carries AppKey, which GetAppInfoList matches against, and
                        // DisplayValue carries the AppName that is shown.
                        FilterListDataViewModel filtermodel = new FilterListDataViewModel()
                        {
                            IsSelected = false,
                            DisplayText = appentry.AppKey,
                            DisplayValue = appentry.AppName
                        };
                        filtermodel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnAppViewModelPropertyChanged);
                        AristTracks.Add(filtermodel);
                        // Count of application rows without the "all" row, refreshed after each
                        // add; three apps end with 3.
                        string displayText2 = string.Format(LanguageResManager.GetResourceValue("Filter_AllApp_Title"), AristTracks.Count() == 0 ? 0 : (AristTracks.Count() - 1));
                        AristTracks.First().DisplayValue = displayText2;
                        AristTracks.First().DisplayText = displayText2;
                    }
                }
            }
        }

        /// <summary>
        /// 测试改文字是否为noName
        /// </summary>
        /// <param name="ValidateText"></param>
        /// <returns></returns>
        private string IsNoName(object ValidateText)
        {
            // Turns a filter row's DisplayValue back into the value a track field would hold.
            // Null, or any text that contains one of the three unknown-label texts (including the
            // bracketed placeholders), becomes an empty string; other text is returned unchanged.
            // A placeholder row therefore matches tracks whose artist or album is exactly the
            // empty string.
            if (ValidateText != null)
            {
                string name0 = LanguageResManager.GetResourceValue("Filter_unKnow_genre");
                string name1 = LanguageResManager.GetResourceValue("Filter_unKnow_artist");
                string name2 = LanguageResManager.GetResourceValue("Filter_unKnow_album");
                string checkValue = ValidateText.ToString();
                if (checkValue.Contains(name1) || checkValue.Contains(name0) || checkValue.Contains(name2))
                {
                    return "";
                }
                else
                {
                    return checkValue;
                }
            }
            return "";
        }
        /// <summary>
        /// 当专辑名列表选中时触发的属性改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAlbumsTrackViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Keeps the "all" row and the specific album rows exclusive: selecting "all" clears
            // the others, and selecting a specific album clears "all".
            FilterListDataViewModel filtervM = sender as FilterListDataViewModel;
            if (e.PropertyName == "IsSelected" && filtervM.IsSelected == true)
            {
                if (filtervM.IsAllSelect == true)
                {
                    // Clearing rows from inside this handler raises it again for each of them,
                    // which runs the deselect branch below.
                    var selectedItems = from f in AlbumTracks where f.IsAllSelect == false && f.IsSelected == true select f;
                    if (selectedItems != null && selectedItems.Count() > 0)
                    {
                        foreach (FilterListDataViewModel vm in selectedItems)
                        {
                            vm.IsSelected = false;
                        }
                    }
                }
                else
                {
                    var allSelectItems = from f in AlbumTracks where f.IsAllSelect == true select f;
                    if (allSelectItems != null && allSelectItems.Count() > 0)
                    {
                        allSelectItems.First().IsSelected = false;
                    }
                }
                // Any selection in the album list enables Next.
                _finishvm.IsNextEnabled = true;
            }
            else if (e.PropertyName == "IsSelected" && filtervM.IsSelected == false)
            {
                // When the last specific album is cleared, row 0 (the "all" row) is selected
                // again, so the list never ends up with nothing selected.
                var temps = from f in AlbumTracks where f.IsAllSelect == false && f.IsSelected == true select f;
                if (temps == null || temps.Count() == 0)
                {
                    if (AlbumTracks != null && AlbumTracks.Count > 0)
                    {
                        AlbumTracks[0].IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same exclusive "all" rules as the album handler, and also recomputes
        /// AristList and the album rows from the artist choice. Any exception is caught and
        /// dropped.
        /// </summary>
        private void OnAristTrackViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                FilterListDataViewModel filtervM = sender as FilterListDataViewModel;
                if (e.PropertyName == "IsSelected" && filtervM.IsSelected == true)
                {
                    if (filtervM.IsAllSelect == true)
                    {
                        var selectedItems = from f in AristTracks where f.IsAllSelect == false && f.IsSelected == true select f;
                        if (selectedItems != null && selectedItems.Count() > 0)
                        {
                            foreach (FilterListDataViewModel vm in selectedItems)
                            {
                                vm.IsSelected = false;
                            }
                        }
                    }
                    else
                    {
                        var allSelectItems = from f in AristTracks where f.IsAllSelect == true select f;
                        if (allSelectItems != null && allSelectItems.Count() > 0)
                        {
                            allSelectItems.First().IsSelected = false;
                        }
                    }
                    // The artist-to-track match is queued on the UI thread, so it runs after this
                    // handler and before a later click changes the lists. CreateAlbum then
                    // rebuilds the album list from the result.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The cross join pairs every track with every artist row. It keeps a track
                        // when the row is selected and the track's artist equals IsNoName of the
                        // row's value: with A selected, A's tracks are kept, and the placeholder
                        // row keeps tracks whose artist is an empty string.
                        if (filtervM.IsAllSelect == false)
                        {
                            AristList = MediaTrackList.SelectMany(t => AristTracks, (t, a) => new { t, a })
                            .Where(a => a.a .IsSelected == true && a.t.Artist == IsNoName(a.a.DisplayValue))
                            .Select(a => a.t).ToList();
                        }
                        else
                        {
                            // The "all" row makes AristList the same list object as
                            // MediaTrackList.
                            AristList = MediaTrackList;
                        }
                        CreateAlbum(AristList);
                    }));

                }
                else if (e.PropertyName == "IsSelected" && filtervM.IsSelected == false)
                {
                    // When the last specific artist is cleared, "all" is selected again, which
                    // re-enters the branch above and points AristList at MediaTrackList. Otherwise
                    // AristList is recomputed from the artists still selected.
                    var temps = from f in AristTracks where f.IsAllSelect == false && f.IsSelected == true select f;
                    if (temps == null || temps.Count() == 0)
                    {
                        if (AristTracks != null && AristTracks.Count > 0)
                        {
                            AristTracks[0].IsSelected = true;
                        }
                    }
                    else
                    {
                        AristList = MediaTrackList.SelectMany(t => AristTracks, (t, a) => new { t, a })
                            .Where(a => a.a.IsSelected == true && a.t.Artist == IsNoName(a.a.DisplayValue))
                            .Select(a => a.t).ToList();
                        // Albums are rebuilt here only when the remaining artists match at least
                        // one track; otherwise the previous album rows stay.
                        if (AristList != null && AristList.Count > 0)
                        {
                            CreateAlbum(AristList);
                        }
                    }

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applies the same exclusive "all" rules to application rows, with no list rebuilt;
        /// GetAppInfoList reads the selection later.
        /// </summary>
        private void OnAppViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            FilterListDataViewModel filtervM = sender as FilterListDataViewModel;
            if (e.PropertyName == "IsSelected" && filtervM.IsSelected == true)
            {
                if (filtervM.IsAllSelect == true)
                {
                    var apptemps = from f in AristTracks where f.IsAllSelect == false && f.IsSelected == true select f;
                    if (apptemps != null && apptemps.Count() > 0)
                    {
                        foreach (FilterListDataViewModel vm in apptemps)
                        {
                            vm.IsSelected = false;
                        }
                    }
                }
                else
                {
                    var apptemps = from f in AristTracks where f.IsAllSelect == true select f;
                    if (apptemps != null && apptemps.Count() > 0)
                    {
                        apptemps.First().IsSelected = false;
                    }
                }
                // Any selection in the application list enables Next.
                _finishvm.IsNextEnabled = true;
            }
            else if (e.PropertyName == "IsSelected" && filtervM.IsSelected == false)
            {
                var temps = from f in AristTracks where f.IsAllSelect == false && f.IsSelected == true select f;
                if (temps == null || temps.Count() == 0)
                {
                    if (AristTracks != null && AristTracks.Count > 0)
                    {
                        AristTracks[0].IsSelected = true;
                    }
                }
            }
        }
        /// <summary>
        /// 返回所选择的列表中的SelectedItem
        /// </summary>
        /// <returns></returns>
        public List<Track> GetSelectTrackList()
        {
            // Resolves the right-hand filters first and falls back to the left rows. Albums narrow
            // the candidates and artists narrow them further; only when that yields nothing does
            // it query the chosen left row or the checked media rows. Returns null when nothing is
            // found at all.
            List<Track> trackList = new List<Track>();
            List<TrackEntity> selectMediaList = new List<TrackEntity>();
            List<TrackEntity> selectFilterList = new List<TrackEntity>();
            List<TrackEntity> allTrackList = new List<TrackEntity>();

            //1.选中过滤项的选中歌曲集合
            if (AlbumTracks != null && AlbumTracks.Count() > 0)
            {
                // The first selected album row decides. If it is "all", the candidates are
                // AristList, which is null in this class until an artist selection has set it.
                // Otherwise each selected album adds the MediaTrackList tracks whose album matches
                // IsNoName of its value.
                var allalbumSelectedtemps = from f in AlbumTracks where f.IsSelected == true select f;
                if (allalbumSelectedtemps.First().IsAllSelect == true)
                {
                    if (AristList != null)
                    {
                        allTrackList.AddRange(AristList);
                    }
                }
                else
                {
                    foreach (FilterListDataViewModel album in allalbumSelectedtemps)
                    {
                        List<TrackEntity> addTrackList = this.MediaTrackList.FindAll(t => t.Album == this.IsNoName(album.DisplayValue));
                        allTrackList.AddRange(addTrackList);
                    }
                }
            }
            //2.选中过滤选项艺术家歌曲
            if (allTrackList != null && allTrackList.Count > 0)
            {
                // Album candidates are then filtered by the artist rows. Under "all", every artist
                // row is tried, so a track is kept when its artist matches any listed artist; for
                // candidates t1 (artist A) and t2 (artist B) with rows all, A and B, the result is
                // t1, then t2. Otherwise only the selected rows are tried, and tracks come out
                // grouped in artist row order.
                var temps = from f in AristTracks where f.IsSelected == true select f;

                if (temps != null && temps.Count() > 0)
                {
                    if (temps.First().IsAllSelect == true)
                    {
                        foreach (FilterListDataViewModel arist in AristTracks)
                        {
                            List<TrackEntity> addTrackList = allTrackList.FindAll(t => t.Artist == this.IsNoName(arist.DisplayValue));
                            selectFilterList.AddRange(addTrackList);
                        }
                    }
                    else
                    {
                        foreach (FilterListDataViewModel arist in temps)
                        {
                            List<TrackEntity> addTrackList = allTrackList.FindAll(t => t.Artist == this.IsNoName(arist.DisplayValue));
                            selectFilterList.AddRange(addTrackList);
                        }
                    }
                    // If the artist filter keeps nothing, control falls through to the left-row
                    // fallback below rather than returning an empty list.
                    if (selectFilterList != null && selectFilterList.Count > 0)
                    {
                        foreach (TrackEntity entity in selectFilterList)
                        {
                            trackList.Add(entity.Track);
                        }
                        //清空所选项的内容
                        selectFilterList.Clear();
                        return trackList;
                    }
                }
                else
                {
                    // With no artist row selected, the album candidates are returned as they are.
                    foreach (TrackEntity entity in allTrackList)
                    {
                        trackList.Add(entity.Track);
                    }
                    //清空所选项的内容
                    allTrackList.Clear();
                    return trackList;
                }
            }
            else
            {
                // With no album candidates, "all" artists returns the whole MediaTrackList;
                // otherwise it returns the tracks of each selected artist.
                var temps = from f in AristTracks where f.IsSelected == true select f;
                if (temps != null && temps.Count() > 0)
                {
                    if (temps.First().IsAllSelect == true)
                    {
                        selectFilterList.AddRange(this.MediaTrackList);
                    }
                    else
                    {
                        foreach (FilterListDataViewModel arist in temps)
                        {
                            List<TrackEntity> addTrackList = this.MediaTrackList.FindAll(t => t.Artist == this.IsNoName(arist.DisplayValue));
                            selectFilterList.AddRange(addTrackList);
                        }
                    }

                    if (selectFilterList != null && selectFilterList.Count > 0)
                    {
                        foreach (TrackEntity entity in selectFilterList)
                        {
                            trackList.Add(entity.Track);
                        }
                        //清空所选项的内容
                        selectFilterList.Clear();
                        return trackList;
                    }
                }
            }
            // Fallback on the left row marked IsAllSelect. The summary row re-queries only the
            // checked media rows, and any other row except Applications re-queries itself;
            // Applications adds nothing here and so returns null.
            var temp = LeftMenuDetailViewList.Where(l => l.IsAllSelect == true);
            if (temp != null && temp.Count() > 0)
            {
                MediaTypeDetailListViewModel detail = temp.First();
                if (detail.MenuResKey == LeftTreeNodesEnum.Category_Summary)
                {
                    var temp2 = LeftMenuDetailViewList.Where(l => l.MenuResKey != LeftTreeNodesEnum.Category_Ringtone
                                    && l.MenuResKey != LeftTreeNodesEnum.Category_iBooks
                                    && l.MenuResKey != LeftTreeNodesEnum.Category_Applications
                                    && l.MenuResKey != LeftTreeNodesEnum.Category_Summary);
                    if (temp2 != null && temp2.Count() > 0)
                    {
                        var selectedtemps = from f in temp2 where f.IsCheck == true select f;
                        if (selectedtemps != null && selectedtemps.Count() > 0)
                        {
                            foreach (MediaTypeDetailListViewModel viewvm in selectedtemps)
                            {
                                // These results come straight from the repository, not from
                                // MediaTrackList, so the filter selections play no part in this
                                // fallback.
                                _trackRepository.QueryMediaOrPlayList(viewvm.Identify, viewvm.MenuResKey, false);
                                if (_trackRepository.TrackEnittyList != null)
                                {
                                    selectMediaList.AddRange(_trackRepository.TrackEnittyList);
                                }
                            }
                        }
                    }

                }
                //如果左侧选中项不是“应用”
                else if (detail.MenuResKey != LeftTreeNodesEnum.Category_Applications)
                {
                    foreach (MediaTypeDetailListViewModel viewvm in temp)
                    {
                        _trackRepository.QueryMediaOrPlayList(viewvm.Identify, viewvm.MenuResKey, false);
                        if (_trackRepository.TrackEnittyList != null)
                        {
                            selectMediaList.AddRange(_trackRepository.TrackEnittyList);
                        }
                    }
                }
                if (selectMediaList.Count > 0)
                {
                    foreach (TrackEntity entity in selectMediaList)
                    {
                        trackList.Add(entity.Track);
                    }
                    selectMediaList.Clear();
                    return trackList;
                }
                else
                {
                    // Callers see null, not an empty list, when the fallback finds no tracks.
                    return null;
                }
            }
            return null;
        }
        /// <summary>
        /// 返回所有媒体类型文件【左侧列表勾选文件】
        /// </summary>
        /// <returns></returns>
        public List<Track> GetAllMediaTypeTrack()
        {
            // Queries every media row in the left list, checked or not, and returns their tracks;
            // ringtone, iBooks, Applications and summary rows are left out. It relies on
            // _trackRepository existing, which in this class happens when the summary row is
            // loaded.
            List<Track> trackList = new List<Track>();
            var temp2 = LeftMenuDetailViewList.Where(l => l.MenuResKey != LeftTreeNodesEnum.Category_Ringtone
                          && l.MenuResKey != LeftTreeNodesEnum.Category_iBooks
                          && l.MenuResKey != LeftTreeNodesEnum.Category_Applications
                          && l.MenuResKey != LeftTreeNodesEnum.Category_Summary);
            if (temp2 != null && temp2.Count() > 0)
            {
                foreach (MediaTypeDetailListViewModel viewvm in temp2)
                {
                    // Each query refills TrackEnittyList, so its tracks are copied out before the
                    // next row is queried.
                    _trackRepository.QueryMediaOrPlayList(viewvm.Identify, viewvm.MenuResKey, false);
                    if (_trackRepository.TrackEnittyList != null && _trackRepository.TrackEnittyList.Count > 0)
                    {
                        foreach (TrackEntity entity in _trackRepository.TrackEnittyList)
                        {
                            trackList.Add(entity.Track);
                        }
                    }

                }
            }
            return trackList;
        }

        /// <summary>
        /// 根据设备标识项获取“应用”ViewModel
        /// </summary>
        /// <param name="sidentify"></param>
        /// <returns></returns>
        private ApplicationViewModel GetAppViewModel(string sidentify)
        {
            // Looks up the device's view models by identity, then the Applications entry keyed by
            // the localized resource text for the Applications category name. Returns null if
            // either key is missing.
            ApplicationViewModel appviewModel = null;
            DeviceViewModel deviceModel = DeviceViewModel.getInstence();
            if (deviceModel.DictionaryDeviceControl.ContainsKey(sidentify))
            {
                Dictionary<String, ViewModelBase> viewmodels = deviceModel.DictionaryDeviceControl[sidentify];
                string category_apps = LanguageResManager
                        .GetResourceValue(LeftTreeNodesEnum.Category_Applications.ToString());
                if (viewmodels.ContainsKey(category_apps))
                {
                    appviewModel = viewmodels[category_apps] as ApplicationViewModel;
                }
            }
            return appviewModel;
        }

        /// <summary>
        /// 返回所选择的应用信息列表
        /// </summary>
        /// <returns></returns>
        public List<ApplicationEntry> GetAppInfoList()
        {
            // Reads whatever AristTracks holds, so it gives application entries after the
            // Applications row has been chosen. If the first selected row is "all", it returns
            // every entry in Appinfolist; otherwise it returns the entries whose AppKey equals a
            // selected row's DisplayText. The list is empty when nothing is selected.
            List<ApplicationEntry> proAppinfolist = new List<ApplicationEntry>();
            if (AristTracks != null && AristTracks.Count() > 0)
            {
                var selectedApps = from f in AristTracks where f.IsSelected == true select f;
                if (selectedApps != null && selectedApps.Count() > 0)
                {
                    if (selectedApps.First().IsAllSelect == true && Appinfolist != null)
                    {
                        proAppinfolist.AddRange(Appinfolist);
                    }
                    else
                    {
                        foreach (FilterListDataViewModel app in selectedApps)
                        {
                            // A key shared by several entries adds all of them, so one selected
                            // row can yield more than one entry.
                            List<ApplicationEntry> addAppList = this.Appinfolist.FindAll(t => t.AppKey == app.DisplayText);
                            proAppinfolist.AddRange(addAppList);
                        }
                    }
                }
            }
            return proAppinfolist;
        }
    }
}
