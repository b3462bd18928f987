using CalrivioPodLib.CommonEnum;
using TransferUI.Utilities;
using Xunit;

namespace TransferUI.Tests
{
    /// <summary>
    /// Import, export and delete hand the side-menu node to the library as a Nodes value.
    /// </summary>
    public class ConvertNodesEnumByNameTests
    {
        [Fact]
        public void EveryMediaNodeNameConvertsToItsLibraryNode()
        {
            // Media nodes convert by name to the library node of the same name.
            Assert.Equal(Nodes.Category_Music, CommonTool.ConvertNodesEnumByName(LeftTreeNodesEnum.Category_Music.ToString()));
            Assert.Equal(Nodes.Category_Movies, CommonTool.ConvertNodesEnumByName(LeftTreeNodesEnum.Category_Movies.ToString()));
            Assert.Equal(Nodes.Category_TVShow, CommonTool.ConvertNodesEnumByName(LeftTreeNodesEnum.Category_TVShow.ToString()));
            Assert.Equal(Nodes.Category_MusicVideo, CommonTool.ConvertNodesEnumByName(LeftTreeNodesEnum.Category_MusicVideo.ToString()));
            Assert.Equal(Nodes.Category_PodCasts, CommonTool.ConvertNodesEnumByName(LeftTreeNodesEnum.Category_PodCasts.ToString()));
            Assert.Equal(Nodes.Category_iTunesU, CommonTool.ConvertNodesEnumByName(LeftTreeNodesEnum.Category_iTunesU.ToString()));
            Assert.Equal(Nodes.Category_Audiobook, CommonTool.ConvertNodesEnumByName(LeftTreeNodesEnum.Category_Audiobook.ToString()));
            Assert.Equal(Nodes.Category_Ringtone, CommonTool.ConvertNodesEnumByName(LeftTreeNodesEnum.Category_Ringtone.ToString()));
            // A Nodes name is accepted as input too.
            Assert.Equal(Nodes.Category_AllMedia, CommonTool.ConvertNodesEnumByName(Nodes.Category_AllMedia.ToString()));
        }

        [Fact]
        public void BooksConvertToTheBooksNodeAndOldOrUnknownNamesKeepTheirMeaning()
        {
            // iBooks is the one media node whose library name differs.
            Assert.Equal(Nodes.Category_BooksMedia, CommonTool.ConvertNodesEnumByName(LeftTreeNodesEnum.Category_iBooks.ToString()));
            // A plain library name converts to itself; non-media nodes and null give Unkown.
            Assert.Equal(Nodes.Music, CommonTool.ConvertNodesEnumByName("Music"));
            Assert.Equal(Nodes.Unkown, CommonTool.ConvertNodesEnumByName(LeftTreeNodesEnum.Category_Summary.ToString()));
            Assert.Equal(Nodes.Unkown, CommonTool.ConvertNodesEnumByName(null));
        }
    }
}
