using System.Windows;
using System.Windows.Controls;

namespace TransferUI.View
{
    /// <summary>
    /// Interaction logic for DeviceInfoView.xaml
    /// </summary>
    public partial class DeviceInfoView : UserControl
    {
        /// <summary>
        /// The storage layout is defined entirely in XAML.
        /// </summary>
        public DeviceInfoView()
        {
            InitializeComponent();
        }
    }
}
