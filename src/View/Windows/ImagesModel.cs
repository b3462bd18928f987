/*
 * Holds the data for images and focused buttons, plus enums for image placement, click direction
 * and play mode. ImageSourceModel pairs an image's id and path with its loaded ImageSource, a
 * placement that defaults to Bottom, and a selection flag. ImageFocus pairs a focused button id
 * with its tip text. Every property reads and writes its field directly, with no validation or
 * change notification.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using TransferUI.Controls;
using System.Windows.Controls.Primitives;

namespace TransferUI.View.Windows
{
    /// <summary>
    /// 图片资源类
    /// 用于各种图片的公用类型
    /// </summary>
    public class ImageSourceModel
    {
        //图片资源ID
        private int _imageId;
        //图片路径
        private string _imagePath;

        //图片内容源
        ImageSource _imgSource;

        //图片按钮位置
        private ImagePosition _imgPosition = ImagePosition.Bottom;

        /// <summary>
        /// Selection state starts as false until IsCheckRadio is assigned.
        /// </summary>
        bool _isCheckRadio;


        /// <summary>
        /// 图片内容源
        /// </summary>
        public ImageSource ImgSource
        {
            get { return _imgSource; }
            set { _imgSource = value; }
        }

        /// <summary>
        /// 图片位置
        /// </summary>
        public ImagePosition ImgPosition
        {
            get { return _imgPosition; }
            set { _imgPosition = value; }
        }

        /// <summary>
        /// 是否选择
        /// </summary>
        public bool IsCheckRadio
        {
            get { return _isCheckRadio; }
            set { _isCheckRadio = value; }
        }
        /// <summary>
        /// 图片ID
        /// </summary>
        public int ImageId
        {
            get { return _imageId; }
            set { _imageId = value; }
        }
        /// <summary>
        /// 图片路径
        /// </summary>
        public string ImagePath
        {
            get { return _imagePath; }
            set { _imagePath = value; }
        }
    }

    /// <summary>
    /// 当前Focus按键
    /// </summary>
    public class ImageFocus
    {
        /// <summary>
        /// Starts at 0 until a focused button id is assigned.
        /// </summary>
        private int _imgFocusBtnId;
        /// <summary>
        /// Starts as an empty string rather than null, so readers of FocusBtnTips get a string even
        /// before one is set.
        /// </summary>
        private string _focusBtnTips="";
        /// <summary>
        /// 焦点按键
        /// </summary>
        public int ImgFocusBtnId
        {
            get { return _imgFocusBtnId; }
            set { _imgFocusBtnId = value; }
        }

        /// <summary>
        /// 按键提示
        /// </summary>
        public string FocusBtnTips
        {
            get { return _focusBtnTips; }
            set { _focusBtnTips = value; }
        }
    }

}

namespace TransferUI.View.Windows
{
    /// <summary>
    /// 图片位置
    /// </summary>
    public enum ImagePosition
    {
        /// <summary>
        /// Members take the default ordinals 0 to 3, and Bottom (3) is the value ImageSourceModel
        /// starts with.
        /// </summary>
        Left,
        Right,
        Center,
        Bottom
    }

    /// <summary>
    /// 点击方向
    /// </summary>
    public enum ClickType
    {
        /// <summary>
        /// Member names are lowercase, so any name-based parsing or comparison must match that
        /// case.
        /// </summary>
        left,
        right
    }

    /// <summary>
    /// 播放方式
    /// </summary>
    public enum PlayType
    {
        /// <summary>
        /// Hand is the default value (0) of a PlayType field that is never assigned.
        /// </summary>
        Hand,
        Auto
    }
}
