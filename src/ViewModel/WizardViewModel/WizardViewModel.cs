using System.Collections.Generic;
using TransferUI.ViewModel;
using TransferUI.Utilities;
using TransferUI.View.Windows;
using TransferUI.Model;
using TransferUI.ViewModel.WizardViewModel;
using ToolsHelper;
using System.Windows;



namespace TransferUI.ViewModel.WizardViewModel
{
    /// <summary>
    /// Holds the wizard's page list and the page shown. Both constructors build the pages first,
    /// then reset the shared step manager, then show page 0.
    /// </summary>
    public class WizardViewModel : ViewModelBase
    {
        #region Property

        private ViewModelBase _currentView;
        private List<ViewModelBase> _pages;

        public bool isiTunesLib = false;

        /// <summary>
        /// Gets or sets the current ViewModel page to show
        /// </summary>
        public ViewModelBase CurrentView
        {
            get
            {
                return this._currentView;
            }
            set
            {
                this._currentView = value;
                // Raising the change lets bindings switch the displayed page.
                base.OnPropertyChanged("CurrentView");
            }
        }

        /// <summary>
        /// Gets or sets the list of currently active pages in the wizard
        /// </summary>
        public List<ViewModelBase> Pages
        {
            get
            {
                return this._pages;
            }
            set
            {
                this._pages = value;
            }
        }

        public TransferUI.View.Windows.WizardWindow WizardWindowObject;
        #endregion


        /// <summary>
        /// Create the pages that you would like to show in your wizard
        /// </summary>
        private void CreatePages(bool isiTunesLib, iWizardOpenSource iWizardOpen)
        {
            // The list is created only when null, so a later call appends to the existing pages.
            if (this.Pages == null)
            {
                this.Pages = new List<ViewModelBase>();
            }

            //Add all your pages

            //------更改导出到itunes，需要确定‘SelectExportViewModel’ 一定要完成加载。

            //选择导出类型
            if (!isiTunesLib)
            {
                this.Pages.Add(new SelectExportViewModel(this, iWizardOpen));
            }
            else
            {
                this.Pages.Add(new SelectExportViewModel(this, true, iWizardOpen));
            }

            //Finish page must be created after any and all pages containing data,
            //since it needs to go through the generated pages and look for data objects

            FinishViewModel finishpagemodel = new FinishViewModel(this);
            this.Pages.Add(finishpagemodel);
            // Its own pages are built only after it has been added, with the export page already
            // ahead of it in Pages.
            finishpagemodel.CreatePages(isiTunesLib);
        }

        /// <summary>
        /// This constructor pre creates the pages, and sets the initial button states for the Wizard.
        /// </summary>
        public WizardViewModel(TransferUI.View.Windows.WizardWindow wizardWindow, iWizardOpenSource iWizardOpen)
        {
            //When this constructor is called, create all the pages you want in your wizard
            this.CreatePages(false, iWizardOpen);
            WizardWindowObject = wizardWindow;
            //Then, set the initial CurrentView to show the first page
            WinzardStepManager.getInstence().RecordWinzardStep = WinzardStep.WinzardStartView;
            WinzardStepManager.getInstence().WinzardType = WinzardType.Winzard;
            WinzardStepManager.getInstence().RadioType = RadioType.AllMedia;
            // Pages[0] is the SelectExportViewModel that CreatePages adds first.
            this.CurrentView = this.Pages[0];
        }
        //只有ItunesLib connector object
        public WizardViewModel(TransferUI.View.Windows.WizardWindow wizardWindow, bool iTunesLib, iWizardOpenSource iWizardOpen)
        {
            isiTunesLib = iTunesLib;
            
            // Pages are built in the mode the argument gives, and the flag is stored before they
            // are built.
            this.CreatePages(iTunesLib, iWizardOpen);
            WizardWindowObject = wizardWindow; 
            WinzardStepManager.getInstence().RecordWinzardStep = WinzardStep.WinzardStartView;
            WinzardStepManager.getInstence().WinzardType = WinzardType.Winzard;
            WinzardStepManager.getInstence().RadioType = RadioType.AllMedia;
            this.CurrentView = this.Pages[0];
        }

    }
}
