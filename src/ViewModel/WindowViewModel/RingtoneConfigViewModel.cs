/*
 * A view model for a dialog that configures ringtone conversion for one device, chosen by serial
 * number. On construction it reads the device's RingtoneConfigPlist, sets StartTime, and checks
 * one of three radio buttons in the window. OK maps the checked button to a size, writes the start
 * time and size back with CreateConfigFile, records the checkbox in IsDialogConfig, and closes the
 * window. Cancel only closes it. Both directions read and write the window's controls directly, so
 * the window's controls must exist before this view model is built.
 */
using CalrivioPodLib.CPod;
using CalrivioPodLib.Converter;
using CalrivioPodLib.Converter.DeviceConfig;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TransferUI;
using TransferUI.View.Windows;
using CalrivioPodLib;
using System.Windows.Threading;

namespace TransferUI.ViewModel.WindowViewModel
{
    public class RingToneConfigViewModel : ViewModelBase
    {
        private RingToneConfigWindow _ringToneConfig;

        public ICommand OkCommand
        {
            get
            {
                // Each read of the property creates a new RelayCommand; the command parameter is
                // ignored.
                return new RelayCommand(new Action<object>((param) =>
                {
                    SetRingToneConfig();
                }));
            }
            set
            {
                _okCommand = value;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(new Action<object>((param) =>
                {
                    CancelWindow();
                }));
            }
            set
            {
                _cancelCommand = value;
            }
        }

        private string _serialnumber = "";
        private double _startTime;

        public RingToneConfigViewModel(RingToneConfigWindow ringToneConfig, string serialnumber)
        {
            _serialnumber = serialnumber;
            _ringToneConfig = ringToneConfig;

            // Runs in the constructor, so the window passed in must be non-null whenever the
            // device is found, since its radio buttons are set at once.
            GetRingToneConfig();
        }

        
        public double StartTime
        {
            get
            {
                return _startTime;
            }
            set 
            {
                _startTime = value;
                this.OnPropertyChanged("StartTime");
            }
        }


       

        #region Init Audio Menu
       

        private void GetRingToneConfig()
        {
            if (!string.IsNullOrEmpty(_serialnumber))
            {
                IPod ipod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(_serialnumber);
                if (ipod != null)
                {
                    RingtoneConfigPlist rtConfig = new RingtoneConfigPlist(ipod);

                    // Set through the property so a bound start-time field updates.
                    this.StartTime = rtConfig.StartSecond;

                    // Any size other than TextToneSize or RingToneSize, such as OriginalSize,
                    // checks the Original button.
                    if (rtConfig.ConvertSize == RingtoneSizeEnum.TextToneSize)
                    {
                        _ringToneConfig.TextToneRadio.IsChecked = true;
                        _ringToneConfig.RingToneRadio.IsChecked = false;
                        _ringToneConfig.OriginalRadio.IsChecked = false;
                    }
                    else if (rtConfig.ConvertSize == RingtoneSizeEnum.RingToneSize)
                    {
                        _ringToneConfig.TextToneRadio.IsChecked = false;
                        _ringToneConfig.RingToneRadio.IsChecked = true;
                        _ringToneConfig.OriginalRadio.IsChecked = false;
                    }
                    else
                    {
                        _ringToneConfig.TextToneRadio.IsChecked = false;
                        _ringToneConfig.RingToneRadio.IsChecked = false;
                        _ringToneConfig.OriginalRadio.IsChecked = true;
                    }
                }
            }
        }
        #endregion

        #region SetRingToneConfig
        /// <summary>
        /// this function is for the OK button.
        /// </summary>
        private void SetRingToneConfig()
        {
            IPod ipod = null;

            if (!string.IsNullOrEmpty(_serialnumber))
            {
                ipod = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(_serialnumber);
                if (ipod != null)
                {
                    RingtoneConfigPlist rtConfig = new RingtoneConfigPlist(ipod);
                    // Every branch reassigns this value; when neither text nor ring tone is
                    // checked, the result is OriginalSize.
                    RingtoneSizeEnum configSize = RingtoneSizeEnum.RingToneSize;
                    // IsChecked is bool?, and .Value needs it to be true or false, not null.
                    if (_ringToneConfig.TextToneRadio.IsChecked.Value)
                    {
                        configSize = RingtoneSizeEnum.TextToneSize;
                    }
                    else if (_ringToneConfig.RingToneRadio.IsChecked.Value)
                    {
                        configSize = RingtoneSizeEnum.RingToneSize;
                    }
                    else
                    {
                        configSize = RingtoneSizeEnum.OriginalSize;
                    }
                    // The write is synchronous, so the window closes only after CreateConfigFile
                    // returns.
                    rtConfig.CreateConfigFile(StartTime, configSize, false);//no asyn

                    if (_ringToneConfig.MessageAgainCheck.IsChecked.Value)
                    {
                        // Only ever set to true here, never reset; the caller reads it after the
                        // window closes.
                        IsDialogConfig = true;
                    }
                    // The close is reached only when the device is found, so with an empty serial
                    // or an unknown device OK leaves the window open.
                    _ringToneConfig.Close();
                }
            }
        }
        #endregion

        public bool IsDialogConfig;

        #region CancelWindow
        private void CancelWindow()
        {
            if (_ringToneConfig != null)
            {
                _ringToneConfig.Close();
            }
        }
        #endregion


        #region class fields
        private ICommand _okCommand;
        private ICommand _cancelCommand;

        #endregion
    }
}
