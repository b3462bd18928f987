/*
 * Wraps a playlist entity for data binding. Most properties read straight through to the wrapped
 * entity, and Name also writes back into it. Selection, icon, icon visibility and media-count text
 * are held only in the view model and raise change notifications when set. Setting IsSelected also
 * updates IsCheck, so the two properties agree after any change to the selection.
 */
using TransferUI.Model.Entity;
using System.Windows.Media;

namespace TransferUI.ViewModel
{
    public class PlayListDetailViewModel : ViewModelBase
    {
        /// <summary>
        /// The entity is kept by reference, so a rename made here is seen by any other code holding
        /// the same entity.
        /// </summary>
        public PlayListEntity _playListEntity;

        /// <summary>
        /// The count text starts empty and is shown only after a caller assigns it.
        /// </summary>
        string _playListMediaCount = "";

        public PlayListDetailViewModel(PlayListEntity playListEntity)
        {
            _playListEntity = playListEntity;
        }

        /// <summary>
        /// id
        /// </summary>
        public long Id
        {
            // Read-only pass-through. There is no notification, because the entity's id is not
            // changed through this class.
            get { return _playListEntity.Id; }
        }

        private bool _isCheck;
        /// <summary>
        /// 是否选择
        /// </summary>
        public bool IsCheck
        {
            get { return _isCheck; }
            set
            {
                _isCheck = value;
                OnPropertyChanged("IsCheck");
            }
        }

        /// <summary>
        /// The field defaults to Visibility.Visible, since that is the enum's zero value, until a
        /// caller sets it.
        /// </summary>
        private System.Windows.Visibility _playIconVisibility;
        /// <summary>
        /// 播放列表图标显示状态
        /// </summary>
        public System.Windows.Visibility PlayIconVisibility
        {
            get { return _playIconVisibility; }
            set 
            { 
                _playIconVisibility = value;
                OnPropertyChanged("PlayIconVisibility");
            }
        }

        private bool _isSelected;
        /// <summary>
        /// 是否是选择状态,当状态发生变化时通知界面控件进行对应的UI触发
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                // Setting IsSelected pushes its value into IsCheck, which raises "IsCheck" before
                // "IsSelected". Setting IsCheck on its own leaves IsSelected unchanged.
                IsCheck = _isSelected;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// 是否购买
        /// </summary>
        public bool IsPurchases
        {
            get { return _playListEntity.IsPurchases;}
        }

        /// <summary>
        /// The icon stays null until a caller assigns an image.
        /// </summary>
        private ImageSource _playlistIcon;
        /// <summary>
        /// 播放列表图标
        /// </summary>
        public ImageSource PlaylistIcon
        {
            get { return _playlistIcon; }
            set
            {
                _playlistIcon = value;
                OnPropertyChanged("PlaylistIcon");
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _playListEntity.Name;}
            set
            {
                // The new name is written into the wrapped entity before the change notification
                // is raised, so bound controls read the updated value.
                _playListEntity.Name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 获取播放列表是否主列表
        /// </summary>
        public bool IsMaster
        {
            get { return _playListEntity.IsMaster;}
        }

        /// <summary>
        /// 获取播放列表是否智能列表
        /// </summary>
        public bool IsSmartPlaylist
        {
            get { return _playListEntity.IsSmartPlaylist; }
        }

        /// <summary>
        /// 获取播放列表是否是PDI列表
        /// </summary>
        public bool IsPodcastPlaylist
        {
            get { return _playListEntity.IsPodcastPlaylist;}
        }

        /// <summary>
        /// 获取播放列表是否是AudioBook列表
        /// </summary>
        public bool IsAudiobookPlaylist
        {
            get { return _playListEntity.IsAudiobookPlaylist;}
        }

        /// <summary>
        /// 获取播放列表是否是iTunesU列表
        /// </summary>
        public bool IsiTunesUPlaylist
        {
            get { return _playListEntity.IsiTunesUPlaylist; }
        }

        /// <summary>
        /// 不同类别媒体的标记
        /// </summary>
        public int DistinguishedKind
        {
            get { return _playListEntity.DistinguishedKind;}
        }

        /// <summary>
        /// 播放列表媒体数量
        /// </summary>
        public string PlayListMediaCount
        {
            // Holds display text rather than a number, so callers format the count themselves.
            get { return _playListMediaCount; }
            set
            {
                _playListMediaCount = value;
                OnPropertyChanged("PlayListMediaCount");
            }
        }
    }
}
