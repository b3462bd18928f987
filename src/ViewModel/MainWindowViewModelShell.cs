using TransferUI.Utilities;
using TransferUI.View;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// 主窗口视图模型（临时外壳：完整实现在 MainWindowViewModel.cs，可编译后删除本文件）
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        public MainWindowViewModel(DowniTunesType downiTunes, MainWindow mainWindow)
        {
            MainViewManager.getInstence().MainWindowVm = this;
        }
    }
}
