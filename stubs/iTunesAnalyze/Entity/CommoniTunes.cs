// Stand-in for the outside desktop-library reader iTunesAnalyze (namespace iTunesAnalyze.Entity):
// reads the desktop library's XML library file (a property list) into a Library of tracks and
// playlists. The file is the first of LibraryFileNames that exists in the library
// folder TRANSFERUI_LIBRARY_DIR (see ToolsHelper.Tool.CommonTools). A missing or unreadable file
// gives an empty library.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Claunia.PropertyList;
using CalrivioPodLib.Parsers.iTunesDB;
using CalrivioPodLib.Transfer;
using iTunesAnalyze.LibraryAnalyze;
using ToolsHelper.SysLog;
using ToolsHelper.Tool;

namespace iTunesAnalyze.Entity
{
    public class CommoniTunes
    {
        static readonly string[] LibraryFileNames = { "iTunes Music Library.xml", "iTunes Library.xml" };
        static readonly string[] AudioExtensions = { ".mp3", ".m4a", ".m4p", ".aac", ".wav", ".aif", ".aiff", ".flac", ".wma" };
        static readonly string[] VideoExtensions = { ".mp4", ".m4v", ".mov", ".avi", ".wmv" };

        private static CommoniTunes _commoniTunes;
        private static readonly object _locker = new object();

        private CommoniTunes()
        {
        }

        /// <summary>
        /// reload 为 true 时重新读取媒体库文件，否则返回已读取的媒体库（首次调用时读取）
        /// </summary>
        public static CommoniTunes getInstence(bool reload)
        {
            lock (_locker)
            {
                if (_commoniTunes == null)
                {
                    _commoniTunes = new CommoniTunes();
                    reload = true;
                }
                if (reload)
                {
                    _commoniTunes.Library = LoadLibrary();
                }
                return _commoniTunes;
            }
        }

        public Library Library { get; private set; }

        /// <summary>
        /// 媒体库 XML 文件的路径；没有时返回 null
        /// </summary>
        internal static string LibraryFilePath()
        {
            string dir = CommonTools.GetLibraryFolder();
            if (string.IsNullOrEmpty(dir))
            {
                return null;
            }
            return LibraryFileNames.Select(n => Path.Combine(dir, n)).FirstOrDefault(File.Exists);
        }

