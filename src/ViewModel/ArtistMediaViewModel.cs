using CalrivioPodLib;
using CalrivioPodLib.CPod;
using TransferUI.Utilities;
using System.Windows;
using CalrivioPodLib.Util;
using TransferUI.View.Dialog;
using ToolsHelper.RegisterInfo;

namespace TransferUI.ViewModel
{
    public class ArtistMediaViewModel : ViewModelBase
    {
        public ArtistMediaViewModel()
        {

        }
    }
}
