/*
 * Backs a window that lists applications needing installation. The constructor copies the caller's
 * items into an observable collection for the view to bind to. Title, image path and three button
 * visibilities raise change notifications when set.
 */
using System.Collections.Generic;
using TransferUI.ViewModel.ControlViewModel;
using System.Windows;
using System.Collections.ObjectModel;

namespace TransferUI.ViewModel.WindowViewModel
{
    public class AppNeedInstallCategoryViewModel:ViewModelBase
    {
        private string _title = "";

        /// <summary>
        /// All three buttons start collapsed, so none shows until a caller sets its property.
        /// </summary>
        private Visibility _continueVisual = Visibility.Collapsed;
        private Visibility _cancelVisual = Visibility.Collapsed;
        private Visibility _okVisual = Visibility.Collapsed;

        private ObservableCollection<ApplicationItemViewModel> _allNeedInstallMenuItems = new ObservableCollection<ApplicationItemViewModel>();
        private List<ApplicationItemViewModel> _menuItems;

        
        private string _exportToImage = @"/Resources/Image/ExportSelection/qt_from_itunes.png";
        /// <summary>
        /// A null list makes the loop in InitMenuItem throw. The collection field is initialised
        /// before this body runs, so the loop can add to it.
        /// </summary>
        public AppNeedInstallCategoryViewModel(List<ApplicationItemViewModel> menuItems)
        {
            _menuItems = menuItems;
            InitMenuItem();
        }
        
        #region Properties

        public string Title { get { return this._title; } set { this._title = value; base.OnPropertyChanged("Title"); } }
        public string ExportToImage { get { return this._exportToImage; } set { this._exportToImage = value; base.OnPropertyChanged("ExportToImage"); } }
        public Visibility ContinueVisual { get { return this._continueVisual; } set { this._continueVisual = value; base.OnPropertyChanged("ContinueVisual"); } }
        public Visibility CancelVisual { get { return this._cancelVisual; } set { this._cancelVisual = value; base.OnPropertyChanged("CancelVisual"); } }
        public Visibility OkVisual { get { return this._okVisual; } set { this._okVisual = value; base.OnPropertyChanged("OkVisual"); } }
        #endregion

        #region Methods

        /// <summary>
        /// Adds the same item objects in order, not copies. Later changes to the caller's list are
        /// not reflected.
        /// </summary>
        private void InitMenuItem()
        {
            foreach (ApplicationItemViewModel item in _menuItems)
            {
                AllNeedInstallMenuItems.Add(item);
            }
        }
        #endregion

        #region Wrapper

        /// <summary>
        /// Replacing the collection notifies the view.
        /// </summary>
        public ObservableCollection<ApplicationItemViewModel> AllNeedInstallMenuItems { get { return this._allNeedInstallMenuItems; } set { this._allNeedInstallMenuItems = value; base.OnPropertyChanged("AllNeedInstallMenuItems"); } }

        #endregion


    }
}
