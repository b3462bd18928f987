/*
 * Drives the software-update window. The automatic check runs on a worker thread. It clears old
 * data, asks the server for update info through the AutoUpdate singleton, waits for the main
 * window to exist and then opens an UpdateView bound to this object, unless the user chose to skip
 * that version. The manual check first shows a message window whose refresh event runs the same
 * query and then always opens the update window. The query fills the tip text, the three numeric
 * button properties and a detail list that holds at most one entry. The field result links the
 * server call to the branching that follows it.
 */
using System;
using TransferUI.Utilities;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using TransferUI.Controls;
using System.Diagnostics;
using TransferUI.View.Windows;
using TransferUI.View.Dialog;
using TransferUI.Model.Entity;
using System.Threading;
using ToolsHelper.RegisterInfo;
using ToolsHelper;
using ToolsHelper.SysLog;
using System.Windows.Threading;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// 升级视图模型
    /// </summary>
    public class UpdateViewModel : ViewModelBase
    {
        /// <summary>
        /// 查询升级信息结果
        /// </summary>
        UpdateStatueEnum result;

        /// <summary>
        /// 升级窗体对象
        /// </summary>
        public UpdateView updateFrm;

        /// <summary>
        /// 提示说明
        /// </summary>
        private TextBlock _txtTips;
        /// <summary>
        /// In the automatic path this is set to the window's txtTips, and its height is set to 0
        /// when a detail entry exists.
        /// </summary>
        public TextBlock TxtTips
        {
            get { return _txtTips; }
            set { _txtTips = value; }
        }

        private string _initialTips;
        /// <summary>
        /// 初始化提示语
        /// </summary>
        public string InitialTips
        {
            get { return _initialTips; }
            set 
            { 
                _initialTips = value;
                OnPropertyChanged("InitialTips");
            }
        }

        /// <summary>
        /// The view binds to a number, not a Visibility. The values used are 0 for a hidden button,
        /// 75 when Update Now is shown, and 100 for Skip or Remind.
        /// </summary>
        private double _updateNowBtnVisibility;
        /// <summary>
        /// 定义【马上更新】按钮是否可见
        /// </summary>
        public double UpdateNowBtnVisibility
        {
            get { return _updateNowBtnVisibility; }
            set 
            { 
                _updateNowBtnVisibility = value;
                OnPropertyChanged("UpdateNowBtnVisibility");
            }
        }

        private double _updateSkipBtnVisibility;
        /// <summary>
        /// 定义【跳过此版本】按钮是否可见
        /// </summary>
        public double UpdateSkipBtnVisibility
        {
            get { return _updateSkipBtnVisibility; }
            set 
            { 
                _updateSkipBtnVisibility = value;
                OnPropertyChanged("UpdateSkipBtnVisibility");
            }
        }

        private double _updateRemindBtnVisibility;
        /// <summary>
        /// 定义【稍后提醒】按钮是否可见
        /// </summary>
        public double UpdateRemindBtnVisibility
        {
            get { return _updateRemindBtnVisibility; }
            set 
            { 
                _updateRemindBtnVisibility = value;
                OnPropertyChanged("UpdateRemindBtnVisibility");
            }
        }

        /// <summary>
        /// 升级下载连接
        /// </summary>
        private string linkwebhttp = "";

        /// <summary>
        /// 逆向升级内容描述
        /// </summary>
        private System.Windows.Visibility _upgradeinitialTips;
        public System.Windows.Visibility UpgradeinitialTips
        {
            get { return _upgradeinitialTips; }
            set
            { 
                _upgradeinitialTips = value;
                OnPropertyChanged("UpgradeinitialTips");
            }
        }

        /// <summary>
        /// 升级列表描述
        /// </summary>
        private System.Windows.Visibility _upgradeListView;
        public System.Windows.Visibility UpgradeListView
        {
            get { return _upgradeListView; }
            set 
            { 
                _upgradeListView = value;
                OnPropertyChanged("UpgradeListView");
            }
        }

        /// <summary>
        /// 升级内容列表
        /// </summary>
        ObservableCollection<UpdateDetailViewModel> _upgradeDetailViewList = new ObservableCollection<UpdateDetailViewModel>();
        /// <summary>
        /// Changed only on the dispatcher thread. ClearUpdateInfo empties it, and
        /// QuerySoftWareUpate adds one entry when the server's version differs from the current
        /// one.
        /// </summary>
        public ObservableCollection<UpdateDetailViewModel> UpgradeDetailViewList
        {
            get { return _upgradeDetailViewList; }
        }

        private string _currversion;
        /// <summary>
        /// 当前版本
        /// </summary>
        public string Currversion
        {
            get { return _currversion; }
            set 
            { 
                _currversion = value;
                OnPropertyChanged("Currversion");
            }
        }

        private string _currReleaseDate;
        /// <summary>
        /// 当前版本发布日期
        /// </summary>
        public string CurrReleaseDate
        {
            get { return _currReleaseDate; }
            set 
            { 
                _currReleaseDate = value;
                OnPropertyChanged("CurrReleaseDate");
            }
        }

        /// <summary>
        /// 最新版本
        /// </summary>
        string _newVersion;
        /// <summary>
        /// Raises no change notification. It holds the server's version string, which SkipUpdate
        /// saves as the version to skip.
        /// </summary>
        public string NewVersion
        {
            get { return _newVersion; }
            set { _newVersion = value; }
        }

        string _updateImagePath;
        /// <summary>
        /// 升级封面图片路径
        /// </summary>
        public string UpdateImagePath
        {
            get { return _updateImagePath; }
            set 
            { 
                _updateImagePath = value;
                OnPropertyChanged("UpdateImagePath");
            }
        }

        /// <summary>
        /// 心情提示高度
        /// </summary>
        double tipsHeight;
        public double TipsHeight
        {
            get { return tipsHeight; }
            set
            { 
                tipsHeight = value;
                OnPropertyChanged("TipsHeight");
            }
        }

        /// <summary>
        /// 马上升级
        /// </summary>
        private ICommand _updateNowCommand;

        public ICommand UpdateNowCommand
        {
            get 
            {
                // Each read builds a new RelayCommand that calls LinkUpdateNowPage. The same
                // pattern is used for the Remind and Skip commands.
                return new RelayCommand(
                    param => LinkUpdateNowPage()
                );
            }
            set { _updateNowCommand = value; }
        }

        /// <summary>
        /// 稍后提醒
        /// </summary>
        private ICommand _remindCommand;
        public ICommand RemindCommand
        {
            get 
            {
                return new RelayCommand(
                    param => RemindAndCloseWindow()
                );
            }
            set { _remindCommand = value; }
        }

        /// <summary>
        /// 跳过升级此版
        /// </summary>
        private ICommand _skipCommand;
        public ICommand SkipCommand
        {
            get 
            {
                return new RelayCommand(
                    param => SkipUpdate()
                );
            }
            set { _skipCommand = value; }
        }
        
        /// <summary>
        /// 构造函数
        /// </summary>
        public UpdateViewModel()
        {
            // The tip starts as the "checking" text until a query replaces it.
            this.DisplayName = CommonTool.SetWindowTitle();

            InitialTips = LanguageResManager.GetResourceValue("UpdateView_Checking");
            UpdateImagePath = LanguageResManager.GetResourceValue("UpdateView_UpdateImage");
        }

        /// <summary>
        /// 清楚残留数据
        /// </summary>
        private void ClearResidualData()
        {
            // The order matters: GetCurrSoftWareInfo fills Currversion, which QuerySoftWareUpate
            // later parses as a Version.
            ClearUpdateInfo();
            GetCurrSoftWareInfo();
        }

        /// <summary>
        /// 自动获取软件升级信息
        /// </summary>
        public void AutoGetSoftwareUpdateInfo()
        {
            // Runs on its own thread so the server query does not block the UI thread. Anything
            // that touches the UI is sent to the dispatcher.
            Thread thread = new Thread(delegate()
                {
                    try
                    {
                        ClearResidualData();
                        // True only when the server answered Successful with an update record
                        // whose version is not the skipped one. This includes the case where that
                        // version equals the current one. Errors, a missing record and a skipped
                        // version all return false, so no window opens.
                        bool showWindow = QuerySoftWareUpate(true);

                        //如果设置了跳过升级当前版本，则不弹出升级窗口
                        if (showWindow)
                        {
                            // Waits on this worker thread until the main window exists, so the
                            // dispatcher stays free to open it.
                            while (MainViewManager.getInstence().MainWindowObject == null)
                            {
                                // Polls every 100 ms with no time limit until the main window has
                                // been created.
                                Thread.Sleep(100);
                            }
                            Application.Current.Dispatcher.Invoke(new Action(delegate()
                            {
                                // Once updateFrm has been set, later automatic checks never open
                                // another window, because nothing here resets it.
                                if (updateFrm == null)
                                {
                                    updateFrm = new UpdateView();                                   
                                    this.TxtTips = updateFrm.txtTips;
                                    if (UpgradeDetailViewList != null && UpgradeDetailViewList.Count > 0)
                                    {
                                        // When a detail entry exists, the plain tip text gets a
                                        // height of 0 so the detail list takes its place.
                                        this.TxtTips.Height = 0;
                                    }
                                    var tempWindows = MainViewManager.getInstence().MainWindowObject.OwnedWindows;
                                    if (tempWindows != null && tempWindows.Count > 0)
                                    {
                                        try
                                        {

                                            // The last window owned by the main window becomes the
                                            // owner, so the update dialog opens above any dialog
                                            // that is already showing. If the assignment throws,
                                            // the window is made Topmost instead.
                                            Window tempDialogWindow = tempWindows[(tempWindows.Count - 1)];
                                            updateFrm.Owner = tempDialogWindow;
                                        }
                                        catch (Exception ex)
                                        {
                                            updateFrm.Topmost = true;
                                        }
                                    }
                                    else
                                    {
                                        updateFrm.Owner = MainViewManager.getInstence().MainWindowObject;
                                    }
                                    updateFrm.DataContext = this;
                                    // ShowDialog blocks this dispatcher callback until the window
                                    // closes. Because the call uses Invoke, the worker thread
                                    // waits as well.
                                    updateFrm.ShowDialog();
                                }
                            }));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures in the automatic check are only logged, and the user sees
                        // nothing.
                        LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
                    }
                });

            thread.Start();
        }

        /// <summary>
        /// 手动获取软件的升级信息
        /// </summary>
        public void ManualGetSoftwareUpdateInfo()
        {
            //加载窗口
            MessageView msgFrm = new MessageView();
            msgFrm.Owner = MainViewManager.getInstence().MainWindowObject;
            MessageViewModel model = new MessageViewModel(LanguageResManager.GetResourceValue("Message_Update_Checking"));
            model.IsRefreshDate = true;
            // The refresh event starts the query. ShowDialog blocks here until the handler closes
            // this message window.
            model.RefreshEvent += new MessageViewModel.RefreshEventHandler(messageviewmodel_ManualLoadEvent);
            msgFrm.DataContext = model;
            msgFrm.Owner = MainViewManager.getInstence().MainWindowObject;
            msgFrm.ShowDialog();
        }

        /// <summary>
        /// 手动获取
        /// </summary>
        /// <param name="sender"></param>
        private void messageviewmodel_ManualLoadEvent(object sender)
        {
            ClearResidualData();
            Thread thread = new Thread(delegate()
                {                   
                    // The result is ignored. The manual path always opens the window, showing
                    // either the update details, the "already latest" text or the error text that
                    // the query set.
                    QuerySoftWareUpate(false);

                    Application.Current.Dispatcher.Invoke(new Action(delegate()
                    {
                        // The sender is expected to be the MessageViewModel from
                        // ManualGetSoftwareUpdateInfo. Its window is closed before the update
                        // window opens.
                        MessageViewModel model = sender as MessageViewModel;
                        model.MessageViewObject.Close();
                        updateFrm = new UpdateView();
                        updateFrm.DataContext = this;
                        updateFrm.Owner = MainViewManager.getInstence().MainWindowObject;
                        updateFrm.ShowDialog();
                    }));
                });

            thread.Start();
        }

        /// <summary>
        /// 获取当前版本信息
        /// </summary>
        private void GetCurrSoftWareInfo()
        {
            try
            {
                SoftwareInfo curr = SoftwareInfo.getInstence();
                // This string is parsed with new Version(...) during the query, so it must be in
                // dotted version form.
                Currversion = curr.ProgramBaseInfo.AppVersion;
                CurrReleaseDate = curr.ReleaseTime;
            }
            catch (Exception ex)
            {
                LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
            }
        }

        /// <summary>
        /// 查询是否有新版升级
        /// </summary>
        /// <returns></returns>
        private bool QuerySoftWareUpate(bool IsAutoUpdate)
        {
            bool isQuery = false;
            SoftwareInfo software = SoftwareInfo.getInstence();            

            // Besides returning the record, this call sets result, which the branches below depend
            // on.
            UpdateInfo updateItem = QueryServerUpdateInfo();
            if (result == UpdateStatueEnum.Successful)
            {
                if (updateItem != null)
                {
                    NewVersion = updateItem.AppVersion.ToString();

                    // Returns false only in automatic mode, when skipping is enabled and the saved
                    // skip version equals the server's version.
                    if (!CheckSkipUpdate(IsAutoUpdate, updateItem))
                    {
                        return false;
                    }

                    // The server's link is kept only if it is an absolute http or https URI.
                    // Otherwise it is left empty, so LinkUpdateNowPage falls back to the
                    // Download_Url resource.
                    linkwebhttp = IsWebLink(updateItem.UpdateURI) ? updateItem.UpdateURI : "";

                    // Sets the tip text according to MustUpdate. SetTheLatestTips below overwrites
                    // it when the versions are equal.
                    CheckMustUpdate(updateItem);

                    Version curVersion = new Version(Currversion);
                    if (curVersion == updateItem.AppVersion)
                    {
                        // The versions match, so all three buttons are hidden and the "already
                        // latest" text is shown.
                        UpdateNowBtnVisibility = 0;
                        UpdateSkipBtnVisibility = 0;
                        UpdateRemindBtnVisibility = 0;
                        SetTheLatestTips();
                    }
                    else
                    {
                        // The collection is bound to the UI, so it is changed on the dispatcher,
                        // and waited for, so the automatic window setup that follows sees the
                        // entry. The Count check stops a second entry being added when checks
                        // overlap.
                        Application.Current.Dispatcher.Invoke(new Action(
                            delegate()
                            {
                                if (UpgradeDetailViewList.Count == 0)
                                {
                                    UpdateDetailViewModel model = new UpdateDetailViewModel(updateItem);
                                    model.ProductName = software.ProductName;
                                    UpgradeDetailViewList.Add(model);
                                }                                
                            }));
                    }

                    isQuery = true;
                }
                else
                {
                    // A successful reply with no record is treated as already up to date, and the
                    // method returns false.
                    UpdateNowBtnVisibility = 0;
                    UpdateSkipBtnVisibility = 0;
                    UpdateRemindBtnVisibility = 0;
                    SetTheLatestTips();
                    return false;
                }
            }
            else if (result == UpdateStatueEnum.NoNetwork)
            {
                // Every error status is handled the same way: the error text is shown and only
                // Update Now appears, so the download page can still be reached. Any other status
                // leaves the tips unchanged and returns false.
                ErrorShowButton();
                InitialTips = GetUpdateErrorMessage();
            }
            else if (result == UpdateStatueEnum.ServerRespondError)
            {
                InitialTips = GetUpdateErrorMessage();
                ErrorShowButton();
            }
            else if (result == UpdateStatueEnum.Failed)
            {
                InitialTips = GetUpdateErrorMessage();
                ErrorShowButton();
            }
            else if (result == UpdateStatueEnum.BadRequest)
            {
                InitialTips = GetUpdateErrorMessage();
                ErrorShowButton();
            }
            else if (result == UpdateStatueEnum.NetworkNotAllowAccess)
            {
                InitialTips = GetUpdateErrorMessage();
                ErrorShowButton();
            }

            return isQuery;
        }

        /// <summary>
        /// 获取升级过程中的出错信息
        /// </summary>
        private string GetUpdateErrorMessage()
        {
            // The resource is a format string that takes the product name as {0}. A missing
            // resource yields an empty tip.
            string message = LanguageResManager.GetResourceValue("Message_Update_Error");
            if (!string.IsNullOrEmpty(message))
            {
                SoftwareInfo software = SoftwareInfo.getInstence();
                string errorMessage = string.Format(message, software.ProductName);
                return errorMessage;
            }
            else
            {
                return "";
            }

        }

        /// <summary>
        /// 设置当前软件是最新的提示信息
        /// </summary>
        private void SetTheLatestTips()
        {
            SoftwareInfo software = SoftwareInfo.getInstence();
            InitialTips = string.Format(LanguageResManager.GetResourceValue("Message_Update_IsCurrent"), software.ProductName);
        }

        /// <summary>
        /// 验证是否需要跳过升级
        /// </summary>
        /// <returns>是否要返回跳过升级</returns>
        private bool CheckSkipUpdate(bool IsAutoUpdate, UpdateInfo updateItem)
        {
            bool showWindow = true;
            // In manual mode only Update Now is shown, and the skip settings are ignored.
            if (!string.IsNullOrEmpty(NewVersion))
            {
                if (IsAutoUpdate)
                {
                    bool IsSkip = Properties.Settings.Default.UpdateSkip;
                    if (IsSkip)
                    {
                        string version = Properties.Settings.Default.SkipVersion;
                        if (!string.IsNullOrEmpty(version))
                        {
                            // A malformed saved version makes new Version throw. The exception
                            // leaves the query, and in automatic mode it is caught and logged by
                            // the worker thread. For example, a saved "3.2.0" against server 3.2.0
                            // hides the window, while server 3.3.0 shows all buttons.
                            Version skipVersion = new Version(version);
                            if (skipVersion != updateItem.AppVersion)
                            {
                                ShowAllButton();
                            }
                            else
                            {
                                showWindow = false;
                            }
                        }
                        else
                        {
                            ShowAllButton();
                        }
                    }
                    else
                    {
                        ShowAllButton();
                    }
                }
                else
                {
                    UpdateNowBtnVisibility = 75;
                    UpdateSkipBtnVisibility = 0;
                    UpdateRemindBtnVisibility = 0; 
                }
            }

            return showWindow;
        }

        /// <summary>
        /// 从服务器获取升级信息
        /// </summary>
        /// <returns></returns>
        private UpdateInfo QueryServerUpdateInfo()
        {
            UpdateInfo updateItem = null;
            try
            {
                AutoUpdate autoUpdate = AutoUpdate.getInstence();
                string updateFileUrl = LanguageResManager.GetResourceValue("UpdateFile_Url");
                // The AutoUpdate singleton fills the record by ref and the status by out. Any
                // exception sets result to Failed.
                autoUpdate.GetUpdateInfo(ref updateItem, out result, updateFileUrl);
            }
            catch (Exception ex)
            {
                result = UpdateStatueEnum.Failed;
            }

            return updateItem;
        }

        /// <summary>
        /// 清除升级信息
        /// </summary>
        private void ClearUpdateInfo()
        {
            // Resets the tip and the link so that values from an earlier check do not carry over
            // into this one.
            InitialTips = LanguageResManager.GetResourceValue("UpdateView_Checking");
            linkwebhttp = "";
            // Called from a worker thread in auto mode, so the bound collection is cleared on the
            // dispatcher thread.
            if (UpgradeDetailViewList != null && UpgradeDetailViewList.Count > 0)
            {
                // The list is cleared only when it has entries, so an empty list needs no
                // dispatcher call.
                Application.Current.Dispatcher.Invoke(new Action(() => UpgradeDetailViewList.Clear()));
            }
        }

        /// <summary>
        /// 检查是否强制升级
        /// </summary>
        private void CheckMustUpdate(UpdateInfo updateItem)
        {
            SoftwareInfo software = SoftwareInfo.getInstence();
            if (updateItem.MustUpdate)
            {
                // A forced update shows Reason1 and an optional one shows Reason2. Both texts are
                // formatted with the product name.
                InitialTips = string.Format(LanguageResManager.GetResourceValue("Message_Update_Reason1"), software.ProductName);
            }
            else
            {
                InitialTips = string.Format(LanguageResManager.GetResourceValue("Message_Update_Reason2"), software.ProductName);
            }
        }

        /// <summary>
        /// 仅展示【稍后提醒】按钮
        /// </summary>
        private void ShowRemindButton()
        {
            UpdateNowBtnVisibility = 0;
            UpdateSkipBtnVisibility = 0;
            UpdateRemindBtnVisibility = 100;
        }

        /// <summary>
        /// 错误信息仅展示【马上升级】按钮
        /// </summary>
        private void ErrorShowButton()
        {
            UpdateNowBtnVisibility = 75;
            UpdateSkipBtnVisibility = 0;
            UpdateRemindBtnVisibility = 0;
        }

        /// <summary>
        /// 展示所有按钮
        /// </summary>
        private void ShowAllButton()
        {
            UpdateNowBtnVisibility = 75;
            UpdateSkipBtnVisibility = 100;
            UpdateRemindBtnVisibility = 100;
        }

        /// <summary>
        /// 跳转到升级页面
        /// </summary>
        private void LinkUpdateNowPage()
        {
            try
            {
                // Used when the server gave no http or https link, or when the check failed before
                // a link was read.
                if (string.IsNullOrEmpty(linkwebhttp))
                {
                    linkwebhttp = LanguageResManager.GetResourceValue("Download_Url");
                }

                // The window closes only after the URL has been launched. Any exception is
                // swallowed, so on failure the window simply stays open.
                Process.Start(linkwebhttp);
                RemindAndCloseWindow();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 判断是否为网页链接
        /// </summary>
        private static bool IsWebLink(string uri)
        {
            Uri parsed;
            return Uri.TryCreate(uri, UriKind.Absolute, out parsed)
                && (parsed.Scheme == Uri.UriSchemeHttp || parsed.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// 关闭升级窗口
        /// </summary>
        private void RemindAndCloseWindow()
        {
            // Null when no update window has been opened yet, in which case nothing happens.
            if (updateFrm != null)
            {
                updateFrm.Close();
            }
        }

        /// <summary>
        /// 跳过升级次版本
        /// </summary>
        private void SkipUpdate()
        {
            // Saved so that the next automatic check compares against SkipVersion and stays quiet
            // for this version. Manual checks ignore the setting.
            Properties.Settings.Default.UpdateSkip = true;
            Properties.Settings.Default.SkipVersion = NewVersion;
            Properties.Settings.Default.Save();
            RemindAndCloseWindow();
        }
    }
}
