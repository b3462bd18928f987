/*
 * Code-behind for the restore view that does nothing beyond building the control from its markup.
 */
using System.Windows;
using System.Windows.Controls;
using TransferUI.Utilities;
using TransferUI.View.Dialog;
using CalrivioPodLib.CPod;
using CalrivioPodLib;
using CalrivioPodLib.Entity;

namespace TransferUI.View
{
    /// <summary>
    /// RestoreView.xaml 的交互逻辑
    /// </summary>
    public partial class RestoreView : UserControl
    {
        public RestoreView()
        {
            InitializeComponent();
        }

    }
}
