/*
 * Code-behind for a media list with a filter area of genre, artist and album lists beneath it. It
 * keeps that area sized against the main list and drives a select-all check box. Resizing the
 * control bounds the filter row, and resizing the main list hands the leftover height to the
 * filter panel and its three lists. Each filter list then narrows its single column to fit. A
 * check box click selects or clears every row, and the remembered check box is unticked when the
 * selection stops covering every row.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalrivioPodLib;
using CalrivioPodLib.CPod;
using TransferUI.Utilities;
using ToolsHelper;
using TransferUI.ViewModel;
using CalrivioPodLib.Entity;

namespace TransferUI.View
{
    /// <summary>
    /// FilterMediaView.xaml 的交互逻辑
    /// </summary>
    public partial class FilterMediaView : UserControl
    {
        /// <summary>
        /// Height of the main list, recorded on each resize of the whole control.
        /// </summary>
        private double MediaPanelHeight;

        public FilterMediaView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The filter lists are built from the page's tracks each time the filter layout is shown.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Filters load only when the DataContext is a MediaListViewModel; any other or null
            // context leaves them unloaded.
            MediaListViewModel model = this.DataContext as MediaListViewModel;
            if (model != null)
            {
                model.LoadFilter();
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Any exception here is swallowed, leaving the previous sizes in place.
            try
            {
                FilterGrid.Width = this.listDateView.ActualWidth;
                Splitter.Width = this.listDateView.ActualWidth;
                MediaPanelHeight = this.listDateView.ActualHeight;
                // The filter row is held between a third and two thirds of the control's height;
                // at 600 high it may range from 200 to 400.
                FilterRow.MaxHeight = e.NewSize.Height / 3 * 2;
                FilterRow.MinHeight = e.NewSize.Height / 3;
            }
            catch (Exception)
            {
            }
        }

        private void MediaListView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // The filter panel and lists take whatever height the main list leaves: 500 total
                // with a 350-high list gives 150, and a taller list clamps to 0.
                double max = this.ActualHeight - e.NewSize.Height;
                if (max < 0) max = 0;
                FilterPanel.Height = max;
                listViewGenre.Height = max;
                listViewArtist.Height = max;
                listViewAlbum.Height = max;
            }
            catch (Exception)
            {
            }
        }

        private void listViewGenre_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The column stays 22 units narrower than its list, so a 200-wide list gets a 178-wide
            // column; the artist and album lists do the same.
            GenreColumn.Width = e.NewSize.Width - 22;
        }

        private void listViewArtist_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ArtistColumn.Width = e.NewSize.Width - 22;
        }

        private void listViewAlbum_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AlbumColumn.Width = e.NewSize.Width - 22;
        }

        /// <summary>
        /// Holds the last clicked select-all check box so a later selection change can untick it;
        /// until the first click, selection changes leave it alone.
        /// </summary>
        CheckBox checkbox = null;
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            checkbox = sender as CheckBox;
            if (checkbox != null)
            {
                if (checkbox.IsChecked.Value)
                {
                    // The tooltip offers the opposite action to the one just done.
                    checkbox.ToolTip = LanguageResManager.GetResourceValue("DataList_CheckBox_UnCheckAll");
                    listDateView.SelectAll();
                }
                else
                {
                    checkbox.ToolTip = LanguageResManager.GetResourceValue("DataList_CheckBox_CheckAll");
                    listDateView.UnselectAll();
                }
            }
        }

        private void listDateView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (checkbox != null)
            {
                // Any count mismatch unticks the box, but selecting every row by hand never ticks
                // it.
                if (listDateView.SelectedItems.Count != listDateView.Items.Count)
                {
                    checkbox.ToolTip = LanguageResManager.GetResourceValue("DataList_CheckBox_CheckAll");
                    checkbox.IsChecked = false;
                }
            }
        }

    }
}
