/*
 * Keeps one shared object, created lazily, that other code uses to reach the main window view
 * model and two lookup tables. One table holds left-menu entry collections by key. The other holds
 * named view models grouped under an outer key. Nothing here fills the tables, so they stay null
 * until assigned.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace TransferUI.ViewModel
{
    public class DeviceViewModel
    {
        private static DeviceViewModel _instence;
        private MainWindowViewModel _mainWindowViewModel;
        private Dictionary<string, ObservableCollection<LeftMenuDetailViewModel>> _dictionaryLeftMenu;
        private Dictionary<string, Dictionary<string, ViewModelBase>> _dictionaryDeviceControl;

        /// <summary>
        /// Creates the object on the first call and returns that same object on every later call.
        /// </summary>
        public static DeviceViewModel getInstence() 
        {
            if (_instence == null) 
            {
                _instence = new DeviceViewModel();
                return _instence;
            }
            return _instence;        
        
        }

        public MainWindowViewModel MainWindowViewModel 
        {
            get { return _mainWindowViewModel; }
            set { _mainWindowViewModel = value; }
        }

        public Dictionary<string, ObservableCollection<LeftMenuDetailViewModel>> DictionaryLeftMenu 
        {
            get { return _dictionaryLeftMenu; }
            set { _dictionaryLeftMenu = value; }
        }

        public Dictionary<string, Dictionary<string, ViewModelBase>> DictionaryDeviceControl
        {
            get { return _dictionaryDeviceControl; }
            set { _dictionaryDeviceControl = value; }
        }
      

    }
}
