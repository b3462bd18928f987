/*
 * Builds the list of devices the wizard can target. From the connected identities it keeps those
 * that have an open tab and are neither the selected tab's device nor its wireless form. When the
 * selected tab has no identity and has IsiTunesLib set, it instead offers every tab with both
 * IsiTunesLib and IsNoConnect false. Each device becomes a detail view model with name, space
 * texts and an image, and the first is written to WinzardStepManager. Later radio choices reach
 * the same manager through PropertyChanged, and the export and finish pages at wizard indexes 0
 * and 1 get their buttons enabled or disabled.
 */
using CalrivioPodLib.CPod;
using CalrivioPodLib.IPodDevice.FileSystems;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TransferUI.Utilities;
using TransferUI.View;
using TransferUI.ViewModel;
using ToolsHelper.Tool;

namespace TransferUI.ViewModel.WizardViewModel
{
    public class SelectDeviceViewModel : ViewModelBase
    {
        private System.Collections.ObjectModel.ObservableCollection<SelectDeviceDetailViewModel> _devicesCollection;
        /// <summary>
        /// The owning wizard, whose Pages list supplies the export and finish pages that
        /// GetDevicesList updates.
        /// </summary>
        private WizardViewModel _wizardvm;

        public System.Collections.ObjectModel.ObservableCollection<SelectDeviceDetailViewModel> DevicesCollection
        {
            get { return _devicesCollection; }
            set { _devicesCollection = value; OnPropertyChanged("DevicesCollection"); }
        }

        public SelectDeviceViewModel(WizardViewModel wizardvm)
        {
            this._wizardvm = wizardvm;
            // A new instance always has a null collection here, so it is created before
            // GetDevicesList clears it.
            if (DevicesCollection == null)
            {
                DevicesCollection = new System.Collections.ObjectModel.ObservableCollection<SelectDeviceDetailViewModel>();
            }
            GetDevicesList();
        }

