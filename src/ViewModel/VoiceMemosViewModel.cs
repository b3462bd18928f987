/*
 * Lists the voice memos of one connected device, identified by its key, and keeps the left-menu
 * badge and the main-window totals in step with that list. The constructor looks the device up and
 * fills VoiceMemosDetailCollection from RecordingList when a recording database exists. Every add
 * or remove then reruns TotalMediaInfo through the CollectionChanged handler. Refresh and delete
 * open a modal MessageView; its RefreshEvent starts a worker thread, list changes go through
 * Application.Current.Dispatcher, and the worker closes the dialog when done. The import, export
 * and delete commands forward to this device's voice-memo entry in the left menu.
 */
using CalrivioPodLib;
using CalrivioPodLib.CPod;
using CalrivioPodLib.Parsers;
using CalrivioPodLib.Parsers.Recordings;
using CalrivioPodLib.Transfer.MediaTrans;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Collections.Specialized;
using TransferUI.View.Dialog;
using TransferUI.Utilities;

namespace TransferUI.ViewModel
{
    public class VoiceMemosViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays null when no device matches the key. In that case the constructor leaves _identity
        /// empty and attaches no handler.
        /// </summary>
        IPod ipod;

        public bool IsResult = false;
        private string _identity = "";
        /// <summary>
        /// Starts at 1. RefreshVoiceMemos sets it to 0 when the list is null or non-empty, and
        /// RefreshDate adds one per loaded entry.
        /// </summary>
        private int LoadingCount = 1;

        /// <summary>
        /// Shared device view model whose DictionaryLeftMenu maps a device key to its left-menu
        /// entries.
        /// </summary>
        DeviceViewModel _devicesViewModel = DeviceViewModel.getInstence();
        public DeviceViewModel DevicesViewModel
        {
            get { return _devicesViewModel; }
            set { _devicesViewModel = value; }
        }

        public VoiceMemosViewModel(string Identity)
        {
            ipod = CIPodManager.getInstence().GetCIPodByKey(Identity);
            if (ipod != null)
            {
                _identity = Identity;
                // The field initializer already creates a collection, so this branch runs only if
                // it was set to null first.
                if (VoiceMemosDetailCollection == null)
                {
                    VoiceMemosDetailCollection = new ObservableCollection<VoiceMemosDetailViewModel>();
                }
                // The handler is attached to this collection instance. The property setter does
                // not attach it again, so code that replaces the collection attaches it to the new
                // instance and calls TotalMediaInfo itself.
                VoiceMemosDetailCollection.CollectionChanged += VoiceMemosDetailCollection_CollectionChanged;
                // GetVoiceMemos adds items one at a time through the attached handler, so
                // TotalMediaInfo runs once per loaded memo.
                if (CheckVoiceMemosDB())
                {
                    GetVoiceMemos();
                }
            }
        }

        public void CleanSelectItems()
        {
            // The query is deferred: Count() and the foreach each re-evaluate it against the
            // current collection.
            IEnumerable<VoiceMemosDetailViewModel> selectedCollection = from v in VoiceMemosDetailCollection where v.IsSelected select v;
            if (selectedCollection != null && selectedCollection.Count() > 0)
            {
                foreach (VoiceMemosDetailViewModel v in selectedCollection)
                {
                    v.IsSelected = false;
                }
            }
        }

