using System.Windows;
using System.Windows.Interop;
using TransferUI.ViewModel;

namespace TransferUI.View
{
    /// <summary>
    /// 加载窗口：运行启动检查并开始监听设备
    /// </summary>
    public partial class SplashWindow : Window
    {
        public SplashWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The window handle exists once the window is loaded; device listening needs it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SplashWindowViewModel viewModel = new SplashWindowViewModel();
            viewModel.SplashWindow = this;
            viewModel.WindowIntPtr = new WindowInteropHelper(this).Handle;
            this.DataContext = viewModel;
            viewModel.MonitorMethod();
            viewModel.CheckIsConnectAndOpenWindow();
        }
    }
}
