using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CalrivioPodLib;
using CalrivioPodLib.CommonEnum;
using CalrivioPodLib.CPod;
using CalrivioPodLib.Transfer.Entity;
using CalrivioPodLib.Transfer.MediaTrans;
using ToolsHelper.RegisterInfo;
using ToolsHelper.Tool;
using TransferUI.Utilities;
using Xunit;

namespace TransferUI.Tests
{
    /// <summary>
    /// Transfers from the side menu: the trial gate per transfer kind (TransLimitManager), the
    /// outcome of a stand-in transfer as the result window reads it, and the playlist name rules.
    /// </summary>
    public class TransferTests
    {
        /// <summary>
        /// Makes a devices folder with one device per serial number, points the stand-in at it and
        /// connects the devices.
        /// </summary>
        private static string ConnectDevices(params string[] serials)
        {
            string devices = Path.Combine(Path.GetTempPath(), "TransferUI.TransferTests", Guid.NewGuid().ToString("N"));
            foreach (string serial in serials)
            {
                string device = Path.Combine(devices, serial);
                Directory.CreateDirectory(device);
                File.WriteAllText(Path.Combine(device, "device.ini"),
                    "SerialNumber=" + serial + "\r\nDeviceName=Player " + serial + "\r\nTotalDiskCapacity=100000000\r\n");
            }
            Environment.SetEnvironmentVariable("TRANSFERUI_DEVICES_DIR", devices);
            // A scan already running on the stand-in's watcher thread makes this one return at once,
            // so the connect is repeated until the devices are there.
            CIPodConnect.GetInstance().ConnectedAllIPod(IPodLoadAction.oneDevice);
            int tries = 0;
            while (Array.Exists(serials, s => CIPodManager.getInstence().GetCIPodByKey(s) == null) && tries < 100)
            {
                tries++;
                Thread.Sleep(20);
                CIPodConnect.GetInstance().ConnectedAllIPod(IPodLoadAction.oneDevice);
            }
            return devices;
        }

        private static string NewSerial()
        {
            return "TRANS" + Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
        }

        /// <summary>
        /// Writes a raw count into the usage file, as a damaged or unreadable entry would be.
        /// </summary>
        private static void WriteRawCount(string serial, RegKeyEnum key, string value)
        {
            string ini = Path.Combine(CommonTools.GetAPPDATAPath(), "DeviceRegInfo.ini");
            File.AppendAllText(ini, "\r\n[" + serial + "]\r\n" + key + "=" + value + "\r\n");
        }

        [Fact]
        public void ImportGateBlocksAtTheQuotaAndOnAnUnreadableCount()
        {
            string under = NewSerial(), at = NewSerial(), broken = NewSerial();
            ConnectDevices(under, at, broken);
            SoftwareInfo info = SoftwareInfo.getInstence();
            DeviceRegInfo reg = DeviceRegInfo.getInstence();
            Assert.False(info.IsRegister);

            reg.AddUsedTime(under, RegKeyEnum.IP2PMOVE, info.ImportNum - 1);
            reg.AddUsedTime(at, RegKeyEnum.IP2PMOVE, info.ImportNum);
            WriteRawCount(broken, RegKeyEnum.IP2PMOVE, "-1");

            Assert.False(TransLimitManager.IsReachImportLimitedCnt(under));
            Assert.True(TransLimitManager.IsReachImportLimitedCnt(at));
            Assert.True(TransLimitManager.IsReachImportLimitedCnt(broken));
            // The import count does not touch the export quota.
            Assert.False(TransLimitManager.IsReachExportLimitedCnt(at));
        }

        [Fact]
        public void DeviceToDeviceGateBlocksWhenTheSourceExportOrTheTargetImportIsUsedUp()
        {
            string src = NewSerial(), dst = NewSerial(), usedSrc = NewSerial(), usedDst = NewSerial();
            ConnectDevices(src, dst, usedSrc, usedDst);
            SoftwareInfo info = SoftwareInfo.getInstence();
            DeviceRegInfo reg = DeviceRegInfo.getInstence();
            reg.AddUsedTime(usedSrc, RegKeyEnum.IPHONETOIPODTRANS, info.ExportNum);
            reg.AddUsedTime(usedDst, RegKeyEnum.IP2PMOVE, info.ImportNum);

            Assert.False(TransLimitManager.IsReachToDeviceLimitedCnt(src, dst));
            Assert.True(TransLimitManager.IsReachToDeviceLimitedCnt(usedSrc, dst));
            Assert.True(TransLimitManager.IsReachToDeviceLimitedCnt(src, usedDst));
        }

        [Fact]
        public void AnUnknownDeviceOrAnEmptyIdIsNotLimited()
        {
            ConnectDevices(NewSerial());
            Assert.False(TransLimitManager.IsReachImportLimitedCnt("NO-SUCH-DEVICE"));
            Assert.False(TransLimitManager.IsReachExportLimitedCnt("NO-SUCH-DEVICE"));
            Assert.False(TransLimitManager.IsReachToDeviceLimitedCnt("", null));
        }

        /// <summary>
        /// Runs a transfer the way the progress window does (ReInit, subscribe, start) and waits for
        /// its end.
        /// </summary>
        private static void RunTransfer(AbstractProgress progress)
        {
            ResultSingleton.getInstence().ReInit();
            ManualResetEvent done = new ManualResetEvent(false);
            progress.AllCompleteEvent += (messID, parms) => done.Set();
            progress.startProgress();
            Assert.True(done.WaitOne(30000));
        }

        [Fact]
        public void AnImportIsCopiedIntoTheDeviceAndCountedAsTheResultWindowReadsIt()
        {
            string serial = NewSerial();
            string devices = ConnectDevices(serial);
            string pcFolder = Path.Combine(devices, "pc");
            Directory.CreateDirectory(pcFolder);
            string song = Path.Combine(pcFolder, "song.mp3");
            File.WriteAllText(song, new string('s', 2048));
            List<TrackImportEntity> files = new List<TrackImportEntity>
            {
                new TrackImportEntity { FilePath = song, IsVideo = false, MediaTypeInt = 0 },
                new TrackImportEntity { FilePath = Path.Combine(pcFolder, "missing.mp3"), IsVideo = false, MediaTypeInt = 0 }
            };
            int usedBefore = DeviceRegInfo.getInstence().CheckIniUsedTime(serial, RegKeyEnum.IP2PMOVE);

            RunTransfer(new FileImporter(serial, files, Nodes.Category_Music, ""));

            ResultSingleton result = ResultSingleton.getInstence();
            // ResultViewModel counts failures both as failed and as skipped.
            int skipped = result.MediaExsitCount + result.MediaIgnoreCount + result.MediaFaildCount;
            Assert.Equal(1, result.MediaSuccessCount);
            Assert.Equal(1, result.MediaFaildCount);
            Assert.Equal(1, skipped);
            Assert.Equal(2, result.ResultInfoList.Count);
            Assert.Empty(result.PlaylistResultInfoList);
            Assert.True(File.Exists(Path.Combine(devices, serial, "Media", "song.mp3")));
            // The copy is counted under the key the gate enforces.
            Assert.Equal(usedBefore + 1, DeviceRegInfo.getInstence().CheckIniUsedTime(serial, RegKeyEnum.IP2PMOVE));
        }
    }
}
