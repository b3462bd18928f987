/*
 * Thin wrapper that exposes a Playlist's values as properties. Every read goes straight to the
 * wrapped object, so no value is cached here. Only Name can be set, and setting it writes through
 * to the playlist.
 */
using CalrivioPodLib.Databinding;
using CalrivioPodLib.Parsers.iTunesDB;

namespace TransferUI.Model.Entity
{
    public class PlayListEntity
    {
        public Playlist _playlist;
        /// <summary>
        /// The playlist is stored as given; if it is null, every later property access throws
        /// NullReferenceException.
        /// </summary>
        public PlayListEntity(Playlist playlist)
        {
            _playlist = playlist;
        }

        public long Id { get { return _playlist.Id; } }

        public bool IsPurchases { get { return _playlist.IsPurchases; } }

        public string Name { get { return _playlist.Name; } set { _playlist.Name = value; } }
        public bool IsMaster { get { return _playlist.IsMaster; } }

        public bool IsSmartPlaylist { get { return _playlist.IsSmartPlaylist; } }

        public bool IsPodcastPlaylist { get { return _playlist.IsPodcastPlaylist; } }

        public bool IsAudiobookPlaylist { get { return _playlist.IsAudiobookPlaylist; } }

        public bool IsiTunesUPlaylist { get { return _playlist.IsiTunesUPlaylist; } }

        public bool IsUserDefinedPlaylist { get { return _playlist.IsUserDefinedPlaylist; } }

        public int DistinguishedKind { get { return _playlist.DistinguishedKind; } }

        public DataBoundList<Track> PlayListMediaList { get { return _playlist.BindingTrackList; } }
    }
}
