using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using CalrivioPodLib;
using CalrivioPodLib.CPod;
using CalrivioPodLib.Transfer.MediaTrans;
using TransferUI.Utilities;
using TransferUI.View;
using TransferUI.View.Dialog;
using TransferUI.View.Windows;
using TransferUI.ViewModel.ShareViewModel;
using iTunesAnalyze.TransferHelpers;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// View model of the media progress window (ProgressView). It starts the media transfer, maps
    /// its progress events to bar widths and texts, cancels it on request, and when the transfer
    /// ends closes the window, reloads the page that shows the target and opens the result window.
    /// </summary>
    public class ProgressViewModel : ViewModelBase
    {
        #region 属性
        private AbstractProgress Progress = null;
        private ViewModelBase _mediaVM = null;
        private bool _isMasterPlayList = false;
        private OperatingType _operate;
        private string _identify = "";
        private string _didentify = "";
        private ProgressView ProgressViewObject = null;
        private bool _isCancel = false;
        /// <summary>
        /// 计时器：每秒刷新已用时间，结束后用于延时关闭
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer();
        private DispatcherTimer _closeTimer = new DispatcherTimer();
        private int _seconds = 0;
        private double _totalPercent = 0;
        MessageView MV = null;

        public ICommand CloseCommand
        {
            get
            {
                return new RelayCommand(param => CloseProgressWindow());
            }
        }

        private double _programWidth = 360;
        public double ProgramWidth
        {
            get { return _programWidth; }
            set { _programWidth = value; }
        }

        private string _progressMessage = "";
        public string ProgressMessage
        {
            get { return _progressMessage; }
            set
            {
                _progressMessage = value;
                OnPropertyChanged("ProgressMessage");
            }
        }

        private string _progressTotalMessage = "";
        public string ProgressTotalMessage
        {
            get { return _progressTotalMessage; }
            set
            {
                _progressTotalMessage = value;
                OnPropertyChanged("ProgressTotalMessage");
            }
        }

        private string _elapsedTime = "";
        public string ElapsedTime
        {
            get { return _elapsedTime; }
            set
            {
                _elapsedTime = value;
                OnPropertyChanged("ElapsedTime");
            }
        }

        private string _remainTime = "Analyzing";
        public string RemainTime
        {
            get { return _remainTime; }
            set
            {
                _remainTime = value;
                OnPropertyChanged("RemainTime");
            }
        }

        private double _currentProrgess = 0;
        public double CurrentProrgess
        {
            get { return _currentProrgess; }
            set
            {
                _currentProrgess = value;
                OnPropertyChanged("CurrentProrgess");
            }
        }

        private double _totalProrgess = 0;
        public double TotalProrgess
        {
            get { return _totalProrgess; }
            set
            {
                _totalProrgess = value;
                OnPropertyChanged("TotalProrgess");
            }
        }

        private string _currProgressValues = "0%";
        public string CurrProgressValues
        {
            get { return _currProgressValues; }
            set
            {
                _currProgressValues = value;
                OnPropertyChanged("CurrProgressValues");
            }
        }

        private string _totalProgressValues = "0%";
        public string TotalProgressValues
        {
            get { return _totalProgressValues; }
            set
            {
                _totalProgressValues = value;
                OnPropertyChanged("TotalProgressValues");
            }
        }
        #endregion

        #region 构造体
        public ProgressViewModel(AbstractProgress progress, OperatingType operate, string identify, ProgressView view)
            : this(progress, null, operate, identify, "", view, false)
        {
        }

        public ProgressViewModel(AbstractProgress progress, ViewModelBase mediaVm, OperatingType operate, string identify, ProgressView view)
            : this(progress, mediaVm, operate, identify, "", view, false)
        {
        }

        /// <summary>
        /// 导入到播放列表：flag 为 true 时结束后刷新主列表的歌曲
        /// </summary>
        public ProgressViewModel(AbstractProgress progress, ViewModelBase mediaVm, OperatingType operate, string identify, ProgressView view, bool flag)
            : this(progress, mediaVm, operate, identify, "", view, flag)
        {
        }

        /// <summary>
        /// 设备到设备（或资料库到设备，源为空）
        /// </summary>
        public ProgressViewModel(AbstractProgress progress, ViewModelBase mediaVm, OperatingType operate, string srcIdentify, string desIdentify, ProgressView view)
            : this(progress, mediaVm, operate, srcIdentify, desIdentify, view, false)
        {
        }

        private ProgressViewModel(AbstractProgress progress, ViewModelBase mediaVm, OperatingType operate, string srcIdentify, string desIdentify, ProgressView view, bool flag)
        {
            Progress = progress;
            _mediaVM = mediaVm;
            _operate = operate;
            _identify = srcIdentify;
            _didentify = desIdentify;
            _isMasterPlayList = flag;
            ProgressViewObject = view;
            ElapsedTime = CalrivioPodLib.Parsers.Helpers.GetProgressTimeString(0);
            RegistMethod();
            _timer.Tick += new EventHandler(OnTimeTick);
            _timer.Interval = TimeSpan.FromSeconds(1);
            _timer.Start();
            // Handlers are subscribed before the start, so no event of the job is missed.
            progress.startProgress();
        }
        #endregion

        #region 事件
        private void RegistMethod()
        {
            // A new run starts with an empty result store.
            ResultSingleton.getInstence().ReInit();
            Progress.ProgressMessageEvent += Progress_ProgressMessageEvent;
            Progress.TotalProgressMessageEvent += Progress_TotalProgressMessageEvent;
            Progress.AllCompleteEvent += Progress_AllCompleteEvent;
            Progress.ProductLimitShowEvent += Progress_ProductLimitShowEvent;
        }

        private void UnRegistMethod()
        {
            Progress.ProgressMessageEvent -= Progress_ProgressMessageEvent;
            Progress.TotalProgressMessageEvent -= Progress_TotalProgressMessageEvent;
            Progress.AllCompleteEvent -= Progress_AllCompleteEvent;
            Progress.ProductLimitShowEvent -= Progress_ProductLimitShowEvent;
        }

        private void OnTimeTick(object sender, EventArgs e)
        {
            _seconds++;
            ElapsedTime = CalrivioPodLib.Parsers.Helpers.GetProgressTimeString(_seconds);
            // The remaining time is estimated from the share done so far.
            if (_totalPercent > 0 && _totalPercent < 100)
            {
                RemainTime = CalrivioPodLib.Parsers.Helpers.GetProgressTimeString((int)(_seconds * (100 - _totalPercent) / _totalPercent));
            }
        }

        private void Progress_ProgressMessageEvent(int percentComplete, string status, double totalPercent)
        {
            _totalPercent = totalPercent;
            CurrentProrgess = Math.Round(percentComplete * ProgramWidth / 100, 2);
            CurrProgressValues = Math.Round((double)percentComplete, 2) + "%";
            TotalProrgess = (totalPercent * ProgramWidth / 100);
            TotalProgressValues = Math.Round(totalPercent, 0) + "%";
            string text = LanguageResManager.GetResourceValue(status);
            ProgressMessage = string.IsNullOrEmpty(text) ? status : text;
        }

        private void Progress_TotalProgressMessageEvent(string messID, params object[] parms)
        {
            string mess = LanguageResManager.GetResourceValue(messID);
            if (parms != null && parms.Length > 0 && !string.IsNullOrEmpty(mess))
            {
                mess = string.Format(mess, parms);
            }
            ProgressTotalMessage = mess;
        }

        /// <summary>
        /// Raised when a trial quota stops the copying: the trial notice is shown, and the transfer
        /// thread waits until it is closed.
        /// </summary>
        private void Progress_ProductLimitShowEvent(string srcIdentity, string desIdentity, TransTypeEnum transType)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                InformationWindow information = new InformationWindow();
                InformationViewModel informationVM = null;
                switch (transType)
                {
                    case TransTypeEnum.Error:
                        return;
                    case TransTypeEnum.Harass:
                        informationVM = new InformationViewModel(information, InformationType.harass, TransferType.Import, string.IsNullOrEmpty(desIdentity) ? srcIdentity : desIdentity, true);
                        break;
                    case TransTypeEnum.iOS_to_PC:
                        informationVM = new InformationViewModel(information, InformationType.harass, TransferType.Export, string.IsNullOrEmpty(desIdentity) ? srcIdentity : desIdentity, true);
                        break;
                    case TransTypeEnum.iOS_to_iOS:
                        informationVM = new InformationViewModel(information, InformationType.harass, srcIdentity, desIdentity, true);
                        break;
                }
                information.DataContext = informationVM;
                information.Owner = MainViewManager.getInstence().MainWindowObject;
                information.ShowDialog();
            }));
        }

        /// <summary>
        /// Raised once when the job ends, after a cancel too. Both bars go full, the page showing the
        /// target is reloaded, and the close timer opens the result window unless the user cancelled.
        /// </summary>
        private void Progress_AllCompleteEvent(string MessID, params object[] parms)
        {
            UnRegistMethod();
            CurrentProrgess = ProgramWidth;
            TotalProrgess = ProgramWidth;
            CurrProgressValues = "100%";
            TotalProgressValues = "100%";
            RemainTime = CalrivioPodLib.Parsers.Helpers.GetProgressTimeString(0);
            ReloadMediaViewModel();
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _timer.Stop();
                if (this.MV != null)
                {
                    MV.Close();
                }
                _closeTimer.Tick += new EventHandler(OnCloseTick);
                _closeTimer.Interval = TimeSpan.FromSeconds(1);
                _closeTimer.Start();
            }));
        }

        /// <summary>
        /// 刷新目标界面
        /// </summary>
        private void ReloadMediaViewModel()
        {
            try
            {
                MediaListViewModel mediaVm = _mediaVM as MediaListViewModel;
                if (mediaVm != null)
                {
                    mediaVm.ResetMediaDate(mediaVm._identifyKey, mediaVm._selectType);
                }
                PlayListViewModel playListVm = _mediaVM as PlayListViewModel;
                if (playListVm != null)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (_isMasterPlayList)
                        {
                            playListVm.RefreshMasterplayListvm();
                        }
                        else
                        {
                            playListVm.ResetPlayListDate();
                        }
                    }));
                }
            }
            catch (System.Exception)
            {
            }
        }

        private void OnCloseTick(object sender, EventArgs e)
        {
            _closeTimer.Stop();
            if (this.ProgressViewObject != null)
            {
                this.ProgressViewObject.Close();
                this.ProgressViewObject = null;
            }
            if (!_isCancel)
            {
                ResultView result = new ResultView();
                ResultViewModel resultVM = new ResultViewModel();
                result.DataContext = resultVM;
                result.Owner = MainViewManager.getInstence().MainWindowObject;
                result.ShowDialog();
            }
        }
        #endregion

        /// <summary>
        /// 关闭进度窗口：确认后取消传输
        /// </summary>
        private void CloseProgressWindow()
        {
            MV = new MessageView(true);
            string message = LanguageResManager.GetResourceValue("Message_Operation_Executing");
            MessageViewModel vm = new MessageViewModel(message, ButtonType.YesNO);
            MV.DataContext = vm;
            if (this.ProgressViewObject != null)
            {
                MV.Owner = this.ProgressViewObject;
            }
            MV.ShowDialog();
            bool? isCancel = vm.DiaResult;
            MV = null;
            if (isCancel == true && this.ProgressViewObject != null)
            {
                _isCancel = true;
                ProgressTotalMessage = LanguageResManager.GetResourceValue("Message_Operation_Ending");
                Progress.SyncCancel();
                _timer.Stop();
                this.ProgressViewObject.Close();
                this.ProgressViewObject = null;
            }
        }
    }
}
