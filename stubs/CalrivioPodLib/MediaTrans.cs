// Stand-in for the outside device library CalrivioPodLib (namespace Transfer.MediaTrans): the
// media copy jobs between this machine's folders, the desktop library's folder and device
// folders, and the shared result store. See Transfer.cs for the copy rules, result keys and trial
// counts.
//
// AbstractProgress surface (for the program's progress window):
//   startProgress()   starts the job on a background thread; the worker waits up to 2 s for an
//                     AllCompleteEvent handler, so handlers may be attached just after the call.
//                     Clear ResultSingleton (ReInit) before starting, as the app window does.
//   SyncCancel()      stops after the current item and waits up to 3 s for the worker.
//   ProgressMessageEvent(int percentComplete, string status, double totalPercent)
//                     per item: 0 before and 100 after; status is a resource key
//                     (Trans_Progress_Copying); totalPercent 0..100 over all items.
//   TotalProgressMessageEvent(string messID, params object[] parms)
//                     before each item: Trans_Progress_Item with {0} item name, {1} number, {2} count.
//   ProductLimitShowEvent(srcIdentity, desIdentity, TransTypeEnum)
//                     once, when a trial quota stops the copying (remaining items are skipped).
//   AllCompleteEvent(string MessID, params object[] parms)
//                     once at the end: Trans_Progress_Finished or Trans_Progress_Cancelled, with
//                     {0} items copied, {1} items in total.
//   ResultList.ResultInfoList  this run's outcomes.
// Events are raised on the worker thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalrivioPodLib.CommonEnum;
using CalrivioPodLib.CPod;
using CalrivioPodLib.DCIMPhoto;
using CalrivioPodLib.Exceptions;
using CalrivioPodLib.Parsers.iTunesDB;
using CalrivioPodLib.Parsers.Recordings;
using CalrivioPodLib.Transfer.Entity;
using iTunesAnalyze.TransferHelpers;
using ToolsHelper.Tool;

namespace CalrivioPodLib.Transfer.MediaTrans
{
    /// <summary>
    /// The outcomes of the transfers since the last ReInit.
    /// </summary>
    public class ResultSingleton
    {
        private static readonly ResultSingleton _instance = new ResultSingleton();
        private readonly object _locker = new object();

        private ResultSingleton()
        {
            ReInit();
        }

        public static ResultSingleton getInstence()
        {
            return _instance;
        }

        public void ReInit()
        {
            lock (_locker)
            {
                ResultInfoList = new List<RsultInfoEntity>();
                PlaylistResultInfoList = new List<RsultInfoEntity>();
                MediaSuccessCount = MediaFaildCount = MediaExsitCount = MediaIgnoreCount = 0;
                PlaylistSuccessCount = PlaylistFaildCount = PlaylistExsitCount = PlaylistIgnoreCount = 0;
            }
        }

        public int MediaSuccessCount { get; private set; }
        public int MediaFaildCount { get; private set; }
        public int MediaExsitCount { get; private set; }
        public int MediaIgnoreCount { get; private set; }
        public int PlaylistSuccessCount { get; private set; }
        public int PlaylistFaildCount { get; private set; }
        public int PlaylistExsitCount { get; private set; }
        public int PlaylistIgnoreCount { get; private set; }
        public List<RsultInfoEntity> ResultInfoList { get; private set; }
        public List<RsultInfoEntity> PlaylistResultInfoList { get; private set; }

        internal void Add(RsultInfoEntity entity, Outcome outcome, bool isPlaylist)
        {
            lock (_locker)
            {
                if (isPlaylist)
                {
                    PlaylistResultInfoList.Add(entity);
                    switch (outcome)
                    {
                        case Outcome.Success: PlaylistSuccessCount++; break;
                        case Outcome.Exists: PlaylistExsitCount++; break;
                        case Outcome.Limit: PlaylistIgnoreCount++; break;
                        default: PlaylistFaildCount++; break;
                    }
                }
                else
                {
                    ResultInfoList.Add(entity);
                    switch (outcome)
                    {
                        case Outcome.Success: MediaSuccessCount++; break;
                        case Outcome.Exists: MediaExsitCount++; break;
                        case Outcome.Limit: MediaIgnoreCount++; break;
                        default: MediaFaildCount++; break;
                    }
                }
            }
        }
    }

