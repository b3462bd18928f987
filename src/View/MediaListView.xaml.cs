/*
 * A list control that draws alternating 20-pixel row stripes behind its rows and keeps a header
 * check-all box in step. On load and on each resize, the stripe count is worked out again from the
 * control's height and compared with the track count from the MediaListViewModel data context. The
 * header checkbox selects or clears all rows. A later selection change that leaves any row
 * unselected unticks the box again.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TransferUI.ViewModel;
using TransferUI.Utilities;
using TransferUI.ViewModel.WindowViewModel;

namespace TransferUI.View
{
    /// <summary>
    /// MediaListView.xaml 的交互逻辑
    /// </summary>
    public partial class MediaListView : UserControl
    {
        /// <summary>
        /// Remembers the header checkbox from its first click, so the selection handler can reset
        /// it.
        /// </summary>
        private CheckBox checkbox;
        LeftMenuDetailViewModel leftMenuvm;
        public MediaListView()
        {
            InitializeComponent();
        }
        public MediaListView(LeftMenuDetailViewModel leftMenuDetailViewModel)
        {
            this.leftMenuvm = leftMenuDetailViewModel;
            InitializeComponent();
        }

        /// <summary>
        /// Draws the stripes for the height the control had when it loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.CreateListBackGround(this.ActualHeight);
        }

        //加载添加不跟随数据变化的背景条
        #region Add History Video Count
        private void CreateListBackGround(double ControlHeight)
        {
            try
            {
                // The count is 0 when the data context is not a MediaListViewModel or it has no
                // track list.
                MediaListViewModel mTempModel = this.DataContext as MediaListViewModel;
                int mCount = 0;
                if (mTempModel != null && mTempModel.AllSelectTracks != null)
                {
                    mCount = mTempModel.AllSelectTracks.Count;
                }

                // Number of 20-pixel slots. Convert.ToInt32 rounds half to even, so 410 px (20.5)
                // gives 20 and 430 px (21.5) gives 22.
                double mItemCount = Convert.ToInt32(ControlHeight / 20);
                // Stripes are drawn only when there are more slots than tracks. For example, 400
                // px gives 20 slots, so 25 tracks fall to the plain white branch.
                if (mItemCount != 0 && (mItemCount) > mCount)
                {

                    MediaPanel.Background = new SolidColorBrush(Colors.Transparent);
                    MediaPanel.Children.Clear();
                    for (int i = 0; i < mItemCount; i++)
                    {
                        // Odd slots get the tinted color and even ones white, so the first stripe
                        // is white.
                        if (i % 2 != 0)
                        {
                            StackPanel panel = new StackPanel();
                            panel.Height = 20;
                            Color mColor = Color.FromArgb(255, 242, 245, 249);
                            panel.Background = new SolidColorBrush(mColor);
                            MediaPanel.Children.Add(panel);
                        }
                        else
                        {
                            StackPanel panel = new StackPanel();
                            panel.Height = 20;
                            panel.Background = new SolidColorBrush(Colors.White);
                            MediaPanel.Children.Add(panel);
                        }
                    }
                }
                else
                {
                    MediaPanel.Children.Clear();
                    MediaPanel.Background = new SolidColorBrush(Colors.White);
                }
            }
            catch (System.Exception)
            {
            }

        }

        /// <summary>
        /// Makes the list fill the new size, then redraws the stripes for the new height.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.listDateView.Width = e.NewSize.Width;
            this.listDateView.Height = e.NewSize.Height;
            this.CreateListBackGround(e.NewSize.Height);
        }
        #endregion

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {

        }

        /// <summary>
        /// Ticking selects every row and unticking clears them. The tooltip changes to offer the
        /// opposite action.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            checkbox = sender as CheckBox;
            if (checkbox != null)
            {
                if (checkbox.IsChecked.Value)
                {
                    checkbox.ToolTip = TransferUI.Utilities.LanguageResManager.GetResourceValue("DataList_CheckBox_UnCheckAll");
                    this.listDateView.SelectAll();
                }
                else
                {
                    checkbox.ToolTip = TransferUI.Utilities.LanguageResManager.GetResourceValue("DataList_CheckBox_CheckAll");
                    this.listDateView.UnselectAll();
                }
            }
        }

        /// <summary>
        /// Nothing happens before the checkbox is first clicked. Selecting every row by hand does
        /// not tick the box, because only the unticking case is handled.
        /// </summary>
        private void listDateView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (checkbox != null)
            {
                if (this.listDateView.SelectedItems.Count != this.listDateView.Items.Count)
                {
                    checkbox.ToolTip = TransferUI.Utilities.LanguageResManager.GetResourceValue("DataList_CheckBox_CheckAll");
                    checkbox.IsChecked = false;
                }
            }
        }
    }
}
