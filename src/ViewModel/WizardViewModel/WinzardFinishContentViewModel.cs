/*
 * Backs the final wizard page, whose mode (PC folder or iTunes library) is read from the
 * WinzardStepManager singleton. The constructor runs LoadShowContent, which picks the panel to
 * show, resolves export paths from saved Settings with fallbacks to defaults, saves them back and
 * formats free-space text for each drive. The two radio commands switch toiTunesType between
 * "default" and "other" and enable or disable the custom-path controls. SelectExportPath opens a
 * folder dialog and updates the free space and settings for whichever mode is active. ExportPath
 * is shared by both modes and holds the most recently resolved or chosen folder.
 */
using System;
using System.Windows;
using System.Windows.Input;
using TransferUI.Properties;
using TransferUI.Utilities;
using IPhoneConnector;
using System.Windows.Forms;
using System.Windows.Controls;
using TransferUI.View.Windows;
using iTunesAnalyze.Util;
using TransferUI.View;
using TransferUI.Controls;
using System.Management;

namespace TransferUI.ViewModel.WizardViewModel
{
    public class WinzardFinishContentViewModel : ViewModelBase
    {                      
        string _exportPath = "";
        string _exportToiTunesPath = "";
        string _selectToiTunesDefaultPath = "";
        string _exportToiTunesOtherPath = "";
               
        Visibility _toPCPanelVisibility = Visibility.Collapsed;
        /// <summary>
        /// When left unset, this field is Visibility.Visible (the enum's zero value), while the PC
        /// panel starts Collapsed; LoadShowContent overwrites both in its two cases.
        /// </summary>
        Visibility _toiTunesPanelVisibility;
        bool _isSelectTextEnabled = false;
        bool _isSelectButtonEnabled = false;

        string _freeSpaceContent = "";
        string _selectFreeSpaceContent = "";
        string _topcDefaultPath = "";
        string _topcFreeSpaceContent = "";

        ICommand _selectExportPathCommand = null;
        ICommand _radioToiTunesDefaultCommand;
        ICommand _radioToiTunesOtherCommand;

        /// <summary>
        /// Holds "default" or "other", set by LoadShowContent and RadioToiTunes; as a plain field
        /// it raises no change notification.
        /// </summary>
        public string toiTunesType = "";

        /// <summary>
        /// In PC mode this is the target folder; in iTunes mode GetDefaultPathAndFreeSpace sets it
        /// to the "other" path.
        /// </summary>
        public string ExportPath
        {
            get { return _exportPath; }
            set
            {
                _exportPath = value;
                base.OnPropertyChanged("ExportPath");
            }
        }

        public string ExportToiTunesPath
        {
            get { return _exportToiTunesPath; }
            set
            {
                _exportToiTunesPath = value;
                base.OnPropertyChanged("ExportToiTunesPath");
            }
        }
        public string SelectToiTunesDefaultPath
        {
            get { return _selectToiTunesDefaultPath; }
            set
            {
                _selectToiTunesDefaultPath = value;
                base.OnPropertyChanged("SelectToiTunesDefaultPath");
            }
        }

        public string ExportToiTunesOtherPath
        {
            get { return _exportToiTunesOtherPath; }
            set
            {
                _exportToiTunesOtherPath = value;
                base.OnPropertyChanged("ExportToiTunesOtherPath");
            }
        }

        public Visibility ToPCPanelVisibility
        {
            get { return _toPCPanelVisibility; }
            set
            {
                _toPCPanelVisibility = value;
                base.OnPropertyChanged("ToPCPanelVisibility");
            }
        }
        public Visibility ToiTunesPanelVisibility
        {
            get { return _toiTunesPanelVisibility; }
            set
            {
                _toiTunesPanelVisibility = value;
                base.OnPropertyChanged("ToiTunesPanelVisibility");
            }
        }

        public bool IsSelectTextEnabled
        {
            get { return _isSelectTextEnabled; }
            set
            {
                _isSelectTextEnabled = value;
                base.OnPropertyChanged("IsSelectTextEnabled");
            }
        }
        public bool IsSelectButtonEnabled
        {
            get { return _isSelectButtonEnabled; }
            set
            {
                _isSelectButtonEnabled = value;
                base.OnPropertyChanged("IsSelectButtonEnabled");
            }
        }

        public string FreeSpaceContent
        { 
            get { return _freeSpaceContent; }
            set
            {
                _freeSpaceContent = value;
                base.OnPropertyChanged("FreeSpaceContent");
            }
        }

        public string SelectFreeSpaceContent
        {
            get { return _selectFreeSpaceContent; }
            set
            {
                _selectFreeSpaceContent = value;
                base.OnPropertyChanged("SelectFreeSpaceContent");
            }
        }

        public string TopcDefaultPath
        {
            get { return _topcDefaultPath; }
            set
            {
                _topcDefaultPath = value;
                base.OnPropertyChanged("TopcDefaultPath");
            }
        }

