using System;
using System.Windows;
using System.Windows.Controls;

namespace TransferUI.Controls
{
    /// <summary>
    /// Buttion control display the background image
    /// </summary>
    public class ImageRadioButton : RadioButton
    {
        /// <summary>
        /// Image width
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty;

        /// <summary>
        /// Image height
        /// </summary>
        public static readonly DependencyProperty ImageHeightProperty;

        /// <summary>
        /// Nomal background image
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty;

        /// <summary>
        /// Hover background image
        /// </summary>
        public static readonly DependencyProperty HoverImageProperty;

        /// <summary>
        /// Pressed background image
        /// </summary>
        public static readonly DependencyProperty PressedImageProperty;

        /// <summary>
        /// Disabled background image
        /// </summary>
        public static readonly DependencyProperty DisabledImageProperty;

        /// <summary>
        /// Static constructor
        /// </summary>
        static ImageRadioButton()
        {
            // Default image size is 120 by 40; AffectsRender redraws the control when either value
            // changes.
            ImageRadioButton.ImageWidthProperty = DependencyProperty.Register("ImageWidth", typeof(double), typeof(ImageRadioButton), new FrameworkPropertyMetadata(120.0, FrameworkPropertyMetadataOptions.AffectsRender));
            ImageRadioButton.ImageHeightProperty = DependencyProperty.Register("ImageHeight", typeof(double), typeof(ImageRadioButton), new FrameworkPropertyMetadata(40.0, FrameworkPropertyMetadataOptions.AffectsRender));
            // Each image path property runs ImageSourceChanged on change, and an empty string
            // means no image.
            ImageRadioButton.NormalImageProperty = DependencyProperty.Register("NormalImage", typeof(string), typeof(ImageRadioButton), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender, ImageSourceChanged));
            ImageRadioButton.HoverImageProperty = DependencyProperty.Register("HoverImage", typeof(string), typeof(ImageRadioButton), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender, ImageSourceChanged));
            ImageRadioButton.PressedImageProperty = DependencyProperty.Register("PressedImage", typeof(string), typeof(ImageRadioButton), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender, ImageSourceChanged));
            ImageRadioButton.DisabledImageProperty = DependencyProperty.Register("DisabledImage", typeof(string), typeof(ImageRadioButton), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender, ImageSourceChanged));
            // Tells WPF to use the default style keyed on ImageRadioButton rather than the
            // RadioButton style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageRadioButton), new FrameworkPropertyMetadata(typeof(ImageRadioButton)));
        }

        #region Properties
        /// <summary>
        /// Set or Get image width
        /// </summary>
        public double ImageWidth
        {
            get { return (double)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        /// <summary>
        /// Set or Get image height
        /// </summary>
        public double ImageHeight
        {
            get { return (double)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        /// <summary>
        /// Set or Get normal background image
        /// </summary>
        public string NormalImage
        {
            get { return (string)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        /// <summary>
        /// Set or Get hover background image
        /// </summary>
        public string HoverImage
        {
            get { return (string)GetValue(HoverImageProperty); }
            set { SetValue(HoverImageProperty, value); }
        }

        /// <summary>
        /// Set or Get pressed background image
        /// </summary>
        public string PressedImage
        {
            get { return (string)GetValue(PressedImageProperty); }
            set { SetValue(PressedImageProperty, value); }
        }

        /// <summary>
        /// Set or Get disabled background image
        /// </summary>
        public string DisabledImage
        {
            get { return (string)GetValue(DisabledImageProperty); }
            set { SetValue(DisabledImageProperty, value); }
        }
        #endregion

        #region Event handle function
        /// <summary>
        /// Call this function when image changed
        /// </summary>
        /// <param name="sender">Dependency object</param>
        /// <param name="e">Event parameter</param>
        private static void ImageSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            //Whether the new image is null
            if (e.NewValue != null && !string.IsNullOrEmpty(e.NewValue.ToString()))
            {
                //Load resource, then close the stream it opens
                System.Windows.Resources.StreamResourceInfo info = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,," + e.NewValue.ToString()));
                if (info != null)
                    info.Stream.Dispose();
            }
        }
        #endregion
    }
}
