/*
 * Hosts the restore window with its own title bar. The labels come from CommonTool and the
 * language resources, dragging the header moves the window, and the close button closes it. The
 * shadow around the main panel is narrower while the window is inactive and wider while it is
 * active. The window's height follows its content panel, and the window is re-centred vertically
 * on the screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using TransferUI.Utilities;

namespace TransferUI.View.Windows
{
    /// <summary>
    /// RestoreWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RestoreWindow : Window
    {
        public RestoreWindow()
        {
            InitializeComponent();
            string title = CommonTool.SetWindowTitle();
            this.lblTitle.Content = title;
            this.Title = title;
            this.NextBtn.Content = LanguageResManager.GetResourceValue("RestoreView_Next_Button");
            this.BackBtn.Content = LanguageResManager.GetResourceValue("RestoreView_Back_Button");
            this.RestoreBtn.Content = LanguageResManager.GetResourceValue("RestoreView_Restore_Button");
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            // A blur of 5 when inactive against 8 when active gives the focused window a stronger
            // outline. A depth of 0 spreads the shadow evenly on all sides.
            DropShadowEffect dse = new DropShadowEffect();
            dse.Color = Colors.Black;
            dse.BlurRadius = 5;
            dse.ShadowDepth = 0;
            this.MainPanel.Effect = dse;
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            DropShadowEffect dse = new DropShadowEffect();
            dse.Color = Colors.Black;
            dse.BlurRadius = 8;
            dse.ShadowDepth = 0;
            this.MainPanel.Effect = dse;
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
           this.Close();
        }

        private void HeadStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is down, which this handler ensures.
            this.DragMove();
        }

        private void ContentPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The height is the content plus the title, the bottom border and 18 spare units. For
            // example, 300 + 30 + 40 + 18 = 388.
            this.Height = e.NewSize.Height + this.lblTitle.ActualHeight + this.BottomBorder.ActualHeight+18;

            // Uses the working area of the primary screen, which excludes the taskbar, in
            // device-independent units like Top.
            double screenHeight = SystemParameters.WorkArea.Height;
            MainWindow main = MainViewManager.getInstence().MainWindowObject;

            if (main != null)
            {
                // This centres the window in the work area; with a top of 0, a height of 1040 and
                // a window of 388, Top = 0 + 520 - 194 = 326. Left is left unchanged.
                this.Top = SystemParameters.WorkArea.Top + screenHeight / 2 - this.Height / 2;

            }
        }

    }
}
