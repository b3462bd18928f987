/*
 * Wraps one library track for list binding: every property reads from and writes to the wrapped
 * Track, so edits made through the view model go to that track. Seventeen setters raise a change
 * notification under the property's own name, and they do so every time, without comparing values.
 * Seven setters write silently, and four properties are read-only pass-throughs.
 */
using System.Collections.Generic;
using System.Windows;

using iTunesAnalyze.Entity;
using TransferUI.Utilities;

namespace TransferUI.ViewModel
{
    public class iTunesLibTrackViewModel : ListItemViewModelBase
    {
        /// <summary>
        /// Public, so callers can read or swap the wrapped track directly; swapping it raises no
        /// notification, so bound views keep their old values until each property is read again.
        /// </summary>
        public iTunesAnalyze.Entity.Track _track;

        #region Constructor

        /// <summary>
        /// There is no null check: a null track makes every property access throw
        /// NullReferenceException.
        /// </summary>
        public iTunesLibTrackViewModel(Track track)
        {
            _track = track;
        }

        #endregion

        #region Properties

        public int Trackid
        {
            get { return _track.Trackid; }
            // The notification fires even when the new value equals the old one, unlike the
            // guarded setters of UpdateDetailViewModel.
            set
            {
                _track.Trackid = value;
                OnPropertyChanged("Trackid");
            }
        }

        public string Name
        {
            get { return _track.Name; }
            set
            {
                _track.Name = value;
                OnPropertyChanged("Name");
            }
        }

        public string Artist
        {
            get { return _track.Artist; }
            set
            {
                _track.Artist = value;
                OnPropertyChanged("Artist");
            }
        }

        public string Album
        {
            get { return _track.Album; }
            set
            {
                _track.Album = value;
                OnPropertyChanged("Album");
            }
        }

        public string Genre
        {
            get { return _track.Genre; }
            set
            {
                _track.Genre = value;
                OnPropertyChanged("Genre");
            }
        }

        public string Kind
        {
            get { return _track.Kind; }
            set 
            {
                _track.Kind = value;
                OnPropertyChanged("Kind");
            }
        }

        public string Localurl
        {
            get { return _track.Localurl; }
            set
            {
                _track.Localurl = value;
                OnPropertyChanged("Localurl");
            }
        }

        /// <summary>
        /// Size is an int while Totaltime is a long, matching the wrapped track's property types.
        /// </summary>
        public int Size
        {
            get { return _track.Size; }
            set
            {
                _track.Size = value;
                OnPropertyChanged("Size");
            }
        }

        public long Totaltime
        {
            get { return _track.Totaltime; }
            set 
            {
                _track.Totaltime = value;
                OnPropertyChanged("Totaltime");
            }
        }

        /// <summary>
        /// Both dates are strings passed through unchanged; no parsing or formatting happens here.
        /// </summary>
        public string Datemodified
        {
            get { return _track.Datemodified; }
            set 
            {
                _track.Datemodified = value;
                OnPropertyChanged("Datemodified");
            }
        }

        public string Dateadded
        {
            get { return _track.Dateadded; }
            set 
            {
                _track.Dateadded = value;
                OnPropertyChanged("Dateadded");
            }
        }

        public string Ituneskeywords
        {
            get { return _track.Ituneskeywords; }
            set
            {
                _track.Ituneskeywords = value;
                OnPropertyChanged("Ituneskeywords");
            }
        }

        public string Itunessubtitle
        {
            get { return _track.Itunessubtitle; }
            set
            {
                _track.Itunessubtitle = value;
                OnPropertyChanged("Itunessubtitle");
            }
        }

        public string Summary
        {
            get { return _track.Summary; }
            set
            {
                _track.Summary = value;
                OnPropertyChanged("Summary");
            }
        }

        public int Bitrate
        {
            get { return _track.Bitrate; }
            set 
            {
                _track.Bitrate = value;
                OnPropertyChanged("Bitrate");
            }
        }

        /// <summary>
        /// Stored as text, with no format check in this wrapper.
        /// </summary>
        public string Persistentid
        {
            get { return _track.Persistentid; }
            set
            {
                _track.Persistentid = value;
                OnPropertyChanged("Persistentid");
            }
        }

        /// <summary>
        /// From here through Lastplaydate, setters assign without OnPropertyChanged, so a view
        /// bound to these values is not told when they change through this wrapper.
        /// </summary>
        public string Tracktype
        {
            get { return _track.Tracktype; }
            set
            {
                _track.Tracktype = value;
            }
        }

        public string Location
        {
            get { return _track.Location; }
            set { _track.Location = value; }
        }

        public int Filefoldercount
        {
            get { return _track.Filefoldercount; }
            set { _track.Filefoldercount = value; }
        }

        public int Libraryfoldercount
        {
            get { return _track.Libraryfoldercount; }
            set { _track.Libraryfoldercount = value; }
        }

        /// <summary>
        /// Replacing the list here raises no notification, and this wrapper reports no changes made
        /// inside the returned list either.
        /// </summary>
        public List<Playlist> Playlistlist
        {
            get { return _track.Playlistlist; }
            set { _track.Playlistlist = value; }
        }

        public int Playcount
        {
            get { return _track.Playcount; }
            set { _track.Playcount = value; }
        }

        public int Lastplaydate
        {
            get { return _track.Lastplaydate; }
            set { _track.Lastplaydate = value; }
        }

        /// <summary>
        /// Unlike Playcount and Lastplaydate just above, Rating notifies on set.
        /// </summary>
        public int Rating
        {
            get { return _track.Rating; }
            set
            {
                _track.Rating = value;
                OnPropertyChanged("Rating");
            }
        }

        /// <summary>
        /// Read-only pass-throughs: their values come from the track at read time, and this class
        /// raises no change notification for them.
        /// </summary>
        public bool IsExist
        {
            get { return _track.IsExist; }
        }

        public bool VideoImg
        {
            get { return _track.VideoImg; }
        }

        public bool IsBooks
        {
            get { return _track.IsBooks; }
        }

        /// <summary>
        /// Already a display string in the track, unlike the numeric Totaltime.
        /// </summary>
        public string MediaTime
        {
            get { return _track.MediaTime; }
        }

        #endregion

    }
    
}
