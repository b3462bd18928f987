namespace TransferUI.Model.Entity
{
    /// <summary>
    /// 日志模型 
    /// </summary>
    public class ReleaseLog
    {
        /// <summary>
        /// 日志类型
        /// </summary>
        public string LogType { get; set; }

        /// <summary>
        ///  是否显示 日志
        /// </summary>
        public bool Display { get; set; }

        /// <summary>
        /// 日志详情
        /// </summary>
        public string Detail { get; set; }
    }
}
