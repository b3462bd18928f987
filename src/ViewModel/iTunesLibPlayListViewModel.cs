/*
 * Wraps one Playlist entity for data binding in the transfer UI. Most properties read and write
 * straight through to the wrapped entity, so their setters change the shared Playlist object
 * itself. IsSelected, PlayListMediaCount, PlaylistIcon and PlayIconVisibility are held only in
 * this view model. Each setter stores its value and then calls OnPropertyChanged with the
 * property's name, even when the value is unchanged.
 */
using System.Windows.Media;
using System.Windows;
using TransferUI.Utilities;
using iTunesAnalyze.Entity;

namespace TransferUI.ViewModel
{
    public class iTunesLibPlayListViewModel : ViewModelBase
    {
        /// <summary>
        /// 保存 播放列表实体
        /// </summary>
        public Playlist _playList;

        /// <summary>
        /// 是否选中播放列表
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// 播放列表媒体数量
        /// </summary>
        private string _playListMediaCount;

        /// <summary>
        /// 播放列表图标
        /// </summary>
        private ImageSource _playlistIcon;

        /// <summary>
        /// 是否显示图标
        /// </summary>
        private Visibility _playIconVisibility;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="playList"></param>
        public iTunesLibPlayListViewModel(Playlist playList)
        {
            // Only the reference is stored, with no null check. If null is passed, every
            // pass-through property throws NullReferenceException on access. Edits made directly
            // on the entity elsewhere raise no notification here.
            _playList = playList;
        }

        /// <summary>
        /// 是否选中播放列表
        /// </summary>
        public bool IsSelected
        {
            set
            {
                _isSelected = value;
                // The name string must match the property name exactly, or bound views will not
                // refresh. It has to be updated by hand if the property is renamed.
                OnPropertyChanged("IsSelected");
            }
            get
            {
                return _isSelected;
            }
        }

        /// <summary>
        /// 播放列表媒体数量
        /// </summary>
        public string PlayListMediaCount
        {
            set
            {
                _playListMediaCount = value;
                // The count is kept as preformatted text set from outside. Nothing here recomputes
                // it from the playlist's contents.
                OnPropertyChanged("PlayListMediaCount");
            }
            get
            {
                return _playListMediaCount;
            }
        }

        /// <summary>
        /// 播放列表名称
        /// </summary>
        public string Name { get { return _playList.Name; } set { _playList.Name = value; OnPropertyChanged("Name"); } }

        /// <summary>
        /// Master, Playlistid and Distinguishedkind pass through to the entity in the same way as
        /// Name.
        /// </summary>
        public bool Master { get { return _playList.Master; } set { _playList.Master = value; OnPropertyChanged("Master"); } }

        public int Playlistid { get { return _playList.Playlistid; } set { _playList.Playlistid = value; OnPropertyChanged("Playlistid"); } }

        /// <summary>
        /// 播放列表PersistendId
        /// </summary>
        public string Playlistpersistentid { get { return _playList.Playlistpersistentid; } set { _playList.Playlistpersistentid = value; OnPropertyChanged("Playlistpersistentid"); } }

        public int Distinguishedkind { get { return _playList.Distinguishedkind; } set { _playList.Distinguishedkind = value; OnPropertyChanged("Distinguishedkind"); } }

        /// <summary>
        /// 播放列表类型
        /// </summary>
        public string Music { get { return _playList.Music; } set { _playList.Music = value; OnPropertyChanged("Music"); } }

        /// <summary>
        /// 播放列表图标
        /// </summary>
        public ImageSource PlaylistIcon
        {
            set
            {
                _playlistIcon = value;
                OnPropertyChanged("PlaylistIcon");
            }
            get
            {
                // Stays null until a caller assigns an icon.
                return _playlistIcon;
            }
        }

        /// <summary>
        /// Until first set, this returns Visibility.Visible, the default value of the enum.
        /// </summary>
        public Visibility PlayIconVisibility
        {
            set
            {
                _playIconVisibility = value;
                OnPropertyChanged("PlayIconVisibility");
            }
            get
            {
                return _playIconVisibility;
            }
        }


        public bool Tvshows
        {
            get { return _playList.Tvshows; }
            set { _playList.Tvshows = value; OnPropertyChanged("Tvshows"); }
        }
        /// <summary>
        /// Visible is the entity's own flag. It is independent of PlayIconVisibility, which
        /// controls only the icon.
        /// </summary>
        public bool Visible
        {
            get { return _playList.Visible; }
            set { _playList.Visible = value; OnPropertyChanged("Visible"); }
        }
    }
}
