using System.Windows;
using System.Windows.Controls;

namespace TransferUI.View.Wizard
{
    /// <summary>
    /// 选择导出目标视图
    /// </summary>
    public partial class SelectExportView : UserControl
    {
        public SelectExportView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on load: with no iTunes button visible, the left gap is dropped so the buttons stay
        /// centred. It also gives the view model a reference to this view.
        /// </summary>
        private void toPc_Loaded(object sender, RoutedEventArgs e)
        {
            TransferUI.ViewModel.WizardViewModel.SelectExportViewModel viewModel = this.DataContext as TransferUI.ViewModel.WizardViewModel.SelectExportViewModel;
            if (viewModel != null)
            {
                if (viewModel.ToiTunesLibVisibility == Visibility.Collapsed)
                {
                    toPc.Margin = new Thickness(0);
                }
                else
                {
                    toPc.Margin = new Thickness(25, 0, 0, 0);
                }
                viewModel._selectExportObj = this;
            }
        }
    }
}
