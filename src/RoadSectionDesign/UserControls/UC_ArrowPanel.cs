/*
 * Draws lane arrows as a single overlay strip laid across the whole section canvas. The
 * constructor pins the panel to the owner's top-left, raises it above the lanes and turns off hit
 * testing. DrawArrow then clears the panel and rebuilds it from the main window's current arrow
 * style. For each vehicle lane that has an arrow direction, it adds a background square and an
 * arrow canvas from CreateArrow, both centred on that lane and scaled from a 100 by 100 design
 * grid to the style's arrow size.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using RoadSectionDesign.Helper;
using RoadSectionDesign.Model;

namespace RoadSectionDesign.UserControls
{
    /// <summary>
    /// 机动车道的箭头面板，横跨整个断面
    /// </summary>
    public class UC_ArrowPanel : Canvas
    {
        #region 属性
        /// <summary>
        /// Section canvas that supplies the height used for vertical placement, the width of the
        /// strip and the list of element drawers to mark.
        /// </summary>
        private SectionDrawingCanvas owner;
        /// <summary>
        /// 箭头面板在断面画布中的纵向位置（像素）
        /// </summary>
        public double YLocation
        {
            // Reads back the attached Top value that DrawArrow sets, so it is 0 until the first
            // draw.
            get { return Canvas.GetTop(this); }
        }
        #endregion

        public UC_ArrowPanel(SectionDrawingCanvas owner)
        {
            this.owner = owner;
            Canvas.SetLeft(this, 0);
            Canvas.SetTop(this, 0);
            Panel.SetZIndex(this, 1);
            //在车道之上显示，点击穿过箭头选中下面的车道
            IsHitTestVisible = false;
        }

        #region 绘制
        /// <summary>
        /// 按主窗体当前的箭头样式重新绘制所有箭头
        /// </summary>
        public void DrawArrow()
        {
            Children.Clear();
            //每次重新获取，主窗体的箭头样式会被替换
            MainWindow mainWindow = (Window.GetWindow(this) ?? Application.Current.MainWindow) as MainWindow;
            ArrowStyle arrowStyle = mainWindow.arrowStyle;
            // The style's YLocation is a percentage measured up from the bottom: an owner height
            // of 400 and a YLocation of 25 give a top of 400 × 0.75 = 300. Position is set before
            // the hide check, so it stays current even while the panel is collapsed.
            Canvas.SetTop(this, owner.Height * (1 - arrowStyle.YLocation / 100));
            if (arrowStyle.IsHide)
            {
                Visibility = Visibility.Collapsed;
                return;
            }
            Visibility = Visibility.Visible;

            double size = arrowStyle.ArrowSize;
            // The strip spans the canvas and is one arrow tall; the children get no Top, so they
            // sit at its top edge.
            Width = owner.Width;
            Height = size;

            foreach (UC_ElementDrawer drawer in owner.EleDrawerList)
            {
                VehicleElement vehicle = drawer.RelativeElement as VehicleElement;
                if (vehicle == null || vehicle.ArrowDirection == ArrowDirection.None)
                    continue;
                // Centres the square on the lane: a drawer at Left 100 with a 60 px width and a
                // size of 40 gives 100 + 30 − 20 = 110.
                double left = Canvas.GetLeft(drawer) + drawer.EleWidthPx / 2 - size / 2;

                //背景
                Rectangle background = new Rectangle();
                background.Width = size;
                background.Height = size;
                background.Fill = new SolidColorBrush(arrowStyle.Background.Color);
                background.Opacity = arrowStyle.BackgroundOpacity;
                Canvas.SetLeft(background, left);
                Children.Add(background);

                //箭头在100×100的格子中绘制，再缩放到箭头大小，出口方向的车道旋转180度
                Canvas arrow = CreateArrow(vehicle.ArrowDirection);
                TransformGroup group = new TransformGroup();
                // The rotation comes after the scale in the group, so its centre size/2 is in
                // scaled coordinates, the middle of the drawn square: a size of 40 scales by 0.4
                // and rotates about (20, 20).
                group.Children.Add(new ScaleTransform(size / 100, size / 100));
                if (vehicle.Direction == SectionElementDir.Out)
                    group.Children.Add(new RotateTransform(180, size / 2, size / 2));
                arrow.RenderTransform = group;
                Canvas.SetLeft(arrow, left);
                Children.Add(arrow);
            }
        }
        /// <summary>
        /// 生成箭头：组合方向（如LS）由单个方向U、L、S、R叠加；Park为字母P
        /// </summary>
        private Canvas CreateArrow(ArrowDirection direction)
        {
            // Shafts and heads are collected separately because shafts are stroked and heads are
            // filled.
            string line = "";
            string head = "";
            if (direction == ArrowDirection.Park)
            {
                // Park draws only the letter outline and leaves head empty, so no filled path is
                // added below.
                line = "M35,95 L35,5 L55,5 A22,22 0 0 1 55,49 L35,49";
            }
            else
            {
                // Each letter of the enum name adds its own shaft and head to the same grid, so a
                // name like LS overlays left and straight; letters other than U, L, S and R add
                // nothing.
                foreach (char c in direction.ToString())
                {
                    switch (c)
                    {
                        case 'U':
                            line += "M50,100 L50,40 A15,15 0 0 0 20,40 L20,70 ";
                            head += "M5,70 L20,100 L35,70 Z ";
                            break;
                        case 'L':
                            line += "M50,100 L50,50 L30,50 ";
                            head += "M30,35 L0,50 L30,65 Z ";
                            break;
                        case 'S':
                            line += "M50,100 L50,30 ";
                            head += "M35,30 L50,0 L65,30 Z ";
                            break;
                        case 'R':
                            line += "M50,100 L50,50 L70,50 ";
                            head += "M70,35 L100,50 L70,65 Z ";
                            break;
                    }
                }
            }
            Canvas arrow = new Canvas();
            arrow.Width = 100;
            arrow.Height = 100;
            Path linePath = new Path();
            linePath.Data = Geometry.Parse(line);
            linePath.Stroke = new SolidColorBrush(Colors.White);
            // The stroke width is in grid units, so shafts scale with the arrow size just as the
            // heads do.
            linePath.StrokeThickness = 10;
            arrow.Children.Add(linePath);
            if (head != "")
            {
                Path headPath = new Path();
                headPath.Data = Geometry.Parse(head);
                headPath.Fill = new SolidColorBrush(Colors.White);
                arrow.Children.Add(headPath);
            }
            return arrow;
        }
        #endregion
    }
}
