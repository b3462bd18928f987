using System.Collections.Generic;
using System.Linq;
using CalrivioPodLib;
using CalrivioPodLib.CPod;
using CalrivioPodLib.Parsers.iTunesDB;
using TransferUI.Model.Entity;
using TransferUI.Utilities;

namespace TransferUI.DataAccess
{
    /// <summary>
    /// 设备媒体数据访问：按左侧节点查询歌曲或播放列表
    /// </summary>
    public class TrackRepository
    {
        #region 属性
        /// <summary>
        /// Replaced by a new list on each track query rather than filled in place, so a caller
        /// holding the previous list keeps it unchanged.
        /// </summary>
        private List<TrackEntity> _trackEnittyList;
        /// <summary>
        /// 最近一次查询的歌曲（媒体节点）；每次查询都换成新的列表
        /// </summary>
        public List<TrackEntity> TrackEnittyList
        {
            get { return _trackEnittyList; }
        }

        private List<PlayListEntity> _playEntityList;
        /// <summary>
        /// 最近一次查询的播放列表（Category_Playlist）
        /// </summary>
        public List<PlayListEntity> PlayEntityList
        {
            get { return _playEntityList; }
        }
        #endregion

        private TrackRepository()
        {
        }

        /// <summary>
        /// Each caller gets its own repository, so pages that query at the same time on their
        /// worker threads do not overwrite each other's lists.
        /// </summary>
        public static TrackRepository CreateInstence()
        {
            return new TrackRepository();
        }

        /// <summary>
        /// 查询节点下的媒体或播放列表
        /// </summary>
        /// <param name="identify">设备标识</param>
        /// <param name="node">左侧节点</param>
        /// <param name="isReload">true 时先从设备重新读取</param>
        public void QueryMediaOrPlayList(string identify, LeftTreeNodesEnum node, bool isReload)
        {
            // An identifier with no device clears both lists, so callers get null rather than
            // results left from an earlier query.
            IPod ipod = CIPodManager.getInstence().GetCIPodByKey(identify);
            if (ipod == null)
            {
                _trackEnittyList = null;
                _playEntityList = null;
                return;
            }
            // A reload re-reads the device before the lists are built, so they reflect what is on
            // it now.
            if (isReload)
            {
                ipod.RefreshMusic();
            }
            GetTrackListByMediaType(ipod, node);
        }

        /// <summary>
        /// 重新读取设备（无线同步设备的数据可能已在设备上改变）后查询
        /// </summary>
        public void ReloadTrackWithAirSync(string identify, LeftTreeNodesEnum node)
        {
            QueryMediaOrPlayList(identify, node, true);
        }

        /// <summary>
        /// 从设备对象读取节点下的数据：Category_Playlist 填 PlayEntityList，其余填 TrackEnittyList
        /// </summary>
        public void GetTrackListByMediaType(IPod ipod, LeftTreeNodesEnum node)
        {
            // A playlist query leaves the track list as it was, and a track query leaves the
            // playlists, so GetPlayListMediaData keeps working after a track query.
            if (node == LeftTreeNodesEnum.Category_Playlist)
            {
                // Built in a local list and assigned only when complete, so the property never
                // exposes a half-filled list.
                List<PlayListEntity> playlists = new List<PlayListEntity>();
                if (ipod.Playlists != null)
                {
                    foreach (Playlist playlist in ipod.Playlists)
                    {
                        playlists.Add(new PlayListEntity(playlist));
                    }
                }
                _playEntityList = playlists;
                return;
            }
            List<TrackEntity> tracks = new List<TrackEntity>();
            // A device without tracks gives an empty list, not null; null comes only from an
            // unknown identifier.
            if (ipod.Tracks != null)
            {
                foreach (Track track in ipod.Tracks.BindingList)
                {
                    if (IsNodeTrack(track, node))
                    {
                        tracks.Add(new TrackEntity(track));
                    }
                }
            }
            _trackEnittyList = tracks;
        }

        /// <summary>
        /// 播放列表下的歌曲；播放列表取自最近一次 Category_Playlist 查询
        /// </summary>
        public List<TrackEntity> GetPlayListMediaData(long playlistId)
        {
            if (_playEntityList == null)
            {
                return null;
            }
            // With duplicate ids the first playlist found wins.
            PlayListEntity playlist = _playEntityList.Find(p => p.Id == playlistId);
            if (playlist == null || playlist.PlayListMediaList == null)
            {
                return null;
            }
            // New entities on every call; a playlist without songs gives an empty list, an unknown
            // id or no earlier playlist query gives null.
            return playlist.PlayListMediaList.Select(t => new TrackEntity(t)).ToList();
        }

        /// <summary>
        /// 歌曲是否属于节点
        /// </summary>
        private static bool IsNodeTrack(Track track, LeftTreeNodesEnum node)
        {
            // Each media type maps to at most one node; Summary, Playlist and the non-media nodes
            // match no track.
            MediaType type = track.MediaType;
            switch (node)
            {
                case LeftTreeNodesEnum.Category_Music:
                    return type == MediaType.Audio;
                case LeftTreeNodesEnum.Category_Movies:
                    return type == MediaType.Video || type == MediaType.HighDefVideo;
                case LeftTreeNodesEnum.Category_TVShow:
                    return type == MediaType.TVShow;
                case LeftTreeNodesEnum.Category_MusicVideo:
                    return type == MediaType.MusicVideo;
                case LeftTreeNodesEnum.Category_PodCasts:
                    return type == MediaType.Podcast || type == MediaType.VideoPodcast;
                case LeftTreeNodesEnum.Category_iTunesU:
                    return type == MediaType.ITunesU;
                case LeftTreeNodesEnum.Category_Audiobook:
                    return type == MediaType.Audiobook;
                case LeftTreeNodesEnum.Category_Ringtone:
                    return type == MediaType.Ringtone;
                case LeftTreeNodesEnum.Category_iBooks:
                    return type == MediaType.Book || type == MediaType.PdfBook;
                default:
                    return false;
            }
        }
    }
}
