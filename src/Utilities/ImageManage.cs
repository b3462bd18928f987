using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TransferUI.Utilities
{
    /// <summary>
    /// 共用图标缓存（播放列表图标、菜单占位图标）
    /// </summary>
    public class ImageManage
    {
        private static ImageManage _imageManage;

        private ImageSource _placeholdeIcon;
        private ImageSource _playlistIcon;
        private ImageSource _systemplaylistIcon;

        private ImageManage()
        {
        }

        public static ImageManage getInstence()
        {
            if (_imageManage == null)
            {
                _imageManage = new ImageManage();
            }
            return _imageManage;
        }

        /// <summary>
        /// 菜单项占位图标
        /// </summary>
        public ImageSource PlaceholdeIcon
        {
            get
            {
                // Loaded on first use and cached; a failed load leaves null, so the next read
                // tries again.
                if (_placeholdeIcon == null) _placeholdeIcon = LoadImage("placeholder.png");
                return _placeholdeIcon;
            }
        }

        /// <summary>
        /// 普通播放列表图标
        /// </summary>
        public ImageSource PlaylistIcon
        {
            get
            {
                if (_playlistIcon == null) _playlistIcon = LoadImage("playlist_smart.png");
                return _playlistIcon;
            }
        }

        /// <summary>
        /// 系统播放列表图标（已购买、智能播放列表）
        /// </summary>
        public ImageSource SystemplaylistIcon
        {
            get
            {
                if (_systemplaylistIcon == null) _systemplaylistIcon = LoadImage("playlist_system.png");
                return _systemplaylistIcon;
            }
        }

        /// <summary>
        /// An image missing from the resources gives null, so the item is shown without icon.
        /// </summary>
        private static ImageSource LoadImage(string fileName)
        {
            try
            {
                // The pack URI names a resource built into the application under
                // Resources/Image/Common.
                BitmapImage image = new BitmapImage(new Uri("pack://application:,,,/Resources/Image/Common/" + fileName));
                // Frozen images are read-only and can be shared across elements and used from
                // other threads.
                image.Freeze();
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
