/*
 * Drives a two-step restore wizard: the user picks one connected device, then one of its backups,
 * which is written back to the device after a Yes/No confirmation. The chosen device's identity is
 * kept in _selectRestoreIdentity. It is set to the first device listed and updated whenever a
 * device's IsRadioDevice turns true, and both the backup listing and the restore look the device
 * up by it. Next builds the backup list and swaps the panels, Back swaps them again and empties
 * the list, and a successful restore removes the device's tab from the main window.
 * RestoreDetailViewModel holds one listed backup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalrivioPodLib;
using CalrivioPodLib.CPod;
using TransferUI.Utilities;
using TransferUI.View.Dialog;
using TransferUI.ViewModel.WizardViewModel;
using CalrivioPodLib.Entity;
using System.ComponentModel;
using TransferUI.View.Windows;
using ToolsHelper.SysLog;
using ToolsHelper.Tool;

namespace TransferUI.ViewModel.WindowViewModel
{
    public class RestoreViewModel : ViewModelBase
    {
        #region 字段属性
        /// <summary>
        /// Owner for the message dialogs; when it is null, the dialogs are shown topmost instead.
        /// </summary>
        RestoreWindow _restorewindow;
        /// <summary>
        /// Not initialised, so it starts as Visibility.Visible, the enum's default, while the
        /// restore panel starts hidden; the device step shows first.
        /// </summary>
        Visibility _selectDevicePanel;
        public Visibility SelectDevicePanel
        {
            get { return _selectDevicePanel; }
            set
            {
                _selectDevicePanel = value;
                OnPropertyChanged("SelectDevicePanel");
            }
        }

        /// <summary>
        /// Identity of the chosen device; while it is empty, Next lists nothing and Restore does
        /// nothing.
        /// </summary>
        string _selectRestoreIdentity = "";
        Visibility _selectRestorePanel = Visibility.Hidden;
        public Visibility SelectRestorePanel
        {
            get { return _selectRestorePanel; }
            set
            {
                _selectRestorePanel = value;
                OnPropertyChanged("SelectRestorePanel");
            }
        }

        ObservableCollection<SelectDeviceDetailViewModel> _devicesCollection;
        public ObservableCollection<SelectDeviceDetailViewModel> DevicesCollection
        {
            get { return _devicesCollection; }
            set
            {
                _devicesCollection = value;
                OnPropertyChanged("DevicesCollection");
            }
        }

        ObservableCollection<RestoreDetailViewModel> _restoreCollection;
        public ObservableCollection<RestoreDetailViewModel> RestoreCollection
        {
            get { return _restoreCollection; }
            set
            {
                // Setting the same collection again raises no notification.
                if (_restoreCollection == value)
                    return;
                _restoreCollection = value;
                OnPropertyChanged("RestoreCollection");
            }
        }

        ICommand _backCommand;
        public ICommand BackCommand
        {
            get
            {
                // Each read builds a new RelayCommand; Next and Restore work the same way.
                return new RelayCommand(param => this.BackRestoreWindow());
            }
            set { _backCommand = value; }
        }

        ICommand _nextCommand;
        public ICommand NextCommand
        {
            get
            {
                return new RelayCommand(param => this.NextRestoreWindow());
            }
            set { _nextCommand = value; }
        }

        ICommand _restoreCommand;
        public ICommand RestoreCommand
        {
            get
            {
                return new RelayCommand(param => this.RestoreDeviceInfo());
            }
            set { _restoreCommand = value; }
        }
        #endregion

        #region 构造方法
        public RestoreViewModel(RestoreWindow restorewindow)
        {
            // Both collections must exist before GetDevicesList runs, since it clears and fills
            // DevicesCollection.
            if (DevicesCollection == null)
            {
                DevicesCollection = new ObservableCollection<SelectDeviceDetailViewModel>();
            }
            if (RestoreCollection == null)
            {
                RestoreCollection = new ObservableCollection<RestoreDetailViewModel>();
            }
            _restorewindow = restorewindow;
            GetDevicesList();
        }
        #endregion

        #region 方法
        #region 初始化获取哪些设备
        /// <summary>
        /// 获取当前连接的设备列表
        /// </summary>
        public void GetDevicesList()
        {
            // Rebuilds the list from scratch, so calling it again adds no duplicates.
            DevicesCollection.Clear();
            MainWindowViewModel main = MainViewManager.getInstence().MainWindowVm;
            // Without tab buttons the list stays empty and no device is preselected.
            if (main.TabButtonControlList != null)
            {
                // Only tabs for connected devices are offered: those not marked unconnected, not
                // the iTunes library, and without a visible Wi-Fi indicator.
                var tabButtonList = from t in main.TabButtonControlList where t.IsNoConnect==false && 
                                        t.IsiTunesLib==false && t.VisibilityWifi!=Visibility.Visible select t;
                if (tabButtonList != null)
                {
                    int i = 0;
                    foreach (var tabbutton in tabButtonList)
                    {
                        // A tab whose device the manager cannot find is skipped.
                        var device = CIPodManager.getInstence().GetCIPodByKey(tabbutton.DeviceIdentity);
                        if (device != null)
                        {
                            SelectDeviceDetailViewModel detailmodel = new SelectDeviceDetailViewModel();
                            detailmodel.DeviceIdentity = tabbutton.DeviceIdentity;
                            string devicename = device.DeviceInfo.DeviceName;
                            if (!string.IsNullOrEmpty(devicename))
                            {
                                // Straight and left curly double quotes are removed from the name.
                                devicename = devicename.Replace("\"", "").Replace("“", "");
                            }
                            detailmodel.DeviceName = devicename;   
                            // The free and capacity texts are a resource label followed by the
                            // formatted byte count.
                            detailmodel.FreeText = LanguageResManager.GetResourceValue("RestoreView_DeviceInfo_Free") + CommonTools.GetFileSizeString(device.DeviceInfo.TotalDataAvailable, 2);
                            detailmodel.CapacityText = LanguageResManager.GetResourceValue("RestoreView_DeviceInfo_Capacity") + CommonTools.GetFileSizeString(device.DeviceInfo.TotalDiskCapacity, 2);

                            // iTouch and iPhone share one picture, iPad has its own, and every
                            // other type gets the iPod picture.
                            if (device.DeviceInfo.DeviceType == CalrivioPodLib.IPodDevice.FileSystems.DeviceTypeEnum.iTouch ||
                                  device.DeviceInfo.DeviceType == CalrivioPodLib.IPodDevice.FileSystems.DeviceTypeEnum.iPhone)
                            {
                                detailmodel.DeviceImage = "/Resources/Image/Wizard/touch.png";
                            }
                            else if (device.DeviceInfo.DeviceType == CalrivioPodLib.IPodDevice.FileSystems.DeviceTypeEnum.iPad)
                            {
                                detailmodel.DeviceImage = "/Resources/Image/Wizard/ipad.png";
                            }
                            else
                            {
                                detailmodel.DeviceImage = "/Resources/Image/Wizard/ipod.png";
                            }
                            
                            // i counts the devices listed, so the first one listed starts
                            // selected even when an earlier tab's device is not found.
                            if (i == 0)
                            {
                                _selectRestoreIdentity = tabbutton.DeviceIdentity;
                                detailmodel.IsRadioDevice = true;
                            }
                            // This handler lets a later radio choice replace the preselected
                            // identity.
                            detailmodel.PropertyChanged += new PropertyChangedEventHandler(detailmodel_PropertyChanged);
                            DevicesCollection.Add(detailmodel);
                            i++;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 下一步执行此方法。
        /// </summary>
        private void NextRestoreWindow()
        {
            // Backups are listed for the device chosen at this moment, before the panel switches.
            GetBackUpList();
            SelectDevicePanel = Visibility.Hidden;
            SelectRestorePanel = Visibility.Visible;
        }

        /// <summary>
        /// 上一步执行此方法
        /// </summary>
        private void BackRestoreWindow()
        {
            SelectDevicePanel = Visibility.Visible;
            SelectRestorePanel = Visibility.Hidden;
            // Emptying the list means a device change followed by Next starts from a fresh backup
            // list; the device choice itself is kept.
            RestoreCollection.Clear();
        }

        /// <summary>
        /// 从备份文件恢复设备里信息
        /// </summary>
        private void RestoreDeviceInfo()
        {
            try
            {
                // Nothing happens, and no message is shown, when no device is chosen, the device
                // is gone, or no backup is selected.
                DBFileBackUp dbBackup = DBFileBackUp.getInstence();
                if (!string.IsNullOrEmpty(_selectRestoreIdentity))
                {
                    IPod device = CIPodManager.getInstence().GetCIPodByKey(_selectRestoreIdentity);
                    if (device != null)
                    {
                        // Only the first selected backup is restored.
                        var filelist = from p in RestoreCollection where p.IsSelected == true select p;
                        if (filelist != null && filelist.Count() > 0)
                        {
                            FileInfoEntity fileinfo = filelist.First().FileInfoItem;
                            // The user must answer Yes before anything is written to the device.
                            if (AffirmRestoreMediaLibrarie())
                            {
                                if (dbBackup.RestoreBackupFile(device, fileinfo))
                                {
                                    string sucessful = LanguageResManager.GetResourceValue("Restore_Button_Successfully");
                                    MessageViewModel model = new MessageViewModel(sucessful, ButtonType.Ok);
                                    model.MinBtnVisibility = Visibility.Hidden;
                                    MessageView alertdia = new MessageView();
                                    alertdia.DataContext = model;
                                    if (_restorewindow != null)
                                    {
                                        alertdia.Owner = _restorewindow;
                                    }
                                    else
                                    {
                                        alertdia.Topmost = true;
                                    }
                                    alertdia.ShowDialog();
                                    // The restore window closes only when the dialog result is
                                    // true.
                                    if (model.DiaResult.Value)
                                    {
                                        _restorewindow.Close();
                                    }
                                    // The device's tab is then removed from the main window,
                                    // whether or not the window closed.
                                    MainWindowViewModel main = MainViewManager.getInstence().MainWindowVm;
                                    if (main != null)
                                    {
                                        main.DeleteTabByKey(_selectRestoreIdentity);
                                    }
                                }
                                else
                                {
                                    string fail = LanguageResManager.GetResourceValue("Restore_Button_Fail");
                                    MessageViewModel model = new MessageViewModel(fail, ButtonType.Ok);
                                    model.MinBtnVisibility = Visibility.Hidden;
                                    MessageView alertdia = new MessageView();
                                    alertdia.DataContext = model;
                                    if (_restorewindow != null)
                                    {
                                        alertdia.Owner = _restorewindow;
                                    }
                                    else
                                    {
                                        alertdia.Topmost = true;
                                    }
                                    alertdia.ShowDialog();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the flow, including one from the dialogs, is logged as fatal
                // and otherwise swallowed.
                LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.FATAL);
            }
        }

        /// <summary>
        /// Only a device becoming selected updates the identity; a device being deselected leaves
        /// it unchanged.
        /// </summary>
        void detailmodel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SelectDeviceDetailViewModel detailmodel = sender as SelectDeviceDetailViewModel;
            if (e.PropertyName == "IsRadioDevice")
            {
                if (detailmodel.IsRadioDevice)
                {
                    _selectRestoreIdentity = detailmodel.DeviceIdentity;
                }
            }
        }

        /// <summary>
        /// Fills RestoreCollection with the chosen device's backups, sorted by file name in
        /// descending order, and preselects the top one.
        /// </summary>
        private void GetBackUpList()
        {
            DBFileBackUp dbBackup = DBFileBackUp.getInstence();
            if (!string.IsNullOrEmpty(_selectRestoreIdentity))
            {
                IPod device = CIPodManager.getInstence().GetCIPodByKey(_selectRestoreIdentity);
                if (device != null)
                {
                    // The old list is cleared only once the device is found; otherwise the
                    // previous entries stay.
                    if (RestoreCollection != null)
                    {
                        RestoreCollection.Clear();
                    }
                    List<FileInfoEntity> backups = dbBackup.GetAllBackupFolderName(device);
                    if (backups != null && backups.Count > 0)
                    {
                        // Sorting is by descending name and numbering starts at 1, so names "b"
                        // and "a" become "(Back Up1) b" and "(Back Up2) a".
                        List<FileInfoEntity> result = (from f in backups orderby f.FileName descending select f).ToList();
                        int t = 1;
                        foreach (var p in result)
                        {
                            RestoreDetailViewModel restore = new RestoreDetailViewModel();
                            restore.Title = "(Back Up" + t + ") " + p.FileName;
                            restore.FilePath = p.FilePath;
                            restore.FileInfoItem = p;
                            RestoreCollection.Add(restore);
                            t++;
                        }
                        if (RestoreCollection != null && RestoreCollection.Count > 0)
                        {
                            // Preselecting the first entry lets Restore work without the user
                            // clicking a backup.
                            RestoreCollection[0].IsSelected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 恢复到设备确认提示
        /// </summary>
        private bool AffirmRestoreMediaLibrarie()
        {
            string wrnContent = LanguageResManager.GetResourceValue("Restore_Button_Affirm");
            // A Yes/No dialog owned by the restore window, or shown topmost when there is no
            // window; the answer is read from the dialog's DiaResult.
            MessageViewModel model = new MessageViewModel(wrnContent, ButtonType.YesNO);
            model.MinBtnVisibility = Visibility.Hidden;
            MessageView alertdia = new MessageView();
            alertdia.DataContext = model;
            if (_restorewindow != null)
            {
                alertdia.Owner = _restorewindow;
            }
            else
            {
                alertdia.Topmost = true;
            }
            alertdia.ShowDialog();
            // Returns true only when DiaResult is true.
            if (model.DiaResult.Value)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #endregion

    }

    /// <summary>
    /// One backup entry in the second step; RestoreDeviceInfo hands its FileInfoItem to the
    /// restore.
    /// </summary>
    public class RestoreDetailViewModel : ViewModelBase
    {
        #region 字段属性

        /// <summary>
        /// Set once when the list is built; it raises no change notification.
        /// </summary>
        FileInfoEntity _fileInfoItem;
        public FileInfoEntity FileInfoItem
        {
            get { return _fileInfoItem; }
            set { _fileInfoItem = value; }
        }

        /// <summary>
        /// RestoreDeviceInfo reads this flag to find the backup to restore.
        /// </summary>
        bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        string _filePath;
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                OnPropertyChanged("FilePath");
            }
        }
        #endregion
    }
}