    public abstract class AbstractProgress
    {
        public delegate void ProgressMessageHandle(int percentComplete, string status, double totalPercent);
        public delegate void TotalProgressMessageHandler(string messID, params object[] parms);
        public delegate void AllCompleteHandle(string MessID, params object[] parms);
        public delegate void ProductLimitShowHandle(string srcIdentity, string desIdentity, TransTypeEnum transType);

        public event ProgressMessageHandle ProgressMessageEvent;
        public event TotalProgressMessageHandler TotalProgressMessageEvent;
        public event AllCompleteHandle AllCompleteEvent;
        public event ProductLimitShowHandle ProductLimitShowEvent;

        internal readonly JobRunner Runner = new JobRunner();
        internal string SourceKey;
        internal string DestKey;

        internal AbstractProgress(string sourceKey, string destKey)
        {
            SourceKey = sourceKey;
            DestKey = destKey;
            Runner.HasCompleteHandler = () => AllCompleteEvent != null;
            Runner.OnProgress = (percent, status, total) => { var h = ProgressMessageEvent; if (h != null) h(percent, status, total); };
            Runner.OnTotal = (messID, parms) => { var h = TotalProgressMessageEvent; if (h != null) h(messID, parms); };
            Runner.OnLimit = type => { var h = ProductLimitShowEvent; if (h != null) h(SourceKey, DestKey, type); };
            Runner.OnComplete = (messID, parms) => { var h = AllCompleteEvent; if (h != null) h(messID, parms); };
        }

        public ResultList ResultList
        {
            get { return Runner.ResultList; }
        }

        public void startProgress()
        {
            Runner.Start(Run);
        }

        public void SyncCancel()
        {
            Runner.Cancel();
        }

        internal abstract void Run();

        internal static IPod Device(string key)
        {
            return key == null ? null : CIPodManager.getInstence().GetCIPodByKey(key);
        }

        internal static void Require(IPod ipod)
        {
            if (ipod == null)
            {
                throw new BaseCalrivioTransLibException("MSG_Device_NotConnected");
            }
        }

        internal static string DisplayName(Track track)
        {
            return string.IsNullOrEmpty(track.Title) ? Path.GetFileName(track.FilePath) : track.Title;
        }

        /// <summary>
        /// The library's folder when the caller gave none.
        /// </summary>
        internal static string LibraryFolder(string libraryPath)
        {
            return string.IsNullOrEmpty(libraryPath) ? CommonTools.iTunesFolderPath(CommonTools.FolderType.Folder) : libraryPath;
        }

        /// <summary>
        /// Copies device tracks into a folder (out of the device src).
        /// </summary>
        internal void ExportTracks(IPod src, List<Track> tracks, string folder)
        {
            Runner.Each(tracks, src, null, DisplayName, track =>
            {
                Require(src);
                return TransferRules.ExportFile(track.FilePath, folder, TransferRules.FileName(track.Title, track.FilePath));
            });
        }

        /// <summary>
        /// Copies device tracks from src into dst, keeping their tags (the rating only with
        /// withRatings); node, when it stands for a media type, sets the new tracks' type.
        /// Returns the new track of each copied source track.
        /// </summary>
        internal Dictionary<Track, Track> CopyTracks(IPod src, IPod dst, List<Track> tracks, Nodes node, bool withRatings)
        {
            Dictionary<Track, Track> copies = new Dictionary<Track, Track>();
            MediaType? nodeType = TransferRules.TypeForNode(node);
            Runner.Each(tracks, src, dst, DisplayName, track =>
            {
                Require(src);
                Require(dst);
                lock (dst.IndexLocker)
                {
                    Track copy;
                    Outcome outcome = TransferRules.ImportFile(dst, track.FilePath, nodeType ?? track.MediaType, track.Title, track.Artist, out copy);
                    if (copy != null)
                    {
                        foreach (KeyValuePair<string, string> pair in track.Values.Values)
                        {
                            if (pair.Key != "Id" && pair.Key != "FilePath" && pair.Key != "MediaType" && pair.Key != "DateAdded" && (withRatings || pair.Key != "Rating"))
                            {
                                copy.Values.Values[pair.Key] = pair.Value;
                            }
                        }
                        dst.SaveIndex();
                        copies[track] = copy;
                    }
                    return outcome;
                }
            });
            return copies;
        }

