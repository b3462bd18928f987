namespace TransferUI.View
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using TransferUI.ViewModel;
    using TransferUI.Utilities;

    /// <summary>
    /// ArtistMediaView
    /// </summary>
    public partial class ArtistMediaView : UserControl, IComponentConnector
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArtistMediaView" /> class.
        /// </summary>
        public ArtistMediaView()
        {
            this.InitializeComponent();
            // The list is filled in the constructor, right after InitializeComponent, because
            // ArtistListView must exist before ItemsSource is assigned.
            TestDate();
        }

        #region Method-Event

        /// <summary>
        /// Handles the SizeChanged event of the UserControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.SizeChangedEventArgs" /> instance containing the event data.</param>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only the width follows the control; the height is left to the layout.
            this.ArtistListView.Width = e.NewSize.Width;
        }

        /// <summary>
        /// Fills the list with sample artists.
        /// </summary>
        private void TestDate()
        {
            List<string> stringCollection = new List<string>();
            stringCollection.Add("梁静茹");
            stringCollection.Add("谢霆锋");
            stringCollection.Add("Jay");

            // This is a plain list with no change notification, so later additions do not appear
            // unless ItemsSource is assigned again.
            this.ArtistListView.ItemsSource = stringCollection;
        }

        #endregion
    }
}
