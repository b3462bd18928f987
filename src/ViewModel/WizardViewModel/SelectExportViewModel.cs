/*
 * Drives the wizard screen where the user picks an export target: iTunes library, PC folder or
 * other device. The constructors set the titles and the iTunes and PC button keys from the open
 * source and the running AppName, and the iTunes library file check also records its result on the
 * shared WinzardStepManager. Each button command calls ExportWinzard, which stores the chosen
 * WinzardType on that singleton, prepares the finish page at the parent wizard's Pages[1], records
 * the next step and shows that page. The constructors never call SetToDevicesButton, so ToDevices
 * keeps its initial value until a caller does.
 */
using iTunesAnalyze.Util;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using TransferUI.Utilities;

namespace TransferUI.ViewModel.WizardViewModel
{
    /// <summary>
    /// 向导选择导入导出类型的界面ViewModel
    /// </summary>
    public class SelectExportViewModel : ViewModelBase
    {
        #region Private Property

        private WizardViewModel _wizardvm;

        public TransferUI.View.Wizard.SelectExportView _selectExportObj;

        /// <summary>
        /// Passed to FinishViewModel.CreatePages when the finish pages are first built; only the
        /// three-argument constructor sets it, so it stays false with the two-argument one.
        /// </summary>
        private bool _isiTunesLib;

        /// <summary>
        /// Read by SetToDevicesButton: true picks keys such as ExportToPod, and false picks the
        /// variants ending in Enabled, such as ExportToPodEnabled.
        /// </summary>
        private bool _toDeviceIsEnabled = true;

        /// <summary>
        /// These are starting values that the Set...Button methods overwrite; for the iTunes and PC
        /// keys, an AppName other than ePodTrans or ePhoneTrans leaves the starting value in place.
        /// </summary>
        private string _toiTunesStyle = "ExportToiTunes";

        private string _toPcStyle = "ExportToPc_device";

        private string _toDevices = "ExportToDevices";

        private string _titleTips = "";
        private string _titleChildTips = "";

        /// <summary>
        /// Records whether the wizard was opened from a device or from iTunes; kept for
        /// SetToDevicesButton, which runs after construction.
        /// </summary>
        private iWizardOpenSource _iwizardopensource;

        //是否导入播放列表
        private bool _isCheckPlayList;
        //是否导入评论与播放次数
        private bool _isCheckRatingList;

        private Visibility _toiTunesLibVisibility;

        private System.Windows.Input.ICommand _toiTunesBtnCommand;
        private System.Windows.Input.ICommand _toPcBtnCommand;
        private System.Windows.Input.ICommand _toDeviceBtnCommand;

        #endregion Private Property

        #region Public Property

        /// <summary>
        /// 电脑到设备灰显事件
        /// </summary>
        public bool ToDeviceIsEnabled
        {
            get { return _toDeviceIsEnabled; }
            set
            {
                // Changing this does not rerun SetToDevicesButton, so ToDevices keeps its old key
                // until that method is called again.
                _toDeviceIsEnabled = value;
                OnPropertyChanged("ToDeviceIsEnabled");
            }
        }

        public bool IsCheckPlayList
        {
            get { return _isCheckPlayList; }
            set
            {
                _isCheckPlayList = value;
                OnPropertyChanged("IsCheckPlayList");
            }
        }

        public bool IsCheckRatingList
        {
            get { return _isCheckRatingList; }
            set
            {
                _isCheckRatingList = value;
                OnPropertyChanged("IsCheckRatingList");
            }
        }

        /// <summary>
        /// 是否显示ITunesLib界面
        /// </summary>
        public Visibility ToiTunesLibVisibility
        {
            get { return _toiTunesLibVisibility; }
            set
            {
                _toiTunesLibVisibility = value;
                OnPropertyChanged("ToiTunesLibVisibility");
            }
        }

        /// <summary>
        /// 设备盘到iTunes
        /// </summary>
        public string ToiTunesStyle
        {
            get { return _toiTunesStyle; }
            set
            {
                _toiTunesStyle = value;
                OnPropertyChanged("ToiTunesStyle");
            }
        }

        /// <summary>
        /// 设备到电脑/iTunes到电脑
        /// </summary>
        public string ToPcStyle
        {
            get { return _toPcStyle; }
            set
            {
                _toPcStyle = value;
                OnPropertyChanged("ToPcStyle");
            }
        }

        /// <summary>
        /// 其他设备
        /// </summary>
        public string ToDevices
        {
            get { return _toDevices; }
            set
            {
                _toDevices = value;
                OnPropertyChanged("ToDevices");
            }
        }
              
