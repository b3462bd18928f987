/*
 * Code-behind for the playlist wizard page; it only loads the XAML-defined content.
 */
using System.Windows.Controls;
using System.Windows;

namespace TransferUI.View.Wizard
{
    /// <summary>
    /// Interaction logic for PlayListContent.xaml
    /// </summary>
    public partial class PlayListContent : UserControl
    {
        public PlayListContent()
        {
            InitializeComponent();
        } 
    }
}
