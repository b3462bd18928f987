using System.Collections.Generic;
using System.Linq;
using TransferUI.Utilities;
using Xunit;

namespace TransferUI.Tests
{
    public class StartTests
    {
        [Fact]
        public void MobileDeviceGetsEveryDeviceNodeStartingWithTheSummary()
        {
            // With every capability flag set, all fourteen nodes come back in menu order, starting
            // with Summary.
            List<LeftTreeNodesEnum> nodes = ConnDevicesManager.GetDeviceMenuNodes(true, true, true, true);
            Assert.Equal(new[]
            {
                LeftTreeNodesEnum.Category_Summary, LeftTreeNodesEnum.Category_Music, LeftTreeNodesEnum.Category_Movies,
                LeftTreeNodesEnum.Category_TVShow, LeftTreeNodesEnum.Category_MusicVideo, LeftTreeNodesEnum.Category_PodCasts,
                LeftTreeNodesEnum.Category_iTunesU, LeftTreeNodesEnum.Category_Audiobook, LeftTreeNodesEnum.Category_Ringtone,
                LeftTreeNodesEnum.Category_iBooks, LeftTreeNodesEnum.Category_Playlist, LeftTreeNodesEnum.Category_Applications,
                LeftTreeNodesEnum.Category_VoiceMemos, LeftTreeNodesEnum.Category_Photos
            }, nodes.ToArray());
        }

        [Fact]
        public void PlainPlayerGetsNoVideoRingtoneBookAppVoiceMemoOrPhotoNodes()
        {
            // With every flag cleared, only the six nodes every player has remain, still in menu
            // order.
            List<LeftTreeNodesEnum> nodes = ConnDevicesManager.GetDeviceMenuNodes(false, false, false, false);
            Assert.Equal(new[]
            {
                LeftTreeNodesEnum.Category_Summary, LeftTreeNodesEnum.Category_Music, LeftTreeNodesEnum.Category_PodCasts,
                LeftTreeNodesEnum.Category_iTunesU, LeftTreeNodesEnum.Category_Audiobook, LeftTreeNodesEnum.Category_Playlist
            }, nodes.ToArray());
        }

        [Fact]
        public void ConnectedDeviceIsRecordedOnceAndForgottenOnRemove()
        {
            ConnDevicesManager manager = ConnDevicesManager.getInstence();
            manager.AddConnDevicesSerialnumber("START-A1");
            // A repeated serial number is stored once.
            manager.AddConnDevicesSerialnumber("START-A1");
            manager.AddConnDevicesSerialnumber("START-B2_WIFI");
            Assert.Equal(1, manager.ConnDevicesSerialnumberList.Count(s => s == "START-A1"));
            Assert.True(manager.IsCheckExistSerialnumber("START-A1"));
            // The "_WIFI" entry is not found under the bare serial by IsCheckExistSerialnumber,
            // but ContainsSerialnumber finds it.
            Assert.False(manager.IsCheckExistSerialnumber("START-B2"));
            Assert.True(manager.ContainsSerialnumber("START-B2"));

            manager.RemoveConnDevicesSerialnumber("START-A1");
            manager.RemoveConnDevicesSerialnumber("START-B2_WIFI");
            Assert.False(manager.IsCheckExistSerialnumber("START-A1"));
            Assert.False(manager.ContainsSerialnumber("START-B2"));
            // Removing an unknown serial must not throw.
            manager.RemoveConnDevicesSerialnumber("START-UNKNOWN");
        }
    }
}
