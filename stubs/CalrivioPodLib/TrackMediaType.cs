// Stand-in for the outside device library CalrivioPodLib: the media-kind names the summary page
// compares a device track's MediaType with (podcasts, audiobooks, ringtones), as values of the
// shared MediaType enum.
namespace CalrivioPodLib.Parsers.iTunesDB
{
    public static class TrackMediaType
    {
        public const MediaType Podcasts = MediaType.Podcast;
        public const MediaType Audiobook = MediaType.Audiobook;
        public const MediaType Ringtone = MediaType.Ringtone;
    }
}
