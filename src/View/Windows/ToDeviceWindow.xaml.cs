/*
 * Code-behind for a dialog that shows the shared window title in its header and Title, deepens the
 * panel's drop shadow while the window is active, and drags from the header. It also resizes
 * itself to its content and re-centres vertically when the application main window exists.
 */
using System;
using System.Windows;
using System.Windows.Input;
using TransferUI.Utilities;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using iTunesAnalyze;
using ToolsHelper;

namespace TransferUI.View.Windows
{
    /// <summary>
    /// ToDeviceWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ToDeviceWindow : Window
    {
        public ToDeviceWindow()
        {
            InitializeComponent();
            string s = CommonTool.SetWindowTitle();
            this.lblTitle.Content = s;
            this.Title = s;
        }

        /// <summary>
        /// Blur is 5 when inactive against 8 when active, and depth 0 spreads the shadow evenly on
        /// all sides.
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

        private void HeadStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void ContentPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Height is the content height plus the title label and bottom bar heights, plus 18.
            // For example, 200 + 30 + 40 + 18 gives 288, and this new Height is then used for
            // centring.
            this.Height = e.NewSize.Height + this.lblTitle.ActualHeight + this.BottomBorder.ActualHeight + 18;

            double screenheight = SystemParameters.WorkArea.Height;
            // Read through the manager's shared instance. A null result skips centring, so the
            // window keeps its current Top.
            MainWindow mw = MainViewManager.getInstence().MainWindowObject;
            // The window is centred vertically in the working area (device-independent units, like
            // Top) only when a main window exists. For example, a working height of 1040 and a
            // window of 268 give Top 386.
            if (mw != null)
            {
                this.Top = SystemParameters.WorkArea.Top + screenheight / 2 - this.Height / 2; 
            }
        }
    }
}
