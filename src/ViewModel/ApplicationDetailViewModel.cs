using System;
using TransferUI.Utilities;
using CalrivioPodLib.Applications;
using CalrivioPodLib;
using System.Windows.Media.Imaging;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// Exposes an ApplicationEntry for binding; setters write through to the entry, so the entry
    /// must not be null. The icon is held only here.
    /// </summary>
    public class ApplicationDetailViewModel : ListItemViewModelBase
    {
        public ApplicationEntry _applicationEntry;

        public ApplicationDetailViewModel(ApplicationEntry applicationEntry)
        {
            _applicationEntry = applicationEntry;
        }

        private BitmapSource _appIcon;

        public string AppName
        {
            get { return _applicationEntry.AppName; }
            set { _applicationEntry.AppName = value; OnPropertyChanged("AppName"); }
        }

        public string AppStoreID
        {
            get { return _applicationEntry.AppStoreID; }
            set { _applicationEntry.AppStoreID = value; OnPropertyChanged("AppStoreID"); }
        }

        public long AppSize
        {
            get { return _applicationEntry.AppSize; }
            set { _applicationEntry.AppSize = value; OnPropertyChanged("AppSize"); }
        }

        public BitmapSource AppIcon
        {
            get
            {
                return _appIcon;
            }
            set
            {
                // Compared by reference, so only a different bitmap object raises a notification.
                if (value == _appIcon)
                {
                    return;
                }
                _appIcon = value;
                OnPropertyChanged("AppIcon");
            }
        }

        public string AppKey
        {
            get { return _applicationEntry.AppKey; }
            set { _applicationEntry.AppKey = value; OnPropertyChanged("AppKey"); }
        }

        public string Version
        {
            get { return _applicationEntry.Version; }
            set { _applicationEntry.Version = value; OnPropertyChanged("Version"); }
        }

        public string PurchaseDate
        {
            get { return _applicationEntry.PurchaseDate; }
            set { _applicationEntry.PurchaseDate = value; OnPropertyChanged("PurchaseDate"); }
        }

        public string Copyright
        {
            get { return _applicationEntry.Copyright; }
            set { _applicationEntry.Copyright = value; OnPropertyChanged("Copyright"); }
        }
    }
}
