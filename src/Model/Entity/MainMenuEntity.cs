/*
 * Plain data holder for one main menu entry. Each property reads and writes its own private field,
 * with no validation and no change notification. Defaults come from the field initialisers: the
 * file count starts Hidden, IsCalculate starts true and Distinguishedkind starts 0. The other
 * fields start as null or false.
 */
using System.Windows;

namespace TransferUI.Model.Entity
{
    /// <summary>
    /// MainMenu
    /// </summary>
    public class MainMenuEntity
    {
        public string IdentifyKey
        {
            get { return _identifyKey; }
            set { _identifyKey = value; }
        }

        public string TitleName
        {
            get { return _titleName; }
            set { _titleName = value; }
        }

        public TransferUI.Utilities.LeftTreeNodesEnum ResKeyName
        {
            get { return _resKeyName; }
            set { _resKeyName = value; }
        }

        public string MenuIcon
        {
            get { return _menuIcon; }
            set { _menuIcon = value; }
        }

        /// <summary>
        /// The count is stored as text, not a number, so whoever sets it decides its format.
        /// </summary>
        public string FilesCount
        {
            get { return _filesCount; }
            set { _filesCount = value; }
        }

        public bool SelectMenu
        {
            get { return _selectMenu; }
            set { _selectMenu = value; }
        }


        public Visibility VisibilityFileCount
        {
            get { return _visibilityFileCount; }
            set { _visibilityFileCount = value; }
        }

        public bool IsCalculate
        {
            get { return _isCalculate; }
            set { _isCalculate = value; }
        }

        public int Distinguishedkind
        {
            get
            {
                return _distinguishedkind;
            }
            set
            {
                _distinguishedkind = value;
            }
        }
        
        /// <summary>
        /// Properties and fields pair one to one, so a new property needs its own field here with
        /// any non-default starting value.
        /// </summary>
        private string _identifyKey;
        private string _titleName;
        private TransferUI.Utilities.LeftTreeNodesEnum _resKeyName;
        private string _menuIcon;
        private string _filesCount;
        private bool _selectMenu;
        private Visibility _visibilityFileCount = Visibility.Hidden;
        private bool _isCalculate = true;
        private int _distinguishedkind = 0;
    }
}
