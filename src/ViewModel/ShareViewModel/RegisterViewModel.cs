/*
 * Supplies the data and commands for a registration window: a localized title naming the product,
 * a one-entry tips list carrying the product's import allowance, a licence-code field, and actions
 * to buy, contact support or register. RegisterSoftWareCommand passes the trimmed code to
 * RegisterClass. On success it refreshes the registration state, updates the main window's title
 * and register button, and closes the registration window; on rejection or a known exception code
 * it shows a localized message instead. RegisterTipsViewModel is the item type of the tips list
 * and carries its own buy-page command.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ToolsHelper.RegisterInfo;
using ToolsHelper.SysLog;
using TransferUI.Utilities;
using TransferUI.View.Windows;

namespace TransferUI.ViewModel.ShareViewModel
{
    /// <summary>
    /// 注册提示列表ViewModel
    /// </summary>
    public class RegisterTipsViewModel : ViewModelBase
    {
        /// <summary>
        /// 导入数量
        /// </summary>
        private int _importNumber = 0;
        /// <summary>
        /// 导入数量
        /// </summary>
        public int ImportNumber
        {
            // Filled by RegisterViewModel from the product's import allowance.
            get
            {
                return _importNumber;
            }
            set
            {
                _importNumber = value;
                this.OnPropertyChanged("ImportNumber");
            }
        }

        /// <summary>
        /// 产品名字
        /// </summary>
        private string _productName = "";
        /// <summary>
        /// 产品名字
        /// </summary>
        public string ProductName
        {
            // Holds the product name with underscores already replaced by spaces.
            get
            {
                return _productName;
            }
            set
            {
                _productName = value;
                this.OnPropertyChanged("ProductName");
            }
        }


        /// <summary>
        /// Via PC Licence code命令
        /// </summary>
        private ICommand _licenseCodeCommand;

        /// <summary>
        /// Via PC Licence code命令
        /// </summary>
        public ICommand LicenseCodeCommand
        {
            get
            {
                // Each read builds a new RelayCommand that opens the purchase page.
                return new RelayCommand(param =>
                {
                    GetLicenseCodeCommand();
                });
            }
            set
            {
                _licenseCodeCommand = value;
                this.OnPropertyChanged("LicenseCodeCommand");
            }
        }

        #region Command

        /// <summary>
        /// 打开获取注册码网址
        /// </summary>
        private void GetLicenseCodeCommand()
        {
            SoftwareInfo software = SoftwareInfo.getInstence();
            // Uses the same Buy_Url format string as the information window, with the app version
            // as {0}; an empty value opens nothing.
            string url = LanguageResManager.GetResourceValue("Buy_Url");
            if (!string.IsNullOrEmpty(url))
            {
                url = string.Format(url, software.ProgramBaseInfo.AppVersion);
                CommonTool.OpenURL_shellMethod(url);
            }
        }

        #endregion
    }

    /// <summary>
    /// 注册视图模型
    /// </summary>
    public class RegisterViewModel : ViewModelBase
    {
        /// <summary>
        /// 注册窗体
        /// </summary>
        private RegisterWindow _registerWindow;

        /// <summary>
        /// 主标题
        /// </summary>
        private string _mainTitle = "";

        /// <summary>
        ///  主标题
        /// </summary>
        public string MainTitle
        {
            // Set once in the constructor from Register_Title and the product name.
            get
            {
                return _mainTitle;
            }
            set
            {
                _mainTitle = value;
                this.OnPropertyChanged("MainTitle");
            }
        }

        /// <summary>
        /// 注册备注
        /// </summary>
        private string _registerRemark = "";

        /// <summary>
        /// 注册备注
        /// </summary>
        public string RegisterRemark
        {
            get
            {
                return _registerRemark;
            }
            set
            {
                _registerRemark = value;
                this.OnPropertyChanged("RegisterRemark");
            }
        }

        /// <summary>
        /// 注册码
        /// </summary>
        private string _registerCode = "";

        /// <summary>
        /// 注册码
        /// </summary>
        public string RegisterCode
        {
            // Read and trimmed by RegisterSoftWareCommand; an empty value gets the enter-a-code
            // message instead of a registration attempt.
            get
            {
                return _registerCode;
            }
            set
            {
                _registerCode = value;
                this.OnPropertyChanged("RegisterCode");
            }
        }

        /// <summary>
        /// 注册提示
        /// </summary>
        private List<RegisterTipsViewModel> _registerTipsList;

        /// <summary>
        /// 注册提示
        /// </summary>
        public List<RegisterTipsViewModel> RegisterTipsList
        {
            // Holds one RegisterTipsViewModel, added in the constructor.
            get
            {
                return _registerTipsList;
            }
            set
            {
                _registerTipsList = value;
                this.OnPropertyChanged("RegisterTipsList");
            }
        }

        /// <summary>
        /// 联系我们命令
        /// </summary>
        private ICommand _contactUsCommand;

        /// <summary>
        /// 联系我们命令
        /// </summary>
        public ICommand ContactUsCommand
        {
            get
            {
                // Opens a support page or the mail client, depending on the app name and the
                // culture.
                return new RelayCommand(param =>
                {
                    OpenContactUsCommand();
                });
            }
            set
            {
                _contactUsCommand = value;
                this.OnPropertyChanged("ContactUsCommand");
            }
        }

        /// <summary>
        /// 注册命令
        /// </summary>
        private ICommand _registerCommand;

        /// <summary>
        /// 注册命令
        /// </summary>
        public ICommand RegisterCommand
        {
            get
            {
                // Runs the registration attempt with the current RegisterCode.
                return new RelayCommand(param =>
                {
                    RegisterSoftWareCommand();
                });
            }
            set
            {
                _registerCommand = value;
                this.OnPropertyChanged("RegisterCommand");
            }
        }

        /// <summary>
        /// 构造构数
        /// </summary>
        /// <param name="registerWindow"></param>
        public RegisterViewModel(RegisterWindow registerWindow)
        {
            this._registerWindow = registerWindow;
            // The field is null in a new instance, so this always creates the list before the tips
            // entry is added.
            if (RegisterTipsList == null)
            {
                RegisterTipsList = new List<RegisterTipsViewModel>();
            }

            //注册标题
            string title = LanguageResManager.GetResourceValue("Register_Title");

            //产品名字
            SoftwareInfo software = SoftwareInfo.getInstence();
            string productName = software.ProgramBaseInfo.AppName.ToString();
            // Underscores in the app name become spaces, so an app name A_B displays as "A B".
            productName = productName.Replace("_", " ");

            // Register_Title is a format string whose {0} receives the display name.
            MainTitle = string.Format(title, productName);

            //注册提示
            RegisterTipsViewModel registerTipsViewModel = new RegisterTipsViewModel();
            // The tip shares the display name and shows the product's import allowance.
            registerTipsViewModel.ImportNumber = software.ImportNum;
            registerTipsViewModel.ProductName = productName;

            RegisterTipsList.Add(registerTipsViewModel);
        }

        #region Command
        /// <summary>
        /// 打开邮箱
        /// </summary>
        private void OpenContactUsCommand()
        {
            // Only one app name combined with the ja-JP UI culture opens a support web page; every
            // other case opens the mail client.
            if (SoftwareInfo.getInstence().ProgramBaseInfo.AppName.ToString() == "AnyTrans" && LanguageResManager.Culture == "ja-JP")
            {
                //打开日服反馈的地址
                try
                {
                    string url = LanguageResManager.GetResourceValue("Support_WebPage_Url");
                    if (!string.IsNullOrEmpty(url))
                    {
                        // Process.Start hands the URL to the shell's default handler; any
                        // exception is swallowed, so the command then simply does nothing.
                        System.Diagnostics.Process.Start(url);
                    }
                }
                catch (System.Exception)
                {
                }
            }
            else
            {
                CommonTool.OpenEmailBox();
            }
        }

        /// <summary>
        /// 注册软件服务命令
        /// </summary>
        private void RegisterSoftWareCommand()
        {
            RegisterClass registerClass = RegisterClass.getInstence();
            try
            {
                // A null or empty code shows a prompt; whitespace is not empty here, so it reaches
                // the trim and the registration call.
                if (!string.IsNullOrEmpty(this.RegisterCode))
                {
                    // WriteRegIniLicence takes the trimmed code and reports success as true; it
                    // may also throw, which the catch below handles.
                    if (registerClass.WriteRegIniLicence(this.RegisterCode.Trim()))
                    {
                        //注册成功
                        CommonTool.RegisterWindow(LanguageResManager.GetResourceValue("MSG_Register_Successful"));
                        //更新注册状态
                        SoftwareInfo.getInstence().GetRegisterInfo();
                        // Registration info is refreshed before the main window title is rebuilt.
                        MainWindowViewModel mainWindowViewModel = MainViewManager.getInstence().MainWindowVm;
                        //重新加载主窗体标题
                        if (mainWindowViewModel != null)
                        {
                            mainWindowViewModel.WindowTitle = CommonTool.SetWindowTitle();
                        }
                        mainWindowViewModel.RegisterVisibility = Visibility.Collapsed;
                        //是否关闭注册窗体
                        if (this._registerWindow != null)
                        {
                            // Closing happens last, after the success message and the main window
                            // updates.
                            this._registerWindow.Close();
                        }
                    }
                    else
                    {
                        //注册失败，请输入有效的注册码或通过邮箱联系我公司获取有效注册码
                        CommonTool.RegisterWindow(LanguageResManager.GetResourceValue("MSG_Register_Failed"));
                    }
                }
                else
                {
                    //请您输入有效的注册码
                    CommonTool.RegisterWindow(LanguageResManager.GetResourceValue("MSG_Register_registerCode"));
                }
            }
            catch (Exception error)
            {
                //注册码已失效
                if (error.Message.Trim() == "ITIP022")
                {
                    // An exception whose trimmed message equals this code shows the
                    // invalid-licence message instead of being logged.
                    CommonTool.RegisterWindow(LanguageResManager.GetResourceValue("MSG_Register_License_Invalid"));
                }
                else
                {
                    // Any other exception is logged with its stack trace and message, and the user
                    // sees no message.
                    LogMessager.Write(string.Format("RegisterViewModel:{0}---Message:{1}", error.StackTrace, error.Message), LogMessager.LogMessageType.Error);
                }
            }
        }

        #endregion
    }
}
