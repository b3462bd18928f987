using System;
using System.Windows;
using System.Windows.Input;
using TransferUI.Utilities;

namespace TransferUI.View.Windows
{
    /// <summary>
    /// RegisterWindow.xaml 的交互逻辑；数据由 RegisterViewModel 提供
    /// </summary>
    public partial class RegisterWindow : Window
    {
        public RegisterWindow()
        {
            InitializeComponent();
            string title = CommonTool.SetWindowTitle();
            this.lblTitle.Content = title;
            this.Title = title;
        }

        #region 关闭窗口
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 窗口移动
        private void HeadStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Stored under these keys in the window resources for the elements that take their
            // text from them.
            this.Resources["RegisterTipsText"] = LanguageResManager.GetResourceValue("RegisterWindow_Tips");
            this.Resources["LicenseCodeText"] = LanguageResManager.GetResourceValue("RegisterWindow_LicenseCode_Button");
            lblRegisterCode.Content = LanguageResManager.GetResourceValue("RegisterWindow_Code_Label");
            ContactUsBtn.Content = LanguageResManager.GetResourceValue("RegisterWindow_ContactUs_Button");
            RegisterBtn.Content = LanguageResManager.GetResourceValue("RegisterWindow_Register_Button");
            // Focus is given after loading, when the box can take it, so typing starts in the code
            // box.
            txtRegisterCode.Focus();
        }
    }
}