        /// <summary>
        /// Makes a playlist on dst for each user playlist, holding the copies of its tracks.
        /// </summary>
        internal void CopyPlaylists(IPod dst, List<Playlist> playlists, Dictionary<Track, Track> copies)
        {
            foreach (Playlist playlist in playlists.Where(p => !p.IsMaster && !p.IsPurchases))
            {
                MakePlaylist(dst, playlist.Name, playlist.BindingTrackList.Where(copies.ContainsKey).Select(t => copies[t]));
            }
        }

        /// <summary>
        /// Makes a playlist of that name on dst holding the tracks, unless one exists; records the outcome.
        /// </summary>
        internal void MakePlaylist(IPod dst, string name, IEnumerable<Track> tracks)
        {
            if (dst == null || Runner.IsCancel)
            {
                return;
            }
            lock (dst.IndexLocker)
            {
                bool exists = dst.Playlists.Any(p => !p.IsMaster && p.Name == name);
                if (!exists)
                {
                    Playlist created = dst.AddPlaylist(name);
                    foreach (Track track in tracks)
                    {
                        created.BindingTrackList.Add(track);
                    }
                    dst.SaveIndex();
                }
                TransferRules.Record(name, exists ? Outcome.Exists : Outcome.Success, null, false, true, true);
            }
        }

        /// <summary>
        /// Copies the tags of a desktop-library track onto a new device track.
        /// </summary>
        internal static void CopyTags(Track track, iTunesAnalyze.Entity.Track t)
        {
            track.Album = t.Album;
            track.Genre = t.Genre;
            track.Bitrate = (uint)Math.Max(0, t.Bitrate);
            track.PlayCount = t.Playcount;
            track.LengthMilliSeconds = (uint)Math.Max(0, t.Totaltime);
        }
    }

    /// <summary>
    /// Files of this machine into a device. A file whose extension the target node's file dialog
    /// does not offer (CommonTools.GetSupportFilterFile) is not copied and fails.
    /// </summary>
    public class FileImporter : AbstractProgress
    {
        private readonly List<TrackImportEntity> _files;
        private readonly Nodes _targetNode;
        private readonly long _playlistId;

        public FileImporter(string deviceKey, List<TrackImportEntity> files, Nodes targetNode, string convertCachePath)
            : this(deviceKey, files, targetNode, IPod.MasterPlaylistId, convertCachePath)
        {
        }

        /// <summary>
        /// playlistId: the new tracks are also added to that playlist (unless it is the master).
        /// convertCachePath is not used: the stand-in converts nothing.
        /// </summary>
        public FileImporter(string deviceKey, List<TrackImportEntity> files, Nodes targetNode, long playlistId, string convertCachePath)
            : base(null, deviceKey)
        {
            _files = files;
            _targetNode = targetNode;
            _playlistId = playlistId;
        }

