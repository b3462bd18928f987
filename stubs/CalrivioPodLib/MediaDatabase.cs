// Stand-in for the outside device library CalrivioPodLib (namespaces Parsers.iTunesDB, DataTypes,
// Parsers.Artwork, Databinding): the tracks and playlists of a device, kept in the device's
// index.ini (see IPod.cs). Setting a property changes the object in memory; the transfer and
// procedure classes write the index.
// The MediaType enum is shared with the iTunesAnalyze stand-in and declared there.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CalrivioPodLib.DataTypes;
using CalrivioPodLib.Databinding;
using CalrivioPodLib.Parsers.Artwork;

namespace CalrivioPodLib.Databinding
{
    /// <summary>
    /// A list the views bind to.
    /// </summary>
    public class DataBoundList<T> : List<T>
    {
    }
}

namespace CalrivioPodLib.Parsers.Artwork
{
    /// <summary>
    /// One stored artwork image of a track (the stand-in stores none).
    /// </summary>
    public class IPodImageFormat
    {
    }
}

namespace CalrivioPodLib.DataTypes
{
    public class IPodDateTime
    {
        public IPodDateTime(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        public DateTime DateTime { get; private set; }

        public override string ToString()
        {
            return DateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }

    /// <summary>
    /// A rating from 0 to 100 (20 per star).
    /// </summary>
    public class IPodRating
    {
        public IPodRating(int rating)
        {
            Rating = Math.Max(0, Math.Min(100, rating));
        }

        public int Rating { get; private set; }

        public int Stars
        {
            get { return Rating / 20; }
        }

        public override string ToString()
        {
            return new string('*', Stars);
        }
    }

    public class IPodTrackLength
    {
        public IPodTrackLength(uint milliSeconds)
        {
            MilliSeconds = milliSeconds;
        }

        public uint MilliSeconds { get; private set; }

        public uint Seconds
        {
            get { return MilliSeconds / 1000; }
        }

        public override string ToString()
        {
            return string.Format("{0}:{1:00}", Seconds / 60, Seconds % 60);
        }
    }

    public class IPodTrackSize
    {
        public IPodTrackSize(long byteCount)
        {
            ByteCount = byteCount;
        }

        public long ByteCount { get; private set; }

        public override string ToString()
        {
            return (ByteCount / 1048576.0).ToString("0.00", CultureInfo.InvariantCulture) + " MB";
        }
    }
}

namespace CalrivioPodLib.Parsers.iTunesDB
{
    /// <summary>
    /// One track of a device: a "[Track id]" group of index.ini and its media file.
    /// </summary>
    public class Track
    {
        private readonly IPod _ipod;
        private bool? _fileIsExist;

        internal Track(IPod ipod, IniSection values)
        {
            _ipod = ipod;
            Values = values;
        }

        internal IniSection Values { get; private set; }

        internal IPod IPod
        {
            get { return _ipod; }
        }

        private string Get(string key)
        {
            return Values.Get(key) ?? "";
        }

