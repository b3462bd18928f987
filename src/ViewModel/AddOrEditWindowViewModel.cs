/*
 * View model for a dialog that asks for one name, checks it and then closes the window. OK runs
 * three checks in order: empty text, special characters through CommonTool, and a duplicate check
 * raised through CheckAddOrEditIsExistEvent. The first failure sets MsgText and holds IsOpen true
 * for about two seconds using a DispatcherTimer. When all checks pass, OperationResult becomes
 * true and the window closes; Cancel sets it false and closes, so the caller reads OperationResult
 * once the window has closed.
 */
using System;
using System.Windows.Input;
using TransferUI.Utilities;
using TransferUI.View.Windows;
using System.Windows.Threading;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// Edit window view model
    /// </summary>
    public class AddOrEditWindowViewModel : ViewModelBase
    {
        #region Variable
        /// <summary>
        /// Operation result
        /// </summary>
        public bool OperationResult;
        /// <summary>
        /// A handler returns true when the entered name is already taken, which keeps the dialog
        /// open.
        /// </summary>
        public delegate bool CheckAddOrEditIsExistHanlder(string txtContent);

        /// <summary>
        /// The event is invoked with no null check, so a handler must be attached before text that
        /// passes the first two checks is confirmed. With several handlers, only the last one's
        /// return value counts.
        /// </summary>
        public event CheckAddOrEditIsExistHanlder CheckAddOrEditIsExistEvent;

        /// <summary>
        /// May be null, in which case closing does nothing and the dialog stays as it is.
        /// </summary>
        private AddOrEditWindow _windowObj;

        #endregion

        #region Construction function
        /// <summary>
        /// Construction function
        /// </summary>
        /// <param name="windowObj">Edit window</param>
        public AddOrEditWindowViewModel(AddOrEditWindow windowObj)
        {
            this.TxtTitle = LanguageResManager.GetResourceValue("AddEditView_Title_Name");
            _windowObj = windowObj;
        }

        /// <summary>
        /// Construction function
        /// </summary>
        /// <param name="txtTitle">Window txtTitle</param>
        /// <param name="windowObj">Edit window</param>
        public AddOrEditWindowViewModel(string txtTitle, AddOrEditWindow windowObj)
        {
            // The separator is appended here: a title of "Rename" is shown as "Rename: ".
            this.TxtTitle = txtTitle + ": ";
            _windowObj = windowObj;
        }

        /// <summary>
        ///  Construction function
        /// </summary>
        /// <param name="txtTitle">Window txtTitle</param>
        /// <param name="playlistName">Editbox content</param>
        /// <param name="windowObj">Edit window</param>
        public AddOrEditWindowViewModel(string txtTitle, string playlistName, AddOrEditWindow windowObj)
        {
            this.TxtTitle = txtTitle + ": ";
            // Pre-fills the text box, so editing an existing name starts from its current value.
            this.TxtContent = playlistName;
            _windowObj = windowObj;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Every set raises the change notification, even when the value is unchanged.
        /// </summary>
        private bool _isOpen;
        public bool IsOpen
        {
            get { return this._isOpen; }
            set
            {
                this._isOpen = value;
                this.OnPropertyChanged("IsOpen");
            }
        }

        /// <summary>
        /// TextboxContent
        /// </summary>
        private string _txtContent;
        public string TxtContent
        {
            get { return this._txtContent; }
            set
            {
                this._txtContent = value;
                base.OnPropertyChanged("TxtContent"); 
            }
        }

        /// <summary>
        /// Window txtTitle
        /// </summary>
        private string _txtTitle;
        public string TxtTitle
        {
            get { return this._txtTitle; }
            set
            {
                this._txtTitle = value;
                base.OnPropertyChanged("TxtTitle");
            }
        }

        /// <summary>
        /// Msg text
        /// </summary>
        private string _msgText;
        public string MsgText
        {
            get { return this._msgText; }
            set
            {
                this._msgText = value;
                base.OnPropertyChanged("MsgText");
            }
        }

        /// <summary>
        /// Msg color
        /// </summary>
        private System.Windows.Media.Color _msgColor = System.Windows.Media.Colors.Red;
        public System.Windows.Media.Color MsgColor
        {
            get { return this._msgColor; }
            set
            {
                this._msgColor = value;
                base.OnPropertyChanged("MsgColor");
            }
        }

        //Define timer
        System.Windows.Threading.DispatcherTimer _timer = new DispatcherTimer();

        /// <summary>
        /// Command for OK Button
        /// </summary>
        private ICommand _okCommand;
        /// <summary>
        /// Each read builds a new RelayCommand that calls OkCommand_Click.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(param => this.OkCommand_Click());
            }
            set
            {
                _okCommand = value;
            }
        }

        /// <summary>
        /// Command for close Button
        /// </summary>
        private ICommand _cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(param => this.CancelCommand_Click());
            }
            set
            {
                _cancelCommand = value;
            }
        }
        #endregion     

        #region Event Area
        /// <summary>
        /// OkCommandButton Click Event
        /// </summary>
        private void OkCommand_Click()
        {
            this.CheckEditValues();
        }
 
        /// <summary>
        /// Check the values or close the window
        /// </summary>
        public void CheckValuesOrCloseWindow()
        {
            this.CheckEditValues();
        }

        /// <summary>
        /// Check the edit values
        /// </summary>
        private void CheckEditValues()
        {
            // Null and empty text are both rejected here, before the other checks run. Only the
            // first failing check reports.
            if (string.IsNullOrEmpty(this.TxtContent))
            {
                this.MsgText = LanguageResManager.GetResourceValue("Ex_Op_NotAllowed_PlName_Cannot_Empty");
                // The guard attaches OnTick and starts the timer only when nothing is shown. A
                // second failure while the message is open replaces MsgText but does not extend
                // the two seconds.
                if (!this.IsOpen)
                {
                    this.IsOpen = true;
                    _timer.Tick += new EventHandler(OnTick);
                    _timer.Interval = TimeSpan.FromSeconds(2);
                    _timer.Start();
                }
            }
            else if (CommonTool.CheckSpecialChar(this.TxtContent))
            {
                // The listed characters are appended to the resource text as written, for display.
                this.MsgText = LanguageResManager.GetResourceValue("MSG_COM_Cannot_Use_SP_Char") + "(\\ / : . * ? \" < > |)";
                if (!this.IsOpen)
                {
                    this.IsOpen = true;
                    _timer.Tick += new EventHandler(OnTick);
                    _timer.Interval = TimeSpan.FromSeconds(2);
                    _timer.Start();
                }
            }
            else if (CheckAddOrEditIsExistEvent(TxtContent))
            {
                // The resource text is used as a format pattern, with the entered name as its only
                // argument.
                this.MsgText = string.Format(LanguageResManager.GetResourceValue("MSG_Playlist_Name_Exists"), TxtContent);
                if (!this.IsOpen)
                {
                    this.IsOpen = true;
                    _timer.Tick += new EventHandler(OnTick);
                    _timer.Interval = TimeSpan.FromSeconds(2);
                    _timer.Start();
                }
            }
            else
            {
                // Set before closing so the caller sees true once the window has closed.
                this.OperationResult = true;
                //Close window
                this.CloseWindow();
            }
        }

        /// <summary>
        /// Stops the timer so the popup hides once, two seconds after it opened, and detaches this
        /// handler, which the next opening attaches again.
        /// </summary>
        private void OnTick(Object sender, EventArgs e) 
        {
            _timer.Stop();
            _timer.Tick -= new EventHandler(OnTick);
            this.IsOpen = false;
        } 
        
        /// <summary>
        /// CancelButton Click Event
        /// </summary>
        private void CancelCommand_Click()
        {
            // False marks a cancel, even if the text would have passed the checks.
            this.OperationResult = false; 
            //Close window
            this.CloseWindow();
        }

        /// <summary>
        /// Close the window
        /// </summary>
        private void CloseWindow()
        {
            // Only the window passed to the constructor is closed.
            if (_windowObj != null)
            {
                _windowObj.Close();
            }
        }
        #endregion
    }
}