        /// <summary>
        /// 标题
        /// </summary>
        public string TitleTips
        {
            get { return _titleTips; }
            set
            {
                _titleTips = value;
                OnPropertyChanged("TitleTips");
            }
        }
        public string TitleChildTips
        {
            get { return _titleChildTips; }
            set
            {
                _titleChildTips = value;
                OnPropertyChanged("TitleChildTips");
            }
        }

        public System.Windows.Input.ICommand ToiTunesBtnCommand
        {
            get
            {
                // Each read returns a new RelayCommand whose parameter is ignored; running it
                // calls ExportWinzard with iTunes_Library.
                return new RelayCommand((param) =>
                {
                    //获取带用户点击什么画面
                    ExportWinzard(WinzardType.iTunes_Library);
                });
            }
            set
            {
                _toiTunesBtnCommand = value;
            }
        }

        public System.Windows.Input.ICommand ToPcBtnCommand
        {
            get
            {
                // Builds a new RelayCommand on each read, like ToiTunesBtnCommand; running it
                // exports with PC_Folder.
                return new RelayCommand((param) =>
                {
                    //获取带用户点击什么画面
                    ExportWinzard(WinzardType.PC_Folder);
                });
            }
            set
            {
                _toPcBtnCommand = value;
            }
        }

        public System.Windows.Input.ICommand ToDeviceBtnCommand
        {
            get
            {
                // Same pattern with Other_Device, which ExportWinzard routes to the device
                // selection step rather than the transfer type page.
                return new RelayCommand((param) =>
                {
                    //获取带用户点击什么画面
                    ExportWinzard(WinzardType.Other_Device);
                });
            }
            set
            {
                _toDeviceBtnCommand = value;
            }
        }

        #endregion Public Property

        public SelectExportViewModel(WizardViewModel wizardvm, iWizardOpenSource iWizardOpen)
        {
            _wizardvm = wizardvm;
            _iwizardopensource = iWizardOpen;
            // Shows the iTunes library option; the three-argument constructor collapses it instead
            // and is the only constructor that sets _isiTunesLib.
            ToiTunesLibVisibility = Visibility.Visible;
            // Titles are set first, then the iTunes button, which also runs CheckiTunesLib and
            // updates IsExistiTunes on the shared manager, then the PC button.
            SetWelComeTitle(iWizardOpen);

            //设置iTunesLib按钮
            SetiTunesLibButton();

            //设置ToPC按钮
            SetToPcButton(iWizardOpen);
        }

        public SelectExportViewModel(WizardViewModel wizardvm,
            bool isiTunesWizard, iWizardOpenSource iWizardOpen)
        {
            _wizardvm = wizardvm;
            _iwizardopensource = iWizardOpen;
            _isiTunesLib = isiTunesWizard;

            ToiTunesLibVisibility = Visibility.Collapsed;
            SetWelComeTitle(iWizardOpen);
            //设置iTunesLib按钮
            SetiTunesLibButton();

            //设置ToPC按钮
            SetToPcButton(iWizardOpen);
        }

        /// <summary>
        /// 设置标题
        /// </summary>
        /// <param name="iWizardOpen"></param>
        private void SetWelComeTitle(iWizardOpenSource iWizardOpen)
        {
            // In the device case, the title resource is split on '|' and each part is used as a
            // format string with the device name as {0}. For example, a resource "A {0}|B {0}" for
            // device X gives TitleTips "A X" and TitleChildTips "B X". A resource without '|'
            // fills only TitleTips.
            if (iWizardOpen == iWizardOpenSource.Devices)
            {
                string deviceIden = WinzardStepManager.getInstence().DeviceIdentity;
                if (!string.IsNullOrEmpty(deviceIden))
                {
                    CalrivioPodLib.IPod curpod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(deviceIden);
                    // With no DeviceIdentity or no matching pod, neither title is changed and both
                    // stay empty strings.
                    if (curpod != null)
                    {
                        string title = LanguageResManager.GetResourceValue("iWizard_SelectExport_Device_Title");
                        string[] titleParts = title.Split(new char[] { '|' });
                        if(titleParts!=null && titleParts.Count()>0)
                        {
                            TitleTips = string.Format(titleParts[0], curpod.DeviceInfo.DeviceName);
                            if (titleParts.Length > 1)
                            {
                                TitleChildTips = string.Format(titleParts[1], curpod.DeviceInfo.DeviceName);
                            }
                        }
                    }
                }
            }
            else
            {
                // Any other open source gets a fixed iTunes title, and TitleChildTips is left
                // unchanged.
                TitleTips = LanguageResManager.GetResourceValue("iWizard_SelectExport_iTunes_Title");
            }
        }

