// Stand-in for the outside desktop-library reader iTunesAnalyze (namespace
// iTunesAnalyze.TransferHelpers): the kind of a trial-limit notice a transfer raises, and one
// item's result of a transfer.
namespace iTunesAnalyze.TransferHelpers
{
    /// <summary>
    /// 传输限制提示的类型
    /// </summary>
    public enum TransTypeEnum
    {
        Error,
        Harass,
        iOS_to_PC,
        iOS_to_iOS
    }

    /// <summary>
    /// 单个条目的传输结果
    /// </summary>
    public class ResultInfo
    {
        public string Name { get; set; }
    }
}
