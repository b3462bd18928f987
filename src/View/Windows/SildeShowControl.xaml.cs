/*
 * Runs a three-slot image carousel in a WPF grid. Six banner pictures are loaded as pack
 * resources, and a left, a larger center and a right Image are placed in MainGird. Each step
 * animates every slot into its neighbour's size and margin while a new hidden "bottom" image grows
 * into the slot that empties. Steps come from a 3.5 second DispatcherTimer, from the arrow
 * buttons, or from the focus radio buttons, which first retag images so the chosen picture lands
 * in the center. Which slot an image fills is kept on the shared ImageSourceModel.ImgPosition
 * values, not on the Image elements, and IsPlayAnimation blocks clicks until the center, side and
 * bottom storyboards have all reported completion through FinishIdentify.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using TransferUI.Utilities;
using ToolsHelper.RegisterInfo;

namespace TransferUI.View.Windows
{
    /// <summary>
    /// 首页轮播图
    /// </summary>
    public partial class SildeShowControl : UserControl
    {
        /// <summary>
        /// 保存imge资源
        /// </summary>
        List<ImageSourceModel> ImgSourceList = new List<ImageSourceModel>();

        /// <summary>
        /// 播放速率
        /// </summary>
        double PlayRate = 0.2;

        #region 自动播放
        /// <summary>
        /// 播放类型
        /// </summary>
        private PlayType _playType;

        /// <summary>
        /// 时间控制器
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer();

        /// <summary>
        /// 判断是否已切换过
        /// </summary>
        private bool IsClick = false;

        /// <summary>
        /// 判断点击的左右标识
        /// </summary>
        private ClickType IsClickLeftOrRight;

        /// <summary>
        /// 判断动画是否在执行中
        /// </summary>
        private bool IsPlayAnimation = false;

        /// <summary>
        /// 判断是否单击焦点按钮
        /// </summary>
        private bool IsFocusClick = false;

        /// <summary>
        /// 判断动画完成的标记
        /// </summary>
        private int FinishIdentify = 0;

        #endregion

        #region Animation Image

        /// <summary>
        /// 中间图片
        /// </summary>
        Image CenterImage = null;

        /// <summary>
        /// 移除图片
        /// </summary>
        Image RemoveImage = null;

        /// <summary>
        /// 底部图片
        /// </summary>
        Image BottomImage = null;

        /// <summary>
        /// 要创建的对象 image
        /// </summary>
        Image NextCenterImage = null;

        /// <summary>
        /// 要更新透明度的
        /// </summary>
        Image FormerCenterImage = null;

        #endregion

        /// <summary>
        /// Flips between 0 and 1 on each firing of storyboard_Completed, so it has to be 0 when a
        /// step starts; that holds as long as both side storyboards of every step complete.
        /// </summary>
        int sideCompletedToggle = 0;

        /// <summary>
        /// 轮播图片
        /// </summary>
        public SildeShowControl()
        {
            // The named elements used below (leftbtn, rightbtn, PlayPanel, MainGird,
            // FocusBtnControl) exist only after InitializeComponent has run, so it must come
            // first.
            InitializeComponent();
            this.leftbtn.Click += new RoutedEventHandler(leftbtn_Click);
            this.rightbtn.Click += new RoutedEventHandler(rightbtn_Click);

            // Hovering over PlayPanel pauses the timer and leaving resumes it in automatic mode.
            this.PlayPanel.MouseEnter += new MouseEventHandler(MainGird_MouseEnter);
            this.PlayPanel.MouseLeave += new MouseEventHandler(MainGird_MouseLeave);

            // Builds the image list and the three starting Images; it runs before AutoPlayImage so
            // the first tick finds tagged slot images in MainGird.
            LoadXmlImagePath();
            // OnTick is hooked and the timer started only if _playType already equals
            // PlayType.Auto here; nothing assigns the field before this call, so that depends on
            // the enum's default value.
            AutoPlayImage();
        }

        #region Load处理

        /// <summary>
        /// 获取路径
        /// </summary>
        private void LoadXmlImagePath()
        {
            List<string> ImagePathList = new List<string>();
            SoftwareInfo soft = SoftwareInfo.getInstence();

            // The app name fills placeholder {0} of the path pattern.
            string productName = soft.ProgramBaseInfo.AppName.ToString();
            string imagePath = string.Empty;

            // For one app name combined with Japanese culture the path pattern is fixed in code;
            // every other case takes it from the localized resource "Product_SlideShow".
            if(productName == "AnyTrans" && LanguageResManager.Culture == "ja-JP")
            {
                imagePath = "Resources/Image/JP-Image/Product/{0}/SlideShow/banner{1}.png";
                // Exactly six banners: indexes 0 to 5 fill {1}, so i = 2 gives
                // ".../SlideShow/banner2.png" with the app name in the {0} folder.
                for(int i = 0 ; i < 6 ; i++)
                {
                    string pathItem = string.Format(imagePath , productName , i);
                    ImagePathList.Add(pathItem);
                }
            }
            else
            {
                imagePath = LanguageResManager.GetResourceValue("Product_SlideShow");
                for(int i = 0 ; i < 6 ; i++)
                {
                    // The resource pattern gets the same two arguments; string.Format ignores
                    // arguments the pattern does not use, but a placeholder above {1} throws
                    // FormatException.
                    string pathItem = string.Format(imagePath , productName , i);
                    ImagePathList.Add(pathItem);
                }
            }

            // ImgSourceList is filled here and is read by both the focus buttons and the layout,
            // so this call must come before the next two.
            CreateImage(ImagePathList);

            // The focus radio buttons bind to the same model objects the slide Tags point to, so
            // setting IsCheckRadio on a model selects its button once the list is refreshed.
            FocusBtnControl.ItemsSource = ImgSourceList;

            CreateWindowLayoutChart();
        }

        /// <summary>
        /// 构建图片资源
        /// </summary>
        /// <param name="ImagePathList">图片路径</param>
        private void CreateImage(List<string> ImagePathList)
        {
            // A null or empty path list adds nothing, and CreateWindowLayoutChart then places no
            // images.
            if(ImagePathList != null)
            {
                if(ImagePathList.Count > 0)
                {
                    for(int i = 0 ; i < ImagePathList.Count ; i++)
                    {
                        ImageSourceModel imgSourceModel = new ImageSourceModel();
                        // ImageId equals the list index; every later lookup (Find by ImageId,
                        // wrap-around at Count) relies on the ids running 0 to Count-1 without
                        // gaps.
                        imgSourceModel.ImageId = i;
                        imgSourceModel.ImagePath = ImagePathList[i];

                        // Each relative path becomes an absolute pack URI into the application's
                        // resources; a path that does not form a valid URI makes the Uri
                        // constructor throw here.
                        string relativePath = "pack://application:,,,/" + imgSourceModel.ImagePath;
                        ImageSource src = new BitmapImage(new Uri(relativePath));
                        imgSourceModel.ImgSource = src;

                        ImgSourceList.Add(imgSourceModel);
                    }
                }
            }
        }

        /// <summary>
        /// 创建窗口布局图
        /// </summary>
        private void CreateWindowLayoutChart()
        {
            if(ImgSourceList != null)
            {
                // With three or fewer pictures no Image is placed, and the step methods then find
                // no slot images to move.
                if(ImgSourceList.Count > 3)
                {
                    #region 添加左侧Image

                    //添加左侧Image
                    Image LeftImage = new Image();
                    // Every slide image, including the bottom images created later, routes clicks
                    // to Image_MouseLeftButtonDown.
                    LeftImage.MouseLeftButtonDown += new MouseButtonEventHandler(Image_MouseLeftButtonDown);
                    LeftImage.Width = 370;
                    LeftImage.Height = 230;
                    LeftImage.Cursor = Cursors.Hand;
                    // The left slot shows the last picture, so the start reads last, 0, 1 from
                    // left to right, treating the list as a ring.
                    LeftImage.Source = ImgSourceList[ImgSourceList.Count - 1].ImgSource;
                    LeftImage.Opacity = 0.5;
                    // The slot is recorded on the model, not the Image; GetAnimationImage finds
                    // slots by reading it back through Tag.
                    ImgSourceList[ImgSourceList.Count - 1].ImgPosition = ImagePosition.Left;
                    LeftImage.Tag = ImgSourceList[ImgSourceList.Count - 1];
                    // The right margin takes up all of the grid's width except the image's 370
                    // plus 25, which pushes the image to the left side; with a 900-wide grid it is
                    // 900 - 370 - 25 = 505. The right image mirrors this with a left margin.
                    double leftthickness = MainGird.Width - LeftImage.Width - 25;
                    LeftImage.Margin = new Thickness(0 , 0 , leftthickness , 0);
                    MainGird.Children.Add(LeftImage);
                    #endregion

                    #region 添加右侧Image
                    //添加右侧Image
                    Image RightImage = new Image();
                    RightImage.MouseLeftButtonDown += new MouseButtonEventHandler(Image_MouseLeftButtonDown);
                    RightImage.Width = 370;
                    RightImage.Cursor = Cursors.Hand;
                    RightImage.Height = 230;
                    RightImage.Source = ImgSourceList[1].ImgSource;
                    RightImage.Opacity = 0.5;
                    ImgSourceList[1].ImgPosition = ImagePosition.Right;
                    RightImage.Tag = ImgSourceList[1];

                    double rightthickness = MainGird.Width - RightImage.Width - 25;
                    RightImage.Margin = new Thickness(rightthickness , 0 , 0 , 0);
                    MainGird.Children.Add(RightImage);

                    #endregion

                    #region 添加中间Image
                    //添加中间Image
                    Image CenterImage = new Image();
                    CenterImage.MouseLeftButtonDown += new MouseButtonEventHandler(Image_MouseLeftButtonDown);
                    CenterImage.Width = 504;
                    CenterImage.Cursor = Cursors.Hand;
                    CenterImage.Height = 284;
                    CenterImage.Source = ImgSourceList[0].ImgSource;
                    ImgSourceList[0].ImgPosition = ImagePosition.Center;
                    // Picture 0's focus button starts selected to match the center.
                    ImgSourceList[0].IsCheckRadio = true;
                    CenterImage.Tag = ImgSourceList[0];
                    // The center keeps a zero margin and is centred; that zero Thickness is what a
                    // side image animates to when it becomes the center.
                    CenterImage.HorizontalAlignment = HorizontalAlignment.Center;
                    MainGird.Children.Add(CenterImage);

                    // The local variable shadows the field, so this assignment is what gives the
                    // field its starting center, which FocusClick and storyboard_Completed read.
                    this.CenterImage = CenterImage;

                    #endregion
                }
            }
        }

        #endregion

        /// <summary>
        /// 自动播放
        /// </summary>
        private void AutoPlayImage()
        {
            if(_playType == PlayType.Auto)
            {
                _timer.Tick += OnTick;
                // 3.5 seconds is far longer than a step's 0.2 seconds, so a tick normally lands
                // after the previous step has finished; OnTick itself does not check
                // IsPlayAnimation.
                _timer.Interval = TimeSpan.FromSeconds(3.5);
                _timer.Start();
            }
        }

        /// <summary>
        /// 定时器触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTick(Object sender , EventArgs e)
        {
            // After a click has set PlayType.Hand, the next tick stops the timer instead of
            // stepping; only MainGird_MouseLeave switches back to Auto and restarts it.
            if(_playType == PlayType.Auto)
            {
                //右播放
                RightPlay();
            }
            else
            {
                //停止定时器
                _timer.Stop();
            }
        }

        #region ButtonEvent 

        /// <summary>
        /// rightbtn_Click
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void rightbtn_Click(object sender , RoutedEventArgs e)
        {
            // A click during a step is ignored; IsPlayAnimation stays true until
            // CheckAnimationFinish has counted all three completions.
            if(!IsPlayAnimation)
            {
                // Hand mode makes the next timer tick stop the timer.
                _playType = PlayType.Hand;
                RightPlay();
            }
        }
        /// <summary>
        /// 播放下一张
        /// </summary>
        private void RightPlay()
        {

            // -1 tells GetAnimationImage to advance by one without retagging any image.
            PrepareLeftAnimation(-1);
        }
        /// <summary>
        /// 播放下一张
        /// </summary>
        private void RightPlay(int CenterImgId)
        {

            // With an id, GetAnimationImage first retags the right and center images so that the
            // picture with this id is the one moved into the center.
            PrepareLeftAnimation(CenterImgId);
        }
        /// <summary>
        /// 向左播放准备动画
        /// </summary>
        private void PrepareLeftAnimation(int CenterImgId)
        {
            // The direction must be set before GetAnimationImage, which uses it to pick the next
            // center and the bottom picture, and before the animation helpers, which use it to
            // assign new slot positions.
            IsClickLeftOrRight = ClickType.left;
            UIElementCollection elementCollection = MainGird.Children;
            if(elementCollection != null)
            {
                if(elementCollection.Count > 0)
                {
                    Image Left_ImageItem = null;
                    Image Rigth_ImageItem = null;
                    Image Center_ImageItem = null;
                    // Besides finding the slots, this appends a new bottom Image to
                    // MainGird.Children.
                    GetAnimationImage(elementCollection , out Left_ImageItem , out Rigth_ImageItem , out Center_ImageItem , CenterImgId);

                    if(Left_ImageItem != null &&
                       Rigth_ImageItem != null &&
                       Center_ImageItem != null)
                    {
                        // All sizes and margins are read before any storyboard starts, so each
                        // image targets its neighbour's pre-step geometry rather than a value
                        // already being animated.
                        double LeftWidth = Left_ImageItem.Width;
                        double LeftHeight = Left_ImageItem.Height;
                        Thickness LeftThickness = Left_ImageItem.Margin;

                        double CenterWidth = Center_ImageItem.Width;
                        double CenterHeight = Center_ImageItem.Height;
                        Thickness CenterThickness = Center_ImageItem.Margin;

                        // elementCollection is the live Children collection, so after
                        // GetAnimationImage appended the bottom image, the last element is that
                        // new image.
                        Image BottomImageItem = elementCollection[elementCollection.Count-1] as Image;

                        double RightWidth = Rigth_ImageItem.Width;
                        double RightHeight = Rigth_ImageItem.Height;
                        Thickness RightThickness = Rigth_ImageItem.Margin;

                        //防止动画执行的时候继续动画
                        IsPlayAnimation = true;

                        Thickness thickness = new Thickness(0 , 0 , 0 , 0);
                        // Moving left: the left image shrinks to zero and is removed on
                        // completion, the center takes the left geometry, the right takes the
                        // center's, and the bottom grows into the right's. From pictures 5,0,1 the
                        // bottom holds 2, and afterwards 0,1,2 show.
                        LeftAnimation(Left_ImageItem , 0 , 0 , thickness);
                        ConterAnimation(Center_ImageItem , LeftHeight , LeftWidth , LeftThickness);
                        RightAnimation(Rigth_ImageItem , CenterHeight , CenterWidth , CenterThickness);
                        BottomAnimation(BottomImageItem , RightHeight , RightWidth , RightThickness);

                        if(!IsClick)
                            IsClick = true;
                    }
                }
            }
        }

        /// <summary>
        /// lefttbtn_Click
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void leftbtn_Click(object sender , RoutedEventArgs e)
        {
            if(!IsPlayAnimation)
            {
                _playType = PlayType.Hand;
                LeftPlay();
            }
        }

        /// <summary>
        /// 播放上一张
        /// </summary>
        private void LeftPlay()
        {
            PrepareRightAnimation(-1);
        }
        /// <summary>
        /// 播放上一张
        /// </summary>
        private void LeftPlay(int CenterImgId)
        {
            PrepareRightAnimation(CenterImgId);
        }
        /// <summary>
        /// 向右播放准备动画
        /// </summary>
        private void PrepareRightAnimation(int CenterImgId)
        {
            // Mirror of PrepareLeftAnimation; the same order of reading geometry before starting
            // storyboards applies.
            IsClickLeftOrRight = ClickType.right;
            UIElementCollection elementCollection = MainGird.Children;
            if(elementCollection != null)
            {
                if(elementCollection.Count > 0)
                {
                    Image Left_ImageItem = null;
                    Image Rigth_ImageItem = null;
                    Image Center_ImageItem = null;
                    GetAnimationImage(elementCollection , out Left_ImageItem , out Rigth_ImageItem , out Center_ImageItem , CenterImgId);

                    if(Left_ImageItem != null &&
                       Rigth_ImageItem != null &&
                       Center_ImageItem != null)
                    {
                        double LeftWidth = Left_ImageItem.Width;
                        double LeftHeight = Left_ImageItem.Height;
                        Thickness LeftThickness = Left_ImageItem.Margin;

                        double CenterWidth = Center_ImageItem.Width;
                        double CenterHeight = Center_ImageItem.Height;
                        Thickness CenterThickness = Center_ImageItem.Margin;

                        // As above, this is the bottom image GetAnimationImage has just appended.
                        Image BottomImageItem = elementCollection[elementCollection.Count - 1] as Image;


                        double RightWidth = Rigth_ImageItem.Width;
                        double RightHeight = Rigth_ImageItem.Height;
                        Thickness RightThickness = Rigth_ImageItem.Margin;

                        //防止动画执行的时候继续动画
                        IsPlayAnimation = true;
                        Thickness thickness = new Thickness(0 , 0 , 0 , 0);

                        // Moving right: the right image shrinks away, the center takes the right
                        // geometry, the left takes the center's, and the bottom grows into the
                        // left's. From 5,0,1 the next center is 5, the bottom holds 4, and
                        // afterwards 4,5,0 show.
                        RightAnimation(Rigth_ImageItem , 0 , 0 , thickness);
                        ConterAnimation(Center_ImageItem , RightHeight , RightWidth , RightThickness);
                        LeftAnimation(Left_ImageItem , CenterHeight , CenterWidth , CenterThickness);

                        BottomAnimation(BottomImageItem , LeftHeight , LeftWidth , LeftThickness);

                        if(!IsClick)
                            IsClick = true;
                    }
                }
            }
        }

        #endregion

        #region 创建动画资源

        /// <summary>
        /// 获取Animation的Image
        /// </summary>
        /// <param name="ElementCollection">Image列表</param>
        /// <param name="LeftImageItem">左侧Image</param>
        /// <param name="RigthImageItem">右侧Image</param>
        /// <param name="CenterImageItem">中间Image</param>
        private void GetAnimationImage(UIElementCollection ElementCollection , out Image LeftImageItem , out Image RigthImageItem , out Image CenterImageItem , int PlayId)
        {
            LeftImageItem = null;
            RigthImageItem = null;
            CenterImageItem = null;
            // Every child of MainGird must be an Image whose Tag is an ImageSourceModel, otherwise
            // the casts give null and reading ImgPosition throws; when two children carry the same
            // position, the later one wins.
            foreach(var item in ElementCollection)
            {
                Image img = item as Image;
                ImageSourceModel sourceModel = img.Tag as ImageSourceModel;
                if(sourceModel.ImgPosition == ImagePosition.Left)
                {
                    LeftImageItem = img;
                }
                else if(sourceModel.ImgPosition == ImagePosition.Right)
                {
                    RigthImageItem = img;
                }
                else if(sourceModel.ImgPosition == ImagePosition.Center)
                {
                    CenterImageItem = img;
                }
            }
            // Jump mode: existing Images get new Source and Tag values so the step itself stays a
            // normal one-slot move.
            if(PlayId != -1)
            {
                int update_cimgid = 0;
                ImageSourceModel imageResource = ImgSourceList.Find(i => i.ImageId == PlayId);
                // Moving left, the right slot shows the target and the center shows the picture
                // before it, wrapping 0 to Count-1. With center 4 and target 1, right shows 1 and
                // center shows 0, and after the step the slots read 0,1,2.
                if(IsClickLeftOrRight == ClickType.left)
                {
                    RigthImageItem.Source = imageResource.ImgSource;
                    RigthImageItem.Tag = imageResource;
                    update_cimgid = imageResource.ImageId - 1;
                    if(update_cimgid < 0)
                    {
                        update_cimgid = ImgSourceList.Count - 1;
                    }
                }
                else if(IsClickLeftOrRight == ClickType.right)
                {
                    LeftImageItem.Source = imageResource.ImgSource;
                    LeftImageItem.Tag = imageResource;
                    update_cimgid = imageResource.ImageId + 1;
                    if(update_cimgid == ImgSourceList.Count)
                    {
                        update_cimgid = 0;
                    }
                }
                ImageSourceModel update_cimage = ImgSourceList.Find(i => i.ImageId == update_cimgid);
                CenterImageItem.Source = update_cimage.ImgSource;
                CenterImageItem.Tag = update_cimage; ;
            }
            // NextCenterImage is the image that will move into the center; CreateBottom picks the
            // bottom picture relative to its tag.
            if(IsClickLeftOrRight == ClickType.left)
            {
                NextCenterImage = RigthImageItem;
            }
            else if(IsClickLeftOrRight == ClickType.right)
            {
                NextCenterImage = LeftImageItem;
            }
            // Has to follow the retagging above so the bottom picture is chosen from the new tag
            // of NextCenterImage.
            CreateBottom();
        }

        /// <summary>
        /// 创建底层动画资源
        /// </summary>
        private void CreateBottom()
        {
            ImageSourceModel imgModel = NextCenterImage.Tag as ImageSourceModel;
            int imgId = imgModel.ImageId;

            // Holds the ImageId the bottom image will show, computed from the next center's id in
            // the branches below.
            int bottomCount = 0;
            Image BottomImg = new Image();
            BottomImg.MouseLeftButtonDown += new MouseButtonEventHandler(Image_MouseLeftButtonDown);
            // Starts at zero size, zero margin and opacity 0, so it grows out of the grid's middle
            // unseen and is revealed by storybottomboard_Completed.
            BottomImg.Width = 0;
            BottomImg.Height = 0;
            BottomImg.Cursor = Cursors.Hand;
            if(IsClickLeftOrRight == ClickType.left)
            {
                // Moving left, the bottom is the picture after the new center, wrapping the last
                // id to 0: a new center of 5 gives 0, one of 1 gives 2.
                if(imgId == ImgSourceList.Count - 1)
                {
                    bottomCount = 0;
                }
                else
                {
                    bottomCount = imgId + 1;
                }

                ImageSourceModel _btmImg = ImgSourceList.Find(i => i.ImageId == bottomCount);
                // Marked Bottom until BottomAnimation reassigns it to the side slot it grows into.
                _btmImg.ImgPosition = ImagePosition.Bottom;
                BottomImg.Tag = _btmImg;

                if(_btmImg != null)
                {
                    BottomImg.Source = _btmImg.ImgSource;
                }
            }
            else
            {
                // Moving right, the bottom is the picture before the new center, wrapping 0 to the
                // last id: a new center of 0 gives 5, one of 5 gives 4.
                if(imgId == 0)
                {
                    bottomCount = ImgSourceList.Count - 1;
                }
                else
                {
                    bottomCount = imgId - 1;

                    if(bottomCount < 0)
                    {
                        bottomCount = ImgSourceList.Count + bottomCount;
                    }
                }
                ImageSourceModel _btmImg = ImgSourceList.Find(i => i.ImageId == bottomCount);
                _btmImg.ImgPosition = ImagePosition.Bottom;
                BottomImg.Tag = _btmImg;

                if(_btmImg != null)
                {
                    BottomImg.Source = _btmImg.ImgSource;
                }
            }
            BottomImg.Opacity = 0;
            BottomImg.Margin = new Thickness(0 , 0 , 0 , 0);
            // Added last, so it is the last child the Prepare methods read, and it draws above
            // earlier children that share its ZIndex.
            MainGird.Children.Add(BottomImg);
        }
        /// <summary>
        /// 中间图片动画资源
        /// </summary>
        private void ConterAnimation(Image conterImage , double Height , double Width , Thickness thickness)
        {
            // Kept so storyConterboard_Completed can drop the old center's ZIndex after it has
            // moved aside.
            FormerCenterImage = conterImage;

            ImageSourceModel imgModel = conterImage.Tag as ImageSourceModel;

            // The old center moves to the side away from the one the new center comes from.
            if(IsClickLeftOrRight == ClickType.left)
            {
                imgModel.ImgPosition = ImagePosition.Left;
            }
            else
            {
                imgModel.ImgPosition = ImagePosition.Right;
            }
            // The animations find their target by name: the image is registered as "contentborder"
            // just long enough for Begin to resolve it. The matching UnregisterName frees the name
            // for the next step, since registering a name that is already taken throws.
            conterImage.RegisterName("contentborder" , conterImage);

            // The margin and opacity parts last 0.1 seconds while width and height take PlayRate
            // (0.2 seconds); the storyboard completes only when its longest child ends.
            ThicknessAnimation tickAnimat = new ThicknessAnimation(conterImage.Margin , thickness , new Duration(TimeSpan.FromSeconds(0.1)));
            Storyboard.SetTargetName(tickAnimat , "contentborder");
            Storyboard.SetTargetProperty(tickAnimat , new PropertyPath(Image.MarginProperty));

            DoubleAnimation heightDoubleAnimation = new DoubleAnimation(conterImage.Height , Height , new Duration(TimeSpan.FromSeconds(PlayRate)));
            Storyboard.SetTargetName(heightDoubleAnimation , "contentborder");
            Storyboard.SetTargetProperty(heightDoubleAnimation , new PropertyPath(Image.HeightProperty));

            DoubleAnimation widthDoubleAnimation = new DoubleAnimation(conterImage.Width , Width , new Duration(TimeSpan.FromSeconds(PlayRate)));
            Storyboard.SetTargetName(widthDoubleAnimation , "contentborder");
            Storyboard.SetTargetProperty(widthDoubleAnimation , new PropertyPath(Image.WidthProperty));

            DoubleAnimation Opacity = new DoubleAnimation(1 , 0.5 , new Duration(TimeSpan.FromSeconds(0.1)));
            Storyboard.SetTargetName(Opacity , "contentborder");
            Storyboard.SetTargetProperty(Opacity , new PropertyPath(Image.OpacityProperty));

            Storyboard st = new Storyboard();
            st.Children.Add(tickAnimat);
            st.Children.Add(heightDoubleAnimation);
            st.Children.Add(widthDoubleAnimation);
            st.Children.Add(Opacity);
            st.Completed += storyConterboard_Completed;
            // Animated values are held after the storyboard ends, so the next step's reads of
            // Width, Height and Margin return these end values.
            st.Begin(conterImage , true);

            conterImage.UnregisterName("contentborder");
        }

        /// <summary>
        /// 中间动画完成，设置中间的ZIndex
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void storyConterboard_Completed(object sender , EventArgs e)
        {
            // One of the three completions CheckAnimationFinish waits for.
            FinishIdentify++;

            // Back to ZIndex 0 so the old center no longer draws above the new center, which
            // storyboard_Completed raises to 1.
            Panel.SetZIndex(FormerCenterImage , 0);

            CheckAnimationFinish();
        }

        /// <summary>
        /// 左侧动画资源
        /// </summary>
        /// <param name="leftImage">图片</param>
        private void LeftAnimation(Image leftImage , double Height , double Width , Thickness thickness)
        {
            // Moving left, the left image is the one leaving; moving right, it becomes the new
            // center and its model is marked Center.
            if(IsClickLeftOrRight == ClickType.left)
            {
                RemoveImage = leftImage;
            }
            else
            {
                ImageSourceModel imgModel = leftImage.Tag as ImageSourceModel;

                imgModel.ImgPosition = ImagePosition.Center;
                CenterImage = leftImage;
            }
            // Same register, begin, unregister pattern as ConterAnimation, under its own name so
            // the four storyboards of a step can resolve their targets.
            leftImage.RegisterName("leftborder" , leftImage);

            DoubleAnimation heightDoubleAnimation = new DoubleAnimation(leftImage.Height , Height , new Duration(TimeSpan.FromSeconds(PlayRate)));
            Storyboard.SetTargetName(heightDoubleAnimation , "leftborder");
            Storyboard.SetTargetProperty(heightDoubleAnimation , new PropertyPath(Image.HeightProperty));

            ThicknessAnimation tickAnimat = new ThicknessAnimation(leftImage.Margin , thickness , new Duration(TimeSpan.FromSeconds(PlayRate)));
            Storyboard.SetTargetName(tickAnimat , "leftborder");
            Storyboard.SetTargetProperty(tickAnimat , new PropertyPath(Image.MarginProperty));

            DoubleAnimation widthDoubleAnimation = new DoubleAnimation(leftImage.Width , Width , new Duration(TimeSpan.FromSeconds(PlayRate)));
            Storyboard.SetTargetName(widthDoubleAnimation , "leftborder");
            Storyboard.SetTargetProperty(widthDoubleAnimation , new PropertyPath(Image.WidthProperty));

            DoubleAnimation Opacity = new DoubleAnimation(0.5 , 1 , new Duration(TimeSpan.FromSeconds(0.1)));
            Storyboard.SetTargetName(Opacity , "leftborder");
            Storyboard.SetTargetProperty(Opacity , new PropertyPath(Image.OpacityProperty));

            Storyboard st = new Storyboard();
            st.Children.Add(tickAnimat);
            st.Children.Add(heightDoubleAnimation);
            st.Children.Add(widthDoubleAnimation);
            st.Children.Add(Opacity);

            st.Completed += storyboard_Completed;
            // Sets a local opacity on whatever CenterImage holds at this point; while an opacity
            // animation runs on that image, the animated value shows instead.
            CenterImage.Opacity = 1;
            st.Begin(leftImage , true);

            leftImage.UnregisterName("leftborder");
        }

        /// <summary>
        /// storyboard_Completed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void storyboard_Completed(object sender , EventArgs e)
        {
            // This handler is attached to both the left and the right storyboard of a step, so it
            // fires twice. sideCompletedToggle makes the body run once per step, and that one run
            // counts as one of the three completions.
            if(sideCompletedToggle == 0)
            {
                // The one counted run per step: remove the image that shrank away, raise the new
                // center above other children and make it fully opaque.
                FinishIdentify++;
                // RemoveImage was set by LeftAnimation or RightAnimation according to the
                // direction of this step.
                MainGird.Children.Remove(RemoveImage);
                Panel.SetZIndex(CenterImage , 1);

                CenterImage.Opacity = 1;
                // Moves the radio selection to the picture now in the center.
                if(!IsFocusClick)
                {
                    ImageSourceModel centerImgModel = CenterImage.Tag as ImageSourceModel;
                    // The source collection is ImgSourceList itself, so this walks the same model
                    // objects the slide Tags point to.
                    System.Collections.IEnumerable cmItems = FocusBtnControl.Items.SourceCollection;
                    foreach(var item in cmItems)
                    {
                        ImageSourceModel model = item as ImageSourceModel;
                        if(model.ImageId == centerImgModel.ImageId)
                        {
                            model.IsCheckRadio = true;
                        }
                        else
                        {
                            model.IsCheckRadio = false;
                        }
                    }

                    // Refresh regenerates the item views so the changed IsCheckRadio values show.
                    FocusBtnControl.Items.Refresh();
                }
                sideCompletedToggle = 1;
                CheckAnimationFinish();
            }
            else { sideCompletedToggle = 0; }
        }

        /// <summary>
        /// 右侧动画资源
        /// </summary>
        /// <param name="rightImage">图片</param>
        private void RightAnimation(Image rightImage , double Height , double Width , Thickness thickness)
        {
            // Moving right, the right image is the one leaving; moving left, it becomes the new
            // center and its model is marked Center.
            if(IsClickLeftOrRight == ClickType.right)
            {
                RemoveImage = rightImage;
            }
            else
            {
                ImageSourceModel imgModel = rightImage.Tag as ImageSourceModel;
                imgModel.ImgPosition = ImagePosition.Center;
                CenterImage = rightImage;
            }
            // Registered under a separate name from the other slots so both side storyboards can
            // run at once.
            rightImage.RegisterName("rightborder" , rightImage);

            DoubleAnimation heightDoubleAnimation = new DoubleAnimation(rightImage.Height , Height , new Duration(TimeSpan.FromSeconds(PlayRate)));
            Storyboard.SetTargetName(heightDoubleAnimation , "rightborder");
            Storyboard.SetTargetProperty(heightDoubleAnimation , new PropertyPath(Image.HeightProperty));

            DoubleAnimation widthDoubleAnimation = new DoubleAnimation(rightImage.Width , Width , new Duration(TimeSpan.FromSeconds(PlayRate)));
            Storyboard.SetTargetName(widthDoubleAnimation , "rightborder");
            Storyboard.SetTargetProperty(widthDoubleAnimation , new PropertyPath(Image.WidthProperty));

            ThicknessAnimation tickAnimat = new ThicknessAnimation(rightImage.Margin , thickness , new Duration(TimeSpan.FromSeconds(PlayRate)));
            Storyboard.SetTargetName(tickAnimat , "rightborder");
            Storyboard.SetTargetProperty(tickAnimat , new PropertyPath(Image.MarginProperty));

            DoubleAnimation Opacity = new DoubleAnimation(0.5 , 1 , new Duration(TimeSpan.FromSeconds(0.1)));
            Storyboard.SetTargetName(Opacity , "rightborder");
            Storyboard.SetTargetProperty(Opacity , new PropertyPath(Image.OpacityProperty));

            Storyboard st = new Storyboard();
            st.Children.Add(heightDoubleAnimation);
            st.Children.Add(widthDoubleAnimation);
            st.Children.Add(tickAnimat);
            st.Children.Add(Opacity);

            // Shares storyboard_Completed with the left storyboard; the toggle there counts the
            // pair once.
            st.Completed += storyboard_Completed;
            st.Begin(rightImage , true);

            rightImage.UnregisterName("rightborder");
        }

        /// <summary>
        /// 底部动画资源
        /// </summary>
        /// <param name="bottomImage">图片</param>
        private void BottomAnimation(Image bottomImage , double Height , double Width , Thickness thickness)
        {
            ImageSourceModel imgModel = bottomImage.Tag as ImageSourceModel;
            // The bottom picture takes the side slot that the new center left: right when moving
            // left, left when moving right.
            if(IsClickLeftOrRight == ClickType.left)
            {
                imgModel.ImgPosition = ImagePosition.Right;
            }
            else
            {
                imgModel.ImgPosition = ImagePosition.Left;
            }

            bottomImage.RegisterName("bottomborder" , bottomImage);

            ThicknessAnimation tickAnimat = new ThicknessAnimation(bottomImage.Margin , thickness , new Duration(TimeSpan.FromSeconds(PlayRate)));
            Storyboard.SetTargetName(tickAnimat , "bottomborder");
            Storyboard.SetTargetProperty(tickAnimat , new PropertyPath(Image.MarginProperty));

            DoubleAnimation heightDoubleAnimation = new DoubleAnimation(bottomImage.Height , Height , new Duration(TimeSpan.FromSeconds(PlayRate)));
            Storyboard.SetTargetName(heightDoubleAnimation , "bottomborder");
            Storyboard.SetTargetProperty(heightDoubleAnimation , new PropertyPath(Image.HeightProperty));

            DoubleAnimation widthDoubleAnimation = new DoubleAnimation(bottomImage.Width , Width , new Duration(TimeSpan.FromSeconds(PlayRate)));
            Storyboard.SetTargetName(widthDoubleAnimation , "bottomborder");
            Storyboard.SetTargetProperty(widthDoubleAnimation , new PropertyPath(Image.WidthProperty));

            // No opacity animation here: the bottom image stays invisible while it grows and is
            // set to 0.5 only on completion.
            Storyboard st = new Storyboard();
            st.Children.Add(tickAnimat);
            st.Children.Add(heightDoubleAnimation);
            st.Children.Add(widthDoubleAnimation);

            st.Completed += storybottomboard_Completed;
            // Stored so the completion handler knows which image to reveal; the next step
            // overwrites it.
            BottomImage = bottomImage;
            st.Begin(bottomImage , true);

            bottomImage.UnregisterName("bottomborder");           
        }

        /// <summary>
        /// 底部图片动画完成
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void storybottomboard_Completed(object sender , EventArgs e)
        {
            // Third of the three completions; the image now shows at the same 0.5 opacity as the
            // other side image.
            FinishIdentify++;
            BottomImage.Opacity = 0.5;
            CheckAnimationFinish();
        }
        #endregion


        #region 鼠标进入与离开

        /// <summary>
        /// 鼠标进入
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        void MainGird_MouseEnter(object sender , MouseEventArgs e)
        {
            if(_timer != null)
            {
                // Pauses autoplay only while it is running; a stopped timer is left as is.
                if(_timer.IsEnabled)
                {
                    _timer.Stop();
                }
            }
        }

        /// <summary>
        /// 鼠标离开
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        void MainGird_MouseLeave(object sender , MouseEventArgs e)
        {
            if(_timer != null)
            {
                if(!_timer.IsEnabled)
                {
                    // Leaving always switches back to Auto, even after a click set Hand mode, so
                    // autoplay resumes once the pointer leaves the panel.
                    _playType = PlayType.Auto;
                    _timer.Start();
                }
            }
        }

        #endregion

        #region 焦点按钮点击

        /// <summary>
        /// 焦点按钮点击
        /// </summary>
        private void FocusClick(object sender , RoutedEventArgs e)
        {
            TransferUI.Controls.ImageRadioButton rbtn = sender as TransferUI.Controls.ImageRadioButton;
            // Like the arrow buttons, a click while a step is still animating is ignored.
            if(rbtn != null && !IsPlayAnimation)
            {
                // Compares the centered picture with the button's picture to choose the direction
                // of the jump.
                ImageSourceModel centerImgModel = CenterImage.Tag as ImageSourceModel;
                ImageSourceModel rbtnTagModel = rbtn.DataContext as ImageSourceModel;
                if(rbtnTagModel != null)
                {
                    // Clicking the button of the picture already in the center does nothing.
                    if(centerImgModel.ImageId != rbtnTagModel.ImageId)
                    {
                        if(centerImgModel.ImageId < rbtnTagModel.ImageId)
                        {
                            _playType = PlayType.Hand;
                            IsClickLeftOrRight = ClickType.left;
                            // LeftPlay leads to PrepareRightAnimation, which sets ClickType.right
                            // before retagging, so a larger target is reached by moving right:
                            // center 1 and target 4 end as 3,4,5.
                            LeftPlay(rbtnTagModel.ImageId);
                        }
                        else
                        {
                            _playType = PlayType.Hand;
                            IsClickLeftOrRight = ClickType.right;
                            // RightPlay leads to PrepareLeftAnimation, which sets ClickType.left,
                            // so a smaller target is reached by moving left: center 4 and target 1
                            // end as 0,1,2.
                            RightPlay(rbtnTagModel.ImageId);
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// 检查动画播放完成标识符
        /// </summary>
        private void CheckAnimationFinish()
        {
            // The three are the center storyboard, the single counted side completion and the
            // bottom storyboard, in whatever order they end.
            if(FinishIdentify == 3)
            {
                // Resetting the counter here readies it for the next step, and clearing the flag
                // lets clicks through again.
                FinishIdentify = 0;
                IsPlayAnimation = false;
            }
        }

        #region CenterImage 点击进入 下载界面
        private void Image_MouseLeftButtonDown(object sender , MouseButtonEventArgs e)
        {
            SoftwareInfo soft = SoftwareInfo.getInstence();
            // Any slide image leads here, not only the center one; the registration state decides
            // which address is opened.
            if(soft.IsNeedRegister)
            {
                buyNowCommand();
            }
            else
            {
                upgradenowCommand();
            }
        }


        private void buyNowCommand()
        {
            SoftwareInfo soft = SoftwareInfo.getInstence();
            string buyurl = LanguageResManager.GetResourceValue("Buy_Url");
            if(!string.IsNullOrEmpty(buyurl))
            {
                // The app version fills {0} of the localized address; an empty or missing resource
                // means nothing is opened.
                buyurl = string.Format(buyurl , soft.ProgramBaseInfo.AppVersion);
                CommonTool.OpenURL_shellMethod(buyurl);
            }
        }

        private void upgradenowCommand()
        {
            SoftwareInfo soft = SoftwareInfo.getInstence();
            string upgradenowUrl = LanguageResManager.GetResourceValue("Upgrade_Url");
            if(!string.IsNullOrEmpty(upgradenowUrl))
            {
                // Same pattern as buyNowCommand, using the "Upgrade_Url" resource.
                upgradenowUrl = string.Format(upgradenowUrl , soft.ProgramBaseInfo.AppVersion);
                CommonTool.OpenURL_shellMethod(upgradenowUrl);
            }
        }

        #endregion
    }
}
