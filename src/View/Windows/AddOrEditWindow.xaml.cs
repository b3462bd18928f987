namespace TransferUI.View.Windows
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
    using TransferUI.Utilities;
    using TransferUI.ViewModel;

    /// <summary>
    /// AddOrEditWindow
    /// </summary>
    public partial class AddOrEditWindow : Window, IComponentConnector
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddOrEditWindow" /> class.
        /// </summary>
        public AddOrEditWindow()
        {
            // The same text goes to the label and to Title, because the window has no system
            // chrome: the label is the visible caption, and Title is the name shown outside the
            // window.
            this.InitializeComponent();
            string txt = CommonTool.SetWindowTitle();
            this.lblTitle.Content = txt;
            this.Title = txt;
        }

        /// <summary>
        /// Handles the MouseLeftButtonDown event of the HeadStackPanel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs" /> instance containing the event data.</param>
        private void HeadStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging is started only from the header panel. DragMove must be called while the
            // left button is down, which this event guarantees.
            DragMove();
        }

        /// <summary>
        /// Handles the Deactivated event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            // When the window is inactive, the shadow is narrower (blur 5) than when it is active
            // (blur 8). With ShadowDepth 0 it forms an even outline rather than an offset shadow.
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
            // When the window is active, a wider blur marks it as the focused window. A new effect
            // replaces the old one each time.
            DropShadowEffect myDropShadowEffect = new DropShadowEffect();
            myDropShadowEffect.Color = Colors.Black;
            myDropShadowEffect.BlurRadius = 8;
            myDropShadowEffect.ShadowDepth = 0;
            this.MainPanel.Effect = myDropShadowEffect;
        }

        /// <summary>
        /// Handles the Click event of the CloseBtn.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Handles the Loaded event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is set first so that the selection below is visible. The whole existing name
            // is selected, so typing replaces it when editing; an empty box is left as it is.
            this.txtName.Focus();
            if (!string.IsNullOrEmpty(this.txtName.Text))
            {
                this.txtName.Select(0, this.txtName.Text.Length);
            }
        }

        /// <summary>
        /// Handles the PreviewKeyDown event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs" /> instance containing the event data.</param>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return commits the dialog the same way the OK path does, but only when the
            // DataContext is the expected view model.
            if (Key.Return == e.Key)
            {
                AddOrEditWindowViewModel addViewModel = this.DataContext as AddOrEditWindowViewModel;
                if (addViewModel != null)
                {
                    // The text is copied and trimmed here because the binding may not have pushed
                    // the latest keystrokes yet. Leading and trailing spaces never reach the
                    // check.
                    addViewModel.TxtContent = this.txtName.Text.Trim();
                    addViewModel.CheckValuesOrCloseWindow();
                    // The key is marked handled only after the view model has been called, so
                    // Return is consumed only when a commit was attempted.
                    e.Handled = true;
                }
            }
        }
    }
}
