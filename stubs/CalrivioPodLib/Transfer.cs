// Stand-in for the outside device library CalrivioPodLib (namespace Transfer.Entity and the shared
// rules of the transfer classes): how files are copied into, out of and between device folders,
// how each item's outcome is recorded in ResultSingleton, and how each copied item is added to the
// trial counts (ToolsHelper DeviceRegInfo: a copy into a device counts under IP2PMOVE on that
// device's serial number, a copy out of a device under IPHONETOIPODTRANS on the source's; a copy
// between devices counts on both). An item is not copied when a count has reached its trial quota
// (SoftwareInfo.ImportNum / ExportNum) or cannot be read.
//
// Result reason texts are language resource keys: Trans_Result_Success, Trans_Result_Exist,
// Trans_Result_NotFound ({0} = path), Trans_Result_Failed ({0} = error), Trans_Result_Limit, and
// the same keys with "App" after "Trans_Result_" for apps; playlists use
// Trans_Result_Playlist_Success and Trans_Result_Playlist_Exist. A file the target node does not
// take gets MSG_IMP_Device_Supported_Media ({0} = device name, {1} = the file's extension).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalrivioPodLib.CommonEnum;
using CalrivioPodLib.Parsers.iTunesDB;
using CalrivioPodLib.Transfer.MediaTrans;
using iTunesAnalyze.TransferHelpers;
using ToolsHelper.RegisterInfo;

namespace CalrivioPodLib.Transfer.Entity
{
    /// <summary>
    /// One file to import into a device.
    /// </summary>
    public class TrackImportEntity
    {
        public string FilePath { get; set; }
        public bool IsVideo { get; set; }
        public int MediaTypeInt { get; set; }
        /// <summary>
        /// MediaTypeInt holds the media type to use.
        /// </summary>
        public bool IsContainMediaType { get; set; }
        /// <summary>
        /// The desktop-library track the file comes from, if any (its tags are copied).
        /// </summary>
        public iTunesAnalyze.Entity.Track Track { get; set; }
    }

    /// <summary>
    /// The outcome of one transferred item.
    /// </summary>
    public class RsultInfoEntity
    {
        public string ProgressEventName { get; set; }
        public ResultTypeEnum ResultType { get; set; }
        /// <summary>
        /// Language resource key; a format string when FormatArgument is not empty.
        /// </summary>
        public string ReasonText { get; set; }
        public object[] FormatArgument { get; set; }
    }

    /// <summary>
    /// The outcomes of one run of a transfer (AbstractProgress.ResultList).
    /// </summary>
    public class ResultList
    {
        public ResultList()
        {
            ResultInfoList = new List<ResultInfo>();
        }

        public List<ResultInfo> ResultInfoList { get; private set; }
    }
}

namespace CalrivioPodLib.Transfer
{
    internal enum Outcome
    {
        Success,
        Exists,
        Missing,
        Failed,
        Limit,
        Unsupported
    }

    internal static class TransferRules
    {
        static readonly string[] VideoExtensions = { ".mp4", ".m4v", ".mov", ".avi", ".wmv", ".mkv", ".mpg", ".mpeg" };
        internal static readonly string[] AudiobookExtensions = { ".m4b", ".aa", ".aax" };

        /// <summary>
        /// The media type a node stands for; null for nodes without one (all media and the rest).
        /// </summary>
        public static MediaType? TypeForNode(Nodes node)
        {
            switch (node)
            {
                case Nodes.Music:
                case Nodes.Category_Music: return MediaType.Audio;
                case Nodes.Movies:
                case Nodes.Category_Movies: return MediaType.Video;
                case Nodes.MusicVideo:
                case Nodes.Category_MusicVideo: return MediaType.MusicVideo;
                case Nodes.TVShows:
                case Nodes.Category_TVShow: return MediaType.TVShow;
                case Nodes.Podcasts:
                case Nodes.Category_PodCasts: return MediaType.Podcast;
                case Nodes.Audiobooks:
                case Nodes.Category_Audiobook: return MediaType.Audiobook;
                case Nodes.Books:
                case Nodes.Category_BooksMedia: return MediaType.Book;
                case Nodes.Category_iTunesU: return MediaType.ITunesU;
                case Nodes.Category_Ringtone: return MediaType.Ringtone;
            }
            return null;
        }

        /// <summary>
        /// Books, PDF books and ringtones are known by their (lower-case) extension alone; null for the rest.
        /// </summary>
        public static MediaType? TypeForExtension(string ext)
        {
            if (ext == ".epub" || ext == ".ibooks")
            {
                return MediaType.Book;
            }
            if (ext == ".pdf")
            {
                return MediaType.PdfBook;
            }
            if (ext == ".m4r")
            {
                return MediaType.Ringtone;
            }
            return null;
        }

        /// <summary>
        /// The media type of a file by its extension.
        /// </summary>
        public static MediaType TypeForFile(string path, bool isVideo)
        {
            string ext = (Path.GetExtension(path) ?? "").ToLowerInvariant();
            MediaType? known = TypeForExtension(ext);
            if (known != null)
            {
                return known.Value;
            }
            if (AudiobookExtensions.Contains(ext))
            {
                return MediaType.Audiobook;
            }
            if (isVideo || VideoExtensions.Contains(ext))
            {
                return MediaType.Video;
            }
            return MediaType.Audio;
        }

        public static bool IsBook(MediaType type)
        {
            return type == MediaType.Book || type == MediaType.PdfBook;
        }

