/*
 * Backs a progress window for application operations run by an AbstractProgress. Each public
 * constructor records the operation, device keys and window, picks the source and target images,
 * starts the progress and then subscribes to its events. Progress events update the bound bar
 * widths, percent labels and messages, and per-app completion adds or removes entries in the
 * ApplicationViewModel's collection. On overall completion the handlers are removed and any open
 * cancel confirmation is closed. A DispatcherTimer then closes the window after CloseWindowTimer
 * seconds and shows a ResultView. The close command asks for confirmation, cancels the progress
 * and nulls ProgressViewObject, which keeps the result dialog from appearing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalrivioPodLib.Transfer.AppOperate;
using TransferUI.Utilities;
using System.Windows.Input;
using TransferUI.View.Dialog;
using CalrivioPodLib.IPodDevice.FileSystems;
using TransferUI.View.Wizard;
using System.Windows;
using IPhoneConnector;
using CalrivioPodLib;
using CalrivioPodLib.CPod;
using CalrivioPodLib.Applications;
using System.Windows.Threading;
using System.Threading;
using TransferUI.ViewModel.ShareViewModel;
using TransferUI.View.Windows;
using CalrivioPodLib.Parsers;
using TransferUI.View;
using CalrivioPodLib.Transfer.MediaTrans;
using iTunesAnalyze.TransferHelpers;
using AbstractProgress = CalrivioPodLib.Transfer.AppOperate.AbstractProgress;



using System.Timers;

namespace TransferUI.ViewModel
{
    public class AppProgressViewModel : ViewModelBase
    {
        System.Timers.Timer timer = new System.Timers.Timer();
        #region 属性
        private AbstractProgress Progress = null;
        private ApplicationViewModel _applicationVM = null;
        private OperatingType _operate;
        private string _identify = "";
        private string _didentify = "";
        /// <summary>
        /// Drives the delayed close after completion. A DispatcherTimer belongs to the dispatcher
        /// of the thread that creates it, which here is the thread constructing this view model,
        /// and raises Tick there.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _timer = new DispatcherTimer();
        /// <summary>
        /// Set by the AppProgressView constructors and set to null when the user cancels; OnTick
        /// shows the result dialog only while it is non-null.
        /// </summary>
        private AppProgressView ProgressViewObject = null;
        /// <summary>
        /// Set only by the ProcedureView constructor. For that window OnTick closes it but shows no
        /// result dialog.
        /// </summary>
        private ProcedureView ProcedureViewObj = null;
        /// <summary>
        /// Holds the cancel confirmation dialog while it is open, so completion can close it; null
        /// otherwise.
        /// </summary>
        MessageView MV = null;

        ICommand _closeCommand;

        /// <summary>
        /// Each read returns a new RelayCommand bound to CloseProgressWindow.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return new RelayCommand(param => CloseProgressWindow());
            }
            set
            {
                _closeCommand = value;
            }
        }

        /// <summary>
        /// Full width of the progress bars. CurrentProrgess and TotalProrgess are scaled to this
        /// value, not to 100.
        /// </summary>
        private double _programWidth = 360;
        public double ProgramWidth
        {
            get { return _programWidth; }
            set { _programWidth = value; }
        }
        /// <summary>
        /// 当前进度信息
        /// </summary>
        private string _progressMessage = "";
        public string ProgressMessage
        {
            get
            {
                return _progressMessage;
            }

            set
            {
                if (_progressMessage == value)
                {
                    return;
                }

                _progressMessage = value;
                OnPropertyChanged("ProgressMessage");
            }
        }
        /// <summary>
        /// 总进度信息
        /// </summary>
        private string _progressTotalMessage = "";
        public string ProgressTotalMessage
        {
            get
            {
                return _progressTotalMessage;
            }

            set
            {
                if (_progressTotalMessage == value)
                {
                    return;
                }

                _progressTotalMessage = value;
                OnPropertyChanged("ProgressTotalMessage");
            }
        }
        /// <summary>
        /// 已用时间
        /// </summary>
        private string _elapsedTime = "";
        public string ElapsedTime
        {
            get
            {
                return _elapsedTime;
            }

            set
            {
                if (_elapsedTime == value)
                {
                    return;
                }

                _elapsedTime = value;
                OnPropertyChanged("ElapsedTime");
            }
        }
        /// <summary>
        /// 剩余时间
        /// </summary>
        private string _remainTime = "Analyzing";
        public string RemainTime
        {
            get
            {
                return _remainTime;
            }

            set
            {
                if (_remainTime == value)
                {
                    return;
                }

                _remainTime = value;
                OnPropertyChanged("RemainTime");
            }
        }
        /// <summary>
        /// 当前进行进度
        /// </summary>
        private double _currentProrgess = 0;
        /// <summary>
        /// Bar width for the current step, in ProgramWidth units: 45 percent of 360 gives 162.
        /// </summary>
        public double CurrentProrgess
        {
            get
            {
                return _currentProrgess;
            }
            set
            {
                if (_currentProrgess == value)
                {
                    return;
                }
                _currentProrgess = value;
                OnPropertyChanged("CurrentProrgess");
            }
        }
        /// <summary>
        /// 总计进行进度
        /// </summary>
        private double _totalProrgess = 0;
        /// <summary>
        /// Bar width for the overall progress, in the same units as CurrentProrgess.
        /// </summary>
        public double TotalProrgess
        {
            get
            {
                return _totalProrgess;
            }
            set
            {
                if (_totalProrgess == value)
                {
                    return;
                }
                _totalProrgess = value;
                OnPropertyChanged("TotalProrgess");
            }
        }
        /// <summary>
        /// 来源对象图片
        /// </summary>
        private string _fromImagePath = "";
        public string FromImagePath
        {
            get { return _fromImagePath; }
            set
            {
                _fromImagePath = value;
                OnPropertyChanged("FromImagePath");
            }
        }
        /// <summary>
        /// 目标对象图片
        /// </summary>
        private string _toImagePath = "";
        public string ToImagePath
        {
            get { return _toImagePath; }
            set
            {
                _toImagePath = value;
                OnPropertyChanged("ToImagePath");
            }
        }
        /// <summary>
        /// 关闭窗口的时间
        /// </summary>
        private uint _closeWindowTimer = 2;
        /// <summary>
        /// Seconds between the all-complete event and the automatic close; the value is cast to int
        /// when the timer interval is set.
        /// </summary>
        public uint CloseWindowTimer
        {
            get { return _closeWindowTimer; }
            set
            {
                _closeWindowTimer = value;
            }
        }
        /// <summary>
        /// 当前进度信息
        /// </summary>
        private string _currProgressValues = "0%";
        public string CurrProgressValues
        {
            get
            {
                return _currProgressValues;
            }
            set
            {
                _currProgressValues = value;
                OnPropertyChanged("CurrProgressValues");
            }
        }
        /// <summary>
        /// 总计进度信息
        /// </summary>
        private string _totalProgressValues = "0%";
        public string TotalProgressValues
        {
            get
            {
                return _totalProgressValues;
            }
            set
            {
                _totalProgressValues = value;
                OnPropertyChanged("TotalProgressValues");
            }
        }
        /// <summary>
        /// 消息
        /// </summary>
        private string _message = "";
        public string Message
        {
            get
            {
                return _message;
            }

            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }
        #endregion
        #region 构造体
        /// <summary>
        /// For the media progress window (ProgressViewModel), which shares the properties and texts.
        /// </summary>
        protected AppProgressViewModel()
        {
        }
        /// <summary>
        /// 构造体
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="operate"></param>
        /// <param name="Identify"></param>
        /// <param name="progressViewObject"></param>
        public AppProgressViewModel(AbstractProgress progress, OperatingType operate, string Identify, AppProgressView progressViewObject)
        {
            // Only this constructor initializes ElapsedTime. It leaves _applicationVM null, so
            // per-app list updates end in the catch of Progress_AppCompleteEvent, and
            // SetAppTotalSize is never called.
            Progress = progress;
            _identify = Identify;
            _operate = operate;
            ProgressViewObject = progressViewObject;
            ElapsedTime = CalrivioPodLib.Parsers.Helpers.GetProgressTimeString(0);
            // Reads _identify and _operate, so it must run after they are assigned above.
            SetFromImgAndToImg();
            progress.startProgress();
            RegistMethod();
        }
        /// <summary>
        /// 构造体
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="appVM"></param>
        /// <param name="operate"></param>
        /// <param name="Identify"></param>
        /// <param name="progressViewObject"></param>
        public AppProgressViewModel(AbstractProgress progress, ApplicationViewModel appVM, OperatingType operate, string Identify, AppProgressView progressViewObject)
        {
            Progress = progress;
            _applicationVM = appVM;
            _identify = Identify;
            _operate = operate;
            ProgressViewObject = progressViewObject;
            SetFromImgAndToImg();
            progress.startProgress();
            RegistMethod();
        }
        /// <summary>
        /// 构造体
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="appVM"></param>
        /// <param name="operate"></param>
        /// <param name="Identify"></param>
        /// <param name="dIdentify"></param>
        public AppProgressViewModel(AbstractProgress progress, ApplicationViewModel appVM, OperatingType operate, string Identify, string dIdentify, AppProgressView progressViewObject)
        {
            // _didentify is the target device key. SetFromImgAndToImg uses it for the target image
            // of device-to-device operations and for the iTunes-to-device case.
            Progress = progress;
            _applicationVM = appVM;
            _identify = Identify;
            _didentify = dIdentify;
            _operate = operate;
            ProgressViewObject = progressViewObject;
            SetFromImgAndToImg();
            progress.startProgress();
            RegistMethod();
        }
        /// <summary>
        /// 构造体
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="appVM"></param>
        /// <param name="operate"></param>
        /// <param name="Identify"></param>
        public AppProgressViewModel(AbstractProgress progress, ApplicationViewModel appVM, OperatingType operate, string Identify, ProcedureView progressViewObject)
        {
            Progress = progress;
            _applicationVM = appVM;
            _identify = Identify;
            _operate = operate;
            // Only ProcedureViewObj is set here and ProgressViewObject stays null. The cancel
            // dialog then gets no owner, and OnTick closes the window without a result dialog.
            ProcedureViewObj = progressViewObject;
            SetFromImgAndToImg();
            progress.startProgress();
            RegistMethod();
        }
        #endregion
        #region RegistMethod 注册事件
        private void RegistMethod()
        {
            // Resets the shared result singleton before subscribing, once for each view model
            // built through the public constructors.
            ResultSingleton.getInstence().ReInit();
            // These handlers are removed again in Progress_AppAllCompleteEvent. Removal works with
            // newly built delegates because delegates compare equal when their target and method
            // match.
            Progress.AppAllCompleteEvent += new CalrivioPodLib.Transfer.AppOperate.AbstractProgress.AppAllCompleteHandle(Progress_AppAllCompleteEvent);
            Progress.AppCofirmMessageEvent += new CalrivioPodLib.Transfer.AppOperate.AbstractProgress.AppCofirmMessageHandle(Progress_AppCofirmMessageEvent);
            Progress.AppCompleteEvent += new CalrivioPodLib.Transfer.AppOperate.AbstractProgress.AppCompleteHandle(Progress_AppCompleteEvent);
            Progress.AppErrorMessageEvent += new CalrivioPodLib.Transfer.AppOperate.AbstractProgress.AppErrorMessageHandle(Progress_AppErrorMessageEvent);
            Progress.AppProgressMessageEvent += new CalrivioPodLib.Transfer.AppOperate.AbstractProgress.AppProgressMessageHandle(Progress_AppProgressMessageEvent);
            Progress.AppTotalProgressMessageEvent += new CalrivioPodLib.Transfer.AppOperate.AbstractProgress.AppTotalProgressMessageHandler(Progress_AppTotalProgressMessageEvent);
            Progress.ProductLimitUpdateEvent += new AbstractProgress.ProductLimitUpdateHandler(Progress_ProductLimitUpdateEvent);
            Progress.ProductLimitShowEvent += new AbstractProgress.ProductLimitShowHandle(Progress_ProductLimitShowEvent);
        }
        #endregion
        #region 处理事件

        private void Progress_AppAllCompleteEvent(string MessID, params object[] parms)
        {
            // Forces both bars and labels to full, whatever the last progress event reported.
            CurrentProrgess = ProgramWidth;
            TotalProrgess = ProgramWidth;
            CurrProgressValues = "100%";
            TotalProgressValues = "100%";
            // Blocks the thread that raised the event for one second; the UI work that follows
            // goes through the dispatcher.
            Thread.Sleep(1000);
            if (_applicationVM != null)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _applicationVM.SetAppTotalSize(true);
                }));
            }
            // All eight handlers are detached, so later events from Progress no longer reach this
            // view model.
            Progress.AppAllCompleteEvent -= new CalrivioPodLib.Transfer.AppOperate.AbstractProgress.AppAllCompleteHandle(Progress_AppAllCompleteEvent);
            Progress.AppCofirmMessageEvent -= new CalrivioPodLib.Transfer.AppOperate.AbstractProgress.AppCofirmMessageHandle(Progress_AppCofirmMessageEvent);
            Progress.AppCompleteEvent -= new CalrivioPodLib.Transfer.AppOperate.AbstractProgress.AppCompleteHandle(Progress_AppCompleteEvent);
            Progress.AppErrorMessageEvent -= new CalrivioPodLib.Transfer.AppOperate.AbstractProgress.AppErrorMessageHandle(Progress_AppErrorMessageEvent);
            Progress.AppProgressMessageEvent -= new CalrivioPodLib.Transfer.AppOperate.AbstractProgress.AppProgressMessageHandle(Progress_AppProgressMessageEvent);
            Progress.AppTotalProgressMessageEvent -= new CalrivioPodLib.Transfer.AppOperate.AbstractProgress.AppTotalProgressMessageHandler(Progress_AppTotalProgressMessageEvent);
            Progress.ProductLimitUpdateEvent -= new AbstractProgress.ProductLimitUpdateHandler(Progress_ProductLimitUpdateEvent);
            Progress.ProductLimitShowEvent -= new AbstractProgress.ProductLimitShowHandle(Progress_ProductLimitShowEvent);

            //此处用于判断，如果窗口未调用MessageView,则可以正常关闭;如果已调用，则先自动关闭此时调用MessageView属性
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // If the cancel confirmation is still open, it is closed because the operation has
                // already finished. The close is posted asynchronously, so this handler does not
                // wait for the UI thread.
                if (this.MV != null)
                {
                    MV.Topmost = false;
                    MV.Close();
                }
            }));
                


            // Starts the delayed close; OnTick stops the timer on its first tick. With the default
            // of 2, the window closes about two seconds after this point.
            _timer.Tick += new EventHandler(OnTick);
            _timer.Interval = new TimeSpan(0, 0, (int)CloseWindowTimer);
            _timer.Start();

            //垃圾回收
            System.GC.Collect();
        }
        private void Progress_AppCofirmMessageEvent(string MessID, params object[] parms)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Answers the progress's confirmation with true without showing anything to the
                // user; the call is posted to the UI dispatcher rather than run on the raising
                // thread.
                Progress.ResetThreadEvent(true);
            }));
        }
        /// <summary>
        /// Runs once per finished app and acts only when the device key is non-empty. Any
        /// exception, including a missing device or a null _applicationVM, is swallowed and leaves
        /// the collection unchanged.
        /// </summary>
        private void Progress_AppCompleteEvent(string MessID, ApplicationMode AppMode, string AppKey, bool IsLastDate, params object[] parms)
        {
            try
            {
                if (!string.IsNullOrEmpty(_identify))
                {
                    if (AppMode == ApplicationMode.Install)
                    {
                        IPod iPod = CIPodManager.getInstence().GetCIPodByKey(_identify);

                        // The device's app list is parsed again, so the installed app's entry is
                        // read from the device itself.
                        List<ApplicationEntry> lastList = iPod.ApplicationManager.ParseAppList();
                        var lastApp = lastList.Find(a => a.AppKey == AppKey);
                        if (lastApp != null)
                        {
                            bool IsExist = false;
                            // Apps already listed under the same AppKey are skipped, so a repeated
                            // install adds no duplicate row.
                            if (_applicationVM.ApplicationCollection != null && _applicationVM.ApplicationCollection.Where(a => a.AppKey == AppKey).ToList().Count() > 0)
                            {
                                var theAppDetail = _applicationVM.ApplicationCollection.Where(a => a.AppKey == AppKey);
                                if (theAppDetail != null)
                                {
                                    IsExist = theAppDetail.ToList().Count() > 0;
                                }
                            }
                            if (!IsExist)
                            {
                                // Loads the app's metadata plist for the detail view model. The
                                // collection change is marshalled to the UI thread with a blocking
                                // Invoke.
                                ApplicationEntry ent = iPod.ApplicationManager.getAppPlist(lastApp.AppKey, @"iTunesMetadata.plist", lastApp);
                                ApplicationDetailViewModel appDetail = new ApplicationDetailViewModel(ent);
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    _applicationVM.ApplicationCollection.Add(appDetail);
                                }));
                            }
                        }
                    }
                    else if (AppMode == ApplicationMode.Uninstall)
                    {
                        //检测应用是否可用
                        if (_applicationVM.ApplicationCollection != null && _applicationVM.ApplicationCollection.Where(a => a.AppKey == AppKey).ToList().Count() > 0)
                        {
                            // Only the first entry with that AppKey is removed, and removal runs
                            // on the UI thread.
                            var theAppDetail = _applicationVM.ApplicationCollection.Where(a => a.AppKey == AppKey);
                            if (theAppDetail != null && theAppDetail.Count() > 0)
                            {
                                var AppDetailVM = theAppDetail.First();
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    _applicationVM.ApplicationCollection.Remove(AppDetailVM);
                                }));
                            }

                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
        private void Progress_AppErrorMessageEvent(string MessID, params object[] parms)
        {
        }
        protected void Progress_AppProgressMessageEvent(int percentComplete, string status,double totalPercent)
        {
            // Scales percentages to bar width: percentComplete 45 with ProgramWidth 360 gives 162
            // and the label "45%". A totalPercent of 37.5 gives width 135 and the label "38%",
            // because Math.Round rounds halves to even.
            CurrentProrgess = Math.Round(percentComplete * ProgramWidth / 100, 2);
            CurrProgressValues = Math.Round((double)percentComplete, 2) + "%";
            TotalProrgess = (totalPercent * ProgramWidth / 100);
            TotalProgressValues = Math.Round(totalPercent, 0) + "%";
            // status is a resource key, translated into the display language.
            ProgressMessage = LanguageResManager.GetResourceValue(status);
        }
        protected void Progress_AppTotalProgressMessageEvent(string messID, params object[] parms)
        {
            string Mess = "";
            // With parameters, the resource text is used as a format string: a text "{0} of {1}"
            // with parms 2 and 5 gives "2 of 5". A missing resource leaves the message empty and
            // skips formatting.
            if (parms != null && parms.Count() > 0)
            {
                string temp = LanguageResManager.GetResourceValue(messID);
                if (!string.IsNullOrEmpty(temp))
                {
                    Mess = string.Format(temp, parms);
                }
            }
            else
            {
                Mess = LanguageResManager.GetResourceValue(messID);
            }
            // Both properties receive the same text.
            Message = Mess;
            ProgressTotalMessage = Mess;
        }
        /// <summary>
        /// 计时器委托过程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTick(object sender, EventArgs e)
        {
            // Stopping the timer first makes the close and result steps run only once.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _timer.Stop();
                // Closes whichever window this view model was built for; a failing Close is
                // ignored.
                if (this.ProgressViewObject != null)
                {
                    try
                    {
                        this.ProgressViewObject.Close();
                    }
                    catch
                    {
                    }
                }
                else if (ProcedureViewObj != null)
                {
                    try
                    {
                        ProcedureViewObj.Close();
                    }
                    catch { }
                }
                //如果操作没有被取消
                if (this.ProgressViewObject != null)
                {
                    // ProgressViewObject is nulled on cancel and never set for a ProcedureView, so
                    // only an uncancelled AppProgressView reaches the modal result dialog owned by
                    // the main window.
                    ResultView result = new ResultView();
                    List<ResultInfo> infos = Progress.ResultList.ResultInfoList;
                    ResultViewModel resultVM = new ResultViewModel();
                    // App sizes are refreshed here in addition to the refresh in
                    // Progress_AppAllCompleteEvent.
                    if (_applicationVM != null)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            _applicationVM.SetAppTotalSize(true);
                        }));
                    }

                    result.DataContext = resultVM;
                    result.Owner = MainViewManager.getInstence().MainWindowObject;
                    result.ShowDialog();
                }
            }));
        }
        private void Progress_ProductLimitUpdateEvent()
        {

        }
        /// <summary>
        /// 显示设备信息
        /// </summary>
        /// <param name="srcIdentity"></param>
        /// <param name="desIdentity"></param>
        /// <param name="transType"></param>
        private void Progress_ProductLimitShowEvent(string srcIdentity, string desIdentity, TransTypeEnum transType)
        {
            DialogInformationWindow(srcIdentity, desIdentity, transType);
        }
        /// <summary>
        /// 提示
        /// </summary>
        /// <param name="srcIdentity"></param>
        /// <param name="desIdentity"></param>
        /// <param name="transType"></param>
        protected void DialogInformationWindow(string srcIdentity, string desIdentity, TransTypeEnum transType)
        {
            // Runs synchronously on the UI thread, so the caller waits until the user closes the
            // dialog.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                InformationWindow Information = new InformationWindow();
                InformationViewModel InformationVM = null;
                switch (transType)
                {
                    // Error shows nothing: returning from the lambda skips ShowDialog.
                    case TransTypeEnum.Error:
                        {
                            return;
                        }
                    case TransTypeEnum.Harass:
                        {
                            // The device identity falls back to the source when no target is
                            // given. Harass maps to an import and iOS_to_PC to an export, each
                            // with one device, while iOS_to_iOS passes both identities.
                            InformationVM = new InformationViewModel(Information, InformationType.harass, TransferType.Import, string.IsNullOrEmpty(desIdentity)?srcIdentity: desIdentity, true);
                            Information.DataContext = InformationVM;
                            break;
                        }
                    case TransTypeEnum.iOS_to_PC:
                        {
                            InformationVM = new InformationViewModel(Information, InformationType.harass, TransferType.Export, string.IsNullOrEmpty(desIdentity) ? srcIdentity : desIdentity, true);
                            Information.DataContext = InformationVM;
                            break;
                        }
                    case TransTypeEnum.iOS_to_iOS:
                        {
                            InformationVM = new InformationViewModel(Information, InformationType.harass, srcIdentity, desIdentity, true);
                            Information.DataContext = InformationVM;
                            break;
                        }
                }
                Information.Owner = MainViewManager.getInstence().MainWindowObject;
                Information.ShowDialog();
            }));
        }
        #endregion
        #region SetFromImgAndToImg 
        /// <summary>
        /// 根据传输类型设置图片
        /// </summary>
        private void SetFromImgAndToImg()
        {
            // Source and target images come from resource keys, chosen by _operate and the
            // connected devices; a case that matches nothing leaves both paths empty.
            IPod currentipod = CIPodManager.getInstence().GetCIPodByKey(_identify);
            if (currentipod != null)
            {
                if (_operate == OperatingType.toPC)
                {
                    FromImagePath = GetConnectDeviceImagePath(currentipod);
                    ToImagePath = LanguageResManager.GetResourceValue("Image_Progress_pc");
                }
                else if (_operate == OperatingType.toiTunes)
                {
                    FromImagePath = GetConnectDeviceImagePath(currentipod);
                    ToImagePath = LanguageResManager.GetResourceValue("Image_Progress_itunes");
                }
                else if (_operate == OperatingType.toDevice)
                {
                    FromImagePath = GetConnectDeviceImagePath(currentipod);
                    // The target image is set only when a target key is given and that device is
                    // found.
                    if (!string.IsNullOrEmpty(_didentify))
                    {
                        IPod ToIpod = CIPodManager.getInstence().GetCIPodByKey(_didentify);
                        if (ToIpod != null)
                        {
                            ToImagePath = GetConnectDeviceImagePath(ToIpod);
                        }
                    }
                }
                else if (_operate == OperatingType.Import)
                {
                    FromImagePath = LanguageResManager.GetResourceValue("Image_Progress_pc");
                    ToImagePath = GetConnectDeviceImagePath(currentipod);
                }
            }
            else
            {
                // With no device for _identify, a target key means iTunes to that device.
                // Otherwise only toPC gets images, iTunes to PC.
                if (!string.IsNullOrEmpty(_didentify))
                {
                    FromImagePath = LanguageResManager.GetResourceValue("Image_Progress_itunes");
                    IPod ToIpod = CIPodManager.getInstence().GetCIPodByKey(_didentify);
                    if (ToIpod != null)
                    {
                        ToImagePath = GetConnectDeviceImagePath(ToIpod);
                    }
                }
                else
                {
                    if (_operate == OperatingType.toPC)
                    {
                        FromImagePath = LanguageResManager.GetResourceValue("Image_Progress_itunes");
                        ToImagePath = LanguageResManager.GetResourceValue("Image_Progress_pc");
                    }

                }
            }
        }
        /// <summary>
        /// 获取设备模型
        /// </summary>
        /// <param name="ipod"></param>
        /// <returns></returns>
        private string GetConnectDeviceImagePath(IPod ipod)
        {
            // iPhone and iPod touch share one image; any other device type yields an empty path.
            if (ipod.DeviceInfo.DeviceType == DeviceTypeEnum.iPad)
            {
                return LanguageResManager.GetResourceValue("Image_Progress_ipad");
            }
            else if (ipod.DeviceInfo.DeviceType == DeviceTypeEnum.iPhone || ipod.DeviceInfo.DeviceType == DeviceTypeEnum.iTouch)
            {
                return LanguageResManager.GetResourceValue("Image_Progress_iphone");
            }
            else if (ipod.DeviceInfo.DeviceType == DeviceTypeEnum.iPod)
            {
                return LanguageResManager.GetResourceValue("Image_Progress_ipod");
            }
            return "";
        }
        #endregion
        /// <summary>
        /// 关闭进度窗口
        /// </summary>
        protected virtual void CloseProgressWindow()
        {
            try
            {
                // Runs the whole confirmation on the UI thread and blocks the caller until the
                // dialog is answered.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // MV stays in a field while the dialog is open, so
                    // Progress_AppAllCompleteEvent can close it if the operation finishes first.
                    // It is cleared once ShowDialog returns.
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

                    // Any result other than true, including null, leaves the operation running.
                    if (isCancel == true)
                    {
                        // Cancels the progress, shows the ending message and waits one second on
                        // the UI thread before closing the window. Nulling ProgressViewObject
                        // keeps OnTick from showing the result dialog.
                        Progress.SyncCancel();
                        ProgressTotalMessage = LanguageResManager.GetResourceValue("Message_Operation_Ending");
                        Thread.Sleep(1000);
                        if (this.ProgressViewObject != null)
                        {
                            this.ProgressViewObject.Close();
                            this.ProgressViewObject = null;
                        }
                    }
                }));
            }
            catch (System.Exception)
            {
            }
        }
    }
}
