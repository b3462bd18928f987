/*
 * Static helpers shared across the UI. They format byte counts as size text, map node names to
 * library enum values, and show modal message boxes built from localized resource strings, each
 * owned by the main window or one of its child windows. Other helpers check the processes reported
 * by WinProcessHelper and can end them, show folder pickers, build default export paths, and open
 * links or the feedback mail address. The class keeps no state of its own and reads singletons
 * such as SoftwareInfo, MainViewManager and DeviceViewModel plus the saved Settings. Each dialog
 * helper blocks until the box closes and then reads its view model's DiaResult.
 */
using CalrivioPodLib.CPod;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using ToolsHelper.RegisterInfo;
using TransferUI.Model.Entity;
using TransferUI.Properties;
using TransferUI.View;
using TransferUI.View.Dialog;
using TransferUI.View.Windows;
using TransferUI.ViewModel;
using TransferUI.ViewModel.WizardViewModel;
using iTunesAnalyze.Util;
using CalrivioPodLib.ToolsAction;
using ToolsHelper.Tool;
using Microsoft.Win32;

namespace TransferUI.Utilities
{
    public static class CommonTool
    {
        /// <summary>
        /// Show-state codes passed as nShowCmd to ShellExecute. Several names share a value (1, 3
        /// and 10), and OpenURL_shellMethod passes SW_SHOW.
        /// </summary>
        private enum ShowWindowCommands : int
        {
            /// <summary>
            /// Hides the window and activates another window.
            /// </summary>
            SW_HIDE = 0,
            /// <summary>
            /// Activates and displays a window. If the window is minimized or 
            /// maximized, the system restores it to its original size and position.
            /// An application should specify this flag when displaying the window 
            /// for the first time.
            /// </summary>
            SW_SHOWNORMAL = 1,
            /// <summary>
            /// Same as SW_SHOWNORMAL.
            /// </summary>
            SW_NORMAL = 1,
            /// <summary>
            /// Activates the window and displays it as a minimized window.
            /// </summary>
            SW_SHOWMINIMIZED = 2,
            /// <summary>
            /// Activates the window and displays it as a maximized window.
            /// </summary>       
            SW_SHOWMAXIMIZED = 3,
            /// <summary>
            /// Maximizes the specified window.
            /// </summary>
            SW_MAXIMIZE = 3,
            /// <summary>
            /// Displays a window in its most recent size and position. This value 
            /// is similar to "ShowWindowCommand.SHOWNORMAL", except the window is not 
            /// actived.
            /// </summary>
            SW_SHOWNOACTIVATE = 4,
            /// <summary>
            /// Activates the window and displays it in its current size and position. 
            /// </summary>
            SW_SHOW = 5,
            /// <summary>
            /// Minimizes the specified window and activates the next top-level 
            /// window in the Z order.
            /// </summary>
            SW_MINIMIZE = 6,
            /// <summary>
            /// Displays the window as a minimized window. This value is similar to
            /// "ShowWindowCommand.SHOWMINIMIZED", except the window is not activated.
            /// </summary>
            SW_SHOWMINNOACTIVE = 7,
            /// <summary>
            /// Displays the window in its current size and position. This value is 
            /// similar to "ShowWindowCommand.SHOW", except the window is not activated.
            /// </summary>
            SW_SHOWNA = 8,
            /// <summary>
            /// Activates and displays the window. If the window is minimized or 
            /// maximized, the system restores it to its original size and position. 
            /// An application should specify this flag when restoring a minimized window.
            /// </summary>
            SW_RESTORE = 9,
            /// <summary>
            /// Sets the show state based on the SW_* value specified in the 
            /// STARTUPINFO structure passed to the CreateProcess function by the 
            /// program that started the application.
            /// </summary>
            SW_SHOWDEFAULT = 10,
            /// <summary>
            /// The highest of the show state values.
            /// </summary>
            SW_MAX = 10
        }

        /// <summary>
        /// Win32 reports a failed open through the returned handle value (32 or less) rather than
        /// by throwing an exception.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "ShellExecute")]
        static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

