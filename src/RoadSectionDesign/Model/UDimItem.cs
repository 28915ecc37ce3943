/*
 * Draws a chained dimension annotation along one axis through an ordered list of points, plus
 * temporary helper lines and a label running from the last point to a given point. Construction
 * adds the hidden helper controls to the canvas; DrawHelperControl redraws them and
 * ClearHelperControls removes them. DrawUDim turns PointList into a standalone Border, with tick
 * lines at each point and a line plus length label between neighbouring points. Label handlers
 * place the text once its size is known and turn a segment red while its label has focus.
 * PointList needs at least one point before DrawUDim, DrawHelperControl or any edge property is
 * used.
 */
namespace RoadSectionDesign.Model
{
    using RoadSectionDesign.Helper;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// UDimItem
    /// </summary> 
    [Serializable]
    public class UDimItem : InsertItem
    {
        /// <summary>
        /// DrawUDim and DrawHelperControl treat every value other than Horizontal as vertical,
        /// while the label handlers act only on Vertical.
        /// </summary>
        public UDimDirection UDimDirection
        {
            get;
            set;
        }

        /// <summary>
        /// Segments join neighbours in list order, not sorted order; min, max and Abs keep the
        /// drawing valid when points run backwards.
        /// </summary>
        public List<Point> PointList
        {
            get;
            set;
        }

        /// <summary>
        /// StartY places the helper line in horizontal mode, and StartX (offset by UpMargin) places
        /// it in vertical mode.
        /// </summary>
        public double StartX
        {
            get;
            set;
        }

        public double StartY
        {
            get;
            set;
        }

        /// <summary>
        /// NonSerialized lets binary serialization skip these WPF controls; after such
        /// deserialization they stay null until InitHelperContorl runs.
        /// </summary>
        [NonSerialized]
        private Line HelpLineStraight;

        [NonSerialized]
        private Line HelpLineSeparate;

        [NonSerialized]
        private TextBox HelpTextBox;

        public DimStyle Dimstyle_
        {
            get;
            set;
        }

        /// <summary>
        /// Each edge property rescans PointList on every read and throws
        /// ArgumentOutOfRangeException when the list is empty. For example, X values 30, 10 and 50
        /// give MinEdgeX 10 and MaxEdgeX 50.
        /// </summary>
        public double MinEdgeX
        {
            get
            {
                double ret = this.PointList[0].X;
                foreach (Point p in PointList)
                {
                    if (p.X < ret)
                        ret = p.X;
                }
                return ret;
            }
        }

        public double MaxEdgeX
        {
            get
            {
                double ret = this.PointList[0].X;
                foreach (Point p in PointList)
                {
                    if (p.X > ret)
                        ret = p.X;
                }
                return ret;
            }
        }

        public double MinEdgeY
        {
            get
            {
                double ret = this.PointList[0].Y;
                foreach (Point p in PointList)
                {
                    if (p.Y < ret)
                        ret = p.Y;
                }
                return ret;
            }
        }

        public double MaxEdgeY
        {
            get
            {
                double ret = this.PointList[0].Y;
                foreach (Point p in PointList)
                {
                    if (p.Y > ret)
                        ret = p.Y;
                }
                return ret;
            }
        }

        /// <summary>
        /// The helpers are added before Dimstyle_ is set; they don't read it until
        /// DrawHelperControl or their TextChanged handler runs.
        /// </summary>
        public UDimItem(UDimDirection UDI, Canvas canvas, DimStyle dimstyle)
        {
            PointList = new List<Point>();
            this.UDimDirection = UDI;
            this.InitHelperContorl(canvas);
            this.Dimstyle_ = dimstyle;
        }

