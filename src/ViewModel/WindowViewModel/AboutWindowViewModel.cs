/*
 * Fills the About window at construction from the shared SoftwareInfo instance. It sets the
 * version, the release time, a horizontal offset chosen by app name, and a background image path
 * taken from the language resources. Each property raises a change notification when set, so
 * bindings pick up the values.
 */
using System;
using TransferUI.Utilities;
using ToolsHelper.RegisterInfo;

namespace TransferUI.ViewModel.WindowViewModel
{
    public class AboutWindowViewModel : ViewModelBase
    {
        #region 字段
        string _aboutBgPath = "";
        public string AboutBgPath
        {
            get { return _aboutBgPath; }
            set
            {
                _aboutBgPath = value;
                OnPropertyChanged("AboutBgPath");
            }
        }

        string _version;
        public string Version
        {
            get { return _version; }
            set
            {
                _version = value;
                OnPropertyChanged("Version");
            }
        }
        string _releaseDate;
        public string ReleaseDate
        {
            get { return _releaseDate; }
            set
            {
                _releaseDate = value;
                OnPropertyChanged("ReleaseDate");
            }
        }

        /// <summary>
        /// Starts at 100, and any app name other than the three checked keeps that value.
        /// </summary>
        double _canvasLeft = 100;
        public double CanvasLeft
        {
            get { return _canvasLeft; }
            set
            {
                _canvasLeft = value;
                OnPropertyChanged("CanvasLeft");
            }
        }

        #endregion

        #region 构造函数
        public AboutWindowViewModel()
        {
            SetAboutWindow();
        }
        #endregion

        #region 方法

        private void SetAboutWindow()
        {
            ToolsHelper.RegisterInfo.SoftwareInfo soft = SoftwareInfo.getInstence();
            Version = soft.ProgramBaseInfo.AppVersion;
            ReleaseDate = soft.ReleaseTime;
            // Both PhoneTrans variants use 100 and Trans uses 120; since 100 is also the starting
            // value, only Trans moves the canvas.
            if (soft.ProgramBaseInfo.AppName.Equals(AppNameEnum.PhoneTrans_iOS) || soft.ProgramBaseInfo.AppName.Equals(AppNameEnum.PhoneTrans_Android))
            {
                CanvasLeft = 100;
            }
            else if (soft.ProgramBaseInfo.AppName.Equals(AppNameEnum.Trans))
            {
                CanvasLeft = 120;
            }
            // The image path is looked up by resource key, so it can differ by language.
            AboutBgPath = LanguageResManager.GetResourceValue("About_Product_Image");
        }
        #endregion
    }
}