        /// <summary>
        /// Copies a file into a device and adds its track (not saved: the caller saves the index).
        /// A track with the same title, artist and file size is a duplicate. Callers hold
        /// dst.IndexLocker.
        /// </summary>
        public static Outcome ImportFile(IPod dst, string source, MediaType type, string title, string artist, out Track track)
        {
            track = null;
            if (string.IsNullOrEmpty(source) || !File.Exists(source))
            {
                return Outcome.Missing;
            }
            long size = new FileInfo(source).Length;
            if (string.IsNullOrEmpty(title))
            {
                title = Path.GetFileNameWithoutExtension(source);
            }
            artist = artist ?? "";
            if (dst.Tracks.BindingList.Any(t => string.Equals(t.Title, title, StringComparison.CurrentCultureIgnoreCase)
                && string.Equals(t.Artist, artist, StringComparison.CurrentCultureIgnoreCase) && t.FileSize.ByteCount == size))
            {
                return Outcome.Exists;
            }
            string dir = Path.Combine(dst.FolderPath, IsBook(type) ? IPod.BooksFolder : IPod.MediaFolder);
            Directory.CreateDirectory(dir);
            string target = DeviceFolder.FreePath(dir, Path.GetFileName(source));
            File.Copy(source, target);
            track = dst.AddTrack(target, type);
            track.Title = title;
            track.Artist = artist;
            return Outcome.Success;
        }

        /// <summary>
        /// Copies a file into a folder under fileName; a file of that name and size there is a
        /// duplicate, another file of that name makes the copy take a numbered name.
        /// </summary>
        public static Outcome ExportFile(string source, string folder, string fileName)
        {
            if (string.IsNullOrEmpty(source) || !File.Exists(source))
            {
                return Outcome.Missing;
            }
            Directory.CreateDirectory(folder);
            string target = Path.Combine(folder, fileName);
            if (File.Exists(target) && new FileInfo(target).Length == new FileInfo(source).Length)
            {
                return Outcome.Exists;
            }
            File.Copy(source, DeviceFolder.FreePath(folder, fileName));
            return Outcome.Success;
        }

        /// <summary>
        /// A file name made from a title and the source's extension.
        /// </summary>
        public static string FileName(string title, string source)
        {
            string name = string.IsNullOrEmpty(title) ? Path.GetFileNameWithoutExtension(source) : title;
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name + Path.GetExtension(source);
        }

        /// <summary>
        /// True when a copy out of src or into dst would pass a trial quota.
        /// </summary>
        public static bool LimitReached(IPod src, IPod dst)
        {
            SoftwareInfo info = SoftwareInfo.getInstence();
            DeviceRegInfo reg = DeviceRegInfo.getInstence();
            if (src != null)
            {
                int used = reg.CheckIniUsedTime(src.DeviceInfo.SerialNumber, RegKeyEnum.IPHONETOIPODTRANS);
                if (used == -1 || used >= info.ExportNum)
                {
                    return true;
                }
            }
            if (dst != null)
            {
                int used = reg.CheckIniUsedTime(dst.DeviceInfo.SerialNumber, RegKeyEnum.IP2PMOVE);
                if (used == -1 || used >= info.ImportNum)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds one copied item to the trial counts.
        /// </summary>
        public static void Count(IPod src, IPod dst)
        {
            DeviceRegInfo reg = DeviceRegInfo.getInstence();
            if (src != null)
            {
                reg.AddUsedTime(src.DeviceInfo.SerialNumber, RegKeyEnum.IPHONETOIPODTRANS, 1);
            }
            if (dst != null)
            {
                reg.AddUsedTime(dst.DeviceInfo.SerialNumber, RegKeyEnum.IP2PMOVE, 1);
            }
        }

        /// <summary>
        /// The kind of trial notice for a transfer from src to dst.
        /// </summary>
        public static TransTypeEnum LimitType(IPod src, IPod dst)
        {
            if (src != null && dst != null)
            {
                return TransTypeEnum.iOS_to_iOS;
            }
            return src != null ? TransTypeEnum.iOS_to_PC : TransTypeEnum.Harass;
        }

        /// <summary>
        /// Records an item's outcome in ResultSingleton (when shared); returns the entry for the run's list.
        /// </summary>
        public static ResultInfo Record(string name, Outcome outcome, string detail, bool isApp, bool isPlaylist, bool shared)
        {
            string prefix = isPlaylist ? "Trans_Result_Playlist_" : isApp ? "Trans_Result_App_" : "Trans_Result_";
            string reason;
            object[] args = null;
            ResultTypeEnum type;
            switch (outcome)
            {
                case Outcome.Success:
                    reason = "Success";
                    type = ResultTypeEnum.Success;
                    break;
                case Outcome.Exists:
                    reason = "Exist";
                    type = ResultTypeEnum.Skip;
                    break;
                case Outcome.Limit:
                    reason = "Limit";
                    type = ResultTypeEnum.Skip;
                    break;
                case Outcome.Unsupported:
                    prefix = "";
                    reason = "MSG_IMP_Device_Supported_Media";
                    args = new object[] { detail ?? "", Path.GetExtension(name) };
                    type = ResultTypeEnum.Failed;
                    break;
                case Outcome.Missing:
                    reason = "NotFound";
                    args = new object[] { detail ?? "" };
                    type = ResultTypeEnum.Failed;
                    break;
                default:
                    reason = "Failed";
                    args = new object[] { detail ?? "" };
                    type = ResultTypeEnum.Failed;
                    break;
            }
            if (shared)
            {
                ResultSingleton.getInstence().Add(new Entity.RsultInfoEntity
                {
                    ProgressEventName = name,
                    ResultType = type,
                    ReasonText = prefix + reason,
                    FormatArgument = args
                }, outcome, isPlaylist);
            }
            return new ResultInfo { Name = name };
        }
    }
}
