/*
 * A dialog that lists result rows and fits itself to its content. The two-argument constructor
 * sizes the name and status columns by mode. The shadow on MainPanel is stronger while the window
 * is active and weaker when it is not. When the content panel changes size, the window's height is
 * worked out again and the window is centred vertically in the screen's work area. The header
 * drags the window and the close button closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using TransferUI.Utilities;
using TransferUI.Controls;
using System.Windows.Markup.Primitives;
using CalrivioPodLib.CommonEnum;
using TransferUI.ViewModel;
using TransferUI.Model.Entity;
using CalrivioPodLib.Parsers.iTunesDB;
using IPhoneConnector;
using CalrivioPodLib;
using CalrivioPodLib.DataTypes;

namespace TransferUI.View.Dialog
{
    /// <summary>
    /// ResultDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ResultDetailView : Window
    {
        public ResultDetailView()
        {
            InitializeComponent();
            string title = CommonTool.SetWindowTitle();
            this.lblTitle.Content = title;
            this.Title = title;
        }

        /// <summary>
        /// isLoadApp wins over ShowType. For example, isLoadApp true gives 120/195 whatever the
        /// result type, and false with Success gives 252/133. Any other result type gives 108/195.
        /// </summary>
        public ResultDetailView(ResultTypeEnum ShowType,bool isLoadApp)
        {
            InitializeComponent();
            string title = CommonTool.SetWindowTitle();
            this.lblTitle.Content = title;
            this.Title = title;
            if (isLoadApp)
            {
                NameColumn.Width = 120.0;
                StatusColumn.Width = 195.0;
            }
            else
            {
                if (ShowType == ResultTypeEnum.Success)
                {
                    NameColumn.Width = 252.0;
                    StatusColumn.Width = 133.0;
                }
                else
                {
                    NameColumn.Width = 108.0;
                    StatusColumn.Width = 195.0;
                }
            }
            // LoadContent builds a fresh element tree from the status cell template. The width and
            // ellipsis trimming are set on the TextBlock built here.
            DataTemplate dt = StatusColumn.CellTemplate;
            DependencyObject obj = dt.LoadContent();
            if (obj != null && obj is TextBlock)
            {
                TextBlock txt = obj as TextBlock;
                // DisplayValue is the width, in pixels, that the column's length resolves to.
                txt.Width = StatusColumn.Width.DisplayValue;
                txt.TextTrimming = TextTrimming.CharacterEllipsis;
            }
        }
        #region 窗口失去焦点阴影效果
        /// <summary>
        /// Blur 5 when inactive against 8 when active, so the shadow shrinks when focus leaves.
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            DropShadowEffect myDropShadowEffect = new DropShadowEffect();
            myDropShadowEffect.Color = Colors.Black;
            myDropShadowEffect.BlurRadius = 5;
            myDropShadowEffect.ShadowDepth = 0;
            MainPanel.Effect = myDropShadowEffect;
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            DropShadowEffect myDropShadowEffect = new DropShadowEffect();
            myDropShadowEffect.Color = Colors.Black;
            myDropShadowEffect.BlurRadius = 8;
            myDropShadowEffect.ShadowDepth = 0;
            MainPanel.Effect = myDropShadowEffect;
        }
        #endregion
        #region 关闭窗口
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 窗口移动
        /// <summary>
        /// DragMove works only while the left button is held down, which is why it is wired to this
        /// handler.
        /// </summary>
        private void HeadStackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) 
        {
            this.DragMove();
        }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The window height is the content height plus the title and bottom bar plus 18. For
        /// example, content 300, title 30 and bar 40 give 388.
        /// </summary>
        private void ContentPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.Height = e.NewSize.Height + lblTitle.ActualHeight + BottomBorder.ActualHeight + 18;
            // The working area height, in device-independent units like Top.
            double screenHeight = SystemParameters.WorkArea.Height;
            MainWindow mainwindow = MainViewManager.getInstence().MainWindowObject;
            if (mainwindow != null)
            {
                // Centres the window vertically in the work area. With a top of 0 and a height of
                // 1040, a 388-high window gets Top 520 − 194 = 326. This runs only when the main
                // window exists.
                this.Top = SystemParameters.WorkArea.Top + screenHeight / 2 - this.Height / 2;
            }
        }

    }
}
