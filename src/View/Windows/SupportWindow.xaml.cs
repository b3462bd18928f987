/*
 * A support window whose title comes from CommonTool. Its button captions are filled from the
 * language resources when it loads. Activation and deactivation swap a black shadow on MainPanel,
 * blur 8 when active and 5 when not. The header drags the window, close shuts it, and minimize
 * acts on the owner window rather than this one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using TransferUI.Utilities;

namespace TransferUI.View.Windows
{
    /// <summary>
    /// SupportWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SupportWindow : Window
    {
        public SupportWindow()
        {
            InitializeComponent();
            string title = CommonTool.SetWindowTitle();
            this.lblTitle.Content = title;
            this.Title = title;
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            DropShadowEffect myDropShadowEffect = new DropShadowEffect();
            myDropShadowEffect.Color = Colors.Black;
            myDropShadowEffect.BlurRadius = 5;
            myDropShadowEffect.ShadowDepth = 0;
            MainPanel.Effect = myDropShadowEffect;
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            DropShadowEffect myDropShadowEffect = new DropShadowEffect();
            myDropShadowEffect.Color = Colors.Black;
            myDropShadowEffect.BlurRadius = 8;
            myDropShadowEffect.ShadowDepth = 0;
            MainPanel.Effect = myDropShadowEffect;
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

        /// <summary>
        /// Minimizes the Owner, so this throws NullReferenceException if the window was shown
        /// without an owner.
        /// </summary>
        private void MinBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Owner.WindowState = WindowState.Minimized;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The six leading spaces push the caption text to the right within each button.
            OnlineguideBtn.Content = "      " + Utilities.LanguageResManager.GetResourceValue("SupportWindow_OnlineGuide_Button");
            SendEmailBtn.Content = "      " + Utilities.LanguageResManager.GetResourceValue("SupportWindow_SendEmail_Button");

        }

    }
}
