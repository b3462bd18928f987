/*
 * Keeps settings text boxes holding text that parses as a double, and reverts bad input to the
 * last good text stored in each box's Tag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TransferUI.Utilities;

namespace TransferUI.View
{
    /// <summary>
    /// SettingView.xaml 的交互逻辑
    /// </summary>
    public partial class SettingView : UserControl
    {
        public SettingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Blank text is let through while typing so the box can be cleared and retyped; the check
        /// still runs when the box loses focus.
        /// </summary>
        private void TextchangeEvent(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (string.IsNullOrEmpty(textbox.Text.Trim()))
                return;
            CheckTextContent(textbox);
        }

        private void TxtStartTime_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            CheckTextContent(textbox);
        }

        /// <summary>
        /// Tag must already hold a value, because invalid text reverts to Tag.ToString(). With Tag
        /// "1.5", typing "1.5x" puts "1.5" back, while a valid "2" becomes the new Tag.
        /// Whitespace-only text fails to parse and also reverts.
        /// </summary>
        private void CheckTextContent(TextBox textbox)
        {
            if (!string.IsNullOrEmpty(textbox.Text))
            {
                bool isValid = false;
                try
                {
                    Convert.ToDouble(textbox.Text);
                    isValid = true;
                }
                catch (Exception)
                {
                    isValid = false;
                }
                if (!isValid)
                {
                    textbox.Text = textbox.Tag.ToString();
                }
                else
                {
                    textbox.Tag = textbox.Text;
                }
            }
            else
            {
                // Empty text on losing focus becomes 0, and the TextChanged this raises stores it
                // as the new Tag.
                textbox.Text = "0";
            }
        }
    }
}
