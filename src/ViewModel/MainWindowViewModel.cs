using TransferUI.Utilities;
using TransferUI.View;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// 主窗口视图模型
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        public MainWindowViewModel(DowniTunesType downiTunes, MainWindow mainWindow)
        {
            MainViewManager.getInstence().MainWindowVm = this;
        }
    }
}
