/*
 * Code-behind for a dialog window that draws its own title bar. It sets the caption through
 * CommonTool and swaps a black drop shadow on MainPanel as the window gains or loses focus. It
 * also handles closing, minimising and dragging from the header.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using TransferUI.Utilities;

namespace TransferUI.View.Dialog
{
    /// <summary>
    /// Interaction logic for DialogFrameView.xaml
    /// </summary>
    public partial class DialogFrameView : Window
    {
        public DialogFrameView()
        {
            InitializeComponent();
            // One title string feeds both the visible label and the Window's Title, so the two
            // always match.
            var title = CommonTool.SetWindowTitle();
            lblTitle.Content = title;
            Title = title;
        }

        /// <summary>
        /// The inactive window gets blur 5 and a greyed title; Window_Activated restores the
        /// title colour.
        /// </summary>
        void Window_Deactivated(object sender, EventArgs e)
        {
            var dropShadow = new DropShadowEffect();
            dropShadow.Color = Colors.Black;
            dropShadow.BlurRadius = 5;
            dropShadow.ShadowDepth = 0;
            MainPanel.Effect = dropShadow;
            lblTitle.Foreground = new SolidColorBrush(Color.FromRgb(190, 177, 177));
        }
        void Window_Activated(object sender, EventArgs e)
        {
            var dropShadow = new DropShadowEffect();
            dropShadow.Color = Colors.Black;
            // The active window gets a wider shadow (radius 8 against 5).
            dropShadow.BlurRadius = 8;
            dropShadow.ShadowDepth = 0;
            MainPanel.Effect = dropShadow;
            // ClearValue removes the local grey brush so the label falls back to its styled or
            // inherited foreground instead of a fixed colour.
            lblTitle.ClearValue(ForegroundProperty);
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void MinBtn_Click(object sender, RoutedEventArgs e)
        {
            // This minimises the owner window, not the dialog itself, so the dialog needs an Owner
            // before this button is clicked.
            Owner.WindowState = WindowState.Minimized;
        }

        private void HeadStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
