/*
 * Backs a message dialog. Each constructor sets the title, the message, the button layout and,
 * when asked, the don't-show-again checkbox. The button commands record the choice in DiaResult
 * and close the attached MessageView. The layout is driven by plain numbers rather than Visibility
 * values, with 0 used to hide an element. The caller must assign MessageViewObject before a button
 * can close the dialog or RefreshDate can raise RefreshEvent. Refresh, error and stop-thread work
 * is not done here: those methods only raise events for outside subscribers.
 */
using System.Windows.Input;
using TransferUI.Utilities;
using System.Windows;
using TransferUI.View.Dialog;
using System.Windows.Threading;
namespace TransferUI.ViewModel
{
    public class MessageViewModel : ViewModelBase
    {
        #region   constructor            
        /// <summary>
        /// Without a button type, _buttonType stays NoButton, so SetButton hides the whole button
        /// panel. SetMessageCheckBox is not called, so the checkbox size stays 0.
        /// </summary>
        public MessageViewModel(string MessageInfo)
        {
            this.DisplayName = CommonTool.SetWindowTitle();
            Message = MessageInfo;
            SetButton();
        }
        public MessageViewModel(string MessageInfo, bool DontShowAgainMessage)
        {
            this.DisplayName = CommonTool.SetWindowTitle();
            Message = MessageInfo;
            // The flag is stored before SetMessageCheckBox runs, because that method reads it to
            // decide whether to show the checkbox.
            this._isDontShowAgainMessage = DontShowAgainMessage;
            SetButton();
            SetMessageCheckBox();
        }
        public MessageViewModel(string MessageInfo, ButtonType buttonType)
        {
            this.DisplayName = CommonTool.SetWindowTitle();
            Message = MessageInfo;
            // The type must be stored before SetButton, which reads _buttonType to pick labels and
            // commands; stored after, the dialog would show no buttons.
            this._buttonType = buttonType;
            SetButton();
        }
        public MessageViewModel(string MessageInfo, ButtonType buttonType, bool DontShowAgainMessage)
        {
            this.DisplayName = CommonTool.SetWindowTitle();
            Message = MessageInfo;
            this._isDontShowAgainMessage = DontShowAgainMessage;
            this._buttonType = buttonType;
            SetButton();
            SetMessageCheckBox();
        }

        #endregion

        private bool _isDontShowAgainMessage;
       
        private string _message;

