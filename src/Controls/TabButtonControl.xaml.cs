/*
 * Swaps the background image of a tab's Border between hover, normal and selected pictures as the
 * mouse moves over it, leaves it and clicks it. On a click it also marks the bound
 * TabHeaderViewModel as the selected tab. Each swap is skipped when the border's Tag converts to
 * true, so a border with such a Tag keeps its current picture.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TransferUI.ViewModel;

namespace TransferUI.Controls
{
    /// <summary>
    /// TabButtonControl.xaml 的交互逻辑
    /// </summary>
    public partial class TabButtonControl : UserControl
    {
        public TabButtonControl()
        {
            InitializeComponent();
        }
         private void Border_MouseMove(object sender, MouseEventArgs e)
        {
            Border border = sender as Border;
            // Convert.ToBoolean gives false for a null Tag, so a border with no Tag takes part in
            // every swap. A string Tag must read "True" or "False".
            if (!Convert.ToBoolean(border.Tag))
            {

                ImageBrush background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/Resources/Image/Common/tab-on.png")));
                border.Background = background;
            }

          

        }
        private void tabBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            Border border = sender as Border;
            if (!Convert.ToBoolean(border.Tag))
            {

                // Puts back the normal picture, undoing the hover image set on MouseMove.
                ImageBrush background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/Resources/Image/Common/tab-no.png")));
                border.Background = background;
            }


        }


        private void tabBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            if (!Convert.ToBoolean(border.Tag))
            {
                ImageBrush background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/Resources/Image/Common/tab-sel.png")));
                border.Background = background;
                // The Tag is not changed here, so only the view model records the selection.
                TabHeaderViewModel tabVM = this.DataContext as TabHeaderViewModel;
                tabVM.IsSelectTab = true;
            }
        }
    }
}