        public Border DrawUDim()
        {
            // The canvas spans only the points, from the smallest coordinate to the largest, with
            // DimHeight as its cross size; all drawing below is shifted so the smallest coordinate
            // sits at 0.
            Canvas dimCanvas = new Canvas();
            dimCanvas.Background = new SolidColorBrush(Colors.Transparent);
            if (this.UDimDirection == UDimDirection.Horizontal)
            {
                dimCanvas.Height = this.Dimstyle_.DimHeight;
                dimCanvas.Width = Math.Abs(this.MinEdgeX - this.MaxEdgeX);
            }
            else
            {
                dimCanvas.Width = this.Dimstyle_.DimHeight;
                dimCanvas.Height = Math.Abs(this.MinEdgeY - this.MaxEdgeY);
            }
            // unitList stays index-aligned with PointList: unit i holds the ticks at point i and,
            // from i = 1 on, the segment back to point i - 1.
            List<UDimUnit> unitList = new List<UDimUnit>();
            for (int i = 0; i < this.PointList.Count; i++)
            {
                Line SeparateLine2 = new Line();
                Line SlantLine2 = new Line();
                Line StraightLine = new Line();
                TextBox textbox_Dim = new TextBox();
                UDimUnit udimUnit = new UDimUnit();
                unitList.Add(udimUnit);

                if (this.UDimDirection == UDimDirection.Horizontal)
                {
                    // A tick at one point has two parts: a separator across the dimension line at
                    // UpMargin, and a slant from (+slantLengthX, -slantLengthY) to (-slantLengthX,
                    // +slantLengthY) relative to the point.
                    InitLine(SeparateLine2, this.PointList[i].X - this.MinEdgeX, this.PointList[i].X - this.MinEdgeX, this.Dimstyle_.UpMargin - this.Dimstyle_.SeparateLineHeightUp, this.Dimstyle_.UpMargin + this.Dimstyle_.SeparateLineHeightDown);
                    InitLine(SlantLine2, this.PointList[i].X - this.MinEdgeX + this.Dimstyle_.slantLengthX, this.PointList[i].X - this.MinEdgeX - this.Dimstyle_.slantLengthX, this.Dimstyle_.UpMargin - this.Dimstyle_.slantLengthY, this.Dimstyle_.UpMargin + this.Dimstyle_.slantLengthY);
                }
                else
                {
                    // Vertical mode swaps the axes; since InitLine takes x1, x2, y1, y2, the
                    // separator here runs along X at the point's Y.
                    InitLine(SeparateLine2, this.Dimstyle_.UpMargin - this.Dimstyle_.SeparateLineHeightUp, this.Dimstyle_.UpMargin + this.Dimstyle_.SeparateLineHeightDown, this.PointList[i].Y - this.MinEdgeY, this.PointList[i].Y - this.MinEdgeY);
                    InitLine(SlantLine2, this.Dimstyle_.UpMargin - this.Dimstyle_.slantLengthY, this.Dimstyle_.UpMargin + this.Dimstyle_.slantLengthY, this.PointList[i].Y - this.MinEdgeY + this.Dimstyle_.slantLengthX, this.PointList[i].Y - this.MinEdgeY - this.Dimstyle_.slantLengthX);
                }
                // This must follow InitLine, which resets StrokeThickness, so slant ticks end up
                // 1.5 times LineStrokeThickNess.
                SlantLine2.StrokeThickness *= 1.5;
                // The first point has no segment yet, so only its ticks are drawn, and they are
                // kept for unit 1 to borrow.
                if (i == 0)
                {
                    dimCanvas.Children.Add(SeparateLine2);
                    dimCanvas.Children.Add(SlantLine2);

                    udimUnit.SeparateLine2 = SeparateLine2;
                    udimUnit.SlantLine2 = SlantLine2;
                }
                else
                {
                    if (this.UDimDirection == UDimDirection.Horizontal)
                    {
                        InitLine(StraightLine, this.PointList[i - 1].X - this.MinEdgeX, this.PointList[i].X - this.MinEdgeX, this.Dimstyle_.UpMargin, this.Dimstyle_.UpMargin);

                        // Location is the segment midpoint in this canvas. For example, X values
                        // 100 and 300 with MinEdgeX 100 give a line from 0 to 200 and a Location
                        // of 100.
                        double location = (StraightLine.X1 > StraightLine.X2 ? StraightLine.X2 : StraightLine.X1);
                        udimUnit.Location = location + Math.Abs(StraightLine.X2 - StraightLine.X1) / 2;

                        // The canvas length is divided by EleScale and rounded to 0.05. With
                        // EleScale 50, the 200 span becomes 4, shown as "4" (or "4m" with
                        // ShowUnit) because plain ToString drops trailing zeros.
                        double len = Math.Abs((StraightLine.X2 - StraightLine.X1) / GlobalValue.EleScale);
                        textbox_Dim.Text = this.Truncate(len, 0.05).ToString();

                        if (this.Dimstyle_.ShowUnit)
                            textbox_Dim.Text += "m";
                    }
                    else
                    {
                        InitLine(StraightLine, this.Dimstyle_.UpMargin, this.Dimstyle_.UpMargin, this.PointList[i - 1].Y - this.MinEdgeY, this.PointList[i].Y - this.MinEdgeY);

                        double location = (StraightLine.Y1 > StraightLine.Y2 ? StraightLine.Y2 : StraightLine.Y1);
                        udimUnit.Location = location + Math.Abs(StraightLine.Y2 - StraightLine.Y1) / 2;

                        double len = Math.Abs((StraightLine.Y2 - StraightLine.Y1) / GlobalValue.EleScale);
                        textbox_Dim.Text = this.Truncate(len, 0.05).ToString();
                        if (this.Dimstyle_.ShowUnit)
                            textbox_Dim.Text += "m";
                    }

                    // Unit i reuses the tick lines of point i - 1 as its first pair, so
                    // neighbouring segments share one set of ticks and focusing either label
                    // recolours them.
                    udimUnit.SeparateLine1 = unitList[i - 1].SeparateLine2;
                    udimUnit.SeparateLine2 = SeparateLine2;

                    udimUnit.SlantLine1 = unitList[i - 1].SlantLine2;
                    udimUnit.SlantLine2 = SlantLine2;

                    udimUnit.StraightLine = StraightLine;

                    udimUnit.TextBox_UDim = textbox_Dim;

                    InitTextBox(textbox_Dim);
                    // The unit is stored in Tag so the handlers below can reach its lines and
                    // Location.
                    textbox_Dim.Tag = udimUnit;

                    // Placement waits for SizeChanged because ActualWidth and ActualHeight stay
                    // zero until layout has measured the text box.
                    textbox_Dim.SizeChanged += new SizeChangedEventHandler(textbox_Dim_Change);
                    textbox_Dim.GotFocus += new RoutedEventHandler(textbox_Dim_GotFocus);
                    textbox_Dim.LostFocus += new RoutedEventHandler(textbox_Dim_LostFocus);

                    dimCanvas.Children.Add(SeparateLine2);
                    dimCanvas.Children.Add(SlantLine2);
                    dimCanvas.Children.Add(StraightLine);
                    dimCanvas.Children.Add(textbox_Dim);

                }
            }
            // The Border takes the canvas size; no position is set on it here.
            Border ret = new Border();
            ret.Child = dimCanvas;
            ret.Width = dimCanvas.Width;
            ret.Height = dimCanvas.Height;
            ret.Background = new SolidColorBrush(Colors.Transparent);
            return ret;
        }

