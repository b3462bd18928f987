using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using CalrivioPodLib;
using CalrivioPodLib.CPod;
using TransferUI.DataAccess;
using TransferUI.Utilities;
using TransferUI.ViewModel;
using Xunit;

namespace TransferUI.Tests
{
    /// <summary>
    /// The filter bar of a media page (MediaListViewModel). Its constructor needs WPF's
    /// Application, so the page is made without it; the filter lists are set as the page builds
    /// them: an "all" header, then one entry per value.
    /// </summary>
    public class MediaFilterTests
    {
        private static ObservableCollection<FilterListDataViewModel> Entries(string value)
        {
            return new ObservableCollection<FilterListDataViewModel>
            {
                new FilterListDataViewModel { IsAllSelect = true, DisplayValue = "All" },
                new FilterListDataViewModel { DisplayValue = value }
            };
        }

        [Fact]
        public void RemovingATrackKeepsTheEntriesOtherTracksStillHave()
        {
            string serial = Guid.NewGuid().ToString("N");
            string device = Path.Combine(Path.GetTempPath(), "TransferUI.FilterTests", serial, "device1");
            Directory.CreateDirectory(device);
            File.WriteAllText(Path.Combine(device, "device.ini"), "SerialNumber=" + serial + "\r\nDeviceName=Test player\r\n");
            File.WriteAllText(Path.Combine(device, "index.ini"),
                "[Track 1]\r\nId=1\r\nTitle=Song A\r\nArtist=Ann\r\nAlbum=First\r\nGenre=Rock\r\nMediaType=Audio\r\n" +
                "[Track 2]\r\nId=2\r\nTitle=Song B\r\nArtist=Ann\r\nAlbum=First\r\nGenre=Rock\r\nMediaType=Audio\r\n");
            Environment.SetEnvironmentVariable("TRANSFERUI_DEVICES_DIR", Path.GetDirectoryName(device));
            CIPodConnect.GetInstance().ConnectedAllIPod(IPodLoadAction.oneDevice);
            for (int i = 0; i < 50 && CIPodManager.getInstence().GetCIPodByKey(serial) == null; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            TrackRepository repository = TrackRepository.CreateInstence();
            repository.QueryMediaOrPlayList(serial, LeftTreeNodesEnum.Category_Music, false);
            var tracks = repository.TrackEnittyList.Select(t => new TrackViewModel(t)).ToList();

            var page = (MediaListViewModel)FormatterServices.GetUninitializedObject(typeof(MediaListViewModel));
            page.FilterMediaTracks = new ObservableCollection<TrackViewModel>(tracks);
            page.GenreTracks = Entries("Rock");
            page.AristTracks = Entries("Ann");
            page.AlbumTracks = Entries("First");

            // Song B still has Rock, Ann and First, so their entries stay.
            page.RemoveFiltersDate(tracks[0]);
            Assert.Equal(new[] { "Rock" }, page.GenreTracks.Where(g => !g.IsAllSelect).Select(g => g.DisplayValue));
            Assert.Equal(new[] { "Ann" }, page.AristTracks.Where(g => !g.IsAllSelect).Select(g => g.DisplayValue));
            Assert.Equal(new[] { "First" }, page.AlbumTracks.Where(g => !g.IsAllSelect).Select(g => g.DisplayValue));

            // With the last track of each value gone, only the headers are left.
            page.RemoveFiltersDate(tracks[1]);
            Assert.Single(page.GenreTracks);
            Assert.Single(page.AristTracks);
            Assert.Single(page.AlbumTracks);
        }
    }
}
