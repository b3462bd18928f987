/*
 * Code-behind for the wizard window. The constructor puts a generated caption in the window title
 * and a localized heading in the header label. Activation and deactivation handlers swap the main
 * panel's shadow, and the remaining handlers close the window and drag it by its header.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Media;
using TransferUI.Utilities;
using System.Windows.Input;

namespace TransferUI.View.Windows
{
    /// <summary>
    /// WizardWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WizardWindow : Window
    {
        public WizardWindow()
        {
            InitializeComponent();
            // The window's Title gets the text from CommonTool.SetWindowTitle, while lblTitle
            // shows a separate heading looked up by the resource key "iWizard_Title".
            string title = CommonTool.SetWindowTitle();
            this.lblTitle.Content = LanguageResManager.GetResourceValue("iWizard_Title");
            this.Title = title;
        }

        /// <summary>
        /// 窗口失去焦点时，窗体外发光设置
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            // A new effect is built on each deactivation. Its blur radius of 5, against 8 when
            // active, makes the outline fainter while the window lacks focus.
            DropShadowEffect effect = new DropShadowEffect();
            effect.Color = Colors.Black;
            effect.BlurRadius = 5;
            // A shadow depth of 0 keeps the shadow centred under the panel, so it spreads evenly
            // on all sides like a glow.
            effect.ShadowDepth = 0;
            this.MainPanel.Effect = effect;
        }

        /// <summary>
        /// 窗口获取焦点时，窗体外发光设置
        /// </summary>　　　
        private void Window_Activated(object sender, EventArgs e)
        {
            DropShadowEffect effect = new DropShadowEffect();
            effect.Color = Colors.Black;
            effect.BlurRadius = 8;

            effect.ShadowDepth = 0;
            this.MainPanel.Effect = effect;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 标题栏按鼠标左键拖动窗口事件
        /// </summary>
        private void HeadStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // WPF's DragMove throws unless the left mouse button is down, which this
            // left-button-down handler provides.
            this.DragMove();
        }
    }
}
