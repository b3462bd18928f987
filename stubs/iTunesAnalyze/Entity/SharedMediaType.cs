// Shared media-type enum of the two stand-ins (the outside device library CalrivioPodLib and the
// outside desktop-library reader iTunesAnalyze). The program compares the desktop library's
// Track.MediaType and the device's Track.MediaType with the same simple name MediaType (files that
// import CalrivioPodLib.Parsers.iTunesDB), so there must be exactly one such enum. It is declared
// here so that the desktop-library Track compiles; the device stand-in uses it and must not declare
// another MediaType (if it has one already, keep one of the two and drop the other).
// Values are media-kind bit codes; the same numbers travel as Track._mediaTypeInt
// (0x4000 ringtone, 0x400000 and 0x800000 book files are the numbers the program tests).
namespace CalrivioPodLib.Parsers.iTunesDB
{
    public enum MediaType
    {
        Unknown = 0x0,
        Audio = 0x1,
        Video = 0x2,
        Podcast = 0x4,
        VideoPodcast = 0x6,
        Audiobook = 0x8,
        MusicVideo = 0x20,
        TVShow = 0x40,
        TVPodcast = 0x44,
        HighDefVideo = 0x2000,
        Ringtone = 0x4000,
        ITunesU = 0x10000,
        iTunesU2 = 0x10002,
        Podcast2 = 0x20004,
        Book = 0x400000,
        PdfBook = 0x800000
    }
}
