/*
 * Holds one playlist entry for the wizard's playlist selection: the wrapped Playlist plus display
 * data (name, icon, media count text, play icon visibility) and the check and selection state that
 * a bound view reads and writes. Only IsCheck, PlayIconVisibility, IsSelected, PlaylistIcon and
 * PlayListMediaCount raise OnPropertyChanged. Id, Name, IsMaster, IsSmartPlayList,
 * DistinguishedKind and Playlists are plain stored values, so a view bound to them does not
 * refresh if they change after binding.
 */
using System.Windows;
using TransferUI.Utilities;
using CalrivioPodLib.Parsers.iTunesDB;
using Microsoft.Win32;
using System.Windows.Media;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// 向导选择播放列表中的item
    /// </summary>
    public class WizardPlayListViewModel : ViewModelBase
    {
        #region private property

        private long _id;

        private bool _isCheck;

        private Visibility _playIconVisibility;

        private bool _isSelected;

        private ImageSource _playlistIcon;

        private Playlist _playlists;

        private string _name;

        private bool _isMaster;

        private bool _isSmartPlayList;

        private int _distinguishedKind;

        #endregion private property

        #region public property

        /// <summary>
        /// 播放列表ID
        /// </summary>
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// 是否验证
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
        /// play图片显示
        /// </summary>
        public Visibility PlayIconVisibility
        {
            get { return _playIconVisibility; }
            set
            {
                _playIconVisibility = value;
                OnPropertyChanged("PlayIconVisibility");
            }
        }

        /// <summary>
        /// 表示是否选中
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Selecting an entry also checks it, and deselecting unchecks it: the IsCheck
                // setter runs first and raises its own change, then the IsSelected change is
                // raised. Setting IsCheck directly does not touch IsSelected, so the two can
                // differ.
                _isSelected = value;
                IsCheck = _isSelected;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// 图片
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
        /// playlist
        /// </summary>
        public Playlist Playlists
        {
            get { return _playlists; }
            set { _playlists = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// 是否Master库
        /// </summary>
        public bool IsMaster
        {
            get { return _isMaster; }
            set { _isMaster = value; }
        }

        /// <summary>
        /// 是否Smart播放列表
        /// </summary>
        public bool IsSmartPlayList
        {
            get { return _isSmartPlayList; }
            set { _isSmartPlayList = value; }
        }

        /// <summary>
        /// kind类型
        /// </summary>
        public int DistinguishedKind
        {
            get { return _distinguishedKind; }
            set { _distinguishedKind = value; }
        }

        /// <summary>
        /// 播放列表数据数据
        /// </summary>
        public string PlayListMediaCount
        { 
            get { return _playListMediaCount; }
            set 
            {
                _playListMediaCount = value;
                OnPropertyChanged("PlayListMediaCount");
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null, so bound text shows nothing until a count is
        /// assigned; the setter raises a change on every assignment.
        /// </summary>
        private string _playListMediaCount = "";

        #endregion public property
        #region 构造函数

        /// <summary>
        /// Does no setup, so every value is assigned by the creator after construction; until then
        /// the fields hold defaults such as 0, false, null and Visibility.Visible.
        /// </summary>
        public WizardPlayListViewModel()
        {

        }

        #endregion 构造函数
    }
}
