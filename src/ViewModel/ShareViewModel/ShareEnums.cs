namespace TransferUI.ViewModel.ShareViewModel
{
    /// <summary>
    /// 提示窗口类型
    /// </summary>
    public enum InformationType
    {
        harass,
        PromotionType
    }

    /// <summary>
    /// 传输方向
    /// </summary>
    public enum TransferType
    {
        Import,
        Export,
        ToDevice
    }
}