        #region Statistics Video Information
        void VoiceMemosDetailCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            TotalMediaInfo();
        }

        /// <summary>
        /// Always updates the left-menu badge first, but writes totals to the main window only
        /// while this page is shown. For example, memos with Time 10, 20 and 30 send a count of 3
        /// and a total time of 60, with Time widened to long before summing.
        /// </summary>
        internal void TotalMediaInfo()
        {
            UpdateLeftMenuViewModel();
            if (!MainWindowViewModel.IsShownPage(this)) return;
            MainWindowViewModel mainWindowVm = MainViewManager.getInstence().MainWindowVm;
            if (VoiceMemosDetailCollection != null && VoiceMemosDetailCollection.Count > 0)
            {
                if (mainWindowVm != null)
                {
                    int totalCounts = VoiceMemosDetailCollection.Count;
                    long totalTime = VoiceMemosDetailCollection.Sum(m => (long)m.Time);
                    long totalsize = VoiceMemosDetailCollection.Sum(m => m.Size);
                    mainWindowVm.TotalMediaInfo(totalCounts, totalTime, totalsize, 1);
                }
            }
            else
            {
                // The three-argument overload is used for the empty case, while the non-empty case
                // passes an extra 1.
                mainWindowVm.TotalMediaInfo(0, 0, 0);
            }
        }

        /// <summary>
        /// Finds this device's menu list by _identity and takes the first entry whose key is
        /// Category_VoiceMemos. It writes the memo count into that entry as text and hides the
        /// badge at zero. For example, 5 memos give "5" and Visible. It returns that entry, or null
        /// when the device has no menu list.
        /// </summary>
        private LeftMenuDetailViewModel UpdateLeftMenuViewModel()
        {
            LeftMenuDetailViewModel LeftMenuItem = null;
            if (DevicesViewModel != null && DevicesViewModel.DictionaryLeftMenu.ContainsKey(_identity))
            {
                ObservableCollection<LeftMenuDetailViewModel> LeftMenuCollection = DevicesViewModel.DictionaryLeftMenu[_identity];
                IEnumerable<LeftMenuDetailViewModel> MenuCollection = from m in LeftMenuCollection where m.MenuResKey == LeftTreeNodesEnum.Category_VoiceMemos select m;
                if (MenuCollection != null)
                {
                    double VoiceMemosCounts = VoiceMemosDetailCollection.Count();
                    LeftMenuItem = MenuCollection.First();
                    if (LeftMenuItem.MenuResKey == LeftTreeNodesEnum.Category_VoiceMemos)
                    {

                        LeftMenuItem.ContentCount = VoiceMemosCounts.ToString();
                        if (VoiceMemosCounts == 0)
                        {
                            LeftMenuItem.VisibilityContentCount = System.Windows.Visibility.Hidden;
                        }
                        else
                        {
                            LeftMenuItem.VisibilityContentCount = System.Windows.Visibility.Visible;
                        }
                    }
                }
            }
            return LeftMenuItem;
        }
        #endregion

        #region Reset and delete
        /// <summary>
        /// ShowDialog blocks until the worker in RefreshDate closes the dialog through
        /// MessageViewObject. With IsRefreshDate set, the dialog raises RefreshEvent to start that
        /// work. When no recording database exists, only an informational dialog is shown.
        /// </summary>
        public void RefreshVoiceMemos()
        {
            if (CheckVoiceMemosDB())
            {
                MessageView view = new MessageView(true);
                view.Owner = MainViewManager.getInstence().MainWindowObject;
                if (VoiceMemosDetailCollection == null || VoiceMemosDetailCollection.Count > 0)
                {
                    LoadingCount = 0;
                }
                string mes = LanguageResManager.GetResourceValue("MSG_Loading");
                MessageViewModel messageviewmodel = new MessageViewModel(mes);
                messageviewmodel.IsRefreshDate = true;
                messageviewmodel.RefreshEvent += new MessageViewModel.RefreshEventHandler(messageviewmodel_RefreshEvent);
                view.DataContext = messageviewmodel;
                view.ShowDialog();
            }
            else
            {
                string mes = LanguageResManager.GetResourceValue("VoiceMemosView_MSG_Nosound_Database");
                MessageViewModel messageviewmodel = new MessageViewModel(mes);
                MessageView view = new MessageView();
                view.Owner = MainViewManager.getInstence().MainWindowObject;
                view.DataContext = messageviewmodel;
                view.ShowDialog();
            }
        }

        void messageviewmodel_RefreshEvent(object sender)
        {
            RefreshDate(sender);
        }

        private void RefreshDate(Object sender)
        {
            MessageViewModel messageviewmodel = sender as MessageViewModel;
            // The device read and the item construction run off the UI thread. Only the collection
            // swap and dialog close are marshalled back.
            Thread t = new Thread(() =>
            {
                List<RecordingEntry> recordFile = ipod.RecordingList();
                if (recordFile != null && recordFile.Count > 0)
                {
                    List<VoiceMemosDetailViewModel> voicememoslist = new List<VoiceMemosDetailViewModel>();
                    foreach (RecordingEntry re in recordFile)
                    {
                        VoiceMemosDetailViewModel item = new VoiceMemosDetailViewModel(re);
                        voicememoslist.Add(item);
                        LoadingCount++;
                    }
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Replacing the collection raises one property change instead of one event
                        // per item. The handler is attached to the new instance so later deletes
                        // update the counts; the explicit call covers the replacement itself.
                        VoiceMemosDetailCollection = new ObservableCollection<VoiceMemosDetailViewModel>(voicememoslist);
                        VoiceMemosDetailCollection.CollectionChanged += VoiceMemosDetailCollection_CollectionChanged;
                        TotalMediaInfo();
                        messageviewmodel.MessageViewObject.Close();
                    }));
                }
                else
                {
                    // On a null or empty list the list is emptied, the totals are recomputed and
                    // the loading dialog is closed.
                    Thread.Sleep(400);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            VoiceMemosDetailCollection.Clear();
                            TotalMediaInfo();
                            messageviewmodel.MessageViewObject.Close();
                        }));
                    return;
                }
            });
            t.Start();
        }

        private void GetVoiceMemos()
        {
            // Runs on the calling thread. A null or empty result leaves the collection unchanged.
            List<RecordingEntry> recordFile = ipod.RecordingList();
            if (recordFile != null && recordFile.Count > 0)
            {
                foreach (RecordingEntry re in recordFile)
                {
                    VoiceMemosDetailViewModel item = new VoiceMemosDetailViewModel(re);
                    VoiceMemosDetailCollection.Add(item);
                }
            }
        }

        private bool CheckVoiceMemosDB()
        {
            // Gates both loading paths, so a device without a recording database never has
            // RecordingList called through them.
            return ipod.IsExistRecordDB();
        }

        public void DeleteVoiceMemos()
        {
            // Deletion goes through confirmation, which receives the selected count, and then a
            // modal dialog. The dialog's RefreshEvent runs messageviewmodel_deletingEvent, and
            // that handler closes the dialog when it finishes. With nothing selected, only the
            // no-selection message appears.
            IEnumerable<VoiceMemosDetailViewModel> selectedMemos = from v in VoiceMemosDetailCollection where v.IsSelected select v;
            if (selectedMemos != null && selectedMemos.Count() > 0)
            {
                if (CommonTool.ConfirmDelete(selectedMemos.Count()))
                {
                    MessageView view = new MessageView();
                    view.Owner = MainViewManager.getInstence().MainWindowObject;
                    string mes = LanguageResManager.GetResourceValue("MSG_Deleting");
                    MessageViewModel messageviewmodel = new MessageViewModel(mes);
                    messageviewmodel.IsRefreshDate = true;
                    messageviewmodel.RefreshEvent += new MessageViewModel.RefreshEventHandler(messageviewmodel_deletingEvent);
                    view.DataContext = messageviewmodel;
                    view.Owner = MainViewManager.getInstence().MainWindowObject;
                    view.ShowDialog();
                }
            }
            else
            {
                CommonTool.NoSelectMessage();
            }
        }

        void messageviewmodel_deletingEvent(object sender)
        {
            // The worker immediately hands its whole body to the dispatcher, so the selection
            // scan, the device delete and the list removals all run on the UI thread.
            Thread t = new Thread(() =>
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MessageViewModel messageviewmodel = sender as MessageViewModel;

                    IEnumerable<VoiceMemosDetailViewModel> selectedMemos = from v in VoiceMemosDetailCollection where v.IsSelected select v;
                    if (selectedMemos != null && selectedMemos.Count() > 0)
                    {
                        Dictionary<int, string> dicRecord = new Dictionary<int, string>();
                        foreach (VoiceMemosDetailViewModel vmVM in selectedMemos)
                        {
                            // A single selected memo with Time -1 cancels the whole batch. For
                            // example, selecting A, then B with Time -1, then C adds A, after
                            // which B clears the dictionary and stops the loop, so nothing is
                            // deleted.
                            if (vmVM.Time == -1)
                            {
                                string mes = LanguageResManager.GetResourceValue("MSG_VoiceM_Cannot_Delete");
                                MessageViewModel message = new MessageViewModel(mes, ButtonType.Ok);
                                MessageView messageview = new MessageView();
                                messageview.DataContext = message;
                                messageview.Owner = MainViewManager.getInstence().MainWindowObject;
                                messageview.ShowDialog();
                                dicRecord.Clear();
                                break;
                            }
                            else
                            {
                                // Records are identified to the device by Z_PK together with their
                                // path.
                                dicRecord.Add(vmVM.Z_PK, vmVM.Path);
                            }
                        }
                        int result = 0;
                        IEnumerable<VoiceMemosDetailViewModel> voiceMemosInfo;
                        VoiceMemosDetailViewModel voiceMemosVM;
                        if (dicRecord != null && dicRecord.Count > 0 && ipod != null)
                        {
                            // When nothing was collected, or the device is null, result stays 0
                            // and the list is left untouched.
                            result = ipod.DeleteRecord(dicRecord);
                        }

                        // Local rows are removed only after a positive device result. Each Remove
                        // raises CollectionChanged, so counts and totals update per removed memo.
                        if (result > 0)
                        {
                            messageviewmodel.Message = LanguageResManager.GetResourceValue("VoiceMemosView_MSG_Restart_VoiceMemos");
                            foreach (KeyValuePair<int, string> item in dicRecord)
                            {
                                // Looks the row up again by Z_PK rather than reusing the selection
                                // query, so rows are matched to the keys that were sent.
                                voiceMemosInfo = from v in VoiceMemosDetailCollection where v.Z_PK == item.Key select v;
                                if (voiceMemosInfo != null && voiceMemosInfo.Count() > 0)
                                {
                                    voiceMemosVM = voiceMemosInfo.First<VoiceMemosDetailViewModel>();
                                    VoiceMemosDetailCollection.Remove(voiceMemosVM);
                                }
                            }
                        }
                    }
                    // Reached on every path, including an empty selection or a failed delete,
                    // which also ends the ShowDialog call in DeleteVoiceMemos.
                    messageviewmodel.MessageViewObject.Close();
                }));
            });
            t.Start();
        }

        /// <summary>
        /// The delete command does not call DeleteVoiceMemos. It asks the left-menu entry for this
        /// device and category to delete, and does nothing if that entry is not found.
        /// </summary>
        private void DeletingDate()
        {
            if (DevicesViewModel != null)
            {
                LeftMenuDetailViewModel leftMenuDetailCur = CommonTool.GetLeftMenuDetail(_identity, LeftTreeNodesEnum.Category_VoiceMemos);
                if (leftMenuDetailCur != null)
                {
                    leftMenuDetailCur.Delete();
                }
            }
        }

        /// <summary>
        /// Export follows the same route through the left-menu entry's Export.
        /// </summary>
        private void ExportDate()
        {
            if (DevicesViewModel != null)
            {
                LeftMenuDetailViewModel leftMenuDetailCur = CommonTool.GetLeftMenuDetail(_identity, LeftTreeNodesEnum.Category_VoiceMemos);
                if (leftMenuDetailCur != null)
                {
                    leftMenuDetailCur.Export();
                }
            }
        }

        /// <summary>
        /// Import follows the same route through the left-menu entry's Import.
        /// </summary>
        private void ImportDate()
        {
            if (DevicesViewModel != null)
            {
                LeftMenuDetailViewModel leftMenuDetailCur = CommonTool.GetLeftMenuDetail(_identity, LeftTreeNodesEnum.Category_VoiceMemos);
                if (leftMenuDetailCur != null)
                {
                    leftMenuDetailCur.Import();
                }
            }
        }
        #endregion

        #region Clear Select VoiceMemos
        /// <summary>
        /// Same effect as CleanSelectItems, but it returns early on a null or empty collection.
        /// </summary>
        public void ClearSelectVoiceMemos()
        {
            if (VoiceMemosDetailCollection != null && VoiceMemosDetailCollection.Count > 0)
            {
                IEnumerable<VoiceMemosDetailViewModel> voiceMemosSelected = from v in VoiceMemosDetailCollection where v.IsSelected select v;
                if (voiceMemosSelected != null && voiceMemosSelected.Count() > 0)
                {
                    foreach (VoiceMemosDetailViewModel vmVM in voiceMemosSelected)
                    {
                        vmVM.IsSelected = false;
                    }
                }
            }
        }
        #endregion

        #region Command
        /// <summary>
        /// The only command here that returns the stored field and raises a property change when
        /// set.
        /// </summary>
        public ICommand DropCommand
        {
            get { return _dropCommand; }
            set
            {
                _dropCommand = value;
                base.OnPropertyChanged("DropCommand");
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand that calls ImportDate. The getter does not return
        /// _importCommand.
        /// </summary>
        public ICommand ImportCommand
        {
            get
            {
                return new RelayCommand(param => ImportDate());
            }
            set
            {
                _importCommand = value;
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand that calls DeletingDate.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return new RelayCommand(param => DeletingDate());
            }
            set
            {
                _deleteCommand = value;
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand that calls ExportDate.
        /// </summary>
        public ICommand ExportCommand
        {
            get
            {
                return new RelayCommand(param => ExportDate());
            }
            set
            {
                _exportCommand = value;
            }
        }

        ICommand _dropCommand;
        ICommand _importCommand;
        ICommand _deleteCommand;
        ICommand _exportCommand;
        #endregion

        #region Property
        /// <summary>
        /// Created with the instance, so the list is non-null unless a caller assigns null.
        /// </summary>
        private ObservableCollection<VoiceMemosDetailViewModel> _voiceMemosDetailCollection = new ObservableCollection<VoiceMemosDetailViewModel>();
        public ObservableCollection<VoiceMemosDetailViewModel> VoiceMemosDetailCollection
        {
            get { return _voiceMemosDetailCollection; }
            set
            {
                _voiceMemosDetailCollection = value;
                base.OnPropertyChanged("VoiceMemosDetailCollection");
            }
        }
        #endregion
    }
}
