using System;
using System.Windows;
using System.Windows.Input;
using TransferUI.Utilities;

namespace TransferUI.View.Windows
{
    /// <summary>
    /// AboutWindow.xaml 的交互逻辑；数据由 AboutWindowViewModel 提供
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            // The window draws its own header, so the header label and the system title get the
            // same text.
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
            // DragMove is valid only while the left button is down, hence its call from this
            // handler.
            this.DragMove();
        }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            runVersion.Text = LanguageResManager.GetResourceValue("AboutWindow_Version");
            runReleaseDate.Text = LanguageResManager.GetResourceValue("AboutWindow_ReleaseDate");
        }
    }
}
