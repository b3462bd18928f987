using System.Windows;

namespace TransferUI.View
{
    /// <summary>
    /// 主窗口：设备标签、左侧菜单和页面
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