        /// <summary>
        /// 设置iTunesLib按钮
        /// </summary>
        private void SetiTunesLibButton()
        {
            ToolsHelper.RegisterInfo.SoftwareInfo info = ToolsHelper.RegisterInfo.SoftwareInfo.getInstence();
            //添加iTunes没有erfm文件夹，和文件夹权限设置问题
            if (CheckiTunesLib())
            {
                // With the library file present, ePodTrans uses ExportiPodToiTunes and ePhoneTrans
                // uses ExportToiTunes; without the file, each gets its NoLib variant.
                if (info.ProgramBaseInfo.AppName == ToolsHelper.RegisterInfo.AppNameEnum.ePodTrans)
                {
                    ToiTunesStyle = "ExportiPodToiTunes";
                }
                else if (info.ProgramBaseInfo.AppName == ToolsHelper.RegisterInfo.AppNameEnum.ePhoneTrans)
                {
                    ToiTunesStyle = "ExportToiTunes";
                }
            }
            else
            {
                if (info.ProgramBaseInfo.AppName == ToolsHelper.RegisterInfo.AppNameEnum.ePodTrans)
                {
                    ToiTunesStyle = "ExportiPodToiTunesNoLib";
                }
                else if (info.ProgramBaseInfo.AppName == ToolsHelper.RegisterInfo.AppNameEnum.ePhoneTrans)
                {
                    ToiTunesStyle = "ExportToiTunesNoLib";
                }
            }
        }

        /// <summary>
        /// 设置ToPc按钮
        /// </summary>
        /// <param name="iWizardOpen"></param>
        private void SetToPcButton(iWizardOpenSource iWizardOpen)
        {
            ToolsHelper.RegisterInfo.SoftwareInfo info = ToolsHelper.RegisterInfo.SoftwareInfo.getInstence();
            // The key depends on both the open source (device or iTunes suffix) and AppName, where
            // ePodTrans uses the ExportiPod_ prefix.
            if (iWizardOpen == iWizardOpenSource.Devices)
            {
                if (info.ProgramBaseInfo.AppName == ToolsHelper.RegisterInfo.AppNameEnum.ePodTrans)
                {
                    ToPcStyle = "ExportiPod_ToPc_device";
                }
                else if (info.ProgramBaseInfo.AppName == ToolsHelper.RegisterInfo.AppNameEnum.ePhoneTrans)
                {
                    ToPcStyle = "ExportToPc_device";
                }
            }
            else
            {
                if (info.ProgramBaseInfo.AppName == ToolsHelper.RegisterInfo.AppNameEnum.ePodTrans)
                {
                    ToPcStyle = "ExportiPod_ToPc_iTunes";
                }
                else if (info.ProgramBaseInfo.AppName == ToolsHelper.RegisterInfo.AppNameEnum.ePhoneTrans)
                {
                    ToPcStyle = "ExportToPc_iTunes";
                }
            }
        }

        /// <summary>
        /// 设置电脑到设备或到其他播放器
        /// </summary>
        public void SetToDevicesButton()
        {
            ToolsHelper.RegisterInfo.SoftwareInfo info = ToolsHelper.RegisterInfo.SoftwareInfo.getInstence();
            // There are eight possible keys: open source (device or iTunes suffix) times
            // ToDeviceIsEnabled (plain or Enabled suffix) times app family. ePodTrans and
            // evPodTrans share the Pod keys, and every other AppName gets the Devices keys. For
            // example, opening from iTunes with ToDeviceIsEnabled false under evPodTrans gives
            // ExportToPodiTunesEnabled.
            if(_iwizardopensource ==iWizardOpenSource.Devices)
            {
                //电脑到设备
                if (ToDeviceIsEnabled)
                {
                    if ((info.ProgramBaseInfo.AppName == ToolsHelper.RegisterInfo.AppNameEnum.ePodTrans ||
                        info.ProgramBaseInfo.AppName == ToolsHelper.RegisterInfo.AppNameEnum.evPodTrans))
                    {
                        ToDevices = "ExportToPod";
                    }
                    else
                    {
                        ToDevices = "ExportToDevices";
                    }
                }
                else
                {
                    if ((info.ProgramBaseInfo.AppName == ToolsHelper.RegisterInfo.AppNameEnum.ePodTrans ||
                        info.ProgramBaseInfo.AppName == ToolsHelper.RegisterInfo.AppNameEnum.evPodTrans))
                    {
                        ToDevices = "ExportToPodEnabled";
                    }
                    else
                    {
                        ToDevices = "ExportToDevicesEnabled";
                    }
                }
            }
            else
            {               
                //电脑到设备
                if (ToDeviceIsEnabled)
                {
                    if ((info.ProgramBaseInfo.AppName == ToolsHelper.RegisterInfo.AppNameEnum.ePodTrans ||
                        info.ProgramBaseInfo.AppName == ToolsHelper.RegisterInfo.AppNameEnum.evPodTrans))
                    {
                        ToDevices = "ExportToPodiTunes";
                    }
                    else
                    {
                        ToDevices = "ExportToDevicesiTunes";
                    }
                }
                else
                {
                    if ((info.ProgramBaseInfo.AppName == ToolsHelper.RegisterInfo.AppNameEnum.ePodTrans ||
                        info.ProgramBaseInfo.AppName == ToolsHelper.RegisterInfo.AppNameEnum.evPodTrans))
                    {
                        ToDevices = "ExportToPodiTunesEnabled";
                    }
                    else
                    {
                        ToDevices = "ExportToDevicesiTunesEnabled";
                    }
                }

            }
        }

