/*
 * A plain data holder for system and product details, with eight string properties. Each one only
 * stores and returns its own backing field, with no checks, formatting or change notification. All
 * of them stay null until a caller assigns them. Any formatting, such as how free drive space is
 * written, is left to whoever sets the value.
 */
namespace TransferUI.ViewModel.WindowViewModel
{
    public class SendEmailInfo
    {
        /// <summary>
        /// The backing fields start null and only change through the matching property setters.
        /// </summary>
        private string _systemName;
        private string _systemVersion;
        private string _systemPath;
        private string _systemUser;
        /// <summary>
        /// Kept as a string, so whatever text the caller gives, units included, is stored exactly
        /// as given.
        /// </summary>
        private string _driveLetterFreeSpace;
        private string _productName;
        private string _productVersion;
        private string _productPath;

        public string SystemName 
        {
            get 
            {
                return _systemName;
            }
            set 
            {
                _systemName = value;
            }
        }
        public string SystemVersion
        {
            get
            {
                return _systemVersion;
            }
            set
            {
                _systemVersion = value;
            }
        }
        public string SystemPath
        {
            get
            {
                return _systemPath;
            }
            set
            {
                _systemPath = value;
            }
        }

        public string SystemUser
        {
            get
            {
                return _systemUser;
            }
            set
            {
                _systemUser = value;
            }
        }
        public string DriveLetterFreeSpace
        {
            get
            {
                return _driveLetterFreeSpace;
            }
            set
            {
                _driveLetterFreeSpace = value;
            }
        }
        public string ProductName
        {
            get
            {
                return _productName;
            }
            set
            {
                _productName = value;
            }
        }
        public string ProductVersion
        {
            get
            {
                return _productVersion;
            }
            set
            {
                _productVersion = value;
            }
        }
        public string ProductPath
        {
            get
            {
                return _productPath;
            }
            set
            {
                _productPath = value;
            }
        }
    }
}
