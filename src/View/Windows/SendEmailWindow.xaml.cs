/*
 * Code-behind for a window whose title label and window Title both come from a shared helper. A
 * black drop shadow on MainPanel is swapped on focus changes. The header strip drags the window,
 * the close button closes it, and the minimize button minimizes the owner window instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace TransferUI.View.Windows
{
    /// <summary>
    /// SendEmailWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SendEmailWindow : Window
    {
        public SendEmailWindow()
        {
            InitializeComponent();
            string title = Utilities.CommonTool.SetWindowTitle();
            lblTitle.Content = title;
            this.Title = title;
        }

        /// <summary>
        /// Losing focus sets a softer shadow (blur 5) than the blur 8 set on activation, and
        /// ShadowDepth 0 keeps it centred, so the frame looks dimmer when the window is inactive.
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            System.Windows.Media.Effects.DropShadowEffect shadow = new System.Windows.Media.Effects.DropShadowEffect();
            shadow.Color = Colors.Black;
            shadow.BlurRadius = 5;
            shadow.ShadowDepth = 0;
            this.MainPanel.Effect = shadow;
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            System.Windows.Media.Effects.DropShadowEffect shadow = new System.Windows.Media.Effects.DropShadowEffect();
            shadow.Color = Colors.Black;
            shadow.BlurRadius = 8;
            shadow.ShadowDepth = 0;
            this.MainPanel.Effect = shadow;
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void MinBtn_Click(object sender, RoutedEventArgs e)
        {
            // Owner must be assigned before this button is clicked, because the handler
            // dereferences it.
            this.Owner.WindowState = WindowState.Minimized;
        }

        private void HeadStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be held down, which is why it is hooked to
            // MouseLeftButtonDown.
            this.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {            
        }
    }
}
