/*
 * Code-behind for a WPF playlist control. It sizes the grid and list area to the control and draws
 * alternating 20-pixel stripes behind the list when the rows don't fill it. It also keeps a
 * select-all checkbox in step with the list selection and turns the rename and delete buttons on
 * or off for the selected playlist item. The checkbox field is shared between the click and
 * selection handlers.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TransferUI.Utilities;
using TransferUI.ViewModel;

namespace TransferUI.View
{
    /// <summary>
    /// PlayListView.xaml 的交互逻辑
    /// </summary>
    public partial class PlayListView : UserControl
    {
        /// <summary>
        /// Stays null until the select-all box is first clicked, so listDateView_SelectionChanged
        /// does nothing before then.
        /// </summary>
        private CheckBox checkbox = null;
        public PlayListView()
        {
            InitializeComponent();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            PlayListGrid.Width = e.NewSize.Width;
            PlayListGrid.Height = e.NewSize.Height;
            // The list area gets what is left below the header, e.g. 400 high with a 30-pixel
            // header gives 370.
            this.playListViewData.Height = e.NewSize.Height - HeadBorder.ActualHeight;
            // Stripes are rebuilt on every resize, because the number of rows that fit depends on
            // the height.
            CreateListBackGround(e.NewSize.Height);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Draws the first stripes at load time, using the height the layout has already given
            // the control.
            CreateListBackGround(this.ActualHeight);
        }

        /// <summary>
        /// 设置数据层背景
        /// </summary>
        /// <param name="ControlHeight">当前控件高度</param>
        private void CreateListBackGround(double ControlHeight)
        {
            try
            {
                // If the DataContext is not a PlayListViewModel or has no tracks, Count stays 0
                // and the whole height is striped.
                PlayListViewModel viewModel = this.DataContext as PlayListViewModel;
                int Count = 0;
                if (viewModel != null && viewModel.PlaylistMediaTracks != null)
                {
                    Count = viewModel.PlaylistMediaTracks.Count;
                }
                // Convert.ToInt32 rounds half to even, e.g. height 310 gives 15.5 and so 16 rows,
                // while 250 gives 12.5 and so 12.
                int ComputeCount = Convert.ToInt32(ControlHeight / 20.0);
                // Stripes are drawn only when more 20-pixel rows fit than there are tracks, e.g.
                // 16 rows and 10 tracks. Otherwise the panel is plain white.
                if (ComputeCount != 0 && ComputeCount > Count)
                {
                    MediaPanel.Background = new SolidColorBrush(Colors.Transparent);
                    // Clearing first keeps repeated resizes from adding stripes on top of old
                    // ones.
                    MediaPanel.Children.Clear();
                    for (int i = 0; i < ComputeCount; i++)
                    {
                        // Odd rows get the tinted colour and even rows white, so the first stripe
                        // is always white.
                        if (i % 2 != 0)
                        {
                            StackPanel item = new StackPanel();
                            item.Height = 20;
                            Color color = Color.FromArgb(255, 242, 245, 249);
                            item.Background = new SolidColorBrush(color);
                            MediaPanel.Children.Add(item);
                        }
                        else
                        {
                            StackPanel item = new StackPanel();
                            item.Height = 20;
                            item.Background = new SolidColorBrush(Colors.White);
                            MediaPanel.Children.Add(item);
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

        /// <summary>
        /// 全选checkbox事件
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
                    checkbox.ToolTip = LanguageResManager.GetResourceValue("DataList_CheckBox_UnCheckAll");
                    this.PlayListDateView.SelectAll();
                }
                else
                {
                    checkbox.ToolTip = LanguageResManager.GetResourceValue("DataList_CheckBox_CheckAll");
                    this.PlayListDateView.UnselectAll();
                }
            }
        }

        private void listDateView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Unchecks the box once the selection no longer covers every item. Selecting all items
            // by hand does not check it again.
            if (checkbox != null && PlayListDateView.SelectedItems.Count != PlayListDateView.Items.Count)
            {
                checkbox.ToolTip = LanguageResManager.GetResourceValue("DataList_CheckBox_CheckAll");
                checkbox.IsChecked = false;
            }
        }

        private void playListViewData_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The name column follows the list width, less 5 pixels.
            nameColumn.Width = playListViewData.ActualWidth - 5;
        }

        private void playListViewData_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                // Buttons are set for each added item in turn, so the last one decides.
                // Deselecting items leaves the buttons unchanged.
                foreach (var item in e.AddedItems)
                {
                    PlayListDetailViewModel playlistitem = item as PlayListDetailViewModel;

                    if (playlistitem != null)
                    {
                        // Master and purchases playlists can't be renamed or deleted.
                        if (playlistitem.IsMaster || playlistitem.IsPurchases)
                        {
                            rename.IsEnabled = false;
                            delete.IsEnabled = false;
                        }
                        else
                        {
                            rename.IsEnabled = true;
                            delete.IsEnabled = true;
                        }
                    }
                }
            }
        }
    }
}
