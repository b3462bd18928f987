/*
 * A view model listing the photos of one device, keyed by an identity string. A non-empty key
 * makes the constructor look up the device and load photos at once. LoadPhotos reads through
 * PhotoManage. Then, in one UI-dispatcher call, it fills the collection, optionally updates the
 * main window's total text, and sets the photo count on the device's left menu. ReLoadPhoto shows
 * a modal loading message; its refresh event runs LoadPhotos on a new thread and then closes the
 * message. PhotosDetailViewModel wraps one PhotoInfo and formats its update time with the device's
 * UTC offset.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using CalrivioPodLib;
using CalrivioPodLib.CPod;
using CalrivioPodLib.DCIMPhoto;
using CalrivioPodLib.Parsers;
using ToolsHelper.Tool;
using TransferUI;
using TransferUI.Utilities;
using TransferUI.View;
using TransferUI.View.Dialog;

namespace TransferUI.ViewModel
{
    public class PhotosViewModel : ViewModelBase
    {
        /// <summary>
        /// May be null when no device matches the key; detail items then return null for
        /// PhotoLastEditTime.
        /// </summary>
        private IPod _ipod;
        

        #region Fileds And Properties

        /// <summary>
        /// When true, each load also writes the photo count and total size to the main window's
        /// status text.
        /// </summary>
        private bool _isTotalCollection;
        private ObservableCollection<PhotosDetailViewModel> _photoCollection;

        public ObservableCollection<PhotosDetailViewModel> PhotoCollection
        {
            get { return _photoCollection;}

            set
            {
                _photoCollection = value;
                this.OnPropertyChanged("PhotoCollection");
            }
        }

        #endregion


        /// <summary>
        /// With an empty key the constructor loads nothing, and PhotoCollection stays null, which
        /// TotalCollection and ClearSelectItems check for.
        /// </summary>
        private string _identitfy = "";

        public PhotosViewModel(string identitfy,bool isTotalCollection)
        {
            this._identitfy = identitfy;
            this._isTotalCollection = isTotalCollection;
            if (!string.IsNullOrEmpty(_identitfy))
            {
                _ipod = CIPodManager.getInstence().GetCIPodByKey(_identitfy);
                // Runs on the constructing thread. If that is the UI thread, the Dispatcher.Invoke
                // calls inside LoadPhotos run inline.
                this.LoadPhotos();
            }
        }

        public void ReLoadPhoto()
        {
            string msgstr = LanguageResManager.GetResourceValue("MSG_Loading");
            var message = new MessageView(true) { Owner = MainViewManager.getInstence().MainWindowObject };
            var vm = new MessageViewModel(msgstr);
            vm.IsRefreshDate = true;
            // The handler casts its sender back to MessageViewModel to close the message, so the
            // event must be raised by this vm.
            vm.RefreshEvent += messageviewmodel_RefreshEvent;
            message.DataContext = vm;
            // ShowDialog blocks until the reload thread closes the message through the view model.
            message.ShowDialog();
        }

        private void messageviewmodel_RefreshEvent(object sender)
        {
            System.Threading.Thread t = new System.Threading.Thread(
                () =>
                {
                    LoadPhotos();
                    // Keeps the loading message up for one more second after the load ends.
                    System.Threading.Thread.Sleep(1000);
                    //完了したらメッセージを閉める
                    MessageViewModel model = sender as MessageViewModel;
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Closing a window must happen on the UI thread, so the close is
                        // marshalled there; the sender must have MessageViewObject set.
                        model.MessageViewObject.Close();
                    }));
                }
                );
            // スレッド開始
            t.Start();
        }

      

        private void UpdateLeftMenuViewModel()
        {
            DeviceViewModel devicevm = DeviceViewModel.getInstence();
            // The left menu is a per-device dictionary keyed by the same identity string.
            if (devicevm!=null&&devicevm.DictionaryLeftMenu.ContainsKey(_identitfy))
            {
                ObservableCollection<LeftMenuDetailViewModel> list = devicevm.DictionaryLeftMenu[_identitfy];
                var select = from m in list
                                        where m.MenuResKey == LeftTreeNodesEnum.Category_Photos
                                        select m;
                            if (select != null)
                            {
                                // First() needs the list to hold a Category_Photos entry and
                                // throws InvalidOperationException if it does not.
                                LeftMenuDetailViewModel leftMenu = select.First();
                                // With no photos the count badge is hidden, not shown as "0".
                                if (PhotoCollection.Count() == 0)
                                {
                                    leftMenu.VisibilityContentCount = Visibility.Hidden;
                                    return;
                                }
                                leftMenu.ContentCount = PhotoCollection.Count().ToString();
                                leftMenu.VisibilityContentCount = Visibility.Visible;
                            }
            }
        }

        private void LoadPhotos()
        {
            // The first load creates the collection and raises PropertyChanged on the calling
            // thread. Later loads clear it on the UI thread, because bound views need collection
            // changes on the thread that owns them.
            if (PhotoCollection == null)
                PhotoCollection = new ObservableCollection<PhotosDetailViewModel>();
            else
                Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        PhotoCollection.Clear();
                    }));
            // Reading photos runs on the calling thread, which during a reload is the background
            // thread. Only collection changes go through the dispatcher.
            PhotoManage pm = new PhotoManage(this._identitfy);
            pm.ReadPhoto();
            var list = pm.PhotoList;
      
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                //////////////下面处理大数据的代码，故请慎重修改
                foreach (var item in list)
                {
                    // Each item gets the same device reference, which its date formatting needs.
                    var photoItem = new PhotosDetailViewModel(item,_ipod);
                    
                    PhotoCollection.Add(photoItem);
                }


                if (this._isTotalCollection==true)
                {
                    // Runs after all items are added, so the totals cover the full list.
                    this.TotalCollection();
                }
                this.UpdateLeftMenuViewModel();
            }));
        }
        
        
        public void TotalCollection()
        {
            MainWindow mainWin = MainViewManager.getInstence().MainWindowObject;
            // Updates only when the main window exists, the collection exists, and this view model
            // is the page currently shown.
            if (mainWin != null&&this.PhotoCollection!=null&&MainWindowViewModel.IsShownPage(this))
            {
                MainWindowViewModel baseInfo = mainWin.DataContext as MainWindowViewModel;
                if (baseInfo != null)
                {
                    int fileCount = this.PhotoCollection.Count();
                    if (fileCount != 0)
                    {
                        // Sums all photo sizes. The text is the count, the singular or plural item
                        // word, ", ", then a space and the size from GetFileSizeString with 2
                        // passed. For 3 photos it reads "3 <Items word>,  <size>".
                        long fileSize = this.PhotoCollection.Sum(t => t.PhotoSize);
                        StringBuilder strBuilder = new StringBuilder();
                        if (fileCount > 1)
                        {
                            string itemsstr = LanguageResManager.GetResourceValue("iTunesLibrary_MSG_Items");
                            strBuilder.Append(fileCount + " " + itemsstr + ", ");
                        }
                        else if (fileCount == 1)
                        {
                            string itemstr = LanguageResManager.GetResourceValue("iTunesLibrary_MSG_Item");
                            strBuilder.Append(fileCount + " " + itemstr + ", ");
                        }

                        strBuilder.Append(" " + CommonTools.GetFileSizeString(fileSize, 2));
                        baseInfo.TotalTextInfo = strBuilder.ToString();
                    }
                    else
                        baseInfo.TotalMediaInfo(0, 0, 0);
                }
            }
        }

        public void ClearSelectItems()
        {
            if (PhotoCollection != null)
            {
                // The query is lazy: Count() runs it once, and foreach runs it again. Clearing
                // IsSelected does not change the collection, so every selected item is still
                // reached.
                var items = PhotoCollection.Where(p => p.IsSelected);
                if (items != null && items.Count() > 0)
                {
                    foreach (var item in items)
                    {
                        item.IsSelected = false;
                    }
                }
            }
        }
    }

    public class PhotosDetailViewModel : TransferUI.ViewModel.ListItemViewModelBase
    {
        /// <summary>
        /// Public field. Each property setter writes through to this PhotoInfo and raises its
        /// change notice.
        /// </summary>
        public PhotoInfo _photoInfo;

        private IPod _ipod;
        public PhotosDetailViewModel(PhotoInfo photoInfo,IPod iPod)
        {
            this._ipod = iPod;
            this._photoInfo = photoInfo;
        }


        public string PhotoName
        {
            get { return _photoInfo.PhotoName; }

            set
            {
                _photoInfo.PhotoName = value;
                this.OnPropertyChanged("PhotoName");
            }

        }

        


        public long PhotoSize
        {
            get { return _photoInfo.PhotoSize; }

            set
            {
                _photoInfo.PhotoSize = value;
                this.OnPropertyChanged("PhotoSize");
            }

        }

        
        public long PhotoUpdateTime
        {
            get { return _photoInfo.PhotoUpdateTime; }

            set
            {
                _photoInfo.PhotoUpdateTime = value;
                this.OnPropertyChanged("PhotoUpdateTime");
            }
        }

        public string PhotoType
        {
            get { return _photoInfo.PhotoType; }

            set
            {
                _photoInfo.PhotoType = value;
                this.OnPropertyChanged("PhotoType");
            }
        }

        public string PhotoLastEditTime
        {
            get
            {
                if (this._ipod != null)
                {
                    string LastEditTimeStr = this.PhotoUpdateTime.ToString();
                    // Keeps at most the first 10 digits, so a 13-digit value such as 1234567890123
                    // becomes 1234567890. long.Parse then reads the trimmed string.
                    LastEditTimeStr = LastEditTimeStr.Length > 10
                                          ? LastEditTimeStr.Substring(0, 10)
                                          : LastEditTimeStr;
                    // The device's TimeZoneOffsetFromUTC is cast to long and passed with the
                    // value. The result is formatted in 24-hour form.
                    DateTime LastEditTime = Helpers.GetDateTimeFromTimeStamp1970(long.Parse(LastEditTimeStr),
                                                                                 (long)this._ipod.DeviceInfo.TimeZoneOffsetFromUTC);
                    return LastEditTime.ToString("yyyy-MM-dd HH:mm:ss");
                }
                return null;
            }
        }

    }
}