        private void Set(string key, object value)
        {
            Values.Values[key] = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private uint GetUInt(string key)
        {
            uint value;
            return uint.TryParse(Values.Get(key), out value) ? value : 0;
        }

        private int GetInt(string key)
        {
            return (int)DeviceFolder.ToLong(Values.Get(key));
        }

        private IPodDateTime GetDate(string key)
        {
            DateTime value;
            return DateTime.TryParse(Values.Get(key), CultureInfo.InvariantCulture, DateTimeStyles.None, out value) ? new IPodDateTime(value) : null;
        }

        private void SetDate(string key, IPodDateTime value)
        {
            Set(key, value == null ? null : value.DateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
        }

        public int Id { get { return GetInt("Id"); } }
        public string Title { get { return Get("Title"); } set { Set("Title", value); } }
        public string Artist { get { return Get("Artist"); } set { Set("Artist", value); } }
        public string Album { get { return Get("Album"); } set { Set("Album", value); } }
        public string Comment { get { return Get("Comment"); } set { Set("Comment", value); } }
        public string Composer { get { return Get("Composer"); } set { Set("Composer", value); } }
        public string AlbumArtist { get { return Get("AlbumArtist"); } set { Set("AlbumArtist", value); } }
        public string DescriptionText { get { return Get("DescriptionText"); } set { Set("DescriptionText", value); } }
        public string FileType { get { return Get("FileType"); } set { Set("FileType", value); } }
        public string Genre { get { return Get("Genre"); } set { Set("Genre", value); } }
        public bool IsCompilation { get { return DeviceFolder.ToBool(Values.Get("IsCompilation")); } set { Set("IsCompilation", value ? "1" : "0"); } }

        /// <summary>
        /// Full path of the media file (stored relative to the device folder).
        /// </summary>
        public string FilePath
        {
            get { return DeviceFolder.Absolute(_ipod.FolderPath, Values.Get("FilePath")); }
            set { Set("FilePath", string.IsNullOrEmpty(value) ? value : DeviceFolder.Relative(_ipod.FolderPath, value)); _fileIsExist = null; }
        }

        public IPodRating Rating
        {
            get { return new IPodRating(GetInt("Rating")); }
            set { Set("Rating", value == null ? 0 : value.Rating); }
        }

        public int RatingNumber
        {
            get { return Rating.Stars; }
        }

        public IPodDateTime DateLastModified { get { return GetDate("DateLastModified"); } set { SetDate("DateLastModified", value); } }
        public IPodDateTime DateLastPlayed { get { return GetDate("DateLastPlayed"); } set { SetDate("DateLastPlayed", value); } }
        public IPodDateTime DateAdded { get { return GetDate("DateAdded"); } set { SetDate("DateAdded", value); } }

        /// <summary>
        /// Size of the media file; 0 when it is missing.
        /// </summary>
        public IPodTrackSize FileSize
        {
            get { return new IPodTrackSize(FileIsExist ? new FileInfo(FilePath).Length : 0); }
        }

        /// <summary>
        /// Length in milliseconds (index key Length).
        /// </summary>
        public IPodTrackLength Length
        {
            get { return new IPodTrackLength(GetUInt("Length")); }
        }

        internal uint LengthMilliSeconds { set { Set("Length", value); } }

        public uint TrackNumber { get { return GetUInt("TrackNumber"); } set { Set("TrackNumber", value); } }
        public uint AlbumTrackCount { get { return GetUInt("AlbumTrackCount"); } set { Set("AlbumTrackCount", value); } }
        public uint Year { get { return GetUInt("Year"); } set { Set("Year", value); } }
        public uint Bitrate { get { return GetUInt("Bitrate"); } set { Set("Bitrate", value); } }
        public uint SampleRate { get { return GetUInt("SampleRate"); } }
        public int VolumeAdjustment { get { return GetInt("VolumeAdjustment"); } set { Set("VolumeAdjustment", value); } }
        public int PlayCount { get { return GetInt("PlayCount"); } set { Set("PlayCount", value); } }
        public uint DiscNumber { get { return GetUInt("DiscNumber"); } set { Set("DiscNumber", value); } }
        public uint TotalDiscCount { get { return GetUInt("TotalDiscCount"); } set { Set("TotalDiscCount", value); } }
        public bool RememberPlaybackPosition { get { return DeviceFolder.ToBool(Values.Get("RememberPlaybackPosition")); } set { Set("RememberPlaybackPosition", value ? "1" : "0"); } }
        public bool PodcastFlag { get { return DeviceFolder.ToBool(Values.Get("PodcastFlag")); } set { Set("PodcastFlag", value ? "1" : "0"); } }
        public uint ArtworkIdLink { get { return GetUInt("ArtworkIdLink"); } set { Set("ArtworkIdLink", value); } }

        /// <summary>
        /// Media kind: a MediaType name or number (default Audio).
        /// </summary>
        public MediaType MediaType
        {
            get
            {
                MediaType type;
                return Enum.TryParse(Values.Get("MediaType"), true, out type) ? type : MediaType.Audio;
            }
            set { Set("MediaType", value.ToString()); }
        }

        public string MediaTypeName
        {
            get { return MediaType.ToString(); }
        }

        public List<IPodImageFormat> Artwork
        {
            get { return new List<IPodImageFormat>(); }
        }

        /// <summary>
        /// 媒体文件是否存在
        /// </summary>
        public bool FileIsExist
        {
            get
            {
                if (_fileIsExist == null)
                {
                    string path = FilePath;
                    _fileIsExist = !string.IsNullOrEmpty(path) && File.Exists(path);
                }
                return _fileIsExist.Value;
            }
            set { _fileIsExist = value; }
        }

        /// <summary>
        /// 是否为视频文件
        /// </summary>
        public bool IsVideo
        {
            get { return ((int)MediaType & (int)(MediaType.Video | MediaType.MusicVideo | MediaType.TVShow)) != 0; }
        }

        /// <summary>
        /// 文件是否存在的Image图标地址: empty when the file exists, else the image resource key.
        /// </summary>
        public string FileIsExistImg
        {
            get { return FileIsExist ? "" : "Image_FileNotExist"; }
        }
    }

    /// <summary>
    /// One playlist of a device: a "[Playlist id]" group of index.ini, or the master playlist.
    /// </summary>
    public class Playlist
    {
        /// <summary>
        /// 本地创建的播放列表（不在设备索引中）
        /// </summary>
        public Playlist(IPod ipod) : this(ipod, new IniSection { Name = "" })
        {
        }

        internal Playlist(IPod ipod, IniSection values)
        {
            Values = values;
            BindingTrackList = new DataBoundList<Track>();
            long id;
            string[] parts = values.Name.Split(' ');
            if (parts.Length == 2 && long.TryParse(parts[1], out id))
            {
                Id = id;
            }
        }

        internal IniSection Values { get; private set; }

        public long Id { get; internal set; }

        public string Name
        {
            get { return Values.Get("Name") ?? ""; }
            set { Values.Values["Name"] = value; }
        }

        public bool IsPurchases
        {
            get { return DeviceFolder.ToBool(Values.Get("Purchases")); }
            set { Values.Values["Purchases"] = value ? "1" : "0"; }
        }

        public bool IsMaster { get; internal set; }

        public bool IsSmartPlaylist
        {
            get { return DeviceFolder.ToBool(Values.Get("Smart")); }
        }

        /// <summary>
        /// Built-in list kind (0 = none; 5 audiobooks, 10 podcasts, 31 iTunes U).
        /// </summary>
        public int DistinguishedKind
        {
            get { return (int)DeviceFolder.ToLong(Values.Get("DistinguishedKind")); }
        }

        public bool IsPodcastPlaylist
        {
            get { return DistinguishedKind == 10; }
        }

        public bool IsAudiobookPlaylist
        {
            get { return DistinguishedKind == 5; }
        }

        public bool IsiTunesUPlaylist
        {
            get { return DistinguishedKind == 31; }
        }

        public bool IsUserDefinedPlaylist
        {
            get { return !IsMaster && !IsSmartPlaylist && !IsPurchases && DistinguishedKind == 0; }
        }

        public DataBoundList<Track> BindingTrackList { get; private set; }
    }
}
