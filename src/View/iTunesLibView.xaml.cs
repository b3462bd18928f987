/*
 * Code-behind for a WPF user control that lays out a library view, draws alternating row stripes
 * behind the media list, keeps a select-all checkbox in step with the list selection, and copies
 * playlist selection into each playlist view model's IsSelected flag. On Loaded the control
 * registers itself with its iTunesLibViewModel. Both Loaded and SizeChanged read the view model's
 * ITunesLibMediaTracks count to redraw the stripes. The handlers expect DataContext to already
 * hold an iTunesLibViewModel.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using TransferUI.ViewModel;
using System.Windows;
using System.Windows.Media;
using TransferUI.Utilities;

namespace TransferUI.View
{
    /// <summary>
    /// iTuneslibView.xaml 的交互逻辑
    /// </summary>
    public partial class iTunesLibView : UserControl
    {
        /// <summary>
        /// Set by the first click on the select-all checkbox; until then the selection handler
        /// leaves the checkbox alone.
        /// </summary>
        private CheckBox checkbox;
        public iTunesLibView()
        {
            InitializeComponent();
        }
        #region 数据列表的加载
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Sizes the grid and menu to the control so the stripes below are measured against the
            // current height.
            this.PlayListGrid.Width = e.NewSize.Width;
            this.PlayListGrid.Height = e.NewSize.Height;
            this.MenuListView.Height = e.NewSize.Height;
            iTunesLibViewModel viewmodel = this.DataContext as iTunesLibViewModel;
            int mediaCount = viewmodel.ITunesLibMediaTracks.Count;
            CreateListBackGround(e.NewSize.Height, mediaCount);
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            iTunesLibViewModel viewmodel = this.DataContext as iTunesLibViewModel;
            // Gives the view model a reference to this control.
            viewmodel.iTunesLibViewObject = this;

            int mediaCount = viewmodel.ITunesLibMediaTracks.Count;
            CreateListBackGround(ActualHeight, mediaCount);
        }


        /// <summary>
        /// Stripes are drawn only when the view is taller than the tracks fill, so the empty area
        /// below the last track still looks like list rows.
        /// </summary>
        public void CreateListBackGround(double ControlHeight, int mediaCount)
        {
            try
            {
                // Row count is the height divided by the 20-pixel row height, rounded by
                // Convert.ToInt32 to the nearest even integer on a tie. For example, 500 gives 25
                // rows, 410 gives 20 and 430 gives 22.
                double listItemCount = Convert.ToInt32(ControlHeight / 20);
                // With 25 rows and 10 tracks, 25 strips are drawn. With 30 tracks, or a height
                // under 10 that rounds to 0 rows, the panel is cleared and painted plain white.
                if (listItemCount != 0 && listItemCount > mediaCount) //计算出媒体大小是否是大于媒体数量
                {
                    MediaPanel.Background = new SolidColorBrush(Colors.Transparent);
                    // Clearing first keeps repeated resizes from stacking old strips on new ones.
                    MediaPanel.Children.Clear();
                    for (int i = 0; i < listItemCount; i++)
                    {
                        // Even indexes are white and odd indexes are light grey-blue, so the first
                        // strip is always white.
                        if (i % 2 != 0)
                        {
                            StackPanel pan = new StackPanel();
                            pan.Height = 20;
                            Color c = Color.FromArgb(255, 242, 245, 249);
                            pan.Background = new SolidColorBrush(c);
                            MediaPanel.Children.Add(pan);
                        }
                        else
                        {
                            StackPanel pan = new StackPanel();
                            pan.Height = 20;
                            pan.Background = new SolidColorBrush(Colors.White);
                            MediaPanel.Children.Add(pan);
                        }
                    }
                }
                else
                {
                    MediaPanel.Children.Clear();
                    MediaPanel.Background = new SolidColorBrush(Colors.White);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion
        #region checkbox的全选与反选
        /// <summary>
        /// checkbox全选与反选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {

            checkbox = sender as CheckBox;
            if (checkbox != null)
            {
                if (checkbox.IsChecked.Value)
                {
                    // The tooltip shows the action the next click will take, so a checked box
                    // offers to uncheck all.
                    checkbox.ToolTip = LanguageResManager.GetResourceValue("DataList_CheckBox_UnCheckAll");
                    this.PlayListDateView.SelectAll();
                }
                else
                {
                    checkbox.ToolTip = LanguageResManager.GetResourceValue("DataList_CheckBox_CheckAll");
                    this.PlayListDateView.UnselectAll(); //反选
                    
                }
            }
        }

        /// <summary>
        /// 绑定listDateView的SelectionChanged事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listDateView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {   
            if (checkbox != null)
            {
                // Any deselection that leaves the list not fully selected unchecks the box and
                // resets its tooltip. This handler never checks the box again.
                if (this.PlayListDateView.SelectedItems.Count != this.PlayListDateView.Items.Count)
                {
                    checkbox.ToolTip =  LanguageResManager.GetResourceValue("DataList_CheckBox_CheckAll");
                    checkbox.IsChecked = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// 播放列表框改变及窗口大小改变的时候 重置数据显示列表的宽度，使得始终不会出现横向滚动条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void playListViewData_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //设置列表的大小
            if (playListViewData.ActualWidth != 0)
            {
                // The name column is kept 5 pixels narrower than the list, so it fills the list
                // without a horizontal scrollbar.
                nameColumn.Width = playListViewData.ActualWidth - 5;
            }
            // The data list takes the grid width left over after the menu and playlist list, less
            // 2 pixels.
            this.PlayListDateView.Width = this.PlayListGrid.Width - this.MenuListView.ActualWidth - this.playListViewData.ActualWidth - 2;
        }

        /// <summary>
        /// 选中改变后更新ViewModel中的状态。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void playListViewData_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Items that are not iTunesLibPlayListViewModel are skipped by the cast. Removed items
            // are handled after added items.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                foreach (object item in e.AddedItems)
                {
                    iTunesLibPlayListViewModel vmData = item as iTunesLibPlayListViewModel;
                    if (vmData != null)
                    {
                        vmData.IsSelected = true;
                    }
                }
            }
            if (e.RemovedItems != null && e.RemovedItems.Count > 0)
            {
                foreach (object item in e.RemovedItems)
                {
                    iTunesLibPlayListViewModel vmData = item as iTunesLibPlayListViewModel;
                    if (vmData != null)
                    {
                        vmData.IsSelected = false;
                    }
                }
            }
        }
    }
}
