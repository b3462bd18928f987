/*
 * Backs the wizard step where the user picks what to transfer: all media, one playlist, or a media
 * type. One constructor counts the tracks on the device named by
 * WinzardStepManager.DeviceIdentity. The other counts the tracks in the library from CommoniTunes
 * and sets _isiTunesLib. Both render the count into AllMediaContent, and LoadTipsMessage then
 * fills the localized titles and hints for the wizard's current target type. Each radio command
 * calls SetTransType, which enables or clears the dependent checkboxes, switches the buttons of
 * the shared FinishViewModel and stores the choice in the WinzardStepManager singleton.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows;

using TransferUI.Utilities;
using TransferUI.View.Wizard;
using iTunesAnalyze.Entity;
using iTunesAnalyze.LibraryAnalyze;
using ToolsHelper;
using ToolsHelper.RegisterInfo;
using CalrivioPodLib;
using CalrivioPodLib.Databinding;
using CalrivioPodLib.Parsers.iTunesDB;
using CalrivioPodLib.CPod;

namespace TransferUI.ViewModel.WizardViewModel
{
    public class SelectTransTypeViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only by the two-argument constructor; it selects the iTunesMediaType command value
        /// and the library-specific wording in LoadTipsMessage.
        /// </summary>
        bool _isiTunesLib = false;

        /// <summary>
        /// Supplied by the constructors and changed by SetTransType, which toggles its Next,
        /// checkbox and transfer-button visibility, so it must be non-null before any radio command
        /// fires.
        /// </summary>
        FinishViewModel _finishvm = null;
		public SelectTransTypeContent _selectTransTypeContent = null;

        #region Field
        /// <summary>
        /// Enable flags paired with IsCheckPlayList and IsCheckRatingList. They start true and are
        /// cleared by ClearOtherCheckBox(false) or by choosing a playlist or media type on a
        /// non-PC-folder target.
        /// </summary>
        bool _isCheckPlayListEnabled = true;
        bool _isCheckRatingPlayCountEnabled = true;

        /// <summary>
        /// Check and enable state of the rating option under the playlist choice and under the
        /// media-type choice; SetTransType enables only the one that matches the chosen radio.
        /// </summary>
        bool _isCheckPlaylistRating = false;
        bool _isEnabledPlaylistRating = false;
        bool _isCheckMediaTypeRating = false;
        bool _isEnabledMediaTypeRating = false;

        /// <summary>
        /// IsCheckPlayList and IsCheckRatingList are reset to false only by SetTransType's playlist
        /// and media-type branches; ClearOtherCheckBox leaves them alone.
        /// </summary>
        bool _isRaidoPlayList = false;
        bool _isCheckPlayList = false;
        bool _isCheckRatingList = false;

        bool _isCheckMediaType = false;

        /// <summary>
        /// These start Visible and Collapsed. LoadTipsMessage sets both to Hidden for a PC folder
        /// target, which keeps their layout space, and to Visible for other targets.
        /// </summary>
        Visibility _allMediaPanel = Visibility.Visible;
        Visibility _playlistCheckPanel = Visibility.Collapsed;

        ICommand _allMediaRadioCommand = null;

        ICommand _playlistRadioCommand = null;

        ICommand _mediaTypeRadioCommand = null;

        #endregion

        #region Properties
		public bool IsCheckPlayListEnabled
		{
			get { return _isCheckPlayListEnabled; }
			set { _isCheckPlayListEnabled = value; 
		        OnPropertyChanged("IsCheckPlayListEnabled");
			}
		}

		public bool IsCheckRatingPlayCountEnabled
		{
			get { return _isCheckRatingPlayCountEnabled; }
			set { _isCheckRatingPlayCountEnabled = value; 
		        OnPropertyChanged("IsCheckRatingPlayCountEnabled");
			}
		}

		public bool IsCheckPlaylistRating
		{
            get { return _isCheckPlaylistRating; }
            set
            {
                _isCheckPlaylistRating = value;
                OnPropertyChanged("IsCheckPlaylistRating");
            }
        }

        public bool IsEnabledPlaylistRating
        {
            get { return _isEnabledPlaylistRating; }
            set
            {
                _isEnabledPlaylistRating = value;
                OnPropertyChanged("IsEnabledPlaylistRating");
            }
        }

		public bool IsCheckMediaTypeRating
		{
            get { return _isCheckMediaTypeRating; }
            set
            {
                _isCheckMediaTypeRating = value;
                OnPropertyChanged("IsCheckMediaTypeRating");
            }
        }

		public bool IsEnabledMediaTypeRating
		{
            get { return _isEnabledMediaTypeRating; }
            set
            {
                _isEnabledMediaTypeRating = value;
                OnPropertyChanged("IsEnabledMediaTypeRating");
            }
        }
        
        /// <summary>
        /// Hint texts under each radio option, filled by LoadTipsMessage and empty until it runs.
        /// </summary>
        private string _allMediaTips = "";
        public string AllMediaTips
        {
            get { return _allMediaTips; }
            set
            {
                _allMediaTips = value;
                OnPropertyChanged("AllMediaTips");
            }
        }

        private string _playlistTips = "";
        public string PlaylistTips
        {
            get { return _playlistTips; }
            set
            {
                _playlistTips = value;
                OnPropertyChanged("PlaylistTips");
            }
        }

        private string _mediaTypeTips = "";
        public string MediaTypeTips
        {
            get { return _mediaTypeTips; }
            set
            {
                _mediaTypeTips = value;
                OnPropertyChanged("MediaTypeTips");
            }
        }

        /// <summary>
        /// Starts true, while the other two radio flags start false; this class never writes it
        /// after construction.
        /// </summary>
        bool _isCheckAllMedia = true;
        public bool IsCheckAllMedia
        {
            get { return _isCheckAllMedia; }
            set
            {
                _isCheckAllMedia = value;
                OnPropertyChanged("IsCheckAllMedia");
            }
        }

        public bool IsRaidoPlayList
        {
            get { return _isRaidoPlayList; }
            set
            {
                _isRaidoPlayList = value;
                OnPropertyChanged("IsRaidoPlayList");
            }
        }

		public bool IsCheckPlayList
		{
			get { return _isCheckPlayList; }
			set
			{
				_isCheckPlayList = value;
				OnPropertyChanged("IsCheckPlayList");
			}
		}

        public bool IsCheckRatingList
        {
            get { return _isCheckRatingList; }
            set
            {
                _isCheckRatingList = value;
                OnPropertyChanged("IsCheckRatingList");
            }
        }

		public bool IsCheckMediaType
		{
			get { return _isCheckMediaType; }
            set
            {
                _isCheckMediaType = value;
                OnPropertyChanged("IsCheckMediaType");
            }
		}

		/// <summary>
		/// Filled by a constructor with the formatted item count; it stays empty if the device or
		/// its track list cannot be found.
		/// </summary>
		private string _allMediaContent = "";
        public string AllMediaContent
        {
            get { return _allMediaContent; }
            set
            {
                _allMediaContent = value;
                OnPropertyChanged("AllMediaContent");
            }
        }

        private string _playlistName = "";
        public string PlaylistName
        {
            get { return _playlistName; }
            set
            {
                _playlistName = value;
                OnPropertyChanged("PlaylistName");
            }
        }

        private string _mediaTypeName = "";
        public string MediaTypeName
        {
            get { return _mediaTypeName; }
            set
            {
                _mediaTypeName = value;
                OnPropertyChanged("MediaTypeName");
            }
        }

		public Visibility AllMediaPanel
		{
			get{ return _allMediaPanel;}
			set
			{
				_allMediaPanel = value;
                OnPropertyChanged("AllMediaPanel");
			}
		}
 
		public Visibility PlaylistCheckPanel
		{
			get{ return _playlistCheckPanel;}
			set
			{
				_playlistCheckPanel = value;
                OnPropertyChanged("PlaylistCheckPanel");
			}
		}

		/// <summary>
		/// Checkbox captions. LoadTipsMessage sets them, together with PlaylistTipsCheck, for
		/// library and device targets but leaves them untouched for a PC folder.
		/// </summary>
		private string _allMediaPlaylistsCheck = "";
        public string AllMediaPlaylistsCheck
        {
            get { return _allMediaPlaylistsCheck; }
            set
            {
                _allMediaPlaylistsCheck = value;
                OnPropertyChanged("AllMediaPlaylistsCheck");
            }
        }

		private string _allMediaPlaycountsCheck = "";
        public string AllMediaPlaycountsCheck
        {
            get { return _allMediaPlaycountsCheck; }
            set
            {
                _allMediaPlaycountsCheck = value;
                OnPropertyChanged("AllMediaPlaycountsCheck");
            }
        }
			
        private string _playlistTipsCheck = "";
        public string PlaylistTipsCheck
        {
			get { return _playlistTipsCheck; }
            set
            {
				_playlistTipsCheck = value;
                OnPropertyChanged("PlaylistTipsCheck");
            }
        }

		/// <summary>
		/// The default matches the margin that LoadTipsMessage reapplies for non-PC-folder targets;
		/// PC folder targets switch to 7 above and 7 below.
		/// </summary>
		Thickness _playlistThickness = new Thickness(0, 18, 0, 0);
		public Thickness PlaylistThickness
		{
			get { return _playlistThickness; }
			set
            {
				_playlistThickness = value;
                OnPropertyChanged("PlaylistThickness");
            }
		}

		public ICommand AllMediaRadioCommand
		{
			// Each read builds a new RelayCommand that ignores its parameter and always calls
			// SetTransType with AllMedia.
			get
			{
					return 
					new RelayCommand(param => this.SetTransType(RadioType.AllMedia));
			}
			
			set{_allMediaRadioCommand = value;}
		}

		public ICommand PlaylistRadioCommand 
		{
			get
			{
				return 
						new RelayCommand(param => this.SetTransType(RadioType.Playlist));
			}
			
			set{_playlistRadioCommand = value;}
		}

		public ICommand MediaTypeRadioCommand 
		{
			get
			{
                // Decided at each read from _isiTunesLib, so a library source reports
                // iTunesMediaType and a device source reports MediaType.
                if (_isiTunesLib)
                {
                    return
					new RelayCommand(param => this.SetTransType(RadioType.iTunesMediaType));
                }

                return
					new RelayCommand(param => this.SetTransType(RadioType.MediaType));
			}
			
			set{_mediaTypeRadioCommand = value;}
		}


        #endregion

        string GetAllMediaTotalResourceValue()
        {
            // The returned text is a composite format string; the constructors fill {0} with a
            // count followed by the singular or plural unit word.
            SoftwareInfo.getInstence();
            string value = LanguageResManager.GetResourceValue("iWizard_AllMedia_TotalTitle");
            return value;
        }

        #region 

        /// <summary>
        /// Device-source constructor, which leaves _isiTunesLib false.
        /// </summary>
        public SelectTransTypeViewModel(FinishViewModel finishvm)
        {
            _finishvm = finishvm;

            // Uses DeviceIdentity, while LoadTipsMessage reads SelectDeviceIdentity for the device
            // name; an empty value leaves AllMediaContent at its empty default.
            string serialnumber = WinzardStepManager.getInstence().DeviceIdentity;

            if (!string.IsNullOrEmpty(serialnumber))
            {
                IPod ci = CIPodManager.getInstence().GetCIPodByKey(serialnumber);

                DataBoundList<CalrivioPodLib.Parsers.iTunesDB.Track> tracks = null;

                // A missing device or track list leaves tracks null, which skips the count below
                // and keeps AllMediaContent empty.
                if (ci != null)
                {
                    if (ci.Tracks != null)
                    {
                        tracks = ci.Tracks.BindingList;
                    }
                }

                List<CalrivioPodLib.Parsers.iTunesDB.Track> list = null;
                if (tracks != null)
                {
                    // Entries with MediaType Podcast2, iTunesU2 or TVPodcast are excluded, so a
                    // device holding 10 tracks of which 3 have those types shows 7.
                    list = tracks.FindAll(t => {
                            return t.MediaType != MediaType.Podcast2
                            && t.MediaType != MediaType.iTunesU2
                            && t.MediaType != MediaType.TVPodcast;
                        });

                    string s = GetAllMediaTotalResourceValue();

                    if (list != null)
                    {
                        // Only counts above one take the plural word: 7 gives "7 " plus
                        // iWizard_items, while 1 gives "1 " plus iWizard_item.
                        if (list.Count > 1)
                            AllMediaContent = string.Format(s, list.Count + " " + LanguageResManager.GetResourceValue("iWizard_items"));
                        else
                            AllMediaContent = string.Format(s, list.Count + " " + LanguageResManager.GetResourceValue("iWizard_item"));
                    }
                    else
                    {
                        AllMediaContent = string.Format(s, "0 " + LanguageResManager.GetResourceValue("iWizard_item"));
                    }
                }
            }
        }

        /// <summary>
        /// Library-source constructor. IsiTunesLib is stored so that MediaTypeRadioCommand and
        /// LoadTipsMessage pick the library variants.
        /// </summary>
        public SelectTransTypeViewModel(FinishViewModel finishvm, bool IsiTunesLib)
        {
            _isiTunesLib = IsiTunesLib;
            _finishvm = finishvm;

           // Follows the same wording rule as the device constructor: 0 and 1 take the singular
           // word, and 2 or more take the plural.
           int mediaCount = LoadiTunesLibMediaItems();

           SoftwareInfo.getInstence();
           string s = GetAllMediaTotalResourceValue();

           string item = LanguageResManager.GetResourceValue("iWizard_item");
           string items = LanguageResManager.GetResourceValue("iWizard_items");
           if (mediaCount != 0)
           {
               if (mediaCount > 1)
                   AllMediaContent = string.Format(s, mediaCount + " " + items);
               else
                   AllMediaContent = string.Format(s, mediaCount + " " + item);
           }
           else
           {
               AllMediaContent = string.Format(s, "0 " + item);
           }
        }

        int LoadiTunesLibMediaItems()
        {
            // Stays 0 when the library object is null, which the constructor renders as "0 " plus
            // the singular word.
            int mediaCount = 0;

            Library library = CommoniTunes.getInstence(false).Library;

            if (library != null)
            {
                List<iTunesAnalyze.Entity.Track> list = library.Tracks;
                // Counts only media-file tracks that are not books and not TVPodcast. For example,
                // 50 media-file tracks that include 4 books and 2 TV podcasts give 44.
                List<iTunesAnalyze.Entity.Track> tracks = list.FindAll(t => { return t.IsMediaFile && !t.IsBooks && t.MediaType != MediaType.TVPodcast; });
                mediaCount = tracks.Count;
            }

            return mediaCount;
        }
        #endregion

        public void LoadTipsMessage()
        {
            SoftwareInfo.getInstence();

            // Must run after a constructor has set _isiTunesLib, because the PC folder and device
            // branches pick their text from it.
            WinzardType type = WinzardStepManager.getInstence().WinzardType;
            if (type == WinzardType.PC_Folder)
            {
                // Disables the all-media checkboxes and disables and unchecks both rating options
                // before the texts are set.
                ClearOtherCheckBox(false);
                if (_isiTunesLib)
                {
                    AllMediaTips = LanguageResManager.GetResourceValue("iWizard_AllMedia_iTunesLib_Remark");
                }
                else
                {
                    AllMediaTips = LanguageResManager.GetResourceValue("iWizard_AllMedia_Devices_Remark");
                }

                PlaylistTips = LanguageResManager.GetResourceValue("iWizard_Playlist_PCFolder_Remark");
                PlaylistName = LanguageResManager.GetResourceValue("iWizard_Playlist_PCFolder_Title");
                MediaTypeName = LanguageResManager.GetResourceValue("iWizard_MediaType_PCFolder_Title");
                MediaTypeTips = LanguageResManager.GetResourceValue("iWizard_MediaType_PCFolder_Remark");

                // Hidden hides the panels but keeps their layout space; the margin drops from 18
                // to 7 above and adds 7 below.
                PlaylistThickness = new Thickness(0, 7, 0, 7);
                AllMediaPanel = Visibility.Hidden;
                PlaylistCheckPanel = Visibility.Hidden;
            }
            else if (type == WinzardType.iTunes_Library)
            {
                // Library target: no device name is involved, and both checkbox panels are shown
                // and enabled.
                MediaTypeTips = LanguageResManager.GetResourceValue("iWizard_MediaType_iTunesLibrary_Remark");
                // The inner resource is the value substituted into {0} of the outer format string.
                AllMediaTips = string.Format(LanguageResManager.GetResourceValue("iWizard_AllMedia_Remark"), LanguageResManager.GetResourceValue("Message_iwizard_ituneslib"));
                PlaylistTips = LanguageResManager.GetResourceValue("iWizard_Playlist_iTunesLibrary_Remark");
                PlaylistName = LanguageResManager.GetResourceValue("iWizard_Playlist_iTunesLibrary_Title");
                PlaylistTipsCheck = LanguageResManager.GetResourceValue("iWizard_Playlist_iTunesLibrary_CheckBoxContent");
                MediaTypeName = LanguageResManager.GetResourceValue("iWizard_MediaType_iTunesLibrary_Title");
                AllMediaPlaylistsCheck = LanguageResManager.GetResourceValue("iWizard_AllMedia_Playlists_CheckBoxContent");
                AllMediaPlaycountsCheck = LanguageResManager.GetResourceValue("iWizard_AllMedia_RatingsPlaycounts_CheckBoxContent");

                PlaylistThickness = new Thickness(0, 18, 0, 0);
                AllMediaPanel = Visibility.Visible;
                PlaylistCheckPanel = Visibility.Visible;

                IsCheckPlayListEnabled = true;
                IsCheckRatingPlayCountEnabled = true;
            }
            else
            {
                // Any other wizard type is treated as a device target. The name comes from
                // SelectDeviceIdentity and stays empty when no device is found, so the format
                // strings then get an empty {0}.
                string serialnumber = WinzardStepManager.getInstence().SelectDeviceIdentity;
                string devicename = "";
                if (!string.IsNullOrEmpty(serialnumber))
                {
                    IPod ci = CIPodManager.getInstence().GetCIPodByKey(serialnumber);
                    if (ci != null)
                    {
                        devicename = ci.DeviceInfo.DeviceName;
                        if (!string.IsNullOrEmpty(devicename))
                        {
                            // Straight and typographic double quotes are removed before
                            // substitution, so a name written with “ and ” around it comes out
                            // bare.
                            devicename = devicename.Replace("\"", "").Replace("“", "").Replace("”", "");
                        }

                    }
                }

				if (_isiTunesLib)
				{
                    // Library-to-device wording, where every {0} receives the cleaned device name.
                    MediaTypeTips = string.Format(LanguageResManager.GetResourceValue("iWizard_MediaType_ToDevices_iTunesLib_Remark"), devicename);
                    MediaTypeName = LanguageResManager.GetResourceValue("iWizard_MediaType_ToDevices_Title");
                    AllMediaTips = string.Format(LanguageResManager.GetResourceValue("iWizard_AllMedia_iTunesLib_ToDevices_Remark"), devicename);
                    AllMediaPlaylistsCheck = LanguageResManager.GetResourceValue("iWizard_ToDevices_iTunesLib_Playlists_ChkContent");
                    AllMediaPlaycountsCheck = LanguageResManager.GetResourceValue("iWizard_ToDevices_iTunesLib_RatingsOrPlayCounts_ChkContent");
                    PlaylistTips = string.Format(LanguageResManager.GetResourceValue("iWizard_ToDevices_iTunesLib_Playlist_Remark"), devicename);
                    PlaylistName = LanguageResManager.GetResourceValue("iWizard_ToDevices_iTunesLib_Playlist_Title");
                    PlaylistTipsCheck = LanguageResManager.GetResourceValue("iWizard_ToDevices_iTunesLib_Playlist_CheckBoxContent");
				}
				else
				{
					// Device-to-device wording, with the same {0} substitution of the device name.
					MediaTypeName = LanguageResManager.GetResourceValue("iWizard_Devices_MediaType_ToDevices_Title");

					AllMediaTips = string.Format(LanguageResManager.GetResourceValue("iWizard_AllMedia_ToDevices_Remark"), devicename);
					MediaTypeTips = string.Format(LanguageResManager.GetResourceValue("iWizard_MediaType_Devices_Remark"), devicename);
					PlaylistTips = string.Format(LanguageResManager.GetResourceValue("iWizard_ToDevices_Playlist_Remark"), devicename);
                    PlaylistName = LanguageResManager.GetResourceValue("iWizard_ToDevices_Playlist_Title");
                    PlaylistTipsCheck = LanguageResManager.GetResourceValue("iWizard_ToDevices_Playlist_CheckBoxContent");
                    AllMediaPlaylistsCheck = LanguageResManager.GetResourceValue("iWizard_ToDevices_Playlists_ChkContent");
                    AllMediaPlaycountsCheck = LanguageResManager.GetResourceValue("iWizard_ToDevices_RatingsOrPlayCounts_ChkContent");
				}

				PlaylistThickness = new Thickness(0, 18, 0, 0);
                AllMediaPanel = Visibility.Visible;
                PlaylistCheckPanel = Visibility.Visible;

                // Re-enables the all-media checkboxes, which a PC folder pass through
                // ClearOtherCheckBox(false) would have disabled.
                IsCheckPlayListEnabled = true;
                IsCheckRatingPlayCountEnabled = true;
            }
        }


		public void SetTransType(RadioType transtype)
		{
			// Reads the wizard type on each call, so the same radio can act differently depending
			// on the current target.
			WinzardType type = WinzardStepManager.getInstence().WinzardType;
			
			// Only this case shows the transfer button and checkbox instead of Next; choosing all
			// media for any other target leaves the finish buttons as they were.
			if (transtype == RadioType.AllMedia
			    && type == WinzardType.Other_Device)
			{
				_finishvm.NextButtonVisibility = Visibility.Collapsed;
				_finishvm.CheckBoxVisibility = Visibility.Visible;
				_finishvm.TransButtonVisibility = Visibility.Visible;

				ClearOtherCheckBox(true);
			}
			else if (transtype == RadioType.AllMedia)
			{
                // A PC folder target keeps the all-media checkboxes disabled while other targets
                // re-enable them, and both paths uncheck the rating options.
                if(type == WinzardType.PC_Folder)
                {
                    ClearOtherCheckBox(false);
                }
                else
                {
				    ClearOtherCheckBox(true);
                }
			}
			else
			{
				if (transtype == RadioType.Playlist)
				{
	                if(type == WinzardType.PC_Folder)
	                {
	                    ClearOtherCheckBox(false);
	                }
	                else
	                {
	                    // Enables only the playlist rating option and disables and unchecks the
	                    // all-media checkboxes. It also unchecks the media-type rating but leaves
	                    // the playlist rating's own check as it was.
	                    IsEnabledPlaylistRating = true;
	                    IsEnabledMediaTypeRating = false;

	                    IsCheckPlayListEnabled = false;
	                    IsCheckRatingPlayCountEnabled = false;

	                    IsCheckPlayList = false;
	                    IsCheckRatingList = false;

	                    IsCheckMediaTypeRating = false;
	                }
				}
				else if (transtype == RadioType.MediaType || transtype == RadioType.iTunesMediaType)
				{
	                if(type == WinzardType.PC_Folder)
	                {
	                    ClearOtherCheckBox(false);
	                }
	                else
	                {
	                    // Mirrors the playlist case: only the media-type rating is enabled, and
	                    // the playlist rating is unchecked while the media-type rating keeps its
	                    // check.
	                    IsEnabledPlaylistRating = false;
	                    IsEnabledMediaTypeRating = true;

	                    IsCheckPlayListEnabled = false;
	                    IsCheckRatingPlayCountEnabled = false;

	                    IsCheckPlaylistRating = false;

	                    IsCheckPlayList = false;
	                    IsCheckRatingList = false;
	                }
				}

				// Every non-all-media choice, for any target, shows Next and hides the checkbox
				// and transfer button.
				_finishvm.NextButtonVisibility = Visibility.Visible;
				_finishvm.CheckBoxVisibility = Visibility.Collapsed;
				_finishvm.TransButtonVisibility = Visibility.Collapsed;
			}

			// Recorded in the shared wizard state on every path through this method.
			WinzardStepManager.getInstence().RadioType = transtype;
		}



		void ClearOtherCheckBox(bool IsEnabledAllMedia)
		{
            // The flag decides only whether the all-media checkboxes are enabled. Both rating
            // options are always disabled and unchecked, and IsCheckPlayList and IsCheckRatingList
            // keep their values.
            if (IsEnabledAllMedia)
            {
                IsCheckPlayListEnabled = true;
                IsCheckRatingPlayCountEnabled = true;
            }
            else
            {
                IsCheckPlayListEnabled = false;
                IsCheckRatingPlayCountEnabled = false;
            }

            IsEnabledPlaylistRating = false;
            IsEnabledMediaTypeRating = false;

            IsCheckPlaylistRating = false;
            IsCheckMediaTypeRating = false;

		}
    }
}
