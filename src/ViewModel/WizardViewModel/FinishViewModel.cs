/*
 * Runs the closing steps of a transfer wizard. Six page view models sit at fixed positions in
 * Pages. Navigation moves between them by reading and writing the step, radio type and wizard type
 * kept on the WinzardStepManager singleton, and each move is mirrored in the button-visibility
 * properties and the MenuList breadcrumb. CreatePages has to run before InitFinishData, any
 * command or ShowMenuCrumbsAndButton, because all of them index Pages directly. StartTransfer
 * reads the same singleton state plus app settings, builds a progress object for the chosen source
 * and destination, closes the wizard window and shows that object in a modal progress dialog owned
 * by the main window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CalrivioPodLib;
using CalrivioPodLib.CommonEnum;
using CalrivioPodLib.ConfigerPlists;
using CalrivioPodLib.CPod;
using CalrivioPodLib.Applications;
using CalrivioPodLib.Transfer.AppOperate;
using CalrivioPodLib.Parsers.iTunesDB;
using CalrivioPodLib.Transfer.MediaTrans;
using IPhoneConnector;
using ToolsHelper.SysLog;
using TransferUI.DataAccess;
using TransferUI.Model.Entity;
using TransferUI.Utilities;
using TransferUI.View.Dialog;
using TransferUI.View.Windows;
using ToolsHelper.RegisterInfo;
using TransferUI.ViewModel.ShareViewModel;
using AbstractProgress = CalrivioPodLib.Transfer.MediaTrans.AbstractProgress;



namespace TransferUI.ViewModel.WizardViewModel
{
    /// <summary>
    /// Hosts one page view model at a time through CurrentPage and exposes visibility, command and
    /// flag properties that raise change notifications. Navigation state is not stored here: the
    /// step, radio choice, wizard type and device identities all live on WinzardStepManager, so
    /// other view models that change them also steer this class. The only local state that affects
    /// flow is _isiTunes and the Pages list.
    /// </summary>
    public class FinishViewModel : ViewModelBase
    {
        #region Constructor
        /// <summary>
        /// Owning wizard view model. This class closes its WizardWindowObject before a transfer
        /// dialog opens, switches its CurrentView back to the wizard's own first page in
        /// BackStartView, and hands it to SelectDeviceViewModel in CreatePages.
        /// </summary>
        private WizardViewModel _winzardvm;
        public FinishViewModel(WizardViewModel winzardvm)
        {
            _winzardvm = winzardvm;

        }
        #endregion

        #region ICommand

        /// <summary>
        /// Each read of the getter builds a fresh RelayCommand around BackWizardPage, so the
        /// command itself carries no state between reads.
        /// </summary>
        public ICommand BackBtnCommand
        {
            get
            {
                return new RelayCommand(param => BackWizardPage());
            }
            set { _backBtnCommand = value; }
        }

        /// <summary>
        /// A fresh RelayCommand is built on each read, wrapping NextWizardPage, which advances only
        /// when the target-device checks pass.
        /// </summary>
        public ICommand NextBtnCommand
        {
            get
            {
                return new RelayCommand(param => NextWizardPage());
            }
            set
            {
                _nextBtnCommand = value;
                OnPropertyChanged("NextBtnCommand");
            }
        }

        /// <summary>
        /// A fresh RelayCommand is built on each read, wrapping StartTransfer, which branches on
        /// the _isiTunes flag set in CreatePages.
        /// </summary>
        public ICommand StartTransferCommand
        {
            get
            {
                return new RelayCommand(param => StartTransfer());
            }
            set
            {
                _startTransferCommand = value;
                OnPropertyChanged("StartTransferCommand");
            }
        }
        
        /// <summary>
        /// A fresh RelayCommand is built on each read, wrapping OkCommandMethod: advance one step,
        /// then hide the OK and Cancel buttons.
        /// </summary>
        public ICommand OKBtnCommand
        {
            get
            {
                return new RelayCommand(param => OkCommandMethod());
            }
            set
            {
                _oKBtnCommand = value;
                OnPropertyChanged("OKBtnCommand");
            }
        }

        /// <summary>
        /// A fresh RelayCommand is built on each read, wrapping CancelCommandMethod, which hides OK
        /// and Cancel and closes the wizard window when one is attached.
        /// </summary>
        public ICommand CancelBtnCommand
        {
            get
            {
                return new RelayCommand(param => CancelCommandMethod());
            }
            set
            {
                _cancelBtnCommand = value;
                OnPropertyChanged("CancelBtnCommand");
            }
        }

        #endregion


        #region Data

        private ICommand _backBtnCommand;
        private ICommand _nextBtnCommand;
        private ICommand _startTransferCommand;
        private ICommand _oKBtnCommand;
        private ICommand _cancelBtnCommand;

        /// <summary>
        /// back button visibility
        /// </summary>
        private Visibility _backButtonVisibility;

        /// <summary>
        /// next button visibility
        /// </summary>
        private Visibility _nextButtonVisibility;

        private bool _isRatingPlaycounts;

        /// <summary>
        /// The page currently hosted. Every navigation path assigns one of the Pages entries
        /// through CurrentPage rather than this field, so the change notification fires.
        /// </summary>
        private ViewModelBase _currentPage;

        /// <summary>
        /// Breadcrumb entries. InitFinishData appends to this list, and CreateNavigation clears it
        /// and rebuilds it on every navigation.
        /// </summary>
        private ObservableCollection<MenuCrumbsViewModel> _menuList;

        /// <summary>
        /// Page view models in the fixed order built by CreatePages. Navigation and transfer code
        /// reach them by index and cast them with as, so the order is part of the contract.
        /// </summary>
        private List<ViewModelBase> _pages;

        /// <summary>
        /// transfer button visibility
        /// </summary>
        private Visibility _transButtonVisibility = Visibility.Collapsed;

        /// <summary>
        /// OK button visibility
        /// </summary>
        private Visibility _oKButtonVisibility = Visibility.Collapsed;

        /// <summary>
        /// cancel button visibility
        /// </summary>
        private Visibility _cancelButtonVisibility = Visibility.Collapsed;

        /// <summary>
        /// is next button enabled
        /// </summary>
        private bool _isNextEnabled = true;

        /// <summary>
        /// Checkbox is visibility
        /// </summary>
        private Visibility _checkBoxVisibility = Visibility.Collapsed;


        #endregion


        #region property
        
        /// <summary>
        /// Like every visibility and flag property here, the setter stores the value and raises
        /// OnPropertyChanged with the property name, even when the value has not changed.
        /// </summary>
        public Visibility BackButtonVisibility
        {
            get { return _backButtonVisibility; }
            set
            {
                _backButtonVisibility = value;
                OnPropertyChanged("BackButtonVisibility");
            }
        }
        public Visibility NextButtonVisibility
        {
            get { return _nextButtonVisibility; }
            set
            {
                _nextButtonVisibility = value;
                OnPropertyChanged("NextButtonVisibility");
            }
        }

        /// <summary>
        /// Shown in place of Next on the last page before a transfer. It starts collapsed and is
        /// switched by CheckToDevice, LoadWinzardFinishContent and the back paths.
        /// </summary>
        public Visibility TransButtonVisibility
        {
            get { return _transButtonVisibility; }
            set
            {
                _transButtonVisibility = value;
                OnPropertyChanged("TransButtonVisibility");
            }
        }

        public Visibility OKButtonVisibility
        {
            get { return _oKButtonVisibility; }
            set
            {
                _oKButtonVisibility = value;
                OnPropertyChanged("OKButtonVisibility");
            }
        }

        public Visibility CancelButtonVisibility
        {
            get { return _cancelButtonVisibility; }
            set
            {
                _cancelButtonVisibility = value;
                OnPropertyChanged("CancelButtonVisibility");
            }
        }

        /// <summary>
        /// The back paths set this back to true; nothing in this class sets it to false.
        /// </summary>
        public bool IsNextEnabled
        {
            get { return _isNextEnabled; }
            set
            {
                _isNextEnabled = value;
                OnPropertyChanged("IsNextEnabled");
            }
        }

        /// <summary>
        /// Visibility of the option checkbox on the last page. It is made visible together with the
        /// transfer button and collapsed whenever Next returns.
        /// </summary>
        public Visibility CheckBoxVisibility
        {
            get { return _checkBoxVisibility; }
            set
            {
                _checkBoxVisibility = value;
                OnPropertyChanged("CheckBoxVisibility");
            }
        }

        /// <summary>
        /// Backing flag with notification; nothing in this class reads it while choosing a
        /// transfer. The rating choices that do matter come from the type-selection page and the
        /// media pages.
        /// </summary>
        public bool IsRatingPlaycounts
        {
            get { return _isRatingPlaycounts; }
            set
            {
                _isRatingPlaycounts = value;
                OnPropertyChanged("IsRatingPlaycounts");
            }
        }
          

        /// <summary>
        /// Assigned on every step change. Pages are reused objects, so returning to a page shows
        /// whatever state its view model kept, unless a reload method runs before the assignment.
        /// </summary>
        public ViewModelBase CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }
         
        /// <summary>
        /// The setter notifies only when the whole collection is replaced. Clear and Add on the
        /// existing collection rely on the change events of ObservableCollection itself.
        /// </summary>
        public ObservableCollection<MenuCrumbsViewModel> MenuList
        {
            get
            {
                return _menuList;
            }
            set
            {
                _menuList = value;
                OnPropertyChanged("MenuList");
            }
        }

        /// <summary>
        /// 页面
        /// </summary>
        public List<ViewModelBase> Pages
        {
            // Plain getter and setter with no change notification. CreatePages fills the list, and
            // nothing else in this class replaces it.
            get { return _pages; }
            set { _pages = value; }
        }

        #endregion

        /// <summary>
        /// 是否itunes传输
        /// </summary>
        public bool _isiTunes;

        #region RelayCommand Method
        

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitFinishData()
        {
            // Creates MenuList lazily, then appends one crumb for the wizard type. The list is not
            // cleared here, so the next CreateNavigation call replaces this crumb.
            if (MenuList == null)
            {
                MenuList = new ObservableCollection<MenuCrumbsViewModel>();
            }
            var Winzardtype = WinzardStepManager.getInstence().WinzardType;
            var wizardTypeMenu = new MenuCrumbsViewModel();
            // Uses the raw enum member name, for example Other_Device, unlike
            // CreateSelectExportMenu, which maps known types to localized text.
            wizardTypeMenu.MenuTitle = Winzardtype.ToString();
            MenuList.Add(wizardTypeMenu);
             
             
            // Other_Device opens on Pages[4], the target device list, because a target has to be
            // chosen before anything else. Every other type opens on Pages[0] with AllMedia
            // preselected. Pages must already be filled by CreatePages.
            if (Winzardtype == WinzardType.Other_Device)
            {
                CurrentPage = Pages[4];
            }
            else
            {
                var Vm = Pages[0] as SelectTransTypeViewModel;
                Vm.SetTransType(RadioType.AllMedia);
                CurrentPage = Vm;
            } 
           
        }


        /// <summary>
        /// 创建页面
        /// </summary>
        public void CreatePages(bool isiTunesLib)
        {
            // Keeps the library-source flag in _isiTunes. BackWizardPage uses it to pick which
            // media list to reload, and StartTransfer uses it to pick the library transfer path or
            // the device transfer path.
            _isiTunes = isiTunesLib;
             // The list is created only when it is missing; otherwise the new entries are appended
             // to the existing list.
             if (Pages == null)
            {
                Pages = new List<ViewModelBase>();
            }

            // The type-selection page receives the library flag only through the two-argument
            // constructor.
            if (!isiTunesLib)
            {
                Pages.Add(new SelectTransTypeViewModel(this));
            }
            else
            {
                Pages.Add(new SelectTransTypeViewModel(this,true)); 
            }
            
            // The order of these Add calls fixes the indices: 0 type selection, 1 playlists, 2
            // device media types, 3 finish summary, 4 device selection, 5 library media types.
            // Reordering these lines changes what every Pages[n] cast in this class receives.
            Pages.Add(new TransPlayListViewModel(this, isiTunesLib));
            Pages.Add(new TransMediaTypeViewModel(this));
            Pages.Add(new WinzardFinishContentViewModel());
            
            // The device selection page is built against the owning wizard view model, not against
            // this one.
            Pages.Add(new SelectDeviceViewModel(_winzardvm));
            Pages.Add(new TransiTunesMediaViewModel(this));
            
            // Starts on type selection. InitFinishData may move CurrentPage to device selection
            // afterwards.
            CurrentPage = Pages[0]; 
             
        }
        
        /// <summary>
        /// 显示菜单及按钮 
        /// </summary>
        public void ShowMenuCrumbsAndButton()
        {
            // Shows Back and Next, then rebuilds the crumbs for whatever step WinzardStepManager
            // currently records.
            BackButtonVisibility = Visibility.Visible;
            NextButtonVisibility = Visibility.Visible;
            CreateNavigation();
        }
        
        /// <summary>
        /// 下一步
        /// </summary>
        private void NextWizardPage()
        {
            // The step is read once into a local variable. Writes to RecordWinzardStep inside the
            // switch below therefore do not change which case or condition runs in this call.
            var RecordWinzardStep = WinzardStepManager.getInstence().RecordWinzardStep;
            var radioType = WinzardStepManager.getInstence().RadioType;
            var winzardtype = WinzardStepManager.getInstence().WinzardType;

            // Gate for the whole move. While it is false, neither the page nor the crumbs change.
            bool isNext = false;
            //若是toDevice走
            if (winzardtype == WinzardType.Other_Device)
            {
                // For Other_Device, an empty selected target identity leaves isNext false, so Next
                // does nothing until a device has been picked on Pages[4].
                string selectDeviceIdentity = WinzardStepManager.getInstence().SelectDeviceIdentity;
                if (!string.IsNullOrEmpty(selectDeviceIdentity))
                {
                    // A target that is no longer connected keeps the wizard on the current page.
                    IPod ipod = CIPodManager.getInstence().GetCIPodByKey(selectDeviceIdentity);
                    if (ipod == null)
                    {
                        isNext = false;
                    }
                    else if (ipod.DeviceInfo.IsAirSync)
                    {
                        // An AirSync target also requires CommonTool.CheckAirSyncProcess to report
                        // true. A false result holds the wizard on the current page.
                        bool isAirOk = CommonTool.CheckAirSyncProcess();
                        if (isAirOk)
                        {
                            isNext = true;
                        }
                        else
                        {
                            isNext = false;
                        }
                    }
                    else
                    {
                        isNext = true;
                    }
                }
            }
            else//若不是toDevice走
            {
                isNext = true;
            }
            if (isNext)
            {
                // Steps without a case, such as WinzardFinishView and WinzardStartView, leave the
                // page as it is, but the crumbs are still rebuilt after the switch.
                switch (RecordWinzardStep)
                {
                    // Both selection pages lead forward to the finish summary.
                    case WinzardStep.PlayListView:
                    case WinzardStep.MediaTypeView:
                        //进入完成页面
                        LoadWinzardFinishContent();
                        break;
                    // Once a target has been picked, type selection opens with AllMedia and the
                    // step becomes DeviceTransTypeView. The condition in the next case uses that
                    // value to tell this route apart from TransTypeView.
                    case WinzardStep.DeviceSelect://选择设备
                        var modelView = Pages[0] as SelectTransTypeViewModel;
                        modelView.SetTransType(RadioType.AllMedia);
                        CurrentPage = modelView;

                        WinzardStepManager.getInstence().RecordWinzardStep = WinzardStep.DeviceTransTypeView;

                        break;
                    case WinzardStep.TransTypeView://传输选择
                    case WinzardStep.DeviceTransTypeView:
                        // AllMedia jumps straight to the finish summary only on TransTypeView.
                        // Traced for DeviceTransTypeView with AllMedia, the first three tests
                        // fail, so the final branch runs and opens the playlist page with the
                        // transfer button shown.
                        if (radioType == RadioType.AllMedia && RecordWinzardStep == WinzardStep.TransTypeView)
                        {
                            //进入完成页面
                            LoadWinzardFinishContent();

                        }
                        else if (radioType == RadioType.MediaType)//媒体类型
                        {
                            // MediaType sets the step first, then reloads the device media list on
                            // every entry, so the page is rebuilt each time it opens rather than
                            // keeping earlier ticks.
                            WinzardStepManager.getInstence().RecordWinzardStep = WinzardStep.MediaTypeView;
                            var mediaVm = Pages[2] as TransMediaTypeViewModel;
                            mediaVm.ReLoadMediaList();

                            CheckToDevice(winzardtype);


                            CurrentPage = mediaVm;
                        }
                        else if (radioType == RadioType.iTunesMediaType)//itunes媒体类型
                        {
                            // Library media kinds live on Pages[5] and reload on every entry. The
                            // step is the same MediaTypeView used for device media, so Back and
                            // the crumbs treat both alike.
                            WinzardStepManager.getInstence().RecordWinzardStep = WinzardStep.MediaTypeView;
                            var mediaVm = Pages[5] as TransiTunesMediaViewModel;
                            mediaVm.ReLoadiTunesMediaList();

                            CheckToDevice(winzardtype);

                            CurrentPage = mediaVm;
                        }
                        else//播放列表
                        {
                            // On the playlist page, data loads only while PlaylistTracks is null.
                            // The first visit fills it, and later visits keep the user's ticks.
                            // IsiTunesLib picks the library loader or the device loader, together
                            // with the matching select call.
                            WinzardStepManager.getInstence().RecordWinzardStep = WinzardStep.PlayListView;
                            var PlistVm = Pages[1] as TransPlayListViewModel;

                            if (PlistVm.PlaylistTracks == null)
                            {
                                if (!PlistVm.IsiTunesLib)
                                {
                                    PlistVm.GetPlayListInfo();
                                    PlistVm.CheckSelectPlaylist();
                                }
                                else
                                {
                                    PlistVm.GetiTunesPlayListInfo();
                                    PlistVm.CheckSelectiTunesPlayList();
                                }
                            }

                            // For Other_Device this is the last page, so CheckToDevice swaps Next
                            // for the transfer button.
                            CheckToDevice(winzardtype);

                            CurrentPage = PlistVm;
                        }
                        break;

                }
                //更新导航
                CreateNavigation();
            }
            //end
        }
        
        /// <summary>
        /// Other_Device transfers straight from the selection page, so Next is hidden and the
        /// transfer button and checkbox are shown. Other types still have the finish summary ahead,
        /// so Next stays visible. Back is shown in both cases.
        /// </summary>
        private void CheckToDevice(WinzardType winzardtype)
        {
            if (winzardtype == WinzardType.Other_Device)
            {
                CheckBoxVisibility = Visibility.Visible;
                NextButtonVisibility = Visibility.Collapsed;
                TransButtonVisibility = Visibility.Visible;
                BackButtonVisibility = Visibility.Visible;
            }
            else
            {
                CheckBoxVisibility = Visibility.Collapsed;
                NextButtonVisibility = Visibility.Visible;
                TransButtonVisibility = Visibility.Collapsed;
                BackButtonVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 加载完成页面
        /// </summary>
        private void LoadWinzardFinishContent()
        {
            // The finish summary is the last page before a transfer: the transfer button replaces
            // Next and the checkbox appears. Back visibility is left as it was.
            CheckBoxVisibility = Visibility.Visible;
            NextButtonVisibility = Visibility.Collapsed;
            TransButtonVisibility = Visibility.Visible;
            // The step is recorded before LoadShowContent runs, so both the summary and the
            // CreateNavigation call that follows see WinzardFinishView.
            WinzardStepManager.getInstence().RecordWinzardStep = WinzardStep.WinzardFinishView;

            var Vm = Pages[3] as WinzardFinishContentViewModel;
            Vm.LoadShowContent();
            CurrentPage = Vm;
        }
        
        /// <summary>
        /// 上一步
        /// </summary>
        private void BackWizardPage()
        {
            // The step and wizard type are read once. The three list pages are fetched up front
            // because more than one case below uses them.
            var RecordWinzardStep = WinzardStepManager.getInstence().RecordWinzardStep;
            var winzardType = WinzardStepManager.getInstence().WinzardType;
            var playlistVm = Pages[1] as TransPlayListViewModel;
            var mediaVm = Pages[2] as TransMediaTypeViewModel;
            var itunesMediaVm = Pages[5] as TransiTunesMediaViewModel;
            // OK and Cancel are hidden on every back move, whatever the step.
            OKButtonVisibility = Visibility.Collapsed;
            CancelButtonVisibility = Visibility.Collapsed;
            if (Pages != null && Pages.Count > 0)
            {
                switch (RecordWinzardStep)
                {
                    // From either selection page, Back goes to type selection and sets the step to
                    // TransTypeView whatever the wizard type. A later Next with AllMedia therefore
                    // goes to the finish summary.
                    case WinzardStep.PlayListView://播放列表
                    case WinzardStep.MediaTypeView://媒体类型
                        WinzardStepManager.getInstence().RecordWinzardStep = WinzardStep.TransTypeView;  
                        IsNextEnabled = true;
                        // The playlist items and one media list are reloaded so that type
                        // selection restarts from fresh lists. _isiTunes picks the library list on
                        // Pages[5] or the device list on Pages[2].
                        playlistVm.ReLoadPlayListItem();
                        if (_isiTunes)
                        {
                            itunesMediaVm.ReLoadiTunesMediaList();
                        }
                        else
                        {
                            mediaVm.ReLoadMediaList();
                         }
                        IsNextEnabled = true;
                        TransButtonVisibility = Visibility.Collapsed;
                        CheckBoxVisibility = Visibility.Collapsed;
                        NextButtonVisibility = Visibility.Visible;                      
                        BackButtonVisibility = Visibility.Visible;
                        
                        var modelView = Pages[0] as SelectTransTypeViewModel;
                        
                        CurrentPage = modelView;
                        break;

                    // From the finish summary, Back returns to the selection page that matches
                    // RadioType. AllMedia, which skipped any selection page, returns to type
                    // selection with the step set to TransTypeView.
                    case WinzardStep.WinzardFinishView:
                        var radioType = WinzardStepManager.getInstence().RadioType;
                        if (radioType == RadioType.MediaType)//媒体类型
                        {
                            CheckBoxVisibility = Visibility.Collapsed;
                            WinzardStepManager.getInstence().RecordWinzardStep = WinzardStep.MediaTypeView;
                            CurrentPage = mediaVm;
                        }
                        else if (radioType == RadioType.iTunesMediaType)//itunes媒体类型
                        {
                            CheckBoxVisibility = Visibility.Collapsed;
                            WinzardStepManager.getInstence().RecordWinzardStep = WinzardStep.MediaTypeView;
                            CurrentPage = itunesMediaVm;
                        }
                        else if (radioType == RadioType.Playlist)//播放列表
                        {
                            CheckBoxVisibility = Visibility.Collapsed;
                            WinzardStepManager.getInstence().RecordWinzardStep = WinzardStep.PlayListView;
                            CurrentPage = playlistVm;
                        }
                        else//总体传输
                        {
                            WinzardStepManager.getInstence().RecordWinzardStep = WinzardStep.TransTypeView;
                            IsNextEnabled = true;
                            if (NextButtonVisibility == Visibility.Collapsed && TransButtonVisibility == Visibility.Visible)
                            {
                                NextButtonVisibility = Visibility.Visible;
                                TransButtonVisibility = Visibility.Collapsed;
                                CheckBoxVisibility = Visibility.Collapsed;
                            }
                            CurrentPage = Pages[0];
                        }
                        // After any of these branches, Next replaces the transfer button again.
                        NextButtonVisibility = Visibility.Visible;
                        TransButtonVisibility = Visibility.Collapsed;
                        
                        break;
                    case WinzardStep.TransTypeView:
                    case WinzardStep.DeviceTransTypeView://传输选择
                        // Other_Device steps back to target selection on Pages[4]. Other types
                        // leave this view model through BackStartView.
                        if (winzardType == WinzardType.Other_Device)
                        {
                            BackButtonVisibility = Visibility.Visible;
                            NextButtonVisibility = Visibility.Visible;
                            TransButtonVisibility = Visibility.Collapsed;
                            CheckBoxVisibility = Visibility.Collapsed;                           
                            WinzardStepManager.getInstence().RecordWinzardStep = WinzardStep.DeviceSelect;
                            var selectDeviceViewModel = Pages[4] as SelectDeviceViewModel;
                            CurrentPage = selectDeviceViewModel;
                        }
                        else
                        {
                            BackStartView();
                        }

                        // Both routes reset type selection to AllMedia, in the page and in
                        // WinzardStepManager, so the next visit starts from that choice.
                        var modelViews = Pages[0] as SelectTransTypeViewModel;
                        
                        modelViews.IsCheckAllMedia = true;
                        WinzardStepManager.getInstence().RadioType = RadioType.AllMedia;
                         
                        break;
                    // Back from device selection leaves this view model for the wizard's start
                    // page.
                    case WinzardStep.DeviceSelect://选择设备
                        BackStartView();
                        break;
                }
            }
            //更新导航
            CreateNavigation();
        }
        /// <summary>
        /// Hides all four controls and records WinzardStartView, which makes CreateNavigation empty
        /// the crumbs. It then resets type selection to AllMedia and switches the owning wizard's
        /// CurrentView, moving away from this view model.
        /// </summary>
        private void BackStartView()
        {
            BackButtonVisibility = Visibility.Collapsed;
            NextButtonVisibility = Visibility.Collapsed;
            TransButtonVisibility = Visibility.Collapsed;
            CheckBoxVisibility = Visibility.Collapsed;
             
            var modelView = Pages[0] as SelectTransTypeViewModel;
            
           
            //不管有没有勾选，都让返回后播放列表不被勾选，媒体类型全被勾选
            WinzardStepManager.getInstence().RecordWinzardStep = WinzardStep.WinzardStartView;
            WinzardStepManager.getInstence().RadioType = RadioType.AllMedia;
            modelView.IsCheckAllMedia = true;


            // This is the wizard's own page list, not this class's Pages.
            _winzardvm.CurrentView = _winzardvm.Pages[0];  
        }

        /// <summary>
        /// 开始传输
        /// </summary>
        private void StartTransfer()
        {
            // _isiTunes, fixed in CreatePages, separates a library source from a connected-device
            // source. The wizard type then picks the destination inside each path.
            if (_isiTunes)
            {
                StartiTunesTransfer();
            }
            else
            {
                StartDevicesTransfer();
            }
        }

        //winzard设备传输
        private void StartDevicesTransfer()
        {
            // One progress window is created up front and handed to whichever branch opens it.
            // Branches that stop early leave it unshown.
            var progress = new ProgressView();
            WinzardStepManager winzardStep = WinzardStepManager.getInstence();
            var rdoType = WinzardStepManager.getInstence().RadioType;
            // The wizard type is the destination. Other_Device and iTunes_Library have their own
            // cases; the default case handles PC folders and any other type.
            switch (winzardStep.WinzardType)
            {
                case WinzardType.Other_Device:
                    // A true result means a non-Free, unregistered build has reached its limit.
                    // The wizard is then already closed, and nothing transfers.
                    if (!CheckOpenInformationWindow(winzardStep))
                    {
                        switch (rdoType)
                        {
                            // AllMedia sends every media track from Pages[2]. An empty list ends
                            // the command silently, with the wizard still open.
                            case RadioType.AllMedia:
                                var allMediaTypeVm = Pages[2] as TransMediaTypeViewModel;
                                var trackList = allMediaTypeVm.GetAllMediaTypeTrack();
                                if (trackList != null && trackList.Count > 0)
                                {
                                    ToDeviceMedia(progress, allMediaTypeVm, trackList, true);
                                }
                                break;
                            case RadioType.MediaType:
                                var mediatypeVms = Pages[2] as TransMediaTypeViewModel;
                                if (mediatypeVms != null)
                                {
                                    //如果是apps
                                    if (mediatypeVms.MediaTypeSelectEnum == LeftTreeNodesEnum.Category_Applications)
                                    {
                                        ToDeviceMedia(progress, mediatypeVms, null, false);
                                    }
                                    else
                                    {
                                        var trackLists = mediatypeVms.GetSelectTrackList();
                                        if (trackLists != null && trackLists.Count > 0)
                                        {
                                            ToDeviceMedia(progress, mediatypeVms, trackLists, false);
                                        }
                                        else
                                        {
                                            // With no selected tracks, a message is shown and the
                                            // wizard stays open.
                                            CommonTool.NoSelectMessage("Select MediaType, please!");
                                        }
                                    }
                                }
                                break;
                            case RadioType.Playlist:
                                // Exceptions in this branch are only written to the log. If one
                                // occurs after the wizard window has closed, no dialog follows.
                                try
                                {
                                    var playlistVms = Pages[1] as TransPlayListViewModel;
                                    // Keeps only the selected playlists. Where is lazy, so the
                                    // filter runs when Count() is called below.
                                    var trackSelectList = playlistVms.PlaylistTracks.Where(p => p.IsSelected);
                                    if (trackSelectList != null && trackSelectList.Count() > 0)
                                    {
                                        // The source comes from DeviceIdentity and the target from
                                        // SelectDeviceIdentity. If either is empty, the branch
                                        // ends without a message.
                                        string ssidentify = WinzardStepManager.getInstence().DeviceIdentity;
                                        string dsidentify = WinzardStepManager.getInstence().SelectDeviceIdentity;
                                        if (!string.IsNullOrEmpty(ssidentify) && !string.IsNullOrEmpty(dsidentify))
                                        {
                                            List<Track> playlistTrackList = new List<Track>();
                                            List<Playlist> playList = new List<Playlist>();

                                            // GetPlayListTrackList fills both lists cumulatively
                                            // across every selected playlist.
                                            foreach (WizardPlayListViewModel playlist in trackSelectList)
                                            {
                                                playlistVms.GetPlayListTrackList(playlist, playlistTrackList, playList);
                                            }

                                            // Either list being non-empty is enough, so selected
                                            // playlists that yield no tracks still transfer as
                                            // playlists.
                                            if ((playlistTrackList != null && playlistTrackList.Count > 0) ||
                                                (playList != null && playList.Count > 0))
                                            {
                                                _winzardvm.WizardWindowObject.Close();

                                                AbstractProgress toDeviceProgress = null;
                                                SelectTransTypeViewModel selectTypeMedia =
                                                    Pages[0] as SelectTransTypeViewModel;
                                                // The playlist-rating checkbox on type selection
                                                // chooses the constructor that takes true.
                                                if (selectTypeMedia.IsCheckPlaylistRating)
                                                {
                                                    toDeviceProgress = new BetweenDevicesWithPlaylist(ssidentify,
                                                                                                      dsidentify,
                                                                                                      playlistTrackList, playList, true);
                                                }
                                                else
                                                {
                                                    toDeviceProgress = new BetweenDevicesWithPlaylist(ssidentify,
                                                                                                      dsidentify,
                                                                                                      playlistTrackList, playList);
                                                }



                                                // No media list view model is passed here, unlike
                                                // OpenProgressWindow, which looks one up for the
                                                // target.
                                                ProgressViewModel progressViewModel = new ProgressViewModel(toDeviceProgress, null, OperatingType.toDevice, ssidentify, dsidentify, progress);
                                                progress.DataContext = progressViewModel;
                                                progress.Owner = MainViewManager.getInstence().MainWindowObject;
                                                progress.ShowDialog();

                                            }
                                            else
                                            {
                                                CommonTool.NoSelectMessage("No media!");
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
                                }
                                break;
                        }
                    }
                    break;
                // Export to a library file. The source is DeviceIdentity, and the destination path
                // comes from app settings.
                case WinzardType.iTunes_Library:
                    if (!CheckOpenInformationWindow(winzardStep))
                    {
                        var winzardFinishContent = Pages[3] as WinzardFinishContentViewModel;
                        var transType = Pages[0] as SelectTransTypeViewModel;
                        switch (rdoType)
                        {
                            case RadioType.AllMedia:
                                var allMediaTypeVm = Pages[2] as TransMediaTypeViewModel;
                                var trackList = allMediaTypeVm.GetAllMediaTypeTrack();
                                if (trackList != null && trackList.Count > 0)
                                {
                                    string did = WinzardStepManager.getInstence().DeviceIdentity;
                                    var itunesxml = "";
                                    // A toiTunesType of "default" on the summary page picks
                                    // WinzardToiTunesPath; any other value picks
                                    // WinzardToiTunesOtherPath.
                                    if (winzardFinishContent.toiTunesType == "default")
                                    {
                                        itunesxml = Properties.Settings.Default.WinzardToiTunesPath;
                                    }
                                    else
                                    {
                                        itunesxml = Properties.Settings.Default.WinzardToiTunesOtherPath;
                                    }

                                    //check itunes exist
                                    if (string.IsNullOrEmpty(itunesxml))
                                    {
                                        break;
                                    }

                                    _winzardvm.WizardWindowObject.Close();

                                    AbstractProgress toiTunesProgress = null;
                                    SelectTransTypeViewModel selectType = Pages[0] as SelectTransTypeViewModel;
                                    // Two checkboxes give four cases. A ticked playlist box sends
                                    // the playlists from GetPlayList instead of the tracks, and a
                                    // ticked rating box adds the true flag. For example, playlist
                                    // only gives iTunesLibExporter the playlists with no flag,
                                    // while rating only gives it the tracks with true.
                                    if (selectType.IsCheckPlayList && selectType.IsCheckRatingList)
                                    {
                                        var playlisttrack = GetPlayList(allMediaTypeVm);
                                        toiTunesProgress = new iTunesLibExporter(did, playlisttrack, itunesxml, true);
                                    }
                                    else if (selectType.IsCheckPlayList)
                                    {
                                        var playlisttrack = GetPlayList(allMediaTypeVm);
                                        toiTunesProgress = new iTunesLibExporter(did, playlisttrack, itunesxml);
                                    }
                                    else if (selectType.IsCheckRatingList)
                                    {
                                        toiTunesProgress = new iTunesLibExporter(did, trackList, itunesxml, true);
                                    }
                                    else
                                    {
                                        toiTunesProgress = new iTunesLibExporter(did, trackList, itunesxml);
                                    }
                                     
                                    // Library exports use the ProgressViewModel overload that
                                    // takes a single device identity.
                                    ProgressViewModel progressViewModel = new ProgressViewModel(toiTunesProgress,
                                                                                               null,
                                                                                               OperatingType.toiTunes,
                                                                                               did,
                                                                                               progress);
                                    progress.DataContext = progressViewModel;
                                    progress.Owner = MainViewManager.getInstence().MainWindowObject;
                                    progress.ShowDialog();
                                }
                                break;
                            case RadioType.MediaType:
                                var mediatypeVms = Pages[2] as TransMediaTypeViewModel;
                                if (mediatypeVms != null)
                                {
                                    string did = WinzardStepManager.getInstence().DeviceIdentity;
                                    var itunesxml = "";
                                    if (winzardFinishContent.toiTunesType == "default")
                                    {
                                        itunesxml = Properties.Settings.Default.WinzardToiTunesPath;
                                    }
                                    else
                                    {
                                        itunesxml = Properties.Settings.Default.WinzardToiTunesOtherPath;
                                    }



                                    // For apps, the wizard closes before the app list is checked,
                                    // so an empty selection closes it with nothing started.
                                    if (mediatypeVms.MediaTypeSelectEnum == LeftTreeNodesEnum.Category_Applications)
                                    {
                                        //itunes app
                                        _winzardvm.WizardWindowObject.Close();
                                        GetAppViewModel(did);
                                        var appList = mediatypeVms.GetAppInfoList();
                                        if (appList != null && appList.Count > 0)
                                        {
                                            IPod sDevice = CIPodManager.getInstence().GetCIPodByKey(did);
                                            if (sDevice != null)
                                            {
                                                // The source device's app config supplies
                                                // AppExportToiTunesType to the export.
                                                AppConfigPlist appConfig = new AppConfigPlist(sDevice);
                                                CalrivioPodLib.Transfer.AppOperate.AbstractProgress appProgress = new ExportAppToiTunes(did,
                                                    appList, itunesxml, appConfig.AppExportToiTunesType);
                                                AppProgressView appProgressView = new AppProgressView();

                                                AppProgressViewModel appview = new AppProgressViewModel(appProgress,
                                                    null, OperatingType.toiTunes, did, appProgressView);
                                                appProgressView.Owner = MainViewManager.getInstence().MainWindowObject;
                                                appProgressView.DataContext = appview;
                                                appProgressView.ShowDialog();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        var trackLists = mediatypeVms.GetSelectTrackList();
                                        if (trackLists != null && trackLists.Count > 0)
                                        {
                                            // An empty path here breaks out of the RadioType
                                            // switch before the wizard closes, so the user stays
                                            // on the summary.
                                            if (string.IsNullOrEmpty(itunesxml))
                                            {
                                                break;
                                            }
                                            _winzardvm.WizardWindowObject.Close();

                                            AbstractProgress toiTunesProgress = null;

                                            // Books use their own exporter. Other kinds use
                                            // IsCheck on the media page to choose the flagged
                                            // iTunesLibExporter.
                                            if (mediatypeVms.MediaTypeSelectEnum == LeftTreeNodesEnum.Category_iBooks)
                                            {
                                                toiTunesProgress = new ExportiBookToiTunes(did, trackLists,
                                                                                           itunesxml);

                                            }
                                            else if (mediatypeVms.IsCheck)
                                            {
                                                toiTunesProgress = new iTunesLibExporter(did, trackLists, itunesxml, true);
                                            }
                                            else
                                            {
                                                toiTunesProgress = new iTunesLibExporter(did, trackLists, itunesxml);
                                            }

                                            ProgressViewModel progressViewModel = new ProgressViewModel(
                                               toiTunesProgress,
                                               null,
                                               OperatingType.toiTunes,
                                               did,
                                               progress);
                                             
                                            progress.DataContext = progressViewModel;
                                            progress.Owner = MainViewManager.getInstence().MainWindowObject;
                                            progress.ShowDialog();

                                        }
                                        else
                                        {
                                            CommonTool.NoSelectMessage("Select MediaType, please!");
                                        }
                                    }
                                }
                                break;
                            case RadioType.Playlist:
                                try
                                {
                                    var playlistVms = Pages[1] as TransPlayListViewModel;
                                    var trackSelectList = playlistVms.PlaylistTracks.Where(p => p.IsSelected);
                                    if (trackSelectList != null && trackSelectList.Count() > 0)
                                    {
                                        string did = WinzardStepManager.getInstence().DeviceIdentity;
                                        string itunesPath = "";
                                        if (winzardFinishContent.toiTunesType == "default")
                                        {
                                            itunesPath = Properties.Settings.Default.WinzardToiTunesPath;
                                        }
                                        else
                                        {
                                            itunesPath = Properties.Settings.Default.WinzardToiTunesOtherPath;
                                        }
                                        List<Track> playlistTrackList = new List<Track>();
                                        List<Playlist> playList = new List<Playlist>();

                                        foreach (WizardPlayListViewModel playlist in trackSelectList)
                                        {
                                            playlistVms.GetPlayListTrackList(playlist, playlistTrackList, playList);
                                        }

                                        if ((playlistTrackList != null && playlistTrackList.Count > 0) ||
                                            (playList != null && playList.Count > 0))
                                        {
                                            _winzardvm.WizardWindowObject.Close();

                                            AbstractProgress toiTunesProgress = null;
                                            // Only the playlists go to the exporter. The collected
                                            // track list serves just the emptiness test above.
                                            if (transType.IsCheckPlaylistRating)
                                            {
                                                toiTunesProgress = new iTunesLibExporter(did, playList, itunesPath,
                                                                                         true);
                                            }
                                            else
                                            {
                                                toiTunesProgress = new iTunesLibExporter(did, playList, itunesPath);
                                            }

                                            ProgressViewModel progressViewModel = new ProgressViewModel(
                                               toiTunesProgress,
                                               null,
                                               OperatingType.toiTunes,
                                               did,
                                               progress);
                                            progress.DataContext = progressViewModel;
                                            progress.Owner = MainViewManager.getInstence().MainWindowObject;
                                            progress.ShowDialog();

                                        }
                                        else
                                        {
                                            // The selected playlists produced neither tracks nor
                                            // playlists, so the wizard stays open with a message.
                                            CommonTool.NoSelectMessage("Select playlists, please!");
                                        }
                                    }
                                    else
                                    {
                                        CommonTool.NoSelectMessage("Select playlists, please!");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
                                }
                                break;
                        }
                    }
                    break;
                // The default case covers PC_Folder and any other type: files are copied into
                // WinzardToPcPath.
                default:
                    switch (rdoType)
                    {
                        case RadioType.AllMedia:
                            var MediatypeVm = Pages[2] as TransMediaTypeViewModel;
                            var trackList = MediatypeVm.GetAllMediaTypeTrack();
                            if (trackList != null && trackList.Count > 0)
                            {
                                //export 
                                string toPcPath = Properties.Settings.Default.WinzardToPcPath;
                                // An empty PC path ends the branch silently.
                                if (!string.IsNullOrEmpty(toPcPath))
                                {
                                    // Here the limit check runs only after the tracks and the path
                                    // are known, whereas the device and library branches check
                                    // first.
                                    if (!CheckOpenInformationWindow(winzardStep))
                                    {
                                        string did = WinzardStepManager.getInstence().DeviceIdentity;

                                        _winzardvm.WizardWindowObject.Close();

                                        // FileExporter receives the whole track list with the true
                                        // flag set.
                                        AbstractProgress toPCProgress = new FileExporter(did,
                                                trackList, toPcPath, true);

                                        ProgressViewModel progressViewModel = new ProgressViewModel(toPCProgress,
                                                                                                    null,
                                                                                                    OperatingType.toPC,
                                                                                                    did,
                                                                                                    progress);
                                        progress.DataContext = progressViewModel;
                                        progress.Owner = MainViewManager.getInstence().MainWindowObject;
                                        progress.ShowDialog();

                                    }
                                }


                            }
                            break;
                        case RadioType.MediaType:
                            string identify = WinzardStepManager.getInstence().DeviceIdentity;
                            var mediatypeVms = Pages[2] as TransMediaTypeViewModel;
                            if (mediatypeVms != null)
                            {

                                // Apps go to AppBackup under the PC path, using the source
                                // device's AppExportToPCType. The wizard closes only after that
                                // device has been found.
                                if (mediatypeVms.MediaTypeSelectEnum == LeftTreeNodesEnum.Category_Applications)
                                {
                                    //app
                                    GetAppViewModel(identify);
                                    var appList = mediatypeVms.GetAppInfoList();
                                    if (appList != null && appList.Count > 0)
                                    {
                                        string toPcPath = Properties.Settings.Default.WinzardToPcPath;
                                        if (!string.IsNullOrEmpty(toPcPath))
                                        {
                                            if (!CheckOpenInformationWindow(winzardStep))
                                            {

                                                IPod sDevice = CIPodManager.getInstence().GetCIPodByKey(identify);
                                                if (sDevice != null)
                                                {
                                                    AppConfigPlist appConfig = new AppConfigPlist(sDevice);
                                                    _winzardvm.WizardWindowObject.Close();
                                                    CalrivioPodLib.Transfer.AppOperate.AbstractProgress appProgress = new AppBackup(identify,
                                                        appList, toPcPath, appConfig.AppExportToPCType);
                                                    AppProgressView appProgressView = new AppProgressView();

                                                    AppProgressViewModel appview = new AppProgressViewModel(appProgress,
                                                        null, OperatingType.toPC, identify, appProgressView);
                                                    appProgressView.DataContext = appview;
                                                    appProgressView.Owner = MainViewManager.getInstence().MainWindowObject;
                                                    appProgressView.ShowDialog();
                                                }

                                            }
                                        }
                                    }

                                }
                                else
                                {
                                    // Non-app kinds use the selected tracks; an empty selection
                                    // shows a message and keeps the wizard open.
                                    var trackLists = mediatypeVms.GetSelectTrackList();
                                    if (trackLists != null && trackLists.Count > 0)
                                    {
                                        //export 
                                        string toPcPath = Properties.Settings.Default.WinzardToPcPath;
                                        if (!string.IsNullOrEmpty(toPcPath))
                                        {

                                            _winzardvm.WizardWindowObject.Close();

                                            AbstractProgress toPCProgress = null;

                                            // Books use BooksExporter; every other kind uses
                                            // FileExporter with the true flag.
                                            if (mediatypeVms.MediaTypeSelectEnum == LeftTreeNodesEnum.Category_iBooks)
                                            {
                                                toPCProgress = new BooksExporter(identify, trackLists,
                                                                                 toPcPath);
                                            }
                                            else
                                            {
                                                toPCProgress = new FileExporter(identify,
                                                                                trackLists, toPcPath, true);
                                            }

                                            ProgressViewModel progressViewModel = new ProgressViewModel(toPCProgress,
                                                                                                           null,
                                                                                                           OperatingType.toPC,
                                                                                                           identify,
                                                                                                           progress);
                                            progress.DataContext = progressViewModel;
                                            progress.Owner = MainViewManager.getInstence().MainWindowObject;
                                            progress.ShowDialog();

                                        }


                                    }
                                    else
                                    {
                                        CommonTool.NoSelectMessage("Select MediaType, please!");
                                    }
                                }
                            }
                            break;
                        case RadioType.Playlist:
                            // For a playlist sent to a PC, only tracks are gathered, through the
                            // overload without a playlist list, so no playlist structure reaches
                            // FileExporter.
                            var playlistVms = Pages[1] as TransPlayListViewModel;
                            var trackSelectList = playlistVms.PlaylistTracks.Where(p => p.IsSelected);
                            if (trackSelectList != null && trackSelectList.Count() > 0)
                            {
                                string toPcPath = Properties.Settings.Default.WinzardToPcPath;

                                if (!string.IsNullOrEmpty(toPcPath))
                                {
                                    // The limit check runs after the selection and path are
                                    // confirmed. A true result has already closed the wizard.
                                    if (!CheckOpenInformationWindow(winzardStep))
                                    {

                                        var playlistTrackList = new List<Track>();

                                        foreach (WizardPlayListViewModel playlist in trackSelectList)
                                        {
                                            playlistVms.GetPlayListTrackList(playlist, playlistTrackList);
                                        }
                                        //copy 
                                        _winzardvm.WizardWindowObject.Close();
                                        string did = WinzardStepManager.getInstence().DeviceIdentity;
                                        AbstractProgress toPCProgress = new FileExporter(did,
                                                playlistTrackList, toPcPath, true);
                                        ProgressViewModel progressViewModel = new ProgressViewModel(toPCProgress,
                                                                                                       null,
                                                                                                       OperatingType.toPC,
                                                                                                       did,
                                                                                                       progress);
                                        progress.DataContext = progressViewModel;
                                        progress.Owner = MainViewManager.getInstence().MainWindowObject;
                                        progress.ShowDialog();
                                    }
                                }
                            }
                            else
                            {
                                CommonTool.NoSelectMessage("Select playlists, please!");
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// itunes文件库winzard传输
        /// </summary>
        private void StartiTunesTransfer()
        {
            // Library source. Only Other_Device and PC_Folder have cases, so for any other wizard
            // type the command does nothing.
            var winzardStep = WinzardStepManager.getInstence();
            switch (winzardStep.WinzardType)
            {
                case WinzardType.Other_Device:

                    SoftwareInfo regInfo = SoftwareInfo.getInstence();
                    // A non-Free, unregistered build sees the information dialog first. Then the
                    // import limit for the target is checked, and when it has been reached the
                    // wizard closes and no transfer starts. Unlike CheckOpenInformationWindow, the
                    // limit is read after the dialog closes.
                    if (regInfo.ProgramBaseInfo.AppType != ProgramType.Free && !regInfo.IsRegister)
                    {
                        //32920912 获取limit更改为从devicemediatracklimit表中获取值
                        InformationWindow informationWindow = new InformationWindow();
                        InformationViewModel informationViewModel = new InformationViewModel(informationWindow, InformationType.harass, TransferType.Import, winzardStep.SelectDeviceIdentity);
                        informationWindow.DataContext = informationViewModel;
                        informationWindow.Owner = MainViewManager.getInstence().MainWindowObject;
                        informationWindow.ShowDialog();
                        bool friend = false;
                        friend = TransLimitManager.IsReachImportLimitedCnt(winzardStep.SelectDeviceIdentity);
                        if (friend)
                        {
                            _winzardvm.WizardWindowObject.Close();
                            return;
                        }
                    }
                    //end itunes winzard
                    iTuneslibToDevice();
                    break;


                case WinzardType.PC_Folder:
                    iTuneslibToPc();
                    break;
            }
        }

        /// <summary>
        /// iTuneslib传输到设备
        /// </summary>
        private void iTuneslibToDevice()
        {
            var rdoType = WinzardStepManager.getInstence().RadioType;
            #region itunes转换路径
            // The settings path is trimmed and passed as the last argument to every iTunesToDevice
            // built below.
            var convertPath = Properties.Settings.Default.ConvertCachePath.Trim();
            #endregion
            // The library media page. A failed cast leaves it null, and the two media branches
            // then skip.
            var mediatypeVms = Pages[5] as TransiTunesMediaViewModel;
            try
            {
                switch (rdoType)
                {
                    case RadioType.AllMedia:
                        if (mediatypeVms != null)
                        {
                            var trackList = mediatypeVms.AllMediaTrackInfoList();
                            // Playlists reach the transfer only when the playlist checkbox is
                            // ticked; otherwise null is passed in their place.
                            var playlisttrack = mediatypeVms.UserDefinedPlaylists();
                            if (trackList != null && trackList.Count > 0)
                            {
                                _winzardvm.WizardWindowObject.Close();
                                SelectTransTypeViewModel selectType = Pages[0] as SelectTransTypeViewModel;
                                string identify = WinzardStepManager.getInstence().SelectDeviceIdentity;

                                ProgressView progress = new ProgressView();
                                AbstractProgress toDeviceProgress = null;
                                // The playlist and rating checkboxes map to the third and fourth
                                // arguments. For example, rating only gives (identify, trackList,
                                // null, true, convertPath).
                                if (selectType.IsCheckPlayList && selectType.IsCheckRatingList)
                                {
                                    toDeviceProgress = new iTunesToDevice(identify, trackList, playlisttrack, true, convertPath);
                                }
                                else if (selectType.IsCheckPlayList)
                                {
                                    toDeviceProgress = new iTunesToDevice(identify, trackList, playlisttrack, false, convertPath);
                                }
                                else if (selectType.IsCheckRatingList)
                                {
                                    toDeviceProgress = new iTunesToDevice(identify, trackList, null, true, convertPath);
                                }
                                else
                                {
                                    toDeviceProgress = new iTunesToDevice(identify, trackList, null, false, convertPath);
                                }

                                // The source identity is empty because the source is a library,
                                // not a device.
                                ProgressViewModel progressViewModel = new ProgressViewModel(toDeviceProgress,
                                    null, OperatingType.toDevice, "", identify, progress);
                                progress.DataContext = progressViewModel;
                                progress.Owner = MainViewManager.getInstence().MainWindowObject;
                                progress.ShowDialog();
                            }
                        }
                        break;
                    case RadioType.iTunesMediaType:
                        if (mediatypeVms != null)
                        {
                            List<iTunesAnalyze.Entity.Track> trackList = null;
                            // Apps are recognised by comparing SelectDistinguishedkind with
                            // AppleMediaKind.AppId cast to int. They come from GetAppInfoList, in
                            // the same track type as media.
                            if (mediatypeVms.SelectDistinguishedkind != (int)AppleMediaKind.AppId)
                            {
                                trackList = mediatypeVms.GetSelectTrackList();
                            }
                            else
                            {
                                trackList = mediatypeVms.GetAppInfoList();
                            }


                            if (trackList != null && trackList.Count > 0)
                            {
                                _winzardvm.WizardWindowObject.Close();
                                string identify = WinzardStepManager.getInstence().SelectDeviceIdentity;

                                AbstractProgress toDeviceProgress = null;
                                //转换版拷贝
                                string[] itunesTransFileList = new string[trackList.Count];
                                for (int i = 0; i < trackList.Count; ++i)
                                {
                                    itunesTransFileList[i] = trackList[i].Location;
                                }
                                if (mediatypeVms.SelectDistinguishedkind == (int)AppleMediaKind.AppId)
                                {

                                    // An app install needs the target device to be connected and
                                    // an application view model to be registered for it. Otherwise
                                    // nothing starts, and the wizard has already closed.
                                    IPod sDevice = CIPodManager.getInstence().GetCIPodByKey(identify);
                                    if (sDevice != null)
                                    {
                                        AppConfigPlist appConfig = new AppConfigPlist(sDevice);
                                        ApplicationViewModel appView = GetAppViewModel(identify);
                                        if (appView != null)
                                        {
                                            AppProgressView pView = new AppProgressView();

                                            //20120927 防止crash 而加
                                            CalrivioPodLib.Transfer.AppOperate.AbstractProgress appToDeviceProgress = new AppInstall(identify, itunesTransFileList.ToList(), ArchiveTypeEnum.IPhoneOS);
                                            // App installs use their own progress window and view
                                            // model types, owned by the main window.
                                            AppProgressViewModel appToDeviceProgressViewModel = new AppProgressViewModel(appToDeviceProgress, null, OperatingType.toDevice, "", identify, pView);
                                            pView.Owner = MainViewManager.getInstence().MainWindowObject;
                                            pView.DataContext = appToDeviceProgressViewModel;
                                            pView.ShowDialog();
                                        }
                                    }
                                }
                                else if (mediatypeVms.SelectDistinguishedkind == (int)AppleMediaKind.Book)
                                {

                                    if (itunesTransFileList != null && itunesTransFileList.Count() > 0)
                                    {
                                        // Apps leave toDeviceProgress null, so the shared dialog
                                        // further down opens only for books and other media.
                                        toDeviceProgress = new BookFileImporter(identify, itunesTransFileList);
                                    }

                                }
                                else if (mediatypeVms.IsCheck)
                                {
                                    // Other library kinds go through iTunesToDevice, with IsCheck
                                    // choosing the flagged constructor.
                                    toDeviceProgress = new iTunesToDevice(identify, trackList, null, true, convertPath);
                                }
                                else
                                {
                                    toDeviceProgress = new iTunesToDevice(identify, trackList, convertPath);
                                }

                                if (toDeviceProgress != null)
                                {
                                    ProgressView progress = new ProgressView();
                                    ProgressViewModel progressViewModel = new ProgressViewModel(toDeviceProgress,
                                        null, OperatingType.toDevice, "", identify, progress);
                                    progress.DataContext = progressViewModel;
                                    progress.Owner = MainViewManager.getInstence().MainWindowObject;
                                    progress.ShowDialog();
                                }
                            }
                        }
                        break;

                    case RadioType.Playlist:
                        // For a playlist from the library, the wizard closes before the playlists
                        // are checked, so an empty selection closes it with nothing started.
                        var playlistVms = Pages[1] as TransPlayListViewModel;
                        if (playlistVms != null)
                        {
                            _winzardvm.WizardWindowObject.Close();
                            var playlists = playlistVms.GetPlayList();
                            // The sorted track list is passed as the tracks, with the playlists
                            // alongside it. The playlist-rating checkbox sets the flag.
                            var playsort = playlistVms.GetiTunesPlayListTrack();
                            if (playlists != null && playlists.Count > 0)
                            {
                                string identify = WinzardStepManager.getInstence().SelectDeviceIdentity;
                                SelectTransTypeViewModel selectTypeRating = Pages[0] as SelectTransTypeViewModel;
                                AbstractProgress toDeviceProgress = null;
                                if (selectTypeRating.IsCheckPlaylistRating)
                                {
                                    toDeviceProgress = new iTunesToDevice(identify, playsort, playlists, true, convertPath);
                                }
                                else
                                {
                                    toDeviceProgress = new iTunesToDevice(identify, playsort, playlists, false, convertPath);
                                }

                                ProgressView progress = new ProgressView();
                                ProgressViewModel progressViewModel = new ProgressViewModel(toDeviceProgress,
                                    null, OperatingType.toDevice, "", identify, progress);
                                progress.DataContext = progressViewModel;
                                progress.Owner = MainViewManager.getInstence().MainWindowObject;
                                progress.ShowDialog();
                            }
                        }
                        break;
                }



            }
            catch (Exception ex)
            {
                // Failures are only logged; the wizard may already be closed.
                LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
            }
        }

        /// <summary>
        /// itunes传输到电脑
        /// </summary>
        private void iTuneslibToPc()
        {
            // Library to PC uses iTunesFileExporter, which takes no device identity, and writes
            // into WinzardToPcPath. Empty lists or an empty path stop without a message.
            var rdoType = WinzardStepManager.getInstence().RadioType;
            var mediatypeVms = Pages[5] as TransiTunesMediaViewModel;
            try
            {
                switch (rdoType)
                {
                    case RadioType.AllMedia:
                        if (mediatypeVms != null)
                        {
                            var trackList = mediatypeVms.AllMediaTrackInfoList();
                            // The selection is empty-checked first, then the path; the wizard
                            // closes only when both are present.
                            if (trackList != null && trackList.Count > 0)
                            {
                                //export 
                                string toPcPath = Properties.Settings.Default.WinzardToPcPath;
                                if (!string.IsNullOrEmpty(toPcPath))
                                {
                                    _winzardvm.WizardWindowObject.Close();
                                    AbstractProgress toPCProgress = new iTunesFileExporter(trackList,
                                            toPcPath, true);

                                    ProgressView progress = new ProgressView();

                                    ProgressViewModel progressViewModel = new ProgressViewModel(toPCProgress,
                                                                                                null,
                                                                                                OperatingType.toPC,
                                                                                                "",
                                                                                                progress);
                                    progress.DataContext = progressViewModel;

                                    progress.Owner = MainViewManager.getInstence().MainWindowObject;
                                    progress.ShowDialog();
                                }
                            }
                        }
                        break;
                    case RadioType.iTunesMediaType:
                        if (mediatypeVms != null)
                        {
                            var trackList = mediatypeVms.GetSelectTrackList();
                            if (trackList != null && trackList.Count > 0)
                            {
                                string toPcPath = Properties.Settings.Default.WinzardToPcPath;
                                if (!string.IsNullOrEmpty(toPcPath))
                                {
                                    _winzardvm.WizardWindowObject.Close();
                                    AbstractProgress toPCProgress = new iTunesFileExporter(trackList,
                                        toPcPath, true);
                                     
                                    ProgressView progress = new ProgressView();

                                    ProgressViewModel progressViewModel =
                                        new ProgressViewModel(toPCProgress,
                                                              null,
                                                              OperatingType.toPC,
                                                              "",
                                                              progress);
                                    progress.DataContext = progressViewModel;
                                    progress.Owner = MainViewManager.getInstence().MainWindowObject;
                                    progress.ShowDialog();
                                }
                            }
                        }
                        break;

                    case RadioType.Playlist:
                        var playlistVms = Pages[1] as TransPlayListViewModel;
                        if (playlistVms != null)
                        {
                            string toPcPath = Properties.Settings.Default.WinzardToPcPath;
                            if (!string.IsNullOrEmpty(toPcPath))
                            {

                                // The wizard closes before the playlist tracks are read, so an
                                // empty result closes it with nothing started.
                                _winzardvm.WizardWindowObject.Close();

                                var trackList = playlistVms.GetiTunesPlayListTrack();
                                if (trackList != null && trackList.Count > 0)
                                {
                                    AbstractProgress toPCProgress = new iTunesFileExporter(trackList, toPcPath,
                                        true);
                                     
                                    ProgressView progress = new ProgressView();
                                    ProgressViewModel progressViewModel =
                                        new ProgressViewModel(toPCProgress,
                                                              null,
                                                              OperatingType.toPC,
                                                              "",
                                                              progress);
                                    progress.DataContext = progressViewModel;
                                    progress.Owner = MainViewManager.getInstence().MainWindowObject;
                                    progress.ShowDialog();
                                }

                            }
                        }
                        break;

                }



            }
            catch (Exception ex)
            {
                LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
            }
        }

        /// <summary>
        /// 检测商业版提示
        /// </summary>
        /// <param name="winzardStep"></param>
        private bool CheckOpenInformationWindow(WinzardStepManager winzardStep)
        {
            // Returns true only for a non-Free, unregistered build whose transfer limit has been
            // reached. Free or registered builds return false with no dialog. Unregistered builds
            // always see the modal dialog, and the limit is read before it opens.
            bool result = false;
            SoftwareInfo regInfo = SoftwareInfo.getInstence();
            if (regInfo.ProgramBaseInfo.AppType != ProgramType.Free && !regInfo.IsRegister)
            {
                InformationWindow informationWindow = new InformationWindow();
                informationWindow.Owner = MainViewManager.getInstence().MainWindowObject;
                bool limitedCntStub = false;
                InformationViewModel informationViewModel; 
                if (winzardStep.WinzardType == WinzardType.Other_Device)
                {
                     // Device to device checks the limit for the pair of identities. Every other
                     // type checks the export limit of the source device.
                     limitedCntStub = TransLimitManager.IsReachToDeviceLimitedCnt(winzardStep.DeviceIdentity, winzardStep.SelectDeviceIdentity);
                    informationViewModel = new InformationViewModel(informationWindow, InformationType.harass, winzardStep.DeviceIdentity, winzardStep.SelectDeviceIdentity);
                }
                else
                {
                     limitedCntStub = TransLimitManager.IsReachExportLimitedCnt(winzardStep.DeviceIdentity);
                    informationViewModel = new InformationViewModel(informationWindow, InformationType.harass, TransferType.Export, winzardStep.DeviceIdentity);
                }
                informationWindow.DataContext = informationViewModel;
                informationWindow.ShowDialog();
                // On true the wizard is already closed here, so callers only need to stop.
                if (limitedCntStub)
                {
                    _winzardvm.WizardWindowObject.Close();
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// 传输视频/音频等媒体
        /// </summary>
        private void ToDeviceMedia(ProgressView progress, TransMediaTypeViewModel MediaTypeVm, List<Track> ExportTrackList, bool IsAllMedia)
        {
            #region get source/destination information
            // The wizard closes before any check, so any later path that finds an empty selection
            // ends with the wizard closed.
            string ssidentify = WinzardStepManager.getInstence().DeviceIdentity;
            string dsidentify = WinzardStepManager.getInstence().SelectDeviceIdentity;
            _winzardvm.WizardWindowObject.Close();
            AbstractProgress toDeviceProgress = null;
            #endregion

            // For AllMedia, the playlist checkbox picks BetweenDevicesWithPlaylist with the
            // source's playlists from GetPlayList; otherwise BetweenDevices runs on
            // Category_AllMedia. The rating checkbox adds the true flag in both cases.
            if (IsAllMedia)
            {
                var transType = Pages[0] as SelectTransTypeViewModel;
                if (transType.IsCheckPlayList && transType.IsCheckRatingList)
                {
                    List<Playlist> playlist = GetPlayList(MediaTypeVm);
                    toDeviceProgress = new BetweenDevicesWithPlaylist(ssidentify, dsidentify, ExportTrackList, playlist, true);
                }
                else if (transType.IsCheckPlayList)
                {
                    List<Playlist> playlist = GetPlayList(MediaTypeVm);
                    toDeviceProgress = new BetweenDevicesWithPlaylist(ssidentify, dsidentify, ExportTrackList, playlist);
                }
                else if (transType.IsCheckRatingList)
                {
                    toDeviceProgress = new BetweenDevices(ssidentify, dsidentify, ExportTrackList, Nodes.Category_AllMedia, true);
                }
                else
                {
                    toDeviceProgress = new BetweenDevices(ssidentify, dsidentify, ExportTrackList, Nodes.Category_AllMedia);
                }

                OpenProgressWindow(progress, ssidentify, dsidentify, toDeviceProgress);

            }
            else
            {
                if (MediaTypeVm.MediaTypeSelectEnum == LeftTreeNodesEnum.Category_Applications)
                {
                    //app
                    GetAppViewModel(ssidentify);
                    var appList = MediaTypeVm.GetAppInfoList();
                    if (appList != null && appList.Count > 0)
                    {
                        // The app config comes from the device found under dsidentify, the target,
                        // and supplies AppExportToDeviceType. If that device is missing, no dialog
                        // opens.
                        IPod sDevice = CIPodManager.getInstence().GetCIPodByKey(dsidentify);
                        IPod dDevice = CIPodManager.getInstence().GetCIPodByKey(ssidentify);
                        if (sDevice != null)
                        {
                            AppConfigPlist appConfig = new AppConfigPlist(sDevice);
                            CalrivioPodLib.Transfer.AppOperate.AbstractProgress appProgress = new AppBetweenPodInstall(ssidentify, dsidentify, appList, appConfig.AppExportToDeviceType);
                            AppProgressView appProgressView = new AppProgressView();

                            AppProgressViewModel appview = new AppProgressViewModel(appProgress, null, OperatingType.toDevice, ssidentify, dsidentify, appProgressView);
                            appProgressView.DataContext = appview;
                            appProgressView.Owner = MainViewManager.getInstence().MainWindowObject;
                            appProgressView.ShowDialog();
                        }
                    }
                }
                else if (MediaTypeVm.MediaTypeSelectEnum == LeftTreeNodesEnum.Category_iBooks)
                {
                    //book

                    if (ExportTrackList != null && ExportTrackList.Count > 0)
                    {
                        #region winzard传输
                        // Books need a target identity and go through BookBetweenDevice on
                        // Nodes.Books. The dialog is shown directly rather than through
                        // OpenProgressWindow, so no media list view model is passed.
                        if (!string.IsNullOrEmpty(dsidentify))
                        {
                            AbstractProgress bookProgress = null;


                            //拷贝
                            ProgressView pView = new ProgressView();

                            bookProgress = new BookBetweenDevice(ssidentify, dsidentify,
                                    ExportTrackList, Nodes.Books);

                            ProgressViewModel pViewModel = new ProgressViewModel(bookProgress,
                                                                          null, OperatingType.toDevice,
                                                                          ssidentify, dsidentify, pView);
                            pView.DataContext = pViewModel;
                            pView.Owner = MainViewManager.getInstence().MainWindowObject;
                            pView.ShowDialog();
                        }
                        #endregion
                    }
                    else
                    {
                        // With no book tracks, the default no-selection message shows, and the
                        // wizard has already closed.
                        CommonTool.NoSelectMessage();
                    }
                }
                else
                {
                    var transMediaView = Pages[0] as SelectTransTypeViewModel;


                    // Ringtones need their own node; all other media types use Nodes.Category_AllMedia.
                    Nodes medianode = Nodes.Category_AllMedia;
                    if (MediaTypeVm.MediaTypeSelectEnum == LeftTreeNodesEnum.Category_Ringtone)
                    {
                        medianode = Nodes.Category_Ringtone;
                    }


                    // IsCheck on the media page chooses the flagged BetweenDevices constructor.
                    if (MediaTypeVm.IsCheck)
                    {
                        toDeviceProgress = new BetweenDevices(ssidentify, dsidentify, ExportTrackList,
                        medianode, true);

                    }
                    else
                    {
                        toDeviceProgress = new BetweenDevices(ssidentify, dsidentify, ExportTrackList,
                                                             medianode);

                    }

                    OpenProgressWindow(progress, ssidentify, dsidentify, toDeviceProgress);
                }
            }
        }

        /// <summary>
        /// 打开进度窗口
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="sidentify"></param>
        /// <param name="didentify"></param>
        /// <param name="toDeviceProgress"></param>
        private void OpenProgressWindow(ProgressView progress, string sidentify, string didentify, AbstractProgress toDeviceProgress)
        {
            //如果devicelist存储设备传输
            MediaListViewModel mvModel = GetMediaViewModel(didentify);
            // Passes the target device's music list view model, or null when none is registered,
            // to the progress view model together with both identities.
            ProgressViewModel progressViewModel = new ProgressViewModel(toDeviceProgress, mvModel, OperatingType.toDevice, sidentify, didentify, progress);
            progress.DataContext = progressViewModel;
            progress.Owner = MainViewManager.getInstence().MainWindowObject;
            progress.ShowDialog();
        }

        /// <summary>
        /// 获取app相关ViewModel
        /// </summary>
        /// <param name="sidentify"></param>
        /// <returns></returns>
        private ApplicationViewModel GetAppViewModel(string sidentify)
        {
            // Looks up the device's controls in the DeviceViewModel singleton, then the entry
            // keyed by the localized text of Category_Applications. A missing device, a missing
            // key or an entry of another type gives null.
            ApplicationViewModel appViewModel = null;
            var deviceVm = DeviceViewModel.getInstence();
            if (deviceVm.DictionaryDeviceControl.ContainsKey(sidentify))
            {
                var deviceControls = deviceVm.DictionaryDeviceControl[sidentify];
                var appkey = LanguageResManager.GetResourceValue(LeftTreeNodesEnum.Category_Applications.ToString());
                if (deviceControls.ContainsKey(appkey))
                {
                    appViewModel = deviceControls[appkey] as ApplicationViewModel;
                }
            }
            return appViewModel;
        }

        /// <summary>
        /// 获取media相关ViewModel
        /// </summary>
        /// <param name="identify"></param>
        /// <returns></returns>
        private MediaListViewModel GetMediaViewModel(string identify)
        {
            // Same lookup as GetAppViewModel, keyed by the localized text of Category_Music. It
            // returns null when the device or key is absent or the entry is not a
            // MediaListViewModel.
            MediaListViewModel mlVm = null;
            var deviceVm = DeviceViewModel.getInstence();
            if (deviceVm.DictionaryDeviceControl.ContainsKey(identify))
            {
                var deviceControls = deviceVm.DictionaryDeviceControl[identify];
                var mediaKey = LanguageResManager.GetResourceValue(LeftTreeNodesEnum.Category_Music.ToString());
                if (deviceControls.ContainsKey(mediaKey))
                {
                    mlVm = deviceControls[mediaKey] as MediaListViewModel;
                }
            }
            return mlVm;
        }

        /// <summary>
        /// 获取播放列表
        /// </summary>
        /// <param name="MediaTypeVm"></param>
        /// <returns></returns>
        private List<Playlist> GetPlayList(TransMediaTypeViewModel MediaTypeVm)
        {
            // Returns the source device's user-defined and master playlists from TrackRepository.
            // An empty DeviceIdentity gives an empty list. On an exception, the error is logged
            // and whatever was collected so far is returned.
            List<Playlist> playlist = new List<Playlist>();
            try
            {
                TrackRepository trackRepository = TrackRepository.CreateInstence();
                string identify = WinzardStepManager.getInstence().DeviceIdentity;
                List<PlayListEntity> playlistEntity = null;
                if (!string.IsNullOrEmpty(identify))
                {
                    trackRepository.QueryMediaOrPlayList(identify, LeftTreeNodesEnum.Category_Playlist, false);
                    playlistEntity = trackRepository.PlayEntityList;
                }
                if (playlistEntity != null)
                {
                    foreach (var item in playlistEntity)
                    {
                        if (item.IsUserDefinedPlaylist || item.IsMaster)
                        {
                            playlist.Add(item._playlist);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
            }
            return playlist;
        }

        #endregion

        #region create navigation
        /// <summary>
        /// create Navigationbutton
        /// </summary>
        private void CreateNavigation()
        {
            // The crumbs are rebuilt from scratch on each call, so their order follows the step
            // alone. For example, Other_Device at WinzardFinishView with Playlist gives:
            // destination type, target device, Playlist, Output.
            MenuList.Clear();

             
            var recordWinzardStep = WinzardStepManager.getInstence().RecordWinzardStep;
            var winzardType = WinzardStepManager.getInstence().WinzardType;
             
            if (recordWinzardStep == WinzardStep.TransTypeView || recordWinzardStep == WinzardStep.DeviceTransTypeView)//传输选择
            {
                CreateSelectExportMenu(winzardType);
                if (winzardType == WinzardType.Other_Device)
                {

                    var transfertoDevice = new MenuCrumbsViewModel();

                    string did = WinzardStepManager.getInstence().SelectDeviceIdentity;
                    if (!string.IsNullOrEmpty(did))
                    {
                        // A target that is no longer connected leaves the name empty.
                        IPod ipod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(did);
                        string name = ipod != null ? ipod.DeviceInfo.DeviceName : "";
                        if (!string.IsNullOrEmpty(name))
                        {
                            // Straight and curly double quotes are removed from the device name
                            // before it is formatted into the localized title. An empty target
                            // identity still adds the crumb, with its title left unset.
                            name = name.Replace("\"", "").Replace("“", "").Replace("”", "");
                        }
                        transfertoDevice.MenuTitle = string.Format(
                        LanguageResManager.GetResourceValue("iWizard_Menu_toOtherDevice"), name);
                    }
                    MenuList.Add(transfertoDevice); 
                }
                var Vm = Pages[0] as SelectTransTypeViewModel;
                // Type selection refreshes its tips each time the crumbs are built at this step.
                Vm.LoadTipsMessage();
            }
            else if (recordWinzardStep == WinzardStep.DeviceSelect)//选择设备
            {
                CreateSelectExportMenu(winzardType);
            }
            else if (recordWinzardStep == WinzardStep.PlayListView || recordWinzardStep == WinzardStep.MediaTypeView)//播放列表
            {
                CreateSelectExportMenu(winzardType);
                var selectionMenu = new MenuCrumbsViewModel();

                if (recordWinzardStep == WinzardStep.PlayListView)
                {
                    selectionMenu.MenuTitle = LanguageResManager.GetResourceValue("iWizard_Menu_Playlist");
                }
                else
                {
                    selectionMenu.MenuTitle = LanguageResManager.GetResourceValue("iWizard_Menu_SelectItem");
                }
                MenuList.Add(selectionMenu);
            }
            else if (recordWinzardStep == WinzardStep.WinzardFinishView)//winzard完成
            {
                CreateSelectExportMenu(winzardType);
                if (winzardType == WinzardType.Other_Device)
                {
                    var transfertoDevice = new MenuCrumbsViewModel();
                    string did = WinzardStepManager.getInstence().SelectDeviceIdentity;
                    if (!string.IsNullOrEmpty(did))
                    {
                        IPod ipod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(did);
                        string name = ipod != null ? ipod.DeviceInfo.DeviceName : "";
                        if (!string.IsNullOrEmpty(name))
                        {
                            name = name.Replace("\"", "").Replace("“", "").Replace("”", "");
                        }
                        transfertoDevice.MenuTitle = string.Format(
                        LanguageResManager.GetResourceValue("iWizard_Menu_toOtherDevice"), name);
                    }
                    MenuList.Add(transfertoDevice); 
                }

                var rdoType = WinzardStepManager.getInstence().RadioType;
                // The selection crumb matches the RadioType in use; AllMedia adds none, since it
                // skips the selection page.
                if (rdoType == RadioType.MediaType || rdoType == RadioType.iTunesMediaType)
                {
                    var selectionMenu = new MenuCrumbsViewModel();
                    selectionMenu.MenuTitle = LanguageResManager.GetResourceValue("iWizard_Menu_SelectItem");
                    MenuList.Add(selectionMenu); 
                }
                else if (rdoType == RadioType.Playlist)
                {
                    var selectionMenu = new MenuCrumbsViewModel();
                    selectionMenu.MenuTitle = LanguageResManager.GetResourceValue("iWizard_Menu_Playlist");
                    MenuList.Add(selectionMenu); 
                }
                var outputMenu = new MenuCrumbsViewModel();
                outputMenu.MenuTitle = LanguageResManager.GetResourceValue("iWizard_Menu_Output");
                MenuList.Add(outputMenu);
            }
            else if (recordWinzardStep == WinzardStep.WinzardStartView)
            {
                MenuList.Clear();
            }

        }

        /// <summary>
        /// create select export menu
        /// </summary>
        /// <param name="winzardType"></param>
        private void CreateSelectExportMenu(WinzardType winzardType)
        {
            // First crumb, naming the destination. Known types use localized text; anything else
            // uses the enum name with underscores turned into spaces, so Some_Type becomes Some
            // Type.
            var transTotype = new MenuCrumbsViewModel();
            if (winzardType == WinzardType.iTunes_Library)
            {
                transTotype.MenuTitle = LanguageResManager.GetResourceValue("iWizard_Menu_iTunesLibrary");//"to iTunes Library";
            }
            else if (winzardType == WinzardType.PC_Folder)
            {
                transTotype.MenuTitle = LanguageResManager.GetResourceValue("iWizard_Menu_toPc");// "to PC files";
            }
            else if (winzardType == WinzardType.Other_Device)
            {
                transTotype.MenuTitle =LanguageResManager.GetResourceValue("iWizard_Menu_toDevice");// "to Device";
            }
            else
            {
                transTotype.MenuTitle = winzardType.ToString().Replace("_", " ");
            }
            MenuList.Add(transTotype);
        }

        #endregion

        #region Methods

        /// <summary>
        /// OK btn command
        /// </summary>
        private void OkCommandMethod()
        {
            // OK advances like Next. OK and Cancel are hidden even when NextWizardPage does not
            // move.
            NextWizardPage();
            OKButtonVisibility = Visibility.Collapsed;
            CancelButtonVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// cancel btn command
        /// </summary>
        private void CancelCommandMethod()
        {
            // Hides both buttons, then closes the wizard window only when one is attached.
            OKButtonVisibility = Visibility.Collapsed;
            CancelButtonVisibility = Visibility.Collapsed;
            if (_winzardvm.WizardWindowObject != null)
            {
                _winzardvm.WizardWindowObject.Close();
            }
        }

        #endregion
    }
}
