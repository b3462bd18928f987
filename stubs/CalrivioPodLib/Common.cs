// Stand-in for the outside device library CalrivioPodLib: enums, the library exception, helper
// functions, voice-memo and photo entries, and the namespaces the program imports.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace CalrivioPodLib.IPodDevice.FileSystems
{
    /// <summary>
    /// Device model (device.ini key DeviceType). Castor and Harlan are models without a phone.
    /// </summary>
    public enum DeviceTypeEnum
    {
        iPod,
        iTouch,
        iPhone,
        iPhone2G,
        iPad,
        Castor,
        Harlan
    }
}

namespace CalrivioPodLib.CommonEnum
{
    /// <summary>
    /// Target media node of a transfer or delete. The short names (Music ... Phototrash) match the
    /// device's own menu names, the Category_* names the program's left-tree keys.
    /// </summary>
    public enum Nodes
    {
        Unkown,
        Music,
        Movies,
        MusicVideo,
        TVShows,
        Podcasts,
        Audiobooks,
        Books,
        Photos,
        Camerarolls,
        Iphotolibrary,
        Appphotos,
        LastImport,
        Phototrash,
        Category_AllMedia,
        Category_Music,
        Category_Movies,
        Category_TVShow,
        Category_MusicVideo,
        Category_PodCasts,
        Category_iTunesU,
        Category_Audiobook,
        Category_Ringtone,
        Category_Applications,
        Category_VoiceMemos,
        Category_BooksMedia
    }

    /// <summary>
    /// Outcome of one transferred item.
    /// </summary>
    public enum ResultTypeEnum
    {
        Success,
        Skip,
        Failed
    }

    /// <summary>
    /// Library playlist kinds ("Distinguished Kind") the program compares with.
    /// </summary>
    public enum AppleMediaKind
    {
        Book = 5,
        AppId = 18
    }
}

namespace CalrivioPodLib.Exceptions
{
    /// <summary>
    /// A failure of the device library: MessageId is a message resource key, MsgParas its format
    /// arguments.
    /// </summary>
    public class BaseCalrivioTransLibException : Exception
    {
        public BaseCalrivioTransLibException(string messageId, params object[] msgParas)
            : base(messageId)
        {
            MessageId = messageId;
            MsgParas = msgParas ?? new object[0];
        }

        public string MessageId { get; private set; }

        public object[] MsgParas { get; private set; }
    }
}

namespace CalrivioPodLib.Parsers
{
    public static class Helpers
    {
        /// <summary>
        /// Elapsed time as "hh:mm:ss".
        /// </summary>
        public static string GetProgressTimeString(int seconds)
        {
            TimeSpan span = TimeSpan.FromSeconds(Math.Max(0, seconds));
            return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
        }

        /// <summary>
        /// Seconds since 1970-01-01 UTC, shifted by utcOffset seconds.
        /// </summary>
        public static DateTime GetDateTimeFromTimeStamp1970(long timestamp, long utcOffset)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(timestamp + utcOffset);
        }
    }
}

namespace CalrivioPodLib.Parsers.Recordings
{
    /// <summary>
    /// One voice memo: a file in the device's Recordings folder.
    /// </summary>
    public class RecordingEntry
    {
        public int Z_PK { get; set; }
        public string Path { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Length in seconds; -1 marks a recording that cannot be deleted.
        /// </summary>
        public double Timelength { get; set; }
        public string Recorded { get; set; }
        public long Sizelength { get; set; }
    }
}

namespace CalrivioPodLib.DCIMPhoto
{
    /// <summary>
    /// One image file under the device's DCIM folder.
    /// </summary>
    public class PhotoInfo
    {
        public string PhotoName { get; set; }
        public long PhotoSize { get; set; }
        /// <summary>
        /// Last change, in milliseconds since 1970 (UTC).
        /// </summary>
        public long PhotoUpdateTime { get; set; }
        public string PhotoType { get; set; }
        /// <summary>
        /// Full path of the image file.
        /// </summary>
        public string PhotoPath { get; set; }
    }

