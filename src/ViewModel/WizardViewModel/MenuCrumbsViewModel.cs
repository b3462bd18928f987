/*
 * Holds a menu title string and calls OnPropertyChanged with "MenuTitle" each time the title is
 * assigned.
 */
namespace TransferUI.ViewModel.WizardViewModel
{
    public class MenuCrumbsViewModel : ViewModelBase
    {
        private string _menuTitle;
        public string MenuTitle
        {
            get
            {
                return _menuTitle;
            }
            set
            {
                _menuTitle = value;
                // Runs on every assignment, including when the new value equals the old one.
                OnPropertyChanged("MenuTitle");
            }
        }
    }
}
