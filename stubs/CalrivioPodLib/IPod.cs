// Stand-in for the outside device library CalrivioPodLib (root namespace): IPod, the handle of one
// connected device, and its description DeviceInfo. The device is a folder (see DeviceFolder.cs);
// IPod reads and changes that folder.
//
// index.ini holds one "[Track <id>]" group per track (keys as the Track property names, FilePath
// relative to the device folder, MediaType as a MediaType name or number, Purchased=1 for store
// purchases) and one "[Playlist <id>]" group per playlist (Name, Tracks = comma-separated track
// ids, optional DistinguishedKind, Smart=1, Purchases=1). The master playlist (id 1) is not stored:
// it is the device's whole track list.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalrivioPodLib.Applications;
using CalrivioPodLib.CPod;
using CalrivioPodLib.Databinding;
using CalrivioPodLib.IPodDevice.FileSystems;
using CalrivioPodLib.Parsers.iTunesDB;
using CalrivioPodLib.Parsers.Recordings;

namespace CalrivioPodLib
{
    public enum IPodLoadAction
    {
        oneDevice
    }

    /// <summary>
    /// The description of a device, read from its device.ini. Keys (all optional):
    /// SerialNumber (default: folder name), DeviceName (default: folder name), DeviceType (a
    /// DeviceTypeEnum name, default iPod), Family, Version (none: the OS is not checked), DeviceColor, PhoneNumber,
    /// TotalDiskCapacity and TotalSystemCapacity (bytes), CurrentCapacity (battery percent),
    /// BarreyCharging, IsIosDevice, IsAirSync, IsSupportVideo, IsSupportIBook,
    /// IsSupportRingtone (1/true), TimeZoneOffsetFromUTC (seconds).
    /// The free space is TotalDiskCapacity - TotalSystemCapacity - the size of the device folder.
    /// </summary>
    public class DeviceInfo
    {
        private readonly IPod _ipod;
        private IniSection _values = new IniSection { Name = "" };

        internal DeviceInfo(IPod ipod)
        {
            _ipod = ipod;
        }

        internal void Load()
        {
            List<IniSection> sections = DeviceFolder.ReadIni(Path.Combine(_ipod.FolderPath, IPod.DescriptionFile));
            _values = sections[0];
            RefreshSizes();
        }

        internal void RefreshSizes()
        {
            long used = DeviceFolder.FolderSize(_ipod.FolderPath);
            TotalDataAvailable = Math.Max(0, TotalDiskCapacity - TotalSystemCapacity - used);
            MobileApplicationUsage = DeviceFolder.FolderSize(Path.Combine(_ipod.FolderPath, IPod.AppsFolder));
        }

        internal IniSection Values
        {
            get { return _values; }
        }

        private string Text(string key, string fallback)
        {
            string value = _values.Get(key);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public string SerialNumber
        {
            get { return Text("SerialNumber", Path.GetFileName(_ipod.FolderPath)); }
        }

        public string DeviceName
        {
            get { return Text("DeviceName", Path.GetFileName(_ipod.FolderPath)); }
        }

        public DeviceTypeEnum DeviceType
        {
            get
            {
                DeviceTypeEnum type;
                return Enum.TryParse(_values.Get("DeviceType"), true, out type) ? type : DeviceTypeEnum.iPod;
            }
        }

        public string Family
        {
            get { return Text("Family", DeviceType.ToString()); }
        }

        public string Version
        {
            get { return _values.Get("Version"); }
        }

        public string DeviceColor
        {
            get { return _values.Get("DeviceColor"); }
        }

        public string PhoneNumber
        {
            get { return _values.Get("PhoneNumber"); }
        }

        public int CurrentCapacity
        {
            get { return (int)DeviceFolder.ToLong(_values.Get("CurrentCapacity")); }
        }

        public bool BarreyCharging
        {
            get { return DeviceFolder.ToBool(_values.Get("BarreyCharging")); }
        }

        public long TotalDiskCapacity
        {
            get { return DeviceFolder.ToLong(_values.Get("TotalDiskCapacity")); }
        }

        public long TotalSystemCapacity
        {
            get { return DeviceFolder.ToLong(_values.Get("TotalSystemCapacity")); }
        }

        public long TotalDataAvailable { get; private set; }

        /// <summary>
        /// Size of the device's Apps folder, as of the last refresh.
        /// </summary>
        public long MobileApplicationUsage { get; private set; }

        public bool IsIosDevice
        {
            get { return DeviceFolder.ToBool(_values.Get("IsIosDevice")); }
        }

        /// <summary>
        /// The device is reached over Wi-Fi; its key then ends with DeviceBaseInfo.WIFI.
        /// </summary>
        public bool IsAirSync
        {
            get { return DeviceFolder.ToBool(_values.Get("IsAirSync")); }
        }

        public bool IsSupportVideo
        {
            get { return DeviceFolder.ToBool(_values.Get("IsSupportVideo")); }
        }

        public bool IsSupportIBook
        {
            get { return DeviceFolder.ToBool(_values.Get("IsSupportIBook")); }
        }

        public bool IsSupportRingtone
        {
            get { return DeviceFolder.ToBool(_values.Get("IsSupportRingtone")); }
        }

        public double TimeZoneOffsetFromUTC
        {
            get { return DeviceFolder.ToDouble(_values.Get("TimeZoneOffsetFromUTC")); }
        }
    }

