/*
 * Supplies the texts and image paths for the screen shown while no device is connected, all read
 * from LanguageResManager by resource key. The constructor fills the fixed tips and images, then
 * the welcome line and the first connect message. updateConnectPrompt later replaces the message
 * as the connection state changes, and also the image for USB/Wi-Fi switches. DownloadCommand
 * opens a link read from the resources during the same load step.
 */
using System.Windows.Input;
using TransferUI.Utilities;
using System.Windows;
using ToolsHelper.RegisterInfo;
namespace TransferUI.ViewModel
{
    public class NoConnectViewModel : ViewModelBase
    {
        #region property
        private string _imagePath;

        public string ImagePath
        {
            get { return _imagePath; }
            set
            {
                _imagePath = value;
                this.OnPropertyChanged("ImagePath");
            }
        }
        private string _importTips;

        public string ImportTips
        {
            get { return _importTips; }
            set
            {
                _importTips = value;
                this.OnPropertyChanged("ImportTips");
            }
        }
        private string _importImagePath;

        public string ImportImagePath
        {
            get { return _importImagePath; }
            set
            {
                _importImagePath = value;
                this.OnPropertyChanged("ImportImagePath");
            }
        }

        private string _firstButtonImage;

        public string FirstButtonImage
        {
            get { return _firstButtonImage; }
            set
            {
                _firstButtonImage = value;
                this.OnPropertyChanged("FirstButtonImage");
            }
        }

        private string _thirdTips;

        public string ThirdTips
        {
            get { return _thirdTips; }
            set
            {
                _thirdTips = value;
                this.OnPropertyChanged("ThirdTips");
            }
        }
        private string _thirdButtonImage;

        public string ThirdButtonImage
        {
            get { return _thirdButtonImage; }
            set
            {
                _thirdButtonImage = value;
                this.OnPropertyChanged("ThirdButtonImage");
            }
        }

        /// <summary>
        /// _toDevicesImagePath, _deviceIconImage and _recommendMessage start as empty strings and
        /// the other string fields start as null, until the constructor assigns them.
        /// </summary>
        private string _toDevicesImagePath="";

        public string ToDevicesImagePath
        {
            get { return _toDevicesImagePath; }
            set
            {
                _toDevicesImagePath = value;
                this.OnPropertyChanged("ToDevicesImagePath");
            }
        }

        private string _toDevicesTips;

        public string ToDevicesTips
        {
            get { return _toDevicesTips; }
            set
            {
                _toDevicesTips = value;
                this.OnPropertyChanged("ToDevicesTips");
            }

        }

        private string _welcomeTips;

        public string WelcomeTips
        {
            get { return _welcomeTips; }
            set
            {
                _welcomeTips = value;
                this.OnPropertyChanged("WelcomeTips");
            }
        }

        private string _connectMessage;

        public string ConnectMessage
        {
            get { return _connectMessage; }
            set
            {
                _connectMessage = value;
                this.OnPropertyChanged("ConnectMessage");
            }
        }

        private string _deviceIconImage = "";

        public string DeviceIconImage
        {
            get { return _deviceIconImage; }
            set
            {
                _deviceIconImage = value;
                this.OnPropertyChanged("DeviceIconImage");
            }
        }

        private string _recommendMessage = "";

        public string RecommendMessage
        {
            get { return _recommendMessage; }
            set
            {
                _recommendMessage = value;
                this.OnPropertyChanged("RecommendMessage");
            }

        }

        /// <summary>
        /// Defaults to Visibility.Visible until LoadTipsAndImages picks the value.
        /// </summary>
        private Visibility _tipsBorderVisibility;

        public Visibility TipsBorderVisibility
        {
            get { return _tipsBorderVisibility; }
            set
            {
                _tipsBorderVisibility = value;
                this.OnPropertyChanged("TipsBorderVisibility");
            }
        }

