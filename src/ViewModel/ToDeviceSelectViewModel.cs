/*
 * Builds the target-device choice from a list of device keys: one item per key, named from the
 * connected device, with the first item preselected. Confirming sets IsToDevice to true only when
 * an item is selected, cancelling sets it to false, and both close the window. Any other close
 * leaves IsToDevice null. The caller reads IsToDevice and SelectDeviceIdentity after the window
 * has closed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalrivioPodLib;
using CalrivioPodLib.CPod;
using TransferUI.View.Windows;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// 目标设备列表项
    /// </summary>
    public class ToDeviceItemViewModel : ViewModelBase
    {
        public string DeviceIdentity { get; set; }
        public string DeviceName { get; set; }
    }

    /// <summary>
    /// View model of the target-device picker (ToDeviceWindow). It lists the other connected devices,
    /// preselects the first one, and tells the caller which one was confirmed.
    /// </summary>
    public class ToDeviceSelectViewModel : ViewModelBase
    {
        #region 字段
        private ToDeviceWindow _window;
        #endregion

        #region 构造体
        /// <summary>
        /// A null list gives an empty DeviceList and no selection, so IsTwoDevices is false and
        /// SelectDeviceIdentity is empty. A key that is listed twice gives two items.
        /// </summary>
        public ToDeviceSelectViewModel(List<string> devicesIdentityList, ToDeviceWindow window)
        {
            _window = window;
            DeviceList = new ObservableCollection<ToDeviceItemViewModel>();
            if (devicesIdentityList != null)
            {
                foreach (string identity in devicesIdentityList)
                {
                    // The name is read from the connected device; an unknown key shows the key itself.
                    IPod pod = CIPodManager.getInstence().GetCIPodByKey(identity);
                    ToDeviceItemViewModel item = new ToDeviceItemViewModel();
                    item.DeviceIdentity = identity;
                    // For example, a key with no connected device, such as "abc", is listed under
                    // the name "abc".
                    item.DeviceName = (pod != null) ? pod.DeviceInfo.DeviceName : identity;
                    DeviceList.Add(item);
                }
            }
            //默认选择第一个设备
            if (DeviceList.Count > 0)
            {
                SelectDevice = DeviceList[0];
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// 可选的目标设备（源设备已排除）
        /// </summary>
        public ObservableCollection<ToDeviceItemViewModel> DeviceList { get; private set; }

        private ToDeviceItemViewModel _selectDevice;
        public ToDeviceItemViewModel SelectDevice
        {
            get { return _selectDevice; }
            set
            {
                _selectDevice = value;
                OnPropertyChanged("SelectDevice");
            }
        }

        /// <summary>
        /// 是否有可选的另一台设备（源设备加目标设备）
        /// </summary>
        public bool IsTwoDevices
        {
            // Only the targets are counted, because the source is not in the list. A single entry
            // already means two devices, so a count of 1 gives true.
            get { return DeviceList.Count > 0; }
        }

        /// <summary>
        /// 用户是否确认了目标设备
        /// </summary>
        public bool? IsToDevice { get; private set; }

        /// <summary>
        /// 选中的目标设备标识
        /// </summary>
        public string SelectDeviceIdentity
        {
            // Without a selection, such as after an empty list, this is the empty string and never
            // null.
            get { return (SelectDevice != null) ? SelectDevice.DeviceIdentity : ""; }
        }

        public ICommand OkCommand
        {
            get
            {
                // Each read builds a new command. The command keeps no state; the result lives on
                // this view model.
                return new RelayCommand(param =>
                {
                    // Nothing happens until a device is selected.
                    if (SelectDevice != null)
                    {
                        IsToDevice = true;
                        CloseWindow();
                    }
                });
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    // Unlike Ok, Cancel needs no selection.
                    IsToDevice = false;
                    CloseWindow();
                });
            }
        }
        #endregion

        private void CloseWindow()
        {
            // Without a window the result is still set, but nothing is closed.
            if (_window != null)
            {
                _window.Close();
            }
        }
    }
}
