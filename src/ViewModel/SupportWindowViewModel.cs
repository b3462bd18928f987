/*
 * Supplies the support window's title and two commands, one to contact support and one to open the
 * FAQ page.
 */
using System;
using TransferUI.Utilities;
using System.Windows.Input;
using System.Diagnostics;
using CalrivioPodLib.CPod;
using CalrivioPodLib;
using TransferUI.Model.Entity;

namespace TransferUI.ViewModel
{
    public class SupportWindowViewModel : ViewModelBase
    {
        #region 构造方法

        public SupportWindowViewModel()
        {
            DisplayName = CommonTool.SetWindowTitle();
        }
        #endregion

        #region 字段属性
        ICommand _sendEmailCommand;
        public ICommand SendEmailCommand
        {
            get
            {
                // Each read of the property builds a fresh RelayCommand bound to SendEmailMethod.
                return new RelayCommand(param => this.SendEmailMethod());
            }
            set { _sendEmailCommand = value; }
        }

        ICommand _guideCommand;
        public ICommand GuideCommand
        {
            get
            {
                return new RelayCommand(param => this.OpenGuidePage());
            }
            set { _guideCommand = value; }
        }
        #endregion

        #region 方法

        private void SendEmailMethod()
        {
            // Only under the ja-JP culture and one specific app name does this open a support web
            // page; every other combination goes to CommonTool.OpenEmailBox.
            if (TransferUI.Utilities.LanguageResManager.Culture == "ja-JP" && ToolsHelper.RegisterInfo.SoftwareInfo.getInstence().ProgramBaseInfo.AppName.ToString() == "AnyTrans")
            {
                try
                {
                    string website = TransferUI.Utilities.LanguageResManager.GetResourceValue("Support_WebPage_Url");
                    // An empty URL resource opens nothing, and any failure to launch it is
                    // ignored.
                    if (!string.IsNullOrEmpty(website))
                        Process.Start(website);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                CommonTool.OpenEmailBox();
            }
        }

        private void OpenGuidePage()
        {
            string help_url = "";
            // The FAQ address is looked up by resource key and passed to the shell opener.
            help_url = LanguageResManager.GetResourceValue("Trans_SupportFaq_Url");
            CommonTool.OpenURL_shellMethod(help_url);
        }
        #endregion
    }
}
