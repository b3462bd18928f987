/*
 * Mirrors a ListView's selection into its item view models. Setting the attached SelectByEvent
 * flag to true hooks the list's SelectionChanged event. After that, each change sets IsSelected on
 * the items added to or removed from the selection.
 */
using System.Windows;
using System.Windows.Controls;
using TransferUI.ViewModel;

namespace TransferUI.AttachBehavior.ListItem
{
    public class ListSelectedBehavior
    {
        public static readonly DependencyProperty SelectByEventProperty =
            DependencyProperty.RegisterAttached("SelectByEvent", typeof (bool), typeof (ListSelectedBehavior),
                                                new FrameworkPropertyMetadata(PropertyChanged));

        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a true value subscribes. The target is cast to ListView, so the flag must be
            // attached to a ListView or the cast throws.
            if ((bool) e.NewValue)
            {
                ListView listView = (ListView)d;
                listView.SelectionChanged += listView_SelectionChanged;
            }
        }

        private static void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(e.AddedItems!=null)
            {
                // The foreach casts every item to ListItemViewModelBase, so the list's items must
                // be such view models.
                foreach(ListItemViewModelBase vm in e.AddedItems)
                {
                    vm.IsSelected=true;
                }
            }

            if (e.RemovedItems != null)
            {
                foreach (ListItemViewModelBase vm in e.RemovedItems)
                {
                    vm.IsSelected = false;
                }
            }
            
        }

        public static void SetSelectByEvent(UIElement element, bool value)
        {
            element.SetValue(SelectByEventProperty, value);
        }

        public static bool GetSelectByEvent(UIElement element)
        {
            return (bool) element.GetValue(SelectByEventProperty);
        }
    }
}
