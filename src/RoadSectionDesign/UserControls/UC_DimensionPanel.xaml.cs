/*
 * Draws horizontal width dimensions above section elements, one dimension per group of adjacent
 * element drawers. InitDrawerGroup builds the groups from DrawerList, either one group per drawer
 * or a single group for the total width. InitItemUnitList then builds a parallel list of DimUnit
 * hide flags; the two lists must stay the same length because DrawAll indexes both with one
 * counter. DrawAll walks the groups from left to right, adding ticks at each boundary and, for
 * units that are not hidden, a dimension line and a width label styled by dimStyle. Drawing only
 * appends to mainCanvas, so ClearAll is expected before each redraw.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using RoadSectionDesign.Helper;
using RoadSectionDesign.Model;

namespace RoadSectionDesign.UserControls
{
    /// <summary>
    /// 系统标注：按元素分组标注宽度，每组一个标注单元
    /// </summary>
    public partial class UC_DimensionPanel : UserControl
    {
        /// <summary>
        /// Starts with empty groups and units, so DrawAll adds nothing before grouping.
        /// </summary>
        public UC_DimensionPanel()
        {
            InitializeComponent();
            DrawerGroups = new List<List<UC_ElementDrawer>>();
            DimUnitList = new List<DimUnit>();
        }

        #region 属性
        /// <summary>
        /// 标注样式，每次绘制时重新读取
        /// </summary>
        public DimStyle dimStyle { get; set; }

        /// <summary>
        /// 分组所依据的元素绘制器
        /// </summary>
        public List<UC_ElementDrawer> DrawerList { get; set; }

        /// <summary>
        /// 从左到右，每组相邻的绘制器为一个标注单元
        /// </summary>
        public List<List<UC_ElementDrawer>> DrawerGroups { get; set; }

        /// <summary>
        /// 与DrawerGroups一一对应的标注单元
        /// </summary>
        public List<DimUnit> DimUnitList { get; private set; }

        private bool isSelected;
        /// <summary>
        /// 是否被选中，选中时显示底色
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                // The selection tint has alpha 60, so the dimensions stay visible under it.
                if (isSelected)
                    mainCanvas.Background = new SolidColorBrush(Color.FromArgb(60, 30, 144, 255));
                else
                    mainCanvas.Background = new SolidColorBrush(Colors.Transparent);
            }
        }
        #endregion

        #region 分组
        /// <summary>
        /// 每个绘制器一组；isWhole为true时全部绘制器为一组（总宽）
        /// </summary>
        public void InitDrawerGroup(bool isWhole = false)
        {
            // The groups are new lists, so later changes to DrawerList do not alter them; passing
            // an empty list resets every hide flag to false.
            DrawerGroups = new List<List<UC_ElementDrawer>>();
            if (isWhole)
                DrawerGroups.Add(new List<UC_ElementDrawer>(DrawerList));
            else
                foreach (UC_ElementDrawer drawer in DrawerList)
                    DrawerGroups.Add(new List<UC_ElementDrawer>() { drawer });
            InitItemUnitList(new List<bool>());
        }

        /// <summary>
        /// 为每组建立标注单元，缺少的隐藏标记为false
        /// </summary>
        public void InitItemUnitList(List<bool> isHideList)
        {
            DimUnitList = new List<DimUnit>();
            for (int i = 0; i < DrawerGroups.Count; i++)
            {
                DimUnit unit = new DimUnit();
                // Flags beyond the list's length default to false: with three groups and the flags
                // [true], only the first unit is hidden.
                unit.IsHide = i < isHideList.Count && isHideList[i];
                DimUnitList.Add(unit);
            }
        }
        #endregion

        #region 绘制
        /// <summary>
        /// 按dimStyle绘制各标注单元（同UDimItem的水平标注）：分隔线、斜线、标注线和宽度文字
        /// </summary>
        public void DrawAll()
        {
            // x carries the running right edge, so drawers without a Left continue from the end of
            // the previous group.
            double x = 0;
            // NaN never equals any x, so the first drawn group always gets its left tick.
            double lastTickX = double.NaN;
            for (int i = 0; i < DrawerGroups.Count; i++)
            {
                List<UC_ElementDrawer> group = DrawerGroups[i];
                //重新载入后可能有空组
                if (group.Count == 0)
                    continue;
                //不在画布上的绘制器（如预览）没有Left，依次累加
                double left = Canvas.GetLeft(group[0]);
                if (!double.IsNaN(left))
                    x = left;
                double len = 0;
                foreach (UC_ElementDrawer drawer in group)
                    len += drawer.RelativeElement.EleWidth;
                // The pixel end is the summed element width times GlobalValue.EleScale: widths 3.5
                // and 3.75 at a scale of 20 put ticks at 0, 70 and 145.
                double xEnd = x + len * GlobalValue.EleScale;

                // A group that starts where the last one ended shares that tick, so the boundary
                // at 70 in the example is drawn once; a gap between groups draws both ticks.
                if (x != lastTickX)
                    AddTick(x);
                AddTick(xEnd);
                lastTickX = xEnd;

                // Hidden units still get their ticks and still advance x; only the line and the
                // label are skipped.
                if (!DimUnitList[i].IsHide)
                {
                    mainCanvas.Children.Add(CreateLine(x, xEnd, dimStyle.UpMargin, dimStyle.UpMargin));

                    TextBlock label = new TextBlock();
                    // The format 0.## drops trailing zeros: 3.50 shows as 3.5 and 3.00 as 3.
                    label.Text = len.ToString("0.##");
                    if (dimStyle.ShowUnit)
                        label.Text += "m";
                    label.FontFamily = dimStyle._Fontfamily();
                    label.FontSize = dimStyle._Fontsize;
                    label.Foreground = ColorManager.GetColor(dimStyle.Color);
                    // Measuring with unlimited space gives the text size needed to centre the
                    // label on the line and put its bottom LabelDistance above UpMargin.
                    label.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    Canvas.SetLeft(label, (x + xEnd) / 2 - label.DesiredSize.Width / 2);
                    Canvas.SetTop(label, dimStyle.UpMargin - dimStyle.LabelDistance - label.DesiredSize.Height);
                    mainCanvas.Children.Add(label);
                }
                x = xEnd;
            }
            // Width ends at the right edge of the last non-empty group, while Height comes from
            // the style rather than from the drawn content.
            this.Width = x;
            this.Height = dimStyle.DimHeight;
        }

        public void ClearAll()
        {
            mainCanvas.Children.Clear();
        }

        /// <summary>
        /// 分隔线和加粗的斜线
        /// </summary>
        private void AddTick(double x)
        {
            // The vertical separator runs from SeparateLineHeightUp above the dimension line at
            // UpMargin to SeparateLineHeightDown below it.
            mainCanvas.Children.Add(CreateLine(x, x, dimStyle.UpMargin - dimStyle.SeparateLineHeightUp, dimStyle.UpMargin + dimStyle.SeparateLineHeightDown));
            // The slash crosses the dimension line at x, running from lower left to upper right.
            Line slantLine = CreateLine(x + dimStyle.slantLengthX, x - dimStyle.slantLengthX, dimStyle.UpMargin - dimStyle.slantLengthY, dimStyle.UpMargin + dimStyle.slantLengthY);
            slantLine.StrokeThickness *= 1.5;
            mainCanvas.Children.Add(slantLine);
        }

        private Line CreateLine(double x1, double x2, double y1, double y2)
        {
            Line line = new Line();
            // Colour and thickness come from dimStyle, so it must be set before any drawing.
            line.Stroke = ColorManager.GetColor(dimStyle.Color);
            line.StrokeThickness = dimStyle.LineStrokeThickNess;
            line.X1 = x1;
            line.X2 = x2;
            line.Y1 = y1;
            line.Y2 = y2;
            return line;
        }
        #endregion
    }

    /// <summary>
    /// 标注单元，只保存是否隐藏
    /// </summary>
    public class DimUnit
    {
        /// <summary>
        /// Only the hide flag is kept per group; position and length are recomputed from the
        /// drawers on each DrawAll.
        /// </summary>
        public bool IsHide { get; set; }
    }
}
