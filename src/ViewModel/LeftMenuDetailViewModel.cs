/*
 * Backs one entry of the left-hand menu tree, either for a connected device page or for the iTunes
 * library page. It exposes the fields of a MainMenuEntity as bindable properties and builds the
 * right-click command list, and those commands plus the drop command lead to Import, Export,
 * Delete, ImportToiTunes, ToDevice, Reload or a wizard. Each action finds its page view model in
 * DeviceViewModel's per-device dictionary, keyed first by IdentifyKey and then by MenuTitle, and
 * collects the selected items from that page. It then passes an AirSync check and a registration
 * gate where the branch has them, and hands a transfer object to a modal progress window owned by
 * the main window. MenuResKey chooses the branch in every action. SoftwareInfo decides which
 * commands are offered and whether the trial-limit window appears before a transfer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Forms;
using System.Threading;
using System.Windows.Controls;

using TransferUI.Utilities;
using ToolsHelper.RegisterInfo;
using CalrivioPodLib.Transfer.Entity;
using TransferUI.Model.Entity;
using CalrivioPodLib;
using System.Windows.Input;


namespace TransferUI.ViewModel
{
    /// <summary>
    /// Wraps one MainMenuEntity and reads and writes all bindable values straight through to it,
    /// without keeping copies. Two view models built on the same entity therefore see each other's
    /// changes, but only the one whose setter ran raises PropertyChanged. The class holds no device
    /// state of its own: device lookups go to CIPodManager and page lookups go to the shared
    /// DeviceViewModel each time an action runs.
    /// </summary>
    public class LeftMenuDetailViewModel : ViewModelBase
    {

        #region 字段(Fields)
        /// <summary>
        /// The entity behind every property. It is assigned once in the constructor and never
        /// replaced, so IdentifyKey, MenuTitle and MenuResKey, which drive every lookup and switch
        /// below, always come from this one object.
        /// </summary>
        private readonly MainMenuEntity _menuItem;        
        /// <summary>
        /// Built on the first read of Commands and then kept. The list therefore reflects
        /// MenuResKey and the registration state at that first read, and later changes to either do
        /// not rebuild it.
        /// </summary>
        private ObservableCollection<CommandViewModel> _commands;        
        /// <summary>
        /// Shared singleton whose DictionaryDeviceControl maps a device identity to an inner
        /// dictionary of page view models keyed by menu title. Every page helper below searches it
        /// except GetiTunesLibViewModel, which goes through the main window instead.
        /// </summary>
        private DeviceViewModel _devicesViewModel = DeviceViewModel.getInstence();
        #endregion 字段(Fields)
        /// <summary>
        /// Only stores the entity. The command list and the drop command are created on first
        /// access, not here.
        /// </summary>
        public LeftMenuDetailViewModel(MainMenuEntity MenuItem)
        {
            this._menuItem = MenuItem;
        }


        #region 属性(Properties)      
        
		/// <summary>
        /// 拖拽功能相关属性
        /// </summary>
        public DeviceViewModel DevicesViewModel
        {
            get { return _devicesViewModel; }
            // Replacing this object redirects every later page lookup made by the Get...ViewModel
            // helpers. No change notification is raised for it.
            set { _devicesViewModel = value; }
        }                
        /// <summary>
        /// 设备ID属性
        /// </summary>
        public string IdentifyKey
        {
            // Serves as the outer key of DictionaryDeviceControl, as the key for
            // CIPodManager.GetCIPodByKey, and as the source device identity handed to transfer
            // objects and registration gates.
            get { return _menuItem.IdentifyKey; }
            set
            {
                _menuItem.IdentifyKey = value;
                OnPropertyChanged("IdentifyKey");
            }
        }
        /// <summary>
        /// 菜单图片属性
        /// </summary>
        public string MenuIcon
        {
            get { return _menuItem.MenuIcon; }
            set
            {
                _menuItem.MenuIcon = value;
                OnPropertyChanged("MenuIcon");
            }
        }        
        /// <summary>
        /// 菜单标题属性
        /// </summary>
        public string MenuTitle
        {
            // The title doubles as the inner dictionary key for page lookups. Renaming it through
            // this setter makes every later Get...ViewModel call, including GetMediaViewModel for
            // a target device, look under the new title.
            get { return _menuItem.TitleName; }
            set
            {
                _menuItem.TitleName = value;
                OnPropertyChanged("MenuTitle");
            }
        }
        /// <summary>
        /// 菜单关键词
        /// 用来切换不同的菜单资源，如Category_FileSystem为"文件系统"英文关键词
        /// 点击左侧树ILabel控件的事件中有用到
        /// </summary>
        public TransferUI.Utilities.LeftTreeNodesEnum MenuResKey
        {
            // Chooses the branch in CreateCommands, OnDrop, ImportToiTunes, ToPlayList, ToDevice,
            // Reload, Import, Export, Delete and GetToNodes. A value that a given switch does not
            // list makes that action do nothing.
            get { return _menuItem.ResKeyName; }
            set
            {
                _menuItem.ResKeyName = value;
                OnPropertyChanged("MenuResKey");
            }
        }
        /// <summary>
        /// 菜单的文件个数
        /// </summary>
        public string ContentCount
        {
            // Count is kept as text on the entity, so whatever string is set here is shown as is.
            get { return _menuItem.FilesCount; }
            set
            {
                _menuItem.FilesCount = value;
                OnPropertyChanged("ContentCount");
            }
        }
        /// <summary>
        /// 菜单是否选中属性
        /// </summary>
        public bool IsSelected
        {
            // Stored on the entity. In ToDevice's iTunes branch, the selected entry of the
            // library's LeftMenuCollection is found through this kind of flag and decides the
            // target node.
            get { return _menuItem.SelectMenu; }
            set
            {
                _menuItem.SelectMenu = value;
                OnPropertyChanged("IsSelected");
            }
        }    
        /// <summary>
        /// 菜单文件个数的可见性属性
        /// </summary>
        public Visibility VisibilityContentCount
        {
            get { return _menuItem.VisibilityFileCount; }
            set
            {
                _menuItem.VisibilityFileCount = value;
                OnPropertyChanged("VisibilityContentCount");
            }
        }
        /// <summary>
        /// 用来表示是否需要计算文件树的个数
        /// </summary>
        public bool IsCalculateFileCount
        {
            get { return _menuItem.IsCalculate; }
            set
            {
                _menuItem.IsCalculate = value;
                OnPropertyChanged("IsCalculateFileCount");
            }
        } 
        /// <summary>
        /// 菜单右键命令集合
        /// </summary>
        public ObservableCollection<CommandViewModel> Commands
        {
            get
            {
                // Created only when the backing field is still null, so every later read returns
                // the same ObservableCollection instance. Items added to or removed from that
                // collection are seen by the bound menu, but the list is never recomputed from
                // MenuResKey.
                if (_commands == null)
                {
                    //创建铵键集合
                    List<CommandViewModel> cmds = this.CreateCommands();
                    //重新组装到集合中
                    _commands = new ObservableCollection<CommandViewModel>(cmds);
                }
                return _commands;
            }
        } 
        private ICommand _dropCommand;
        /// <summary>
        /// 拖拽命令
        /// </summary>
        public ICommand DropCommand
        {
            get
            {
                if (_dropCommand == null)
                {
                    // A RelayCommand with only an execute action is created on first read.
                    // Assigning DropCommand replaces it and raises a change notification, and the
                    // getter then returns the assigned value even when it is null, because null
                    // makes the next read create a fresh RelayCommand.
                    _dropCommand = new RelayCommand(OnDrop);
                }
                return this._dropCommand;
            }
            set { _dropCommand = value; this.OnPropertyChanged("DropCommand"); }
        }

        #endregion 属性(Properties)

        #region 方法(Methods)

        /// <summary>
        /// 菜单右键命令方法
        /// 创建右键菜单的命令
        /// </summary>
        /// <returns></returns>
        private List<CommandViewModel> CreateCommands()
        {
            // SoftwareInfo decides two things here. IsNeedRegister chooses between the longer set
            // with wizard, add, toitunes, topc and topod/toDevice and the shorter set with import,
            // export and delete. ProgramBaseInfo.AppName chooses whether the to-device entry uses
            // the key topod or toDevice; both keys run ToDevice.
            SoftwareInfo swInfo = SoftwareInfo.getInstence();
            // Entries appear in the order they are added. For Category_Summary, with
            // IsNeedRegister true the list is wizard, reload, add; with it false the list is
            // reload alone.
            List<CommandViewModel> cmds = new List<CommandViewModel>();
            // Menu kinds with no case here, such as Category_FileSystem, fall through and get an
            // empty list, so their context menu has no entries.
            switch (this.MenuResKey)
            {
                #region 概要界面右键菜单
                case LeftTreeNodesEnum.Category_Summary:
                    if (swInfo.IsNeedRegister)
                    {
                        // Each CommandViewModel gets an empty first argument, a key string and a
                        // RelayCommand. The lambda captures this instance, so the command keeps
                        // this view model reachable for as long as the menu holds the command.
                        cmds.Add(new CommandViewModel("", "wizard", new RelayCommand(param =>
                        {
                            this.OpenWizard(iWizardOpenSource.Devices);//打开快速向导
                        })));
                    }
                    // Reload is added for every menu kind this switch handles, whatever the
                    // registration state; only the entries around it depend on IsNeedRegister.
                    cmds.Add(new CommandViewModel("", "reload", new RelayCommand(param =>
                    {
                        this.Reload();
                    })));
                    if (swInfo.IsNeedRegister)
                    {
                        cmds.Add(new CommandViewModel("", "add", new RelayCommand(param =>
                        {
                            this.Import(); //传人选择文件的方法
                        })));
                    }
                    break;
                #endregion 概要界面右键菜单

                #region 播放列表菜单
                // Playlist menus with IsNeedRegister true get wizard, reload, add, delete,
                // toitunes, topc and one to-device entry. With it false they get reload, import,
                // export and delete, where import runs the same Import method as add.
                case LeftTreeNodesEnum.Category_Playlist:
                    if (swInfo.IsNeedRegister)
                    {
                        cmds.Add(new CommandViewModel("", "wizard", new RelayCommand(param =>
                        {
                            this.OpenWizard(iWizardOpenSource.Devices);//打开快速向导
                        })));
                    }
                    cmds.Add(new CommandViewModel("", "reload", new RelayCommand(param =>
                        {
                            this.Reload();
                        })));
                    if (swInfo.IsNeedRegister)
                    {
                        cmds.Add(new CommandViewModel("", "add", new RelayCommand(param => { this.Import(); })));
                        cmds.Add(new CommandViewModel("", "delete", new RelayCommand(param =>
                        {
                            this.Delete();//删除
                        })));
                        cmds.Add(new CommandViewModel("", "toitunes", new RelayCommand(param =>
                        {
                            this.ImportToiTunes();//传入iTunes
                        })));
                        cmds.Add(new CommandViewModel("", "topc", new RelayCommand(param =>
                        {
                            this.Export();//传出电脑
                        })));
                        // Only the app names iPodTransfer and DemoiPodTransfer use the key topod.
                        // Every other app name uses toDevice, and both keys run the same ToDevice
                        // method.
                        if (swInfo.ProgramBaseInfo.AppName == AppNameEnum.iPodTransfer || swInfo.ProgramBaseInfo.AppName == AppNameEnum.DemoiPodTransfer)
                        {
                            cmds.Add(new CommandViewModel("", "topod", new RelayCommand(param =>
                            {
                                this.ToDevice();//传入USB设备
                            })));
                        }
                        else
                        {
                            cmds.Add(new CommandViewModel("", "toDevice", new RelayCommand(param =>
                            {
                                this.ToDevice();//传入USB设备
                            })));
                        }
                    }
                    else
                    {
                        cmds.Add(new CommandViewModel("", "import", new RelayCommand(param => { this.Import(); })));
                        cmds.Add(new CommandViewModel("", "export", new RelayCommand(param => { this.Export(); })));
                        cmds.Add(new CommandViewModel("", "delete", new RelayCommand(param =>
                        {
                            this.Delete();
                        })));
                    }
                    break;
                #endregion 播放列表右键菜单

                #region 音乐，视频右键菜单
                // The nine media kinds below share one command set. Category_iBooks is included
                // here and in ImportToiTunes and Delete, while OnDrop, ToPlayList and ToDevice
                // give iBooks a separate case or leave it out.
                case LeftTreeNodesEnum.Category_Music:                               //音乐
                case LeftTreeNodesEnum.Category_Movies:                              //电影
                case LeftTreeNodesEnum.Category_TVShow:                              //电视节目
                case LeftTreeNodesEnum.Category_MusicVideo:                          //音乐视频
                case LeftTreeNodesEnum.Category_PodCasts:                            //播客
                case LeftTreeNodesEnum.Category_iTunesU:                             //iTunes Ｕ
                case LeftTreeNodesEnum.Category_iBooks:                              //iBooks
                case LeftTreeNodesEnum.Category_Audiobook:                           //有声读物  
                case LeftTreeNodesEnum.Category_Ringtone:                            //铃声 
                    // Same pattern as the playlist case: wizard only when IsNeedRegister is true,
                    // then reload, then either the long register set or import, export and delete.
                    if (swInfo.IsNeedRegister)
                    {
                        cmds.Add(new CommandViewModel("", "wizard", new RelayCommand(param =>
                        {
                            this.OpenWizard(iWizardOpenSource.Devices);//打开快速向导
                        })));
                    }
                    cmds.Add(new CommandViewModel("", "reload", new RelayCommand(param =>
                    {
                        this.Reload();
                    })));

                    if (swInfo.IsNeedRegister)
                    {
                        cmds.Add(new CommandViewModel("", "add", new RelayCommand(param =>
                        {
                            this.Import();
                        })));
                        cmds.Add(new CommandViewModel("", "delete", new RelayCommand(param =>
                        {
                            this.Delete();
                        })));
                        cmds.Add(new CommandViewModel("", "toitunes", new RelayCommand(param =>
                        {
                            this.ImportToiTunes();
                        })));
                        cmds.Add(new CommandViewModel("", "topc", new RelayCommand(param =>
                        {
                            this.Export();
                        })));
                        if (swInfo.ProgramBaseInfo.AppName == AppNameEnum.iPodTransfer || swInfo.ProgramBaseInfo.AppName == AppNameEnum.DemoiPodTransfer)
                        {
                            cmds.Add(new CommandViewModel("", "topod", new RelayCommand(param =>
                            {
                                this.ToDevice();//传入USB设备
                            })));
                        }
                        else
                        {
                            cmds.Add(new CommandViewModel("", "toDevice", new RelayCommand(param =>
                            {
                                this.ToDevice();//传入USB设备
                            })));
                        }

                    }
                    else
                    {
                        cmds.Add(new CommandViewModel("", "import", new RelayCommand(param => { this.Import(); })));
                        cmds.Add(new CommandViewModel("", "export", new RelayCommand(param => { this.Export(); })));
                        cmds.Add(new CommandViewModel("", "delete", new RelayCommand(param =>
                        {
                            this.Delete();
                        })));
                    }
                    break;

                #endregion 音乐、视频右键菜单

                #region 照片菜单
                // Photos have no add or delete entry. They get reload and one export entry, keyed
                // topc when IsNeedRegister is true and export otherwise, and both run Export.
                case LeftTreeNodesEnum.Category_Photos://照片
                    if (swInfo.IsNeedRegister)
                    {
                        cmds.Add(new CommandViewModel("", "wizard", new RelayCommand(param =>
                        {
                            this.OpenWizard(iWizardOpenSource.Devices);//打开快速向导
                        })));
                    }
                    cmds.Add(new CommandViewModel("", "reload", new RelayCommand(param =>
                    {
                        this.Reload();
                    })));
                    if (swInfo.IsNeedRegister)
                    {
                        cmds.Add(new CommandViewModel("", "topc", new RelayCommand(param =>
                        {
                            this.Export();//传出电脑
                        })));
                    }
                    else
                    {
                        cmds.Add(new CommandViewModel("", "export", new RelayCommand(param => { this.Export(); })));
                    }
                    break;
                #endregion 照片菜单

                #region 语音备忘菜单
                // Voice memos offer delete and export but no add, in the order delete, topc when
                // IsNeedRegister is true and export, delete otherwise.
                case LeftTreeNodesEnum.Category_VoiceMemos://语音备忘
                    if (swInfo.IsNeedRegister)
                    {
                        cmds.Add(new CommandViewModel("", "wizard", new RelayCommand(param =>
                        {
                            this.OpenWizard(iWizardOpenSource.Devices);//打开快速向导
                        })));
                    }
                    cmds.Add(new CommandViewModel("", "reload", new RelayCommand(param =>
                    {
                        this.Reload();
                    })));
                    if (swInfo.IsNeedRegister)
                    {
                        cmds.Add(new CommandViewModel("", "delete", new RelayCommand(param =>
                        {
                            this.Delete();
                        })));
                        cmds.Add(new CommandViewModel("", "topc", new RelayCommand(param =>
                        {
                            this.Export();//传出电脑
                        })));
                    }
                    else
                    {
                        cmds.Add(new CommandViewModel("", "export", new RelayCommand(param => { this.Export(); })));
                        cmds.Add(new CommandViewModel("", "delete", new RelayCommand(param =>
                        {
                            this.Delete();
                        })));
                    }
                    break;
                #endregion 语音备忘菜单

                #region 应用程序菜单
                // Applications get the same shape as media, and every entry calls the shared
                // methods, which then take their Category_Applications branches.
                case LeftTreeNodesEnum.Category_Applications://应用程序
                    if (swInfo.IsNeedRegister)
                    {
                        cmds.Add(new CommandViewModel("", "wizard", new RelayCommand(param =>
                        {
                            this.OpenWizard(iWizardOpenSource.Devices);//打开快速向导
                        })));
                    }
                    cmds.Add(new CommandViewModel("", "reload", new RelayCommand(param =>
                    {
                        this.Reload();
                    })));

                    if (swInfo.IsNeedRegister)
                    {
                        cmds.Add(new CommandViewModel("", "add", new RelayCommand(param =>
                        {
                            this.Import();
                        })));
                        cmds.Add(new CommandViewModel("", "delete", new RelayCommand(param =>
                        {
                            this.Delete();
                        })));
                        cmds.Add(new CommandViewModel("", "toitunes", new RelayCommand(param =>
                        {
                            this.ImportToiTunes();//传入iTunes
                        })));
                        cmds.Add(new CommandViewModel("", "topc", new RelayCommand(param =>
                        {
                            this.Export();
                        })));
                        if (swInfo.ProgramBaseInfo.AppName == AppNameEnum.iPodTransfer || swInfo.ProgramBaseInfo.AppName == AppNameEnum.DemoiPodTransfer)
                        {
                            cmds.Add(new CommandViewModel("", "topod", new RelayCommand(param =>
                            {
                                this.ToDevice();//传入USB设备
                            })));
                        }
                        else
                        {
                            cmds.Add(new CommandViewModel("", "toDevice", new RelayCommand(param =>
                            {
                                this.ToDevice();//传入USB设备
                            })));
                        }
                    }
                    else
                    {
                        cmds.Add(new CommandViewModel("", "import", new RelayCommand(param => { this.Import(); })));
                        cmds.Add(new CommandViewModel("", "export", new RelayCommand(param => { this.Export(); })));
                        cmds.Add(new CommandViewModel("", "delete", new RelayCommand(param =>
                        {
                            this.Delete();
                        })));
                    }
                    break;
                #endregion 应用程序菜单

                #region iTunes右键菜单
                // The three iTunes library kinds use OpeniTunesWizard instead of OpenWizard. They
                // also get a to-device entry whatever IsNeedRegister is, unlike the device menus,
                // where to-device is part of the register-only set.
                case LeftTreeNodesEnum.Category_iTunesAllLib:                          //全部媒体
                case LeftTreeNodesEnum.Category_iTunesLib:                             //媒体资料库
                case LeftTreeNodesEnum.Category_iTunesLibPlayList:                     //播放列表
                    if (swInfo.IsNeedRegister)
                    {
                        cmds.Add(new CommandViewModel("", "wizard", new RelayCommand(param =>
                        {
                            this.OpeniTunesWizard(iWizardOpenSource.iTunes);//打开快速向导
                        })));
                    }
                    cmds.Add(new CommandViewModel("", "reload", new RelayCommand(param =>
                    {
                        this.Reload();
                    })));
                    if (swInfo.IsNeedRegister)
                    {
                        cmds.Add(new CommandViewModel("", "topc", new RelayCommand(param =>
                        {
                            this.Export();//传出电脑
                        })));
                    }
                    else
                    {
                        cmds.Add(new CommandViewModel("", "export", new RelayCommand(param => { this.Export(); })));
                    }
                    if (swInfo.ProgramBaseInfo.AppName == AppNameEnum.iPodTransfer || swInfo.ProgramBaseInfo.AppName == AppNameEnum.DemoiPodTransfer)
                    {
                        cmds.Add(new CommandViewModel("", "topod", new RelayCommand(param =>
                        {
                            this.ToDevice();//传入USB设备
                        })));
                    }
                    else
                    {
                        cmds.Add(new CommandViewModel("", "toDevice", new RelayCommand(param =>
                        {
                            this.ToDevice();//传入USB设备
                        })));
                    }
                    break;
                #endregion iTunes右键菜单
            }
            // Returned to the Commands getter, which wraps it once in an ObservableCollection.
            return cmds;
        }
        /// <summary>
        /// 打开快速向导
        /// </summary>
        /// <param name="iWizardOpen">向导从什么地方打开</param>
        private void OpenWizard(iWizardOpenSource iWizardOpen)
        {
            #region		申明区域        
            // Both locals are declared up front, as in OpeniTunesWizard.
            TransferUI.View.Windows.WizardWindow wizardWindow = null;
            ViewModel.WizardViewModel.WizardViewModel wizardWindowViewModel = null;
            #endregion	申明区域

            //记录当前向导是操作iTunes，还是操作设备.
            WinzardStepManager.getInstence().DeviceIdentity = this.IdentifyKey;

            // The device identity is already stored in the WinzardStepManager singleton at this
            // point, so it is in place when WizardViewModel is constructed on the next line.
            wizardWindow = new View.Windows.WizardWindow();
            // The two-argument constructor takes the window and the open source. OpeniTunesWizard
            // calls the overload with an extra true argument instead.
            wizardWindowViewModel = new ViewModel.WizardViewModel.WizardViewModel(wizardWindow, iWizardOpen);
            wizardWindow.DataContext = wizardWindowViewModel;
            //获取主窗口对象，向导窗口的父窗口设置为主窗口
            wizardWindow.Owner = MainViewManager.getInstence().MainWindowObject;
            // Modal and owned by the main window, so this call returns only after the wizard
            // closes.
            wizardWindow.ShowDialog();
        }
        /// <summary>
        /// Follows the same steps as OpenWizard, but sets the shared DeviceIdentity to empty
        /// instead of this menu's IdentifyKey and passes true to the WizardViewModel constructor.
        /// The command list in CreateCommands calls it for the three iTunes library kinds.
        /// </summary>
        private void OpeniTunesWizard(iWizardOpenSource iWizardOpen)
        {
            #region		申明区域        
            TransferUI.View.Windows.WizardWindow wizardWindow = null;
            ViewModel.WizardViewModel.WizardViewModel wizardWindowViewModel = null;
            #endregion	申明区域

            //记录当前向导是操作iTunes，还是操作设备.
            WinzardStepManager.getInstence().DeviceIdentity = "";

            wizardWindow = new View.Windows.WizardWindow();
            // The extra true argument selects the constructor overload that the iTunes library
            // menus use.
            wizardWindowViewModel = new ViewModel.WizardViewModel.WizardViewModel(wizardWindow, true, iWizardOpen);
            wizardWindow.DataContext = wizardWindowViewModel;
            //获取主窗口对象，向导窗口的父窗口设置为主窗口
            wizardWindow.Owner = MainViewManager.getInstence().MainWindowObject;
            wizardWindow.ShowDialog();
        }
        /// <summary>
        /// 菜单功能命令传入到设备
        /// </summary>
        /// <param name="inObject">拖拽对象</param>
        private void OnDrop(object inObject)
        {
            // The command parameter must be a WPF IDataObject. Any other object, or null, ends the
            // drop at once.
            System.Windows.IDataObject dataObject = inObject as System.Windows.IDataObject;
            if (dataObject == null)
                return;
            // Only file-drop data is read, without auto-conversion. A drop with no file list
            // leaves source null, and the check inside the dispatched action turns that into a
            // no-op.
            string[] source = dataObject.GetData(System.Windows.DataFormats.FileDrop, false) as string[];
            // The worker thread does no work of its own. Its body immediately marshals everything
            // back to the UI dispatcher with a blocking Invoke, so every dialog below runs on the
            // UI thread after the drop handler has already returned.
            Thread tLoad = new Thread(delegate()
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The device is looked up once per drop and may be null when it is no longer
                    // registered with the manager. The AirSync checks below treat a null pod as
                    // non-AirSync.
                    CalrivioPodLib.IPod pod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(IdentifyKey);
                    if (source != null && source.Length > 0)
                    {
                        // Only the media kinds, iBooks and Applications react to a drop. Summary,
                        // Playlist, Photos, VoiceMemos and the iTunes library kinds fall through
                        // this switch and nothing happens.
                        switch (this.MenuResKey)
                        {
                            case LeftTreeNodesEnum.Category_Music:                               //音乐
                            case LeftTreeNodesEnum.Category_Movies:                              //电影
                            case LeftTreeNodesEnum.Category_TVShow:                              //电视节目
                            case LeftTreeNodesEnum.Category_MusicVideo:                          //音乐视频
                            case LeftTreeNodesEnum.Category_PodCasts:                            //播客
                            case LeftTreeNodesEnum.Category_iTunesU:                             //iTunes Ｕ
                            case LeftTreeNodesEnum.Category_Audiobook:                           //有声读物  
                            case LeftTreeNodesEnum.Category_Ringtone:                            //铃声
                                // The inner switch repeats the outer case list, so every outer
                                // case reaches the shared block. A break inside that block leaves
                                // only the inner switch, and the break after it leaves the outer
                                // one.
                                switch (this.MenuResKey)
                                {
                                    case LeftTreeNodesEnum.Category_Music:
                                    case LeftTreeNodesEnum.Category_Movies:
                                    case LeftTreeNodesEnum.Category_TVShow:
                                    case LeftTreeNodesEnum.Category_MusicVideo:
                                    case LeftTreeNodesEnum.Category_PodCasts:
                                    case LeftTreeNodesEnum.Category_iTunesU:
                                    case LeftTreeNodesEnum.Category_Audiobook:
                                    case LeftTreeNodesEnum.Category_Ringtone:
                                        {
                                            bool BIsAirSyncFlag = false ;

                                            // AirSync check: for an AirSync device,
                                            // CommonTool.CheckAirSyncProcess must return true or
                                            // nothing is imported. A non-AirSync device or a null
                                            // pod passes straight through.
                                            if (null != pod && pod.DeviceInfo.IsAirSync)
                                            {
                                                BIsAirSyncFlag = CommonTool.CheckAirSyncProcess();
                                            }
                                            else
                                            {
                                                BIsAirSyncFlag = true ;
                                            }
                                            
                                            if (false == BIsAirSyncFlag) { break; }

                                            // Registration gate: true means the trial import limit
                                            // for this device has been reached, so the import is
                                            // not started. For a registered or rdm-type program it
                                            // returns false without showing anything.
                                            if (this.CheckOpenInformationWindow(IdentifyKey, ShareViewModel.TransferType.Import))
                                            {
                                                break;
                                            }
                                            

                                            View.Dialog.ProgressView progressView = new View.Dialog.ProgressView();
                                            //设置进度框的父窗口为主窗口                        
                                            progressView.Owner = MainViewManager.getInstence().MainWindowObject;

                                            // Each dropped path becomes a TrackImportEntity with
                                            // IsVideo false and MediaTypeInt 0, kept in drop
                                            // order; for example, three dropped files give a
                                            // three-item list. The target category is not taken
                                            // from these fields but from MenuResKey on the next
                                            // lines.
                                            List<TrackImportEntity> trackImportList = source.Select(f => new TrackImportEntity()
                                            {
                                                FilePath = f,
                                                IsVideo = false,
                                                MediaTypeInt = 0
                                            }).ToList();

                                            // Conversion cache folder from the user settings,
                                            // trimmed of surrounding spaces, and handed to
                                            // whichever importer is chosen.
                                            string strCachePath = Properties.Settings.Default.ConvertCachePath.Trim();
                                            CalrivioPodLib.Transfer.MediaTrans.AbstractProgress abstractFileImporter = null;
                                            // As in the AirSync gate above, a device no longer
                                            // registered with the manager takes the plain importer,
                                            // which then fails each file as not connected.
                                            if (null != pod && pod.DeviceInfo.IsAirSync)
                                            {
                                                // The importer's target category is derived from
                                                // MenuResKey through
                                                // CommonTool.ConvertNodesEnumByName, and the same
                                                // derivation is used by Import and Delete for the
                                                // media kinds.
                                                abstractFileImporter = new CalrivioPodLib.Transfer.MediaTrans.AirSyncImporter(
                                                    IdentifyKey, trackImportList, CommonTool.ConvertNodesEnumByName(this.MenuResKey.ToString()), strCachePath);
                                            }
                                            else
                                            {
                                                abstractFileImporter = new CalrivioPodLib.Transfer.MediaTrans.FileImporter(
                                                    IdentifyKey, trackImportList, CommonTool.ConvertNodesEnumByName(this.MenuResKey.ToString()), strCachePath);
                                            }
                                            // The media page registered for this device and title
                                            // goes to ProgressViewModel together with the dialog.
                                            // It is null when no such page is registered or the
                                            // page is of another type.
                                            ProgressViewModel progressViewModel = new ProgressViewModel(abstractFileImporter, this.GetMediaViewModel(), OperatingType.Import, IdentifyKey,progressView);
                                            progressView.DataContext = progressViewModel;
                                            // Modal, so the dispatcher Invoke, and with it the
                                            // worker thread, stays blocked until this dialog
                                            // closes.
                                            progressView.ShowDialog();
                                        }
                                        break;
                                }
                                break;
                            // Books pass the same AirSync check and registration gate but skip the
                            // TrackImportEntity list and the cache path: BookFileImporter receives
                            // the raw dropped paths.
                            case LeftTreeNodesEnum.Category_iBooks://iBooks
                                {
                                    bool BIsAirSyncFlag = false ;

                                    if (null != pod && pod.DeviceInfo.IsAirSync)
                                    {
                                        BIsAirSyncFlag = CommonTool.CheckAirSyncProcess();
                                    }
                                    else
                                    {
                                        BIsAirSyncFlag = true ;
                                    }

                                    if (false == BIsAirSyncFlag) { break; }

                                    if (this.CheckOpenInformationWindow(IdentifyKey, ShareViewModel.TransferType.Import))
                                    {
                                        break;
                                    }

                                    View.Dialog.ProgressView progressView = new View.Dialog.ProgressView();
                                    // The dialog's owner is set after DataContext here, whereas
                                    // the media branch sets it first. Both are set before
                                    // ShowDialog, which is the point at which they take effect.
                                    CalrivioPodLib.Transfer.MediaTrans.AbstractProgress abstractProcedure
                                        = new CalrivioPodLib.Transfer.MediaTrans.BookFileImporter(this.IdentifyKey, source);
                                    ProgressViewModel pro = new ProgressViewModel(abstractProcedure, this.GetMediaViewModel(), OperatingType.Import, IdentifyKey, progressView);
                                    progressView.DataContext = pro;
                                    //设置进度框的父窗口为主窗口                        
                                    progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                                    progressView.ShowDialog();
                                }
                                break;
                            // Apps are installed only when the app page view model exists.
                            // GetAppViewModel also copies the transfer settings from the device's
                            // app plist onto that page, so ExportToPCType read below is current.
                            // This branch has no AirSync check.
                            case LeftTreeNodesEnum.Category_Applications://应用程序
                                ApplicationViewModel appVM = this.GetAppViewModel();
                                if (appVM != null)
                                {
                                    if (this.CheckOpenInformationWindow(IdentifyKey, ShareViewModel.TransferType.Import))
                                    {
                                        break;
                                    }
                                    View.Dialog.AppProgressView progressView = new View.Dialog.AppProgressView();
                                    // AppInstall gets this device, the dropped paths as a list and
                                    // the page's ExportToPCType. It runs in an AppProgressView
                                    // rather than the media ProgressView.
                                    CalrivioPodLib.Transfer.AppOperate.AbstractProgress abstractProcedure
                                        = new CalrivioPodLib.Transfer.AppOperate.AppInstall(IdentifyKey, source.ToList(),appVM.ExportToPCType);
                                    AppProgressViewModel pro = new AppProgressViewModel(abstractProcedure, appVM, OperatingType.Import, IdentifyKey, progressView);
                                    //设置进度框的父窗口为主窗口                        
                                    progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                                    progressView.DataContext = pro;
                                    progressView.ShowDialog();
                                }
                                break;                            
                        }
                    }
                }), new object[0]);
            });
            tLoad.Start();
        }
        /// <summary>
        /// 菜单功能命令传入iTunes。
        /// </summary>
        public void ImportToiTunes()
        {            
            // Sends the selected items of the current page to the folder from
            // CommonTool.ExportDefaultiTunesPath. Media kinds and iBooks read
            // MediaListViewModel.AllSelectTracks, playlists read PlaylistMediaTracks and
            // applications read ApplicationCollection, each filtered by IsSelected. An empty
            // selection shows the no-selection message.
            switch (this.MenuResKey)
            {
                case LeftTreeNodesEnum.Category_Music:                               //音乐
                case LeftTreeNodesEnum.Category_Movies:                              //电影
                case LeftTreeNodesEnum.Category_TVShow:                              //电视节目
                case LeftTreeNodesEnum.Category_MusicVideo:                          //音乐视频
                case LeftTreeNodesEnum.Category_PodCasts:                            //播客
                case LeftTreeNodesEnum.Category_iTunesU:                             //iTunes Ｕ
                case LeftTreeNodesEnum.Category_iBooks:                              //iBooks
                case LeftTreeNodesEnum.Category_Audiobook:                           //有声读物  
                case LeftTreeNodesEnum.Category_Ringtone:                           //铃声  
                    MediaListViewModel viewModel = this.GetMediaViewModel();
                    if (viewModel != null)
                    {
                        List<CalrivioPodLib.Parsers.iTunesDB.Track> trackList = null;
                        // Selection is taken from AllSelectTracks and reduced to the underlying
                        // Track objects, which are what the exporters below accept.
                        var tracks = viewModel.AllSelectTracks.Where(t => t.IsSelected).Select(t => t.TrackEntity.Track);
                        //如果查询到数据
                        if (tracks != null)
                        {
                            trackList = tracks.ToList();
                        }
                        if (trackList != null && trackList.Count() > 0)
                        {
                            // Passed as TransferType.Export, so the gate checks this device's
                            // export limit, even though the data goes into the library.
                            if (this.CheckOpenInformationWindow(IdentifyKey, ShareViewModel.TransferType.Export))
                            {
                                break;
                            }
                            View.Dialog.ProgressView progressView = new View.Dialog.ProgressView();

                            string pcPath = CommonTool.ExportDefaultiTunesPath();

                            CalrivioPodLib.Transfer.MediaTrans.AbstractProgress abstractProcedure = null;
                            // iBooks go through ExportiBookToiTunes, and every other media kind in
                            // this case shares iTunesLibExporter with the same arguments.
                            if (this.MenuResKey == LeftTreeNodesEnum.Category_iBooks)
                            {
                                abstractProcedure = new CalrivioPodLib.Transfer.MediaTrans.ExportiBookToiTunes(this.IdentifyKey, trackList, pcPath);
                            }
                            else
                            {
                                abstractProcedure = new CalrivioPodLib.Transfer.MediaTrans.iTunesLibExporter(this.IdentifyKey, trackList, pcPath);
                            }
                            // This ProgressViewModel overload takes no page view model, only the
                            // procedure, OperatingType.toiTunes, the device identity and the
                            // dialog.
                            ProgressViewModel pro = new ProgressViewModel(abstractProcedure, OperatingType.toiTunes, IdentifyKey, progressView);
                            progressView.DataContext = pro;
                            //设置进度框的父窗口为主窗口                        
                            progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                            progressView.ShowDialog();
                        }
                        else
                        {
                            CommonTool.NoSelectMessage();
                        }
                    }
                    break;
                case LeftTreeNodesEnum.Category_Playlist:                            //播放列表                        
                    PlayListViewModel playListVM = this.GetPlayListViewModel();
                    if (playListVM != null)
                    {
                        List<CalrivioPodLib.Parsers.iTunesDB.Track> trackList = null;
                        // Playlist exports read the tracks selected inside the playlist page and
                        // always use iTunesLibExporter, whatever their media types.
                        var tracks = playListVM.PlaylistMediaTracks.Where(t => t.IsSelected).Select(t => t.TrackEntity.Track);
                        //如果查询到数据
                        if (tracks != null)
                        {
                            trackList = tracks.ToList();
                        }
                        if (trackList != null && trackList.Count() > 0)
                        {
                            if (this.CheckOpenInformationWindow(IdentifyKey, ShareViewModel.TransferType.Export))
                            {
                                break;
                            }
                            View.Dialog.ProgressView progressView = new View.Dialog.ProgressView();

                            string pcPath = CommonTool.ExportDefaultiTunesPath();                            
                            CalrivioPodLib.Transfer.MediaTrans.iTunesLibExporter abstractProcedure = new CalrivioPodLib.Transfer.MediaTrans.iTunesLibExporter(this.IdentifyKey, trackList, pcPath);
                            ProgressViewModel pro = new ProgressViewModel(abstractProcedure, OperatingType.toiTunes, IdentifyKey, progressView);
                            progressView.DataContext = pro;
                            //设置进度框的父窗口为主窗口                        
                            progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                            progressView.ShowDialog();    
                        }
                        else
                        {
                            CommonTool.NoSelectMessage();
                        }
                    }
                    break;
                case LeftTreeNodesEnum.Category_Applications:                        //应用程序                        
                    ApplicationViewModel appViewModel = this.GetAppViewModel();
                    if (appViewModel != null)
                    {
                        // Apps are exported as their underlying ApplicationEntry objects,
                        // collected from the selected detail view models after the gate.
                        var selectedApps = appViewModel.ApplicationCollection.Where(a => a.IsSelected);
                        if (selectedApps != null && selectedApps.Count() > 0)
                        {
                            if (this.CheckOpenInformationWindow(IdentifyKey, ShareViewModel.TransferType.Export))
                            {
                                break;
                            }
                            List<CalrivioPodLib.Applications.ApplicationEntry> appList = new List<CalrivioPodLib.Applications.ApplicationEntry>();
                            foreach (var p in selectedApps)
                            {
                                appList.Add(p._applicationEntry);
                            }
                            CalrivioPodLib.IPod iPod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(IdentifyKey);
                            if (iPod != null)
                            {
                                // The export form comes from a freshly read AppConfigPlist of the
                                // device: AppExportToiTunesType is passed to ExportAppToiTunes.
                                // When the device is not registered with the manager, nothing is
                                // shown after the gate.
                                CalrivioPodLib.ConfigerPlists.AppConfigPlist appConfigPlist = new CalrivioPodLib.ConfigerPlists.AppConfigPlist(iPod);
                                View.Dialog.AppProgressView progressView = new View.Dialog.AppProgressView();
                                string pcPath = CommonTool.ExportDefaultiTunesPath();
                                CalrivioPodLib.Transfer.AppOperate.AbstractProgress abstractProcedure
                                    = new CalrivioPodLib.Transfer.AppOperate.ExportAppToiTunes(this.IdentifyKey, appList, pcPath, appConfigPlist.AppExportToiTunesType);
                                // Null is passed where other app transfers pass the app page view
                                // model.
                                AppProgressViewModel pro = new AppProgressViewModel(abstractProcedure, null, OperatingType.toiTunes, IdentifyKey, progressView);
                                //设置进度框的父窗口为主窗口                        
                                progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                                progressView.DataContext = pro;
                                progressView.ShowDialog();
                            }
                        }
                        else
                        {
                            CommonTool.NoSelectMessage();
                        }
                    }
                    break;
            }
            // Runs after every branch, including when nothing was selected, the limit was reached
            // or the menu kind has no case. The main window's IsToiTunesData becomes true, and
            // Reload later passes that flag to RefreshiTunesLibInfo for the library menus.
            MainWindowViewModel mvm = MainViewManager.getInstence().MainWindowVm;
            if (mvm != null)
            {
                mvm.IsToiTunesData = true;
            }
        }
        
        /// <summary>
        /// 菜单功能命令传入到播放列表中
        /// </summary>
        public void ToPlayList(string PlayListId)
        {
            // Created before the switch and used by whichever branch reaches ShowDialog. Menu
            // kinds other than the media kinds and Playlist return without showing it.
            View.Dialog.ProcedureView procedureWindow = new View.Dialog.ProcedureView();
            switch (this.MenuResKey)
            {
                case LeftTreeNodesEnum.Category_Music:                               //音乐
                case LeftTreeNodesEnum.Category_Movies:                              //电影
                case LeftTreeNodesEnum.Category_TVShow:                              //电视节目
                case LeftTreeNodesEnum.Category_MusicVideo:                          //音乐视频
                case LeftTreeNodesEnum.Category_PodCasts:                            //播客
                case LeftTreeNodesEnum.Category_iTunesU:                             //iTunes Ｕ
                case LeftTreeNodesEnum.Category_Audiobook:                           //有声读物
                case LeftTreeNodesEnum.Category_Ringtone:                            //铃声
                    MediaListViewModel viewModel = this.GetMediaViewModel();
                    if (viewModel != null)
                    {
                        // The selection is read before the playlist id is checked, so an empty id
                        // still costs the selection query but shows nothing.
                        List<CalrivioPodLib.Parsers.iTunesDB.Track> tracks = viewModel.AllSelectTracks.Where(t => t.IsSelected).Select(t => t.TrackEntity.Track).ToList();

                        // An empty or null playlist id ends the action silently, before the
                        // selection is checked, so no message appears in that case.
                        if (string.IsNullOrEmpty(PlayListId)) break; //如果播放列表的唯一标识为空，则失败

                        if (tracks != null && tracks.Count() > 0)
                        {
                            // long.Parse throws FormatException on a non-numeric id and
                            // OverflowException outside the long range; for example, "42" becomes
                            // 42 and is handed to AddTrackToList.
                            long playListId = long.Parse(PlayListId);

                            CalrivioPodLib.Transfer.MediaOperate.AbstractProcedure abstractProcedure = new CalrivioPodLib.Transfer.MediaOperate.AddTrackToList(IdentifyKey, tracks, playListId);
                            // The media page goes to ProcedureViewModel with the window. The
                            // Playlist branch below passes the playlist page instead, with the
                            // same AddTrackToList procedure.
                            ProcedureViewModel procedureViewMode = new ProcedureViewModel(abstractProcedure, viewModel, procedureWindow);
                            procedureWindow.DataContext = procedureViewMode;
                            //设置进度框的父窗口为主窗口                        
                            procedureWindow.Owner = MainViewManager.getInstence().MainWindowObject;
                            procedureWindow.ShowDialog();
                        }
                        else
                        {
                            CommonTool.NoSelectMessage();   ////弹出没选择文件错误提示框
                        }
                    }
                    break;
                case LeftTreeNodesEnum.Category_Playlist:                            //播放列表
                    PlayListViewModel playListVM = this.GetPlayListViewModel();
                    if (playListVM != null)
                    {
                        List<CalrivioPodLib.Parsers.iTunesDB.Track> tracks = playListVM.PlaylistMediaTracks.Where(t => t.IsSelected).Select(t => t.TrackEntity.Track).ToList();

                        if (string.IsNullOrEmpty(PlayListId)) break;

                        if (tracks != null && tracks.Count() > 0)
                        {
                            long playListId = long.Parse(PlayListId);

                            CalrivioPodLib.Transfer.MediaOperate.AbstractProcedure abstractProcedure = new CalrivioPodLib.Transfer.MediaOperate.AddTrackToList(IdentifyKey, tracks, playListId);
                            ProcedureViewModel procedureViewMode = new ProcedureViewModel(abstractProcedure, playListVM, procedureWindow);
                            procedureWindow.DataContext = procedureViewMode;
                            //设置进度框的父窗口为主窗口                        
                            procedureWindow.Owner = MainViewManager.getInstence().MainWindowObject;
                            procedureWindow.ShowDialog();
                        }
                        else
                        {
                            CommonTool.NoSelectMessage();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 菜单功能命令传入到设备
        /// 根据连接设备的个数，弹出不同的提示
        /// </summary>
        public void ToDevice()
        {
            // Moves the selection from this menu's device to another connected device. Candidates
            // are the connected devices, excluding this one and its counterpart identity, that
            // also have a tab button in the main window. The user then picks one in
            // SelectDeviceIdentify.
            string sIdentity = this.IdentifyKey;
            string dIdentity = "";
            // Serial numbers of connected devices from ConnDevicesManager. A null or empty list
            // goes straight to the no-device tip in the outer else.
            List<string> devicesIdentityList = ConnDevicesManager.getInstence().ConnDevicesSerialnumberList;
            if (devicesIdentityList != null && devicesIdentityList.Count > 0)
            {
                List<string> connDeviceIdentityList = new List<string>();
                TransferUI.View.MainWindow mw = TransferUI.Utilities.MainViewManager.getInstence().MainWindowObject;
                // The main window's view model is read here but used only inside the loop below,
                // which runs only when another connected device exists.
                TransferUI.ViewModel.MainWindowViewModel mainVm = mw.DataContext as TransferUI.ViewModel.MainWindowViewModel;

                String querydevice = "";
                // The counterpart identity toggles the DeviceBaseInfo.WIFI marker: if this
                // identity contains it, every occurrence is removed, otherwise it is appended. For
                // example, an identity X yields X plus the marker, and X plus the marker yields X.
                // Both are then excluded, so neither link of this device is offered as a target.
                if (sIdentity.Contains(CalrivioPodLib.CPod.DeviceBaseInfo.WIFI))
                {
                    querydevice = sIdentity.Replace(CalrivioPodLib.CPod.DeviceBaseInfo.WIFI, "");
                }
                else
                {
                    querydevice = sIdentity + CalrivioPodLib.CPod.DeviceBaseInfo.WIFI; //添加wifi尾缀。   
                }



                // Deferred query over the connected list; Count and the loop below each evaluate
                // it again, which is harmless because the list is not changed in between.
                var devices = devicesIdentityList.Where(c => c != sIdentity && c != querydevice);

                if (devices != null && devices.Count() > 0)
                {
                    foreach (var item in devices)
                    {
                        // A connected device counts as a target only if some tab button in the
                        // main window's TabButtonControlList has its DeviceIdentity.
                        var deviceTabButton = mainVm.TabButtonControlList.Where(t => t.DeviceIdentity == item);
                        if (deviceTabButton != null && deviceTabButton.Count() > 0)
                        {
                            connDeviceIdentityList.Add(item);
                        }
                    }
                }
                // When no eligible target remains, the same tip is shown as when no devices are
                // connected at all.
                if (connDeviceIdentityList != null && connDeviceIdentityList.Count > 0)
                {
                    switch (this.MenuResKey)                    //从表单拖拽零散文件从电脑到设备
                    {
                        case LeftTreeNodesEnum.Category_Music:                               //音乐
                        case LeftTreeNodesEnum.Category_Movies:                              //电影
                        case LeftTreeNodesEnum.Category_TVShow:                              //电视节目
                        case LeftTreeNodesEnum.Category_MusicVideo:                          //音乐视频
                        case LeftTreeNodesEnum.Category_PodCasts:                            //播客
                        case LeftTreeNodesEnum.Category_iTunesU:                             //iTunes Ｕ
                        case LeftTreeNodesEnum.Category_Audiobook:                           //有声读物
                        case LeftTreeNodesEnum.Category_Ringtone:                            //铃声
                            // Selected tracks of this device's media page are moved by
                            // BetweenDevices into the node GetToNodes derives from MenuResKey; for
                            // example, Category_Movies maps to Nodes.Category_Movies.
                            MediaListViewModel viewModel = this.GetMediaViewModel();
                            if (viewModel != null)
                            {
                                List<CalrivioPodLib.Parsers.iTunesDB.Track> trackList = viewModel.AllSelectTracks.Where(t => t.IsSelected).Select(t => t.TrackEntity.Track).ToList();
                                if (trackList != null && trackList.Count() > 0)
                                {
                                    // The picker appears only when ToDeviceSelectViewModel reports
                                    // IsTwoDevices. Otherwise, or when the user does not confirm,
                                    // the result is empty and the check on the next line ends the
                                    // action without a message.
                                    dIdentity = SelectDeviceIdentify(connDeviceIdentityList);
                                    if (string.IsNullOrEmpty(dIdentity)) break; //说明被选设备兼没有选择任一！
                                    // This overload takes the source and target identities and
                                    // checks the to-device trial limit for that pair.
                                    if (this.CheckOpenInformationWindow(IdentifyKey, dIdentity))
                                    {
                                        break;
                                    }

                                        CalrivioPodLib.Transfer.MediaTrans.AbstractProgress abstractToDevice = null;
                                        View.Dialog.ProgressView progressView = new View.Dialog.ProgressView();
                                        CalrivioPodLib.CommonEnum.Nodes toNodes = GetToNodes();

                                        abstractToDevice = new CalrivioPodLib.Transfer.MediaTrans.BetweenDevices(IdentifyKey, dIdentity, trackList, toNodes);

                                        // The target device's media page, looked up under this
                                        // same MenuTitle, is handed over together with both
                                        // identities and OperatingType.toDevice.
                                        ProgressViewModel pro = new ProgressViewModel(abstractToDevice, this.GetMediaViewModel(dIdentity), OperatingType.toDevice, IdentifyKey, dIdentity, progressView);
                                        progressView.DataContext = pro;
                                        //设置进度框的父窗口为主窗口                        
                                        progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                                        progressView.ShowDialog();                                    
                                }
                                else
                                {
                                    CommonTool.NoSelectMessage();
                                }
                            }
                            break;
                        case LeftTreeNodesEnum.Category_iBooks://iBooks
                            MediaListViewModel mediaListviewModel = this.GetMediaViewModel();
                            if (mediaListviewModel != null)
                            {
                                List<CalrivioPodLib.Parsers.iTunesDB.Track> trackList = mediaListviewModel.AllSelectTracks.Where(t => t.IsSelected).Select(t => t.TrackEntity.Track).ToList();
                                if (trackList != null && trackList.Count() > 0)
                                {
                                    dIdentity = SelectDeviceIdentify(connDeviceIdentityList);
                                    if (string.IsNullOrEmpty(dIdentity)) break; //说明被选设备兼没有选择任一！
                                    if (this.CheckOpenInformationWindow(IdentifyKey, dIdentity))
                                    {
                                        break;
                                    }
                                    

                                    CalrivioPodLib.Transfer.MediaTrans.AbstractProgress abstractToDevice = null;                                      
                                    View.Dialog.ProgressView progressView = new View.Dialog.ProgressView();
                                    CalrivioPodLib.CommonEnum.Nodes toNodes = GetToNodes();
                                    // Books use BookBetweenDevice, with the target node from
                                    // GetToNodes, which maps Category_iBooks to
                                    // Category_BooksMedia.
                                    abstractToDevice = new CalrivioPodLib.Transfer.MediaTrans.BookBetweenDevice(IdentifyKey, dIdentity, trackList, toNodes);
                                    ProgressViewModel pro = new ProgressViewModel(abstractToDevice, this.GetMediaViewModel(dIdentity), OperatingType.toDevice, IdentifyKey, dIdentity, progressView);
                                    progressView.DataContext = pro;
                                    //设置进度框的父窗口为主窗口                        
                                    progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                                    progressView.ShowDialog();
                                }
                                else
                                {
                                    CommonTool.NoSelectMessage();
                                }
                            }
                            break;
                        // Selected library tracks are split by media type and sent to the chosen
                        // device in turn. Books and PDF books go first through BookFileImporter,
                        // then ringtones, then everything else, the last two through ImporterPart.
                        // Empty groups are skipped, and each non-empty group opens its own modal
                        // dialog in that order.
                        case LeftTreeNodesEnum.Category_iTunesAllLib://全部媒体
                        case LeftTreeNodesEnum.Category_iTunesLib://媒体资料库
                        case LeftTreeNodesEnum.Category_iTunesLibPlayList://播放列表
                            {
                                iTunesLibViewModel itunesLibVM = this.GetiTunesLibViewModel();
                                if (null != itunesLibVM)
                                {
                                    var selectedtracks = itunesLibVM.ITunesLibMediaTracks.Where(i => i.IsSelected);
                                    if (selectedtracks != null && selectedtracks.Count() > 0)
                                    {
                                        dIdentity = SelectDeviceIdentify(connDeviceIdentityList);
                                        if (string.IsNullOrEmpty(dIdentity)) break; //说明被选设备兼没有选择任一！
                                        // Only the target identity is passed here, and the import
                                        // limit of that device is checked, as for a plain import
                                        // into it.
                                        if (this.CheckiTunesOpenInformationWindow(dIdentity, ShareViewModel.TransferType.Import))
                                        {
                                            break;
                                        }

                                        // Every group below also requires this target pod. When
                                        // the target is no longer registered with the manager,
                                        // none of them runs, although the gate window may already
                                        // have been shown.
                                        CalrivioPodLib.IPod pod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(dIdentity);

                                        // Books are chosen by _mediaTypeInt equal to
                                        // MediaType.Book or MediaType.PdfBook, and only their
                                        // Location paths are passed on.
                                        string[] source = selectedtracks.Where(d => d._track._mediaTypeInt == (int)CalrivioPodLib.Parsers.iTunesDB.MediaType.Book || d._track._mediaTypeInt == (int)CalrivioPodLib.Parsers.iTunesDB.MediaType.PdfBook).Select(d => d.Location).ToArray();
                                        if (source != null && source.Count() > 0 && pod!=null)
                                        {
                                            // A target without IsSupportIBook gets a message
                                            // instead of a transfer, and the ringtone and other
                                            // groups below still run.
                                            if (pod.DeviceInfo.IsSupportIBook)
                                            {
                                                //添加图片文件到播放列表【iBooks】                                            
                                                CalrivioPodLib.Transfer.MediaTrans.AbstractProgress abstractiBookImporter
                                                = new CalrivioPodLib.Transfer.MediaTrans.BookFileImporter(dIdentity, source);

                                                var progressView = new View.Dialog.ProgressView();
                                                ProgressViewModel iBookImport = new ProgressViewModel(abstractiBookImporter, this.GetMediaViewModel(), OperatingType.toDevice, IdentifyKey, dIdentity, progressView);
                                                progressView.DataContext = iBookImport;
                                                //设置进度框的父窗口为主窗口                        
                                                progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                                                progressView.ShowDialog();
                                            }
                                            else
                                            {
                                                // The resource text is a format string that receives
                                                // the device name as {0} and the fixed word iBook as
                                                // {1}.
                                                string temp = String.Format(LanguageResManager.GetResourceValue("MSG_IMP_Device_Supported_Media"),
                                                    pod.DeviceInfo.DeviceName, "iBook");

                                                MessageViewModel message = new MessageViewModel(temp);
                                                message.MinBtnVisibility = Visibility.Hidden;

                                                View.Dialog.MessageView messageW = new View.Dialog.MessageView();
                                                messageW.DataContext = message;
                                                //设置进度框的父窗口为主窗口                        
                                                messageW.Owner = MainViewManager.getInstence().MainWindowObject;
                                                messageW.ShowDialog();
                                            }
                                        }

                                        //全部媒体的铃声
                                        var ringTone = selectedtracks.Where(d => d._track._mediaTypeInt == (int)CalrivioPodLib.Parsers.iTunesDB.MediaType.Ringtone).Select(
                                            d => new TrackImportEntity()
                                            {
                                                FilePath = d.Location,
                                                IsVideo = d._track.IsVideo,
                                                MediaTypeInt = d._track._mediaTypeInt,
                                                IsContainMediaType = true,
                                                Track = d._track
                                            }
                                        );
                                        // Ringtones carry their Track, IsVideo and media type with
                                        // IsContainMediaType set. They go to ImporterPart under
                                        // the Category_Ringtone name, which takes its media branch
                                        // there.
                                        if (ringTone != null && ringTone.Count() > 0 && pod!=null)
                                        {                                            
                                            //添加到设备
                                            ImporterPart(dIdentity, ringTone.ToList(), pod, LeftTreeNodesEnum.Category_Ringtone.ToString());
                                        }

                                        // Everything that is not a book, PDF book or ringtone
                                        // falls into this group. For example, a selection of 3
                                        // songs, 1 ringtone and 1 book gives one BookFileImporter
                                        // run with 1 path, one ringtone run with 1 track and one
                                        // run here with 3 tracks.
                                        var normalData = selectedtracks.Where(d => d._track._mediaTypeInt != (int)CalrivioPodLib.Parsers.iTunesDB.MediaType.Book 
                                            && d._track._mediaTypeInt != (int)CalrivioPodLib.Parsers.iTunesDB.MediaType.PdfBook 
                                            && !(d._track._mediaTypeInt == (int)CalrivioPodLib.Parsers.iTunesDB.MediaType.Ringtone)
                                            ).Select(
                                            d => new TrackImportEntity()
                                            {
                                                FilePath = d.Location,
                                                IsVideo = d._track.IsVideo,
                                                MediaTypeInt = d._track._mediaTypeInt,                                                
                                                IsContainMediaType = true,
                                                Track = d._track
                                            }
                                        );
                                       
                                        if (normalData != null && normalData.Count() > 0 && pod!=null)
                                        {
                                            //根据左菜单选择设置要转移目标设备表单
                                            var leftMenu = itunesLibVM.LeftMenuCollection.Where(i => i.IsSelected);
                                            CalrivioPodLib.CommonEnum.Nodes toNodes = CalrivioPodLib.CommonEnum.Nodes.Category_AllMedia;
                                            // The target node stays Category_AllMedia unless the
                                            // first selected entry of the library's
                                            // LeftMenuCollection has Distinguishedkind equal to
                                            // AppleMediaKind.AppId. In that case the name
                                            // Category_Applications makes ImporterPart take its
                                            // app-install branch.
                                            if (leftMenu != null && leftMenu.Count() > 0 && leftMenu.First()._menuItem.Distinguishedkind == (int)CalrivioPodLib.CommonEnum.AppleMediaKind.AppId)
                                            {
                                                toNodes = CalrivioPodLib.CommonEnum.Nodes.Category_Applications;
                                            }

                                            ImporterPart(dIdentity, normalData.ToList(), pod, toNodes.ToString());
                                        }
                                    }
                                    else
                                    {
                                        CommonTool.NoSelectMessage();
                                    }
                                }
                            }
                            break;
                        case LeftTreeNodesEnum.Category_Applications:                         //Applications
                            // GetAppViewModel also refreshes this page's transfer settings from
                            // this device's plist before the selection is read.
                            ApplicationViewModel appViewModel = this.GetAppViewModel();
                            if (appViewModel != null)
                            {
                                var selectedApps = appViewModel.ApplicationCollection.Where(a => a.IsSelected);
                                if (selectedApps != null && selectedApps.Count() > 0)
                                {
                                    dIdentity = SelectDeviceIdentify(connDeviceIdentityList);
                                    if (string.IsNullOrEmpty(dIdentity)) break; //说明被选设备兼没有选择任一！
                                    if (this.CheckOpenInformationWindow(IdentifyKey, dIdentity))
                                    {
                                        break;
                                    }
                                    List<CalrivioPodLib.Applications.ApplicationEntry> appList = new List<CalrivioPodLib.Applications.ApplicationEntry>();
                                    foreach (var p in selectedApps)
                                    {
                                        appList.Add(p._applicationEntry);
                                    }                                    
                                    View.Dialog.AppProgressView progressView = new View.Dialog.AppProgressView();
                                    // fromIPod is looked up by the chosen target identity and
                                    // toIPod by this menu's identity. The export-to-device setting
                                    // is then read from toIPod's plist, that is, from the device
                                    // the apps leave.
                                    CalrivioPodLib.IPod fromIPod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(dIdentity);
                                    CalrivioPodLib.IPod toIPod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(this.IdentifyKey);
                                    // If either device is not registered with the manager, the
                                    // progress view has been created but nothing is shown and no
                                    // message appears.
                                    if (fromIPod != null && toIPod != null)
                                    {
                                        CalrivioPodLib.ConfigerPlists.AppConfigPlist appConfigPlist = new CalrivioPodLib.ConfigerPlists.AppConfigPlist(toIPod);
                                        // AppBetweenPodInstall gets this device as the first
                                        // identity and the chosen device as the second, with the
                                        // selected ApplicationEntry list and the plist's
                                        // AppExportToDeviceType.
                                        CalrivioPodLib.Transfer.AppOperate.AbstractProgress abstractProcedure
                                            = new CalrivioPodLib.Transfer.AppOperate.AppBetweenPodInstall(IdentifyKey, dIdentity, appList, appConfigPlist.AppExportToDeviceType);
                                        AppProgressViewModel pro = new AppProgressViewModel(abstractProcedure, appViewModel, OperatingType.toDevice, IdentifyKey, dIdentity, progressView);
                                        //设置进度框的父窗口为主窗口                        
                                        progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                                        progressView.DataContext = pro;
                                        progressView.ShowDialog();
                                    }
                                }
                                else
                                {
                                    CommonTool.NoSelectMessage();
                                }
                            }
                            break;
                        // Playlist selections take the same BetweenDevices route as media.
                        // GetToNodes has no case for Category_Playlist, so the target node is
                        // Category_AllMedia.
                        case LeftTreeNodesEnum.Category_Playlist:                               //播放列表
                            PlayListViewModel playListViewModel = this.GetPlayListViewModel();
                            if (playListViewModel != null)
                            {
                                List<CalrivioPodLib.Parsers.iTunesDB.Track> trackList = null;
                                var tracks = playListViewModel.PlaylistMediaTracks.Where(t => t.IsSelected).Select(
                                    t => t.TrackEntity.Track);
                                //如果查询到数据
                                if (tracks != null)
                                {
                                    trackList = tracks.ToList();
                                }
                                if (trackList != null && trackList.Count() > 0)
                                {
                                    dIdentity = SelectDeviceIdentify(connDeviceIdentityList);
                                    if (string.IsNullOrEmpty(dIdentity)) break; //说明被选设备兼没有选择任一！
                                    if (this.CheckOpenInformationWindow(IdentifyKey, dIdentity))
                                    {
                                        break;
                                    }

                                    //将转移至播放列表的操作修改为转移元数据，不再区分MediaType
                                    CalrivioPodLib.Transfer.MediaTrans.AbstractProgress abstractToDevice = null;
                                    View.Dialog.ProgressView progressView = new View.Dialog.ProgressView();
                                    CalrivioPodLib.CommonEnum.Nodes toNodes = GetToNodes();

                                    abstractToDevice = new CalrivioPodLib.Transfer.MediaTrans.BetweenDevices(IdentifyKey, dIdentity, trackList, toNodes);
                                    // GetMediaViewModel(dIdentity) searches the target device
                                    // under this playlist menu's title and yields null unless the
                                    // page found there is a MediaListViewModel.
                                    ProgressViewModel pro = new ProgressViewModel(abstractToDevice, this.GetMediaViewModel(dIdentity), OperatingType.toDevice, IdentifyKey, dIdentity, progressView);
                                    progressView.DataContext = pro;
                                    //设置进度框的父窗口为主窗口                        
                                    progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                                    progressView.ShowDialog();

                                }
                                else
                                {
                                    CommonTool.NoSelectMessage();
                                }
                            }
                            break;
                    }

                }
                else
                {
                    this.NoSelectDevicesTips();
                }

            }
            else
            {
                this.NoSelectDevicesTips();
            }
            
        }
        /// <summary>
        /// 无选择Device的消息提示
        /// </summary>
        private void NoSelectDevicesTips()
        {
            // The three library menu kinds get their own resource text, and every other menu kind
            // gets Message_nothave_toDevices.
            if (this.MenuResKey == LeftTreeNodesEnum.Category_iTunesAllLib || this.MenuResKey == LeftTreeNodesEnum.Category_iTunesLib || this.MenuResKey == LeftTreeNodesEnum.Category_iTunesLibPlayList)
            {
                CommonTool.NoSelectMessage(LanguageResManager.GetResourceValue("Message_iTunes_nothave_toDevices"));
            }
            else 
            {
                CommonTool.NoSelectMessage(LanguageResManager.GetResourceValue("Message_nothave_toDevices"));
            }
            
        }

        /// <summary>
        /// 向设备导入数据，具体数据要由菜单决定，前面先把所有的类型找出来
        /// </summary>
        /// <param name="dIdentity">目标设备唯一标识（ID）</param>
        /// <param name="fileList">文件集合</param>
        private void ImporterPart(string dIdentity, List<TrackImportEntity> fileList, CalrivioPodLib.IPod pod, string mediaTypeInfo)
        {
            // Same AirSync check as the other import paths, here applied to the target pod that
            // the caller has already required to be non-null.
            bool BIsAirSyncFlag = false ;

            if (null != pod && pod.DeviceInfo.IsAirSync)
            {
                BIsAirSyncFlag = CommonTool.CheckAirSyncProcess();
            }
            else
            {
                BIsAirSyncFlag = true;
            }
            if (false == BIsAirSyncFlag) { return; }

            ProgressViewModel pro = null;
            CalrivioPodLib.Transfer.MediaTrans.AbstractProgress abstractToDevicesMediaTrans = null;
            View.Dialog.ProgressView progressView = new View.Dialog.ProgressView();

           
            // Any mediaTypeInfo other than the name of Category_Applications takes the media
            // branch. The callers in ToDevice pass Category_Ringtone, Category_AllMedia or
            // Category_Applications names.
            if (mediaTypeInfo != LeftTreeNodesEnum.Category_Applications.ToString())
            {
                //添加媒体文件至设备
                string convertCachePath = Properties.Settings.Default.ConvertCachePath.Trim();
                //将List<TrackImportEntity>转换为List<iTunesAnalyze.Entity.Track>
                List<iTunesAnalyze.Entity.Track> tracks = new List<iTunesAnalyze.Entity.Track>();
               
                // iTunesToDevice works from the library Track objects, so they are collected from
                // the entries in selection order.
                foreach (TrackImportEntity track in fileList)
                {
                    tracks.Add(track.Track);
                }
                // iTunesToDevice gets the target identity, the tracks, null and false for its
                // third and fourth arguments, and the trimmed cache path from the settings.
                abstractToDevicesMediaTrans = new CalrivioPodLib.Transfer.MediaTrans.iTunesToDevice(dIdentity, tracks, null, false, convertCachePath);
                // The source identity is passed empty here, unlike the device-to-device transfers,
                // and the target's media page under this menu title is handed over.
                pro = new ProgressViewModel(abstractToDevicesMediaTrans, this.GetMediaViewModel(dIdentity), OperatingType.toDevice, "", dIdentity, progressView);
                progressView.DataContext = pro;
                //设置进度框的父窗口为主窗口                        
                progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                progressView.ShowDialog();            
            }
            else
            {
                // The app branch installs from file paths: each entry's FilePath, which the caller
                // filled from the library Location, is collected in order.
                List<string> source = new List<string>();
                foreach (TrackImportEntity track in fileList)
                {
                    source.Add(track.FilePath);
                }
                //应用程序---最后希望由设备最终来决定导入到那个设备
                View.Dialog.AppProgressView appProgressView = new View.Dialog.AppProgressView();
                ApplicationViewModel appVM = null;
                // The target device's app page is looked up directly under this menu's title,
                // without the plist refresh that GetAppViewModel does. If it is missing or of
                // another type, nothing is installed and no message appears.
                if (DevicesViewModel.DictionaryDeviceControl.ContainsKey(dIdentity))
                {
                    var itemDic = DevicesViewModel.DictionaryDeviceControl[dIdentity];
                    if (itemDic.ContainsKey(MenuTitle))
                    {
                        appVM = itemDic[MenuTitle] as ApplicationViewModel;
                    }
                }
                if (appVM != null)
                {
                    CalrivioPodLib.Transfer.AppOperate.AbstractProgress abstractProcedure
                        = new CalrivioPodLib.Transfer.AppOperate.AppInstall(dIdentity, source,appVM.ExportToPCType);
                    AppProgressViewModel appPro = new AppProgressViewModel(abstractProcedure, appVM, OperatingType.toDevice, "", dIdentity, appProgressView);
                    //设置进度框的父窗口为主窗口                        
                    appProgressView.Owner = MainViewManager.getInstence().MainWindowObject;
                    appProgressView.DataContext = appPro;
                    appProgressView.ShowDialog();
                    appVM.RefreshApp(); // the progress adds installed apps to the page only for a device source
                }
            }
        }
        /// <summary>
        /// 菜单功能命令刷新
        /// </summary>
        protected void Reload()
        {
            // Each menu kind refreshes its own page view model, found by the same dictionary
            // lookup the actions use. The library kinds go through the main window instead.
            if (this.MenuResKey == LeftTreeNodesEnum.Category_VoiceMemos)
            {
                VoiceMemosViewModel viewModel = this.GetVoiceMemosViewModel();
                if (viewModel != null)
                {
                    viewModel.RefreshVoiceMemos();
                }
            }else if (this.MenuResKey==LeftTreeNodesEnum.Category_Summary)
            {
                // The summary page is expected to be a DeviceInfoViewModel registered under this
                // title for this device.
                DeviceInfoViewModel deviceInfo = this.GetDeviceInfoViewModel();
                deviceInfo.RefreshDeviceInfo();
            }
            else if (this.MenuResKey == LeftTreeNodesEnum.Category_Applications)
            {
                ApplicationViewModel appViewmodel = this.GetAppViewModel();
                appViewmodel.RefreshApp();
            }
            else if (this.MenuResKey == LeftTreeNodesEnum.Category_Playlist)
            {
                PlayListViewModel playViewmodel = this.GetPlayListViewModel();
                playViewmodel.RefreshPlayList();
            }
            else if (this.MenuResKey == LeftTreeNodesEnum.Category_iTunesLib || this.MenuResKey == LeftTreeNodesEnum.Category_iTunesAllLib || this.MenuResKey == LeftTreeNodesEnum.Category_iTunesLibPlayList)
            {
                iTunesLibViewModel itunesLibviewmodel = this.GetiTunesLibViewModel();
                bool isAudioBookPlayList = false;
                string AudioBook = LanguageResManager.GetResourceValue("iTunesLibrary_Menu_Audiobook");
                // The audiobook flag is set only when this entry's title equals the localized
                // iTunesLibrary_Menu_Audiobook text exactly, as a case-sensitive string
                // comparison.
                if (MenuTitle == AudioBook)
                {
                    isAudioBookPlayList = true;
                }

                MainWindowViewModel mvm = MainViewManager.getInstence().MainWindowVm;
                if (mvm != null)
                {
                    // The library refresh runs only when the main window view model exists. It
                    // passes this menu's identity, the audiobook flag and IsToiTunesData, which
                    // ImportToiTunes sets to true.
                    itunesLibviewmodel.RefreshiTunesLibInfo(IdentifyKey, isAudioBookPlayList, mvm.IsToiTunesData);
                }
            }
            else if (this.MenuResKey == LeftTreeNodesEnum.Category_Photos)
            {
                PhotosViewModel photo = this.GetPhotosViewModel();
                photo.ReLoadPhoto();
            }
            else
            {
                // Every remaining kind, such as the media categories, iBooks and FileSystem,
                // refreshes the MediaListViewModel under this title when there is one.
                MediaListViewModel viewModel = this.GetMediaViewModel();
                if (viewModel != null)
                {
                    viewModel.Refresh();
                }
            }
        }
        /// <summary>
        /// 菜单功能命令导入文件
        /// </summary>
        public void Import()
        {
            // Opens a multi-select file picker filtered to the types the device supports, then
            // runs the matching importer behind a modal progress dialog. The pod is looked up once
            // and used for the AirSync check, the filter and the choice of importer.
            string sessionStr = "";
            CalrivioPodLib.IPod pod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(IdentifyKey);

            switch (this.MenuResKey)
            {
                case LeftTreeNodesEnum.Category_Music:                               //音乐
                case LeftTreeNodesEnum.Category_Movies:                              //电影
                case LeftTreeNodesEnum.Category_TVShow:                              //电视节目
                case LeftTreeNodesEnum.Category_MusicVideo:                          //音乐视频
                case LeftTreeNodesEnum.Category_PodCasts:                            //播客
                case LeftTreeNodesEnum.Category_iTunesU:                             //iTunes Ｕ
                case LeftTreeNodesEnum.Category_Audiobook:                           //有声读物
                case LeftTreeNodesEnum.Category_Ringtone:                            //铃声
                    {
                        bool BIsAirSyncFlag = false ;
                        if (null != pod && pod.DeviceInfo.IsAirSync)
                        {
                            BIsAirSyncFlag = CommonTool.CheckAirSyncProcess();
                        }
                        else
                        {
                            BIsAirSyncFlag = true ;
                        }
                        
                        if (false == BIsAirSyncFlag) { break; }

                        OpenFileDialog openFileDialog = new OpenFileDialog();
                        openFileDialog.Multiselect = true;

                        // The filter pattern comes from GetSupportFilterFile for this menu kind
                        // and the device's IsSupportVideo, and is then formatted as
                        // label(pattern)|pattern with the localized menu name as label. For
                        // example, a pattern p and a label L give L(p)|p, one filter entry whose
                        // text shows the pattern.
                        sessionStr = ToolsHelper.Tool.CommonTools.GetSupportFilterFile(this.MenuResKey.ToString(), pod.DeviceInfo.IsSupportVideo);//支持的文件类型.                        
                        sessionStr = string.Format("{0}({1})|{2}", LanguageResManager.GetResourceValue(this.MenuResKey.ToString()), sessionStr, sessionStr);
                        openFileDialog.Filter = sessionStr;
                        // This is the WinForms OpenFileDialog, so only DialogResult.OK continues;
                        // cancelling ends the action.
                        if (openFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            String[] fileNames = openFileDialog.FileNames;

                            if (fileNames.Length > 0)
                            {
                                if (this.CheckOpenInformationWindow(IdentifyKey, ShareViewModel.TransferType.Import))
                                {
                                    break;
                                }
                                // Ringtones are converted with the device's ringtone options, which are asked for first.
                                if (this.MenuResKey == LeftTreeNodesEnum.Category_Ringtone && this.GetMediaViewModel() != null)
                                {
                                    this.GetMediaViewModel().DialogRingToneConfigWindow(IdentifyKey);
                                }
                                View.Dialog.ProgressView progressView = new View.Dialog.ProgressView();
                                // The layout defaults to Routine when the main window or its view
                                // model cannot be read. In Filter layout the media page reloads
                                // its filter before the importer is created.
                                ViewLayout viewLayout = ViewLayout.Routine;
                                View.MainWindow mw = MainViewManager.getInstence().MainWindowObject;
                                if (null != mw)
                                {
                                    MainWindowViewModel mainvm = mw.DataContext as MainWindowViewModel;
                                    if (null != mainvm)
                                    {
                                        viewLayout = mainvm.CurrViewlayout;
                                    }
                                }
                                if (viewLayout == ViewLayout.Filter)
                                {
                                    var viewModell = this.GetMediaViewModel();
                                    if (viewModell != null)
                                    {
                                        viewModell.LoadFilter();
                                    }
                                }
                                List<TrackImportEntity> trackImportList = fileNames.Select(f => new TrackImportEntity()
                                {
                                    FilePath = f,
                                    IsVideo = false,
                                    MediaTypeInt = 0
                                }).ToList();

                                string strCachePath = Properties.Settings.Default.ConvertCachePath.Trim();
                                CalrivioPodLib.Transfer.MediaTrans.AbstractProgress abstractFileImporter = null;
                                // AirSync devices import through AirSyncImporter and others
                                // through FileImporter, both with the category derived from
                                // MenuResKey and the trimmed cache path.
                                if (pod.DeviceInfo.IsAirSync)
                                {
                                    abstractFileImporter = new CalrivioPodLib.Transfer.MediaTrans.AirSyncImporter(
                                        IdentifyKey, trackImportList, CommonTool.ConvertNodesEnumByName(this.MenuResKey.ToString()), strCachePath);
                                }
                                else
                                {
                                    abstractFileImporter = new CalrivioPodLib.Transfer.MediaTrans.FileImporter(
                                        IdentifyKey, trackImportList, CommonTool.ConvertNodesEnumByName(this.MenuResKey.ToString()), strCachePath);
                                }
                                ProgressViewModel progressViewModel = new ProgressViewModel(abstractFileImporter, this.GetMediaViewModel(), OperatingType.Import, IdentifyKey, progressView);
                                progressView.DataContext = progressViewModel;
                                //设置进度框的父窗口为主窗口                        
                                progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                                progressView.ShowDialog();

                            }
                        }
                    }
                    break;
                // Books have no AirSync check. Their filter comes from GetSupportFile, and the
                // picked paths go straight to BookFileImporter.
                case LeftTreeNodesEnum.Category_iBooks://iBooks
                    {
                        OpenFileDialog openFileDialog = new OpenFileDialog();
                        openFileDialog.Multiselect = true;

                        bool isSupport = false;
                        bool bookOnly = false;
                        // GetSupportFile also fills bookOnly and isSupport through out parameters.
                        // Only its returned pattern is used to build the filter.
                        sessionStr = ToolsHelper.Tool.CommonTools.GetSupportFile(this.MenuResKey.ToString(),out bookOnly,out isSupport, pod.DeviceInfo.IsSupportVideo);//支持的文件类型.
                        sessionStr = string.Format("{0}({1})|{2}", LanguageResManager.GetResourceValue(this.MenuResKey.ToString()), sessionStr, sessionStr);
                        openFileDialog.Filter = sessionStr;
                        if (openFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            String[] fileNames = openFileDialog.FileNames;

                            if (fileNames.Length > 0)
                            {
                                if (this.CheckOpenInformationWindow(IdentifyKey, ShareViewModel.TransferType.Import))
                                {
                                    break;
                                }
                                View.Dialog.ProgressView progressView = new View.Dialog.ProgressView();
                                CalrivioPodLib.Transfer.MediaTrans.AbstractProgress abstractProcedure
                                    = new CalrivioPodLib.Transfer.MediaTrans.BookFileImporter(this.IdentifyKey, fileNames);
                                ProgressViewModel pro = new ProgressViewModel(abstractProcedure, this.GetMediaViewModel(), OperatingType.Import, IdentifyKey, progressView);
                                progressView.DataContext = pro;
                                //设置进度框的父窗口为主窗口                        
                                progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                                progressView.ShowDialog();
                            }
                        }
                    }
                    break;
                // Apps are picked from files and installed with AppInstall, using
                // AppExportToPCType from a freshly read AppConfigPlist of the device. Nothing is
                // shown when the app page or the device is missing.
                case LeftTreeNodesEnum.Category_Applications://应用程序
                    {
                        OpenFileDialog openFileDialog = new OpenFileDialog();
                        openFileDialog.Multiselect = true;

                        bool isSupport = false;
                        bool bookOnly = false;
                        sessionStr = ToolsHelper.Tool.CommonTools.GetSupportFile(this.MenuResKey.ToString(), out bookOnly, out isSupport, pod.DeviceInfo.IsSupportVideo);//支持的文件类型.
                        sessionStr = string.Format("{0}({1})|{2}", LanguageResManager.GetResourceValue(this.MenuResKey.ToString()), sessionStr, sessionStr);
                        openFileDialog.Filter = sessionStr;
                        if (openFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            String[] fileNames = openFileDialog.FileNames;
                            if (fileNames.Length > 0)
                            {
                                if (this.CheckOpenInformationWindow(IdentifyKey, ShareViewModel.TransferType.Import))
                                {
                                    break;
                                }
                                ApplicationViewModel appVM = this.GetAppViewModel();
                                CalrivioPodLib.IPod iPod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(IdentifyKey);
                                if (appVM != null && iPod != null)
                                {
                                    CalrivioPodLib.ConfigerPlists.AppConfigPlist appConfigPlist = new CalrivioPodLib.ConfigerPlists.AppConfigPlist(iPod);
                                    View.Dialog.AppProgressView progressView = new View.Dialog.AppProgressView();
                                    CalrivioPodLib.Transfer.AppOperate.AbstractProgress abstractProcedure
                                        = new CalrivioPodLib.Transfer.AppOperate.AppInstall(this.IdentifyKey, fileNames.ToList(), appConfigPlist.AppExportToPCType);
                                    AppProgressViewModel pro = new AppProgressViewModel(abstractProcedure, appVM, OperatingType.Import, IdentifyKey, progressView);
                                    //设置进度框的父窗口为主窗口                        
                                    progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                                    progressView.DataContext = pro;
                                    progressView.ShowDialog();
                                }
                            }
                        }
                    }
                    break;
                case LeftTreeNodesEnum.Category_Playlist:                            //播放列表
                    PlayListViewModel playListVM = this.GetPlayListViewModel();
                    PlayListDetailViewModel selectedPlaylist = this.GetSelectedPlaylist();
                    // Files can be added only to a selected playlist that is neither smart nor
                    // purchases and whose page exists. Otherwise a tip is shown, and when no
                    // playlist is selected nothing happens.
                    if (selectedPlaylist != null && !selectedPlaylist.IsSmartPlaylist && !selectedPlaylist.IsPurchases && playListVM != null)
                    {
                        OpenFileDialog openFileDialog = new OpenFileDialog();
                        openFileDialog.Multiselect = true;

                        // Playlist imports always use the all-media filter, whatever the playlist
                        // already holds, while the label still comes from the playlist menu's
                        // name.
                        sessionStr = ToolsHelper.Tool.CommonTools.GetSupportFilterFile("Category_AllMedia", pod.DeviceInfo.IsSupportVideo);//支持的文件类型.
                        sessionStr = string.Format("{0}({1})|{2}", LanguageResManager.GetResourceValue(this.MenuResKey.ToString()), sessionStr, sessionStr);
                        openFileDialog.Filter = sessionStr;
                        if (openFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            String[] fileNames = openFileDialog.FileNames;

                            if (fileNames.Length > 0)
                            {
                                if (this.CheckOpenInformationWindow(IdentifyKey, ShareViewModel.TransferType.Import))
                                {
                                    break;
                                }
                                //将文件转换成List集合
                                List<TrackImportEntity> trackImportList = fileNames.Select(f => new TrackImportEntity()
                                {
                                    FilePath = f,
                                    IsVideo = false,
                                    MediaTypeInt = 0
                                }).ToList();

                                string strCachePath = Properties.Settings.Default.ConvertCachePath.Trim();
                                CalrivioPodLib.Transfer.MediaTrans.AbstractProgress abstractFileImporter = null;
                                if (pod.DeviceInfo.IsAirSync)
                                {
                                    // The master playlist imports into Category_AllMedia alone.
                                    // Any other playlist also passes its Id through the longer
                                    // constructor overload, and the same split is made for both
                                    // importer types.
                                    if (selectedPlaylist.IsMaster)
                                    {
                                        abstractFileImporter = new CalrivioPodLib.Transfer.MediaTrans.AirSyncImporter(
                                          IdentifyKey, trackImportList, CalrivioPodLib.CommonEnum.Nodes.Category_AllMedia, strCachePath);
                                    }
                                    else
                                    {
                                        abstractFileImporter = new CalrivioPodLib.Transfer.MediaTrans.AirSyncImporter(
                                    IdentifyKey, trackImportList, CalrivioPodLib.CommonEnum.Nodes.Category_AllMedia, selectedPlaylist.Id, strCachePath);
                                    }
                                }
                                else
                                {
                                    if (selectedPlaylist.IsMaster)
                                    {
                                        abstractFileImporter = new CalrivioPodLib.Transfer.MediaTrans.FileImporter(
                                         IdentifyKey, trackImportList, CalrivioPodLib.CommonEnum.Nodes.Category_AllMedia,strCachePath);
                                    }
                                    else
                                    {
                                        abstractFileImporter = new CalrivioPodLib.Transfer.MediaTrans.FileImporter(
                                    IdentifyKey, trackImportList, CalrivioPodLib.CommonEnum.Nodes.Category_AllMedia, selectedPlaylist.Id, strCachePath);
                                    }

                                }

                                View.Dialog.ProgressView progressView = new View.Dialog.ProgressView();
                                // The trailing flag tells ProgressViewModel whether the master
                                // playlist is the target: its songs are then reloaded, otherwise
                                // the playlist page reloads the selected playlist.
                                ProgressViewModel pro = new ProgressViewModel(abstractFileImporter, playListVM, OperatingType.Import, IdentifyKey, progressView,selectedPlaylist.IsMaster);
                                progressView.DataContext = pro;
                                //设置进度框的父窗口为主窗口                        
                                progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                                progressView.ShowDialog();
                            }
                        }
                    }
                    else
                    {
                        string strTxt = "";
                        if (selectedPlaylist != null)
                        {
                            if (selectedPlaylist.IsSmartPlaylist)
                            {
                                strTxt = string.Format(LanguageResManager.GetResourceValue("Playlist_SmartPlaylist_Tips"),
                                selectedPlaylist.Name);
                            }
                            // When a playlist is both smart and purchases, the purchases text wins
                            // because it is assigned last.
                            if (selectedPlaylist.IsPurchases)
                            {
                                strTxt = string.Format(LanguageResManager.GetResourceValue("Playlist_PurchasesPlaylist_Tips"),
                                   selectedPlaylist.Name);
                            }

                            CommonTool.NoSelectMessage(strTxt);
                        }
                    }
                    break;
                // The summary page imports any supported media into Category_AllMedia, with the
                // label taken from the localized all-media resource. The progress dialog gets the
                // media page under this title, which is null unless that page is a
                // MediaListViewModel.
                case LeftTreeNodesEnum.Category_Summary:
                    {
                        bool BIsAirSyncFlag = false ;

                        if (null != pod && pod.DeviceInfo.IsAirSync)
                        {
                            BIsAirSyncFlag = CommonTool.CheckAirSyncProcess();
                        }
                        else
                        {
                            BIsAirSyncFlag = true;
                        }
                        if (false == BIsAirSyncFlag) { break; }

                        OpenFileDialog openFileDialog = new OpenFileDialog();
                        openFileDialog.Multiselect = true;

                        sessionStr = ToolsHelper.Tool.CommonTools.GetSupportFilterFile(CalrivioPodLib.CommonEnum.Nodes.Category_AllMedia.ToString(), pod.DeviceInfo.IsSupportVideo);//支持的文件类型.                        
                        sessionStr = string.Format("{0}({1})|{2}", LanguageResManager.GetResourceValue(CalrivioPodLib.CommonEnum.Nodes.Category_AllMedia.ToString()), sessionStr, sessionStr);
                        openFileDialog.Filter = sessionStr;
                        if (openFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            String[] fileNames = openFileDialog.FileNames;

                            if (fileNames.Length > 0)
                            {
                                if (this.CheckOpenInformationWindow(IdentifyKey, ShareViewModel.TransferType.Import))
                                {
                                    break;
                                }
                                View.Dialog.ProgressView progressView = new View.Dialog.ProgressView();
                                List<TrackImportEntity> trackImportList = fileNames.Select(f => new TrackImportEntity()
                                {
                                    FilePath = f,
                                    IsVideo = false,
                                    MediaTypeInt = 0
                                }).ToList();

                                string strCachePath = Properties.Settings.Default.ConvertCachePath.Trim();
                                CalrivioPodLib.Transfer.MediaTrans.AbstractProgress abstractFileImporter = null;
                                if (pod.DeviceInfo.IsAirSync)
                                {
                                    abstractFileImporter = new CalrivioPodLib.Transfer.MediaTrans.AirSyncImporter(
                                        IdentifyKey, trackImportList, CommonTool.ConvertNodesEnumByName(CalrivioPodLib.CommonEnum.Nodes.Category_AllMedia.ToString()), strCachePath);
                                }
                                else
                                {
                                    abstractFileImporter = new CalrivioPodLib.Transfer.MediaTrans.FileImporter(
                                        IdentifyKey, trackImportList, CommonTool.ConvertNodesEnumByName(CalrivioPodLib.CommonEnum.Nodes.Category_AllMedia.ToString()), strCachePath);
                                }
                                ProgressViewModel progressViewModel = new ProgressViewModel(abstractFileImporter, this.GetMediaViewModel(), OperatingType.Import, IdentifyKey, progressView);
                                progressView.DataContext = progressViewModel;
                                //设置进度框的父窗口为主窗口                        
                                progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                                progressView.ShowDialog();
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// 菜单功能命令导出文件
        /// </summary>
        public void Export()
        {
            // Each branch runs in the order selection, folder picker, registration gate, progress
            // dialog. The folder is therefore asked for before the limit check, and an empty
            // folder path ends the action silently.
            MediaListViewModel viewModel = this.GetMediaViewModel();
            string pcPath = "";
            CalrivioPodLib.Transfer.MediaTrans.AbstractProgress abstractProcedure = null;
            // One ProgressView is created up front and used by whichever branch shows it. The apps
            // branch uses its own AppProgressView instead.
            View.Dialog.ProgressView progressView = new View.Dialog.ProgressView();
            View.MainWindow mw = MainViewManager.getInstence().MainWindowObject;
            ProgressViewModel pro = null;
            if (this.MenuResKey == LeftTreeNodesEnum.Category_VoiceMemos)
            {
                VoiceMemosViewModel voiceMemosViewmodel = this.GetVoiceMemosViewModel();
                var trackList = voiceMemosViewmodel.VoiceMemosDetailCollection.Where(v => v.IsSelected).ToList();
                if (trackList != null && trackList.Count > 0)
                {
                    pcPath =CommonTool.folderDialog();
                    if ( false==string.IsNullOrEmpty(pcPath))
                    {
                        if (this.CheckOpenInformationWindow(IdentifyKey, ShareViewModel.TransferType.Export))
                        {
                            return;
                        }
                        List<CalrivioPodLib.Parsers.Recordings.RecordingEntry> recordingEntries = new List<CalrivioPodLib.Parsers.Recordings.RecordingEntry>();
                        foreach (var v in trackList)
                        {
                            // A memo whose Time is -1 stops the whole export. A message is shown
                            // and the list is cleared, so none of the selected memos is exported,
                            // not even those before it; for example, with memos A, B and C where B
                            // has Time -1, nothing is exported.
                            if (v.Time==-1)
                            {
                                MessageViewModel message = new MessageViewModel(
                                    LanguageResManager.GetResourceValue("MSG_VoiceM_Cannot_Export"), ButtonType.Ok);
                                View.Dialog.MessageView messageW = new View.Dialog.MessageView();
                                messageW.DataContext = message;
                                //设置进度框的父窗口为主窗口                        
                                messageW.Owner = MainViewManager.getInstence().MainWindowObject;
                                messageW.ShowDialog();
                                recordingEntries.Clear();
                                break;
                            }
                            recordingEntries.Add(v._recordEntry);
                        }
                        // Reached with an empty list only after the -1 case above, in which case
                        // no progress dialog opens.
                        if (recordingEntries != null && recordingEntries.Count > 0)
                        {                 
                            abstractProcedure = new CalrivioPodLib.Transfer.MediaTrans.RecordingExporter(
                                IdentifyKey, recordingEntries, pcPath);
                            pro = new ProgressViewModel(abstractProcedure, OperatingType.toPC, IdentifyKey, progressView);
                            progressView.DataContext = pro;
                            //设置进度框的父窗口为主窗口                        
                            progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                            progressView.ShowDialog();
                        }
                    }
                }
                else
                {
                    CommonTool.NoSelectMessage();
                }
            }
            else if (this.MenuResKey == LeftTreeNodesEnum.Category_Applications)//应用程序导出操作
            {
                #region 应用程序导出
                ApplicationViewModel appViewmodel = this.GetAppViewModel();
                System.Collections.ObjectModel.ObservableCollection<ApplicationDetailViewModel> appDetail = appViewmodel.ApplicationCollection;
                List<ApplicationDetailViewModel> appViewModelList = null;
                var appSelect = appDetail.Where(p => p.IsSelected);
                if (appSelect != null)
                {
                    appViewModelList = appSelect.ToList();
                }
                if (appViewModelList != null && appViewModelList.Count() > 0)
                {
                    pcPath = CommonTool.folderDialog();
                    if ( false==string.IsNullOrEmpty(pcPath))
                    {
                        if (this.CheckOpenInformationWindow(IdentifyKey, ShareViewModel.TransferType.Export))
                        {
                            return;
                        }
                        List<CalrivioPodLib.Applications.ApplicationEntry> appList = new List<CalrivioPodLib.Applications.ApplicationEntry>();
                        foreach (var p in appViewModelList)
                        {
                            appList.Add(p._applicationEntry);
                        }
                        CalrivioPodLib.IPod iPod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(this.IdentifyKey);
                        if (iPod != null)
                        {
                            CalrivioPodLib.ConfigerPlists.AppConfigPlist appConfigPlist = new CalrivioPodLib.ConfigerPlists.AppConfigPlist(iPod);
                            View.Dialog.AppProgressView appProgressView = new View.Dialog.AppProgressView();
                            // AppBackup receives the selected entries, the chosen folder and
                            // AppExportToPCType from the device's plist, and runs with the app
                            // page so that page can be updated.
                            CalrivioPodLib.Transfer.AppOperate.AbstractProgress appProgress
                                = new CalrivioPodLib.Transfer.AppOperate.AppBackup(this.IdentifyKey, appList, pcPath, appConfigPlist.AppExportToPCType);
                            AppProgressViewModel proViewModel = new AppProgressViewModel(appProgress, appViewmodel, OperatingType.toPC, IdentifyKey, appProgressView);
                            appProgressView.DataContext = proViewModel;
                            //设置进度框的父窗口为主窗口                        
                            appProgressView.Owner = MainViewManager.getInstence().MainWindowObject;
                            appProgressView.ShowDialog();
                        }
                    }
                }
                else
                {
                    CommonTool.NoSelectMessage();
                }
                #endregion 应用程序导出
            }
            else if (this.MenuResKey == LeftTreeNodesEnum.Category_Playlist)//播放列表导出操作
            {
                PlayListViewModel playListVMModel = this.GetPlayListViewModel();
                List<CalrivioPodLib.Parsers.iTunesDB.Track> trackList = null;                    
                
                var tracks = playListVMModel.PlaylistMediaTracks.Where(t => t.IsSelected).Select(
                    t => t.TrackEntity.Track);
                    //如果查询到数据
                if (tracks != null)
                {
                    trackList = tracks.ToList();
                }
                                
                if (trackList != null && trackList.Count() > 0)
                {
                    pcPath = CommonTool.folderDialog();
                    if ( false==string.IsNullOrEmpty(pcPath))
                    {
                        if (this.CheckOpenInformationWindow(IdentifyKey, ShareViewModel.TransferType.Export))
                        {
                            return;
                        }
                        abstractProcedure = new CalrivioPodLib.Transfer.MediaTrans.FileExporter(this.IdentifyKey, trackList, pcPath);
                        pro = new ProgressViewModel(abstractProcedure, OperatingType.toPC, IdentifyKey, progressView);
                        progressView.DataContext = pro;
                        //设置进度框的父窗口为主窗口                        
                        progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                        progressView.ShowDialog();
                       
                    }                                       
                }
                else
                {
                    CommonTool.NoSelectMessage();
                }
            }
            else if (this.MenuResKey == LeftTreeNodesEnum.Category_iTunesLibPlayList || this.MenuResKey == LeftTreeNodesEnum.Category_iTunesAllLib || this.MenuResKey == LeftTreeNodesEnum.Category_iTunesLib)
            {
                iTunesLibViewModel itunesLibVM = this.GetiTunesLibViewModel();
                if (null != itunesLibVM)
                {
                    var selectedtracks = itunesLibVM.ITunesLibMediaTracks.Where(i => i.IsSelected);
                    if (selectedtracks != null && selectedtracks.Count() > 0)
                    {
                        pcPath = CommonTool.folderDialog();
                        if ( false==string.IsNullOrEmpty(pcPath))
                        {                        
                            // Library export has no registration gate. It uses iTunesFileExporter
                            // with the library Track objects, the folder and a true flag.
                            var iTunesExportTracks = new List<iTunesAnalyze.Entity.Track>();
                            foreach (var p in selectedtracks)
                            {
                                iTunesExportTracks.Add(p._track);
                            }

                            abstractProcedure = new CalrivioPodLib.Transfer.MediaTrans.iTunesFileExporter(iTunesExportTracks, pcPath, true);
                            // No page view model and an empty identity are passed, because the
                            // source is the library rather than a device.
                            var pro2 = new ProgressViewModel(abstractProcedure, null, OperatingType.toPC, "",
                                progressView);
                            progressView.DataContext = pro2;
                            //设置进度框的父窗口为主窗口                        
                            progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                            progressView.ShowDialog();
                        }
                    }
                    else
                    {
                        CommonTool.NoSelectMessage();
                    }
                }

            }
            else if (this.MenuResKey == LeftTreeNodesEnum.Category_Photos) 
            {
                List<CalrivioPodLib.DCIMPhoto.PhotoInfo> photoList = new List<CalrivioPodLib.DCIMPhoto.PhotoInfo>();
                PhotosViewModel photo = this.GetPhotosViewModel();
                // Photo export reads PhotoCollection. Unlike the other branches, an empty
                // selection here shows no message.
                if (photo != null && photo.PhotoCollection != null)
                {
                    photoList = photo.PhotoCollection.Where(t => t.IsSelected).Select(t => t._photoInfo).ToList();
                    if (photoList != null && photoList.Count > 0)
                    {
                        pcPath = CommonTool.folderDialog();
                        if (false == string.IsNullOrEmpty(pcPath))
                        {
                            if (this.CheckOpenInformationWindow(IdentifyKey, ShareViewModel.TransferType.Export))
                            {
                                return;
                            }
                            abstractProcedure = new CalrivioPodLib.Transfer.MediaTrans.PhotoExporter(IdentifyKey, photoList, pcPath);
                            pro = new ProgressViewModel(abstractProcedure, OperatingType.toPC, IdentifyKey, progressView);
                            progressView.DataContext = pro;
                            //设置进度框的父窗口为主窗口                        
                            progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                            progressView.ShowDialog();
                        }
                    }
                }
               
            }
            else if (null != viewModel)
            {
                List<CalrivioPodLib.Parsers.iTunesDB.Track> trackList = null;

                // Every remaining menu kind needs its media page. In Filter layout the selection
                // comes from FilterMediaTracks, otherwise, in Routine or other layouts, from
                // AllSelectTracks.
                ViewLayout viewLayout = ViewLayout.Routine;
                if (null != mw)
                {
                    MainWindowViewModel mainvm = mw.DataContext as MainWindowViewModel;
                    if (null != mainvm)
                    {
                        viewLayout = mainvm.CurrViewlayout;
                    }
                }
                if (viewLayout == ViewLayout.Filter)
                {
                    var tracks = viewModel.FilterMediaTracks.Where(t => t.IsSelected).Select(t => t.TrackEntity.Track);
                    trackList = tracks.ToList();
                }
                else//Routine,EX
                {
                    var tracks = viewModel.AllSelectTracks.Where(t => t.IsSelected).Select(t => t.TrackEntity.Track);
                    trackList = tracks.ToList();
                }
                //如果查询到数据
                if (null != trackList && trackList.Count() > 0)
                {
                    pcPath = CommonTool.folderDialog();
                    if (string.IsNullOrEmpty(pcPath) == false)
                    {
                        if (this.CheckOpenInformationWindow(IdentifyKey, ShareViewModel.TransferType.Export))
                        {
                            return;
                        }
                        // The media kinds use FileExporter and iBooks use BooksExporter. Both give
                        // the dialog a ProgressViewModel with OperatingType.toPC and this device's
                        // identity.
                        switch (this.MenuResKey)
                        {
                            case LeftTreeNodesEnum.Category_Music:                           //音乐
                            case LeftTreeNodesEnum.Category_Movies:                          //电影
                            case LeftTreeNodesEnum.Category_TVShow:                          //电视节目
                            case LeftTreeNodesEnum.Category_MusicVideo:                       //音乐视频
                            case LeftTreeNodesEnum.Category_PodCasts:                            //播客
                            case LeftTreeNodesEnum.Category_iTunesU:                             //iTunes Ｕ
                            case LeftTreeNodesEnum.Category_Audiobook:                           //有声读物 
                            case LeftTreeNodesEnum.Category_Ringtone:                            //铃声
                                abstractProcedure = new CalrivioPodLib.Transfer.MediaTrans.FileExporter(this.IdentifyKey, trackList, pcPath);
                                pro = new ProgressViewModel(abstractProcedure, OperatingType.toPC, IdentifyKey, progressView);
                                progressView.DataContext = pro;
                                break;
                            case LeftTreeNodesEnum.Category_iBooks:                         //iBooks
                                abstractProcedure = new CalrivioPodLib.Transfer.MediaTrans.BooksExporter(this.IdentifyKey, trackList, pcPath);
                                pro = new ProgressViewModel(abstractProcedure, OperatingType.toPC, IdentifyKey, progressView);
                                progressView.DataContext = pro;
                                break;
                        }
                        //设置进度框的父窗口为主窗口                        
                        progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                        
                        progressView.ShowDialog();
                    }
                }
                else
                {
                    CommonTool.NoSelectMessage();
                }
            }
        }
        /// <summary>
        /// 菜单功能命令删除
        /// </summary>
        public void Delete()
        {
            // Each track and app branch asks CommonTool.ConfirmDelete with the count of selected
            // items, and declining ends the action. The AirSync check comes after that
            // confirmation.
            CalrivioPodLib.IPod pod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(IdentifyKey);

            CalrivioPodLib.Transfer.MediaOperate.AbstractProcedure abstractProcedure = null;
            View.Dialog.ProcedureView procedureWindow = new View.Dialog.ProcedureView();
            ProcedureViewModel procedureViewMode = null;
            switch (this.MenuResKey)
            {
                case LeftTreeNodesEnum.Category_Music:                               //音乐
                case LeftTreeNodesEnum.Category_Movies:                              //电影
                case LeftTreeNodesEnum.Category_TVShow:                              //电视节目
                case LeftTreeNodesEnum.Category_MusicVideo:                          //音乐视频
                case LeftTreeNodesEnum.Category_PodCasts:                            //播客
                case LeftTreeNodesEnum.Category_iTunesU:                             //iTunes Ｕ
                case LeftTreeNodesEnum.Category_iBooks:                              //iBooks
                case LeftTreeNodesEnum.Category_Audiobook:                           //有声读物
                case LeftTreeNodesEnum.Category_Ringtone:                           //铃声

                    MediaListViewModel viewModel = this.GetMediaViewModel();
                    if (viewModel != null)
                    {
                        List<CalrivioPodLib.Parsers.iTunesDB.Track> trackList = null;                        
                        var tracks = viewModel.AllSelectTracks.Where(t => t.IsSelected).Select(t => t.TrackEntity.Track);
                        //如果查询到数据
                        if (tracks != null)
                        {
                            trackList = tracks.ToList();
                        }

                        if (trackList != null && trackList.Count() > 0)
                        {
                            if (!CommonTool.ConfirmDelete(trackList.Count))
                            {
                                break;
                            }
                            else
                            {
                                bool BIsAirSyncFlag = false ;
                                if (null != pod && pod.DeviceInfo.IsAirSync)
                                {
                                    BIsAirSyncFlag = CommonTool.CheckAirSyncProcess();
                                }
                                else
                                {
                                    BIsAirSyncFlag = true ;
                                }
                                                               
                                if (false == BIsAirSyncFlag) { break; }

                                // DeleteTrack removes the selected tracks from the category
                                // derived from MenuResKey, and the media page goes to
                                // ProcedureViewModel with the window.
                                abstractProcedure = new CalrivioPodLib.Transfer.MediaOperate.DeleteTrack(this.IdentifyKey, trackList,CommonTool.ConvertNodesEnumByName(this.MenuResKey.ToString()));
                                procedureViewMode = new ProcedureViewModel(abstractProcedure, viewModel, procedureWindow);
                                procedureWindow.DataContext = procedureViewMode;
                                //设置进度框的父窗口为主窗口                        
                                procedureWindow.Owner = MainViewManager.getInstence().MainWindowObject;
                                procedureWindow.ShowDialog();
                            }
                        }
                        else
                        {
                            CommonTool.NoSelectMessage();   ////弹出没选择文件错误提示框
                        }
                    }
                    break;
                case LeftTreeNodesEnum.Category_Applications://应用程序
                    #region 应用程序删除

                    ApplicationViewModel appviewmodel = this.GetAppViewModel();
                    System.Collections.ObjectModel.ObservableCollection<ApplicationDetailViewModel> appDetail = appviewmodel.ApplicationCollection;
                    List<ApplicationDetailViewModel> appViewModelList = null;
                    var appSelect = appDetail.Where(p => p.IsSelected);
                    if (appSelect != null)
                    {
                        appViewModelList = appSelect.ToList();
                    }
                    if (appViewModelList != null && appViewModelList.Count() > 0)
                    {
                        if (!CommonTool.ConfirmDelete(appViewModelList.Count))
                        {
                            break;
                        }
                        else
                        {
                            List<CalrivioPodLib.Applications.ApplicationEntry> appList = new List<CalrivioPodLib.Applications.ApplicationEntry>();
                            foreach (var p in appViewModelList)
                            {
                                appList.Add(p._applicationEntry);
                            }
                            // App removal runs in a ProcedureView window driven by an
                            // AppProgressViewModel tagged OperatingType.Import. The app branch has
                            // no AirSync check.
                            View.Dialog.ProcedureView progressView = new View.Dialog.ProcedureView();
                            CalrivioPodLib.Transfer.AppOperate.AbstractProgress appRemoveProcedure
                                = new CalrivioPodLib.Transfer.AppOperate.AppRemove(this.IdentifyKey, appList);
                            AppProgressViewModel pro = new AppProgressViewModel(appRemoveProcedure, appviewmodel, OperatingType.Import, IdentifyKey, progressView);
                            //设置进度框的父窗口为主窗口                        
                            progressView.Owner = MainViewManager.getInstence().MainWindowObject;
                            progressView.DataContext = pro;
                            progressView.ShowDialog();
                        }
                    }
                    else
                    {
                        CommonTool.NoSelectMessage();
                    }

                    #endregion 应用程序删除
                    break;
                // Voice memo deletion is handed entirely to the page view model. None of the
                // confirmation or gating used in the other branches happens here.
                case LeftTreeNodesEnum.Category_VoiceMemos:
                    VoiceMemosViewModel voiceMemosVM = this.GetVoiceMemosViewModel();
                    if (voiceMemosVM != null) 
                    {
                        voiceMemosVM.DeleteVoiceMemos();
                    }
                    break;
                case LeftTreeNodesEnum.Category_Playlist://播放列表
                    #region Playlist
                    PlayListViewModel playListVM = this.GetPlayListViewModel();
                    if (playListVM != null)
                    {
                        PlayListDetailViewModel selectedPlaylist = this.GetSelectedPlaylist();
                        if (selectedPlaylist != null&&!selectedPlaylist.IsSmartPlaylist&&!selectedPlaylist.IsPurchases)
                        {
                            List<CalrivioPodLib.Parsers.iTunesDB.Track> trackList = null;
                            var tracks = playListVM.PlaylistMediaTracks.Where(t => t.IsSelected).Select(t => t.TrackEntity.Track);
                            //如果查询到数据
                            if (tracks != null)
                            {
                                trackList = tracks.ToList();
                            }

                            if (trackList != null && trackList.Count() > 0)
                            {
                                if (CommonTool.ConfirmDelete(trackList.Count))
                                {
                                    bool BIsAirSyncFlag = false ;
                                    if (null != pod && pod.DeviceInfo.IsAirSync)
                                    {
                                        BIsAirSyncFlag = CommonTool.CheckAirSyncProcess();
                                    }
                                    else
                                    {
                                        BIsAirSyncFlag = true ;
                                    }
                                    
                                    
                                    if (false == BIsAirSyncFlag) { break; }

                                    // On the master playlist the tracks are deleted from the
                                    // device by DeleteTrack, and ProcedureViewModel gets an extra
                                    // true flag. On any other playlist they are only removed from
                                    // that list by RemoveTrackFromList with its Id.
                                    if (selectedPlaylist.IsMaster)
                                    {                                        
                                        abstractProcedure = new CalrivioPodLib.Transfer.MediaOperate.DeleteTrack(
                                           this.IdentifyKey, trackList, CommonTool.ConvertNodesEnumByName(this.MenuResKey.ToString()));
                                        procedureViewMode = new ProcedureViewModel(abstractProcedure, playListVM, true, procedureWindow);
                                        procedureWindow.DataContext = procedureViewMode;
                                        //设置进度框的父窗口为主窗口                        
                                        procedureWindow.Owner = MainViewManager.getInstence().MainWindowObject;
                                        procedureWindow.ShowDialog();
                                    }
                                    else
                                    {
                                        abstractProcedure = new CalrivioPodLib.Transfer.MediaOperate.RemoveTrackFromList(
                                           this.IdentifyKey, trackList, selectedPlaylist.Id);
                                        procedureViewMode = new ProcedureViewModel(abstractProcedure, playListVM, procedureWindow);
                                        procedureWindow.DataContext = procedureViewMode;
                                        //设置进度框的父窗口为主窗口                        
                                        procedureWindow.Owner = MainViewManager.getInstence().MainWindowObject;
                                        procedureWindow.ShowDialog();
                                    }
                                }
                            }
                            else
                            {
                                CommonTool.NoSelectMessage();   ////弹出没选择文件错误提示框
                            }
                        }
                        else if (selectedPlaylist != null)
                        {
                            string strTxt = "";
                            if (selectedPlaylist.IsSmartPlaylist)
                            {
                                strTxt = string.Format(LanguageResManager.GetResourceValue("Playlist_SmartPlaylist_Tips"),
                                selectedPlaylist.Name);
                            }
                            if (selectedPlaylist.IsPurchases)
                            {
                                strTxt = string.Format(LanguageResManager.GetResourceValue("Playlist_PurchasesPlaylist_Tips"),
                                    selectedPlaylist.Name);
                            }

                            CommonTool.NoSelectMessage(strTxt);
                        }
                    }//外部if(playListVM != null)结束
                    #endregion Playlist
                    break;

                // File system menus accept Delete but do nothing; the window created above is
                // never shown.
                case LeftTreeNodesEnum.Category_FileSystem://文件系统
                    break;
            }
        }
        /// <summary>
        /// 左侧菜单相应节点会向其他设备表示导出相关文件，而相应的设备也返回自己的菜单，表示自己会进行自己的操作。
        /// 比如：
        /// （1）左侧影片节点拖到其他设备会返回影片对应的list到自己的systemplaylist-movileist 中；
        /// （2）左侧播放列表节点拖到其他设备会返回一种Nodes.AllMedia类型的媒体集合到自己对应的 systemplaylist-AllMedia 中；
        /// </summary>
        /// <returns></returns>
        private CalrivioPodLib.CommonEnum.Nodes GetToNodes()
        {
            // Category_AllMedia is the default for every kind without a case, such as Playlist and
            // Summary. For example, Category_iBooks maps to Category_BooksMedia and Category_Music
            // maps to Category_Music.
            CalrivioPodLib.CommonEnum.Nodes toNode = CalrivioPodLib.CommonEnum.Nodes.Category_AllMedia;
            switch (this.MenuResKey)
            {
                case LeftTreeNodesEnum.Category_Music:   //音乐  
                    toNode = CalrivioPodLib.CommonEnum.Nodes.Category_Music;
                    break;
                case LeftTreeNodesEnum.Category_Movies:  //电影  
                    toNode = CalrivioPodLib.CommonEnum.Nodes.Category_Movies;
                    break;
                case LeftTreeNodesEnum.Category_TVShow:  //电视节目
                    toNode = CalrivioPodLib.CommonEnum.Nodes.Category_TVShow;
                    break;
                case LeftTreeNodesEnum.Category_MusicVideo:  //音乐视频
                    toNode = CalrivioPodLib.CommonEnum.Nodes.Category_MusicVideo;
                    break;
                case LeftTreeNodesEnum.Category_PodCasts:  //播客
                    toNode = CalrivioPodLib.CommonEnum.Nodes.Category_PodCasts;
                    break;
                case LeftTreeNodesEnum.Category_iTunesU: //iTunes Ｕ
                    toNode = CalrivioPodLib.CommonEnum.Nodes.Category_iTunesU;
                    break;
                case LeftTreeNodesEnum.Category_Audiobook: //有声读物
                    toNode = CalrivioPodLib.CommonEnum.Nodes.Category_Audiobook;
                    break;
                case LeftTreeNodesEnum.Category_Ringtone: //铃声
                    toNode = CalrivioPodLib.CommonEnum.Nodes.Category_Ringtone;
                    break;
                case LeftTreeNodesEnum.Category_Applications://Applications
                    toNode = CalrivioPodLib.CommonEnum.Nodes.Category_Applications;
                    break;
                case LeftTreeNodesEnum.Category_VoiceMemos:
                    toNode = CalrivioPodLib.CommonEnum.Nodes.Category_VoiceMemos;
                    break;
                case LeftTreeNodesEnum.Category_iBooks:
                    toNode = CalrivioPodLib.CommonEnum.Nodes.Category_BooksMedia;
                    break;
            }
            return toNode;
        }
        /// <summary>
        /// 拖拽功能到其它设备
        /// 首先要找到另外设备的唯一标识！！！
        /// </summary>
        /// <param name="DevicesIdentityList">设备唯一标识</param>
        private string SelectDeviceIdentify(List<string> DevicesIdentityList)
        {
            // Returns the identity picked in ToDeviceWindow. It returns empty when IsTwoDevices is
            // false, in which case the window is never shown, or when IsToDevice is not true after
            // the window closes.
            string breturnString = "";
            View.Windows.ToDeviceWindow toDeviceWindow = new View.Windows.ToDeviceWindow();
            ToDeviceSelectViewModel toDeviceViewModel = new ToDeviceSelectViewModel(DevicesIdentityList, toDeviceWindow);
            toDeviceWindow.DataContext = toDeviceViewModel;
            //获取主窗口对象，向导窗口的父窗口设置为主窗口
            toDeviceWindow.Owner = MainViewManager.getInstence().MainWindowObject;

            // IsTwoDevices is read right after the view model is built from the candidate list and
            // before the window is shown.
            if (toDeviceViewModel.IsTwoDevices)                                                     //如果是两个设备，默认选择次设备框架弹出
            {
                toDeviceWindow.ShowDialog();
                if (toDeviceViewModel.IsToDevice == true)
                {
                    breturnString = toDeviceViewModel.SelectDeviceIdentity;
                }
            }

            return breturnString;
        }

        /// <summary>
        /// 检查是否需要打开信息提示框(iTunes)
        /// </summary>
        /// <param name="didenify">设备唯一标识</param>
        /// <param name="transfertype">传输方式:导入或者导出</param>
        /// <returns>
        /// true：已经打开了信息提示框
        /// false：未打开信息提示框
        /// </returns>
        private bool CheckiTunesOpenInformationWindow(string didenify, ShareViewModel.TransferType transfertype)
        {
            // For any program type other than rdm, an unregistered copy always shows the
            // information window first. It then reports true only if the import limit for the
            // given device is reached, and registered or rdm copies return false without a window.
            bool bresult = false;
            SoftwareInfo swInfo = SoftwareInfo.getInstence();
            if (swInfo.ProgramBaseInfo.AppType != ProgramType.rdm && !swInfo.IsRegister)
            {
                View.Windows.InformationWindow infomationW = new View.Windows.InformationWindow();
                //获取主窗口对象，向导窗口的父窗口设置为主窗口
                infomationW.Owner = MainViewManager.getInstence().MainWindowObject;

                // The window gets InformationType.harass, the transfer type and the target device
                // identity. The owner is set both before and after this.
                ShareViewModel.InformationViewModel infomationWVM = new ShareViewModel.InformationViewModel(infomationW, ShareViewModel.InformationType.harass, transfertype, didenify);
                infomationW.DataContext = infomationWVM;
                //获取主窗口对象，向导窗口的父窗口设置为主窗口
                infomationW.Owner = MainViewManager.getInstence().MainWindowObject;
                infomationW.ShowDialog();

                if (TransLimitManager.IsReachImportLimitedCnt(didenify))
                {
                    bresult = true;
                }
            }
            return bresult;
        }

        /// <summary>
        /// 检查是否需要打开信息提示框
        /// </summary>
        /// <param name="sidentify">设备唯一标识</param>
        /// <param name="didentify">设备唯一标识</param>
        /// <returns>
        /// true：已经打开了信息提示框
        /// false：未打开信息提示框
        /// </returns>
        private bool CheckOpenInformationWindow(string sidentify, string didentify)
        {
            // Gate for device-to-device transfers: an unregistered, non-rdm copy shows the window,
            // and after it closes IsReachToDeviceLimitedCnt decides for the source and target
            // pair.
            bool bresult = false;
            SoftwareInfo swInfo = SoftwareInfo.getInstence();
            if (swInfo.ProgramBaseInfo.AppType != ProgramType.rdm && !swInfo.IsRegister)
            {
                View.Windows.InformationWindow infomationW = new View.Windows.InformationWindow();

                ShareViewModel.InformationViewModel infomationWVM = new ShareViewModel.InformationViewModel(infomationW, ShareViewModel.InformationType.harass, sidentify, didentify);
                infomationW.DataContext = infomationWVM;
                //获取主窗口对象，向导窗口的父窗口设置为主窗口
                infomationW.Owner = MainViewManager.getInstence().MainWindowObject;
                infomationW.ShowDialog();

                // A true result tells the ToDevice branches to stop before creating any transfer.
                if (TransLimitManager.IsReachToDeviceLimitedCnt(sidentify, didentify))
                {
                    bresult = true;
                }
            }
            return bresult;
        }

        /// <summary>
        /// Gate for single-device transfers. An unregistered, non-rdm copy shows the window, then
        /// Export checks IsReachExportLimitedCnt and every other transfer type checks
        /// IsReachImportLimitedCnt for that device. True tells the caller to stop, and false is
        /// returned without a window for registered or rdm copies.
        /// </summary>
        private bool CheckOpenInformationWindow(string sidentify, ShareViewModel.TransferType transfertype)
        {
            bool bresult = false;
            SoftwareInfo swInfo = SoftwareInfo.getInstence();
            if (swInfo.ProgramBaseInfo.AppType != ProgramType.rdm && !swInfo.IsRegister)
            {
                View.Windows.InformationWindow infomationW = new View.Windows.InformationWindow();

                ShareViewModel.InformationViewModel infomationWVM = new ShareViewModel.InformationViewModel(infomationW, ShareViewModel.InformationType.harass, transfertype, sidentify);
                infomationW.DataContext = infomationWVM;
                //获取主窗口对象，向导窗口的父窗口设置为主窗口
                infomationW.Owner = MainViewManager.getInstence().MainWindowObject;
                infomationW.ShowDialog();
                // Any transfer type other than Export counts against the import limit.
                if (transfertype == ShareViewModel.TransferType.Export)
                {
                    if (TransLimitManager.IsReachExportLimitedCnt(sidentify))
                    {
                        bresult = true;
                    }
                }
                else
                {
                    if (TransLimitManager.IsReachImportLimitedCnt(sidentify))
                    {
                        bresult = true;
                    }
                }
            }
            return bresult;
        }

        /// <summary>
        /// 检查是否为系统列表
        /// </summary>
        /// <returns></returns>
        private PlayListDetailViewModel GetSelectedPlaylist()
        {
            // Returns the first selected entry of the playlist page's PlaylistTracks. Callers read
            // IsMaster, IsSmartPlaylist, IsPurchases, Id and Name from it.
            PlayListDetailViewModel playListDetailVM = null;
            PlayListViewModel playListVM = this.GetPlayListViewModel();
            // The first selected playlist wins, and null means none is selected or the playlist
            // view model is missing.
            var playListSelect = playListVM == null ? null : playListVM.PlaylistTracks.Where(p => p.IsSelected);
            if (playListSelect != null && playListSelect.Count() > 0)
            {
                playListDetailVM = playListSelect.First();
            }
            return playListDetailVM;
        }

        /// <summary>
        /// 根据菜单来获取相应的ViewModel字典的Key
        /// 去更新相应的界面
        /// </summary>
        /// <returns></returns>
        private ApplicationViewModel GetAppViewModel()
        {
            ApplicationViewModel appViewModel = null;
            // Two-level lookup: DictionaryDeviceControl under IdentifyKey, then the inner entry
            // under MenuTitle. The cast with as makes a page of another type yield null.
            if (DevicesViewModel.DictionaryDeviceControl.ContainsKey(IdentifyKey))
            {
                var itemDic = DevicesViewModel.DictionaryDeviceControl[IdentifyKey];
                if (itemDic.ContainsKey(MenuTitle))
                {
                    appViewModel = itemDic[MenuTitle] as ApplicationViewModel;
                }
            }
            CalrivioPodLib.IPod iPod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(IdentifyKey);
            // On every lookup the app view model's transfer settings are overwritten from the
            // device's app plist. Callers therefore always see current values, but only when the
            // device is registered with the manager and has the page.
            if (appViewModel != null && iPod != null)
            {
                CalrivioPodLib.ConfigerPlists.AppConfigPlist appConfigPlist = new CalrivioPodLib.ConfigerPlists.AppConfigPlist(iPod);
                appViewModel.ExportToiTunesType = appConfigPlist.AppExportToiTunesType;
                appViewModel.ExportToPCType = appConfigPlist.AppExportToPCType;
                appViewModel.ExportToDeviceType = appConfigPlist.AppExportToDeviceType;
                appViewModel.IsImportJustData = appConfigPlist.IsAppImportJustData;
                appViewModel.IsUpgrade = appConfigPlist.IsAppUpgrade;
                appViewModel.IsDowngrade = appConfigPlist.IsAppDowngrade;
            }
            return appViewModel;
        }
        /// <summary>
        /// 根据菜单来获取相应的ViewModel字典的Key
        /// 去更新相应的界面
        /// </summary>
        /// <returns></returns>
        private PlayListViewModel GetPlayListViewModel()
        {
            // Same two-level lookup as GetAppViewModel, without the plist refresh; the result is
            // null when either key is missing or the page is not a PlayListViewModel.
            PlayListViewModel playListViewModel = null;
            if (DevicesViewModel.DictionaryDeviceControl.ContainsKey(IdentifyKey))
            {
                var itemDic = DevicesViewModel.DictionaryDeviceControl[IdentifyKey];
                if (itemDic.ContainsKey(MenuTitle))
                {
                    playListViewModel = itemDic[MenuTitle] as PlayListViewModel;
                }
            }
            return playListViewModel;
        }

        /// <summary>
        /// Voice memo page for this device and title, or null when either key is missing or the
        /// page is of another type.
        /// </summary>
        private VoiceMemosViewModel GetVoiceMemosViewModel()
        {
            VoiceMemosViewModel vmemos = null;
            if (DevicesViewModel.DictionaryDeviceControl.ContainsKey(IdentifyKey))
            {
                var itemDic = DevicesViewModel.DictionaryDeviceControl[IdentifyKey];
                if (itemDic.ContainsKey(MenuTitle))
                {
                    vmemos= itemDic[MenuTitle] as VoiceMemosViewModel;
                }
            }
            return vmemos;
        }

        /// <summary>
        /// 获取DeviceInfoViewModel
        /// </summary>
        /// <returns></returns>
        private DeviceInfoViewModel GetDeviceInfoViewModel()
        {
            // Summary page for this device and title, found by the same two-level lookup. Reload
            // calls RefreshDeviceInfo on the result.
            DeviceInfoViewModel deviceinfoViewModel = null;
            if (DevicesViewModel.DictionaryDeviceControl.ContainsKey(IdentifyKey))
            {
                var itemDic = DevicesViewModel.DictionaryDeviceControl[IdentifyKey];
                if (itemDic.ContainsKey(MenuTitle))
                {
                    deviceinfoViewModel = itemDic[MenuTitle] as DeviceInfoViewModel;
                }
            }
            return deviceinfoViewModel;
        }

        /// <summary>
        /// 根据菜单来获取相应的ViewModel字典的Key
        /// 去更新相应的界面
        /// </summary>
        /// <returns></returns>
        private iTunesLibViewModel GetiTunesLibViewModel()
        {
            // Unlike the device pages, the library page is not in the dictionary: it is the
            // DataContext of the main window view model's iTuneslibViewControl. The result
            // therefore does not depend on IdentifyKey or MenuTitle and is null when the main
            // window view model, the control or a matching DataContext is missing.
            iTunesLibViewModel ituneslibViewModel = null;
            MainWindowViewModel mw = MainViewManager.getInstence().MainWindowVm;

            if (mw != null)
            {
                TransferUI.View.iTunesLibView itunesLibView = mw.iTuneslibViewControl;
                if (itunesLibView != null)
                {
                    ituneslibViewModel = itunesLibView.DataContext as iTunesLibViewModel;
                }
            }
            return ituneslibViewModel;
        }
        /// <summary>
        /// 根据菜单来获取相应的ViewModel字典的Key
        /// 去更新相应的界面
        /// </summary>
        /// <returns></returns>
        private PhotosViewModel GetPhotosViewModel()
        {
            PhotosViewModel photosViewModel = null;
            // This helper and both GetMediaViewModel overloads also tolerate a null
            // DevicesViewModel, a null dictionary and a null inner dictionary, returning null in
            // each case.
            if (this.DevicesViewModel != null && this.DevicesViewModel.DictionaryDeviceControl != null && this.DevicesViewModel.DictionaryDeviceControl.ContainsKey(IdentifyKey))
            {
                var itemDic = DevicesViewModel.DictionaryDeviceControl[IdentifyKey];
                if (itemDic != null && itemDic.ContainsKey(MenuTitle))
                {
                    photosViewModel = itemDic[MenuTitle] as PhotosViewModel;
                }
            }
            return photosViewModel;

        }
        /// <summary>
        /// 根据菜单来获取相应的ViewModel字典的Key
        /// 去更新相应的界面
        /// </summary>
        /// <returns></returns>
        private MediaListViewModel GetMediaViewModel()
        {
            MediaListViewModel mediaListViewModel = null;
            // The most used lookup: most media actions, Reload's default branch and several
            // progress dialogs take their page from here.
            if (this.DevicesViewModel != null && this.DevicesViewModel.DictionaryDeviceControl != null && this.DevicesViewModel.DictionaryDeviceControl.ContainsKey(IdentifyKey))
            {
                var itemDic = DevicesViewModel.DictionaryDeviceControl[IdentifyKey];
                if (itemDic != null && itemDic.ContainsKey(MenuTitle))
                {
                    mediaListViewModel = itemDic[MenuTitle] as MediaListViewModel;
                }
            }
            return mediaListViewModel;
        }
        /// <summary>
        /// 考虑到转移应用程序时接收的是设备identifykey,不是源设备标示
        /// </summary>
        /// <returns></returns>
        private MediaListViewModel GetMediaViewModel(string identifyKey)
        {
            // Same lookup under another device's identity but still under this menu's title, so a
            // target device's page is found only if it is registered there under the same title
            // text.
            MediaListViewModel mediaListViewModel = null;
            if (this.DevicesViewModel != null && this.DevicesViewModel.DictionaryDeviceControl != null && this.DevicesViewModel.DictionaryDeviceControl.ContainsKey(identifyKey))
            {
                var itemDic = DevicesViewModel.DictionaryDeviceControl[identifyKey];
                if (itemDic != null && itemDic.ContainsKey(MenuTitle))
                {
                   mediaListViewModel = itemDic[MenuTitle] as MediaListViewModel;
                }
            }
            return mediaListViewModel;
        }

        #endregion 方法(Methods)

    }
}
