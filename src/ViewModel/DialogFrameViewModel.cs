/*
 * Holds two visibility values for a dialog frame and raises a change notification on every set,
 * even when the value is unchanged. Minimizing starts hidden, and ShowTipsCheckBox starts at the
 * enum default, Visible.
 */
using System.Windows;

namespace TransferUI.ViewModel
{
    public class DialogFrameViewModel : ViewModelBase
    {
        private Visibility _minimizedVisibility = Visibility.Hidden;

        public DialogFrameViewModel()
        {

        }

        public Visibility MinimizedVisibility
        {
            get
            {
                return _minimizedVisibility;
            }
            set
            {
                _minimizedVisibility = value;
                OnPropertyChanged("MinimizedVisibility");
            }
        }

        private Visibility _showTipsCheckBox;
        public Visibility ShowTipsCheckBox
        {
            get { return _showTipsCheckBox; }
            set
            {
                _showTipsCheckBox = value;
                OnPropertyChanged("ShowTipsCheckBox");
            }
        }
    }
}
