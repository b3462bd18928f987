// Stand-in for the outside desktop-library reader iTunesAnalyze (namespace iTunesAnalyze.Entity):
// one playlist of the desktop library, filled by CommoniTunes from the library's XML file.
using System.Collections.Generic;

namespace iTunesAnalyze.Entity
{
    public class Playlist
    {
        public string Name { get; set; }
        public bool Master { get; set; }
        public int Playlistid { get; set; }
        public string Playlistpersistentid { get; set; }

        /// <summary>
        /// 内置分类代码（见 iTunesType）；0 为用户播放列表
        /// </summary>
        public int Distinguishedkind { get; set; }

        /// <summary>
        /// 播放列表类型（音乐分类时为 "true"）
        /// </summary>
        public string Music { get; set; }

        public bool Tvshows { get; set; }
        public bool Visible { get; set; }

        /// <summary>
        /// 播客分类
        /// </summary>
        public bool Hohmpodcast { get; set; }

        /// <summary>
        /// 智能播放列表的条件；普通播放列表为 null
        /// </summary>
        public byte[] Smartinfo { get; set; }

        /// <summary>
        /// 条目的 Trackid
        /// </summary>
        public List<int> Items { get; set; }

        public Playlist()
        {
            Items = new List<int>();
        }
    }
}
