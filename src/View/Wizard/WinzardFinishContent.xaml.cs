/*
 * A wizard's finish page whose code-behind only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using TransferUI.Utilities;
using TransferUI.ViewModel;

namespace TransferUI.View.Wizard
{
    /// <summary>
    /// WinzardFinishContent.xaml 的交互逻辑
    /// </summary>
    public partial class WinzardFinishContent : UserControl
    {
        public WinzardFinishContent()
        {
            this.InitializeComponent();
        }
    }
}
