/*
 * Draws one road-section element as a user control. The element's width and elevation, multiplied
 * by GlobalValue.EleScale, give the pixel size of a surface border standing on the control's
 * bottom edge. Optional vertical split lines go at both sides, and the element's own attached
 * images are drawn last. Setting RelativeElement sizes the width at once. Draw and Draw_NoLine
 * both rebuild canvas_Main from scratch, taking the height from the owning section canvas when one
 * was given and the surface style from the element's draw-manager entry at StyleIndex.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using RoadSectionDesign.Helper;
using RoadSectionDesign.Model;

namespace RoadSectionDesign.UserControls
{
    /// <summary>
    /// 断面元素绘制器：绘制一个断面元素的路面、分隔线和附属物图片
    /// </summary>
    public partial class UC_ElementDrawer : UserControl
    {
        #region 属性
        /// <summary>
        /// 所在的断面画布，独立使用时为空
        /// </summary>
        private SectionDrawingCanvas owner;

        private SectionElement relativeElement;
        /// <summary>
        /// 对应的断面元素
        /// </summary>
        public SectionElement RelativeElement
        {
            get { return relativeElement; }
            set
            {
                relativeElement = value;
                // EleWidthPx reads the element, so this setter needs a non-null value.
                Width = EleWidthPx;
            }
        }

        /// <summary>
        /// 绘制样式编号
        /// </summary>
        public int StyleIndex { get; set; }

        /// <summary>
        /// 元素宽度（像素）
        /// </summary>
        public double EleWidthPx
        {
            // Example: an element 3.5 wide with an EleScale of 10 gives 35 pixels.
            get { return RelativeElement.EleWidth * GlobalValue.EleScale; }
        }

        /// <summary>
        /// 路面顶部到底边的高度（像素），由元素高程得到，图片立于其上
        /// </summary>
        public double BorderSurfaceHeight
        {
            // A negative elevation gives a negative height, which DrawElement uses to skip the
            // surface border.
            get { return RelativeElement.EleHeight * GlobalValue.EleScale; }
        }
        #endregion

        #region 构造函数
        public UC_ElementDrawer()
        {
            InitializeComponent();
            // Standalone use falls back to the default height; the owner constructor replaces it
            // with the owner's height.
            Height = GlobalValue.DefHeight;
        }

        public UC_ElementDrawer(SectionDrawingCanvas owner)
            : this()
        {
            this.owner = owner;
            // Without style parameters StyleIndex keeps its default of 0.
            if (owner.StylePara != null)
                StyleIndex = owner.StylePara.DrawStyleIndex;
            Height = owner.Height;
        }
        #endregion

        #region 绘制
        /// <summary>
        /// 绘制路面、分隔线和附属物
        /// </summary>
        public void Draw()
        {
            DrawElement(true);
        }

        /// <summary>
        /// 绘制路面和附属物，不画分隔线
        /// </summary>
        public void Draw_NoLine()
        {
            DrawElement(false);
        }

        private void DrawElement(bool drawSplitLines)
        {
            if (RelativeElement == null)
                return;
            // The owner's height is re-read on every draw, so the element follows the section
            // canvas after it has been resized.
            if (owner != null)
                Height = owner.Height;
            Width = canvas_Main.Width = EleWidthPx;
            canvas_Main.Height = Height;
            // Clearing first makes repeated draws replace the shapes rather than stack them.
            canvas_Main.Children.Clear();

            // StyleIndex must be a valid index into DrawManagerList, otherwise the list indexer
            // throws.
            SurfaceStyle surfaceStyle = RelativeElement.DrawManagerList[StyleIndex].SurfaceStyle;
            // With the style disabled, neither surface nor split lines are drawn, but the attached
            // images still are.
            if (surfaceStyle.IsEnable)
            {
                // Top of the surface measured from the control's top: Height 300 and
                // BorderSurfaceHeight 20 give 280, so the surface fills rows 280 to 300.
                double surfaceTop = Height - BorderSurfaceHeight;
                //路面，高程为负（如水面）时不画路面
                if (BorderSurfaceHeight > 0)
                {
                    Border border = new Border();
                    Grid grid = new Grid();
                    // The style call comes first, so the width, height and grid thickness set
                    // after it are the values in effect.
                    surfaceStyle.UpdateSurfaceStyle(border, grid);
                    border.Width = EleWidthPx;
                    border.Height = BorderSurfaceHeight;
                    //纹理层的厚度
                    grid.Height = surfaceStyle.SurfaceHeight * GlobalValue.EleScale;
                    grid.VerticalAlignment = VerticalAlignment.Top;
                    canvas_Main.Children.Add(border);
                    Canvas.SetTop(border, surfaceTop);
                }
                //两侧分隔线
                if (drawSplitLines)
                {
                    // One line goes at x = 0 and one at x = element width, each running from the
                    // surface top to the bottom. With a negative elevation, surfaceTop lies below
                    // Height and the lines extend under the control.
                    foreach (double x in new double[] { 0, EleWidthPx })
                    {
                        Line line = new Line();
                        line.X1 = line.X2 = x;
                        line.Y1 = surfaceTop;
                        line.Y2 = Height;
                        line.Stroke = ColorManager.GetColor(surfaceStyle.SplitLinesColor);
                        line.StrokeThickness = surfaceStyle.SplitLinesStrokeThickness;
                        canvas_Main.Children.Add(line);
                    }
                }
            }
            //附属物图片
            RelativeElement.DrawImage(this, StyleIndex);
        }
        #endregion
    }
}
