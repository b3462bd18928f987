using System;
using System.Windows;
using System.Windows.Controls;

namespace TransferUI.Controls.WebBrowseControl
{
    /// <summary>
    /// Hosts a WebBrowser in a borderless window laid over a placement element. A WebBrowser is a
    /// native window and cannot be drawn inside a transparent WPF window, so it lives in its own
    /// window that is owned by, and moves and closes with, the window of the placement element.
    /// </summary>
    public class WebBrowserOverlay
    {
        private Window _owner;
        private Window _overlayWindow;
        private FrameworkElement _placementTarget;
        private WebBrowser _webBrowser = new WebBrowser();

        public WebBrowser WebBrowser
        {
            get { return _webBrowser; }
        }

        public WebBrowserOverlay(Border placementTarget, double left, double top)
        {
            _placementTarget = placementTarget;
            _owner = Window.GetWindow(placementTarget);

            _overlayWindow = new Window();
            _overlayWindow.WindowStyle = WindowStyle.None;
            _overlayWindow.ResizeMode = ResizeMode.NoResize;
            _overlayWindow.ShowInTaskbar = false;
            _overlayWindow.SizeToContent = SizeToContent.WidthAndHeight;
            _overlayWindow.Owner = _owner;
            _overlayWindow.Left = left;
            _overlayWindow.Top = top;
            _overlayWindow.Content = _webBrowser;
            _overlayWindow.Show();

            if (_owner != null)
            {
                _owner.LocationChanged += new EventHandler(Owner_LocationChanged);
                _owner.Closed += new EventHandler(Owner_Closed);
            }
        }

        /// <summary>
        /// 跟随父窗口移动
        /// </summary>
        private void Owner_LocationChanged(object sender, EventArgs e)
        {
            Point p = _placementTarget.TranslatePoint(new Point(0, 0), _owner);
            _overlayWindow.Left = _owner.Left + p.X;
            _overlayWindow.Top = _owner.Top + p.Y;
        }

        private void Owner_Closed(object sender, EventArgs e)
        {
            _owner.LocationChanged -= new EventHandler(Owner_LocationChanged);
            _overlayWindow.Close();
        }
    }
}
