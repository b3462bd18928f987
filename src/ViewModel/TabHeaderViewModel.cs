/*
 * Holds bindable state for a tab button: device identity, name, images, visibility flags and
 * selection. Most setters raise PropertyChanged through ViewModelBase, but DeviceIdentity,
 * IsNoConnect, IsiTunesLib and IsSwitch only store the value, so bound views are not told when
 * those change. Closing is signalled by raising a change notification for the always-true CloseTab
 * property rather than by changing any state.
 */
using CalrivioPodLib.CPod;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using TransferUI.Controls;
using CalrivioPodLib.IPodDevice.FileSystems;
using TransferUI.Utilities;
using TransferUI.View;
using CalrivioPodLib.ToolsAction;
using ToolsHelper.Tool;
namespace TransferUI.ViewModel
{
    public class TabHeaderViewModel : ViewModelBase
    {
        #region Field
        private string _deviceIdentity;
        private bool _isNoConnect;
        private TabButtonControl _tabControl;
        private ImageSource _tabBgImagePath;
        private string _deviceImagePath;
        private string _deviceName;
        private Visibility _visibilityCharging;
        /// <summary>
        /// The default charging icon path. VisibilityCharging, VisibilityClose and BorderVisibility
        /// have no initializer, so they start as Visibility.Visible, the enum's zero value.
        /// </summary>
        private string _chargingImagePath = "/Resources/Image/Common/charging.png";
        /// <summary>
        /// The wireless marker alone starts Hidden, so it appears only when a caller sets it.
        /// </summary>
        private Visibility _visibilityWifi = Visibility.Hidden;
        private Visibility _visibilityClose;
        /// <summary>
        /// Tabs start enabled.
        /// </summary>
        private bool _isTabEnabled = true;
        private bool _isSelectTab;
        private Visibility _borderVisibility;
        ICommand _closeTabCommand;
        private bool _isiTunesLib;
        private bool _isSwitch;
        #endregion

        #region constructor
        public TabHeaderViewModel()
        {
        }
        #endregion

        #region Public Property
        /// <summary>
        /// DeviceIdentity and IsNoConnect store without notifying, so a bound view keeps showing
        /// whatever value it read first.
        /// </summary>
        public string DeviceIdentity
        {
            get { return _deviceIdentity; }
            set
            {
                _deviceIdentity = value;
            }
        }
        public bool IsNoConnect
        {
            get { return _isNoConnect; }
            set
            {
                _isNoConnect = value;
            }
        }
        public TabButtonControl TabControl
        {
            get { return _tabControl; }
            set { _tabControl = value; OnPropertyChanged("TabControl"); }
        }
        public System.Windows.Media.ImageSource TabBgImagePath
        {
            get { return _tabBgImagePath; }
            set { _tabBgImagePath = value; OnPropertyChanged("TabBgImagePath"); }
        }
        public string DeviceImagePath
        {
            get { return _deviceImagePath; }
            set { _deviceImagePath = value; OnPropertyChanged("DeviceImagePath"); }
        }
        public string DeviceName
        {
            get { return _deviceName; }
            set { _deviceName = value; OnPropertyChanged("DeviceName"); }
        }
        public Visibility VisibilityCharging
        {
            get { return _visibilityCharging; }
            set { _visibilityCharging = value; OnPropertyChanged("VisibilityCharging"); }
        }
        public string ChargingImagePath
        {
            get { return _chargingImagePath; }
            set { _chargingImagePath = value; OnPropertyChanged("ChargingImagePath"); }
        }
        public Visibility VisibilityWifi
        {
            get { return _visibilityWifi; }
            set { _visibilityWifi = value; OnPropertyChanged("VisibilityWifi"); }
        }
        public Visibility VisibilityClose
        {
            get { return _visibilityClose; }
            set { _visibilityClose = value; OnPropertyChanged("VisibilityClose"); }
        }
        public bool IsTabEnabled
        {
            get { return _isTabEnabled; }
            set { _isTabEnabled = value; OnPropertyChanged("IsTabEnabled"); }
        }
        public bool IsSelectTab { get { return _isSelectTab; } set { _isSelectTab = value; OnPropertyChanged("IsSelectTab"); } }
        public Visibility BorderVisibility { get { return _borderVisibility; } set { _borderVisibility = value; OnPropertyChanged("BorderVisibility"); } }
        /// <summary>
        /// Always true; it exists only so CloseTabContent has a property name to raise.
        /// </summary>
        public bool CloseTab { get { return true; } }
        /// <summary>
        /// Like DeviceIdentity, IsiTunesLib and IsSwitch store their values without raising
        /// PropertyChanged.
        /// </summary>
        public bool IsiTunesLib
        {
            get
            {
                return _isiTunesLib;
            }
            set
            {
                _isiTunesLib = value;
            }
        }
        public bool IsSwitch
        {
            get
            {
                return _isSwitch;
            }
            set
            {
                _isSwitch = value;
            }
        }
        #endregion  

        #region Command
        public System.Windows.Input.ICommand CloseTabCommand
        {
            // Each read returns a new RelayCommand whose action ignores its parameter and calls
            // CloseTabContent, and the getter never returns what the setter stores.
            get { return new RelayCommand((param) => CloseTabContent()); }
            set { _closeTabCommand = value; }
        }
        private void CloseTabContent()
        {
            // Nothing changes here. To react to a close, a listener must subscribe to
            // PropertyChanged and check for the name CloseTab.
            OnPropertyChanged("CloseTab");
        }
        #endregion
    }
}