        /// <summary>
        /// Picks a binary unit by size. Under 1024 bytes it gives whole bytes, over 1024 MB gives
        /// GB, over 1024 KB gives MB, and anything else gives KB. For example, 1536 bytes with 2
        /// decimals gives kb 1.5 and returns "1.5KB", while 5,000,000 bytes gives mb 4.768… and
        /// returns "4.77MB". Exactly 1,048,576 bytes is not over 1024 KB, so it returns "1024KB".
        /// </summary>
        public static string GetFileSizeString(long fileSizeBytes, int decimalPoints)
        {
            Double kb = (Double)fileSizeBytes / 1024;
            // The int product 1048576 is formed before the cast and fits easily, as does the
            // 1073741824 used for GB below.
            Double mb = (Double)fileSizeBytes / (1024 * 1024);
            // Negative counts also land here, so -5 returns "-5B".
            if (fileSizeBytes < 1024)
            {
                return String.Format("{0}B", fileSizeBytes);
            }
            else if (mb > 1024)
            {
                Double gb = (Double)fileSizeBytes / (1024 * 1024 * 1024);
                // GB ignores decimalPoints and always rounds to one place with banker's rounding.
                // For example, exactly 2.25 GB becomes 2.2, and 3,221,225,472 bytes becomes "3GB".
                Double gbData = Math.Round(gb, 1, MidpointRounding.ToEven);
                // ToString uses the current culture, so the decimal separator in every unit
                // follows the user's locale.
                return gbData.ToString() + "GB";
            }
            else if (kb > 1024)
            {
                Double mbData = Math.Round(mb, decimalPoints, MidpointRounding.AwayFromZero);
                return mbData.ToString() + "MB";
            }
            else
            {
                Double kbData = Math.Round(kb, decimalPoints, MidpointRounding.AwayFromZero);
                return kbData.ToString() + "KB";
            }
        }

        /// <summary>
        /// 根据枚举的子项比对
        /// </summary>
        /// <param name="EnumName"></param>
        /// <returns></returns>
        public static CalrivioPodLib.CommonEnum.Nodes ConvertNodesEnumByName(string EnumName)
        {
            // Callers pass LeftTreeNodesEnum names (Category_…), which the library enum holds too;
            // only the books node has another name there.
            if (LeftTreeNodesEnum.Category_iBooks.ToString() == EnumName)
            {
                // For example, "Category_iBooks" returns Category_BooksMedia here and never
                // reaches the parse below.
                return CalrivioPodLib.CommonEnum.Nodes.Category_BooksMedia;
            }
            CalrivioPodLib.CommonEnum.Nodes categoryNode;
            // The null check keeps StartsWith from throwing, and the Category_ prefix keeps
            // numeric strings away from TryParse, which would otherwise accept them. TryParse is
            // case-sensitive here. A Category_ name the library enum lacks falls through to the
            // exact comparisons and ends as Unkown.
            if (EnumName != null && EnumName.StartsWith("Category_") && Enum.TryParse(EnumName, out categoryNode))
            {
                return categoryNode;
            }
            // The remaining names are compared exactly against each library member's own name, so
            // "Movies" returns Nodes.Movies, while null or any unmatched string reaches the Unkown
            // return.
            if (CalrivioPodLib.CommonEnum.Nodes.Music.ToString() == EnumName)
            {
                return CalrivioPodLib.CommonEnum.Nodes.Music;
            }
            else if (CalrivioPodLib.CommonEnum.Nodes.Movies.ToString() == EnumName)
            {
                return CalrivioPodLib.CommonEnum.Nodes.Movies;
            }
            else if (CalrivioPodLib.CommonEnum.Nodes.MusicVideo.ToString() == EnumName)
            {
                return CalrivioPodLib.CommonEnum.Nodes.MusicVideo;
            }
            else if (CalrivioPodLib.CommonEnum.Nodes.TVShows.ToString() == EnumName)
            {
                return CalrivioPodLib.CommonEnum.Nodes.TVShows;
            }
            else if (CalrivioPodLib.CommonEnum.Nodes.Podcasts.ToString() == EnumName)
            {
                return CalrivioPodLib.CommonEnum.Nodes.Podcasts;
            }
            else if (CalrivioPodLib.CommonEnum.Nodes.Audiobooks.ToString() == EnumName)
            {
                return CalrivioPodLib.CommonEnum.Nodes.Audiobooks;
            }
            else if (CalrivioPodLib.CommonEnum.Nodes.Books.ToString() == EnumName)
            {
                return CalrivioPodLib.CommonEnum.Nodes.Books;
            }
            else if (CalrivioPodLib.CommonEnum.Nodes.Photos.ToString() == EnumName)
            {
                return CalrivioPodLib.CommonEnum.Nodes.Photos;
            }
            else if (CalrivioPodLib.CommonEnum.Nodes.Camerarolls.ToString() == EnumName)
            {
                return CalrivioPodLib.CommonEnum.Nodes.Camerarolls;
            }
            else if (CalrivioPodLib.CommonEnum.Nodes.Iphotolibrary.ToString() == EnumName)
            {
                return CalrivioPodLib.CommonEnum.Nodes.Iphotolibrary;
            }
            else if (CalrivioPodLib.CommonEnum.Nodes.Appphotos.ToString() == EnumName)
            {
                return CalrivioPodLib.CommonEnum.Nodes.Appphotos;
            }
            else if (CalrivioPodLib.CommonEnum.Nodes.LastImport.ToString() == EnumName)
            {
                return CalrivioPodLib.CommonEnum.Nodes.LastImport;
            }
            else if (CalrivioPodLib.CommonEnum.Nodes.Phototrash.ToString() == EnumName)
            {
                return CalrivioPodLib.CommonEnum.Nodes.Phototrash;
            }
            return CalrivioPodLib.CommonEnum.Nodes.Unkown;
        }