        /// <summary>
        /// The straight line runs from the last point in PointList to p along the StartY or StartX
        /// level, and the separator crosses it at p. size is signed, so it is negative when p lies
        /// left of or above the last point.
        /// </summary>
        public void DrawHelperControl(Canvas canvas, Point p)
        {
            this.HelpTextBox.Visibility = System.Windows.Visibility.Visible;
            double size;
            if (this.UDimDirection == UDimDirection.Horizontal)
            {
                InitLine(this.HelpLineStraight, this.PointList.Last<Point>().X, p.X, StartY, StartY);
                InitLine(this.HelpLineSeparate, p.X, p.X, StartY - this.Dimstyle_.UpMargin, StartY + this.Dimstyle_.DownMargin);
                size = HelpLineStraight.X2 - HelpLineStraight.X1;
            }
            else
            {
                InitLine(this.HelpLineStraight, StartX + this.Dimstyle_.UpMargin, StartX + this.Dimstyle_.UpMargin, this.PointList.Last<Point>().Y, p.Y);
                InitLine(this.HelpLineSeparate, StartX, StartX + this.Dimstyle_.UpMargin + this.Dimstyle_.DownMargin, p.Y, p.Y);
                size = HelpLineStraight.Y2 - HelpLineStraight.Y1;
            }
            this.HelpTextBox.FontSize = this.Dimstyle_._Fontsize;
            this.HelpTextBox.Foreground = ColorManager.GetColor(this.Dimstyle_.Color);

            // The helper label takes no focus and no hits, so clicks reach the elements beneath
            // it.
            this.HelpTextBox.Focusable = false;
            this.HelpTextBox.IsHitTestVisible = false;
            // Tag must be set before Text, because assigning Text raises TextChanged, whose
            // handler unboxes Tag as a double to position the label.
            this.HelpTextBox.Tag = size;
            // Unlike the segment labels, the helper label always shows two decimals, so 4 becomes
            // "4.00".
            this.HelpTextBox.Text = this.Truncate(Math.Abs(size / GlobalValue.EleScale), 0.05).ToString("0.00");
            // Z-index 15 lifts the helper controls above canvas children left at the default of 0.
            Canvas.SetZIndex(this.HelpLineSeparate, 15);
            Canvas.SetZIndex(this.HelpLineStraight, 15);
            Canvas.SetZIndex(this.HelpTextBox, 15);
        }

