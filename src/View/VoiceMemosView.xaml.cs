/*
 * A user control listing voice memos that links a select-all check box to the list, switches the
 * export menu wording by registration state, and paints striped rows into MediaPanel. On load and
 * on every resize it works out how many 20-unit rows fit the height; when that exceeds the number
 * of memos it fills MediaPanel with alternating stripes, otherwise it clears the panel to plain
 * white.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TransferUI.Utilities;

namespace TransferUI.View
{
    public partial class VoiceMemosView : UserControl
    {
        private CheckBox checkbox;
        public VoiceMemosView()
        {
            this.InitializeComponent();          
        }

       /// <summary>
       /// Runs each time the menu opens, so the header follows the current registration flag rather
       /// than the state at startup.
       /// </summary>
       private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            ToolsHelper.RegisterInfo.SoftwareInfo info = ToolsHelper.RegisterInfo.SoftwareInfo.getInstence();
            if (info.IsNeedRegister)  //是否需要注册
            {
                this.exportmenu.Header = LanguageResManager.GetResourceValue("Menu_ToPc");
            }
            else
            {
                this.exportmenu.Header = LanguageResManager.GetResourceValue("Menu_Export");
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            checkbox = sender as CheckBox;
            if (checkbox != null)
            {
                if (checkbox.IsChecked.Value)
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
                if (listDateView.SelectedItems.Count!=listDateView.Items.Count)
                {
                    checkbox.ToolTip = LanguageResManager.GetResourceValue("DataList_CheckBox_CheckAll");
                    checkbox.IsChecked = false;
                }
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            listDateView.Width = e.NewSize.Width;
            listDateView.Height = e.NewSize.Height;
            // The list is resized before the stripes are rebuilt, and the new height comes from
            // the event rather than ActualHeight.
            CreateListBackGround(e.NewSize.Height);
        }

        private void CreateListBackGround(double ControlHeight)
        {
            try
            {
                // A missing view model or collection counts as zero memos, so stripes are drawn
                // whenever at least one row fits.
                TransferUI.ViewModel.VoiceMemosViewModel viewmodel = this.DataContext as TransferUI.ViewModel.VoiceMemosViewModel;
                int  itemcount=0;
                if (viewmodel != null)
                {
                    if (viewmodel.VoiceMemosDetailCollection != null)
                    {
                       itemcount = viewmodel.VoiceMemosDetailCollection.Count;
                    }              
                }
                // Convert.ToInt32 rounds to nearest with halves to even: a height of 205 gives
                // 10.25, so 10 rows, and 250 gives 12.5, so 12. With 4 memos, 10 > 4 and ten
                // stripes are drawn; a height of 10 or less gives 0 and falls to the plain white
                // branch.
                double calculatecount = Convert.ToInt32(ControlHeight / 20);
                if (calculatecount != 0 && calculatecount > itemcount)
                {
                    MediaPanel.Background = new SolidColorBrush(Colors.Transparent);
                    MediaPanel.Children.Clear();
                    // Index 0 and the other even rows are white and odd rows are light blue-grey,
                    // so the first stripe is always white.
                    for (int i = 0; i < calculatecount; i++)
                    {
                        //单行的背景色需要处理
                        if (i % 2 != 0)
                        {
                            StackPanel panel = new StackPanel();
                            panel.Height = 20;
                            var color = Color.FromArgb(255, 242, 245, 249);
                            panel.Background = new SolidColorBrush(color);
                            MediaPanel.Children.Add(panel);
                        }
                        //双行的背景色需要处理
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
                    // Once the memos reach at least the computed row count, the stripes are
                    // removed and the panel becomes plain white.
                    MediaPanel.Children.Clear();
                    MediaPanel.Background = new SolidColorBrush(Colors.White);
                }
            }
            catch (Exception ex)
            { }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Builds the stripes from the laid-out height when the control loads.
            CreateListBackGround(this.ActualHeight);          
        }
    }

 
}
