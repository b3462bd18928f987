/*
 * Backs the transfer result screens by keeping the full result list and an optional playlist
 * result list, exposing display counts and message text, and offering commands that open a modal
 * ResultDetailView. The success and skip commands filter the full list by ResultType.
 * UpdateResultDetailCollection then turns the chosen entries into localized rows on a worker
 * thread and adds them through the UI dispatcher. The same instance becomes the DataContext of
 * each detail dialog, so every opening clears and refills the one shared ResultDetailCollection.
 * The share commands look up a URL resource and open it through the shell.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Threading;
using System.Windows.Threading;

using CalrivioPodLib.Transfer.Entity;
using CalrivioPodLib.CommonEnum;
using ToolsHelper.RegisterInfo;

namespace TransferUI.ViewModel
{
    public class ResultDetailViewModel : ViewModelBase
    {
        /// <summary>
        /// Full transfer results; the success and skip commands filter this list, not the displayed
        /// collection.
        /// </summary>
        private List<RsultInfoEntity> _progressList;
        /// <summary>
        /// Playlist results, set only by the two-list constructor; with the one-list constructor
        /// ShowPlayListCommand does nothing.
        /// </summary>
        private List<RsultInfoEntity> _playListResult;

        /// <summary>
        /// Rows bound by the detail dialog, refilled by UpdateResultDetailCollection each time a
        /// dialog opens.
        /// </summary>
        private ObservableCollection<RsultInfoEntityViewModel> _resultDetailCollection;

        private string _message = " Message";

        /// <summary>
        /// Counts are held as display strings, starting at "0".
        /// </summary>
        private string _successCount = "0";
        private string _messageContent = "";
        private string _playlistCount = "0";
        private string _failCount = "0";
        private string _skippedCount = "0";
        private string _totalMessageCount = "";
        private string _productName = "";

        private bool _isAllSuccess = false;

        public ResultDetailViewModel(List<RsultInfoEntity> progressList)
        {
            this._progressList = progressList;

            // Creates an empty collection so the Clear and Add calls in
            // UpdateResultDetailCollection have a target.
            if (this.ResultDetailCollection == null)
            {
                ResultDetailCollection = new ObservableCollection<RsultInfoEntityViewModel>();
            }
        }

        public ResultDetailViewModel(List<RsultInfoEntity> progressList, List<RsultInfoEntity> playListResultList)
        {
            this._playListResult = playListResultList;
            this._progressList = progressList;

            if (this.ResultDetailCollection == null)
            {
                ResultDetailCollection = new ObservableCollection<RsultInfoEntityViewModel>();
            }
        }

        #region def action

        private ICommand _successCommand;
        private ICommand _skipsCommand;
        private ICommand _shareToFacebookCommand;
        private ICommand _shareToCNetCommand;
        private ICommand _showPlayListCommand;

        public ObservableCollection<RsultInfoEntityViewModel> ResultDetailCollection
        {
            get { return _resultDetailCollection; }
            set
            {
                this._resultDetailCollection = value;
                this.OnPropertyChanged("ResultDetailCollection");
            }
        }


        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
                this.OnPropertyChanged("Message");
            }
        }


        public bool IsAllSuccess
        {
            get
            {
                return _isAllSuccess;
            }
            set
            {
                this._isAllSuccess = value;
            }
        }

        public string SuccessCount
        {
            get
            {
                return _successCount;
            }
            set
            {
                _successCount = value;
                this.OnPropertyChanged("SuccessCount");
            }
        }

        public string MessageContent
        {
            get
            {
                return _messageContent;
            }
            set
            {
                _messageContent = value;
                this.OnPropertyChanged("MessageContent");
            }
        }


        public string PlaylistCount
        {
            get
            {
                return _playlistCount;
            }
            set
            {
                _playlistCount = value;
                this.OnPropertyChanged("PlaylistCount");
            }
        }

        public string FailCount
        {
            get
            {
                return _failCount;
            }
            set
            {
                _failCount = value;
                this.OnPropertyChanged("FailCount");
            }
        }

        public string SkippedCount
        {
            get
            {
                return _skippedCount;
            }
            set
            {
                _skippedCount = value;
                this.OnPropertyChanged("SkippedCount");
            }
        }

        public string TotalMessageCount
        {
            get
            {
                return _totalMessageCount;
            }
            set
            {
                _totalMessageCount = value;
                this.OnPropertyChanged("TotalMessageCount");
            }
        }


        public string ProductName
        {
            get
            {
                return _productName;
            }
            set
            {
                this._productName = value;
                this.OnPropertyChanged("ProductName");
            }
        }

        public ICommand SuccessCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand that calls
                // ShowTransferSuccessDetailed; the other four commands follow the same pattern.
                return new RelayCommand(param =>
                {
                    this.ShowTransferSuccessDetailed();
                }
                );
            }
            set
            {
                this._successCommand = value;
            }
        }

        public ICommand SkipsCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    this.ShowTransferSkipsDetailed();
                }
                );
            }
            set
            {
                _skipsCommand = value;
            }
        }

        public ICommand ShareToFacebookCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    this.OpenBrowserFacePage();
                }
                );
            }
            set
            {
                _shareToFacebookCommand = value;
            }
        }

        public ICommand ShareToCNetCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    this.OpenBrowserCNetPage();
                }
                );
            }
            set
            {
                _shareToCNetCommand = value;
            }
        }

        public ICommand ShowPlayListCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    this.ShowPlayListDetail();
                }
                );
            }
            set
            {
                _showPlayListCommand = value;
            }
        }

        #endregion

        /// <summary>
        /// Only the list passed in is shown, not the _progressList field.
        /// </summary>
        public void UpdateResultDetailCollection(List<RsultInfoEntity> progressList)
        {
            // Clear runs on the calling thread before the worker starts, so old rows are gone
            // before any new ones are queued.
            ResultDetailCollection.Clear();

            // Rows are built on a separate thread, but ObservableCollection changes must happen on
            // the UI thread, so each Add is queued through the dispatcher; rows keep list order
            // because BeginInvoke calls at the same priority run in the order queued.
            var runAction = new Thread(() =>
            {
                if (progressList != null && progressList.Count > 0)
                {
                    foreach (RsultInfoEntity rsultInfoEntity in progressList)
                    {
                        RsultInfoEntityViewModel row = new RsultInfoEntityViewModel();
                        row.ProgressEventName = rsultInfoEntity.ProgressEventName;
                        row.ResultType = rsultInfoEntity.ResultType.ToString();
                        row.ResultRemark = rsultInfoEntity.ReasonText;

                        // ReasonText is used as a resource key; when FormatArgument has values,
                        // the looked-up text acts as a format string, so a resource "{0} of {1}
                        // skipped" with arguments 2 and 5 gives "2 of 5 skipped". Either branch
                        // replaces the raw ReasonText assigned just above.
                        if (rsultInfoEntity.FormatArgument != null && rsultInfoEntity.FormatArgument.Length > 0)
                        {
                            row.ResultRemark = string.Format(TransferUI.Utilities.LanguageResManager.GetResourceValue(rsultInfoEntity.ReasonText), rsultInfoEntity.FormatArgument);
                        }
                        else
                        {
                            row.ResultRemark = TransferUI.Utilities.LanguageResManager.GetResourceValue(rsultInfoEntity.ReasonText);
                        }

                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            ResultDetailCollection.Add(row);
                        }));
                    }
                }

                // Queued after all the row adds, so the count it reads includes every row. The
                // result is plural when there is more than one item and singular for 0 or 1, so
                // an empty or null list shows a count of 0 rather than the previous total.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.ResultDetailCollection.Count() > 1)
                    {
                        this.TotalMessageCount = this.ResultDetailCollection.Count().ToString() + Utilities.LanguageResManager.GetResourceValue("Messsage_ResultDetail_items");
                    }
                    else
                    {
                        this.TotalMessageCount = this.ResultDetailCollection.Count().ToString() + Utilities.LanguageResManager.GetResourceValue("Messsage_ResultDetail_item");
                    }
                })
                );
            });

            runAction.Start();
        }

        private void ShowTransferSuccessDetailed()
        {
            this.showResultDetail(ResultTypeEnum.Success);
        }

        private void ShowTransferSkipsDetailed()
        {
            this.showResultDetail(ResultTypeEnum.Skip);
        }

        private void showResultDetail(ResultTypeEnum QueryType)
        {
            List<RsultInfoEntity> resultList = null;
            // Success selects exactly the Success rows; any other query type selects every row
            // that is not Success, so Skip also gathers other non-success results. With 2 Success
            // entries and 3 others, Success yields 2 rows and Skip yields 3.
            if (QueryType == ResultTypeEnum.Success)
            {
                resultList = this._progressList.FindAll(p => p.ResultType == QueryType);
            }
            else
            {
                resultList = this._progressList.FindAll(p => p.ResultType != ResultTypeEnum.Success);
            }
            this.OpenResultWindow(QueryType, resultList);
        }

        private void OpenResultWindow(ResultTypeEnum QueryType, List<RsultInfoEntity> progressList)
        {
            // The app flag, taken from the filtered list, is handed to the dialog's constructor
            // along with the query type.
            bool isApp = IsExistApp(progressList);
            var resultDetailview = new TransferUI.View.Dialog.ResultDetailView(QueryType, isApp);

            OpenResultDetailView(resultDetailview, progressList, isApp);
        }

        private void OpenResultDetailView(View.Dialog.ResultDetailView resultDetailview, List<RsultInfoEntity> progressList, bool isApp)
        {
            // The rows fill in asynchronously; ShowDialog's nested message loop processes the
            // queued adds, so they appear once the dialog is running.
            UpdateResultDetailCollection(progressList);

            // Parents the dialog to the first ResultView owned by the main window so it stays
            // above that view; if none is found the dialog has no owner.
            WindowCollection owindows = (Utilities.MainViewManager.getInstence().MainWindowObject).OwnedWindows;
            if (owindows != null && owindows.Count > 0)
            {
                foreach (Window owindow in owindows)
                {
                    if (owindow is TransferUI.View.ResultView)
                    {
                        resultDetailview.Owner = owindow;
                        break;
                    }
                }
            }

            // The dialog binds directly to this view model, so its counts and rows are this
            // instance's properties; ShowDialog blocks until the dialog closes.
            resultDetailview.DataContext = this;
            resultDetailview.ShowDialog();
        }

        /// <summary>
        /// Only the first entry is checked: its ReasonText, lower-cased, must contain "app", so
        /// "SkipAppFile" becomes "skipappfile" and gives true. An empty or null list gives false.
        /// </summary>
        private static bool IsExistApp(List<RsultInfoEntity> progressList)
        {
            bool isApp = false;

            if (progressList != null && progressList.Count > 0)
            {
                var firstResult = progressList.First();
                if (firstResult.ReasonText.ToLower().Contains("app"))
                {
                    isApp = true;
                }
            }

            return isApp;
        }

        private void ShowPlayListDetail()
        {
            // Opens nothing when there are no playlist results. Here the parameterless dialog
            // constructor is used, so unlike the success and skip paths, no query type or app flag
            // reaches the dialog's constructor.
            if (_playListResult != null && _playListResult.Count > 0)
            {
                bool isApp = IsExistApp(_playListResult);
                var resultDetailview = new TransferUI.View.Dialog.ResultDetailView();
                OpenResultDetailView(resultDetailview, this._playListResult, isApp);
            }
        }

        private void OpenBrowserFacePage()
        {
            // The share URLs come from the language resources, so each language can point to its
            // own page.
            string FacebookURL = TransferUI.Utilities.LanguageResManager.GetResourceValue("Facebook_Url");
            OpenBrowser(FacebookURL);
        }

        private void OpenBrowserCNetPage()
        {
            var C_NetURL = TransferUI.Utilities.LanguageResManager.GetResourceValue("CNet_Url");
            OpenBrowser(C_NetURL);
        }

        /// <summary>
        /// Process.Start with a URL string hands it to the shell, which opens it with the default
        /// handler; null or empty URLs are skipped, and any launch exception is discarded.
        /// </summary>
        private void OpenBrowser(string URLString)
        {
            try
            {
                if (!String.IsNullOrEmpty(URLString))
                {
                    Process.Start(URLString);
                }
            }
            catch (Exception)
            { }
        }
    }
}
