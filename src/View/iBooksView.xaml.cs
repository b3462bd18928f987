/*
 * Code-behind for a list view that keeps a select-all check box in step with the list and draws a
 * striped background of 20-pixel rows behind it. A click on the check box selects or clears every
 * item and swaps its tooltip. A selection change that leaves any item unselected unticks the box.
 * Loading and resizing rebuild the stripes to fill the control's height. Opening the context menu
 * hides or relabels entries by program type and registration state.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using TransferUI.Utilities;
using TransferUI.ViewModel;
using ToolsHelper.RegisterInfo;
using CalrivioPodLib.Transfer;

namespace TransferUI.View
{
    /// <summary>
    /// iBooksView.xaml 的交互逻辑
    /// </summary>
    public partial class iBooksView : UserControl
    {
        public iBooksView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Remembered from the last click so SelectionChanged can reset it. It stays null until the
        /// box has been clicked once, so earlier selection changes leave the box alone.
        /// </summary>
        CheckBox checkbox;
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            checkbox = sender as CheckBox;
            if (checkbox != null)
            {
                if (checkbox.IsChecked.Value == true)
                {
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
                // This only ever unticks. Selecting every item by hand does not tick the box, so
                // it becomes checked only through a click.
                if (listDateView.SelectedItems.Count != listDateView.Items.Count)
                {
                    checkbox.ToolTip = LanguageResManager.GetResourceValue("DataList_CheckBox_CheckAll");
                    checkbox.IsChecked = false;
                }
            }
        }
        #region 背景表格

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.CreateListBackGround(this.ActualHeight);
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The list is sized to the control, and the stripes are redrawn for the new height.
            listDateView.Width = e.NewSize.Width;
            listDateView.Height = e.NewSize.Height;
            CreateListBackGround(e.NewSize.Height);
        }

        /// <summary>
        /// 创建显示背景表格
        /// </summary>
        /// <param name="ControlHeight">根据父控件的高度创建背景表格</param>
        private void CreateListBackGround(double ControlHeight)
        {
            try
            {
                var model = this.DataContext as MediaListViewModel;
                int Count = 0;
                if (model != null && model.AllSelectTracks != null)
                {
                    Count = model.AllSelectTracks.Count;
                }
                // One stripe per 20 pixels, rounded by Convert.ToInt32 to the nearest even integer
                // on a tie. For example, a 410-pixel height gives 20.5, which becomes 20 stripes,
                // and 430 gives 21.5, which becomes 22.
                var ListCount = Convert.ToInt32(ControlHeight / 20);
                // Stripes are drawn only when more rows fit than the view model's AllSelectTracks
                // holds. A DataContext that isn't a MediaListViewModel counts as 0. Otherwise, or
                // when the height yields zero rows, the panel is emptied and painted plain white.
                if (ListCount != 0 && ListCount>Count)
                {
                    this.MediaPanel.Background = new SolidColorBrush(Colors.Transparent);
                    MediaPanel.Children.Clear();
                    for (int i = 0; i < ListCount; i++)
                    {
                        // Rows alternate starting with white at index 0, and odd indexes get the
                        // fixed tint.
                        if (i % 2 != 0)
                        {
                            StackPanel panel = new StackPanel();

                            panel.Height = 20;
                            Color MediaColor = Color.FromArgb(255, 242, 245, 249);
                            panel.Background = new SolidColorBrush(MediaColor);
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
                    MediaPanel.Children.Clear();
                    this.MediaPanel.Background = new SolidColorBrush(Colors.White);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            var SoftModel = SoftwareInfo.getInstence();
            // Without iTunes support, the iTunes and device entries are collapsed to zero height
            // rather than removed. Nothing here restores that height on later openings.
            if (SoftModel.ProgramBaseInfo.AppType == ProgramType.TransferWithoutiTunes)
            {
                toiTunesmenu.Height = 0;
                toDevicemenu.Height = 0;
            }
            // The export entry's label depends on whether the software still needs registering.
            if (SoftModel.IsNeedRegister)
            {
                exportmenu.Header = LanguageResManager.GetResourceValue("Menu_ToPc");
            }
            else
            {
                exportmenu.Header = LanguageResManager.GetResourceValue("Menu_Export");
            }
        }
    }
}
