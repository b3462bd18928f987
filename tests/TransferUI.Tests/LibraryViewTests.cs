using System;
using System.IO;
using System.Linq;
using iTunesAnalyze.Entity;
using iTunesAnalyze.LibraryAnalyze;
using TransferUI.ViewModel;
using Xunit;

namespace TransferUI.Tests
{
    /// <summary>
    /// The library tab's track rows over the small library in Data/library.xml.
    /// </summary>
    [Collection("LibraryFolder")]
    public class LibraryViewTests : IDisposable
    {
        private readonly string _dir;
        private readonly string _saved;

        public LibraryViewTests()
        {
            // The variable is process-wide. It is saved here and restored in Dispose, and the
            // "LibraryFolder" collection keeps such tests from running in parallel.
            _saved = Environment.GetEnvironmentVariable("TRANSFERUI_LIBRARY_DIR");
            _dir = Path.Combine(Path.GetTempPath(), "transferui-lib-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
            Environment.SetEnvironmentVariable("TRANSFERUI_LIBRARY_DIR", _dir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("TRANSFERUI_LIBRARY_DIR", _saved);
            // Reloads the singleton after restoring the variable, so later tests don't see this
            // test's library.
            CommoniTunes.getInstence(true);
            Directory.Delete(_dir, true);
        }

        private Library LoadShippedLibrary()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output folder; reaching the root gives null and fails the
            // assertion.
            while (dir != null && !File.Exists(Path.Combine(dir, "Data", "library.xml")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Assert.NotNull(dir);
            File.Copy(Path.Combine(dir, "Data", "library.xml"), Path.Combine(_dir, "iTunes Library.xml"));
            return CommoniTunes.getInstence(true).Library;
        }

        [Fact]
        public void LibraryRowsReadAndWriteThroughToTheLibraryTracks()
        {
            // No library file yet: an empty library, no error.
            Assert.Empty(CommoniTunes.getInstence(true).Library.Tracks);
            Library lib = LoadShippedLibrary();

            var rows = lib.Tracks.Where(t => t.Trackid == 2).Select(t => new iTunesLibTrackViewModel(t)).ToList();

            Assert.Single(rows);
            Assert.Equal("Film B", rows[0].Name);
            Assert.Equal("Artist 2", rows[0].Artist);
            Assert.Equal("MPEG-4 video file", rows[0].Kind);
            Assert.Equal(2000, rows[0].Size);
            // MediaTime shows "m:ss" under an hour, so "2:00" means 120 to 120.999 seconds.
            Assert.Equal("2:00", rows[0].MediaTime);
            Assert.True(rows[0].VideoImg);
            Assert.False(rows[0].IsSelected);
            // A row writes through to the library's Track, not to a copy.
            rows[0].Rating = 80;
            Assert.Equal(80, lib.Tracks.Single(t => t.Trackid == 2).Rating);
        }
    }
}
