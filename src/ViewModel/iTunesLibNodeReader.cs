using System.Collections.Generic;
using System.Linq;
using iTunesAnalyze.Entity;
using iTunesAnalyze.LibraryAnalyze;
using TransferUI.Utilities;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// 媒体资料库节点数据：左侧菜单的分类、节点的媒体和用户播放列表。
    /// Same rules as the wizard's library pages (TransiTunesMediaViewModel, TransPlayListViewModel).
    /// </summary>
    public static class iTunesLibNodeReader
    {
        /// <summary>
        /// 左侧菜单分类：kinds under 5 as they are, then podcasts, iTunes U, audiobooks, ringtones and
        /// apps when they have items; audiobooks become a kind 8 copy named from resources.
        /// </summary>
        public static List<Playlist> CategoryPlaylists(Library lib)
        {
            List<Playlist> menu = new List<Playlist>();
            if (lib == null || lib.Playlists == null)
            {
                return menu;
            }
            menu.AddRange(lib.Playlists.FindAll(p => p.Distinguishedkind == 2 || p.Distinguishedkind == 3 || p.Distinguishedkind == 4));
            var OrdersKey = new iTunesType[] { iTunesType.PodcastiTunes, iTunesType.iTunesU, iTunesType.AudioBooks, iTunesType.Ring, iTunesType.Applications, };
            foreach (iTunesType key in OrdersKey)
            {
                Playlist NextMenu = lib.Playlists.Find(p => p.Distinguishedkind == (int)key);
                if (NextMenu == null || NextMenu.Items == null || NextMenu.Items.Count == 0)
                {
                    continue;
                }
                if (key == iTunesType.AudioBooks)
                {
                    var audiobookNode = new Playlist();
                    audiobookNode.Name = LanguageResManager.GetResourceValue("iTunesLibrary_Menu_Audiobook");
                    audiobookNode.Distinguishedkind = 8;
                    audiobookNode.Items = NextMenu.Items;
                    audiobookNode.Master = NextMenu.Master;
                    audiobookNode.Music = NextMenu.Music;
                    audiobookNode.Playlistid = NextMenu.Playlistid;
                    audiobookNode.Playlistpersistentid = NextMenu.Playlistpersistentid;
                    menu.Add(audiobookNode);
                }
                else
                {
                    menu.Add(NextMenu);
                }
            }
            return menu;
        }

        /// <summary>
        /// 节点媒体：an empty or unknown identify gives all media; otherwise the tracks of the playlist
        /// with that persistent id whose Kind is set (the audiobook copy keeps only audiobooks).
        /// </summary>
        public static List<Track> NodeTracks(Library lib, string identify, bool isAudioBookPlayList)
        {
            if (lib == null || lib.Tracks == null)
            {
                return new List<Track>();
            }
            Playlist playlist = string.IsNullOrEmpty(identify) ? null : lib.Playlists.Find(p => p.Playlistpersistentid == identify);
            if (playlist == null)
            {
                return lib.Tracks.FindAll(t => t.IsMediaFile == true && t.IsBooks == false && t.MediaType != ItlMediaType.Unknown);
            }
            var tracks = PlaylistTracks(lib, new Playlist[] { playlist });
            if (isAudioBookPlayList)
            {
                return tracks.FindAll(t => t.MediaType == ItlMediaType.AudioBook);
            }
            if ((int)iTunesType.AudioBooks == playlist.Distinguishedkind)
            {
                return tracks.FindAll(t => t.MediaType != ItlMediaType.AudioBook);
            }
            return tracks;
        }

        /// <summary>
        /// 用户播放列表：kind 0, not smart and not the master list (that is the all-media node).
        /// </summary>
        public static List<Playlist> UserPlaylists(Library lib)
        {
            if (lib == null || lib.Playlists == null)
            {
                return new List<Playlist>();
            }
            return lib.Playlists.FindAll(p => p.Distinguishedkind == 0 && p.Smartinfo == null && !p.Master);
        }

        /// <summary>
        /// 播放列表媒体：library tracks listed in the playlists' Items, with a Kind, each once.
        /// </summary>
        public static List<Track> PlaylistTracks(Library lib, IEnumerable<Playlist> playlists)
        {
            List<Track> tracks = new List<Track>();
            if (lib == null || lib.Tracks == null)
            {
                return tracks;
            }
            foreach (Playlist playlist in playlists)
            {
                if (playlist.Items == null)
                {
                    continue;
                }
                foreach (int id in playlist.Items)
                {
                    Track track = lib.Tracks.Find(t => t.Trackid == id && !string.IsNullOrEmpty(t.Kind));
                    if (track != null && !tracks.Contains(track))
                    {
                        tracks.Add(track);
                    }
                }
            }
            return tracks;
        }
    }
}