    /// <summary>
    /// The device's tracks.
    /// </summary>
    public class TrackList
    {
        public TrackList()
        {
            BindingList = new DataBoundList<Track>();
        }

        public DataBoundList<Track> BindingList { get; private set; }
    }

    /// <summary>
    /// The tracks bought from the store (index key Purchased=1).
    /// </summary>
    public class Purchase
    {
        public Purchase()
        {
            PurchasesTracks = new List<Track>();
        }

        public List<Track> PurchasesTracks { get; private set; }
    }

    /// <summary>
    /// One connected device: a folder under the devices folder.
    /// </summary>
    public class IPod
    {
        internal const string DescriptionFile = "device.ini";
        internal const string IndexFile = "index.ini";
        internal const string MediaFolder = "Media";
        internal const string BooksFolder = "Books";
        internal const string RecordingsFolder = "Recordings";
        internal const string PhotosFolder = "DCIM";
        internal const string AppsFolder = "Apps";
        internal const long MasterPlaylistId = 1;

        /// <summary>
        /// Held while the index is read or changed.
        /// </summary>
        internal readonly object IndexLocker = new object();

        internal IPod(string folderPath)
        {
            FolderPath = folderPath;
            DeviceInfo = new DeviceInfo(this);
            DeviceInfo.Load();
            ApplicationManager = new ApplicationManager(this);
            LoadIndex();
        }

        internal string FolderPath { get; private set; }

        /// <summary>
        /// The key the program uses for this device: the serial number, plus DeviceBaseInfo.WIFI
        /// for a device reached over Wi-Fi.
        /// </summary>
        internal string Key
        {
            get { return DeviceInfo.SerialNumber + (DeviceInfo.IsAirSync ? DeviceBaseInfo.WIFI : ""); }
        }

        public DeviceInfo DeviceInfo { get; private set; }

        public TrackList Tracks { get; private set; }

        /// <summary>
        /// The playlists; the first one is the master playlist (all tracks).
        /// </summary>
        public List<Playlist> Playlists { get; private set; }

        public Purchase Purchase { get; private set; }

        public ApplicationManager ApplicationManager { get; private set; }

        public void RefreshDeviceInfo()
        {
            DeviceInfo.Load();
        }

        public void RefreshMusic()
        {
            LoadIndex();
        }

        public void RefreshAppUsage()
        {
            DeviceInfo.RefreshSizes();
        }

        /// <summary>
        /// Returns when no index read or change is running.
        /// </summary>
        public void WaitForMusicDBReady()
        {
            lock (IndexLocker)
            {
            }
        }

        /// <summary>
        /// Ends a sync session: the sizes are read again from the folder.
        /// </summary>
        public void EndSync()
        {
            DeviceInfo.RefreshSizes();
        }

        /// <summary>
        /// Switches Wi-Fi sync on or off (device.ini key WifiSync).
        /// </summary>
        public void EnableWifi(bool enable)
        {
            string path = Path.Combine(FolderPath, DescriptionFile);
            List<IniSection> sections = DeviceFolder.ReadIni(path);
            sections[0].Values["WifiSync"] = enable ? "1" : "0";
            DeviceFolder.WriteIni(path, sections);
            DeviceInfo.Load();
        }

        /// <summary>
        /// Disconnects the device; it connects again when its folder is removed and comes back.
        /// </summary>
        public void Eject()
        {
            CIPodConnect.GetInstance().Eject(this);
        }

        #region Voice memos
        /// <summary>
        /// The files in the Recordings folder, sorted by name; Z_PK is the position from 1.
        /// </summary>
        public List<RecordingEntry> RecordingList()
        {
            List<RecordingEntry> list = new List<RecordingEntry>();
            string dir = Path.Combine(FolderPath, RecordingsFolder);
            if (!Directory.Exists(dir))
            {
                return list;
            }
            int pk = 1;
            foreach (FileInfo file in new DirectoryInfo(dir).GetFiles().OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase))
            {
                list.Add(new RecordingEntry
                {
                    Z_PK = pk++,
                    Path = file.FullName,
                    Name = Path.GetFileNameWithoutExtension(file.Name),
                    Timelength = 0,
                    Recorded = file.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss"),
                    Sizelength = file.Length
                });
            }
            return list;
        }

        public bool IsExistRecordDB()
        {
            return Directory.Exists(Path.Combine(FolderPath, RecordingsFolder));
        }

