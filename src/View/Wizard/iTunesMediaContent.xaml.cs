/*
 * Keeps the artist and album filter lists of this wizard page sorted by DisplayValue, with the
 * select-all entry pinned to the top. Each list's Loaded handler resets a static direction flag
 * and sorts the list. Its sort button sorts again, flipping the order on each click. Sorting
 * rebuilds the bound ObservableCollection in place, then reselects the entries whose IsSelected
 * flag is set, because clearing the collection drops the ListView selection. The artist and album
 * code paths are parallel and share no state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using TransferUI.ViewModel;
using System.ComponentModel;



namespace TransferUI.View.Wizard
{
    /// <summary>
    /// Interaction logic for iTunesMediaContent.xaml
    /// </summary>
    public partial class iTunesMediaContent : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Direction flag for the artist list. It is static, so every instance of this control
        /// shares it. sortArist flips it before sorting, so the comparer sees the opposite of what
        /// Loaded assigned.
        /// </summary>
        private static ListSortDirection artistslistsort = ListSortDirection.Ascending;
        /// <summary>
        /// Same role as artistslistsort, for the album list; it is also shared by all instances.
        /// </summary>
        private static ListSortDirection albumslistsort = ListSortDirection.Ascending;

        public iTunesMediaContent()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 排序列表加载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Artistslistview_Loaded(object sender, RoutedEventArgs e)
        {
            // sortArist flips this to Descending, whose comparer yields ascending DisplayValue
            // order. So each time the list loads it starts in ascending order, regardless of
            // earlier clicks.
            artistslistsort = ListSortDirection.Ascending;
            sortArist();
        }
        /// <summary>
        /// 排序按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aristsortBtn_Click(object sender, RoutedEventArgs e)
        {
            // Each click flips the direction, so the order alternates between ascending and
            // descending DisplayValue.
            sortArist();
        }
        /// <summary>
        /// 艺术家排序
        /// </summary>
        private void sortArist()
        {
            // The flag is flipped before sorting. The comparer below then maps Ascending to a
            // descending order and Descending to an ascending one, so the shown order is the
            // reverse of the flag's name.
            if (artistslistsort == ListSortDirection.Ascending)
            {
                artistslistsort = ListSortDirection.Descending;
            }
            else
            {
                artistslistsort = ListSortDirection.Ascending;
            }
            // Nothing happens for an empty list, or when the items are not FilterListDataViewModel
            // instances; the cast below expects an ObservableCollection of that type as
            // ItemsSource.
            if (Artistslistview.Items != null && Artistslistview.Items.Count > 0)
            {
                if (Artistslistview.Items[0] is FilterListDataViewModel)
                {
                    ObservableCollection<FilterListDataViewModel> sortSource = Artistslistview.ItemsSource as ObservableCollection<FilterListDataViewModel>;
                    List<FilterListDataViewModel> sortList = new List<FilterListDataViewModel>();
                    FilterListDataViewModel allItem = null;
                    // Separates the select-all entry from the rest, so only ordinary entries are
                    // sorted.
                    foreach (FilterListDataViewModel item in sortSource)
                    {
                        if (item.IsAllSelect)
                        {
                            allItem = item;
                        }
                        else
                        {
                            sortList.Add(item);
                        }
                    }
                    // Example: entries B, All, A, C with the flag at Descending (as after Loaded)
                    // give All, A, B, C. After a click the flag is Ascending and the result is
                    // All, C, B, A. List.Sort is not stable, so entries with equal DisplayValue
                    // may swap places.
                    sortList.Sort(new Comparison<FilterListDataViewModel>((f1, f2) =>
                    {
                        int i = 0;
                        if (artistslistsort == ListSortDirection.Ascending)
                        {
                            i = f2.DisplayValue.CompareTo(f1.DisplayValue);
                        }
                        else
                        {
                            i = f1.DisplayValue.CompareTo(f2.DisplayValue);
                        }
                        return i;
                    }));
                    // Puts the select-all entry back at the top whatever the direction.
                    sortList.Insert(0, allItem);
                    // The same collection instance is cleared and refilled rather than replaced.
                    // The ListView binding therefore stays attached and sees the new order through
                    // collection change notifications.
                    sortSource.Clear();
                    foreach (FilterListDataViewModel item in sortList)
                    {
                        sortSource.Add(item);
                    }
                    // Clearing the source removed the ListView selection, so selected entries are
                    // added back to SelectedItems from their IsSelected flags.
                    foreach (Object obj in Artistslistview.Items)
                    {
                        FilterListDataViewModel itemSR = obj as FilterListDataViewModel;
                        if (itemSR.IsSelected)
                        {
                            this.Artistslistview.SelectedItems.Add(obj);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Album counterpart of Artistslistview_Loaded: resetting to Ascending makes sortAlbum show
        /// ascending DisplayValue order on load.
        /// </summary>
        private void Albumlistview_Loaded(object sender, RoutedEventArgs e)
        {
            albumslistsort = ListSortDirection.Ascending;
            sortAlbum();
        }
        /// <summary>
        /// 专辑排序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void albumsortBtn_Click(object sender, RoutedEventArgs e)
        {
            sortAlbum();
        }
        /// <summary>
        /// 专辑排序
        /// </summary>
        private void sortAlbum()
        {
            // Same flip-then-sort steps as sortArist, applied to Albumlistview and albumslistsort;
            // a change to one method should be mirrored in the other.
            if (albumslistsort == ListSortDirection.Ascending)
            {
                albumslistsort = ListSortDirection.Descending;
            }
            else
            {
                albumslistsort = ListSortDirection.Ascending;
            }
            if (Albumlistview.Items != null && Albumlistview.Items.Count > 0)
            {
                if (Albumlistview.Items[0] is FilterListDataViewModel)
                {
                    ObservableCollection<FilterListDataViewModel> sortSource = Albumlistview.ItemsSource as ObservableCollection<FilterListDataViewModel>;
                    List<FilterListDataViewModel> sortList = new List<FilterListDataViewModel>();
                    FilterListDataViewModel allItem = null;
                    foreach (FilterListDataViewModel item in sortSource)
                    {
                        if (item.IsAllSelect)
                        {
                            allItem = item;
                        }
                        else
                        {
                            sortList.Add(item);
                        }
                    }
                    sortList.Sort(new Comparison<FilterListDataViewModel>((f1, f2) =>
                    {
                        int i = 0;
                        if (albumslistsort == ListSortDirection.Ascending)
                        {
                            i = f2.DisplayValue.CompareTo(f1.DisplayValue);
                        }
                        else
                        {
                            i = f1.DisplayValue.CompareTo(f2.DisplayValue);
                        }
                        return i;
                    }));
                    sortList.Insert(0, allItem);
                    sortSource.Clear();
                    foreach (FilterListDataViewModel item in sortList)
                    {
                        sortSource.Add(item);
                    }
                    foreach (Object obj in Albumlistview.Items)
                    {
                        FilterListDataViewModel itemSR = obj as FilterListDataViewModel;
                        if (itemSR.IsSelected)
                        {
                            this.Albumlistview.SelectedItems.Add(obj);
                        }
                    }
                }
            }
        }
    }
}