        #region Private Method

        private void ExportWinzard(WinzardType winzardtype)
        {
            //设置向导类型
            WinzardStepManager.getInstence().WinzardType = winzardtype;
            // The chosen type is already stored on the shared manager just above; when the parent
            // wizard or its Pages list is missing or empty, nothing else happens.
            if (_wizardvm != null && _wizardvm.Pages != null && _wizardvm.Pages.Count > 0)
            {
                // Pages[1] is taken to be the finish step; when it is another type finishViewModel
                // is null and the InitFinishData call below throws.
                FinishViewModel finishViewModel = _wizardvm.Pages[1] as FinishViewModel;
                if (finishViewModel != null)
                {
                    // Builds the finish pages only when none exist, so later clicks reuse the same
                    // page objects.
                    if (finishViewModel.Pages == null || finishViewModel.Pages.Count == 0)
                    {
                        finishViewModel.CreatePages(_isiTunesLib);
                    }
                }

                //初始化数据
                finishViewModel.InitFinishData();

                // InitFinishData above runs on every choice, even when the pages already existed;
                // a WinzardType outside the three cases skips navigation but still reaches
                // ShowMenuCrumbsAndButton.
                switch (winzardtype)
                {
                    case WinzardType.iTunes_Library:
                    case WinzardType.PC_Folder:
                    case WinzardType.Other_Device:
                        // iTunes_Library and PC_Folder share one path: the transfer type page at
                        // Pages[0] gets all media checked and its playlist and rating/play count
                        // options enabled, and the recorded step is TransTypeView. Other_Device
                        // records DeviceSelect instead.
                        if (winzardtype != WinzardType.Other_Device)
                        {
                            SelectTransTypeViewModel transTypeViewModel = finishViewModel.Pages[0] as SelectTransTypeViewModel;
                            if (transTypeViewModel != null)
                            {
                                //设置数据
                                transTypeViewModel.IsCheckAllMedia = true;
                                transTypeViewModel.IsCheckPlayListEnabled = true;
                                transTypeViewModel.IsCheckRatingPlayCountEnabled = true;
                            }
                            WinzardStepManager.getInstence().RecordWinzardStep = WinzardStep.TransTypeView;
                        }
                        else
                        {
                            WinzardStepManager.getInstence().RecordWinzardStep = WinzardStep.DeviceSelect;
                        }
                        // Next is enabled before the finish page becomes the current view,
                        // whichever of the three types was chosen.
                        finishViewModel.IsNextEnabled = true;
                        //跳转到画面
                        _wizardvm.CurrentView = finishViewModel;
                        break;
                }

                finishViewModel.ShowMenuCrumbsAndButton();
            }
        }

        #endregion Private Method

        /// <summary>
        /// 检测iTunesLib是否存在相关文件
        /// </summary>
        /// <returns></returns>
        private bool CheckiTunesLib()
        {
            bool isOk = false;
            // The library path is the music folder from UtilTool.ReadiTunesMuiscFolder plus
            // \iTunes\iTunes Library.itl; only the file's existence is checked, not whether it can
            // be read.
            string iTunesdbPath = UtilTool.ReadiTunesMuiscFolder() + "\\iTunes\\iTunes Library.itl";
            if (!File.Exists(iTunesdbPath))
            {
                isOk = false;
                // Besides returning the result, both branches write it to the shared
                // WinzardStepManager.IsExistiTunes, so constructing this view model refreshes that
                // flag.
                WinzardStepManager.getInstence().IsExistiTunes = false;
            }
            else
            {
                isOk = true;
                WinzardStepManager.getInstence().IsExistiTunes = true;
            }
            return isOk;
        }
    }
}