        /// <summary>
        /// 打开反馈邮件
        /// </summary>
        public static void OpenEmailBox()
        {
            UrlEntity urlEntity = new UrlEntity();
            // The subject is the product name followed by the app version in square brackets, and
            // it fills {0} of the localized Email_Url text.
            string subject = SoftwareInfo.getInstence().ProductName + "[" + SoftwareInfo.getInstence().ProgramBaseInfo.AppVersion + "]";
            string url = string.Format(LanguageResManager.GetResourceValue("Email_Url"), subject);
            // Only an empty formatted result skips the attempt.
            if (!string.IsNullOrEmpty(url))
            {
                try
                {
                    // Process.Start hands the string to the shell, which opens it with whatever
                    // handler is registered. When none exists it throws, and the localized
                    // no-email message is shown instead.
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception)
                {
                    string mssage = LanguageResManager.GetResourceValue("Message_About_NoEmail");
                    MessageViewModel vm = new MessageViewModel(mssage, ButtonType.Ok);
                    vm.MinBtnVisibility = Visibility.Hidden;
                    MessageView msgView = new MessageView(false);
                    // The box is owned by the first window the main window owns that is a
                    // SupportWindow, AboutWindow or RegisterWindow, so it opens over that window.
                    // If none of those is open, the box has no owner.
                    WindowCollection Owners = MainViewManager.getInstence().MainWindowObject.OwnedWindows;
                    if (Owners != null && Owners.Count > 0)
                    {
                        foreach (Window o in Owners)
                        {
                            if (o is SupportWindow)
                            {
                                msgView.Owner = o;
                                break;
                            }
                            else if (o is AboutWindow)
                            {
                                msgView.Owner = o;
                                break;
                            }
                            else if (o is RegisterWindow)
                            {
                                msgView.Owner = o;
                                break;
                            }
                        }
                    }

                    msgView.DataContext = vm;
                    msgView.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Opens the address through the shell. Any exception, including one for null input or for
        /// an address with no handler, is swallowed, so callers get no feedback.
        /// </summary>
        public static void OpenWebPage(string WebUrl)
        {
            try
            {
                System.Diagnostics.Process.Start(WebUrl);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 设置window titile
        /// </summary>
        /// <returns></returns>
        public static string SetWindowTitle()
        {
            SoftwareInfo softInfo = SoftwareInfo.getInstence();
            // Trial builds and registered builds both show only the product name. Only a non-trial
            // build that is not registered gets the localized unregistered suffix after " - ".
            if (softInfo.ProgramBaseInfo.AppType == ProgramType.Trial)
            {
                return softInfo.ProductName;
            }
            else
            {
                if (softInfo.IsRegister)
                {
                    return softInfo.ProductName;
                }
                else
                {
                    return softInfo.ProductName + " - " + LanguageResManager.GetResourceValue("windowTitle_unregister");
                }
            }
        }

        /// <summary>
        /// 弹出未选择消息框
        /// </summary>
        /// <returns></returns>
        public static bool NoSelectMessage()
        {
            string message = LanguageResManager.GetResourceValue("MSG_COM_No_Item_Selected");
            MessageViewModel msgVm = new MessageViewModel(message, ButtonType.Ok);
            msgVm.MinBtnVisibility = Visibility.Hidden;
            MessageView msgView = new MessageView(true);
            msgView.DataContext = msgVm;
            // Owning the box to the main window keeps it above that window while it is open, and
            // MainWindowObject must already exist because it is not null-checked.
            msgView.Owner = MainViewManager.getInstence().MainWindowObject;
            msgView.ShowDialog();
            // DiaResult is nullable, and .Value throws InvalidOperationException if the dialog
            // closed without setting it, whereas ConfirmDelete reads it with ?? false.
            return msgVm.DiaResult.Value;
        }

        /// <summary>
        /// 弹出未选择消息框
        /// </summary>
        /// <returns></returns>
        public static bool NoSelectMessage(string TipsMessage)
        {
            string message = "";
            // A null or empty TipsMessage falls back to the same default no-selection text as the
            // overload above; anything else is shown as given.
            if (string.IsNullOrEmpty(TipsMessage))
            {
                message = LanguageResManager.GetResourceValue("MSG_COM_No_Item_Selected");
            }
            else
            {
                message = TipsMessage;
            }
            MessageViewModel msgVm = new MessageViewModel(message, ButtonType.Ok);
            msgVm.MinBtnVisibility = Visibility.Hidden;
            MessageView msgView = new MessageView(true);
            msgView.DataContext = msgVm;
            msgView.Owner = MainViewManager.getInstence().MainWindowObject;
            msgView.ShowDialog();
            return msgVm.DiaResult.Value;
        }

        /// <summary>
        /// Shows TipsMessage as literal text, not as a resource key, in an OK-only box owned by the
        /// main window, and returns the dialog result. It opens no other window.
        /// </summary>
        public static bool RegisterWindow(string TipsMessage)
        {
            MessageViewModel msgVm = new MessageViewModel(TipsMessage, ButtonType.Ok);
            msgVm.MinBtnVisibility = Visibility.Hidden;
            MessageView msgView = new MessageView(false);
            msgView.DataContext = msgVm;
            msgView.Owner = MainViewManager.getInstence().MainWindowObject;
            msgView.ShowDialog();
            return msgVm.DiaResult.Value;
        }

        /// <summary>
        /// 弹出确定删除提示框
        /// </summary>
        /// <param name="DeleteCount">已选择的数量</param>
        /// <returns></returns>
        public static bool ConfirmDelete(int DeleteCount)
        {
            string deleteConfirm = LanguageResManager.GetResourceValue("MSG_Confirm_Remove_Item");
            // The confirmation text takes an item word at {0}. Counts above 1 use the plural
            // resource, while 0, 1 or negative counts use the singular, so 3 selected items gives
            // the plural word.
            if (DeleteCount > 1)
            {
                deleteConfirm = string.Format(deleteConfirm, LanguageResManager.GetResourceValue("Messsage_items"));
            }
            else
            {
                deleteConfirm = string.Format(deleteConfirm, LanguageResManager.GetResourceValue("Messsage_item"));
            }
            MessageViewModel msgVm = new MessageViewModel(deleteConfirm, ButtonType.OkCancel);
            msgVm.MinBtnVisibility = Visibility.Hidden;
            msgVm.LoadImgVisibility = 0;
            MessageView msgView = new MessageView(true);
            msgView.DataContext = msgVm;
            msgView.Owner = MainViewManager.getInstence().MainWindowObject;
            msgView.ShowDialog();
            // A null DiaResult is read as false, so only a result of true confirms the delete.
            return msgVm.DiaResult ?? false;
        }

        /// <summary>
        /// 弹出确定删除提示框
        /// </summary>
        /// <param name="DeleteCount">已选择的数量</param>
        /// <returns></returns>
        public static bool ConfirmDelete(int DeleteCount, string ResourceName)
        {
            string deleteConfirm = "";
            // ResourceName chooses another confirmation text key, with null or empty falling back
            // to the default key. That text should hold a {0} slot, because string.Format silently
            // drops the item word when there is none and throws if the text uses {1} or higher.
            if (string.IsNullOrEmpty(ResourceName))
            {
                deleteConfirm = LanguageResManager.GetResourceValue("MSG_Confirm_Remove_Item");
            }
            else
            {
                deleteConfirm = LanguageResManager.GetResourceValue(ResourceName);
            }

            if (DeleteCount > 1)
            {
                deleteConfirm = string.Format(deleteConfirm, LanguageResManager.GetResourceValue("Messsage_items"));
            }
            else
            {
                deleteConfirm = string.Format(deleteConfirm, LanguageResManager.GetResourceValue("Messsage_item"));
            }
            MessageViewModel msgVm = new MessageViewModel(deleteConfirm, ButtonType.OkCancel);
            msgVm.MinBtnVisibility = Visibility.Hidden;
            msgVm.LoadImgVisibility = 0;
            MessageView msgView = new MessageView(true);
            msgView.DataContext = msgVm;
            msgView.Owner = MainViewManager.getInstence().MainWindowObject;
            msgView.ShowDialog();
            return msgVm.DiaResult ?? false;
        }

        /// <summary>
        /// Returns the localized icon path for the PodTrans and PhoneTrans app names; IpcTrans and
        /// any other name get an empty string.
        /// </summary>
        public static string LoadWindowIcon()
        {
            SoftwareInfo softInfo = SoftwareInfo.getInstence();
            if (softInfo.ProgramBaseInfo.AppName == AppNameEnum.PodTrans)
            {
                return LanguageResManager.GetResourceValue("window_icon_podTrans");
            }
            else if (softInfo.ProgramBaseInfo.AppName == AppNameEnum.PhoneTrans)
            {
                return LanguageResManager.GetResourceValue("window_icon_phoneTrans");
            }
            else if (softInfo.ProgramBaseInfo.AppName == AppNameEnum.IpcTrans)
            {
                return "";
            }
            return "";
        }

        /// <summary>
        /// 检查同步软件是否进程占用（当前仅判断ath.exe）
        /// </summary>
        /// <returns></returns>
        public static bool CheckAirSyncProcess()
        {
            // Returns true when work may go on. That is the case when the helper lists no process,
            // when every listed name is ath.exe (compared case-insensitively), or when the user
            // accepts and the other processes are killed. It returns false only when the user does
            // not accept.
            List<ProcessEntry> listProcessEntry = WinProcessHelper.GetUsedProcess();
            if (listProcessEntry != null && listProcessEntry.Count > 0)
            {
                // The text starts with a newline and each name ends with " \n", so the names
                // appear one per line under the message.
                StringBuilder sbProcess = new StringBuilder("\n");
                int i = 0;
                foreach (ProcessEntry entry in listProcessEntry)
                {
                    if (entry.Processname.ToLower() != "ath.exe")
                    {
                        i++;
                        sbProcess.Append(entry.Processname + " \n");
                    }
                }
                if (i == 0)
                {
                    return true;
                }
                else
                {
                    View.Dialog.MessageView msgView = new View.Dialog.MessageView();
                    // TrimEnd with an empty array trims trailing white space, which removes the
                    // final " \n" before the list fills {0} of the localized text.
                    ViewModel.MessageViewModel msgVm = new ViewModel.MessageViewModel(string.Format(LanguageResManager.GetResourceValue("MSG_ATH_Already_Exists"), sbProcess.ToString().TrimEnd(new char[] { })), ButtonType.OkCancel);
                    msgView.DataContext = msgVm;
                    // Any failure while choosing an owner is ignored so the box is still shown.
                    try
                    {
                        if (MainViewManager.getInstence().MainWindowObject != null)
                        {
                            WindowCollection Owners = MainViewManager.getInstence().MainWindowObject.OwnedWindows;
                            // The first owned wizard, progress, procedure or app progress window
                            // becomes the owner. The main window becomes the owner only when it
                            // owns no windows at all, so if it owns windows of other types the box
                            // has no owner.
                            if (Owners != null && Owners.Count > 0)
                            {
                                foreach (Window o in Owners)
                                {
                                    if (o is View.Windows.WizardWindow)
                                    {
                                        msgView.Owner = o;
                                        break;
                                    }
                                    else if (o is View.Dialog.ProgressView)
                                    {
                                        msgView.Owner = o;
                                        break;
                                    }
                                    else if (o is View.Dialog.ProcedureView)
                                    {
                                        msgView.Owner = o;
                                        break;
                                    }
                                    else if (o is View.Dialog.AppProgressView)
                                    {
                                        msgView.Owner = o;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                msgView.Owner = MainViewManager.getInstence().MainWindowObject;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    msgView.ShowDialog();
                    if (msgVm.DiaResult == true)
                    {
                        // Kills by Pid the same non-ath.exe entries that were listed. The kill
                        // results are not read, and true is returned after the loop.
                        foreach (ProcessEntry entry in listProcessEntry)
                        {
                            if (entry.Processname.ToLower() != "ath.exe")
                            {
                                WinProcessHelper.KillProc(entry.Pid);
                            }
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 检查同步软件是否进程占用（当前仅判断ath.exe）
        /// </summary>
        /// <returns></returns>
        public static string ChlidCheckAirSyncProcess()
        {
            // Uses the same filter as CheckAirSyncProcess but shows no dialog and kills nothing.
            // It returns the matching names, each followed by one space so the string ends in a
            // space, or an empty string when none match.
            List<ProcessEntry> listProcessEntry = WinProcessHelper.GetUsedProcess();//获取进程
            if (listProcessEntry != null && listProcessEntry.Count > 0)
            {
                StringBuilder sbProcess = new StringBuilder();
                int i = 0;
                foreach (ProcessEntry entry in listProcessEntry)
                {
                    if (entry.Processname.ToLower() != "ath.exe")
                    {
                        i++;
                        sbProcess.Append(entry.Processname + " ");
                    }
                }
                if (i == 0)
                {
                    return "";
                }
                else
                {
                    return sbProcess.ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Finds the menu list stored under identifyKey in DeviceViewModel.DictionaryLeftMenu and
        /// returns the entry whose MenuResKey equals nodesEnum. The loop does not break, so the
        /// last match wins if keys repeat. It returns null for an empty or unknown key, an empty
        /// list, or no match.
        /// </summary>
        public static LeftMenuDetailViewModel GetLeftMenuDetail(string identifyKey, LeftTreeNodesEnum nodesEnum)
        {
            DeviceViewModel devVm = DeviceViewModel.getInstence();
            LeftMenuDetailViewModel leftMenuVm = null;
            if (!string.IsNullOrEmpty(identifyKey) && devVm.DictionaryLeftMenu.ContainsKey(identifyKey))
            {
                var tempMenulist = devVm.DictionaryLeftMenu[identifyKey];
                if (tempMenulist != null && tempMenulist.Count > 0)
                {
                    foreach (LeftMenuDetailViewModel tempmenu in tempMenulist)
                    {
                        if (tempmenu.MenuResKey == nodesEnum)
                        {
                            leftMenuVm = tempmenu;
                        }
                    }

                }
            }
            return leftMenuVm;
        }

        /// <summary>
        /// Returns true if the string contains any listed character, which includes the dot as well
        /// as the characters Windows forbids in file names. For example, "a.b" returns true and
        /// "ab" returns false. A null string throws NullReferenceException at Contains.
        /// </summary>
        public static bool CheckSpecialChar(string ValidateString)
        {
            string[] SpecialCharArry ={ "\\", ".", "/", ":", "*", "?", "\"", "<", ">", "|"};
            bool ResultValue = false;
            foreach (string specialStr in SpecialCharArry)
            {
                if (ValidateString.Contains(specialStr))
                {
                    ResultValue = true;
                    break;
                }
            }
            return ResultValue;
        }

        /// <summary>
        /// Shows the WinForms folder picker and returns its SelectedPath, or an empty string. The
        /// dialog result is not checked, so a cancel returns the unchanged path, which is empty for
        /// a new dialog.
        /// </summary>
        public static string folderDialog()
        {
            string foldpath = "";
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.ShowDialog();

            if (!string.IsNullOrEmpty(dialog.SelectedPath))
            {
                foldpath = dialog.SelectedPath;
            }
            return foldpath;
        }

        public static string folderDialog(string description)
        {
            string foldpath = "";
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            // Description is the instruction text the picker shows above its folder tree;
            // otherwise this matches the overload above.
            dialog.Description = description;
            dialog.ShowDialog();

            if (!string.IsNullOrEmpty(dialog.SelectedPath))
            {
                foldpath = dialog.SelectedPath;
            }
            return foldpath;
        }
        /// <summary>
        /// 默认平电脑里Itunes电路径
        /// </summary>
        /// <returns></returns>
        public static string ExportDefaultiTunesPath()
        {
            // Returns the saved wizard export path. When that setting is empty, it builds a
            // default by appending a fixed media subfolder to the folder from
            // UtilTool.ReadiTunesMuiscFolder and saves it, so later calls return the stored value.
            string TransferDefaultExportPath = "";
            try
            {
                TransferDefaultExportPath = Settings.Default.WinzardToiTunesPath;
                if (string.IsNullOrEmpty(TransferDefaultExportPath))
                {
                    TransferDefaultExportPath = iTunesAnalyze.Util.UtilTool.ReadiTunesMuiscFolder() + "\\iTunes\\iTunes Media";
                    Properties.Settings.Default.WinzardToiTunesPath = TransferDefaultExportPath;
                    Properties.Settings.Default.Save();
                }
            }
            catch (Exception ex)
            {
                // On any error the same default is built but not saved, and if this read throws as
                // well, the exception leaves the method.
                TransferDefaultExportPath = iTunesAnalyze.Util.UtilTool.ReadiTunesMuiscFolder() + "\\iTunes\\iTunes Media";
            }
            return TransferDefaultExportPath;
        }

        /// <summary>
        /// 获取传入盘符可用空间
        /// </summary>
        /// <param name="Driveletter"></param>
        /// <returns></returns>
        public static string GetAvailableFreeSpace(string Driveletter)
        {
            // Matches only the first character of Driveletter against each drive's root name, so
            // "D:\data" matches "D:\", and formats that drive's free space with two decimals. No
            // match, empty input or any error returns an empty string.
            string availableFreeSpace = "";
            try
            {
                if (!string.IsNullOrEmpty(Driveletter))
                {
                    if (Driveletter.Length > 0)
                    {
                        DriveInfo[] driveInfos = DriveInfo.GetDrives();
                        if (driveInfos != null)
                        {
                            foreach (DriveInfo dInfo in driveInfos)
                            {
                                // The comparison is ordinal and case-sensitive, so a lower-case
                                // "d" matches no drive.
                                if (dInfo.Name.Substring(0, 1) == Driveletter.Substring(0, 1))
                                {
                                    availableFreeSpace = GetFileSizeString(dInfo.AvailableFreeSpace, 2);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                availableFreeSpace = "";
            }
            return availableFreeSpace;
        }

        /// <summary>
        /// 导出数据默认路径
        /// </summary>
        /// <returns></returns>
        public static string GetExportDefaultPath()
        {
            string savepath = "";
            try
            {
                // Reads the Personal value from the registry key UtilTool returns and appends the
                // app name plus " Export\", creating the folder if it is missing. For example,
                // C:\Docs with PodTrans gives "C:\Docs\PodTrans Export\". A missing key or value
                // throws inside the try and yields an empty string.
                RegistryKey key = iTunesAnalyze.Util.UtilTool.ReadExplorerRegistryKey();
                string personalPath = key.GetValue("Personal").ToString();
                if (!string.IsNullOrEmpty(personalPath))
                {
                    SoftwareInfo softInfo = SoftwareInfo.getInstence();
                    StringBuilder sb = new StringBuilder();
                    sb.Append(personalPath + "\\");
                    sb.Append(softInfo.ProgramBaseInfo.AppName.ToString() + " Export\\");
                    savepath = sb.ToString();
                    if (!Directory.Exists(savepath))
                    {
                        Directory.CreateDirectory(savepath);
                    }
                }
            }
            catch (Exception ex)
            {
                savepath = "";
            }
            return savepath;
        }

        public static void OpenURL_shellMethod(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                try
                {
                    // Uses the shell's open verb with a shown window. Process.Start below runs
                    // only if this interop call itself throws.
                    ShellExecute(System.IntPtr.Zero, "open", url, null, null, (int)ShowWindowCommands.SW_SHOW);
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Process.Start(url);
                }
            }
        }
    }
}
