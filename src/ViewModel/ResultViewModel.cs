/*
 * Builds the summary shown after a transfer. The constructor reads the counters and result lists
 * once from the shared ResultSingleton and turns them into localized count strings on a single
 * ResultDetailViewModel. It then picks a template name from two facts: whether playlists were
 * involved, and whether anything was skipped. CnetVisibility and LikeFackBookTips are set first,
 * from SoftwareInfo and the current language. The view binds to TempName and to
 * TransCountCollection, which holds that one entry, and nothing is recomputed later.
 */
using CalrivioPodLib.Transfer;
using CalrivioPodLib.Transfer.MediaTrans;
using System.Collections.ObjectModel;
using TransferUI.Model.Entity;
using TransferUI.Utilities;
using System.Windows;
using ToolsHelper.RegisterInfo;

namespace TransferUI.ViewModel
{
    public class ResultViewModel : ViewModelBase
    {
        UrlEntity urlEntity = new UrlEntity();

        /// <summary>
        /// Starts at the enum default, Visibility.Visible. Only SetCnetVisibility changes it, and
        /// only to Collapsed.
        /// </summary>
        private Visibility _cnetVisibility;
        public string LikeFackBookTips
        {
            get
            {
                return _likeFackBookTips;
            }
            set
            {
                _likeFackBookTips = value;
                base.OnPropertyChanged("LikeFackBookTips");
            }
        }
        public Visibility CnetVisibility
        {
            get
            {
                return _cnetVisibility;
            }
            set
            {
                _cnetVisibility = value;
                base.OnPropertyChanged("CnetVisibility");

            }
        }
        public string TransResultMessage
        {
            get
            {
                return _transResultMessage;
            }
            set
            {
                _transResultMessage = value;
                base.OnPropertyChanged("TransResultMessage");
            }
        }

        private string _tempName;
        public string TempName
        {
            get
            {
                return _tempName;
            }
            set
            {
                _tempName = value;
                base.OnPropertyChanged("TempName");
            }
        }

        private ObservableCollection<ResultDetailViewModel> _transCountCollection;
        public ObservableCollection<ResultDetailViewModel> TransCountCollection
        {
            get { return _transCountCollection; }
            set
            {
                _transCountCollection = value;
                base.OnPropertyChanged("TransCountCollection");
            }
        }

        private string _likeFackBookTips = "";
        private string _transResultMessage = "";

        public ResultViewModel()
        {
            SetCnetVisibility();
            LikefackbookTips();
            // Counts are taken as they stand at construction time. Later changes to the singleton
            // do not reach this instance.
            ResultSingleton result = ResultSingleton.getInstence();
            int successcount = result.MediaSuccessCount;
            int failedcount = result.MediaFaildCount;
            int existscount = result.MediaExsitCount;
            int ignorecount = result.MediaIgnoreCount;
            // Failures are counted both here and in FailCount. For example, 2 existing, 1 ignored
            // and 1 failed give a skipped count of 4.
            int skippedcount = existscount + ignorecount + failedcount;

            bool includePlayList = false;

            ResultDetailViewModel transResult = null;
            // The two-list constructor is used only when at least one playlist result exists, and
            // the flag chooses the playlist templates below.
            if (result.PlaylistResultInfoList.Count > 0)
            {
                includePlayList = true;
                transResult = new ResultDetailViewModel(result.ResultInfoList, result.PlaylistResultInfoList);
            }
            else
            {
                transResult = new ResultDetailViewModel(result.ResultInfoList);
            }

            // Only counts above 1 take the plural resource, so 0 and 1 both use the singular. For
            // example, 0 becomes "0" plus Message_Result_Item.
            transResult.SuccessCount = successcount > 1 ? successcount + LanguageResManager.GetResourceValue("Message_Result_Items") :
                successcount + LanguageResManager.GetResourceValue("Message_Result_Item");
            transResult.MessageContent = successcount > 1 ? LanguageResManager.GetResourceValue("Message_Result_Havebeen") :
                LanguageResManager.GetResourceValue("Message_Result_Hasbeen");
            transResult.FailCount = failedcount.ToString();
            transResult.SkippedCount = skippedcount > 1 ? skippedcount + LanguageResManager.GetResourceValue("Message_Result_Items") :
                skippedcount + LanguageResManager.GetResourceValue("Message_Result_Item");
            transResult.Message = LanguageResManager.GetResourceValue("Message_Result_SkippedOrFailed");
            transResult.ProductName = SoftwareInfo.getInstence().ProductName;
            int playlistCount = result.PlaylistResultInfoList.Count;
            // Follows the same plural rule as the other counts. It can be 0 when no playlist
            // results exist.
            transResult.PlaylistCount = playlistCount > 1 ? playlistCount + LanguageResManager.GetResourceValue("Message_Result_Playlists") :
                playlistCount + LanguageResManager.GetResourceValue("Message_Result_Playlist");
            // A fresh instance has no collection yet, so it is created here before the single
            // entry is added.
            if (TransCountCollection == null)
            {
                TransCountCollection = new ObservableCollection<ResultDetailViewModel>();
            }

            // The all-success templates need at least one success and nothing skipped. A run with
            // 0 successes and 0 skipped therefore lands on a success-or-skip template.
            if (includePlayList)
            {
                if (successcount != 0 && skippedcount == 0)
                {
                    TempName = "TransAllSuccessOrPlayListTemp";
                }
                else
                {
                    TempName = "TransSuccessOrSkipAndPlaylistTemp";
                }
            }
            else
            {
                if (successcount != 0 && skippedcount == 0)
                {
                    TempName = "TransAllSuccessTemp";
                }
                else
                {
                    TempName = "TransSuccessOrSkipTemp";
                }
            }
            TransCountCollection.Add(transResult);
        }

        private void SetCnetVisibility()
        {
            // Both checks are exact string comparisons, so only this app name under the ja-JP
            // culture hides the element.
            if (SoftwareInfo.getInstence().ProgramBaseInfo.AppName.ToString() == "AnyTrans" && LanguageResManager.Culture == "ja-JP")
            {
                CnetVisibility = Visibility.Collapsed;
            }
        }

        private void LikefackbookTips()
        {
            string fackbookTips = LanguageResManager.GetResourceValue("Result_Like_Fackbook");
            // An empty or missing resource leaves the tips at "". Otherwise the product name is
            // substituted into the resource's format placeholder.
            if (!string.IsNullOrEmpty(fackbookTips))
            {
                ToolsHelper.RegisterInfo.SoftwareInfo softwareinfo = ToolsHelper.RegisterInfo.SoftwareInfo.getInstence();
                LikeFackBookTips = string.Format(fackbookTips, softwareinfo.ProductName);
            }
        }
    }
}