        public string TopcFreeSpaceContent
        {
            get { return _topcFreeSpaceContent; }
            set
            {
                _topcFreeSpaceContent = value;
                base.OnPropertyChanged("TopcFreeSpaceContent");
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand that calls SelectExportPath.
        /// </summary>
        public ICommand SelectExportPathCommand
        {
            get
            {
                return new RelayCommand(param => this.SelectExportPath());
            }
            set
            {
                _selectExportPathCommand = value;
            }
        }

        /// <summary>
        /// The literal passed here must match the "default" comparison inside RadioToiTunes.
        /// </summary>
        public ICommand RadioToiTunesDefaultCommand
        {
            get
            {
                return new RelayCommand(param => this.RadioToiTunes("default"));
            }
            set
            {
                _radioToiTunesDefaultCommand = value;
                OnPropertyChanged("RadioToiTunesDefaultCommand");
            }
        }

        public ICommand RadioToiTunesOtherCommand
        {
            get
            {
                // Any string other than "default" takes the custom-path branch of RadioToiTunes.
                return new RelayCommand(param => this.RadioToiTunes("other"));
            }
            set
            {
                _radioToiTunesOtherCommand = value;
                OnPropertyChanged("RadioToiTunesOtherCommand");
            }
        }

        public WinzardFinishContentViewModel()
        {
            LoadShowContent();
        }

        public void LoadShowContent()
        {
            // The mode is read each time LoadShowContent runs, so the panels reflect the manager's
            // state at that moment.
            WinzardType type = WinzardStepManager.getInstence().WinzardType;
            switch (type)
            {
                case WinzardType.PC_Folder:
                    TopcDefaultPath = CommonTool.GetExportDefaultPath();
                    string path = Settings.Default.WinzardToPcPath;
                    string driveletter = "";
                    // A saved WinzardToPcPath wins; null or empty falls back to the export default
                    // folder.
                    if (string.IsNullOrEmpty(path))
                    {
                        ExportPath = TopcDefaultPath;
                        driveletter = GetDriveletterName(TopcDefaultPath);
                    }
                    else
                    {
                        ExportPath = path;
                        driveletter = GetDriveletterName(path);
                    }
                    // Writing the resolved path back means the setting holds the default after the
                    // first run, even if the user never picks a folder.
                    Settings.Default.WinzardToPcPath = ExportPath;
                    Settings.Default.Save();
                    // The free space is looked up for the drive root only; for example
                    // "D:\\Export" is checked as "D:\\".
                    string availableFreeSpace = CheckAvailableFreeSpace(CommonTool.GetAvailableFreeSpace(driveletter));
                    TopcFreeSpaceContent = string.Format(LanguageResManager.GetResourceValue("Message_iWizard_FreeSpace"), driveletter, availableFreeSpace);
                    ToiTunesPanelVisibility = Visibility.Collapsed;
                    ToPCPanelVisibility = Visibility.Visible;
                    break;
                case WinzardType.iTunes_Library:
                    toiTunesType = "default";
                    ToiTunesPanelVisibility = Visibility.Visible;
                    ToPCPanelVisibility = Visibility.Collapsed;
                    // The path is the iTunes music folder plus the iTunes Media suffix; for
                    // example "D:\\Music" becomes "D:\\Music\\iTunes\\iTunes Media".
                    string defaultitunesmusicpath = UtilTool.ReadiTunesMuiscFolder() + "\\iTunes\\iTunes Media";
                    if (!string.IsNullOrEmpty(defaultitunesmusicpath))
                    {
                        ExportToiTunesPath = defaultitunesmusicpath;
                        Settings.Default.WinzardToiTunesPath = defaultitunesmusicpath;
                        Settings.Default.Save();
                    }
                    // This must run before GetDefaultPathAndFreeSpace, which seeds the other path
                    // only when this property is still empty.
                    ExportToiTunesOtherPath = Settings.Default.WinzardToiTunesOtherPath;
                    GetDefaultPathAndFreeSpace(defaultitunesmusicpath);
                    break;
            }
        }

        /// <summary>
        /// Formats FreeSpaceContent for the default iTunes drive. It then resolves the "other" path
        /// (saved setting or export default) into ExportPath and formats SelectFreeSpaceContent for
        /// that path's drive.
        /// </summary>
        private void GetDefaultPathAndFreeSpace(string exportpath)
        {
            string iTunesDefaultDrive = GetDriveletterName(exportpath);
            string itunesdefaultSpace = CheckAvailableFreeSpace(CommonTool.GetAvailableFreeSpace(iTunesDefaultDrive));
            FreeSpaceContent = string.Format(LanguageResManager.GetResourceValue("Message_iWizard_FreeSpace"), iTunesDefaultDrive, itunesdefaultSpace);
            SelectToiTunesDefaultPath = CommonTool.GetExportDefaultPath();
            string otherpath = Settings.Default.WinzardToiTunesOtherPath;
            string itunesotherDrive = "";
            if (string.IsNullOrEmpty(otherpath))
            {
                ExportPath = SelectToiTunesDefaultPath;
                itunesotherDrive = GetDriveletterName(SelectToiTunesDefaultPath);
            }
            else
            {
                ExportPath = otherpath;
                itunesotherDrive = GetDriveletterName(otherpath);
            }
            // Because ExportToiTunesOtherPath was just loaded from the same setting as otherpath,
            // this branch runs exactly when that setting was empty, and it stores the fallback so
            // later loads find it.
            if (string.IsNullOrEmpty(ExportToiTunesOtherPath))
            {
                ExportToiTunesOtherPath = ExportPath;
                Settings.Default.WinzardToiTunesOtherPath = ExportPath;
                Settings.Default.Save();
            }
            string itunesotherSpace = CheckAvailableFreeSpace(CommonTool.GetAvailableFreeSpace(itunesotherDrive));
            SelectFreeSpaceContent = string.Format(LanguageResManager.GetResourceValue("Message_iWizard_FreeSpace"), itunesotherDrive, itunesotherSpace);         
        }

        /// <summary>
        /// Returns the first character plus ":\\" when a colon appears after index 0; otherwise it
        /// returns "C:\\". For example, "E:\\Export" gives "E:\\", while "" or "\\\\server\\share"
        /// gives "C:\\". Only one character is kept, so a single-letter drive at the start of the
        /// path is assumed.
        /// </summary>
        string GetDriveletterName(string path)
        {
            string rootPath = "C:\\";
            if (!string.IsNullOrEmpty(path) && path.IndexOf(":") > 0)
            {
                rootPath = path.Substring(0, 1) + ":\\";
            }
            return rootPath;
        }

        #region 选择路径，检查可用空间
        /// <summary>
        /// Maps a null or empty free-space result to "0 B", so the formatted message never shows a
        /// blank amount.
        /// </summary>
        private string CheckAvailableFreeSpace(string AvailableFreeSpace)
        {
            if (string.IsNullOrEmpty(AvailableFreeSpace))
            {
                return "0 B";
            }
            return AvailableFreeSpace;
        }

        /// <summary>
        /// "default" recomputes the iTunes Media path, saves it and locks the custom-path text box
        /// and button. Any other value unlocks them and reloads the other path from settings.
        /// ExportPath is left untouched either way.
        /// </summary>
        private void RadioToiTunes(string ExportType)
        {
            toiTunesType = ExportType;
            if (ExportType == "default")
            {
                // 恢复到默认选中的那个路径
                string defaultitunesmusicpath = UtilTool.ReadiTunesMuiscFolder() + "\\iTunes\\iTunes Media";
                if (!string.IsNullOrEmpty(defaultitunesmusicpath))
                {
                    Settings.Default.WinzardToiTunesPath = defaultitunesmusicpath;
                    Settings.Default.Save();
                }
                IsSelectTextEnabled = false;
                IsSelectButtonEnabled = false;
                ExportToiTunesPath = defaultitunesmusicpath;
            }
            else
            {
                IsSelectTextEnabled = true;
                IsSelectButtonEnabled = true;
                ExportToiTunesOtherPath = Settings.Default.WinzardToiTunesOtherPath;
            }
        }

        private void SelectExportPath()
        {
            // A null or empty result from the dialog leaves all properties and settings unchanged.
            string SelectPath = CommonTool.folderDialog();
            if (!string.IsNullOrEmpty(SelectPath))
            {
                WinzardType type = WinzardStepManager.getInstence().WinzardType;
                string driveletter = GetDriveletterName(SelectPath);
                // The drive and free space are computed once before the switch and reused by
                // whichever mode branch runs.
                string availableFreeSpace = CheckAvailableFreeSpace(CommonTool.GetAvailableFreeSpace(driveletter));
                switch (type)
                {
                    case WinzardType.PC_Folder:
                        TopcFreeSpaceContent = string.Format(LanguageResManager.GetResourceValue("Message_iWizard_FreeSpace"), driveletter, availableFreeSpace);
                        // PC mode stores only the setting here; the shown path updates through
                        // ExportPath at the end.
                        Settings.Default.WinzardToPcPath = SelectPath;
                        break;
                    case WinzardType.iTunes_Library:
                        SelectFreeSpaceContent = string.Format(LanguageResManager.GetResourceValue("Message_iWizard_FreeSpace"), driveletter, availableFreeSpace);
                        Settings.Default.WinzardToiTunesOtherPath = SelectPath;
                        // iTunes mode also updates the bound other-path property, so the custom
                        // text box shows the new folder.
                        ExportToiTunesOtherPath = SelectPath;
                        break;
                }
                // A single Save after the switch persists whichever setting the active branch
                // changed; ExportPath is set last in both modes.
                Settings.Default.Save();
                ExportPath = SelectPath;
            }
        }
        #endregion
    }
}
