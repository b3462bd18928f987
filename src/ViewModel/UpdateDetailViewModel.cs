/*
 * Presents one UpdateInfo record to an update-details view. Date fields come out as formatted
 * strings, and the release log is flattened into numbered lines. The editable URI, remark and
 * must-update flag write straight into the wrapped record, while the product name and message tips
 * are held only in this view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using System.Windows;

using TransferUI.Utilities;
using TransferUI.Model.Entity;

namespace TransferUI.ViewModel
{
    public class UpdateDetailViewModel : ViewModelBase
    {
        /// <summary>
        /// Every getter and setter reads through this field, so the constructor's argument must not
        /// be null.
        /// </summary>
        private readonly UpdateInfo _updateInfo;
        
        private string _productName;
        private string _messageTips;
        
        #region Constructor

        public UpdateDetailViewModel(UpdateInfo updateInfo)
        {
            _updateInfo = updateInfo;
        }

        #endregion

        #region Properties

        public string Version
        {
            get { return _updateInfo.AppVersion.ToString(); }
        }

        /// <summary>
        /// Gives eight digits with no separators, whereas Updatedate adds dashes and a 24-hour
        /// time.
        /// </summary>
        public String Releasedate
        {
            get { return _updateInfo.ReleaseDateTime.ToString("yyyyMMdd"); }
        }

        public String Updatedate
        {
            get { return _updateInfo.UpdateDateTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        public string UpdateUri
        {
            get { return _updateInfo.UpdateURI; }
            set
            {
                // An equal value returns early so bindings get no redundant change notification;
                // Remark and Needupdate use the same guard.
                if (value == _updateInfo.UpdateURI)
                    return;

                _updateInfo.UpdateURI = value;
                OnPropertyChanged("UpdateUri");
            }
        }

        public string Remark
        {
            get { return _updateInfo.Remark; }
            set
            {
                if (value == _updateInfo.Remark)
                    return;

                _updateInfo.Remark = value;
                OnPropertyChanged("Remark");
            }
        }

        public bool Needupdate
        {
            get { return _updateInfo.MustUpdate; }
            set
            {
                if (value == _updateInfo.MustUpdate)
                    return;

                _updateInfo.MustUpdate = value;
                OnPropertyChanged("Needupdate");
            }
        }

        public string Releaselog
        {
            // Rebuilt on every read, with no setter and no notification, so the view sees log
            // changes only when it reads this property again.
            get { return GetDisplayLog(_updateInfo.ReleaseLogList); }
        }

        public string ProductName
        {
            get
            {
                return _productName;
            }
            set
            {
                _productName = value;
                OnPropertyChanged("ProductName");
            }
        }

        private string GetDisplayLog(List<ReleaseLog> ReleaseLoglist)
        {
            // Numbering counts only displayed entries: with entries A (shown), B (hidden) and C
            // (shown), the result is "1. A\n2. C\n". A null or empty list gives an empty string.
            string displayLog = "";
            int index = 1;
            if (ReleaseLoglist != null && ReleaseLoglist.Count() > 0)
            {
                foreach (ReleaseLog rlog in ReleaseLoglist)
                {
                    if (rlog.Display)
                    {
                        displayLog = displayLog + index + ". " + rlog.Detail + "\n";
                        index++;
                    }
                }
            }

            return displayLog;
        }
        public string MessageTips
        {
            get
            {
                return _messageTips;
            }
            set
            {
                _messageTips = value;
                OnPropertyChanged("MessageTips");
            }
        }
        #endregion
    }
}
