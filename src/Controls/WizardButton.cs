/*
 * Extends a WPF Button with dependency properties for a picture-style wizard button: a size and a
 * path for each of the normal, hover, pressed and disabled images, a separately sized selection
 * image, and a title and description text. The static constructor points DefaultStyleKey at this
 * type, so the look comes from a style keyed by WizardButton that reads these properties, and the
 * class itself draws nothing. Every property is registered with AffectsRender, so a change
 * schedules a new render of the button. The image-path properties share change callbacks that
 * build a pack URI from the new path and look it up as an application resource.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace TransferUI.Controls
{
    /// <summary>
    /// PC图片按钮
    /// </summary>
    public class WizardButton : Button
    {
        /// <summary>
        /// 图片宽度
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register(
            "ImageWidth",
            typeof(double),
            typeof(WizardButton),
            new FrameworkPropertyMetadata(120d, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// 图片宽度
        /// </summary>
        public double ImageWidth
        {
            // GetValue yields the effective value: a local value set through the setter, else a
            // style or template value, else the registered default of 120.
            get
            {
                return (double)GetValue(ImageWidthProperty);
            }
            set
            {
                // SetValue stores a local value, which outranks any style setter for this
                // property.
                SetValue(ImageWidthProperty, value);
            }
        }

        /// <summary>
        /// 图片高度
        /// </summary>
        public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register(
            "ImageHeight",
            typeof(double),
            typeof(WizardButton),
            new FrameworkPropertyMetadata(40d, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// 图片高度
        /// </summary>
        public double ImageHeight
        {
            // Falls back to the registered default of 40 when nothing else sets it, so the default
            // image area is 120 by 40.
            get
            {
                return (double)GetValue(ImageHeightProperty);
            }
            set
            {
                SetValue(ImageHeightProperty, value);
            }
        }

        /// <summary>
        /// 正常状态图片
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty = DependencyProperty.Register(
            "NormalImage",
            typeof(string),
            typeof(WizardButton),
            new FrameworkPropertyMetadata(
                "",
                FrameworkPropertyMetadataOptions.AffectsRender,
                ImageSourceChanged));

        /// <summary>
        /// 正常状态图片
        /// </summary>
        public string NormalImage
        {
            // The path is held as a string, not an ImageSource, and defaults to the empty string,
            // which the change callback skips.
            get
            {
                return (string)GetValue(NormalImageProperty);
            }
            set
            {
                // Setting a different non-empty path runs ImageSourceChanged before the new
                // render.
                SetValue(NormalImageProperty, value);
            }
        }

        /// <summary>
        /// hover状态图片
        /// </summary>
        public static readonly DependencyProperty HoverImageProperty = DependencyProperty.Register(
            "HoverImage",
           typeof(string),
           typeof(WizardButton),
            new FrameworkPropertyMetadata(
                "",
                FrameworkPropertyMetadataOptions.AffectsRender,
                ImageSourceChanged));


        /// <summary>
        /// hover状态图片
        /// </summary>
        public string HoverImage
        {
            // Shares its change callback with NormalImage, PressedImage and DisabledImage.
            get
            {
                return (string)GetValue(HoverImageProperty);
            }
            set
            {
                SetValue(HoverImageProperty, value);
            }
        }

        /// <summary>
        /// 鼠标按下图片
        /// </summary>
        public static readonly DependencyProperty PressedImageProperty = DependencyProperty.Register(
            "PressedImage",
           typeof(string),
           typeof(WizardButton),
            new FrameworkPropertyMetadata(
                "",
                FrameworkPropertyMetadataOptions.AffectsRender,
                ImageSourceChanged));

        /// <summary>
        /// 鼠标按下图片
        /// </summary>
        public string PressedImage
        {
            // Defaults to the empty string, like the other state image paths.
            get
            {
                return (string)GetValue(PressedImageProperty);
            }
            set
            {
                SetValue(PressedImageProperty, value);
            }
        }


        /// <summary>
        /// 禁用状态图片
        /// </summary>
        public static readonly DependencyProperty DisabledImageProperty = DependencyProperty.Register(
            "DisabledImage",
           typeof(string),
           typeof(WizardButton),
            new FrameworkPropertyMetadata(
                "",
                FrameworkPropertyMetadataOptions.AffectsRender,
                ImageSourceChanged));

        /// <summary>
        /// 禁用状态图片
        /// </summary>
        public string DisabledImage
        {
            // Also checked by ImageSourceChanged whenever it is set to a non-empty path.
            get
            {
                return (string)GetValue(DisabledImageProperty);
            }
            set
            {
                SetValue(DisabledImageProperty, value);
            }
        }

        /// <summary>
        /// 图片变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void ImageSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Null and empty strings skip the lookup, so clearing a path back to its default does
            // nothing here.
            if (e.NewValue != null && !String.IsNullOrEmpty(e.NewValue.ToString()))
            {
                System.Windows.Resources.StreamResourceInfo info = Application.GetResourceStream(new Uri("pack://application:,,," + (string)e.NewValue));
                // The stream is disposed at once and nothing is kept, so the lookup's only effect
                // is whatever GetResourceStream does for this path.
                if (info != null)
                    info.Stream.Dispose();
            }
        }


        /// <summary>
        /// 选择图片宽度
        /// </summary>
        public static readonly DependencyProperty SelectImageWidthProperty = DependencyProperty.Register(
            "SelectImageWidth",
            typeof(double),
            typeof(WizardButton),
            new FrameworkPropertyMetadata(120d, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// 选择图片宽度
        /// </summary>
        public double SelectImageWidth
        {
            // Has its own default of 120, independent of ImageWidth, so the selection image can be
            // sized apart from the state images.
            get
            {
                return (double)GetValue(SelectImageWidthProperty);
            }
            set
            {
                SetValue(SelectImageWidthProperty, value);
            }
        }

        /// <summary>
        /// 选择图片高度
        /// </summary>
        public static readonly DependencyProperty SelectImageHeightProperty = DependencyProperty.Register(
            "SelectImageHeight",
            typeof(double),
            typeof(WizardButton),
            new FrameworkPropertyMetadata(120d, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// 选择图片高度
        /// </summary>
        public double SelectImageHeight
        {
            // Defaults to 120, giving a square 120 by 120 selection image area unless it is set.
            get
            {
                return (double)GetValue(SelectImageHeightProperty);
            }
            set
            {
                SetValue(SelectImageHeightProperty, value);
            }
        }

        /// <summary>
        /// 选择状态图片
        /// </summary>
        public static readonly DependencyProperty SelectImageProperty = DependencyProperty.Register(
            "SelectImage",
           typeof(string),
           typeof(WizardButton),
            new FrameworkPropertyMetadata(
                "",
                FrameworkPropertyMetadataOptions.AffectsRender,
                SelectImageSourceChanged));


        /// <summary>
        /// 选择状态图片
        /// </summary>
        public string SelectImage
        {
            // Uses SelectImageSourceChanged, which performs the same resource lookup as
            // ImageSourceChanged.
            get
            {
                return (string)GetValue(SelectImageProperty);
            }
            set
            {
                SetValue(SelectImageProperty, value);
            }
        }

        /// <summary>
        /// 选择图片变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void SelectImageSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Same rule as for the state images: null or empty values are ignored, and anything
            // else is resolved under the pack application authority.
            if (e.NewValue != null && !String.IsNullOrEmpty(e.NewValue.ToString()))
            {
                System.Windows.Resources.StreamResourceInfo info = Application.GetResourceStream(new Uri("pack://application:,,," + (string)e.NewValue));
                if (info != null)
                    info.Stream.Dispose();
            }
        }

        /// <summary>
        /// 按钮标题文本
        /// </summary>
        public static readonly DependencyProperty TitleTextProperty = DependencyProperty.Register(
            "TitleText",
           typeof(string),
           typeof(WizardButton),
            new FrameworkPropertyMetadata(
                "",
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 按钮标题文本
        /// </summary>
        public string TitleText
        {
            // Plain text with an empty-string default and no change callback.
            get
            {
                return (string)GetValue(TitleTextProperty);
            }
            set
            {
                SetValue(TitleTextProperty, value);
            }
        }

        /// <summary>
        /// 描述文本
        /// </summary>
        public static readonly DependencyProperty DescribeTextProperty = DependencyProperty.Register(
            "DescribeText",
           typeof(string),
           typeof(WizardButton),
            new FrameworkPropertyMetadata(
                "",
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 描述文本
        /// </summary>
        public string DescribeText
        {
            // Like TitleText it has no callback, so a change only requests a new render.
            get
            {
                return (string)GetValue(DescribeTextProperty);
            }
            set
            {
                SetValue(DescribeTextProperty, value);
            }
        }


        /// <summary>
        ///PC图片按钮
        /// </summary>
        static WizardButton()
        {
            // Makes WPF look up the default style under typeof(WizardButton) instead of Button's
            // key, so the template has to come from a style with that key.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(WizardButton), new FrameworkPropertyMetadata(typeof(WizardButton)));
        }

    }
}
