/*
 * Shows a message dialog whose title comes from CommonTool and whose drop shadow is stronger while
 * it is active. The dialog sizes its own height to fit the message text. When its content first
 * renders, it passes itself to a MessageViewModel data context and then starts either a date
 * refresh or a stop of the progress thread. Each time the message text block changes size, the
 * height is recomputed and the dialog is moved. It is placed over the main window's right content
 * area or centred vertically in the work area, depending on the constructor flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TransferUI.Utilities;
using TransferUI.ViewModel;
using System.Windows.Forms;

namespace TransferUI.View.Dialog
{
    /// <summary>
    /// MessageView.xaml 的交互逻辑
    /// </summary>
    public partial class MessageView : Window
    {
        /// <summary>
        /// Set only by the second constructor; WindowPositionSet reads it to choose between
        /// centring over the main window and centring vertically in the work area.
        /// </summary>
        private bool _isLoadMainWindow = false;
        /// <summary>
        /// 消息提示窗体的构造函数
        /// </summary>
        public MessageView()
        {
            InitializeComponent();
            String title = CommonTool.SetWindowTitle();
            lblTitle.Content = title;

            this.Title = title;
        }

        public MessageView(Boolean isLoadMainWindow)
        {
            // The flag is stored before InitializeComponent, and when it is true the window also
            // starts centred on screen before TextBlock_SizeChanged moves it.
            _isLoadMainWindow = isLoadMainWindow;
            if (_isLoadMainWindow)
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();
            String title = CommonTool.SetWindowTitle();
            lblTitle.Content = title;

            this.Title = title;
        }

        /// <summary>
        /// 设置阴影
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            // Inactive state uses a lighter blur of 5 against 8 when active; ShadowDepth 0 spreads
            // the shadow evenly on all sides instead of offsetting it.
            System.Windows.Media.Effects.DropShadowEffect shadow = new System.Windows.Media.Effects.DropShadowEffect();
            shadow.Color = Colors.Black;
            shadow.BlurRadius = 5;
            shadow.ShadowDepth = 0;
            MainPanel.Effect = shadow;
        }

        /// <summary>
        /// 设置阴影
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Activated(object sender, EventArgs e)
        {
            System.Windows.Media.Effects.DropShadowEffect shadow = new System.Windows.Media.Effects.DropShadowEffect();
            shadow.Color = Colors.Black;
            shadow.BlurRadius = 8;
            shadow.ShadowDepth = 0;
            MainPanel.Effect = shadow;
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void MinBtn_Click(object sender, RoutedEventArgs e)
        {
            // Minimizes the owner window rather than the dialog, so Owner must be set before this
            // button is used.
            this.Owner.WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// 实现对话框的拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HeadStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be down, which this MouseLeftButtonDown handler
            // guarantees.
            this.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 当内容绘制完成后，检查是否需要刷新估计时间内容
        /// </summary>
        /// <param name="e"></param>
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            MessageViewModel viewmodel = this.DataContext as MessageViewModel;
            if (viewmodel != null)
            {
                // The view model receives the window before either action runs; IsRefreshDate
                // takes precedence over IsStopThread, and nothing happens when the DataContext is
                // not a MessageViewModel.
                viewmodel.MessageViewObject = this;
                if (viewmodel.IsRefreshDate)
                    viewmodel.RefreshDate();
                else if(viewmodel.IsStopThread)
                    viewmodel.StopProgressThread();

            }
        }

        /// <summary>
        /// 对话窗体布局大小设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlock_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //0表示该控件没有加载出来
            if (this.CheckPanel.Height == 0)
                this.CheckPanel.Margin = new Thickness(8, 0, 5, 0);

            // Only an explicit Height of 0 matches here; an unset Height is NaN, so the margin
            // from the markup stays.
            if (this.wpanelButton.Height == 0)
                this.wpanelButton.Margin = new Thickness(0, 5, 0, 0);

            // Sums every vertical part around the new text height, plus a fixed 11, for example:
            // header 30, text margin 10, text 40, tips margins 5+5, buttons 30, bottom margin 5,
            // border 2, check panel 20, 11, check margin 0 and button top margin 5 give 163.
            this.Height = HeadStackPanel.ActualHeight + this.txtMessage.Margin.Top + e.NewSize.Height + this.tipsPanel.Margin.Top + this.tipsPanel.Margin.Bottom
                + wpanelButton.ActualHeight + wpanelButton.Margin.Bottom + BottomBorder.ActualHeight
                + CheckPanel.ActualHeight + 11 + CheckPanel.Margin.Top + wpanelButton.Margin.Top;

            // WorkArea is the primary screen without the taskbar, in device-independent units.
            double workArea = SystemParameters.WorkArea.Height;
            // Repositioning is skipped while no main window is registered with MainViewManager.
            MainWindow mainWindow = MainViewManager.getInstence().MainWindowObject;
            if (mainWindow != null)
            {
                WindowPositionSet(workArea, mainWindow);
            }
        }

        private void WindowPositionSet(double workArea, MainWindow mainwindow)
        {
            // Only Top is changed in the work-area case, for example a work area starting at 0
            // with height 1040 and a dialog of 200 gives Top = 0 + 520 - 100 = 420.
            if (_isLoadMainWindow)
                this.WindowPosition(mainwindow);
            else this.Top = SystemParameters.WorkArea.Top + workArea / 2 - this.Height / 2;
        }

        /// <summary>
        /// 窗体的位置布局设置
        /// </summary>
        /// <param name="mainwindow"></param>
        private void WindowPosition(MainWindow mainwindow)
        {
            // A maximized main window has its Left and Top ignored, so the offsets are measured
            // from the screen origin.
            if (mainwindow.WindowState == WindowState.Maximized)
            {
                // The dialog is centred in BorderRightContent, shifted right by a fixed 158, for
                // example a width of 1000 and a dialog of 400 give Left = 158 + 300 = 458.
                this.Left = 158 + (mainwindow.BorderRightContent.ActualWidth / 2 - this.Width / 2);
                this.Top = mainwindow.HeadPanel.ActualHeight + mainwindow.ToolPanel.ActualHeight + (mainwindow.BorderRightContent.ActualHeight / 2 - this.Height / 2);
            }
            else
            {
                this.Left = mainwindow.Left + 158 + (mainwindow.BorderRightContent.ActualWidth / 2 - this.Width / 2);
                this.Top = mainwindow.Top + mainwindow.HeadPanel.ActualHeight + mainwindow.ToolPanel.ActualHeight + (mainwindow.BorderRightContent.ActualHeight / 2 - this.Height / 2);
            }
        }

        /// <summary>
        /// ok窗体布局设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            System.Windows.Controls.Button btn = sender as System.Windows.Controls.Button;
            // A button whose MinWidth is 0 is collapsed to zero width every time its size changes.
            if (btn.MinWidth == 0)
                btn.Width = 0;
        }
    }
}
