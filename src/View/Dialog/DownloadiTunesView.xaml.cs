/*
 * Shows a dialog that explains one of several iTunes-related situations and offers a button that
 * opens a download page. The situation arrives as a DowniTunesType through the constructor. When
 * the window loads, the key is matched by name to pick a localized message formatted with the
 * product name. On click it is matched again to choose which URL resource to open. The window
 * resizes itself to fit the message text and re-centres vertically in the screen's work area.
 */
using System;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Input;

using TransferUI.Utilities;
using System.Windows.Media;

namespace TransferUI.View.Dialog
{
    /// <summary>
    /// Interaction logic for DownloadiTunesView.xaml
    /// </summary>
    public partial class DownloadiTunesView : Window
    {
        /// <summary>
        /// Selects both the message and the target URL; the parameterless constructor leaves it at
        /// the enum's default value.
        /// </summary>
        private DowniTunesType ResourceKey;

        public DownloadiTunesView()
        {
            InitializeComponent();

            string title = CommonTool.SetWindowTitle();
            this.lblTitle.Content = title;
            this.Title = title;
        }

        /// <summary>
        /// The key must be set before the window is shown, because Window_Loaded reads it once to
        /// fill the text.
        /// </summary>
        public DownloadiTunesView(DowniTunesType KeyName)
        {
            ResourceKey = KeyName;
            InitializeComponent();

            string title = CommonTool.SetWindowTitle();
            this.lblTitle.Content = title;
            this.Title = title;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ToolsHelper.RegisterInfo.SoftwareInfo SoftwareInfo = ToolsHelper.RegisterInfo.SoftwareInfo.getInstence();
            string ProductName = SoftwareInfo.ProductName;
            // Matching is on the enum member's name as a string, so a renamed member falls through
            // to no case; an unmatched key leaves the tips text and button content unchanged.
            switch (ResourceKey.ToString())
            {
                case "NeedUpdate":
                    string updateTips = LanguageResManager.GetResourceValue("MSG_DowniTunes_NeedUpdate");
                    txtTips.Text = string.Format(updateTips, ProductName);
                    break;

                case "UpgradeSoftWare":
                    string upgradeSoftWareTips = LanguageResManager.GetResourceValue("MSG_DowniTunes_UpgradeSoftWare");
                    // The product name is passed for two placeholders here, and only this case
                    // relabels the button, because its click opens the Download_Url resource
                    // instead of the iTunes one.
                    txtTips.Text = string.Format(upgradeSoftWareTips, ProductName, ProductName);
                    btnDownLoad.Content = "Ok";
                    break;

                case "NoInstall":
                    string noInstallTips = LanguageResManager.GetResourceValue("MSG_DowniTunes_NoInstall");
                    txtTips.Text = string.Format(noInstallTips, ProductName);
                    break;

                case "Phishing":
                    string phishingTips = LanguageResManager.GetResourceValue("MSG_DowniTunes_Phishing");
                    txtTips.Text = string.Format(phishingTips, ProductName);
                    break;
            }
        }

        private void DownloadiTunes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string iTunesPageURL = "";
                // Uses the same name test as Window_Loaded: only UpgradeSoftWare uses
                // Download_Url, and every other key, including the default, uses
                // DownLoadiTunes_Url.
                if (ResourceKey.ToString() == "UpgradeSoftWare")
                {
                    iTunesPageURL = LanguageResManager.GetResourceValue("Download_Url");
                }
                else
                {
                    iTunesPageURL = LanguageResManager.GetResourceValue("DownLoadiTunes_Url");
                }

                // An empty or missing resource value opens nothing; any exception from lookup or
                // launch is caught and discarded, so the click simply has no effect.
                if (!string.IsNullOrEmpty(iTunesPageURL))
                {
                    CommonTool.OpenURL_shellMethod(iTunesPageURL);
                }
            }
            catch (Exception)
            {
            }
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            // The inactive state uses a smaller blur (5) than the active state (8), so the shadow
            // around MainPanel reflects focus; ShadowDepth 0 keeps it even on all sides.
            DropShadowEffect myDropShadowEffect = new DropShadowEffect();
            myDropShadowEffect.Color = Colors.Black;
            myDropShadowEffect.BlurRadius = 5;
            myDropShadowEffect.ShadowDepth = 0;

            this.MainPanel.Effect = myDropShadowEffect;
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            DropShadowEffect myDropShadowEffect = new DropShadowEffect();
            myDropShadowEffect.Color = Colors.Black;
            myDropShadowEffect.BlurRadius = 8;
            myDropShadowEffect.ShadowDepth = 0;

            this.MainPanel.Effect = myDropShadowEffect;
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void HeadStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void txtTips_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Rebuilds the window height from the wrapped text height plus the fixed parts around
            // it and 8 extra pixels, so the dialog grows or shrinks with the message.
            this.Height = e.NewSize.Height
                + txtTips.Margin.Top + txtTips.Margin.Bottom
                + btnDownLoad.ActualHeight + btnDownLoad.Margin.Bottom
                + HeadPanel.ActualHeight
                + BottomBorder.ActualHeight
                + MainPanel.Margin.Top + MainPanel.Margin.Bottom
                + 8;
            // Re-centres vertically after each resize: with a work area at Top 0 and Height 1040
            // and a window of 240, Top becomes 0 + 520 - 120 = 400; the horizontal position is
            // left as is.
            double workingAreaHeight = SystemParameters.WorkArea.Height;
            this.Top = SystemParameters.WorkArea.Top + workingAreaHeight / 2 - this.Height / 2;
        }
    }
}
