// Stand-in for the outside desktop-library reader iTunesAnalyze (namespace iTunesAnalyze.Entity):
// the media types and built-in playlist kinds the program compares library items with.
using CalrivioPodLib.Parsers.iTunesDB;

namespace iTunesAnalyze.Entity
{
    /// <summary>
    /// Media types of library tracks, as values of the shared MediaType.
    /// </summary>
    public static class ItlMediaType
    {
        public const MediaType Unknown = MediaType.Unknown;
        public const MediaType AudioBook = MediaType.Audiobook;
    }

    /// <summary>
    /// "Distinguished Kind" codes of the library's built-in playlists.
    /// </summary>
    public enum iTunesType
    {
        AudioBooks = 5,
        Ring = 6,
        PodcastiTunes = 10,
        Applications = 18,
        iTunesU = 31
    }
}
