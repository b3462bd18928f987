using System;
using TransferUI.Utilities;
using TransferUI.ViewModel;
using Xunit;

namespace TransferUI.Tests
{
    /// <summary>
    /// The playlist name rules of the create/rename dialog (AddOrEditWindowViewModel.CheckEditValues).
    /// </summary>
    public class PlaylistNameTests
    {
        private static AddOrEditWindowViewModel NameDialog(string name, params string[] existing)
        {
            AddOrEditWindowViewModel vm = new AddOrEditWindowViewModel(null);
            vm.CheckAddOrEditIsExistEvent += txt => Array.IndexOf(existing, txt.Trim()) >= 0;
            vm.TxtContent = name;
            vm.CheckValuesOrCloseWindow();
            return vm;
        }

        [Fact]
        public void APlaylistNameMustNotBeEmptyNorUseAForbiddenCharacterNorRepeatAName()
        {
            AddOrEditWindowViewModel empty = NameDialog("", "Road trip");
            Assert.False(empty.OperationResult);
            Assert.True(empty.IsOpen);
            Assert.Equal(LanguageResManager.GetResourceValue("Ex_Op_NotAllowed_PlName_Cannot_Empty"), empty.MsgText);

            foreach (string bad in new[] { "a/b", "a\\b", "a:b", "a.b", "a*b", "a?b", "a\"b", "a<b", "a>b", "a|b" })
            {
                AddOrEditWindowViewModel special = NameDialog(bad);
                Assert.False(special.OperationResult);
                Assert.EndsWith("(\\ / : . * ? \" < > |)", special.MsgText);
            }

            AddOrEditWindowViewModel duplicate = NameDialog("Road trip", "Road trip");
            Assert.False(duplicate.OperationResult);
            Assert.Equal("A playlist named \"Road trip\" already exists.", duplicate.MsgText);

            AddOrEditWindowViewModel good = NameDialog("Summer", "Road trip");
            Assert.True(good.OperationResult);
        }
    }
}
