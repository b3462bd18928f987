// Stand-in for the outside desktop-library reader iTunesAnalyze (namespace
// iTunesAnalyze.LibraryAnalyze): the parsed desktop library.
using System.Collections.Generic;
using iTunesAnalyze.Entity;

namespace iTunesAnalyze.LibraryAnalyze
{
    public class Library
    {
        public List<Track> Tracks { get; private set; }
        public List<Playlist> Playlists { get; private set; }

        public Library()
        {
            Tracks = new List<Track>();
            Playlists = new List<Playlist>();
        }
    }
}
