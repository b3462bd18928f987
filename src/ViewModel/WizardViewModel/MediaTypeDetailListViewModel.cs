/*
 * Bindable state for one entry in a wizard's media-type menu: its checkbox state, radio and check
 * button visibility, margin, icon, title, resource key and content count. Every property setter
 * except IsChlid raises PropertyChanged through ViewModelBase, so bound controls follow changes.
 * The event is raised on each set, even when the value does not change.
 */
using System.Windows;
using TransferUI.Utilities;

namespace TransferUI.ViewModel.WizardViewModel
{
    public class MediaTypeDetailListViewModel : ViewModelBase
    {
        /// <summary>
        /// The IsChlid setter raises no change notification, so a bound control sees only the value
        /// it reads when the binding is made.
        /// </summary>
        private bool _isChlid = false;
        /// <summary>
        /// 菜单子节点
        /// </summary>
        public bool IsChlid
        {
            get { return _isChlid; }
            set { this._isChlid = value; }
        }

        /// <summary>
        /// Starts enabled, so the checkbox can be clicked until this is set to false.
        /// </summary>
        private bool _isCheckBoxEnabled = true;
        /// <summary>
        /// CheckBox是否enable
        /// </summary>
        public bool IsCheckBoxEnabled
        {
            get { return _isCheckBoxEnabled; }
            set
            {
                this._isCheckBoxEnabled = value;
                // The event name must match the property name exactly, or the binding does not
                // refresh.
                base.OnPropertyChanged("IsCheckBoxEnabled");
            }
        }
        
        private bool _isCheck =false;
        /// <summary>
        /// CheckBox是否选中
        /// </summary>
        public bool IsCheck
        {
            get { return _isCheck; }
            set { this._isCheck = value;
            base.OnPropertyChanged("IsCheck");
            }
        }

        private bool _isAllSelect =false;
        public bool IsAllSelect
        {
            get { return _isAllSelect; }
            set { this._isAllSelect = value;
            base.OnPropertyChanged("IsAllSelect");
            }
        }

        /// <summary>
        /// Defaults to null until the creator assigns it.
        /// </summary>
        private string _identify=null;
        public string Identify
        {
            get { return _identify; }
            set { this._identify = value;
              base.OnPropertyChanged("Identify");
            }
        }
        private string _menuIcon= null;
        public string MenuIcon
        {
            get { return _menuIcon; }
            set { _menuIcon = value; base.OnPropertyChanged("MenuIcon"); }
        }

        private string _menuTitle= null;
        public string MenuTitle
        {
            get { return _menuTitle; }
            set { _menuTitle = value; base.OnPropertyChanged("MenuTitle"); }
        }

        /// <summary>
        /// Left uninitialised, so this starts at the enum's zero value.
        /// </summary>
        private LeftTreeNodesEnum _menuResKey;
        public LeftTreeNodesEnum MenuResKey
        {
            get { return _menuResKey; }
            set { _menuResKey = value; base.OnPropertyChanged("MenuResKey"); }
        }

        /// <summary>
        /// Held as a string, so the creator decides how the count is formatted.
        /// </summary>
        private string _contentCount=null;
        public string ContentCount
        {
            get { return _contentCount; }
            set { _contentCount = value; base.OnPropertyChanged("ContentCount"); }
        }

        /// <summary>
        /// Starts at 0 until assigned.
        /// </summary>
        private int _distinguishedkind;
        public int Distinguishedkind
        {
            get { return _distinguishedkind; }
            set { _distinguishedkind = value; base.OnPropertyChanged("Distinguishedkind"); }
        }


        /// <summary>
        /// Starts with a zero margin on all four sides.
        /// </summary>
        private Thickness _checkBoxMargin = new Thickness(0,0,0,0);
        public Thickness CheckBoxMargin
        {
            get { return _checkBoxMargin; }
            set { _checkBoxMargin = value; base.OnPropertyChanged("CheckBoxMargin"); }
        }
        /// <summary>
        /// Not initialised, so this starts as Visibility.Visible, the enum's zero value. The check
        /// button visibility below starts the same way, so both buttons show until one is hidden.
        /// </summary>
        private Visibility _isradioBtnVisibility;
        public Visibility IsradioBtnVisibility
        {
            get { return _isradioBtnVisibility; }
            set { _isradioBtnVisibility = value; base.OnPropertyChanged("IsradioBtnVisibility"); }
        }

        private Visibility _isCheckBtnVisibility;
        public Visibility IsCheckBtnVisibility
        {
            get { return _isCheckBtnVisibility; }
            set { _isCheckBtnVisibility = value; base.OnPropertyChanged("IsCheckBtnVisibility"); }
        }
    }

    
}
