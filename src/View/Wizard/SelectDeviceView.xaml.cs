/*
 * Code-behind for a wizard user control that only loads its markup through InitializeComponent and
 * adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;
using TransferUI.Utilities;
using ToolsHelper;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;

namespace TransferUI.View.Wizard
{
    /// <summary>
    /// Interaction logic for SelectDeviceView.xaml
    /// </summary>
    public partial class SelectDeviceView : UserControl
    {
        public SelectDeviceView()
        {
            this.InitializeComponent();
        }
 
    }
}
