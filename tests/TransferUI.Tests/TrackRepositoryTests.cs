using System;
using System.IO;
using System.Linq;
using CalrivioPodLib;
using CalrivioPodLib.CPod;
using TransferUI.DataAccess;
using TransferUI.Utilities;
using Xunit;

namespace TransferUI.Tests
{
    /// <summary>
    /// The side-menu pages read the device through TrackRepository; these tests make a small device
    /// folder in the stand-in's format and query it per node.
    /// </summary>
    public class TrackRepositoryTests
    {
        /// <summary>
        /// Set per test to a fresh GUID, so devices connected by earlier tests in the shared
        /// singletons never match.
        /// </summary>
        private static string Serial;

        /// <summary>
        /// Makes a devices folder with one device (five tracks, one playlist), points the stand-in
        /// at it and connects the device.
        /// </summary>
        private static void ConnectTestDevice()
        {
            Serial = Guid.NewGuid().ToString("N");
            string devices = Path.Combine(Path.GetTempPath(), "TransferUI.PagesTests", Serial);
            string device = Path.Combine(devices, "device1");
            Directory.CreateDirectory(Path.Combine(device, "Media"));
            File.WriteAllText(Path.Combine(device, "device.ini"),
                "SerialNumber=" + Serial + "\r\nDeviceName=Test player\r\nTotalDiskCapacity=1000000\r\n");
            // 1200 ASCII characters write 1200 bytes. Only Track 1 has a file, so the Music size
            // sum is 1200.
            File.WriteAllText(Path.Combine(device, "Media", "a.mp3"), new string('a', 1200));
            // Length is in milliseconds: 180000 + 240000 = 420000 ms, the 420 seconds asserted
            // below.
            File.WriteAllText(Path.Combine(device, "index.ini"),
                "[Track 1]\r\nId=1\r\nTitle=Song A\r\nArtist=Ann\r\nAlbum=First\r\nGenre=Rock\r\nMediaType=Audio\r\nLength=180000\r\nFilePath=" + Path.Combine("Media", "a.mp3") + "\r\n" +
                "[Track 2]\r\nId=2\r\nTitle=Song B\r\nArtist=Bob\r\nAlbum=Second\r\nGenre=Jazz\r\nMediaType=Audio\r\nLength=240000\r\n" +
                "[Track 3]\r\nId=3\r\nTitle=Film\r\nMediaType=Video\r\n" +
                "[Track 4]\r\nId=4\r\nTitle=Episode\r\nMediaType=TVShow\r\n" +
                "[Track 5]\r\nId=5\r\nTitle=Novel\r\nMediaType=Book\r\n" +
                "[Playlist 7]\r\nName=Road trip\r\nTracks=2,4\r\n");
            Environment.SetEnvironmentVariable("TRANSFERUI_DEVICES_DIR", devices);
            CIPodConnect.GetInstance().ConnectedAllIPod(IPodLoadAction.oneDevice);
            // The stand-in scans the devices folder on a worker thread.
            for (int i = 0; i < 50 && CIPodManager.getInstence().GetCIPodByKey(Serial) == null; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
        }

        [Fact]
        public void QueriesTheTracksOfEachMediaNodeAndThePlaylistsOfTheDevice()
        {
            ConnectTestDevice();
            TrackRepository repository = TrackRepository.CreateInstence();

            repository.QueryMediaOrPlayList(Serial, LeftTreeNodesEnum.Category_Music, false);
            Assert.Equal(new[] { "Song A", "Song B" }, repository.TrackEnittyList.Select(t => t.Title).ToArray());
            Assert.Equal(420L, repository.TrackEnittyList.Sum(t => (long)t.TimeSeconds));
            Assert.Equal(1200L, repository.TrackEnittyList.Sum(t => t.FileSize.ByteCount));

            repository.QueryMediaOrPlayList(Serial, LeftTreeNodesEnum.Category_Movies, false);
            Assert.Equal(new[] { "Film" }, repository.TrackEnittyList.Select(t => t.Title).ToArray());

            repository.QueryMediaOrPlayList(Serial, LeftTreeNodesEnum.Category_TVShow, false);
            Assert.Equal(new[] { "Episode" }, repository.TrackEnittyList.Select(t => t.Title).ToArray());

            repository.QueryMediaOrPlayList(Serial, LeftTreeNodesEnum.Category_iBooks, false);
            Assert.Equal(new[] { "Novel" }, repository.TrackEnittyList.Select(t => t.Title).ToArray());

            // A node with no matching tracks gives an empty list; only an unknown device gives
            // null.
            repository.QueryMediaOrPlayList(Serial, LeftTreeNodesEnum.Category_Ringtone, false);
            Assert.Empty(repository.TrackEnittyList);

            // The playlist node fills the playlist list: the master playlist first, then the
            // device's own playlists; each playlist's tracks come from the last playlist query.
            repository.QueryMediaOrPlayList(Serial, LeftTreeNodesEnum.Category_Playlist, false);
            Assert.True(repository.PlayEntityList[0].IsMaster);
            // The master playlist holds all five tracks of the device.
            Assert.Equal(5, repository.GetPlayListMediaData(repository.PlayEntityList[0].Id).Count);
            Assert.Equal("Road trip", repository.PlayEntityList[1].Name);
            // Playlist tracks keep the order of the Tracks= line, "2,4".
            Assert.Equal(new[] { "Song B", "Episode" }, repository.GetPlayListMediaData(7).Select(t => t.Title).ToArray());
            // An unknown playlist id gives null.
            Assert.Null(repository.GetPlayListMediaData(99));
        }

        [Fact]
        public void ReloadReadsTheDeviceAgainAndAnUnknownDeviceGivesNoLists()
        {
            ConnectTestDevice();
            TrackRepository repository = TrackRepository.CreateInstence();
            repository.QueryMediaOrPlayList(Serial, LeftTreeNodesEnum.Category_Music, false);
            Assert.Equal(2, repository.TrackEnittyList.Count);

            string index = Path.Combine(Environment.GetEnvironmentVariable("TRANSFERUI_DEVICES_DIR"), "device1", "index.ini");
            File.AppendAllText(index, "[Track 6]\r\nId=6\r\nTitle=Song C\r\nMediaType=Audio\r\n");
            // Reload reads index.ini again, so the appended Track 6 appears without reconnecting.
            repository.ReloadTrackWithAirSync(Serial, LeftTreeNodesEnum.Category_Music);
            Assert.Equal(3, repository.TrackEnittyList.Count);

            repository.QueryMediaOrPlayList("NO-SUCH-DEVICE", LeftTreeNodesEnum.Category_Music, false);
            Assert.Null(repository.TrackEnittyList);
        }
    }
}