        /// <summary>
        /// 获取当前连接的设备信息
        /// </summary>
        public void GetDevicesList()
        {
            // Clearing first lets each call rebuild the list from the current tabs and
            // connections.
            DevicesCollection.Clear();
            // Pages[1] is read when Count is only known to be above 0, so the wizard must hold at
            // least two pages. With no pages, nothing changes and the list stays empty.
            if (_wizardvm.Pages != null && _wizardvm.Pages.Count > 0)
            {

                // These as casts give null for other page types.
                SelectExportViewModel selectViewModel = _wizardvm.Pages[0] as SelectExportViewModel;
                FinishViewModel finishViewModel = _wizardvm.Pages[1] as FinishViewModel;

                List<string> devices = new List<string>();
                List<string> deviceList = ConnDevicesManager.getInstence().ConnDevicesSerialnumberList;
                MainWindow winobj = MainViewManager.getInstence().MainWindowObject;
                if (winobj != null)
                {
                    MainWindowViewModel mainWindowVm = winobj.DataContext as MainWindowViewModel;
                    if (mainWindowVm.TabButtonControlList != null)
                    {
                        // First() throws InvalidOperationException if no tab has IsSelectTab set,
                        // so a selected tab must exist when this runs.
                        var tabCheckSelectTab = mainWindowVm.TabButtonControlList.Where(t => t.IsSelectTab).First();
                        if (tabCheckSelectTab != null)
                        {
                            string sidentify = tabCheckSelectTab.DeviceIdentity;
                            if (!string.IsNullOrEmpty(sidentify))
                            {
                                //如果是无线同步对方设备的字符标志
                                string querydevice = "";
                                // For a wireless identity the marker is removed to get the plain
                                // form; for a plain one it is appended. Either way, both forms of
                                // the current device are excluded below, so tab "X" excludes "X"
                                // and "X" + WIFI.
                                if (sidentify.Contains(CalrivioPodLib.CPod.DeviceBaseInfo.WIFI))
                                {
                                    querydevice = sidentify.Replace(CalrivioPodLib.CPod.DeviceBaseInfo.WIFI, "");
                                }
                                else
                                {
                                    querydevice = sidentify + CalrivioPodLib.CPod.DeviceBaseInfo.WIFI;
                                }
                                // A remaining connected identity is listed only if some tab
                                // carries exactly that DeviceIdentity.
                                var queryDeviceIdentity = deviceList.Where(c => c != sidentify && c != querydevice);
                                if (queryDeviceIdentity != null && queryDeviceIdentity.Count() > 0)
                                {
                                    foreach (string item in queryDeviceIdentity)
                                    {
                                        var checkdevices = mainWindowVm.TabButtonControlList.Where(t => t.DeviceIdentity == item);
                                        if (checkdevices != null && checkdevices.Count() > 0)
                                        {
                                            devices.Add(item);
                                        }
                                    }

                                }
                            }
                            else
                            {  //如果是无线添加设备，则只显示USB方式连接的pod
                                // If the selected tab lacks IsiTunesLib, devices stays empty and
                                // the empty branch below disables the buttons.
                                if (tabCheckSelectTab.IsiTunesLib)
                                {
                                    var Tabresults = mainWindowVm.TabButtonControlList.Where(t => t.IsiTunesLib == false && t.IsNoConnect == false);
                                    if (Tabresults != null && Tabresults.Count() > 0)
                                    {
                                        foreach (TabHeaderViewModel t in Tabresults)
                                        {
                                            // These identities come from the tabs themselves and
                                            // are not checked against the connected list.
                                            devices.Add(t.DeviceIdentity);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                // devices is never null here; only its count decides which branch runs.
                if (devices != null && devices.Count > 0)
                {
                    int count = 0;
                    foreach (var str in devices)
                    {
                        // An identity with no IPod object is skipped without an entry, and count
                        // advances only for listed entries, so the first listed one is selected.
                        CalrivioPodLib.IPod cIPod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(str);
                        if (cIPod != null)
                        {
                            SelectDeviceDetailViewModel deviceDetailVm = new SelectDeviceDetailViewModel();
                            deviceDetailVm.DeviceIdentity = str;
                            string deviceName = cIPod.DeviceInfo.DeviceName;
                            if (!string.IsNullOrEmpty(deviceName))
                            {
                                // Removes straight and curly double quotes from the name before it
                                // is shown.
                                deviceName = deviceName.Replace("\"", "").Replace("“", "").Replace("”", "");
                            }
                            deviceDetailVm.DeviceName = deviceName;
                            // The size texts use ToolsHelper's GetFileSizeString, so changes to
                            // CommonTool.GetFileSizeString do not affect them.
                            deviceDetailVm.FreeText = LanguageResManager.GetResourceValue("RestoreView_DeviceInfo_Free") + ToolsHelper.Tool.CommonTools.GetFileSizeString(cIPod.DeviceInfo.TotalDataAvailable, 2);
                            deviceDetailVm.CapacityText = LanguageResManager.GetResourceValue("RestoreView_DeviceInfo_Capacity") + ToolsHelper.Tool.CommonTools.GetFileSizeString(cIPod.DeviceInfo.TotalDiskCapacity, 2);
                            // Device type chooses one of three image paths, and any type not
                            // matched by the first two checks gets the last one.
                            if (cIPod.DeviceInfo.DeviceType == DeviceTypeEnum.iPhone || cIPod.DeviceInfo.DeviceType == DeviceTypeEnum.iTouch)
                            {
                                deviceDetailVm.DeviceImage = "/Resources/Image/Wizard/touch.png";
                            }
                            else if (cIPod.DeviceInfo.DeviceType == DeviceTypeEnum.iPad)
                            {
                                deviceDetailVm.DeviceImage = "/Resources/Image/Wizard/ipad.png";
                            }
                            else
                            {
                                deviceDetailVm.DeviceImage = "/Resources/Image/Wizard/ipod.png";
                            }
                            // The first listed device is stored and its radio set before the
                            // handler is attached, so this initial pick raises no callback.
                            if (count == 0)
                            {
                                WinzardStepManager.getInstence().SelectDeviceIdentity = str;
                                deviceDetailVm.IsRadioDevice = true;
                            }
                            // From here on, a user switching this radio on updates the stored
                            // selection through deviceDetailVm_PropertyChanged.
                            deviceDetailVm.PropertyChanged += new PropertyChangedEventHandler(deviceDetailVm_PropertyChanged);
                            DevicesCollection.Add(deviceDetailVm);
                            count++;
                        }
                    }
                    // finishViewModel is not null-checked on either branch, so page 1 must be a
                    // FinishViewModel. The target buttons are enabled only when an entry was
                    // listed.
                    selectViewModel.ToDeviceIsEnabled = DevicesCollection.Count > 0;
                    finishViewModel.IsNextEnabled = DevicesCollection.Count > 0;
                    selectViewModel.SetToDevicesButton();
                }
                else
                {
                    // With no candidates both buttons are turned off, and the identity already in
                    // WinzardStepManager is left as it was.
                    if (selectViewModel != null)
                    {
                        selectViewModel.ToDeviceIsEnabled = false;
                        finishViewModel.IsNextEnabled = false;
                        selectViewModel.SetToDevicesButton();
                    }
                }

            }

        }

        /// <summary>
        /// 设备选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void deviceDetailVm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SelectDeviceDetailViewModel vm = sender as SelectDeviceDetailViewModel;
            // Only a change that turns IsRadioDevice on updates the selection; switching one off
            // does nothing, so the last device switched on stays selected.
            if (e.PropertyName == "IsRadioDevice" && vm.IsRadioDevice)
            {
                SetSelectDeviceIdentity(vm.DeviceIdentity);
            }
        }

        /// <summary>
        /// Writes the same WinzardStepManager.SelectDeviceIdentity value that GetDevicesList sets
        /// for its first listed device.
        /// </summary>
        private void SetSelectDeviceIdentity(string DeviceIdentity)
        {
            WinzardStepManager.getInstence().SelectDeviceIdentity = DeviceIdentity;
        }


    }
}