        internal override void Run()
        {
            IPod dst = Device(DestKey);
            MediaType? nodeType = TransferRules.TypeForNode(_targetNode);
            Runner.Each(_files, null, dst, f => Path.GetFileName(f.FilePath ?? (f.Track != null ? f.Track.Location : "")), f =>
            {
                Require(dst);
                string source = string.IsNullOrEmpty(f.FilePath) && f.Track != null ? f.Track.Location : f.FilePath;
                string patterns = CommonTools.GetSupportFilterFile(_targetNode == Nodes.Category_BooksMedia ? "Category_iBooks" : _targetNode.ToString(), dst.DeviceInfo.IsSupportVideo);
                if (!patterns.Split(';').Contains("*" + Path.GetExtension(source).ToLowerInvariant()))
                {
                    return Outcome.Unsupported;
                }
                MediaType type = f.IsContainMediaType ? (MediaType)f.MediaTypeInt : nodeType ?? TransferRules.TypeForFile(source, f.IsVideo);
                if (type == MediaType.Book && Path.GetExtension(source).Equals(".pdf", StringComparison.OrdinalIgnoreCase))
                {
                    type = MediaType.PdfBook;
                }
                lock (dst.IndexLocker)
                {
                    Track track;
                    Outcome outcome = TransferRules.ImportFile(dst, source, type, f.Track != null ? f.Track.Name : null, f.Track != null ? f.Track.Artist : null, out track);
                    if (track != null)
                    {
                        if (f.Track != null)
                        {
                            CopyTags(track, f.Track);
                        }
                        Playlist playlist = dst.FindPlaylist(_playlistId);
                        if (playlist != null && !playlist.IsMaster)
                        {
                            playlist.BindingTrackList.Add(track);
                        }
                        dst.SaveIndex();
                    }
                    return outcome;
                }
            });
        }
    }

    /// <summary>
    /// Files of this machine into a device reached over Wi-Fi (the same copy as FileImporter).
    /// </summary>
    public class AirSyncImporter : FileImporter
    {
        public AirSyncImporter(string deviceKey, List<TrackImportEntity> files, Nodes targetNode, string convertCachePath)
            : base(deviceKey, files, targetNode, convertCachePath)
        {
        }

        public AirSyncImporter(string deviceKey, List<TrackImportEntity> files, Nodes targetNode, long playlistId, string convertCachePath)
            : base(deviceKey, files, targetNode, playlistId, convertCachePath)
        {
        }
    }

    /// <summary>
    /// Book files of this machine into a device.
    /// </summary>
    public class BookFileImporter : FileImporter
    {
        public BookFileImporter(string deviceKey, string[] files)
            : base(deviceKey, files.Select(f => new TrackImportEntity { FilePath = f }).ToList(), Nodes.Category_BooksMedia, null)
        {
        }
    }

    /// <summary>
    /// Device tracks into a folder of this machine. The flag of the four-argument form has no
    /// effect in the stand-in.
    /// </summary>
    public class FileExporter : AbstractProgress
    {
        private readonly List<Track> _tracks;
        private readonly string _targetFolder;

        public FileExporter(string deviceKey, List<Track> tracks, string targetFolder)
            : base(deviceKey, null)
        {
            _tracks = tracks;
            _targetFolder = targetFolder;
        }

        public FileExporter(string deviceKey, List<Track> tracks, string targetFolder, bool flag)
            : this(deviceKey, tracks, targetFolder)
        {
        }

        internal override void Run()
        {
            ExportTracks(Device(SourceKey), _tracks, _targetFolder);
        }
    }

    /// <summary>
    /// Device books into a folder of this machine.
    /// </summary>
    public class BooksExporter : FileExporter
    {
        public BooksExporter(string deviceKey, List<Track> tracks, string targetFolder)
            : base(deviceKey, tracks, targetFolder)
        {
        }
    }

    /// <summary>
    /// Device tracks into the desktop library's folder (the tracks of the given playlists, for the
    /// playlist forms). withRatings has no effect: the library file is not written.
    /// </summary>
    public class iTunesLibExporter : AbstractProgress
    {
        private readonly List<Track> _tracks;
        private readonly string _libraryPath;

        public iTunesLibExporter(string deviceKey, List<Track> tracks, string libraryPath)
            : base(deviceKey, null)
        {
            _tracks = tracks;
            _libraryPath = libraryPath;
        }

        public iTunesLibExporter(string deviceKey, List<Track> tracks, string libraryPath, bool withRatings)
            : this(deviceKey, tracks, libraryPath)
        {
        }

