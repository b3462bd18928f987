/*
 * Code-behind that reorders the artist and album filter lists in place, reversing the direction on
 * each load or sort-button click. Both paths run the same steps: flip a static direction flag,
 * take the items out of the bound collection, and sort all but the IsAllSelect item by
 * DisplayValue. That item then goes back at the top, the collection is refilled, and items flagged
 * IsSelected are selected again. The direction flags are static, so every instance of this control
 * shares them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using TransferUI.ViewModel;

namespace TransferUI.View.Wizard
{
    /// <summary>
    /// Interaction logic for MediaTypeContent.xaml
    /// </summary>
    public partial class MediaTypeContent : UserControl
    {
        public MediaTypeContent()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Both start as Ascending, the enum's first member. Each sort flips its flag before
        /// sorting, so the flag holds the direction used last.
        /// </summary>
        static ListSortDirection artistslistsort;
        static ListSortDirection albumslistsort;

        /// <summary>
        /// Resetting to Ascending means the flip makes every load sort under Descending, smallest
        /// DisplayValue first: for example Abba, Blur, Cher. The next click flips to Ascending and
        /// gives Cher, Blur, Abba.
        /// </summary>
        private void Artistslistview_Loaded(object sender, RoutedEventArgs e)
        {
            artistslistsort = ListSortDirection.Ascending;
            this.sortArist();
        }

        private void aristsortBtn_Click(object sender, RoutedEventArgs e)
        {
            this.sortArist();
        }

        private void sortArist()
        {
            if (artistslistsort == ListSortDirection.Ascending)
                artistslistsort = ListSortDirection.Descending;
            else
                artistslistsort = ListSortDirection.Ascending;
            // The type test looks only at the first item. The code below iterates the cast
            // ItemsSource unchecked, so it must be an
            // ObservableCollection<FilterListDataViewModel>.
            if (Artistslistview.Items != null && Artistslistview.Items.Count > 0
                && Artistslistview.Items[0] is FilterListDataViewModel)
            {
                ObservableCollection<FilterListDataViewModel> collection = Artistslistview.ItemsSource as ObservableCollection<FilterListDataViewModel>;
                List<FilterListDataViewModel> sortList = new List<FilterListDataViewModel>();
                FilterListDataViewModel dataModelVo = null;
                // The IsAllSelect item is kept out of the sort so it stays first in either
                // direction.
                foreach (FilterListDataViewModel dataModel in collection)
                {
                    if (dataModel.IsAllSelect == true)
                    {
                        dataModelVo = dataModel;
                        continue;
                    }
                    sortList.Add(dataModel);
                }
                // Under Ascending the comparison is f2 against f1, so larger values come first;
                // otherwise smaller values come first.
                sortList.Sort(delegate(FilterListDataViewModel f1, FilterListDataViewModel f2)
                {
                    int result = 0;
                    if (artistslistsort == ListSortDirection.Ascending)
                    {
                        result = f2.DisplayValue.CompareTo(f1.DisplayValue);
                    }
                    else
                    {
                        result = f1.DisplayValue.CompareTo(f2.DisplayValue);
                    }
                    return result;
                });
                sortList.Insert(0, dataModelVo);

                // The same collection instance is cleared and refilled, so the binding keeps
                // pointing at it. Selection is then restored from each item's IsSelected flag.
                collection.Clear();
                foreach (FilterListDataViewModel dataModel in sortList)
                {
                    collection.Add(dataModel);
                   
                }

                FilterListDataViewModel dataModelTemp;
                foreach (object obj in Artistslistview.Items)
                {
                    dataModelTemp = obj as FilterListDataViewModel;
                    if (dataModelTemp.IsSelected)
                    {
                        Artistslistview.SelectedItems.Add(obj);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the artist list, the flag is not reset here. Because it is static, the first
        /// album load sorts smallest first, and each later load or click reverses the previous
        /// order.
        /// </summary>
        private void Albumlistview_Loaded(object sender, RoutedEventArgs e)
        {
            this.sortAlbum();
        }

        private void albumsortBtn_Click(object sender, RoutedEventArgs e)
        {
            this.sortAlbum();
        }
        /// <summary>
        /// Same steps as sortArist, applied to Albumlistview and albumslistsort.
        /// </summary>
        private void sortAlbum()
        {
            if (albumslistsort == ListSortDirection.Ascending)
                albumslistsort = ListSortDirection.Descending;
            else
                albumslistsort = ListSortDirection.Ascending;
            if (Albumlistview.Items != null && Albumlistview.Items.Count > 0
                && Albumlistview.Items[0] is FilterListDataViewModel)
            {
                ObservableCollection<FilterListDataViewModel> collection = Albumlistview.ItemsSource as ObservableCollection<FilterListDataViewModel>;
                List<FilterListDataViewModel> sortList = new List<FilterListDataViewModel>();
                FilterListDataViewModel dataModelVo = null;
                foreach (FilterListDataViewModel dataModel in collection)
                {
                    if (dataModel.IsAllSelect == true)
                    {
                        dataModelVo = dataModel;
                        continue;
                    }
                    sortList.Add(dataModel);
                }
                sortList.Sort(delegate(FilterListDataViewModel f1, FilterListDataViewModel f2)
                {
                    int result = 0;
                    if (albumslistsort == ListSortDirection.Ascending)
                    {
                        result = f2.DisplayValue.CompareTo(f1.DisplayValue);
                    }
                    else
                    {
                        result = f1.DisplayValue.CompareTo(f2.DisplayValue);
                    }
                    return result;
                });
                sortList.Insert(0, dataModelVo);

                collection.Clear();
                foreach (FilterListDataViewModel dataModel in sortList)
                {
                    collection.Add(dataModel);

                }

                FilterListDataViewModel dataModelTemp;
                foreach (object obj in Albumlistview.Items)
                {
                    dataModelTemp = obj as FilterListDataViewModel;
                    if (dataModelTemp.IsSelected)
                    {
                        Albumlistview.SelectedItems.Add(obj);
                    }
                }
            }

        }
    }
}
