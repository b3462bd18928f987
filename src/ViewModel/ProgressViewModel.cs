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
    public class ProgressViewModel : AppProgressViewModel
    {
        #region 属性
        /// <summary>
        /// Subscribed in RegistMethod and released in UnRegistMethod once the job completes.
        /// </summary>
        private AbstractProgress Progress = null;
        private ViewModelBase _mediaVM = null;
        private bool _isMasterPlayList = false;
        private ProgressView ProgressViewObject = null;
        /// <summary>
        /// Set only when the user confirms the cancel dialog; OnCloseTick then opens no result
        /// window.
        /// </summary>
        private bool _isCancel = false;
        /// <summary>
        /// 计时器：每秒刷新已用时间，结束后用于延时关闭
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer();
        /// <summary>
        /// Delays closing the window and opening the result by one second after completion.
        /// </summary>
        private DispatcherTimer _closeTimer = new DispatcherTimer();
        private int _seconds = 0;
        /// <summary>
        /// Last overall share in percent, 0 to 100, read by OnTimeTick for the remaining-time
        /// estimate.
        /// </summary>
        private double _totalPercent = 0;
        /// <summary>
        /// Holds the cancel confirmation while it is open, so completion can close it.
        /// </summary>
        MessageView MV = null;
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
        /// 导入到播放列表：isMasterPlayList 为 true 时结束后刷新主列表的歌曲
        /// </summary>
        public ProgressViewModel(AbstractProgress progress, ViewModelBase mediaVm, OperatingType operate, string identify, ProgressView view, bool isMasterPlayList)
            : this(progress, mediaVm, operate, identify, "", view, isMasterPlayList)
        {
        }

        /// <summary>
        /// 设备到设备（或资料库到设备，源为空）
        /// </summary>
        public ProgressViewModel(AbstractProgress progress, ViewModelBase mediaVm, OperatingType operate, string srcIdentify, string desIdentify, ProgressView view)
            : this(progress, mediaVm, operate, srcIdentify, desIdentify, view, false)
        {
        }

        private ProgressViewModel(AbstractProgress progress, ViewModelBase mediaVm, OperatingType operate, string srcIdentify, string desIdentify, ProgressView view, bool isMasterPlayList)
        {
            Progress = progress;
            _mediaVM = mediaVm;
            _isMasterPlayList = isMasterPlayList;
            ProgressViewObject = view;
            // Shows the zero time before the first one-second tick.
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
            Progress.TotalProgressMessageEvent += Progress_AppTotalProgressMessageEvent;
            Progress.AllCompleteEvent += Progress_AllCompleteEvent;
            // The product limit prompt is also raised by the job and is released with the others.
            Progress.ProductLimitShowEvent += DialogInformationWindow;
        }

        /// <summary>
        /// Called on completion, so later events from the job no longer update this view model.
        /// </summary>
        private void UnRegistMethod()
        {
            Progress.ProgressMessageEvent -= Progress_ProgressMessageEvent;
            Progress.TotalProgressMessageEvent -= Progress_AppTotalProgressMessageEvent;
            Progress.AllCompleteEvent -= Progress_AllCompleteEvent;
            Progress.ProductLimitShowEvent -= DialogInformationWindow;
        }

        private void OnTimeTick(object sender, EventArgs e)
        {
            _seconds++;
            ElapsedTime = CalrivioPodLib.Parsers.Helpers.GetProgressTimeString(_seconds);
            // The remaining time is estimated from the share done so far.
            if (_totalPercent > 0 && _totalPercent < 100)
            {
                // The estimate scales elapsed time by the share left. For example, 30 s at 25%
                // gives 30 * 75 / 25 = 90 s. The guard keeps 0 out of the divisor and freezes the
                // value at 100; the cast truncates.
                RemainTime = CalrivioPodLib.Parsers.Helpers.GetProgressTimeString((int)(_seconds * (100 - _totalPercent) / _totalPercent));
            }
        }

        private void Progress_ProgressMessageEvent(int percentComplete, string status, double totalPercent)
        {
            // Stored before the bars are updated, so the next tick estimates from this share.
            _totalPercent = totalPercent;
            Progress_AppProgressMessageEvent(percentComplete, status, totalPercent);
        }

        /// <summary>
        /// Raised once when the job ends, after a cancel too. Both bars go full, the page showing the
        /// target is reloaded, and the close timer opens the result window unless the user cancelled.
        /// </summary>
        private void Progress_AllCompleteEvent(string MessID, params object[] parms)
        {
            // Unsubscribe first, so no progress event arriving after the end can move the full
            // bars back.
            UnRegistMethod();
            CurrentProrgess = ProgramWidth;
            TotalProrgess = ProgramWidth;
            CurrProgressValues = "100%";
            TotalProgressValues = "100%";
            RemainTime = CalrivioPodLib.Parsers.Helpers.GetProgressTimeString(0);
            // The reload, the timers and the windows are touched only inside this dispatcher call,
            // queued to the application's UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ProcedureViewModel.ReloadMediaViewModel(_mediaVM, _isMasterPlayList);
                _timer.Stop();
                // A confirmation still open when the job ends is closed, so its ShowDialog in
                // CloseProgressWindow returns.
                if (this.MV != null)
                {
                    MV.Close();
                }
                _closeTimer.Tick += new EventHandler(OnCloseTick);
                _closeTimer.Interval = TimeSpan.FromSeconds(1);
                _closeTimer.Start();
            }));
        }

        private void OnCloseTick(object sender, EventArgs e)
        {
            // Stop first: ShowDialog below runs a nested message loop, and a running timer would
            // tick again and open a second result window.
            _closeTimer.Stop();
            // Null when a confirmed cancel has already closed the window.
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
                // Owned by the main window because the progress window is closed by now.
                result.Owner = MainViewManager.getInstence().MainWindowObject;
                result.ShowDialog();
            }
        }
        #endregion

        /// <summary>
        /// 关闭进度窗口：确认后取消传输
        /// </summary>
        protected override void CloseProgressWindow()
        {
            // Kept in MV until ShowDialog returns, so completion can close it meanwhile.
            MV = new MessageView(true);
            string message = LanguageResManager.GetResourceValue("Message_Operation_Executing");
            MessageViewModel vm = new MessageViewModel(message, ButtonType.YesNO);
            MV.DataContext = vm;
            if (this.ProgressViewObject != null)
            {
                MV.Owner = this.ProgressViewObject;
            }
            MV.ShowDialog();
            // Only an explicit true cancels; false or null lets the transfer go on.
            bool? isCancel = vm.DiaResult;
            MV = null;
            // If completion already closed the window, the answer is ignored.
            if (isCancel == true && this.ProgressViewObject != null)
            {
                // Set before the cancel call, so the completion that follows skips the result
                // window.
                _isCancel = true;
                ProgressTotalMessage = LanguageResManager.GetResourceValue("Message_Operation_Ending");
                Progress.SyncCancel();
                // The elapsed time stops counting at once; the bars are filled later by the
                // completion event.
                _timer.Stop();
                this.ProgressViewObject.Close();
                this.ProgressViewObject = null;
            }
        }
    }
}