        /// <summary>
        /// Every line drawn by this class gets the style colour and thickness here; callers that
        /// want a different thickness change it afterwards.
        /// </summary>
        public void InitLine(Line line, double x1, double x2, double y1, double y2)
        {
            line.Stroke = ColorManager.GetColor(this.Dimstyle_.Color);
            line.StrokeThickness = this.Dimstyle_.LineStrokeThickNess;
            line.X1 = x1;
            line.X2 = x2;
            line.Y1 = y1;
            line.Y2 = y2;
        }

        public void InitTextBox(TextBox tb)
        {
            tb.FontSize = Dimstyle_._Fontsize;
            tb.FontFamily = new System.Windows.Media.FontFamily(this.Dimstyle_.FontFamily);
            tb.Foreground = ColorManager.GetColor(this.Dimstyle_.Color);
            tb.BorderBrush = new SolidColorBrush(Colors.Transparent);
            tb.Background = new SolidColorBrush(Colors.Transparent);
            tb.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
        }

        /// <summary>
        /// Horizontal labels are centred on Location with their bottom edge LabelDistance above
        /// UpMargin. Vertical ones are centred using ActualHeight and then rotated 270 degrees. The
        /// RoutedEventArgs parameter fits SizeChanged because SizeChangedEventArgs derives from it.
        /// </summary>
        private void textbox_Dim_Change(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (this.UDimDirection == UDimDirection.Horizontal)
            {
                double left = ((UDimUnit)tb.Tag).Location - tb.ActualWidth / 2;
                Canvas.SetLeft(tb, left);
                Canvas.SetTop(tb, this.Dimstyle_.UpMargin - this.Dimstyle_.LabelDistance - tb.ActualHeight);
            }
            else
                if (UDimDirection == UDimDirection.Vertical)
                {
                    double top = ((UDimUnit)tb.Tag).Location - tb.ActualHeight / 2;
                    Canvas.SetTop(tb, top);
                    Canvas.SetLeft(tb, this.Dimstyle_.UpMargin - this.Dimstyle_.LabelDistance - tb.ActualHeight);
                    TurnControl(tb, 270);
                }
        }

        /// <summary>
        /// InitTextBox reapplies font and colour on every text change, and positioning is skipped
        /// until DrawHelperControl has stored the size in Tag. For example, X1 100, size 200 and
        /// width 40 give left 180, centring the box on X 200.
        /// </summary>
        private void HelpTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            InitTextBox(tb);
            if (tb.Tag != null)
            {
                double size = (double)tb.Tag;
                if (this.UDimDirection == UDimDirection.Horizontal)
                {
                    double left = this.HelpLineStraight.X1 + (size - tb.ActualWidth) / 2;
                    Canvas.SetLeft(tb, left);
                    Canvas.SetTop(tb, StartY - this.Dimstyle_.LabelDistance - tb.ActualHeight);
                }
                else
                    if (UDimDirection == UDimDirection.Vertical)
                    {
                        double top = this.HelpLineStraight.Y1 + (size - tb.ActualHeight) / 2;
                        Canvas.SetTop(tb, top);
                        Canvas.SetLeft(tb, StartX + this.Dimstyle_.UpMargin - this.Dimstyle_.LabelDistance - tb.ActualHeight);
                        TurnControl(tb, 270);
                    }
            }
        }

        /// <summary>
        /// Only segment labels carry a UDimUnit, so both tick pairs are set here; they turn red
        /// with new brushes, and three of the lines rise to z-index 10 inside the dimension canvas.
        /// </summary>
        private void textbox_Dim_GotFocus(object sender, RoutedEventArgs e)
        {
            UDimUnit udim = (sender as TextBox).Tag as UDimUnit;
            udim.SeparateLine1.Stroke = new SolidColorBrush(Colors.Red);
            udim.SeparateLine2.Stroke = new SolidColorBrush(Colors.Red);
            udim.SlantLine1.Stroke = new SolidColorBrush(Colors.Red);
            udim.SlantLine2.Stroke = new SolidColorBrush(Colors.Red);
            udim.StraightLine.Stroke = new SolidColorBrush(Colors.Red);
            udim.TextBox_UDim.Foreground = new SolidColorBrush(Colors.Red);
            Canvas.SetZIndex(udim.SeparateLine1, 10);
            Canvas.SetZIndex(udim.SeparateLine2, 10);
            Canvas.SetZIndex(udim.StraightLine, 10);
        }

