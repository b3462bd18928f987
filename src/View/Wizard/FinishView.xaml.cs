/*
 * Code-behind for a wizard finish page that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace TransferUI.View.Wizard
{
    /// <summary>
    /// FinishView.xaml 的交互逻辑
    /// </summary>
    public partial class FinishView : UserControl
    {
        public FinishView()
        {
            InitializeComponent();
        }
    }
}
