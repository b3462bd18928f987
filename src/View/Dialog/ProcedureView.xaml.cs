namespace TransferUI.View.Dialog
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using TransferUI.Controls;
    using System.Windows.Threading;
    using TransferUI.Utilities;
    using TransferUI.ViewModel;

    /// <summary>
    /// Interaction logic for ProcedureView.xaml
    /// </summary>
    public partial class ProcedureView : Window, IComponentConnector
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcedureView" /> class.
        /// </summary>
        public ProcedureView()
        {
            this.InitializeComponent();
            string txt = CommonTool.SetWindowTitle();
            this.lblTitle.Content = txt;
            this.Title = txt;
        }
        #endregion

        #region Window method

        /// <summary>
        /// Handles the Deactivated event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            DropShadowEffect myDropShadowEffect = new DropShadowEffect();
            myDropShadowEffect.Color = Colors.Black;
            myDropShadowEffect.BlurRadius = 5;
            myDropShadowEffect.ShadowDepth = 0;
            this.MainPanel.Effect = myDropShadowEffect;
        }

        /// <summary>
        /// Handles the Activated event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void Window_Activated(object sender, EventArgs e)
        {
            DropShadowEffect myDropShadowEffect = new DropShadowEffect();
            myDropShadowEffect.Color = Colors.Black;
            myDropShadowEffect.BlurRadius = 8;
            myDropShadowEffect.ShadowDepth = 0;
            this.MainPanel.Effect = myDropShadowEffect;
        }

        /// <summary>
        /// Handles the Click event of the CloseBtn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Minimizes the owner window.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void MinBtn_Click(object sender, RoutedEventArgs e)
        {
            // This assumes Owner has been set before the button is used.
            this.Owner.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Handles the MouseLeftButtonDown event of the HeadStackPanel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs" /> instance containing the event data.</param>
        private void HeadStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Handles the Loaded event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        
        #region Other method
        private void tipsPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
                // The window height is recomputed from its parts whenever the message area
                // resizes: header, message panel, its vertical margins, bottom border, and 18
                // units of extra padding.
                this.Height = this.HeadStackPanel.ActualHeight + e.NewSize.Height + this.tipsPanel.Margin.Top + this.tipsPanel.Margin.Bottom + this.BottomBorder.ActualHeight+18;
            // Positioning needs the main window; if it is not available, the dialog keeps its
            // current position.
            MainWindow rootWindow = MainViewManager.getInstence().MainWindowObject;
            if (null != rootWindow)
            {
                if (rootWindow.WindowState == WindowState.Maximized)
                {
                    // When the main window is maximized, its Left and Top are not used. The offset
                    // is measured from the screen origin, 158 units across, then centred over
                    // BorderRightContent.
                    this.Left = (158) + (rootWindow.BorderRightContent.ActualWidth / 2 - this.Width / 2);
                    // Vertically, the dialog is centred within BorderRightContent, which sits
                    // below the main window's HeadPanel and ToolPanel.
                    this.Top = rootWindow.HeadPanel.ActualHeight + rootWindow.ToolPanel.ActualHeight + (rootWindow.BorderRightContent.ActualHeight / 2 - this.Height / 2);
                }
                else
                {
                    // When the main window is not maximized, the same offsets are taken relative
                    // to its Left and Top.
                    this.Left = rootWindow.Left + (158 + (rootWindow.BorderRightContent.ActualWidth / 2 - this.Width / 2));
                    this.Top = rootWindow.Top + rootWindow.HeadPanel.ActualHeight + rootWindow.ToolPanel.ActualHeight + (rootWindow.BorderRightContent.ActualHeight / 2 - this.Height / 2);
                }
            }
        }
        #endregion
    }
}
