using TransferUI.View;
using TransferUI.ViewModel;

namespace TransferUI.Utilities
{
    /// <summary>
    /// Holds the main window and its view model for the dialogs and pages that need them.
    /// </summary>
    public class MainViewManager
    {
        private static MainViewManager _mainViewManager;

        private MainViewManager()
        {
        }

        public static MainViewManager getInstence()
        {
            if (_mainViewManager == null)
            {
                _mainViewManager = new MainViewManager();
            }
            return _mainViewManager;
        }

        /// <summary>
        /// 主窗口
        /// </summary>
        public MainWindow MainWindowObject { get; set; }

        /// <summary>
        /// 主窗口视图模型
        /// </summary>
        public MainWindowViewModel MainWindowVm { get; set; }
    }
}
