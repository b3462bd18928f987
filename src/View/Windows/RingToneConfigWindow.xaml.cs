/*
 * A settings window for a ringtone whose start-time box accepts only numeric text. Every non-blank
 * edit and every loss of focus runs one check: text that parses as a double is saved in the box's
 * Tag as the last good value, text that does not is replaced by that saved value, and an empty box
 * becomes 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TransferUI.ViewModel;
using TransferUI.Utilities;
namespace TransferUI.View.Windows
{
    /// <summary>
    /// RingToneConfigWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RingToneConfigWindow : Window
    {
        public RingToneConfigWindow()
        {
            this.InitializeComponent();
            string title = CommonTool.SetWindowTitle();
            this.lblTitle .Content =title ;
            this.Title =title ;
            this.TxtStartTime.TextChanged += new TextChangedEventHandler(TextchangeEvent);
            this.TxtStartTime.LostFocus += new RoutedEventHandler(TxtStartTime_LostFocus);
        }

        #region 窗口事件

        private void Window_Deactivated(object sender, EventArgs e)
        {
            System.Windows.Media.Effects.DropShadowEffect wndEffect = new System.Windows.Media.Effects.DropShadowEffect();
            wndEffect.Color = System.Windows.Media.Colors.Black;
            wndEffect.BlurRadius = 5;
            wndEffect.ShadowDepth = 0;
            this.MainPanel.Effect = wndEffect;
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            System.Windows.Media.Effects.DropShadowEffect wndEffect = new System.Windows.Media.Effects.DropShadowEffect();
            wndEffect.Color = System.Windows.Media.Colors.Black;
            wndEffect.BlurRadius = 8;
            wndEffect.ShadowDepth = 0;
            this.MainPanel.Effect = wndEffect;
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {           
            this.Close();
        }

        private void HeadStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void TextchangeEvent(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            // Blank or whitespace-only text is left alone while typing, so the user can clear the
            // box before entering a new number; LostFocus checks it later.
            if (!string.IsNullOrEmpty(textbox.Text.Trim()))
            {
                CheckTextContent(textbox);
            }
        }
        private void TxtStartTime_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            CheckTextContent(textbox);
        }
        private void CheckTextContent(TextBox textbox)
        {
            if (!string.IsNullOrEmpty(textbox.Text))
            {
                bool ret = false;
                try
                {
                    // Parsing uses the current culture; the result is discarded and only whether
                    // it throws matters.
                    Convert.ToDouble(textbox.Text);
                    ret = true;
                }
                catch (Exception ex)
                {

                    ret = false;
                }
                if (!ret)
                {
                    // Example: with Tag "12", typing "12a" fails to parse and the text goes back
                    // to "12". Setting Text raises TextChanged again, which checks the restored
                    // value.
                    textbox.Text = textbox.Tag.ToString();
                }
                else
                {
                    textbox.Tag = textbox.Text;
                }
            }
            else
            {
                // Writing "0" raises TextChanged, and that check stores "0" in Tag as the new
                // fallback.
                textbox.Text = "0";
            }
        }
        #endregion
    }
}
