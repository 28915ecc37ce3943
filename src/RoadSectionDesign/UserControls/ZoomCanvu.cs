/*
 * Zooms and pans this canvas inside a parent canvas through a single scale-then-translate render
 * transform. InitZoomCanvu must run first, since it stores the parent that every other method
 * reads the actual size of. Wheel zoom keeps the point under the cursor fixed, and ZoomByInputData
 * keeps the parent centre fixed. Scale is clamped between minScale and maxScale. Centring targets
 * the first section canvas among the children, or a fixed point when none exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RoadSectionDesign.Helper;

namespace RoadSectionDesign.UserControls
{
    /// <summary>
    /// 可缩放、平移的画布（4000×2500的绘图世界），放在父画布中显示
    /// </summary>
    public class ZoomCanvu : Canvas
    {
        #region 属性
        /// <summary>
        /// 最小缩放比例
        /// </summary>
        public double minScale = 0.2;
        /// <summary>
        /// 最大缩放比例
        /// </summary>
        private double maxScale = 5;
        /// <summary>
        /// 断面的理论宽度，没有断面画布（打印预览）时按它适配窗口
        /// </summary>
        public double ProperWidth { get; set; }
        /// <summary>
        /// 是否允许左键拖动平移
        /// </summary>
        public bool LeftButtonMoveState { get; set; }

        private Canvas parentCanvas;
        private ScaleTransform scaleTransform = new ScaleTransform(1, 1);
        private TranslateTransform translateTransform = new TranslateTransform();
        private bool isMoving = false;
        /// <summary>
        /// Parent-space position of the previous drag step.
        /// </summary>
        private Point lastPoint;
        #endregion

        public ZoomCanvu()
        {
            Width = 4000;
            Height = 2500;
            // Scaling first, then translating, gives screen = world × scale + translate, which
            // ZoomAt and SetMiddleOnlyLocation invert.
            TransformGroup group = new TransformGroup();
            group.Children.Add(scaleTransform);
            group.Children.Add(translateTransform);
            RenderTransform = group;
        }

        #region 初始化
        /// <summary>
        /// 注册父画布的滚轮缩放和拖动平移
        /// </summary>
        public void InitZoomCanvu(Canvas parent)
        {
            parentCanvas = parent;
            //没有背景的画布接收不到鼠标事件
            if (parentCanvas.Background == null)
                parentCanvas.Background = new SolidColorBrush(Colors.Transparent);
            parentCanvas.MouseWheel += new MouseWheelEventHandler(parentCanvas_MouseWheel);
            parentCanvas.MouseDown += new MouseButtonEventHandler(parentCanvas_MouseDown);
            parentCanvas.MouseMove += new MouseEventHandler(parentCanvas_MouseMove);
            parentCanvas.MouseUp += new MouseButtonEventHandler(parentCanvas_MouseUp);
        }
        /// <summary>
        /// 作为背景的VisualBrush只显示绘图世界的范围
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Reacts only to Background changes.
            if (e.Property != BackgroundProperty)
                return;
            VisualBrush visualBrush = e.NewValue as VisualBrush;
            // A frozen brush cannot be modified, so it is left as it is.
            if (visualBrush != null && !visualBrush.IsFrozen)
            {
                // An absolute viewbox of this canvas's size maps the brush to world coordinates.
                visualBrush.Viewbox = new Rect(0, 0, Width, Height);
                visualBrush.ViewboxUnits = BrushMappingMode.Absolute;
            }
        }
        #endregion

        #region 缩放与居中
        /// <summary>
        /// 按指定比例缩放并居中
        /// </summary>
        public void SetMiddle(double scale)
        {
            //打印预览中比例相对于断面理论宽度充满窗口
            if (ProperWidth > 0)
                scale = scale * parentCanvas.ActualWidth / ProperWidth;
            // In preview, scale 1 with a parent 800 wide and ProperWidth 1600 becomes 0.5 before
            // clamping.
            SetScale(scale);
            // Centring uses the clamped scale, so it must follow SetScale.
            SetMiddleOnlyLocation();
        }
        /// <summary>
        /// 保持比例，只移动到居中位置
        /// </summary>
        public void SetMiddleOnlyLocation()
        {
            Point center = GetFrameCenter();
            // Puts the frame centre at the parent centre: parent 800 wide, centre x 2000 and scale
            // 0.5 give X = 400 − 1000 = −600.
            translateTransform.X = parentCanvas.ActualWidth / 2 - center.X * scaleTransform.ScaleX;
            translateTransform.Y = parentCanvas.ActualHeight / 2 - center.Y * scaleTransform.ScaleY;
        }
        /// <summary>
        /// 平移指定距离
        /// </summary>
        public void MoveByDistance(double dx, double dy)
        {
            translateTransform.X += dx;
            translateTransform.Y += dy;
        }
        /// <summary>
        /// 以父画布中心缩放，每级1.1倍
        /// </summary>
        public void ZoomByInputData(int step)
        {
            // One step is a factor of 1.1; step −2 gives about 0.826.
            ZoomAt(new Point(parentCanvas.ActualWidth / 2, parentCanvas.ActualHeight / 2), Math.Pow(1.1, step));
        }
        /// <summary>
        /// 以父画布上的一点为中心缩放
        /// </summary>
        private void ZoomAt(Point p, double factor)
        {
            // World point under p, taken before the scale changes so it can be put back under p
            // afterwards.
            double x = (p.X - translateTransform.X) / scaleTransform.ScaleX;
            double y = (p.Y - translateTransform.Y) / scaleTransform.ScaleY;
            // Clamping can make the real factor smaller than asked; the translation below uses the
            // clamped scale, so p still stays fixed.
            SetScale(scaleTransform.ScaleX * factor);
            translateTransform.X = p.X - x * scaleTransform.ScaleX;
            translateTransform.Y = p.Y - y * scaleTransform.ScaleY;
        }
        private void SetScale(double scale)
        {
            if (scale < minScale)
                scale = minScale;
            if (scale > maxScale)
                scale = maxScale;
            scaleTransform.ScaleX = scale;
            scaleTransform.ScaleY = scale;
        }
        /// <summary>
        /// 居中的目标点：断面画布的中心；没有断面画布时为地面线以上默认高度范围的中心
        /// </summary>
        private Point GetFrameCenter()
        {
            // Only the first SectionDrawingCanvas counts, and its Left and Top must be set, since
            // an unset Canvas.GetLeft returns NaN.
            foreach (UIElement child in Children)
            {
                SectionDrawingCanvas sectionCanvas = child as SectionDrawingCanvas;
                if (sectionCanvas != null)
                    return new Point(Canvas.GetLeft(sectionCanvas) + sectionCanvas.Width / 2, Canvas.GetTop(sectionCanvas) + sectionCanvas.Height / 2);
            }
            // Without one, the target is the horizontal middle at DefHeight / 2 above y = 1515.
            return new Point(Width / 2, 1515 - GlobalValue.DefHeight / 2);
        }
        #endregion

        #region 鼠标事件
        void parentCanvas_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A standard notch of 120 is one 1.1 step about the cursor; Delta −240 zooms out by
            // 1/1.21.
            ZoomAt(e.GetPosition(parentCanvas), Math.Pow(1.1, e.Delta / 120.0));
        }
        /// <summary>
        /// 右键、中键拖动平移；LeftButtonMoveState为真时左键也可以
        /// </summary>
        void parentCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right || e.ChangedButton == MouseButton.Middle
                || (e.ChangedButton == MouseButton.Left && LeftButtonMoveState))
            {
                isMoving = true;
                lastPoint = e.GetPosition(parentCanvas);
                // Capture keeps MouseMove and MouseUp arriving when the pointer leaves the parent
                // during a drag.
                parentCanvas.CaptureMouse();
            }
        }
        void parentCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (isMoving)
            {
                Point p = e.GetPosition(parentCanvas);
                // Moves by the change since the last event, then stores the new point, so no
                // distance is counted twice.
                MoveByDistance(p.X - lastPoint.X, p.Y - lastPoint.Y);
                lastPoint = p;
            }
        }
        void parentCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (isMoving)
            {
                isMoving = false;
                parentCanvas.ReleaseMouseCapture();
            }
        }
        #endregion
    }
}
