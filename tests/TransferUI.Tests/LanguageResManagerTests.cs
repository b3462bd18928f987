using TransferUI.Utilities;
using Xunit;

namespace TransferUI.Tests
{
    public class LanguageResManagerTests
    {
        [Fact]
        public void ReadsTextsFromTheShippedLanguageFileAndGivesEmptyForAnUnknownKey()
        {
            // A missing key gives an empty string, not null or the key.
            Assert.Equal("Music", LanguageResManager.GetResourceValue("Category_Music"));
            Assert.Equal("en-US", LanguageResManager.Culture);
            Assert.Equal(string.Empty, LanguageResManager.GetResourceValue("No_Such_Key"));
        }
    }
}