        public iTunesLibExporter(string deviceKey, List<Playlist> playlists, string libraryPath)
            : this(deviceKey, playlists.SelectMany(p => p.BindingTrackList).Distinct().ToList(), libraryPath)
        {
        }

        public iTunesLibExporter(string deviceKey, List<Playlist> playlists, string libraryPath, bool withRatings)
            : this(deviceKey, playlists, libraryPath)
        {
        }

        internal override void Run()
        {
            ExportTracks(Device(SourceKey), _tracks, LibraryFolder(_libraryPath));
        }
    }

    /// <summary>
    /// Device books into the desktop library's Books folder.
    /// </summary>
    public class ExportiBookToiTunes : AbstractProgress
    {
        private readonly List<Track> _tracks;
        private readonly string _libraryPath;

        public ExportiBookToiTunes(string deviceKey, List<Track> tracks, string libraryPath)
            : base(deviceKey, null)
        {
            _tracks = tracks;
            _libraryPath = libraryPath;
        }

        internal override void Run()
        {
            ExportTracks(Device(SourceKey), _tracks, Path.Combine(LibraryFolder(_libraryPath), "Books"));
        }
    }

    /// <summary>
    /// Photos of a device into a folder of this machine.
    /// </summary>
    public class PhotoExporter : AbstractProgress
    {
        private readonly List<PhotoInfo> _photos;
        private readonly string _targetFolder;

        public PhotoExporter(string deviceKey, List<PhotoInfo> photos, string targetFolder)
            : base(deviceKey, null)
        {
            _photos = photos;
            _targetFolder = targetFolder;
        }

        internal override void Run()
        {
            IPod src = Device(SourceKey);
            Runner.Each(_photos, src, null, p => p.PhotoName, p =>
            {
                Require(src);
                return TransferRules.ExportFile(p.PhotoPath, _targetFolder, p.PhotoName);
            });
        }
    }

    /// <summary>
    /// Voice memos of a device into a folder of this machine.
    /// </summary>
    public class RecordingExporter : AbstractProgress
    {
        private readonly List<RecordingEntry> _recordings;
        private readonly string _targetFolder;

        public RecordingExporter(string deviceKey, List<RecordingEntry> recordings, string targetFolder)
            : base(deviceKey, null)
        {
            _recordings = recordings;
            _targetFolder = targetFolder;
        }

        internal override void Run()
        {
            IPod src = Device(SourceKey);
            Runner.Each(_recordings, src, null, r => r.Name, r =>
            {
                Require(src);
                return TransferRules.ExportFile(r.Path, _targetFolder, TransferRules.FileName(r.Name, r.Path));
            });
        }
    }

    /// <summary>
    /// Desktop-library tracks into a folder of this machine (no device: not counted). The flag has
    /// no effect in the stand-in.
    /// </summary>
    public class iTunesFileExporter : AbstractProgress
    {
        private readonly List<iTunesAnalyze.Entity.Track> _tracks;
        private readonly string _targetFolder;

        public iTunesFileExporter(List<iTunesAnalyze.Entity.Track> tracks, string targetFolder, bool flag)
            : base(null, null)
        {
            _tracks = tracks;
            _targetFolder = targetFolder;
        }

        internal override void Run()
        {
            Runner.Each(_tracks, null, null, t => t.Name, t => TransferRules.ExportFile(t.Location, _targetFolder, TransferRules.FileName(t.Name, t.Location)));
        }
    }

    /// <summary>
    /// Desktop-library tracks (and playlists) into a device.
    /// </summary>
    public class iTunesToDevice : AbstractProgress
    {
        private readonly List<iTunesAnalyze.Entity.Track> _tracks;
        private readonly List<iTunesAnalyze.Entity.Playlist> _playlists;
        private readonly bool _withRatings;

