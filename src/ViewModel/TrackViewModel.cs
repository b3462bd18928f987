using CalrivioPodLib.DataTypes;
using TransferUI.Model.Entity;

namespace TransferUI.ViewModel
{
    /// <summary>
    /// 设备歌曲列表行：包装 TrackEntity
    /// </summary>
    public class TrackViewModel : ListItemViewModelBase
    {
        private TrackEntity _trackEntity;

        /// <summary>
        /// The entity is kept, not copied; every getter reads it again on each access.
        /// </summary>
        public TrackViewModel(TrackEntity entity)
        {
            _trackEntity = entity;
        }

        public TrackEntity TrackEntity
        {
            get { return _trackEntity; }
        }

        public string Title
        {
            // Unlike Artist, Album and Genre, Title passes a null through unchanged.
            get { return _trackEntity.Title; }
        }

        /// <summary>
        /// A missing value reads as "", which is what the filter compares an unknown entry with.
        /// </summary>
        public string Artist
        {
            get { return _trackEntity.Artist ?? ""; }
        }

        /// <summary>
        /// Same rule as Artist: null reads as "".
        /// </summary>
        public string Album
        {
            get { return _trackEntity.Album ?? ""; }
        }

        public string Genre
        {
            get { return _trackEntity.Genre ?? ""; }
        }

        public long TimeSeconds
        {
            get { return _trackEntity.TimeSeconds; }
        }

        public long ByteCount
        {
            // The plain number from FileSize, read through it on each access.
            get { return _trackEntity.FileSize.ByteCount; }
        }

        public IPodTrackSize FileSize
        {
            get { return _trackEntity.FileSize; }
        }

        public IPodTrackLength Length
        {
            get { return _trackEntity.Length; }
        }
    }
}
