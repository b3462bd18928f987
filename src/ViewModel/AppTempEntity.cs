namespace TransferUI.ViewModel
{
    /// <summary>
    /// Keeps an app item together with the metadata values fetched for it.
    /// </summary>
    public class AppTempEntity
    {
        public ApplicationDetailViewModel AppDetailItem { get; set; }
        public string AppStoreID { get; set; }
        public string Copyright { get; set; }
        public string PurchaseDate { get; set; }
    }
}