        static Library LoadLibrary()
        {
            Library library = new Library();
            string file = LibraryFilePath();
            if (file == null)
            {
                return library;
            }
            try
            {
                NSDictionary root = PropertyListParser.Parse(file) as NSDictionary;
                if (root == null)
                {
                    return library;
                }
                Dictionary<int, Track> tracksById = new Dictionary<int, Track>();
                NSDictionary tracks = root.ObjectForKey("Tracks") as NSDictionary;
                if (tracks != null)
                {
                    foreach (KeyValuePair<string, NSObject> entry in tracks)
                    {
                        NSDictionary dict = entry.Value as NSDictionary;
                        if (dict == null)
                        {
                            continue;
                        }
                        Track track = ReadTrack(dict);
                        library.Tracks.Add(track);
                        tracksById[track.Trackid] = track;
                    }
                }
                NSArray playlists = root.ObjectForKey("Playlists") as NSArray;
                if (playlists != null)
                {
                    foreach (NSObject item in playlists)
                    {
                        NSDictionary dict = item as NSDictionary;
                        // The library's master list is not handed on: the program never expects it
                        if (dict == null || GetBool(dict, "Master"))
                        {
                            continue;
                        }
                        Playlist playlist = ReadPlaylist(dict);
                        library.Playlists.Add(playlist);
                        foreach (int id in playlist.Items)
                        {
                            Track track;
                            if (tracksById.TryGetValue(id, out track) && !track.Playlistlist.Contains(playlist))
                            {
                                track.Playlistlist.Add(playlist);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessager.Write(string.Format("StackTrace:{0}---Message:{1}", ex.StackTrace, ex.Message), LogMessager.LogMessageType.Error);
                return new Library();
            }
            return library;
        }

        static Track ReadTrack(NSDictionary dict)
        {
            Track track = new Track();
            track.Trackid = GetInt(dict, "Track ID");
            track.Name = GetString(dict, "Name");
            track.Artist = GetString(dict, "Artist");
            track.Album = GetString(dict, "Album");
            track.Genre = GetString(dict, "Genre");
            track.Kind = GetString(dict, "Kind");
            track.Localurl = GetString(dict, "Location");
            track.Location = UrlToPath(track.Localurl);
            track.Size = (int)Math.Min(GetLong(dict, "Size"), int.MaxValue);
            track.Totaltime = GetLong(dict, "Total Time");
            track.Datemodified = GetDateText(dict, "Date Modified");
            track.Dateadded = GetDateText(dict, "Date Added");
            track.Ituneskeywords = GetString(dict, "Keywords");
            track.Itunessubtitle = GetString(dict, "Subtitle");
            track.Summary = GetString(dict, "Comments");
            track.Bitrate = GetInt(dict, "Bit Rate");
            track.Persistentid = GetString(dict, "Persistent ID");
            track.Tracktype = GetString(dict, "Track Type");
            track.Filefoldercount = GetInt(dict, "File Folder Count");
            track.Libraryfoldercount = GetInt(dict, "Library Folder Count");
            track.Playcount = GetInt(dict, "Play Count");
            NSDate played = dict.ObjectForKey("Play Date UTC") as NSDate;
            if (played != null)
            {
                long seconds = (long)(played.Date.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                track.Lastplaydate = (int)Math.Max(0, Math.Min(seconds, int.MaxValue));
            }
            track.Rating = GetInt(dict, "Rating");
            track.HasVideo = GetBool(dict, "Has Video");
            track.Playlistlist = new List<Playlist>();
            track._mediaTypeInt = (int)GetMediaType(dict, track);
            return track;
        }

        /// <summary>
        /// The media type from the library's flags and the file's extension.
        /// </summary>
        static MediaType GetMediaType(NSDictionary dict, Track track)
        {
            string ext = string.IsNullOrEmpty(track.Location) ? "" : Path.GetExtension(track.Location).ToLowerInvariant();
            bool video = track.HasVideo || VideoExtensions.Contains(ext);
            MediaType? known = TransferRules.TypeForExtension(ext);
            if (known != null)
            {
                return known.Value;
            }
            if (!AudioExtensions.Contains(ext) && !VideoExtensions.Contains(ext) && !TransferRules.AudiobookExtensions.Contains(ext))
            {
                // Applications, streams and anything else that is not a local media file.
                return MediaType.Unknown;
            }
            if (GetBool(dict, "Podcast"))
            {
                return video ? MediaType.VideoPodcast : MediaType.Podcast;
            }
            if (GetBool(dict, "iTunesU"))
            {
                return video ? MediaType.iTunesU2 : MediaType.ITunesU;
            }
            if (GetBool(dict, "Music Video"))
            {
                return MediaType.MusicVideo;
            }
            if (GetBool(dict, "TV Show"))
            {
                return MediaType.TVShow;
            }
            if (GetBool(dict, "Movie") || video)
            {
                return MediaType.Video;
            }
            if (TransferRules.AudiobookExtensions.Contains(ext))
            {
                return MediaType.Audiobook;
            }
            return MediaType.Audio;
        }

        static Playlist ReadPlaylist(NSDictionary dict)
        {
            Playlist playlist = new Playlist();
            playlist.Name = GetString(dict, "Name");
            playlist.Playlistid = GetInt(dict, "Playlist ID");
            playlist.Playlistpersistentid = GetString(dict, "Playlist Persistent ID");
            playlist.Distinguishedkind = GetInt(dict, "Distinguished Kind");
            playlist.Music = dict.ContainsKey("Music") ? GetBool(dict, "Music").ToString().ToLowerInvariant() : "";
            playlist.Tvshows = GetBool(dict, "TV Shows");
            playlist.Visible = dict.ContainsKey("Visible") ? GetBool(dict, "Visible") : true;
            playlist.Hohmpodcast = GetBool(dict, "Podcasts");
            NSData smart = dict.ObjectForKey("Smart Info") as NSData;
            playlist.Smartinfo = smart == null ? null : smart.Bytes;
            NSArray items = dict.ObjectForKey("Playlist Items") as NSArray;
            if (items != null)
            {
                foreach (NSObject item in items)
                {
                    NSDictionary entry = item as NSDictionary;
                    if (entry != null && entry.ContainsKey("Track ID"))
                    {
                        playlist.Items.Add(GetInt(entry, "Track ID"));
                    }
                }
            }
            return playlist;
        }

        /// <summary>
        /// Local path of a "file://" location; empty for anything else.
        /// </summary>
        static string UrlToPath(string url)
        {
            if (string.IsNullOrEmpty(url) || !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                return "";
            }
            try
            {
                if (url.StartsWith("file://localhost/", StringComparison.OrdinalIgnoreCase))
                {
                    url = "file:///" + url.Substring("file://localhost/".Length);
                }
                return new Uri(url).LocalPath;
            }
            catch (UriFormatException)
            {
                return "";
            }
        }

        static string GetString(NSDictionary dict, string key)
        {
            NSObject value = dict.ObjectForKey(key);
            NSString text = value as NSString;
            if (text != null)
            {
                return text.Content;
            }
            return value == null ? "" : value.ToString();
        }

        static long GetLong(NSDictionary dict, string key)
        {
            NSNumber number = dict.ObjectForKey(key) as NSNumber;
            return number == null ? 0 : number.ToLong();
        }

        static int GetInt(NSDictionary dict, string key)
        {
            return (int)Math.Max(int.MinValue, Math.Min(GetLong(dict, key), int.MaxValue));
        }

        static bool GetBool(NSDictionary dict, string key)
        {
            NSNumber number = dict.ObjectForKey(key) as NSNumber;
            return number != null && number.ToBool();
        }

        static string GetDateText(NSDictionary dict, string key)
        {
            NSDate date = dict.ObjectForKey(key) as NSDate;
            return date == null ? "" : date.Date.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
