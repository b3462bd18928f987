/*
 * A borderless progress dialog that takes its title from a shared helper and lets the user drag it
 * by its header. It gives its main panel a stronger shadow while focused and a softer one
 * otherwise, and recenters itself vertically in the work area whenever its size changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TransferUI.Utilities;
using System.Windows.Forms;

namespace TransferUI.View.Dialog
{
    /// <summary>
    /// ProgressView.xaml 的交互逻辑
    /// </summary>
    public partial class ProgressView : Window
    {
        public ProgressView()
        {
            this.InitializeComponent();

            string title =CommonTool.SetWindowTitle();
            this.lblTitle.Content=title;
            this.Title=title;      
        }

        #region 窗口事件
        /// <summary>
        /// Blur 5 here versus 8 in Window_Activated is the only difference between the two
        /// handlers, so the shadow shows whether the dialog has focus.
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            System.Windows.Media.Effects.DropShadowEffect wndEffect = new System.Windows.Media.Effects.DropShadowEffect();
            wndEffect.Color = System.Windows.Media.Colors.Black;
            wndEffect.BlurRadius = 5;
            wndEffect.ShadowDepth = 0;
            this.MainPanel.Effect = wndEffect;
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            System.Windows.Media.Effects.DropShadowEffect wndEffect = new System.Windows.Media.Effects.DropShadowEffect();
            wndEffect.Color = System.Windows.Media.Colors.Black;
            wndEffect.BlurRadius = 8;
            wndEffect.ShadowDepth = 0;
            this.MainPanel.Effect = wndEffect;
        }

        private void MinBtn_Click(object sender, RoutedEventArgs e)
        {
            // Minimizes the owning window rather than the dialog itself.
            Owner.WindowState = WindowState.Minimized;
        }

        private void HeadStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        

        /// <summary>
        /// 窗口大小改变的时候自动算纵轴的位置
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // WorkArea is in device-independent units, like Top.
            double screenheight = SystemParameters.WorkArea.Height;
            MainWindow mainWindow = MainViewManager.getInstence().MainWindowObject;
            if (mainWindow != null)
            {
                // Example: work area top 0 and height 1040 with a new height of 200 gives Top = 0
                // + 520 - 100 = 420; the horizontal position is not changed, and nothing moves
                // while no main window is registered.
                this.Top = SystemParameters.WorkArea.Top + (screenheight / 2) - e.NewSize.Height / 2;
            }
        }
        #endregion


    }
}