        /// <summary>
        /// Each read builds a fresh command bound to DownLoadSoftware.
        /// </summary>
        public ICommand DownloadCommand
        {
            get
            {
                return new RelayCommand(param => this.DownLoadSoftware());
            }
            set
            {
                _downloadCommand = value;
                this.OnPropertyChanged("DownloadCommand");
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// LoadTipsAndImages must run first, because it loads downloadurl, the tips and the images.
        /// SetConnectPromptInfo then sets the welcome text and the first connection message.
        /// </summary>
        public NoConnectViewModel()
        {
            LoadTipsAndImages();
            // Also sets ImagePath and ImportTips, which LoadTipsAndImages leaves alone.
            SetConnectPromptInfo();
        }
        #endregion

        /// <summary>
        /// TipsBorderVisibility is collapsed only for AppNameEnum.iPodLo and visible for every
        /// other app name. downloadurl must be set here before the download command can do
        /// anything.
        /// </summary>
        private void LoadTipsAndImages()
        {
            SoftwareInfo info = SoftwareInfo.getInstence();         
            if (info.ProgramBaseInfo.AppName == AppNameEnum.iPodLo)
            {
                TipsBorderVisibility = Visibility.Collapsed;
            }
            else
            {
                TipsBorderVisibility = Visibility.Visible;
            }

            // If this resource comes back null or empty, DownLoadSoftware does nothing.
            downloadurl = LanguageResManager.GetResourceValue("Rec_Product_Download_Url");

            ToDevicesTips = LanguageResManager.GetResourceValue("NoConnect_ToDeivceTips");
            ToDevicesImagePath = LanguageResManager.GetResourceValue("NoConnect_ToDeviceImage");
            DeviceIconImage = LanguageResManager.GetResourceValue("NoConnect_RecIcon");
            RecommendMessage = LanguageResManager.GetResourceValue("NoConnect_AdvertTips");
            ImportImagePath = LanguageResManager.GetResourceValue("NoConnect_ImportImage");
            FirstButtonImage = LanguageResManager.GetResourceValue("NoConnect_FirstButtonImage");
            ThirdButtonImage = LanguageResManager.GetResourceValue("NoConnect_ThirdButtonImage");
            this.ThirdTips = LanguageResManager.GetResourceValue("NoConnect_ConnTips_ThirdTips");
        }


        #region Method
        /// <summary>
        /// Runs after LoadTipsAndImages. ImagePath is set inside SetConnectTips and again right
        /// after it, both times to the default device image.
        /// </summary>
        private void SetConnectPromptInfo()
        {
            SoftwareInfo info = SoftwareInfo.getInstence();
            string connInfo= LanguageResManager.GetResourceValue("NoConnect_ConnTips_Welcome");
            // The welcome resource is used as a composite format string with the product name as
            // argument 0, so a placeholder with a higher index would throw FormatException.
            WelcomeTips = string.Format(connInfo, info.ProductName);
            this.ConnectMessage = this.SetConnectTips();
            ImagePath = LanguageResManager.GetResourceValue("NoConnect_DeviceImage");
            ImportTips = LanguageResManager.GetResourceValue("NoConnect_ImportTips");

        }

        /// <summary>
        /// Besides returning the plain connect message, it resets ImagePath to the default device
        /// image. This is how the reconnect case undoes an image set by a USB/Wi-Fi switch.
        /// </summary>
        private string SetConnectTips()
        {
            ImagePath = LanguageResManager.GetResourceValue("NoConnect_DeviceImage");
            return LanguageResManager.GetResourceValue("NoConnect_ConnTips");
        }

        /// <summary>
        /// Only reconnect, wifiSwitchUsb and usbSwitchWifi change ImagePath; the other states
        /// change only the message and keep the last image. For example, after usbSwitchWifi and
        /// then connecting, the screen shows the connecting text beside the USB-to-Wi-Fi image
        /// until a reconnect restores the default.
        /// </summary>
        public void updateConnectPrompt(DeviceConnectType connectType)
        {
            string connInfo = "";
          
            if (connectType == DeviceConnectType.connecting)
            {
                connInfo = LanguageResManager.GetResourceValue("NoConnect_ConnTips_Connecting");
            }
            else if (connectType == DeviceConnectType.reconnect)
            {
                connInfo = this.SetConnectTips();
            }
            else if (connectType == DeviceConnectType.preparedate)
            {
                connInfo = LanguageResManager.GetResourceValue("NoConnect_ConnTips_Preparedate");
            }
            else if (connectType == DeviceConnectType.loadingview)
            {
                connInfo = LanguageResManager.GetResourceValue("NoConnect_ConnTips_Loadingview");
            }
            else if (connectType == DeviceConnectType.wifiSwitchUsb)
            {
                ImagePath = LanguageResManager.GetResourceValue("NoConnect_Image_wifi_usb_img");
                connInfo = LanguageResManager.GetResourceValue("NoConnect_ConnTips_WifiToUsb");
            }
            else if (connectType == DeviceConnectType.usbSwitchWifi)
            {
                ImagePath = LanguageResManager.GetResourceValue("NoConnect_Image_usb_wifi_img");
                connInfo = LanguageResManager.GetResourceValue("NoConnect_ConnTips_UsbToWifi");
            }
            else
            {
                // Any other state gets the same text as reconnect but, unlike reconnect, leaves
                // ImagePath unchanged.
                connInfo = LanguageResManager.GetResourceValue("NoConnect_ConnTips");
            }

            // Assigning through the property raises the change notification, so the bound view
            // shows the new message.
            ConnectMessage = connInfo;
        }

        #endregion

        private ICommand _downloadCommand;

        /// <summary>
        /// Starts empty and is filled only by LoadTipsAndImages.
        /// </summary>
        private string downloadurl = "";

        /// <summary>
        /// Opens the link through CommonTool only when one was loaded; with an empty or null link
        /// the command does nothing.
        /// </summary>
        private void DownLoadSoftware()
        {
            if (!string.IsNullOrEmpty(downloadurl))
            {
                CommonTool.OpenURL_shellMethod(downloadurl);
            }
        }
    }
}
