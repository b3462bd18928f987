/*
 * Holds the data for one device entry in a device selection wizard step: identity, name, capacity
 * and free-space text, an image string, a selected flag and a command. Each property setter stores
 * the value and then raises a change notification under the property's own name, so bound views
 * refresh.
 */
namespace TransferUI.ViewModel.WizardViewModel
{
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Setters do not compare old and new values, so assigning the same value still raises a
    /// notification.
    /// </summary>
    public class SelectDeviceDetailViewModel : ViewModelBase
    {
        #region private feild variable

        private string _deviceIdentity;
        private string _deviceName;
        private string _capacityText;
        private string _freeText;
        private string _deviceImage;
        private bool _isRadioDevice;
        private ICommand _selectDeviceCommand;
        #endregion private feild variable

        #region Public Properties
        /// <summary>
        /// 设备的唯一识别符
        /// </summary>
        public string DeviceIdentity
        {
            get { return _deviceIdentity; }
            set
            {
                _deviceIdentity = value;
                // The notification name must match the property name exactly, or bindings to
                // DeviceIdentity will not update.
                OnPropertyChanged("DeviceIdentity");
            }
        }

        /// <summary>
        /// 设备的名称
        /// </summary>
        public string DeviceName
        {
            get { return _deviceName; }
            set
            {
                _deviceName = value;
                OnPropertyChanged("DeviceName");
            }
        }

        /// <summary>
        /// Capacity and free space are kept as ready-to-show text; this class does no formatting or
        /// arithmetic on them.
        /// </summary>
        public string CapacityText
        {
            get { return _capacityText; }
            set
            {
                _capacityText = value;
                OnPropertyChanged("CapacityText");
            }
        }

        public string FreeText
        {
            get { return _freeText; }
            set
            {
                _freeText = value;
                OnPropertyChanged("FreeText");
            }
        }

        /// <summary>
        /// 设备具体图片
        /// </summary>
        public string DeviceImage
        {
            get { return _deviceImage; }
            set
            {
                _deviceImage = value;
                OnPropertyChanged("DeviceImage");
            }
        }

        /// <summary>
        /// 设备是否被选中
        /// </summary>
        public bool IsRadioDevice
        {
            get { return _isRadioDevice; }
            set
            {
                _isRadioDevice = value;
                OnPropertyChanged("IsRadioDevice");
            }
        }

        /// <summary>
        /// 用于绑定单选按钮的命令
        /// </summary>
        public ICommand SelectDeviceCommand
        {
            // The command is never created here; it stays null until a caller assigns it.
            get { return _selectDeviceCommand; }
            set
            {
                _selectDeviceCommand = value;
                OnPropertyChanged("SelectDeviceCommand");
            }
        }
        #endregion Public Properties
    }
}
