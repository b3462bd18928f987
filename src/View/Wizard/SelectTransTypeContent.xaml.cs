/*
 * On load, hands the SelectTransTypeViewModel in DataContext a reference to this control; any
 * other DataContext is ignored. Because this runs on Loaded, the reference exists only once the
 * control has loaded, and a DataContext set later is picked up only on a new load.
 */
using System.Windows;
using System.Windows.Controls;
using TransferUI.ViewModel.WizardViewModel;

namespace TransferUI.View.Wizard
{
    /// <summary>
    /// Interaction logic for SelectTransTypeContent.xaml
    /// </summary>
    public partial class SelectTransTypeContent : UserControl
    {
        public SelectTransTypeContent()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SelectTransTypeViewModel selectTransTypeViewModelVo = this.DataContext as SelectTransTypeViewModel;
            if(selectTransTypeViewModelVo != null)
            {
                selectTransTypeViewModelVo._selectTransTypeContent = this;
            }
        }
    }
}