        /// <summary>
        /// Deletes the given recordings (Z_PK -> path); returns how many files were deleted.
        /// </summary>
        public int DeleteRecord(Dictionary<int, string> records)
        {
            int deleted = 0;
            string dir = Path.GetFullPath(Path.Combine(FolderPath, RecordingsFolder));
            foreach (string path in records.Values)
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path) && Path.GetFullPath(path).StartsWith(dir, StringComparison.OrdinalIgnoreCase))
                {
                    File.Delete(path);
                    deleted++;
                }
            }
            return deleted;
        }
        #endregion

        #region Index
        /// <summary>
        /// Reads index.ini into Tracks, Playlists and Purchase.
        /// </summary>
        internal void LoadIndex()
        {
            lock (IndexLocker)
            {
                TrackList tracks = new TrackList();
                Purchase purchase = new Purchase();
                List<Playlist> playlists = new List<Playlist>();
                Playlist master = new Playlist(this) { Id = MasterPlaylistId, Name = DeviceInfo.DeviceName, IsMaster = true };
                playlists.Add(master);
                List<IniSection> sections = DeviceFolder.ReadIni(Path.Combine(FolderPath, IndexFile));
                foreach (IniSection section in sections)
                {
                    if (section.Name.StartsWith("Track ", StringComparison.OrdinalIgnoreCase))
                    {
                        Track track = new Track(this, section);
                        tracks.BindingList.Add(track);
                        master.BindingTrackList.Add(track);
                        if (DeviceFolder.ToBool(section.Get("Purchased")))
                        {
                            purchase.PurchasesTracks.Add(track);
                        }
                    }
                }
                foreach (IniSection section in sections)
                {
                    if (section.Name.StartsWith("Playlist ", StringComparison.OrdinalIgnoreCase))
                    {
                        Playlist playlist = new Playlist(this, section);
                        foreach (string id in (section.Get("Tracks") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            Track track = tracks.BindingList.Find(t => t.Id.ToString() == id.Trim());
                            if (track != null)
                            {
                                playlist.BindingTrackList.Add(track);
                            }
                        }
                        playlists.Add(playlist);
                    }
                }
                Tracks = tracks;
                Playlists = playlists;
                Purchase = purchase;
            }
        }

        private bool _backedUp;

        /// <summary>
        /// Writes Tracks and Playlists back to index.ini; the first write after connecting that finds
        /// an index keeps a copy of it (Entity.DBFileBackUp). Callers hold IndexLocker.
        /// </summary>
        internal void SaveIndex()
        {
            if (!_backedUp)
            {
                _backedUp = Entity.DBFileBackUp.getInstence().BackupFile(this);
            }
            List<IniSection> sections = new List<IniSection> { new IniSection { Name = "" } };
            foreach (Track track in Tracks.BindingList)
            {
                track.Values.Name = "Track " + track.Id;
                sections.Add(track.Values);
            }
            foreach (Playlist playlist in Playlists.Where(p => !p.IsMaster))
            {
                playlist.Values.Name = "Playlist " + playlist.Id;
                playlist.Values.Values["Tracks"] = string.Join(",", playlist.BindingTrackList.Select(t => t.Id.ToString()));
                sections.Add(playlist.Values);
            }
            DeviceFolder.WriteIni(Path.Combine(FolderPath, IndexFile), sections);
        }

        internal Track FindTrack(int id)
        {
            return Tracks.BindingList.Find(t => t.Id == id);
        }

        internal Playlist FindPlaylist(long id)
        {
            return Playlists.Find(p => p.Id == id);
        }

        /// <summary>
        /// Adds a track for a file already copied into the device folder. Callers hold IndexLocker
        /// and call SaveIndex.
        /// </summary>
        internal Track AddTrack(string fullPath, MediaType mediaType)
        {
            int id = Tracks.BindingList.Count == 0 ? 1 : Tracks.BindingList.Max(t => t.Id) + 1;
            IniSection values = new IniSection { Name = "Track " + id };
            values.Values["Id"] = id.ToString();
            Track track = new Track(this, values);
            track.FilePath = fullPath;
            track.FileType = Path.GetExtension(fullPath).TrimStart('.').ToUpperInvariant();
            track.Title = Path.GetFileNameWithoutExtension(fullPath);
            track.MediaType = mediaType;
            track.DateAdded = new DataTypes.IPodDateTime(DateTime.Now);
            track.FileIsExist = true;
            Tracks.BindingList.Add(track);
            Playlists[0].BindingTrackList.Add(track);
            return track;
        }

        /// <summary>
        /// Removes a track from the index and from every playlist. Callers hold IndexLocker and
        /// call SaveIndex.
        /// </summary>
        internal void RemoveTrack(Track track)
        {
            Tracks.BindingList.Remove(track);
            Purchase.PurchasesTracks.Remove(track);
            foreach (Playlist playlist in Playlists)
            {
                playlist.BindingTrackList.Remove(track);
            }
        }

        internal Playlist AddPlaylist(string name)
        {
            long id = Math.Max(MasterPlaylistId, Playlists.Max(p => p.Id)) + 1;
            Playlist playlist = new Playlist(this, new IniSection { Name = "Playlist " + id });
            playlist.Id = id;
            playlist.Name = name;
            Playlists.Add(playlist);
            return playlist;
        }
        #endregion
    }
}
