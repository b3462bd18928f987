namespace TransferUI.Utilities
{
    /// <summary>
    /// 左侧菜单节点；名称同时是资源键
    /// </summary>
    public enum LeftTreeNodesEnum
    {
        /// <summary>
        /// Renaming a member changes the resource key looked up for its title, since titles come
        /// from GetResourceValue(node.ToString()).
        /// </summary>
        Category_Summary,
        Category_Music,
        Category_Movies,
        Category_TVShow,
        Category_MusicVideo,
        Category_PodCasts,
        Category_iTunesU,
        Category_Audiobook,
        Category_Ringtone,
        Category_iBooks,
        /// <summary>
        /// The only node whose query fills playlists instead of tracks.
        /// </summary>
        Category_Playlist,
        Category_Applications,
        Category_VoiceMemos,
        Category_Photos,
        /// <summary>
        /// No device page is created for the nodes from here on.
        /// </summary>
        Category_iTunesAllLib,
        Category_iTunesLib,
        Category_iTunesLibPlayList,
        Category_FileSystem,
        Category_Storage,
        Category_Info
    }

    /// <summary>
    /// 向导传输目标
    /// </summary>
    public enum WinzardType
    {
        Winzard,
        Other_Device,
        PC_Folder,
        iTunes_Library
    }

    /// <summary>
    /// 向导步骤
    /// </summary>
    public enum WinzardStep
    {
        WinzardStartView,
        DeviceTransTypeView,
        TransTypeView,
        MediaTypeView,
        PlayListView,
        DeviceSelect,
        WinzardFinishView
    }

    /// <summary>
    /// 向导传输内容选项
    /// </summary>
    public enum RadioType
    {
        AllMedia,
        Playlist,
        MediaType,
        iTunesMediaType
    }

    /// <summary>
    /// 向导打开来源
    /// </summary>
    public enum iWizardOpenSource
    {
        Devices,
        iTunes
    }

    /// <summary>
    /// 传输操作类型
    /// </summary>
    public enum OperatingType
    {
        Import,
        toPC,
        toiTunes,
        toDevice
    }

    /// <summary>
    /// 消息框按钮
    /// </summary>
    public enum ButtonType
    {
        NoButton,
        Ok,
        OkCancel,
        YesNO,
        Yes
    }

    /// <summary>
    /// 启动检查结果
    /// </summary>
    public enum DowniTunesType
    {
        None,
        NoInstall,
        Phishing,
        NeedUpdate,
        UpgradeSoftWare
    }

    /// <summary>
    /// 启动窗口关闭原因
    /// </summary>
    public enum ConnectOrder
    {
        Time,
        Connect
    }

    /// <summary>
    /// 设备连接步骤
    /// </summary>
    public enum DeviceConnectType
    {
        connecting,
        reconnect,
        preparedate,
        loadingview,
        wifiSwitchUsb,
        usbSwitchWifi
    }

    /// <summary>
    /// 设置页
    /// </summary>
    public enum SettingType
    {
        TransCoding,
        Setting,
        RingTones,
        Back
    }

    /// <summary>
    /// 更新查询结果
    /// </summary>
    public enum UpdateStatueEnum
    {
        /// <summary>
        /// The check itself worked, whether or not a newer version exists.
        /// </summary>
        Successful,
        Failed,
        NoNetwork,
        ServerRespondError,
        /// <summary>
        /// Also used when the update address is malformed or of an unsupported kind.
        /// </summary>
        BadRequest,
        NetworkNotAllowAccess
    }

    /// <summary>
    /// 列表布局
    /// </summary>
    public enum ViewLayout
    {
        Routine,
        /// <summary>
        /// Media nodes are shown with the filter view instead of the plain list.
        /// </summary>
        Filter
    }

    /// <summary>
    /// 筛选类型
    /// </summary>
    public enum FilterType
    {
        genre,
        artist
    }
}