    public class PhotoManage
    {
        static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".heic", ".tif", ".tiff", ".mov", ".mp4" };
        private readonly string _deviceKey;

        public PhotoManage(string deviceKey)
        {
            _deviceKey = deviceKey;
            PhotoList = new List<PhotoInfo>();
        }

        public List<PhotoInfo> PhotoList { get; private set; }

        /// <summary>
        /// Reads the image files under the device's DCIM folder into PhotoList.
        /// </summary>
        public void ReadPhoto()
        {
            List<PhotoInfo> list = new List<PhotoInfo>();
            IPod ipod = CPod.CIPodManager.getInstence().GetCIPodByKey(_deviceKey);
            string dir = ipod == null ? null : Path.Combine(ipod.FolderPath, IPod.PhotosFolder);
            if (dir != null && Directory.Exists(dir))
            {
                foreach (FileInfo file in new DirectoryInfo(dir).EnumerateFiles("*", SearchOption.AllDirectories)
                    .Where(f => ImageExtensions.Contains(f.Extension.ToLowerInvariant())).OrderBy(f => f.FullName))
                {
                    list.Add(new PhotoInfo
                    {
                        PhotoName = file.Name,
                        PhotoSize = file.Length,
                        PhotoUpdateTime = (long)(file.LastWriteTimeUtc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds,
                        PhotoType = file.Extension.TrimStart('.').ToUpperInvariant(),
                        PhotoPath = file.FullName
                    });
                }
            }
            PhotoList = list;
        }
    }
}

namespace CalrivioPodLib.Util
{
    public static class GlobalTools
    {
        /// <summary>
        /// Offset of the desktop library's signature data; the stand-in reads no signature, so
        /// there is none (0) and no copy of the library's DLL is made.
        /// </summary>
        public static int GetCigOffset()
        {
            return 0;
        }

        /// <summary>
        /// The program's temporary folder: %TEMP%\TransferUI (created on first use).
        /// </summary>
        public static string GetAppDataTempPath()
        {
            string path = Path.Combine(Path.GetTempPath(), "TransferUI");
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Version of the desktop library's main DLL in its folder; "" when it is missing.
        /// </summary>
        public static string GetiTunesVersion()
        {
            string folder = ToolsHelper.Tool.CommonTools.iTunesFolderPath(ToolsHelper.Tool.CommonTools.FolderType.Folder);
            return string.IsNullOrEmpty(folder) ? "" : GetFileVersion(Path.Combine(folder, "iTunes.dll"));
        }

        /// <summary>
        /// The file's version resource; "" when the file is missing or has none.
        /// </summary>
        public static string GetFileVersion(string path)
        {
            if (!File.Exists(path))
            {
                return "";
            }
            return FileVersionInfo.GetVersionInfo(path).FileVersion ?? "";
        }
    }
}

namespace CalrivioPodLib.ToolsAction
{
    public class ProcessEntry
    {
        public string Processname { get; set; }
        public int Pid { get; set; }
    }

    public static class WinProcessHelper
    {
        /// <summary>
        /// Running processes of the desktop library's sync software: those whose program file lies
        /// in the desktop library's folder (program file name such as "ath.exe", id). None when that
        /// folder is not set.
        /// </summary>
        public static List<ProcessEntry> GetUsedProcess()
        {
            List<ProcessEntry> list = new List<ProcessEntry>();
            string folder = ToolsHelper.Tool.CommonTools.iTunesFolderPath(ToolsHelper.Tool.CommonTools.FolderType.Folder);
            if (string.IsNullOrEmpty(folder))
            {
                return list;
            }
            folder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    string file = process.MainModule.FileName;
                    if (file.StartsWith(folder, StringComparison.OrdinalIgnoreCase))
                    {
                        list.Add(new ProcessEntry { Processname = Path.GetFileName(file), Pid = process.Id });
                    }
                }
                catch (Exception)
                {
                    // Processes of other users and of the system do not show their program file.
                }
                process.Dispose();
            }
            return list;
        }

        public static void KillProc(int pid)
        {
            using (Process process = Process.GetProcessById(pid))
            {
                process.Kill();
            }
        }
    }
}
