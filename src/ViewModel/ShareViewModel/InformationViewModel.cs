/*
 * Builds the data behind an information window that either promotes an upgrade or reports how many
 * free transfers are left, and controls when that window may close. A constructor records the
 * transfer type, the device identities and the about-to-be-limited flag, then Init chooses the
 * promotion path or the limit path. The limit path has GetInformationTipsMessage read each
 * device's used count through GetTransCount, work out the remaining number and pick a message
 * template name, storing the result in one InformationDescribe entry. Init then starts a
 * one-second countdown, except in Business builds, and after five ticks the close button is
 * enabled and CloseWindow may close the window. The link and button commands open upgrade or
 * purchase pages built from localized URL templates filled with the app version.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using CalrivioPodLib;
using CalrivioPodLib.CPod;
using ToolsHelper.RegisterInfo;
using TransferUI.Utilities;
using TransferUI.View.Windows;

namespace TransferUI.ViewModel.ShareViewModel
{
    /// <summary>
    /// 免费提示阐述描述
    /// </summary>
    public class InformationDescribe
    {
        /// <summary>
        /// 产品名
        /// </summary>
        private string _productName;
        /// <summary>
        /// 产品名
        /// </summary>
        public string ProductName
        {
            get
            {
                return _productName;
            }
            set
            {
                _productName = value;
            }
        }

        /// <summary>
        /// 剩余的次数
        /// </summary>
        private int _remainNum;
        /// <summary>
        /// 剩余的次数
        /// </summary>
        public int RemainNum
        {
            // Stays 0 unless GetInformationTipsMessage finds a positive remaining count.
            get
            {
                return _remainNum;
            }
            set
            {
                _remainNum = value;
            }
        }

        /// <summary>
        /// 源设备
        /// </summary>
        private string _srcDeviceName;
        /// <summary>
        /// 源设备
        /// </summary>
        public string SrcDeviceName
        {
            // Left null when no connected device matches the source identity.
            get
            {
                return _srcDeviceName;
            }
            set
            {
                _srcDeviceName = value;
            }
        }

        /// <summary>
        /// 目标设备
        /// </summary>
        private string _desDeviceName;
        /// <summary>
        /// 目标设备
        /// </summary>
        public string DesDeviceName
        {
            // Left null when the destination lookup returns null.
            get
            {
                return _desDeviceName;
            }
            set
            {
                _desDeviceName = value;
            }
        }


        /// <summary>
        /// 限制的数
        /// </summary>
        private int _limitNum = 0;
        /// <summary>
        /// 限制的数
        /// </summary>
        public int LimitNum
        {

            // Filled from the product's import allowance, whatever the transfer type.
            get
            {
                return _limitNum;

            }
            set
            {
                _limitNum = value;
            }
        }

    }


    /// <summary>
    /// 信息提示视图模型
    /// </summary>
    public class InformationViewModel : ViewModelBase
    {
        /// <summary>
        /// 计时器
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// 计时
        /// </summary>
        private double _timeCount = 5;




        /// <summary>
        /// 窗体
        /// </summary>
        private InformationWindow _informationWindow;
        /// <summary>
        /// 信息类型
        /// </summary>
        private InformationType _informationType;

        /// <summary>
        /// 标题提示
        /// </summary>
        public string TitleTips
        {
            // Set in Init for promotions, or in GetInformationTipsMessage for limit notices.
            get
            {
                return _titleTips;
            }
            set
            {
                _titleTips = value;
                this.OnPropertyChanged("TitleTips");
            }
        }

        /// <summary>
        /// 按钮文本
        /// </summary>
        private string _buttonText = "";

        /// <summary>
        /// 标题提示
        /// </summary>
        private string _titleTips = "";

        /// <summary>
        /// 是否关闭窗体
        /// </summary>
        private bool isCloseWindow = false;


        /// <summary>
        /// 是否快到限制
        /// </summary>
        private bool _IsWillLimit = false;

        /// <summary>
        /// 原设备识别号
        /// </summary>
        private string _srcIdentity;

        /// <summary>
        /// 目标设备识别号
        /// </summary>
        private string _desIdentity;

        /// <summary>
        /// 传输类别
        /// </summary>
        private TransferType _transType;

        /// <summary>
        /// 描述列表
        /// </summary>
        private List<InformationDescribe> _describeList;
        /// <summary>
        /// 描述列表
        /// </summary>
        public List<InformationDescribe> DescribeList
        {
            // Holds the single InformationDescribe built by each GetInformationTipsMessage call;
            // promotion windows never call it, so for them the list stays null.
            get
            {
                return _describeList;
            }
            set
            {
                _describeList = value;
                this.OnPropertyChanged("DescribeList");
            }
        }

        /// <summary>
        /// 信息显示模板名称
        /// </summary>
        private string _msgTempleateName = "";
        /// <summary>
        /// 信息显示模板名称
        /// </summary>
        public string MsgTempleateName
        {
            get
            {
                // Unlike the other bound properties, this setter raises no change notification;
                // its value is chosen during construction.
                return _msgTempleateName;
            }
            set
            {
                _msgTempleateName = value;
            }
        }

        /// <summary>
        /// 是否启用关闭按钮
        /// </summary>
        private bool _isEnableCloseBtn;
        /// <summary>
        /// 是否启用关闭按钮
        /// </summary>
        public bool IsEnableCloseBtn
        {
            get
            {
                // False during construction except for promotions; the countdown sets it to true
                // on its last tick.
                return _isEnableCloseBtn;
            }
            set
            {
                _isEnableCloseBtn = value;
                this.OnPropertyChanged("IsEnableCloseBtn");
            }
        }

        /// <summary>
        /// 按钮提示文本
        /// </summary>
        private string _btnTextTips = "";


        /// <summary>
        /// 按钮提示文本
        /// </summary>
        public string BtnTextTips
        {
            get
            {
                // Shows the countdown text first, then the register prompt once the countdown
                // ends.
                return _btnTextTips;
            }
            set
            {
                _btnTextTips = value;
                this.OnPropertyChanged("BtnTextTips");
            }
        }

        /// <summary>
        /// 链接提示文本
        /// </summary>
        private string _linkTipsText = "";
        /// <summary>
        /// 链接提示文本
        /// </summary>
        public string LinkTipsText
        {
            get
            {
                return _linkTipsText;
            }
            set
            {
                _linkTipsText = value;
                this.OnPropertyChanged("LinkTipsText");
            }
        }

        /// <summary>
        /// 购买现在可见性
        /// </summary>
        private Visibility _buyNowVisibility = Visibility.Collapsed;
        /// <summary>
        /// 购买现在可见性
        /// </summary>
        public Visibility BuyNowVisibility
        {
            get
            {
                // Visible on the limit path and collapsed for promotions, the opposite of
                // UpgradeNowVisibility in both branches of Init.
                return _buyNowVisibility;
            }
            set
            {
                _buyNowVisibility = value;
                this.OnPropertyChanged("BuyNowVisibility");
            }
        }

        /// <summary>
        /// 升级现在可见性
        /// </summary>
        private Visibility _upgradeNowVisibility = Visibility.Collapsed;
        /// <summary>
        /// 升级现在可见性
        /// </summary>
        public Visibility UpgradeNowVisibility
        {
            get
            {
                return _upgradeNowVisibility;
            }
            set
            {
                _upgradeNowVisibility = value;
                this.OnPropertyChanged("UpgradeNowVisibility");
            }
        }

        /// <summary>
        /// 链接描述文本
        /// </summary>
        private string _linkTips = "";
        /// <summary>
        /// 链接描述文本
        /// </summary>
        public string LinkTips
        {
            get
            {
                return _linkTips;
            }
            set
            {
                _linkTips = value;
                this.OnPropertyChanged("LinkTips");
            }
        }

        /// <summary>
        /// 关闭命令
        /// </summary>
        private ICommand _closeCommand;
        /// <summary>
        /// 关闭命令
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                // Each read builds a new RelayCommand that calls CloseWindow, which closes the
                // window only once closing is allowed.
                return new RelayCommand(param =>
                {
                    CloseWindow();
                });
            }
            set
            {
                _closeCommand = value;
            }
        }

        /// <summary>
        /// 马上升级命令
        /// </summary>
        private ICommand _upGradenowCommand;
        /// <summary>
        /// 马上升级命令
        /// </summary>
        public ICommand UpGradenowCommand
        {
            get
            {
                // Opens the upgrade page built from the Upgrade_Url resource.
                return new RelayCommand(param =>
                {
                    upgradenowCommand();
                });
            }
            set
            {
                _upGradenowCommand = value;
            }
        }

        /// <summary>
        /// 马上购买命令
        /// </summary>
        private ICommand _buyNowCommand;
        /// <summary>
        /// 马上购买命令
        /// </summary>
        public ICommand BuyNowCommand
        {
            get
            {
                // Opens the purchase page built from the Buy_Url resource.
                return new RelayCommand(param =>
                {
                    buyNowCommand();
                });
            }
            set
            {
                _buyNowCommand = value;
            }
        }

        /// <summary>
        /// 链接
        /// </summary>
        public ICommand _linkCommand;
        /// <summary>
        /// 链接
        /// </summary>
        public ICommand LinkCommand
        {
            get
            {
                // Delegates to the upgrade or the buy action according to the window's information
                // type.
                return new RelayCommand(param =>
                {
                    linkWebPageCommand();
                });
            }
            set
            {
                _linkCommand = value;
            }
        }




        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="informationWindow"></param>
        /// <param name="informationType"></param>
        /// <param name="transType"></param>
        /// <param name="srcIdentity"></param>
        public InformationViewModel(InformationWindow informationWindow, InformationType informationType, TransferType transType, string srcIdentity)
        {
            // The fields are stored before Init because Init reads them through
            // GetInformationTipsMessage; _desIdentity stays null in this overload.
            this._transType = transType;
            this._srcIdentity = srcIdentity;
            Init(informationWindow, informationType);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="informationWindow"></param>
        /// <param name="informationType"></param>
        /// <param name="transType"></param>
        /// <param name="srcIdentity"></param>
        /// <param name="isWillLimit"></param>
        public InformationViewModel(InformationWindow informationWindow, InformationType informationType, TransferType transType, string srcIdentity, bool isWillLimit)
        {
            // A true isWillLimit makes the limit path pick an about-to-be-limited template and
            // skip counting used transfers.
            this._IsWillLimit = isWillLimit;
            this._transType = transType;
            this._srcIdentity = srcIdentity;
            Init(informationWindow, informationType);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="informationWindow"></param>
        /// <param name="informationType"></param>
        /// <param name="srcIdentity"></param>
        /// <param name="desIdentity"></param>
        public InformationViewModel(InformationWindow informationWindow, InformationType informationType, string srcIdentity, string desIdentity)
        {
            // Fixes the transfer type to ToDevice, so both the source count and the destination
            // count go into the remaining figure.
            this._transType = TransferType.ToDevice;
            this._srcIdentity = srcIdentity;
            this._desIdentity = desIdentity;
            Init(informationWindow, informationType);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="informationWindow"></param>
        /// <param name="informationType"></param>
        /// <param name="srcIdentity"></param>
        /// <param name="desIdentity"></param>
        /// <param name="isWillLimit"></param>
        public InformationViewModel(InformationWindow informationWindow, InformationType informationType, string srcIdentity, string desIdentity, bool isWillLimit)
        {
            // Same as the overload above, plus the flag that selects the about-to-be-limited
            // template instead of counting.
            this._IsWillLimit = isWillLimit;
            this._transType = TransferType.ToDevice;
            this._srcIdentity = srcIdentity;
            this._desIdentity = desIdentity;
            Init(informationWindow, informationType);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="informationWindow"></param>
        /// <param name="informationType"></param>
        public InformationViewModel(InformationWindow informationWindow, InformationType informationType)
        {
            // Sets no identities and no flag; Init still runs its full path for whatever
            // information type is given.
            Init(informationWindow, informationType);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="informationWindow"></param>
        /// <param name="informationType"></param>
        private void Init(InformationWindow informationWindow, InformationType informationType)
        {
            SoftwareInfo software = SoftwareInfo.getInstence();
            // Starts with closing disabled; only the promotion branch or the countdown's last tick
            // enables it.
            this.IsEnableCloseBtn = false;
            this._informationType = informationType;
            this._informationWindow = informationWindow;

            if (this._informationType == InformationType.PromotionType)
            {
                // A promotion window shows the upgrade action, can be closed at once and needs no
                // per-device counts.
                this.UpgradeNowVisibility = Visibility.Visible;
                this.BuyNowVisibility = Visibility.Collapsed;
                this.IsEnableCloseBtn = true;
                this.isCloseWindow = true;
                this.LinkTips = LanguageResManager.GetResourceValue("Information_Free_Link_Content");
                // The title joins two localized format strings, each filled with the product name,
                // separated by one space.
                this.TitleTips = string.Format(LanguageResManager.GetResourceValue("Information_LableTitle"), software.ProductName) + " " + string.Format(LanguageResManager.GetResourceValue("Information_LableTitle_Two"), software.ProductName);
            }
            else
            {
                // Every other information type is treated as a transfer-limit notice with the buy
                // action.
                this.LinkTips = LanguageResManager.GetResourceValue("Information_Link_Content");
                this.UpgradeNowVisibility = Visibility.Collapsed;
                this.BuyNowVisibility = Visibility.Visible;
                // Runs after the visibilities above are set, and relies on the transfer type and
                // identities stored by the constructor.
                GetInformationTipsMessage();
            }

            // The resource is a format string whose {0} receives the countdown; it is kept in
            // _buttonText so that OnTick can refill it each second, starting here from 5.
            _buttonText = LanguageResManager.GetResourceValue("Information_Button_Tips");
            BtnTextTips = string.Format(_buttonText, _timeCount);


            //开始计时
            StartTiming();
        }

        /// <summary>
        /// 获取提示信息
        /// </summary>
        private void GetInformationTipsMessage()
        {
            SoftwareInfo software = SoftwareInfo.getInstence();
            // Creates the list only on first use; each call appends one entry.
            if (DescribeList == null)
            {
                DescribeList = new List<InformationDescribe>();
            }
            string productName = software.ProductName;

            InformationDescribe informationDescribe = new InformationDescribe();
            // The product name is trimmed for display, while the untrimmed name fills the title
            // format.
            informationDescribe.ProductName = productName.Trim();
            informationDescribe.LimitNum = software.ImportNum;

            //软件基本消息
            if (this._informationType == InformationType.PromotionType)
            {
                TitleTips = string.Format(LanguageResManager.GetResourceValue("Information_Title_Tips"), productName);
            }
            else
            {
                TitleTips = string.Format(LanguageResManager.GetResourceValue("Information_Title_Tips"), productName);
                // Device names are looked up for both identities whatever the transfer type; a
                // lookup that returns null leaves that name unset.
                IPod srcPod = CIPodManager.getInstence().GetCIPodByKey(this._srcIdentity);
                if (srcPod != null)
                {
                    informationDescribe.SrcDeviceName = srcPod.DeviceInfo.DeviceName;
                }
                IPod desPod = CIPodManager.getInstence().GetCIPodByKey(this._desIdentity);
                if (desPod != null)
                {
                    informationDescribe.DesDeviceName = desPod.DeviceInfo.DeviceName;
                }

                if (this._transType == TransferType.ToDevice)
                {
                    // The about-to-be-limited case picks its template without reading any counts,
                    // so RemainNum stays 0.
                    if (this._IsWillLimit)
                    {
                        MsgTempleateName = "Information_Msg_ToDev_About_Limited";
                    }
                    else
                    {
                        //目标设备传输信息
                        int exportNum = 0;
                        int importNum = 0;
                        // Exports are counted on the source device under
                        // RegKeyEnum.IPHONETOIPODTRANS, and imports on the destination under
                        // RegKeyEnum.IP2PMOVE.
                        exportNum = GetTransCount(this._srcIdentity, RegKeyEnum.IPHONETOIPODTRANS);
                        importNum = GetTransCount(this._desIdentity, RegKeyEnum.IP2PMOVE);
                        //计算下剩余次数
                        int transNum = ((software.ImportNum - importNum) <= (software.ExportNum - exportNum)) ? (software.ImportNum - importNum) : (software.ExportNum - exportNum);
                        // A negative headroom, such as 12 used of 10 allowed, is clamped to 0 so
                        // that it takes the limited template.
                        transNum = transNum >= 0 ? transNum : 0;
                        if (transNum <= 0)
                        {
                            MsgTempleateName = "Information_Msg_ToDev_Limited";
                            TitleTips = string.Format(LanguageResManager.GetResourceValue("Information_Title_Tips"), productName);
                        }
                        else
                        {
                            // Only a positive count is stored and shown through the info-limit
                            // template.
                            informationDescribe.RemainNum = transNum;
                            MsgTempleateName = "Information_Msg_ToDev_Info_Limit";
                        }
                    }
                }
                else if (this._transType == TransferType.Import)
                {
                    if (this._IsWillLimit)
                    {
                        MsgTempleateName = "Information_Msg_Imp_About_Limited";
                    }
                    else
                    {
                        int importNum = 0;
                        // Imports are counted against the device given, as the import gate counts them.
                        importNum = GetTransCount(this._srcIdentity, RegKeyEnum.IP2PMOVE);
                        // Import headroom only: ImportNum 20 with 20 used gives 0 and the limited
                        // template, while 19 used gives 1.
                        int transNum = software.ImportNum - importNum;
                        transNum = transNum >= 0 ? transNum : 0;
                        if (transNum <= 0)
                        {
                            // Reaching or passing the import allowance selects the limited
                            // template and leaves RemainNum at 0.
                            MsgTempleateName = "Information_Msg_Imp_Limited";
                        }
                        else
                        {
                            informationDescribe.RemainNum = transNum;
                            MsgTempleateName = "Information_Msg_Imp_Info_Limit";
                        }

                    }


                }
                else
                {
                    // Any transfer type other than ToDevice and Import is handled as an export.
                    if (this._IsWillLimit)
                    {
                        MsgTempleateName = "Information_Msg_Exp_About_Limited";
                    }
                    else
                    {
                        int exportNum = 0;
                        exportNum = GetTransCount(this._srcIdentity, RegKeyEnum.IPHONETOIPODTRANS);
                        // Export headroom only, counted on the source device: ExportNum 10 with 3
                        // used leaves 7.
                        int transNum = software.ExportNum - exportNum;
                        transNum = transNum >= 0 ? transNum : 0;
                        if (transNum <= 0)
                        {
                            MsgTempleateName = "Information_Msg_Exp_Limited";
                        }
                        else
                        {
                            informationDescribe.RemainNum = transNum;
                            MsgTempleateName = "Information_Msg_Exp_Info_Limit";
                        }
                    }
                }
            }
            // The entry is added on every path, including the limited ones where RemainNum is 0.
            DescribeList.Add(informationDescribe);
        }

        /// <summary>
        /// 获取传输次数
        /// </summary>
        /// <param name="Identity">唯一识别号</param>
        /// <param name="transEnum">传输类型</param>
        /// <returns>返回传输次数</returns>
        private int GetTransCount(string Identity, RegKeyEnum transEnum)
        {
            // Resolves the identity to a connected device, then reads its usage by serial number
            // rather than by the identity key.
            IPod srcPod = CIPodManager.getInstence().GetCIPodByKey(Identity);
            if (srcPod != null)
            {
                DeviceRegInfo deviceInfo = DeviceRegInfo.getInstence();
                int count = deviceInfo.CheckIniUsedTime(srcPod.DeviceInfo.SerialNumber, transEnum);
                // A negative count from the registry check becomes 0, as does an identity with no
                // connected device, so callers always get a value of 0 or more.
                if (count < 0)
                {
                    return 0;
                }
                else
                {
                    return count;
                }
            }
            return 0;
        }


        /// <summary>
        /// 开始计时
        /// </summary>
        private void StartTiming()
        {
            SoftwareInfo software = SoftwareInfo.getInstence();
            // Business builds start no timer, so a non-promotion window keeps its close button
            // disabled and CloseWindow does nothing.
            if (software.ProgramBaseInfo.AppType != ProgramType.Business)
            {
                timer = new DispatcherTimer();
                timer.Tick += new EventHandler(OnTick);
                // The timer runs on the dispatcher of the thread that creates it, so OnTick sets
                // the bound properties on that thread.
                timer.Interval = System.TimeSpan.FromSeconds(1);
                timer.Start();
            }
        }

        /// <summary>
        /// 计时中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTick(object sender, EventArgs e)
        {
            // With _timeCount starting at 5, ticks one to five show 5, 4, 3, 2 and 1; Init already
            // showed 5, so 5 stays up for two seconds.
            BtnTextTips = string.Format(_buttonText, _timeCount);
            // On the fifth tick the window becomes closable, the text switches to the register
            // prompt and the timer stops.
            if (_timeCount == 1)
            {
                this.isCloseWindow = true;
                this.IsEnableCloseBtn = true;
                // The count is reset to 5 before the decrement below runs, so the field holds 4
                // after the timer stops.
                _timeCount = 5;
                BtnTextTips = LanguageResManager.GetResourceValue("Information_Button_RegisterTips");
                timer.Stop();
            }
            _timeCount--;
        }

        #region Command
        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void CloseWindow()
        {
            // Closes only after closing is allowed, either at once for promotions or after the
            // countdown.
            if (isCloseWindow && _informationWindow != null)
            {
                _informationWindow.Close();
            }
        }

        /// <summary>
        /// 马上升级命令
        /// </summary>
        private void upgradenowCommand()
        {
            SoftwareInfo software = SoftwareInfo.getInstence();
            string url = LanguageResManager.GetResourceValue("Upgrade_Url");
            // An empty or missing resource value opens nothing.
            if (!string.IsNullOrEmpty(url))
            {
                // The resource is a format string whose {0} receives the app version before the
                // URL is opened.
                url = string.Format(url, software.ProgramBaseInfo.AppVersion);
                CommonTool.OpenURL_shellMethod(url);
            }
        }

        /// <summary>
        /// 马上购买命令
        /// </summary>
        private void buyNowCommand()
        {
            SoftwareInfo software = SoftwareInfo.getInstence();
            string url = LanguageResManager.GetResourceValue("Buy_Url");
            if (!string.IsNullOrEmpty(url))
            {
                // Filled the same way as the upgrade URL, but from Buy_Url.
                url = string.Format(url, software.ProgramBaseInfo.AppVersion);
                CommonTool.OpenURL_shellMethod(url);
            }
        }

        /// <summary>
        /// link命令
        /// </summary>
        private void linkWebPageCommand()
        {
            // Promotion windows link to the upgrade page, and all other types link to the purchase
            // page.
            if (this._informationType == InformationType.PromotionType)
            {
                upgradenowCommand();
            }
            else
            {
                buyNowCommand();
            }
        }
        #endregion
    }
}
