/*
 * Attached behaviour for a multi-select ListView whose items include an "all select" entry:
 * turning DisableAllSelect on hooks the list's selection-change and key events. When a change
 * leaves every item, or every item but one, selected, the selection collapses to the all-select
 * entry, unless the list has exactly two items. Otherwise the IsSelected flags of the item view
 * models are synced with what was added and removed. A Shift key press is recorded in a static
 * flag shared by every hooked list; it makes the next selection change also hand the selected
 * items to the MediaListViewModel in DataContext, and then the flag is cleared.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TransferUI.ViewModel;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace TransferUI.AttachBehavior.ListItem
{
    public class ListAllSelectedBehavior
    {
        #region DisableAllSelect Property

        /// <summary>
        /// Registered without an explicit default, so it reads as false until set, and only changes
        /// to the value run PropertyChanged.
        /// </summary>
        public static readonly DependencyProperty DisableAllSelectProperty =
           DependencyProperty.RegisterAttached("DisableAllSelect",
                                               typeof(bool),
                                               typeof(ListAllSelectedBehavior),
                                               new FrameworkPropertyMetadata(new PropertyChangedCallback(PropertyChanged)));

        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Handlers are added on each change to true, and nothing is removed on a change back
            // to false. The target must be a ListView or the cast below throws.
            if ((bool)e.NewValue == true)
            {
                ListView listview = (ListView)d;
                listview.SelectionChanged += listView_SelectionChanged;
                listview.AddHandler(Keyboard.KeyDownEvent, new KeyEventHandler(HandleKeyDownEvent));
                listview.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(HandleKeyUpEvent));
            }
        }

        /// <summary>
        /// Static, so one Shift press is shared by every list using this behaviour. It is set on
        /// Shift key-down and cleared on key-up, after a shift-mode update, or when the all-select
        /// entry is chosen.
        /// </summary>
        private static bool IsKeyDownShift = false;
        private static void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any exception in the handling below, such as an InvalidCastException from an item
            // that is not a FilterListDataViewModel or a null Tag, is caught and discarded,
            // leaving the selection as WPF set it.
            try
            {
                ListView listview =  sender as ListView;
                // Example: with 5 items, either 4 or 5 selected collapses the selection to the
                // all-select entry, while with exactly 2 items this is skipped so both can stay
                // selected. Assigning SelectedItem raises SelectionChanged again, re-entering this
                // handler.
                if ((listview.Items.Count == listview.SelectedItems.Count) ||
                    listview.Items.Count == listview.SelectedItems.Count+1) //只有all Select
                {
                    if (listview.Items.Count != 2)
                    {
                        SelectFirstListItem(listview);
                        return ;
                    }
                }
                //AllSelect, 自动选择其他项目
                var allitems = listview.SelectedItems.Cast<FilterListDataViewModel>().Where(p => p.IsAllSelect);
                if (allitems != null && allitems.Count() > 0)
                {
                    FilterListDataViewModel allSelectitem = allitems.First();
                    // When the all-select entry is in the selection but its view model is not yet
                    // flagged, the flags are synced. While it stays selected and flagged, later
                    // changes leave the flags untouched.
                    if (!allSelectitem.IsSelected)
                    {
                        //AllSelect 被选择中，其他的需要清除选择状态
                        UpdateFilterListViewModel(e, listview);
                    }
                }
                else
                {
                    UpdateFilterListViewModel(e, listview);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Syncs the item view models' IsSelected flags with the change in e. In shift mode it
        /// first passes a snapshot of the selected items and the list's Tag text to the data
        /// context, and only a MediaListViewModel context gets more than the flag reset.
        /// </summary>
        private static void UpdateFilterListViewModel(SelectionChangedEventArgs e, ListView listview)
        {
            if (IsKeyDownShift == true)
            {
                var dataitem = listview.DataContext;
                if (dataitem is MediaListViewModel)
                {
                    var viewItem = dataitem as MediaListViewModel;
                    ObservableCollection<FilterListDataViewModel> filterItemModel = new ObservableCollection<FilterListDataViewModel>();
                    foreach (var filterItem in listview.SelectedItems)
                    {
                        var fItem = filterItem as FilterListDataViewModel;
                        filterItemModel.Add(fItem);
                    }
                    // Tag must be non-null here, since ToString is called on it.
                    viewItem.OnShiftDown(filterItemModel, listview.Tag.ToString());
                    if (e.AddedItems != null && e.AddedItems.Count > 0)
                    {
                        foreach (ListItemViewModelBase item in e.AddedItems)
                        {
                            item.IsSelected = true;
                        }
                    }
                    //如果有的话，上一个选中会被消除，
                    //导致return_text显示不出所有选中.
                    CancelListItemSelect(e);
                    viewItem.isShiftDown = false;
                }
                // Cleared whether or not the data context matched, so a single Shift press drives
                // at most one shift-mode update.
                IsKeyDownShift = false;
            }
            else
            {
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    foreach (ListItemViewModelBase item in e.AddedItems)
                    {
                        item.IsSelected = true;
                    }
                }
                //unselected ,只选择一个的时候，需要把记录选中的标志更新
                else
                {
                    // If the removals leave a single selected item, for example 2 selected and 1
                    // deselected, that item gets its flag set again.
                    if (listview.SelectedItems.Count == 1)
                    {
                        var item = listview.SelectedItem as FilterListDataViewModel;
                        item.IsSelected = true;
                    }
                }
                CancelListItemSelect(e);
            }
        }

        //受ListViewDataTemplateSelector的影响，有时候不能处理取消，所有纠正
        private static void CancelListItemSelect(SelectionChangedEventArgs e)
        {
            // Each removed item must be a ListItemViewModelBase, since the foreach cast throws
            // otherwise.
            if (e.RemovedItems != null)
            {
                foreach (ListItemViewModelBase item in e.RemovedItems)
                {
                    item.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Selects the first item flagged IsAllSelect and stops; if none is flagged, the selection
        /// is left unchanged. Items are read through an as-cast, so an item that is not a
        /// FilterListDataViewModel, met before the match, throws on the IsAllSelect read.
        /// </summary>
        private static void SelectFirstListItem(ListView listview)
        {
            var items = listview.Items;
            foreach (var item in items)
            {
                FilterListDataViewModel dataItem = item as FilterListDataViewModel;
                if (dataItem.IsAllSelect)
                {
                    IsKeyDownShift = false;   //循环，默认是false，也记录下来
                    listview.SelectedItem = dataItem;
                    break;
                }
            }
        }
        #endregion

        //下面处理 ListView 在多选时按下shift键，消除以前的已选中的标志问题。
        private static string keyDownCtrlA = "";
        /// <summary>
        /// Incremented on each A key release once the Ctrl marker has been set; these handlers
        /// never clear the marker.
        /// </summary>
        private static int downcount = 0;

        /// <summary>
        /// Shift is recorded for the next selection change and forgotten when it is released. Any
        /// key pressed while Ctrl is held sets the Ctrl marker, and Ctrl+A key releases are counted.
        /// </summary>
        private static void HandleKeyDownEvent(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift||e.Key == Key.RightShift)
            {
                IsKeyDownShift = true;
            }
            if ( (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                keyDownCtrlA = "ctrl";
            }
        }
        private static void HandleKeyUpEvent(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift||e.Key == Key.RightShift)
            {
                IsKeyDownShift = false;
            }
            if(keyDownCtrlA=="ctrl" && e.Key == Key.A)
            {
                downcount++;
            }
        }

        #region DisableAllSelect

        /// <summary>
        /// Accessor pair that lets XAML set the property on an element; a value of true attaches
        /// the handlers through PropertyChanged.
        /// </summary>
        public static void SetDisableAllSelect(UIElement element, bool value)
        {
            element.SetValue(DisableAllSelectProperty, value);
        }

        /// <summary>
        /// Returns false for an element where the property was never set.
        /// </summary>
        public static bool GetDisableAllSelect(UIElement element)
        {
            return (bool)element.GetValue(DisableAllSelectProperty);
        }
        #endregion
    }
}
