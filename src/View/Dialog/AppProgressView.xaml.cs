/*
 * Code-behind for a borderless progress dialog. It sets the window title, draws a drop shadow that
 * is stronger while the window is active, and handles the close, minimize and drag actions from
 * its own header.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TransferUI.Utilities;


namespace TransferUI.View.Dialog
{
    /// <summary>
    /// AppProgressView.xaml 的交互逻辑
    /// </summary>
    public partial class AppProgressView : Window
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AppProgressView()
        {
            InitializeComponent();

            // The same text is used for the header label and for the window's Title, so the task
            // bar and the custom header stay in step.
            string title = CommonTool.SetWindowTitle();
            this.lblTitle.Content = title;
            this.Title = title;
        }

        #region 失去、获取焦点时的修改窗体效果

        /// <summary>
        /// 失去焦点时的修改
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            // The inactive shadow has a blur of 5, against 8 when the window is active, which
            // makes the focused dialog stand out.
            System.Windows.Media.Effects.DropShadowEffect myDropShadowEffect = new System.Windows.Media.Effects.DropShadowEffect();
            myDropShadowEffect.Color = Colors.Black;
            myDropShadowEffect.BlurRadius = 5;
            myDropShadowEffect.ShadowDepth = 0;
            MainPanel.Effect = myDropShadowEffect;
        }

        /// <summary>
        /// 获取焦点时的修改
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            System.Windows.Media.Effects.DropShadowEffect myDropShadowEffect = new System.Windows.Media.Effects.DropShadowEffect();
            myDropShadowEffect.Color = Colors.Black;
            myDropShadowEffect.BlurRadius = 8;
            myDropShadowEffect.ShadowDepth = 0;
            MainPanel.Effect = myDropShadowEffect;
        }

        #endregion

        #region 按钮事件

        /// <summary>
        /// 关闭按钮事件
        /// </summary>
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 最小化按钮事件
        /// </summary>
        private void MinBtn_Click(object sender, RoutedEventArgs e)
        {
            // This minimizes the owning window, not this dialog, so Owner must be set before the
            // button is used.
            this.Owner.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 移动窗体方法
        /// </summary>
        private void HeadStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left mouse button to be down, which this handler guarantees
            // because it only runs on left-button-down in the header.
            this.DragMove();
        }

        #endregion

      
    }
}
