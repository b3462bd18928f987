using TransferUI.Utilities;
using Xunit;

namespace TransferUI.Tests
{
    /// <summary>
    /// The forbidden-character rule of the playlist create/rename dialog. The dialog's view model
    /// (AddOrEditWindowViewModel.CheckEditValues) holds its window and a WPF color, so it does not
    /// load without WPF; its character test is CommonTool.CheckSpecialChar.
    /// </summary>
    public class PlaylistNameTests
    {
        [Fact]
        public void APlaylistNameWithAForbiddenCharacterIsRefused()
        {
            foreach (string bad in new[] { "a/b", "a\\b", "a:b", "a.b", "a*b", "a?b", "a\"b", "a<b", "a>b", "a|b" })
            {
                Assert.True(CommonTool.CheckSpecialChar(bad), bad);
            }
            Assert.False(CommonTool.CheckSpecialChar("Road trip (2024) - best of"));
            Assert.False(CommonTool.CheckSpecialChar(""));
        }
    }
}
