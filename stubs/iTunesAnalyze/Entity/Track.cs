// Stand-in for the outside desktop-library reader iTunesAnalyze (namespace iTunesAnalyze.Entity):
// one item of the desktop library, filled by CommoniTunes from the library's XML file.
using System;
using System.Collections.Generic;
using System.IO;
using CalrivioPodLib.Parsers.iTunesDB;

namespace iTunesAnalyze.Entity
{
    public class Track
    {
        /// <summary>
        /// 媒体类型代码（见 MediaType）
        /// </summary>
        public int _mediaTypeInt;

        public int Trackid { get; set; }
        public string Name { get; set; }
        public string Artist { get; set; }
        public string Album { get; set; }
        public string Genre { get; set; }

        /// <summary>
        /// 文件种类；为空的条目不计入任何分类
        /// </summary>
        public string Kind { get; set; }

        /// <summary>
        /// 库文件中的原始地址（file:// URL）
        /// </summary>
        public string Localurl { get; set; }

        /// <summary>
        /// 本地文件路径
        /// </summary>
        public string Location { get; set; }

        public int Size { get; set; }

        /// <summary>
        /// 时长（毫秒）
        /// </summary>
        public long Totaltime { get; set; }

        public string Datemodified { get; set; }
        public string Dateadded { get; set; }
        public string Ituneskeywords { get; set; }
        public string Itunessubtitle { get; set; }
        public string Summary { get; set; }
        public int Bitrate { get; set; }
        public string Persistentid { get; set; }
        public string Tracktype { get; set; }
        public int Filefoldercount { get; set; }
        public int Libraryfoldercount { get; set; }

        /// <summary>
        /// 包含此条目的播放列表
        /// </summary>
        public List<Playlist> Playlistlist { get; set; }

        public int Playcount { get; set; }

        /// <summary>
        /// 最后播放时间（1970 年起的秒数）
        /// </summary>
        public int Lastplaydate { get; set; }

        public int Rating { get; set; }

        /// <summary>
        /// 库中标记为含视频
        /// </summary>
        internal bool HasVideo { get; set; }

        public MediaType MediaType
        {
            get { return (MediaType)_mediaTypeInt; }
        }

        public bool IsVideo
        {
            get
            {
                switch ((MediaType)_mediaTypeInt)
                {
                    case MediaType.Video:
                    case MediaType.VideoPodcast:
                    case MediaType.MusicVideo:
                    case MediaType.TVShow:
                    case MediaType.TVPodcast:
                    case MediaType.HighDefVideo:
                    case MediaType.iTunesU2:
                        return true;
                }
                return HasVideo;
            }
        }

        public bool VideoImg
        {
            get { return IsVideo; }
        }

        public bool IsBooks
        {
            get { return _mediaTypeInt == (int)MediaType.Book || _mediaTypeInt == (int)MediaType.PdfBook; }
        }

        /// <summary>
        /// 本地的音频或视频文件
        /// </summary>
        public bool IsMediaFile
        {
            get { return !string.IsNullOrEmpty(Location) && !IsBooks && _mediaTypeInt != (int)MediaType.Unknown; }
        }

        public bool IsExist
        {
            get { return !string.IsNullOrEmpty(Location) && File.Exists(Location); }
        }

        /// <summary>
        /// 时长文本，如 "3:05" 或 "1:02:09"
        /// </summary>
        public string MediaTime
        {
            get
            {
                TimeSpan time = TimeSpan.FromMilliseconds(Totaltime);
                if (time.TotalHours >= 1)
                {
                    return string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
                }
                return string.Format("{0}:{1:00}", time.Minutes, time.Seconds);
            }
        }
    }
}
