using System;
using System.IO;
using System.Linq;
using iTunesAnalyze.Entity;
using iTunesAnalyze.LibraryAnalyze;
using TransferUI.Utilities;
using TransferUI.ViewModel;
using Xunit;

namespace TransferUI.Tests
{
    /// <summary>
    /// The library tab's nodes (menu categories, node tracks, user playlists) as the library view
    /// model reads them through iTunesLibNodeReader, over the small library in Data/library.xml.
    /// </summary>
    [Collection("LibraryFolder")]
    public class LibraryViewTests : IDisposable
    {
        private readonly string _dir;
        private readonly string _saved;

        public LibraryViewTests()
        {
            _saved = Environment.GetEnvironmentVariable("TRANSFERUI_LIBRARY_DIR");
            _dir = Path.Combine(Path.GetTempPath(), "transferui-lib-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
            Environment.SetEnvironmentVariable("TRANSFERUI_LIBRARY_DIR", _dir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("TRANSFERUI_LIBRARY_DIR", _saved);
            CommoniTunes.getInstence(true);
            Directory.Delete(_dir, true);
        }

        private Library LoadShippedLibrary()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (dir != null && !File.Exists(Path.Combine(dir, "Data", "library.xml")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Assert.NotNull(dir);
            File.Copy(Path.Combine(dir, "Data", "library.xml"), Path.Combine(_dir, "iTunes Library.xml"));
            return CommoniTunes.getInstence(true).Library;
        }

        private static string[] Names(System.Collections.Generic.IEnumerable<Track> tracks)
        {
            return tracks.Select(t => t.Name).ToArray();
        }

        [Fact]
        public void MenuListsTheCategoriesInTheLibraryOrderWithTheAudiobookCopy()
        {
            Library lib = LoadShippedLibrary();

            var menu = iTunesLibNodeReader.CategoryPlaylists(lib);

            Assert.Equal(new[] { "Music", "Movies", "Podcasts", LanguageResManager.GetResourceValue("iTunesLibrary_Menu_Audiobook"), "Applications" },
                menu.Select(p => p.Name).ToArray());
            Assert.Equal(8, menu[3].Distinguishedkind);
            Assert.Equal("A000000000000005", menu[3].Playlistpersistentid);
        }

        [Fact]
        public void EachNodeShowsItsOwnTracks()
        {
            Library lib = LoadShippedLibrary();

            // All media leaves out the application, whose file is no media file.
            Assert.Equal(new[] { "Film B", "Show D", "Song A", "Story C" }, Names(iTunesLibNodeReader.NodeTracks(lib, "", false)).OrderBy(n => n).ToArray());
            Assert.Equal(new[] { "Song A" }, Names(iTunesLibNodeReader.NodeTracks(lib, "A000000000000004", false)));
            Assert.Equal(new[] { "Film B" }, Names(iTunesLibNodeReader.NodeTracks(lib, "A000000000000002", false)));
            Assert.Equal(new[] { "Show D" }, Names(iTunesLibNodeReader.NodeTracks(lib, "A000000000000010", false)));
            Assert.Equal(new[] { "Game E" }, Names(iTunesLibNodeReader.NodeTracks(lib, "A000000000000018", false)));
            // The audiobook copy keeps the audiobooks; the plain audiobooks kind keeps the rest.
            Assert.Equal(new[] { "Story C" }, Names(iTunesLibNodeReader.NodeTracks(lib, "A000000000000005", true)));
            Assert.Empty(iTunesLibNodeReader.NodeTracks(lib, "A000000000000005", false));
        }

        [Fact]
        public void RowsOfANodeReadAndWriteThroughToTheLibraryTracks()
        {
            Library lib = LoadShippedLibrary();

            var rows = iTunesLibNodeReader.NodeTracks(lib, "A000000000000002", false).Select(t => new iTunesLibTrackViewModel(t)).ToList();

            Assert.Single(rows);
            Assert.Equal("Film B", rows[0].Name);
            Assert.Equal("Artist 2", rows[0].Artist);
            Assert.Equal("MPEG-4 video file", rows[0].Kind);
            Assert.Equal(2000, rows[0].Size);
            Assert.Equal("2:00", rows[0].MediaTime);
            Assert.True(rows[0].VideoImg);
            Assert.False(rows[0].IsSelected);
            rows[0].Rating = 80;
            Assert.Equal(80, lib.Tracks.Single(t => t.Trackid == 2).Rating);
        }

        [Fact]
        public void PlaylistNodeListsUserPlaylistsAndTheirTracks()
        {
            Library lib = LoadShippedLibrary();

            var playlists = iTunesLibNodeReader.UserPlaylists(lib);

            // The master list is the all-media node and the smart list is left out.
            Assert.Equal(new[] { "Road Trip" }, playlists.Select(p => p.Name).ToArray());
            Assert.Equal(new[] { "Song A", "Film B" }, Names(iTunesLibNodeReader.PlaylistTracks(lib, playlists.Where(p => p.Name == "Road Trip"))));
        }

        [Fact]
        public void MissingLibraryFileGivesAnEmptyView()
        {
            Library lib = CommoniTunes.getInstence(true).Library;

            Assert.Empty(iTunesLibNodeReader.CategoryPlaylists(lib));
            Assert.Empty(iTunesLibNodeReader.NodeTracks(lib, "", false));
            Assert.Empty(iTunesLibNodeReader.NodeTracks(lib, "A000000000000004", false));
            Assert.Empty(iTunesLibNodeReader.UserPlaylists(lib));
        }
    }
}