        /// <summary>
        /// playlists may be null; convertCachePath is not used.
        /// </summary>
        public iTunesToDevice(string dstKey, List<iTunesAnalyze.Entity.Track> tracks, List<iTunesAnalyze.Entity.Playlist> playlists, bool withRatings, string convertCachePath)
            : base(null, dstKey)
        {
            _tracks = tracks;
            _playlists = playlists ?? new List<iTunesAnalyze.Entity.Playlist>();
            _withRatings = withRatings;
        }

        public iTunesToDevice(string dstKey, List<iTunesAnalyze.Entity.Track> tracks, string convertCachePath)
            : this(dstKey, tracks, null, false, convertCachePath)
        {
        }

        internal override void Run()
        {
            IPod dst = Device(DestKey);
            Dictionary<int, Track> copies = new Dictionary<int, Track>();
            Runner.Each(_tracks, null, dst, t => t.Name, t =>
            {
                Require(dst);
                MediaType type = t._mediaTypeInt != 0 ? (MediaType)t._mediaTypeInt : TransferRules.TypeForFile(t.Location, t.IsVideo);
                lock (dst.IndexLocker)
                {
                    Track track;
                    Outcome outcome = TransferRules.ImportFile(dst, t.Location, type, t.Name, t.Artist, out track);
                    if (track != null)
                    {
                        CopyTags(track, t);
                        if (_withRatings)
                        {
                            track.Rating = new DataTypes.IPodRating(t.Rating);
                        }
                        dst.SaveIndex();
                        copies[t.Trackid] = track;
                    }
                    return outcome;
                }
            });
            foreach (iTunesAnalyze.Entity.Playlist playlist in _playlists)
            {
                MakePlaylist(dst, playlist.Name, (playlist.Items ?? new List<int>()).Where(copies.ContainsKey).Select(id => copies[id]));
            }
        }
    }

    /// <summary>
    /// Tracks of one device into another.
    /// </summary>
    public class BetweenDevices : AbstractProgress
    {
        private readonly List<Track> _tracks;
        private readonly Nodes _targetNode;
        private readonly bool _withRatings;

        public BetweenDevices(string srcKey, string dstKey, List<Track> tracks, Nodes targetNode)
            : this(srcKey, dstKey, tracks, targetNode, false)
        {
        }

        public BetweenDevices(string srcKey, string dstKey, List<Track> tracks, Nodes targetNode, bool withRatings)
            : base(srcKey, dstKey)
        {
            _tracks = tracks;
            _targetNode = targetNode;
            _withRatings = withRatings;
        }

        internal override void Run()
        {
            CopyTracks(Device(SourceKey), Device(DestKey), _tracks, _targetNode, _withRatings);
        }
    }

    /// <summary>
    /// Books of one device into another.
    /// </summary>
    public class BookBetweenDevice : BetweenDevices
    {
        public BookBetweenDevice(string srcKey, string dstKey, List<Track> tracks, Nodes targetNode)
            : base(srcKey, dstKey, tracks, targetNode)
        {
        }
    }

    /// <summary>
    /// Tracks of one device into another, and its user playlists with them.
    /// </summary>
    public class BetweenDevicesWithPlaylist : AbstractProgress
    {
        private readonly List<Track> _tracks;
        private readonly List<Playlist> _playlists;
        private readonly bool _withRatings;

        public BetweenDevicesWithPlaylist(string srcKey, string dstKey, List<Track> tracks, List<Playlist> playlists)
            : this(srcKey, dstKey, tracks, playlists, false)
        {
        }

        public BetweenDevicesWithPlaylist(string srcKey, string dstKey, List<Track> tracks, List<Playlist> playlists, bool withRatings)
            : base(srcKey, dstKey)
        {
            _tracks = tracks;
            _playlists = playlists;
            _withRatings = withRatings;
        }

        internal override void Run()
        {
            IPod dst = Device(DestKey);
            Dictionary<Track, Track> copies = CopyTracks(Device(SourceKey), dst, _tracks, Nodes.Category_AllMedia, _withRatings);
            CopyPlaylists(dst, _playlists, copies);
        }
    }
}
