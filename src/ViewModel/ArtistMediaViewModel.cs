using CalrivioPodLib;
using CalrivioPodLib.CPod;
using CalrivioPodLib.Music;
using TransferUI.Utilities;
using System.Windows;
using CalrivioPodLib.Util;
using TransferUI.View.Dialog;
using ToolsHelper.RegisterInfo;
using CalrivioPodLib.Videos;
using CalrivioPodLib.Photos;
using CalrivioPodLib.Books;

namespace TransferUI.ViewModel
{
    public class ArtistMediaViewModel : ViewModelBase
    {
        public ArtistMediaViewModel()
        {

        }
    }
}
