/*
 * Code-behind for the update prompt window. It fills the title and the three button captions from
 * language resources and gives MainPanel a drop shadow that is stronger while the window is
 * active. It lets the header drag the window, and it resizes and re-centres the window whenever
 * the update text panel changes size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using TransferUI.Utilities;

namespace TransferUI.View.Windows
{
    /// <summary>
    /// Interaction logic for UpdateView.xaml
    /// </summary>
    public partial class UpdateView : Window
    {
        public UpdateView()
        {
            InitializeComponent();

            var title = CommonTool.SetWindowTitle();
            lblTitle.Content = title;
            Title = title;
            // Each caption is looked up once, by resource key, when the window is built.
            UpdateNowBtn.Content = LanguageResManager.GetResourceValue("UpdateView_UpdateNow_Button");
            SkipBtn.Content = LanguageResManager.GetResourceValue("UpdateView_Skip_Button");
            RemindBtn.Content = LanguageResManager.GetResourceValue("UpdateView_Remind_Button");
        }

        void Window_Deactivated(object sender, EventArgs e)
        {
            var dropShadow = new DropShadowEffect();
            dropShadow.Color = Colors.Black;
            dropShadow.BlurRadius = 5;
            dropShadow.ShadowDepth = 0;
            MainPanel.Effect = dropShadow;
        }

        void Window_Activated(object sender, EventArgs e)
        {
            var dropShadow = new DropShadowEffect();
            dropShadow.Color = Colors.Black;
            dropShadow.BlurRadius = 8;
            dropShadow.ShadowDepth = 0;
            MainPanel.Effect = dropShadow;
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void HeadStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void updateContentPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Window height is rebuilt from the content panel's new height, its top and bottom
            // margins, the measured heights of the image canvas, button panel, bottom border and
            // header, and 10 extra units. For example, 60 + 100 + 5 + 5 + 40 + 2 + 30 + 10 gives
            // 252.
            Height = TopImageCanvas.ActualHeight + e.NewSize.Height + updateContentPanel.Margin.Top +
                     updateContentPanel.Margin.Bottom + buttonPanel.ActualHeight + BottomBorder.ActualHeight +
                     HeadPanel.ActualHeight+10;

           // Re-centres the window vertically on the primary screen's working area (in
           // device-independent units, like Top) after each resize. For example, with the work
           // area at 0, 1040 / 2 - 265 / 2 gives a Top of 387.5.
           var height= SystemParameters.WorkArea.Height;
           Top = SystemParameters.WorkArea.Top + height/2 - Height/2;
        }

        private void Button_SizeChanged(object sender, SizeChangedEventArgs e)
        {
           var button= sender as Button;
            // A button whose MinWidth is 0 is set to zero width each time its size changes; other
            // buttons keep their size.
            if (button.MinWidth==0)
            {
                button.Width = 0;
                return;
            }
        }

    }
}
