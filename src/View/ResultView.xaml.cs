/*
 * Code-behind for a result window that sets its title, swaps a drop shadow on activation, lets the
 * header and border drag the window, and opens two link targets in the default handler. On load it
 * places two web browser overlays over placeholder panels, positioned from this window's and the
 * owner's coordinates, and navigates them to localized URLs. When the content panel resizes, it
 * recomputes the window height from its rows and centers the window vertically in the work area.
 * Closing disposes the first browser, adjusts the process working-set limits, forces a garbage
 * collection, then closes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ToolsHelper.RegisterInfo;
using ToolsHelper;
using TransferUI.Controls.WebBrowseControl;

using System.Windows.Media.Effects;
namespace TransferUI.View
{
    /// <summary>
    ///	ResultView.xaml 的交互逻辑
    /// </summary>
    public partial class ResultView : Window
    {
        /// <summary>
        /// Set only in Window_Loaded; it stays null when the load fails before the browser is made,
        /// so CloseBtn_Click disposes it only when set.
        /// </summary>
        private WebBrowser wb;
        /// <summary>
        /// Only the first overlay is kept in a field. The Facebook overlay made in Window_Loaded is
        /// held in locals only.
        /// </summary>
        private WebBrowserOverlay wbo;
        /// <summary>
        /// Supplies the FaceBookPage and CNetPage targets for the text-link handlers.
        /// </summary>
        Model.Entity.UrlEntity urlEntity = new Model.Entity.UrlEntity();
        public ResultView()
        {
            this.InitializeComponent();
            // The same string goes to the visible title label and to Window.Title.
            string title = Utilities.CommonTool.SetWindowTitle();
            this.lblTitle.Content = title;
            this.Title = title; //设置窗口标题
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            // When inactive, the shadow has blur 5; Window_Activated uses 8. ShadowDepth 0 spreads
            // the shadow evenly around the panel with no offset.
            DropShadowEffect myDropShadowEffect = new DropShadowEffect();
            myDropShadowEffect.Color = Colors.Black;
            myDropShadowEffect.BlurRadius = 5;
            myDropShadowEffect.ShadowDepth = 0;
            ResultPanel.Effect = myDropShadowEffect;
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            DropShadowEffect myDropShadowEffect = new DropShadowEffect();
            myDropShadowEffect.Color = Colors.Black;
            myDropShadowEffect.BlurRadius = 8;
            myDropShadowEffect.ShadowDepth = 0;
            ResultPanel.Effect = myDropShadowEffect;
        }

        private void HeadPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            if (wb != null)
                wb.Dispose();
            Process currentProcess = Process.GetCurrentProcess();
            try
            {
                // Both limits drop by one byte, with the maximum changed first so it stays at or
                // above the minimum. The cast to int throws if a limit is beyond Int32 range;
                // that, or a rejected limit, lands in the catch.
                currentProcess.MaxWorkingSet = (IntPtr)((int)currentProcess.MaxWorkingSet - 1);
                currentProcess.MinWorkingSet = (IntPtr)((int)currentProcess.MinWorkingSet - 1);
            }
            catch (Exception)
            {
                // The fallback limits are 1380 * 1024 = 1,413,120 bytes and 200 * 1024 = 204,800
                // bytes. These setters run outside any try.
                currentProcess.MaxWorkingSet = (IntPtr)(1380 * 1024);
                currentProcess.MinWorkingSet = (IntPtr)(200 * 1024);
            }
            System.GC.Collect();
            this.Close();
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException when the left button is no longer down, so
            // such a click is ignored here.
            try
            {
                this.DragMove();
            }
            catch (Exception)
            {
                
            }
        }

        private void txtFacePage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OpentBrowser(urlEntity.FaceBookPage);
        }

        private void txtCNetPage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OpentBrowser(urlEntity.CNetPage);
        }

        private void OpentBrowser(string URLString)
        {
            try
            {
                // Null or empty targets are skipped, and any exception from Process.Start is
                // swallowed, so a bad link does nothing.
                if (!String.IsNullOrEmpty(URLString))
                    Process.Start(URLString);
            }
            catch (Exception)
            {
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {


                // Adds the panel's offset inside this window to this window's position and to the
                // owner's. For example, offset X 20, Left 100 and owner Left 300 give 420. A null
                // Owner throws into the catch, and no overlay is created.
                Point p = GetLikeBrowsersOffset();
                double left = this.Left + p.X + this.Owner.Left;
                double top = this.Top + p.Y + this.Owner.Top;
                wbo = new WebBrowserOverlay(this.likeBrowsers, left, top);
                wb = wbo.WebBrowser;
                wb.Width = 500;
                wb.Height = 40;
                SoftwareInfo sofi = SoftwareInfo.getInstence();
                string vesionStr = sofi.ProgramBaseInfo.AppVersion.ToString();
                // The Like_Url resource is a format string whose {0} receives the application
                // version.
                string urlstr = String.Format(Utilities.LanguageResManager.GetResourceValue("Like_Url"), vesionStr);
                wb.Navigate(new Uri(urlstr));

                // The Facebook overlay reuses the same left and top that were computed for
                // likeBrowsers.
                WebBrowserOverlay wbofb = new WebBrowserOverlay(this.Fb_Panel, left, top);
                WebBrowser wbfb = wbofb.WebBrowser;
                wbfb.Width = 100;
                wbfb.Height = 100;
                wbfb.Navigate(new Uri(Utilities.LanguageResManager.GetResourceValue("Facebook_like_Url")));
            }
            catch (Exception)
            {
                
            }
        }

        private Point GetLikeBrowsersOffset()
        {
            // Maps the panel's top-left corner into this window's coordinates. A panel 20 right
            // and 150 down gives (20,150).
            Point p = this.likeBrowsers.TranslatePoint(new Point(0, 0), this);
           
            return p;
        }

        private void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {

            // 现在根据菜单实际高度调整窗体高度
            this.Height = e.NewSize.Height + MessagePromptPanel.Margin.Top + likeBorder.ActualHeight + likeBorder.Margin.Top + txtTitle.ActualHeight + txtTitle.Margin.Top + shareGrid.ActualHeight + shareGrid.Margin.Top + shareGrid.Margin.Bottom + lblTitle.ActualHeight + BottomBorder.ActualHeight + 18;
            double height = SystemParameters.WorkArea.Height;
            MainWindow mainWin = Utilities.MainViewManager.getInstence().MainWindowObject;
            if (mainWin != null)
            {
                // Centers vertically in the work area. With work-area Top 0 and Height 1040, a
                // 400-high window gets Top 0 + 520 - 200 = 320. This runs only when the main
                // window object exists.
                this.Top = SystemParameters.WorkArea.Top + height / 2 - this.Height / 2;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
           
        }


    }
}
