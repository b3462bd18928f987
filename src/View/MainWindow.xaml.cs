using System;
using System.Windows;

namespace TransferUI.View
{
    /// <summary>
    /// 主窗口：设备标签、左侧菜单和页面
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// False when a start-up check of the desktop library failed.
        /// </summary>
        public bool isLoadiTunes = true;

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The hidden splash window stays open, so closing the main window ends the program.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            Application.Current.Shutdown();
        }
    }
}
