/*
 * Provides a WPF editor panel for one TypicalEleImgDrawer. It builds a column of thumbnail
 * buttons, one per entry of EleImgDrawerList, and lets the user pick the selected image drawer.
 * Slider, checkbox and button changes become bubbling DrawImage or ApplyToAll routed events, so an
 * ancestor element performs the actual redraw. The two-argument constructor sets the model,
 * DataContext and parent EleDrawer before InitControlData subscribes to the model's selection and
 * enable notifications, and the Unloaded handler removes those subscriptions. Most handlers check
 * IsLoaded so that values applied while the XAML initializes do not trigger redraws.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using RoadSectionDesign.Model;
using System.Windows.Controls.Primitives;

namespace RoadSectionDesign.UserControls {
    /// <summary>
    /// UC_ImageDrawerDetailEditor.xaml 的交互逻辑
    /// </summary>
    public partial class UC_ImageDrawerDetailEditor : UserControl {
        #region
        /// <summary>
        /// 当前的输入参数
        /// </summary>
        public TypicalEleImgDrawer TypicalImgDrawer {
            get;
            set;
        }

        /// <summary>
        /// 凭借当前控件的父控件
        /// </summary>
        public UC_ElementDrawer EleDrawer {
            get;
            set;
        }

        #endregion

        #region

        /// <summary>
        /// 绘制路事件
        /// </summary>
        public event RoutedEventHandler DrawImage {
            add {
                AddHandler(DrawImageEvent, value);
            }
            remove {
                RemoveHandler(DrawImageEvent, value);
            }
        }

        /// <summary>
        /// Registered with the Bubble strategy, so any ancestor (such as the element drawer or the
        /// canvas) can handle the redraw requests raised throughout this editor.
        /// </summary>
        public static readonly RoutedEvent DrawImageEvent = EventManager.RegisterRoutedEvent(
        "DrawImage", RoutingStrategy.Bubble, typeof(RoutedEvent), typeof(UC_ImageDrawerDetailEditor));

        public event RoutedEventHandler ApplyToAll {
            add {
                AddHandler(ApplyToAllEvent, value);
            }
            remove {
                RemoveHandler(ApplyToAllEvent, value);
            }
        }

        /// <summary>
        /// Bubbles like DrawImage but is raised only from the apply-to-all button, and leaves the
        /// copying of settings to whichever ancestor handles it.
        /// </summary>
        public static readonly RoutedEvent ApplyToAllEvent = EventManager.RegisterRoutedEvent(
       "ApplyToAll", RoutingStrategy.Bubble, typeof(RoutedEvent), typeof(UC_ImageDrawerDetailEditor));
        #endregion

        #region Public Method

        #region Constructor
        public UC_ImageDrawerDetailEditor() {
            InitializeComponent();
            // TypicalImgDrawer is still null here, so the controls are filled only once one is set.
            DataContext = TypicalImgDrawer;
            if (TypicalImgDrawer != null)
                InitControlData();
        }
        /// <summary>
        /// Order matters here: TypicalImgDrawer must be assigned before InitControlData, which
        /// dereferences SelectedImageDrawer and PubDrawDetail without null checks. EleDrawer is
        /// required later by setAttatchButtonState.
        /// </summary>
        public UC_ImageDrawerDetailEditor(TypicalEleImgDrawer typicalImgDrawer, UC_ElementDrawer uc) {
            InitializeComponent();
            TypicalImgDrawer = typicalImgDrawer;
            DataContext = TypicalImgDrawer;
            EleDrawer = uc;
            InitControlData();
            //编辑器移出画布后不再使用，解除在绘制器上的订阅
            this.Unloaded += delegate {
                TypicalImgDrawer.SelectedImageDrawerChangeEvent -= TypicalImgDrawer_SelectedImageDrawerChangeEvent;
                TypicalImgDrawer.PubDrawDetail.IsEnableChanged -= PubDrawDetail_IsEnableChanged;
            };
        }
        #endregion

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitControlData() {
            //TypicalImageEditor事件
            TypicalImgDrawer.SelectedImageDrawerChangeEvent += TypicalImgDrawer_SelectedImageDrawerChangeEvent;
            // These two text blocks get their own DataContext, overriding the control's, so they
            // show the selected drawer's name and its PriDrawDetail count. They are rebound
            // whenever the selection changes.
            textBlock_ItemName.DataContext = TypicalImgDrawer.SelectedImageDrawer;
            textBlock_ImgCount.DataContext = TypicalImgDrawer.SelectedImageDrawer.PriDrawDetail;
            //IsEnableCheckbox的checked的事件
            TypicalImgDrawer.PubDrawDetail.IsEnableChanged += PubDrawDetail_IsEnableChanged;
            //如果不是数组式的图,就隐藏个数,隐藏添加删除按钮
            if (!(TypicalImgDrawer.SelectedImageDrawer.DrawBehaviour.IsGapAvailable)) {
                textBlock_ImgNo.Visibility = Visibility.Hidden;
                textBlock_ImgCount.Visibility = Visibility.Hidden;
                button_AddImg.Visibility = Visibility.Hidden;
                button_ReduceImg.Visibility = Visibility.Hidden;
            }
            // The disabled overlay is only made visible here; hiding it after a later enable is
            // left to PubDrawDetail_IsEnableChanged.
            if (!(TypicalImgDrawer.PubDrawDetail.IsEnable)) {
                border_IsEnable.Visibility = Visibility.Visible;
            }
            //构造StackPanel里边的Button
            for (int i = 0; i < TypicalImgDrawer.EleImgDrawerList.Count; i++) {
                // Each entry becomes a Border wrapping a 40x40 white Button whose Image loads from
                // SketchPath and whose Tag holds the ImageDrawer. bt_Click reads the Tag back and
                // recolors button.Parent, so this Border-around-Button nesting must be kept.
                Border border = new Border();
                border.BorderThickness = new Thickness(1.5);
                Button bt = new Button();
                bt.Height = 40;
                bt.Width = 40;
                bt.Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                Image img = new Image();
                img.Source = new BitmapImage(new Uri(TypicalImgDrawer.EleImgDrawerList[i].SketchPath, UriKind.RelativeOrAbsolute));
                img.Margin = new Thickness(1, 1, 1, 1);
                bt.Content = img;
                bt.Tag = TypicalImgDrawer.EleImgDrawerList[i];
                border.Child = bt;
                border.Margin = new Thickness(0, 0, 0, 2);
                stackPanel_ImageList.Children.Add(border);
                bt.Click += new RoutedEventHandler(bt_Click);
                // Only the entry equal to the current selection gets the dark grey (50,50,50)
                // outline; all others start transparent.
                if (TypicalImgDrawer.EleImgDrawerList[i] == TypicalImgDrawer.SelectedImageDrawer) {
                    border.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 50, 50, 50));
                }
                else {
                    border.BorderBrush = new SolidColorBrush(Colors.Transparent);
                }
            }
        }

        //启用状态发生了变化,更新遮罩和按钮状态
        void PubDrawDetail_IsEnableChanged() {
            // The overlay tracks the enable state both ways: hidden when enabled, visible when
            // disabled.
            if (TypicalImgDrawer.PubDrawDetail.IsEnable) {
                border_IsEnable.Visibility = Visibility.Hidden;
            }
            else {
                border_IsEnable.Visibility = Visibility.Visible;
            }
            // setAttatchButtonState reaches the parent canvas through EleDrawer. The IsLoaded
            // guard keeps notifications that arrive before the editor is in the visual tree from
            // touching it.
            if (this.IsLoaded)
                setAttatchButtonState();
        }
        /// <summary>
        /// Runs when the model reports a new selection. It rebinds the two text blocks and, unlike
        /// InitControlData (which can only hide them), shows or hides the count and add/remove
        /// controls according to IsGapAvailable.
        /// </summary>
        void TypicalImgDrawer_SelectedImageDrawerChangeEvent() {
            textBlock_ItemName.DataContext = TypicalImgDrawer.SelectedImageDrawer;
            textBlock_ImgCount.DataContext = TypicalImgDrawer.SelectedImageDrawer.PriDrawDetail;
            if (TypicalImgDrawer.SelectedImageDrawer.DrawBehaviour.IsGapAvailable) {
                textBlock_ImgNo.Visibility = Visibility.Visible;
                textBlock_ImgCount.Visibility = Visibility.Visible;
                button_AddImg.Visibility = Visibility.Visible;
                button_ReduceImg.Visibility = Visibility.Visible;
            }
            else {
                textBlock_ImgNo.Visibility = Visibility.Hidden;
                textBlock_ImgCount.Visibility = Visibility.Hidden;
                button_AddImg.Visibility = Visibility.Hidden;
                button_ReduceImg.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Every child of stackPanel_ImageList is cast to Border, so the panel must contain only
        /// the Borders built in InitControlData.
        /// </summary>
        void bt_Click(object sender, RoutedEventArgs e) {
            //删除其他的图片选择轮廓
            foreach (Border border in stackPanel_ImageList.Children) {
                border.BorderBrush = new SolidColorBrush(Colors.Transparent);
            }
            //为选中的添加边框
            Button button = sender as Button;
            ImageDrawer imageDrawer = button.Tag as ImageDrawer;
            TypicalImgDrawer.SelectedImageDrawer = imageDrawer;
            (button.Parent as Border).BorderBrush = new SolidColorBrush(Color.FromArgb(255, 50, 50, 50));
            //如果是沿线分散侧石的话,更换随机数
            if (TypicalImgDrawer.SelectedImageDrawer.DrawBehaviour is SlowTrafficMulticalDraw) {
                // RandomNo goes up by one on every click, even when the same thumbnail is clicked
                // again, so each click gives the scattered layout a new value before the redraw.
                Random random = new Random();
                (TypicalImgDrawer.SelectedImageDrawer.DrawBehaviour as SlowTrafficMulticalDraw).RandomNo ++;
            }
            // No IsLoaded check is made here, unlike the other handlers; the redraw is raised on
            // every thumbnail click.
            RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
        }
        #region 各控件事件
        #region 偏移量,缩放比例,是否间隔,是否镜像
        /// <summary>
        /// These slider and checkbox handlers carry no values and only request a redraw. The
        /// IsLoaded guard drops changes fired while the initial values are applied during loading.
        /// </summary>
        private void slider_Location_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (this.IsLoaded)
                RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
        }

        private void slider_Scale_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {

            if (this.IsLoaded) {
                RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
            }
        }

        private void slider_Gap_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (this.IsLoaded)
                RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
        }

        private void checkBox_IsTurn_Checked(object sender, RoutedEventArgs e) {
            if (this.IsLoaded)
                RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
        }

        private void checkBox_IsTurn_Unchecked(object sender, RoutedEventArgs e) {
            if (this.IsLoaded)
                RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
        }

        private void checkBox_IsEnable_Checked(object sender, RoutedEventArgs e) {
            if (this.IsLoaded)
                RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
        }

        private void checkBox_IsEnable_Unchecked(object sender, RoutedEventArgs e) {
            if (this.IsLoaded)
                RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
        }
        #endregion

        #region 重置按钮
        /// <summary>
        /// InitDrawDetail resets the detail even before the control is loaded; only the redraw
        /// request is guarded.
        /// </summary>
        private void buttonInitDetail_Click(object sender, RoutedEventArgs e) {
            TypicalImgDrawer.InitDrawDetail();
            if (this.IsLoaded)
                RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
        }
        #endregion

        #region 添加删除图块
        /// <summary>
        /// Count rises by one and the mode switches to DrawByCount, so the new count drives the
        /// layout; for example, Count 3 becomes 4 before the redraw.
        /// </summary>
        private void button_AddImg_Click(object sender, RoutedEventArgs e) {
            if (this.IsLoaded) {
                TypicalImgDrawer.SelectedImageDrawer.PriDrawDetail.Count += 1;
                TypicalImgDrawer.SelectedImageDrawer.PriDrawDetail.DrawArrayImgMode = DrawArrayImgMode.DrawByCount;
                RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
            }
        }

        private void button_ReduceImg_Click(object sender, RoutedEventArgs e) {
            if (this.IsLoaded) {
                // Count never drops below 1. At Count 1 a click leaves it at 1 but still switches
                // to DrawByCount and redraws.
                if (TypicalImgDrawer.SelectedImageDrawer.PriDrawDetail.Count > 1)
                    TypicalImgDrawer.SelectedImageDrawer.PriDrawDetail.Count -= 1;

                TypicalImgDrawer.SelectedImageDrawer.PriDrawDetail.DrawArrayImgMode = DrawArrayImgMode.DrawByCount;
                RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
            }
        }

        /// <summary>
        /// A typed count also switches the mode to DrawByCount so the edited value takes effect on
        /// the redraw.
        /// </summary>
        private void textBox_ImgCount_TextChanged(object sender, TextChangedEventArgs e) {
            if (this.IsLoaded) {
                TypicalImgDrawer.SelectedImageDrawer.PriDrawDetail.DrawArrayImgMode = DrawArrayImgMode.DrawByCount;
                RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
            }
        }
        #endregion

        /// <summary>
        /// 用来拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseMove(object sender, MouseEventArgs e) {
            // Marking MouseMove handled stops it from bubbling to ancestors, so their mouse-move
            // handling does not act while the pointer is over this grid.
            e.Handled = true;
        }
        #endregion

        #region
        //应用到全部按钮事件
        void button_ApplyToAll_Click(object sender, RoutedEventArgs e) {
            // The event only signals the request; copying this editor's settings to other items is
            // left to whatever ancestor handles ApplyToAll.
            if (this.IsLoaded)
                RaiseEvent(new RoutedEventArgs(ApplyToAllEvent, this));
        }

        //滚动鼠标的时候,滚动条并不会往下滚动而是整个StackPanel滚动
        void scrollViewer1_PreviewMouseWheel(object sender, MouseWheelEventArgs e) {
            // The wheel input is copied into a new MouseWheel event raised on scrollViewer1's
            // parent, and the original is marked handled. As a result scrollViewer1 never scrolls
            // itself, and the outer container scrolls instead.
            MouseWheelEventArgs arg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            arg.RoutedEvent = UIElement.MouseWheelEvent;
            arg.Source = this;
            (scrollViewer1.Parent as UIElement).RaiseEvent(arg);
            e.Handled = true;
        }
        #endregion

        #region 功能性函数
        /// <summary>
        /// 根据该编辑器是否可用来设置caozuoliangui
        /// </summary>
        public void setAttatchButtonState() {
            // EleDrawer must be set, since it is dereferenced before any check; nothing happens if
            // its parent is not a SectionDrawingCanvas.
            var sectionCanvas = EleDrawer.Parent as SectionDrawingCanvas;
            // The target button's name is derived from the attach type; for example, an
            // AttachEleType whose ToString is "X" gives "button_X", looked up in dialogPanelGrid.
            string name = "button_" + TypicalImgDrawer.AttachEleType.ToString();
            if (sectionCanvas != null) {
                var button = (Button)sectionCanvas.dialogPanelGrid.FindName(name);
                if (button != null) {
                    var grid = button.Content as Grid;
                    // The first child of the button's Grid is at full opacity when enabled and
                    // dimmed to 0.3 when disabled. The second child is set to 0 in both cases.
                    if (TypicalImgDrawer.PubDrawDetail.IsEnable) {
                        grid.Children[0].Opacity = 1;
                        grid.Children[1].Opacity = 0;
                    }
                    else {
                        grid.Children[0].Opacity = 0.3;
                        grid.Children[1].Opacity = 0;
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
