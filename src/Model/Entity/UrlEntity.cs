/*
 * Holds the program's external links with built-in defaults. Every link except Email can be
 * replaced through its setter. The full-version download link is read from the language resources
 * when each instance is created.
 */
using TransferUI.Utilities;

namespace TransferUI.Model.Entity
{
    public class UrlEntity
    {
        private string _cNetPage = "http://download.cnet.com/PhoneClean/3000-18546_4-75755185.html#rateit";

        public string CNetPage
        {
            get { return _cNetPage; }
            set { _cNetPage = value; }
        }

        private string _faceBookPage = "http://www.facebook.com/ExampleVendor";

        public string FaceBookPage
        {
            get { return _faceBookPage; }
            set { _faceBookPage = value; }
        }
        private string _iTunesDownLoadUrl = "http://www.apple.com/itunes/download/";

        public string ITunesDownLoadUrl
        {
            get { return _iTunesDownLoadUrl; }
            set { _iTunesDownLoadUrl = value; }
        }
        private string _homePage = "http://www.vendor.example/";

        public string HomePage
        {
            get { return _homePage; }
            set { _homePage = value; }
        }
        private string _email = "mailto:support@vendor.example";

        /// <summary>
        /// Read-only, so the mail link always keeps its default.
        /// </summary>
        public string Email
        {
            get { return _email; }
        }
        /// <summary>
        /// This lookup runs in a field initializer, so it happens once at construction. A later
        /// change of language resources is not picked up by an existing instance.
        /// </summary>
        private string _downFullVersionUrl = LanguageResManager.GetResourceValue("URL_Download_FullPack");

        public string DownFullVersionUrl
        {
            get { return _downFullVersionUrl; }
            set { _downFullVersionUrl = value; }
        }
    }
}