        /// <summary>
        /// Restores the style colour only when ColorManager returns a brush, otherwise the red
        /// stays; the z-index is reset either way.
        /// </summary>
        private void textbox_Dim_LostFocus(object sender, RoutedEventArgs e)
        {
            UDimUnit udim = (sender as TextBox).Tag as UDimUnit;

            SolidColorBrush SB = ColorManager.GetColor(this.Dimstyle_.Color);

            if (SB != null)
            {
                udim.SeparateLine1.Stroke = SB;
                udim.SeparateLine2.Stroke = SB;
                udim.StraightLine.Stroke = SB;
                udim.SlantLine1.Stroke = SB;
                udim.SlantLine2.Stroke = SB;
                udim.TextBox_UDim.Foreground = SB;
            }

            Canvas.SetZIndex(udim.SeparateLine1, 0);
            Canvas.SetZIndex(udim.SeparateLine2, 0);
            Canvas.SetZIndex(udim.StraightLine, 0);
        }

        /// <summary>
        /// TransformGroup applies its children in order: the control is shifted left by half its
        /// width plus height, then rotated about its render origin. RenderTransform is replaced
        /// rather than added to, so repeated SizeChanged calls don't stack rotations.
        /// </summary>
        public void TurnControl(Control control, double angle)
        {
            System.Windows.Media.TransformGroup myTransformGroup = new System.Windows.Media.TransformGroup();
            System.Windows.Media.RotateTransform myRotateTransform = new System.Windows.Media.RotateTransform(angle);
            System.Windows.Media.TranslateTransform firstTranslateTransform = new System.Windows.Media.TranslateTransform();

            firstTranslateTransform.X = -(control.ActualHeight + control.ActualWidth) / 2;
            firstTranslateTransform.Y = 0;

            myTransformGroup.Children.Add(firstTranslateTransform);
            myTransformGroup.Children.Add(myRotateTransform);
            control.RenderTransform = myTransformGroup;
        }

        /// <summary>
        /// Creates fresh helper controls, a hidden text box and lines without a stroke, so nothing
        /// shows until DrawHelperControl styles them.
        /// </summary>
        public void InitHelperContorl(Canvas canvas)
        {
            this.HelpLineStraight = new Line();
            this.HelpLineSeparate = new Line();
            this.HelpTextBox = new TextBox();
            this.HelpTextBox.Visibility = System.Windows.Visibility.Hidden;

            this.HelpTextBox.TextChanged += new TextChangedEventHandler(HelpTextBox_TextChanged);

            if (!canvas.Children.Contains(this.HelpLineStraight))
                canvas.Children.Add(this.HelpLineStraight);
            if (!canvas.Children.Contains(this.HelpLineSeparate))
                canvas.Children.Add(this.HelpLineSeparate);
            if (!canvas.Children.Contains(this.HelpTextBox))
                canvas.Children.Add(this.HelpTextBox);
        }

        /// <summary>
        /// Each control is checked before removal, so a second call, or a call on a canvas that
        /// lacks them, removes nothing more.
        /// </summary>
        public void ClearHelperControls(Canvas c)
        {
            if (c.Children.Contains(this.HelpTextBox))
                c.Children.Remove(this.HelpTextBox);
            if (c.Children.Contains(this.HelpLineSeparate))
                c.Children.Remove(this.HelpLineSeparate);
            if (c.Children.Contains(this.HelpLineStraight))
                c.Children.Remove(this.HelpLineStraight);
        }

        /// <summary>
        /// Rounds to the nearest multiple of gap rather than cutting off: 1.23 with gap 0.05 gives
        /// 24.6, which rounds to 25, so 1.25. Math.Round here sends exact halves to the even
        /// integer.
        /// </summary>
        public double Truncate(double d, double gap)
        {
            double first = d / gap;
            return Math.Round(first) * gap;
        }
    }

    class UDimUnit
    {
        public Line SeparateLine1
        {
            get;
            set;
        }

        public Line SeparateLine2
        {
            get;
            set;
        }

        public Line SlantLine1
        {
            get;
            set;
        }

        public Line SlantLine2
        {
            get;
            set;
        }

        public Line StraightLine
        {
            get;
            set;
        }

        public TextBox TextBox_UDim
        {
            get;
            set;
        }

        public double Location
        {
            get;
            set;
        }
    }
}
