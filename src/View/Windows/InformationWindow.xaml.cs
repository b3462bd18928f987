/*
 * Code-behind for an information dialog. The constructor puts the shared window title in both the
 * header label and Title, and for one program type it switches the tips text to a smaller,
 * wrapping layout and hides the close button. The panel's drop shadow is rebuilt on each
 * activation change, the header drags the window, and the window height follows the size of the
 * content panel. The minimize button acts on the owner window rather than on this one.
 */
using System;
using System.Windows;
using System.Windows.Input;
using TransferUI.Utilities;
using System.Windows.Media;
using System.Windows.Media.Effects;
using ToolsHelper;
using System.Windows.Controls;
using System.Windows.Threading;
using ToolsHelper.RegisterInfo;

namespace TransferUI.View.Windows
{
    /// <summary>
    /// InformationWindow.xaml 的交互逻辑
    /// </summary>
    public partial class InformationWindow : Window
    {
        public InformationWindow()
        {
            InitializeComponent();
            string s = CommonTool.SetWindowTitle();
            this.lblTitle.Content = s;
            this.Title = s;

            #region iMediaSecretary修改
            SoftwareInfo softwareobject = SoftwareInfo.getInstence();
            if (softwareobject.ProgramBaseInfo.AppType == ProgramType.iMediaSecretary)
            {
                this.txtTitleTips.FontSize = 13;
                this.txtTitleTips.Margin = new Thickness(15, 21, 0, 0);
                this.txtTitleTips.LineHeight = 22;
                this.txtTitleTips.TextWrapping = TextWrapping.Wrap;
                this.BtnClose.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.txtTitleTips.FontSize = 16;
                this.txtTitleTips.Margin = new Thickness(20, 21, 0, 0);
                this.BtnClose.Visibility = Visibility.Visible;
            }
            #endregion
        }

        /// <summary>
        /// The shadow blur is 5 while inactive and 8 while active. A ShadowDepth of 0 keeps the
        /// shadow centred around the panel rather than offset.
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            DropShadowEffect myDropShadowEffect1 = new DropShadowEffect();
            myDropShadowEffect1.Color = Colors.Black;
            myDropShadowEffect1.BlurRadius = 5;
            myDropShadowEffect1.ShadowDepth = 0;
            this.MainPanel.Effect = myDropShadowEffect1;
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            DropShadowEffect myDropShadowEffect = new DropShadowEffect();
            myDropShadowEffect.Color = Colors.Black;
            myDropShadowEffect.BlurRadius = 8;
            myDropShadowEffect.ShadowDepth = 0;
            this.MainPanel.Effect = myDropShadowEffect;
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void MinBtn_Click(object sender, RoutedEventArgs e)
        {
            // Owner must be set before this is clicked, otherwise this line throws.
            this.Owner.WindowState = WindowState.Minimized;
        }

        private void HeadStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void LimitPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Height is the measured header, flash and bottom heights plus the new content height,
            // plus 18. For example, 40 + 0 + 150 + 50 + 18 gives 258.
            this.Height = this.HeadPanel.ActualHeight + this.borderFlash.ActualHeight + e.NewSize.Height + this.BottomBorder.ActualHeight + 18;
        }
    }
}