        /// <summary>
        /// 在窗口上展示的讯息
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                this.OnPropertyChanged("Message");
            }
        }


        private double _checkboxVisibiltiy;

        public double CheckboxVisibiltiy
        {
            get { return _checkboxVisibiltiy; }
            set
            {
                _checkboxVisibiltiy = value;
                this.OnPropertyChanged("CheckboxVisibiltiy");
            }
        }

        private bool _isCheckBox;

        /// <summary>
        /// 是否选中不再提示
        /// </summary>
        public bool IsCheckBox
        {
            get { return _isCheckBox; }
            set
            {
                _isCheckBox = value;
                this.OnPropertyChanged("IsCheckBox");

            }
        }

        private double _confirmButtonVisibility;

        public double ConfirmButtonVisibility
        {
            get { return _confirmButtonVisibility; }
            set
            {
                _confirmButtonVisibility = value;
                this.OnPropertyChanged("ConfirmButtonVisibility");
            }
        }
        private double _cancelButtonVisibility;

        public double CancelButtonVisibility
        {
            get { return _cancelButtonVisibility; }
            set
            {
                _cancelButtonVisibility = value;
                this.OnPropertyChanged("CancelButtonVisibility");
            }
        }


        /// <summary>
        /// SetButton is private and only the constructors call it, so changing this field later
        /// does not change the buttons already set up.
        /// </summary>
        public ButtonType _buttonType = ButtonType.NoButton;



        /// <summary>
        /// Starts at 20 and drops to 0 only when no known button type is given.
        /// </summary>
        private double _buttonPanelVisibility = 20;

        public double ButtonPanelVisibility
        {
            get { return _buttonPanelVisibility; }
            set
            {
                _buttonPanelVisibility = value;
                this.OnPropertyChanged("ButtonPanelVisibility");
            }
        }


        private string _confirmButtonText;

        public string ConfirmButtonText
        {
            get { return _confirmButtonText; }
            set
            {
                _confirmButtonText = value;
                this.OnPropertyChanged("ConfirmButtonText");
            }
        }

        private string _cancelButtonText;

        public string CancelButtonText
        {
            get { return _cancelButtonText; }
            set
            {
                _cancelButtonText = value;
                this.OnPropertyChanged("CancelButtonText");
            }
        }

        /// <summary>
        /// Starts as false. Within this class only the button handlers change it: true for Ok and
        /// Yes, false for Cancel and No.
        /// </summary>
        private bool? _diaResult = false;

        /// <summary>
        /// 获取弹窗的反馈值
        /// true 用户按了confirm按钮
        /// false 用户按了cancel按钮
        /// </summary>
        public bool? DiaResult
        {
            get { return _diaResult; }
            set
            {
                // Equal values are ignored, and no change notification is raised in either case,
                // so a bound view is not told about updates.
                if (_diaResult == value) return;
                _diaResult = value;
            }
        }

        private DispatcherTimer _timer = new System.Windows.Threading.DispatcherTimer();

        private uint _refreshTimer = 3;

        public uint RefreshTimer
        {
            get { return _refreshTimer; }
            set { _refreshTimer = value; }
        }

        private double _loadImgVisibility;
        public double LoadImgVisibility
        {
            get { return _loadImgVisibility; }
            set
            {
                _loadImgVisibility = value;
                this.OnPropertyChanged("LoadImgVisibility");
            }
        }
        /// <summary>
        /// Assigned by whoever creates the view. The button handlers and RefreshDate check it for
        /// null before using it.
        /// </summary>
        public MessageView MessageViewObject;

        /// <summary>
        /// Subscribers receive this view model as the sender.
        /// </summary>
        public delegate void RefreshEventHandler(object sender);
        public event RefreshEventHandler RefreshEvent;

        public delegate bool ErrorEventHandler();
        public event ErrorEventHandler ErrorEvent;

        public delegate void StopThreadHandler();
        public event StopThreadHandler StopThreadEvent;

        public bool IsRefreshDate;

        public bool IsStopThread = false;

        private void SetLoadImage()
        {
            // 25 shows the loading image. It starts at 0, and SetMessageCheckBox also sets it to
            // 0.
            LoadImgVisibility = 25;
        }

        /// <summary>
        /// Shows the loading image first, then hands the refresh to RefreshEvent subscribers. If no
        /// view is attached or nobody has subscribed, ErrorEvent is raised instead. The loading
        /// image stays shown on every path, since nothing here hides it again.
        /// </summary>
        internal void RefreshDate()
        {
            SetLoadImage();
            if (MessageViewObject != null)
            {
                if (null != RefreshEvent)
                {
                    RefreshEvent(this);
                }
                else
                {
                    ErrorInfo();
                    return;
                }

            }
            else
            {
                ErrorInfo();
            }
        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        internal void StopProgressThread()
        {
            if (null != StopThreadEvent)
            {
                StopThreadEvent();
            }
        }

        /// <summary>
        /// The handler's bool result is not used here.
        /// </summary>
        private void ErrorInfo()
        {
            if (null != ErrorEvent)
            {
                ErrorEvent();
            }

        }

        /// <summary>
        /// 24 shows the checkbox and also hides the loading image; otherwise the checkbox size is
        /// 0.
        /// </summary>
        private void SetMessageCheckBox()
        {
            if (_isDontShowAgainMessage)
            {
                CheckboxVisibiltiy = 24;
                LoadImgVisibility = 0;
            }
            else
            {
                CheckboxVisibiltiy = 0;
            }
        }

        /// <summary>
        /// Maps the button type to sizes, localized labels and commands. The single-button types
        /// (Ok, Yes) show only confirm at 73 and leave CancelButtonCommand null. The two-button
        /// types show both buttons at 73. Any other value hides the panel and both buttons and sets
        /// no commands. Ok and Yes differ only in the label, since both handlers set DiaResult to
        /// true and close the view.
        /// </summary>
        private void SetButton()
        {
            if (_buttonType == ButtonType.Ok)
            {
                ConfirmButtonVisibility = 73;
                this.CancelButtonVisibility = 0;
                this.ConfirmButtonText = LanguageResManager.GetResourceValue("MessageView_Button_Ok");
                this.ConfirmButtonCommand = new RelayCommand(param => this.OnOkButtonCommand());
            }

            else if (_buttonType == ButtonType.OkCancel)
            {
                ConfirmButtonVisibility = 73;
                this.CancelButtonVisibility = 73;
                this.ConfirmButtonText = LanguageResManager.GetResourceValue("MessageView_Button_Ok");
                this.CancelButtonText = LanguageResManager.GetResourceValue("MessageView_Button_Cancel");
                this.ConfirmButtonCommand = new RelayCommand(param => this.OnOkButtonCommand());
                this.CancelButtonCommand = new RelayCommand(param => this.OnCancelButtonCommand());
            }

            else if (_buttonType == ButtonType.Yes)
            {
                ConfirmButtonVisibility = 73;
                this.CancelButtonVisibility = 0;
                this.ConfirmButtonText = LanguageResManager.GetResourceValue("MessageView_Button_Yes");
                this.ConfirmButtonCommand = new RelayCommand(param => this.OnYesButtonCommand());
            }

            else if (_buttonType == ButtonType.YesNO)
            {
                ConfirmButtonVisibility = 73;
                this.CancelButtonVisibility = 73;
                this.ConfirmButtonText = LanguageResManager.GetResourceValue("MessageView_Button_Yes");
                this.CancelButtonText = LanguageResManager.GetResourceValue("MessageView_Button_No");
                this.ConfirmButtonCommand = new RelayCommand(param => this.OnYesButtonCommand());
                this.CancelButtonCommand = new RelayCommand(param => this.OnNoButtonCommand());
            }
            else
            {
                ButtonPanelVisibility = 0;
                ConfirmButtonVisibility = 0;
                CancelButtonVisibility = 0;
            }
        }

        ICommand _cancelButtonCommand;
        public ICommand CancelButtonCommand
        {
            get
            {
                return _cancelButtonCommand;
            }
            set
            {
                _cancelButtonCommand = value;
            }
        }


        ICommand _confirmButtonCommand;
        public ICommand ConfirmButtonCommand
        {
            get
            {
                return _confirmButtonCommand;
            }
            set
            {
                _confirmButtonCommand = value;
            }
        }

        /// <summary>
        /// The dialog only closes when a view is attached; without one, DiaResult is still set but
        /// the dialog stays open.
        /// </summary>
        private void OnOkButtonCommand()
        {
            DiaResult = true;
            if (MessageViewObject != null)
            {                
                MessageViewObject.Close();             
            }
        }

        private void OnCancelButtonCommand()
        {
            DiaResult = false;
            if (MessageViewObject != null)
            {                              
                MessageViewObject.Close();
            }
        }


        private void OnYesButtonCommand()
        {
            DiaResult = true;
            if (MessageViewObject != null)
            {                              
                MessageViewObject.Close();
            }
        }

        private void OnNoButtonCommand()
        {
            DiaResult = false;
            if (MessageViewObject != null)
            {                
                MessageViewObject.Close();
            }
        }

        /// <summary>
        /// Defaults to Visibility.Visible, the enum's zero value, because no code here assigns it.
        /// </summary>
        private Visibility _minBtnVisibility;
        public Visibility MinBtnVisibility
        {
            get { return _minBtnVisibility; }
            set
            {
                _minBtnVisibility = value;
                this.OnPropertyChanged("MinBtnVisibility");
            }
        }

    }
}
