/*
 * Shows the not-connected view. It fills the tip text from a language resource and keeps the main
 * panel the same size as the control. It also moves the tips border nearer the right edge when the
 * main window is not in its normal state. On a DispatcherTimer tick it plays, once, a one-second
 * animation that lowers the tips border by easing its top margin toward -5.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TransferUI.Utilities;
using System.Windows.Threading;

namespace TransferUI.View
{
    /// <summary>
    /// NoConnectView.xaml 的交互逻辑
    /// </summary>
    public partial class NoConnectView : UserControl
    {
        public NoConnectView()
        {
            InitializeComponent();
            // The "&" is put into the resource string's format placeholder.
            wizardRemark.Text = string.Format(LanguageResManager.GetResourceValue("NoConnect_ConnTips_FirstTips"),"&");
           
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {         
            this.MainPanel.Width = e.NewSize.Width;
            this.MainPanel.Height = e.NewSize.Height;
            MainViewManager mvm = MainViewManager.getInstence();
            if (mvm != null && mvm.MainWindowObject != null)
            {
                // In the normal state the right margin is 47. In any other state, such as
                // maximized, it is 20.
                if (mvm.MainWindowObject.WindowState == WindowState.Normal)
                {
                    this.TipsBorder.Margin = new Thickness(0, -10, 47, 0);
                }
                else
                {
                    this.TipsBorder.Margin = new Thickness(0, -10, 20, 0);
                }

            }
        }

         private void UserControl_Loaded(object sender, RoutedEventArgs e)
         {
             
         }

         private void OnTick(object sender, EventArgs e)
         {
             DispatcherTimer dt = sender as DispatcherTimer;
             // Stopping the timer on the first tick makes the animation run only once per start.
             dt.Stop();

             // The storyboard finds its target by name, so the border is registered in its own
             // name scope before Begin.
             this.TipsBorder.RegisterName("tipsborder", this.TipsBorder);

             Thickness MarginStart = this.TipsBorder.Margin;
             // The right margin is kept, so only the top moves, for example from -10 to -5, while
             // the right stays 47 or 20.
             Thickness MarginEnd = new Thickness(0, -5, this.TipsBorder.Margin.Right, 0);
             Duration duration = new Duration(TimeSpan.FromSeconds(1));

             ThicknessAnimation animation = new ThicknessAnimation(MarginStart, MarginEnd, duration);

             Storyboard.SetTargetName(animation, "tipsborder");
             Storyboard.SetTargetProperty(animation, new PropertyPath(FrameworkElement.MarginProperty));
             Storyboard storyboard = new Storyboard();

             storyboard.Children.Add(animation);
             // The true argument makes the storyboard controllable, so it can be paused or stopped
             // later through the border.
             storyboard.Begin(this.TipsBorder, true);

             this.TipsBorder.UnregisterName("tipsborder");
         }
    }
}
