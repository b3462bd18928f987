/*
 * Wraps a recording entry for display in a list. Each property reads and writes straight through
 * to that entry, so edits reach it directly. Name, Time, Recorded and Size notify bindings when
 * set, while Z_PK and Path change the entry without notification. IsExist is kept only here and
 * starts true.
 */
using CalrivioPodLib.Parsers.Recordings;

namespace TransferUI.ViewModel
{
    public class VoiceMemosDetailViewModel : ListItemViewModelBase
    {
        public RecordingEntry _recordEntry;
        /// <summary>
        /// Every property dereferences the entry, so it must not be null.
        /// </summary>
        public VoiceMemosDetailViewModel(RecordingEntry recordEntry)
        {
            _recordEntry = recordEntry;
        }

        public int Z_PK
        {
            get { return this._recordEntry.Z_PK; }
            set { this._recordEntry.Z_PK = value; }
        }
        public string Path
        {
            get
            {
                return this._recordEntry.Path;
            }
            set
            {
                this._recordEntry.Path = value;
            }
        }

        public string Name
        {
            get { return _recordEntry.Name; }
            set
            {
                this._recordEntry.Name = value;
                base.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Time maps to the entry's Timelength and Size to its Sizelength, under different names
        /// from the entry's own.
        /// </summary>
        public double Time
        {
            get { return _recordEntry.Timelength; }
            set
            {
                this._recordEntry.Timelength = value;
                base.OnPropertyChanged("Time");
            }
        }

        public string Recorded
        {
            get { return _recordEntry.Recorded; }
            set
            {
                this._recordEntry.Recorded = value;
                base.OnPropertyChanged("Recorded");
            }
        }

        public long Size
        {
            get { return _recordEntry.Sizelength; }
            set
            {
                _recordEntry.Sizelength = value;
                base.OnPropertyChanged("Size");
            }
        }

        private bool _isExist = true;

        public bool IsExist
        {
            get { return _isExist; }
            set
            {
                _isExist = value;
                base.OnPropertyChanged("IsExist");
            }
        }
    }
}
