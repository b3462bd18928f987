namespace TransferUI.View
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using TransferUI.Controls;
    using TransferUI.Utilities;
    using TransferUI.ViewModel;

    /// <summary>
    /// PhotosView
    /// </summary>
    public partial class PhotosView : UserControl, IComponentConnector, IStyleConnector
    {
        private CheckBox checkbox = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="PhotosView" /> class.
        /// </summary>
        public PhotosView()
        {
            this.InitializeComponent();
        }

        #region	Method Event
        /// <summary>
        /// Handles the Click event of the CheckBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The header checkbox lives in a template, so it is captured on its first click. Until
            // then, selection changes cannot update it.
            this.checkbox = sender as CheckBox;
            if (null != this.checkbox)
            {
                // Checking the box selects every row; the tooltip then offers the opposite action.
                if ((bool)(this.checkbox.IsChecked))
                {
                    this.checkbox.ToolTip = LanguageResManager.GetResourceValue("DataList_CheckBox_UnCheckAll");
                    this.listDateView.SelectAll();
                }
                else
                {
                    this.checkbox.ToolTip = LanguageResManager.GetResourceValue("DataList_CheckBox_CheckAll");
                    this.listDateView.UnselectAll();
                }
            }
        }

        /// <summary>
        /// Handles the SelectionChanged event of the listDateView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs" /> instance containing the event data.</param>
        private void listDateView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any selection that no longer covers every item clears the header box. Reaching full
            // selection by hand does not set it.
            if (null != this.checkbox && this.listDateView.SelectedItems.Count != this.listDateView.Items.Count)
            {
                this.checkbox.ToolTip = LanguageResManager.GetResourceValue("DataList_CheckBox_CheckAll");
                this.checkbox.IsChecked = false;
            }
        }

        /// <summary>
        /// Handles the SizeChanged event of the UserControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.SizeChangedEventArgs" /> instance containing the event data.</param>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The list is sized to the control on every resize, and the striped background is
            // rebuilt for the new height.
            this.listDateView.Width = e.NewSize.Width;
            this.listDateView.Height = e.NewSize.Height;
            this.CreateListBackGround(e.NewSize.Height);
        }

        /// <summary>
        /// Creates the list back ground.
        /// </summary>
        /// <param name="controlHeight">Height of the control.</param>
        private void CreateListBackGround(double controlHeight)
        {
            try
            {
                // itemCount stays 0 when there is no view model or collection, so stripes still
                // fill the whole height.
                PhotosViewModel photoViewModel = this.DataContext as PhotosViewModel;
                int itemCount = 0;
                if (null != photoViewModel && null != photoViewModel.PhotoCollection)
                {
                    itemCount = photoViewModel.PhotoCollection.Count;
                }

                // One stripe per 20 units of height, rounded. For example, a height of 250 gives
                // 12.5, which rounds to 12 stripes.
                double panelCount = Convert.ToInt32(controlHeight / 20);
                // Stripes are drawn only when they outnumber the items, so they fill the empty
                // space below the rows. Otherwise the panel is plain white.
                if (0 != panelCount && panelCount > itemCount)
                {
                    this.MediaPanel.Background = new SolidColorBrush(Colors.Transparent);
                    this.MediaPanel.Children.Clear();
                    for (int i = 0; i < panelCount; i++)
                    {
                        // Odd-indexed stripes are light blue-grey and even ones are white. Stripe
                        // 0 is white.
                        if (0 != i % 2)
                        {
                            StackPanel panel = new StackPanel();
                            panel.Height = 20;
                            Color color = Color.FromArgb(255, 242, 245, 249);
                            panel.Background = new SolidColorBrush(color);
                            this.MediaPanel.Children.Add(panel);
                        }
                        else
                        {
                            StackPanel panel = new StackPanel();
                            panel.Height = 20;
                            panel.Background = new SolidColorBrush(Colors.White);
                            this.MediaPanel.Children.Add(panel);
                        }
                    }
                }
                else
                {
                    this.MediaPanel.Children.Clear();
                    this.MediaPanel.Background = new SolidColorBrush(Colors.White);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles the Loaded event of the UserControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Stripes are built once at load using the measured height, because a size change may
            // not occur before the first display.
            this.CreateListBackGround(this.ActualHeight);
        }
        #endregion
    }
}
