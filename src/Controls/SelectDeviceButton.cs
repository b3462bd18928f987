/*
 * A WPF radio button for picking a device, holding image paths for its visual states, the image
 * sizes, and the device name, capacity and free-space text as dependency properties. The static
 * constructor points the default style key at this type, so the look and the use of these values
 * come from a style keyed by the type. Every property is registered with AffectsRender, so
 * changing any of them invalidates rendering. The five image-path properties each run a change
 * callback that resolves the new path as an application resource when it is set.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace TransferUI.Controls
{
    public class SelectDeviceButton : RadioButton
    {
        static SelectDeviceButton()
        {
            // Overriding DefaultStyleKey makes WPF look for a style keyed by
            // typeof(SelectDeviceButton) rather than RadioButton's; without it the control would
            // take the plain RadioButton template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SelectDeviceButton), new FrameworkPropertyMetadata(typeof(SelectDeviceButton)));
        }



        #region dependency property
        /// <summary>
        /// The normal image defaults to 120 by 40; the select image further down defaults to 120 by
        /// 120.
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty =
            DependencyProperty.Register("ImageWidth", typeof(double), typeof(SelectDeviceButton),
            new FrameworkPropertyMetadata(120.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ImageHeightProperty =
            DependencyProperty.Register("ImageHeight", typeof(double), typeof(SelectDeviceButton),
            new FrameworkPropertyMetadata(40.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// NormalImage, HoverImage, PressedImage and DisabledImage all share ImageSourceChanged.
        /// Their empty-string default is skipped by that callback, so no resource lookup happens
        /// until a path is assigned.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty =
            DependencyProperty.Register("NormalImage", typeof(string), typeof(SelectDeviceButton),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender,
            new PropertyChangedCallback(ImageSourceChanged)));

        public static readonly DependencyProperty HoverImageProperty =
            DependencyProperty.Register("HoverImage", typeof(string), typeof(SelectDeviceButton),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender,
            new PropertyChangedCallback(ImageSourceChanged)));

        public static readonly DependencyProperty PressedImageProperty =
            DependencyProperty.Register("PressedImage", typeof(string), typeof(SelectDeviceButton),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender,
            new PropertyChangedCallback(ImageSourceChanged)));

       
        public static readonly DependencyProperty DisabledImageProperty =
            DependencyProperty.Register("DisabledImage", typeof(string), typeof(SelectDeviceButton),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender,
            new PropertyChangedCallback(ImageSourceChanged)));

        /// <summary>
        /// Sizes for the image shown by SelectImage, kept apart from ImageWidth and ImageHeight so
        /// the two images can differ in size.
        /// </summary>
        public static readonly DependencyProperty SelectImageWidthProperty =
            DependencyProperty.Register("SelectImageWidth", typeof(double), typeof(SelectDeviceButton),
            new FrameworkPropertyMetadata(120.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty SelectImageHeightProperty =
            DependencyProperty.Register("SelectImageHeight", typeof(double), typeof(SelectDeviceButton),
            new FrameworkPropertyMetadata(120.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// SelectImage runs its own callback, SelectImageSourceChanged, whose checks match
        /// ImageSourceChanged.
        /// </summary>
        public static readonly DependencyProperty SelectImageProperty =
            DependencyProperty.Register("SelectImage", typeof(string), typeof(SelectDeviceButton),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender,
            new PropertyChangedCallback(SelectImageSourceChanged)));


        /// <summary>
        /// DeviceName, CapacityText and FreeText are plain text with no change callback; whatever
        /// string is set is stored and shown as given.
        /// </summary>
        public static readonly DependencyProperty DeviceNameProperty =
            DependencyProperty.Register("DeviceName", typeof(string), typeof(SelectDeviceButton),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty CapacityTextProperty =
            DependencyProperty.Register("CapacityText", typeof(string), typeof(SelectDeviceButton),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty FreeTextProperty =
            DependencyProperty.Register("FreeText", typeof(string), typeof(SelectDeviceButton),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));
        #endregion


        #region property
        /// <summary>
        /// These CLR wrappers only forward to GetValue and SetValue. XAML and bindings set the
        /// dependency properties directly, so logic added to a setter would be bypassed; put it in
        /// a change callback instead.
        /// </summary>
        public double ImageWidth
        {
            get { return (double)this.GetValue(ImageWidthProperty); }
            set { this.SetValue(ImageWidthProperty, value); }
        }

        public double ImageHeight
        {
            get { return (double)this.GetValue(ImageHeightProperty); }
            set { this.SetValue(ImageHeightProperty, value); }
        }

        public string NormalImage
        {
            get { return (string)this.GetValue(NormalImageProperty); }
            set { this.SetValue(NormalImageProperty, value); }
        }


        public string HoverImage
        {
            get { return (string)this.GetValue(HoverImageProperty); }
            set { this.SetValue(HoverImageProperty, value); }
        }

        public string PressedImage
        {
            get { return (string)this.GetValue(PressedImageProperty); }
            set { this.SetValue(PressedImageProperty, value); }
        }

        public string DisabledImage
        {
            get { return (string)this.GetValue(DisabledImageProperty); }
            set { this.SetValue(DisabledImageProperty, value); }
        }


        /// <summary>
        /// Resolves the new path as an application resource, so a bad path throws when it is set
        /// rather than later at render. The stream it returns is closed at once.
        /// </summary>
        private static void ImageSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // An empty string skips the lookup. The value must not be null, because ToString is
            // called on it before the check.
            if (!string.IsNullOrEmpty(e.NewValue.ToString()))
            {
                System.Windows.Resources.StreamResourceInfo info = Application.GetResourceStream(new Uri("pack://application:,,," + ((string)e.NewValue)));
                if (info != null)
                    info.Stream.Dispose();
            }
        }


        public double SelectImageWidth
        {
            get { return (double)this.GetValue(SelectImageWidthProperty); }
            set { this.SetValue(SelectImageWidthProperty, value); }
        }

        public double SelectImageHeight
        {
            get { return (double)this.GetValue(SelectImageHeightProperty); }
            set { this.SetValue(SelectImageHeightProperty, value); }
        }

        public string SelectImage
        {
            get { return (string)this.GetValue(SelectImageProperty); }
            set { this.SetValue(SelectImageProperty, value); }
        }
        private static void SelectImageSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Follows the same rules as ImageSourceChanged: an empty string skips the lookup, the
            // value must not be null, and the path needs a leading slash.
            if (!string.IsNullOrEmpty(e.NewValue.ToString()))
            {
                System.Windows.Resources.StreamResourceInfo info = Application.GetResourceStream(new Uri("pack://application:,,," + ((string)e.NewValue)));
                if (info != null)
                    info.Stream.Dispose();
            }
        }


        /// <summary>
        /// The text properties hold strings that are already formatted. Nothing here computes
        /// capacity or free space.
        /// </summary>
        public string DeviceName
        {
            get { return (string)this.GetValue(DeviceNameProperty); }
            set { this.SetValue(DeviceNameProperty, value); }
        }

        public string CapacityText
        {
            get { return (string)this.GetValue(CapacityTextProperty); }
            set { this.SetValue(CapacityTextProperty, value); }
        }

        public string FreeText
        {
            get { return (string)this.GetValue(FreeTextProperty); }
            set { this.SetValue(FreeTextProperty, value); }
        }

        #endregion
    }
}
