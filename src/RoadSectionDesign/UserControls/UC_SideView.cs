/*
 * Draws the house, tree or grass picture shown beyond one side of a road section, and builds the
 * small editor that changes it. Draw reads the owner canvas's style index and the SideViewsItem.
 * It places this canvas outside the owner's left or right edge, offset by the gap from section
 * edge to red line plus the retreat. It then stacks a surface-styled base, the picture and a
 * selection rectangle from the bottom up. Every editor handler writes into svItem and then calls
 * the owner's DrawSidesView, so svItem is the state shared by the editor, the drawing and the
 * section canvas.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using RoadSectionDesign.Helper;
using RoadSectionDesign.Model;

namespace RoadSectionDesign.UserControls
{
    /// <summary>
    /// 断面一侧的侧视图（房屋、树林、草地），位于红线以外
    /// </summary>
    public class UC_SideView : Canvas
    {
        #region 属性
        /// <summary>
        /// Draw and the editor read this canvas's style parameters, size and current road section,
        /// so it must be set.
        /// </summary>
        private SectionDrawingCanvas owner;
        /// <summary>
        /// 侧视图设置
        /// </summary>
        public SideViewsItem svItem { get; set; }
        /// <summary>
        /// 选中时的高亮矩形
        /// </summary>
        private Rectangle recShow = new Rectangle();
        /// <summary>
        /// 编辑器中显示图片序号的文本
        /// </summary>
        private TextBlock textBlock_Index;
        private bool isSelected;
        /// <summary>
        /// 是否被选中（高亮显示）
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                // 0.3 shows a translucent highlight; 0 hides it while leaving the rectangle among
                // the children.
                recShow.Opacity = value ? 0.3 : 0;
            }
        }
        #endregion

        public UC_SideView(SectionDrawingCanvas owner)
        {
            this.owner = owner;
            //类型为无时仍可点击选中
            Background = new SolidColorBrush(Colors.Transparent);
            recShow.Fill = new SolidColorBrush(Color.FromRgb(128, 192, 255));
            recShow.Stroke = new SolidColorBrush(Color.FromRgb(48, 128, 255));
            // Hit testing passes through the highlight, so clicks reach this canvas.
            recShow.IsHitTestVisible = false;
            recShow.Opacity = 0;
        }

        #region 绘制
        /// <summary>
        /// 按设置绘制侧视图：图片站在高度为SVHeight的台子上，底边在地面线，距红线后退Retreat
        /// </summary>
        public void Draw()
        {
            // Clearing first means a None type or a missing item leaves an empty view rather than
            // a stale picture.
            Children.Clear();
            if (svItem == null || svItem.SideViewType == SideViewType.None)
                return;
            try
            {
                // Everything inside the try shares one fallback: any exception leaves the view
                // blank.
                int styleIndex = owner.StylePara.DrawStyleIndex;
                int imgIndex = svItem.GetSelectedImageIndex(styleIndex);
                Image img = GlobalValue.GetSideViewImage(styleIndex, svItem.SideViewType, imgIndex);
                // The stored width is refreshed from the picture set on each draw, so it follows
                // whichever picture is now selected.
                svItem.SVWidth = GlobalValue.GetSideViewWidth(styleIndex, svItem.SideViewType, imgIndex);

                double w = svItem.SVWidth;
                // Only the base height is in metres and scaled; w is used directly as pixels.
                double baseH = svItem.SVHeight * GlobalValue.EleScale;
                // The picture keeps its source aspect ratio at width w: a 200×100 source drawn 80
                // wide is 40 high.
                double imgH = w * img.Source.Height / img.Source.Width;
                //红线到断面边缘的距离加上后退距离
                double gap = (owner.CurRoadSection.RedLineLength - owner.CurRoadSection.TotalWidth) / 2 * GlobalValue.EleScale + svItem.Retreat * GlobalValue.EleScale;

                Width = w;
                // Parts are laid out upward from this bottom edge, so a base plus picture taller
                // than TotalHeight reaches above the canvas top.
                Height = svItem.TotalHeight;
                //底边在断面画布的底边（地面线）
                Canvas.SetTop(this, owner.Height - svItem.TotalHeight);
                // On the left, the left edge is at −gap − w, so the view ends gap pixels before
                // the owner's x = 0; on the right, it starts gap pixels after the owner's width.
                if (svItem.SideViewDirection == HorizontalDirection.Left)
                    Canvas.SetLeft(this, -gap - w);
                else
                    Canvas.SetLeft(this, owner.Width + gap);

                //台子
                Border border = new Border();
                // The base takes the owner's current surface style, not a per-element style.
                owner.StylePara.CurrentSurfaceStyle.UpdateSurfaceStyle(border, new Grid());
                border.Width = w;
                border.Height = baseH;
                Canvas.SetTop(border, Height - baseH);
                Children.Add(border);

                //图片按左侧绘制，右侧水平镜像
                img.Stretch = Stretch.Fill;
                img.Width = w;
                img.Height = imgH;
                if (svItem.SideViewDirection == HorizontalDirection.Right)
                {
                    // Mirroring about the centre flips the picture in place; with the default
                    // origin the flip would turn it about x = 0 and move it out of its slot.
                    img.RenderTransformOrigin = new Point(0.5, 0.5);
                    img.RenderTransform = new ScaleTransform(-1, 1);
                }
                // The picture sits directly on top of the base.
                Canvas.SetTop(img, Height - baseH - imgH);
                Children.Add(img);

                // The highlight covers base and picture together and is added last, so it draws
                // over both.
                recShow.Width = w;
                recShow.Height = baseH + imgH;
                Canvas.SetTop(recShow, Height - baseH - imgH);
                Children.Add(recShow);
            }
            catch
            {
                //缺少侧视图图片时不绘制
                Children.Clear();
            }
        }
        #endregion

        #region 编辑器
        /// <summary>
        /// 在面板中生成侧视图类型、图片、高度、后退距离的编辑控件，修改后重新绘制两侧侧视图
        /// </summary>
        public void FillEditor(Grid panel)
        {
            // Each call adds a new bordered panel and points textBlock_Index at its index text, so
            // the handlers update the most recently built editor.
            int styleIndex = owner.StylePara.DrawStyleIndex;
            StackPanel stackPanel = new StackPanel();
            stackPanel.Width = 160;
            Border border = new Border();
            border.Background = new SolidColorBrush(Colors.White);
            border.BorderBrush = new SolidColorBrush(Colors.Gray);
            border.BorderThickness = new Thickness(1);
            border.Padding = new Thickness(5);
            border.Child = stackPanel;
            panel.Children.Add(border);

            //类型
            stackPanel.Children.Add(new TextBlock() { Text = "类型" });
            ComboBox comboBox_Type = new ComboBox();
            //顺序与SideViewType一致
            comboBox_Type.ItemsSource = new string[] { "房屋", "树林", "草地", "无" };
            comboBox_Type.SelectedIndex = (int)svItem.SideViewType;
            stackPanel.Children.Add(comboBox_Type);

            //图片
            stackPanel.Children.Add(new TextBlock() { Text = "图片" });
            StackPanel imgPanel = new StackPanel() { Orientation = Orientation.Horizontal };
            Button button_Prev = new Button() { Content = "<", Width = 30 };
            textBlock_Index = new TextBlock() { Width = 40, TextAlignment = TextAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            Button button_Next = new Button() { Content = ">", Width = 30 };
            // Shows the picture index currently chosen for this style.
            textBlock_Index.Text = svItem.GetSelectedImageIndex(styleIndex).ToString();
            imgPanel.Children.Add(button_Prev);
            imgPanel.Children.Add(textBlock_Index);
            imgPanel.Children.Add(button_Next);
            stackPanel.Children.Add(imgPanel);

            //高度、后退
            stackPanel.Children.Add(new TextBlock() { Text = "高度(m)" });
            // Height limits come from the item; retreat is fixed at 0 to 15 metres.
            Slider slider_Height = CreateSlider(svItem.MinHeight, svItem.MaxHeight, svItem.SVHeight);
            stackPanel.Children.Add(slider_Height);
            stackPanel.Children.Add(new TextBlock() { Text = "后退(m)" });
            Slider slider_Retreat = CreateSlider(0, 15, svItem.Retreat);
            stackPanel.Children.Add(slider_Retreat);

            // Handlers are attached after the initial values are set, so building the editor
            // triggers no redraw.
            comboBox_Type.SelectionChanged += new SelectionChangedEventHandler(comboBox_Type_SelectionChanged);
            button_Prev.Click += new RoutedEventHandler(button_Prev_Click);
            button_Next.Click += new RoutedEventHandler(button_Next_Click);
            slider_Height.ValueChanged += new RoutedPropertyChangedEventHandler<double>(slider_Height_ValueChanged);
            slider_Retreat.ValueChanged += new RoutedPropertyChangedEventHandler<double>(slider_Retreat_ValueChanged);
        }

        void comboBox_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            svItem.SideViewType = (SideViewType)((ComboBox)sender).SelectedIndex;
            // Read only after SideViewType is written, so the lookup runs against the new type.
            textBlock_Index.Text = svItem.GetSelectedImageIndex(owner.StylePara.DrawStyleIndex).ToString();
            owner.DrawSidesView();
        }

        void button_Prev_Click(object sender, RoutedEventArgs e)
        {
            SideViewImage svImage = svItem.GetCurrentSideViewImage(owner.StylePara.DrawStyleIndex);
            // Index 0 is the first picture; the button does nothing there.
            if (svImage.ImageIndex > 0)
            {
                svImage.ImageIndex--;
                textBlock_Index.Text = svImage.ImageIndex.ToString();
                owner.DrawSidesView();
            }
        }

        void button_Next_Click(object sender, RoutedEventArgs e)
        {
            int styleIndex = owner.StylePara.DrawStyleIndex;
            SideViewImage svImage = svItem.GetCurrentSideViewImage(styleIndex);
            //下一张图片存在时才切换
            try
            {
                // GetSideViewWidth serves as the existence test: its result is ignored and only an
                // exception counts.
                GlobalValue.GetSideViewWidth(styleIndex, svItem.SideViewType, svImage.ImageIndex + 1);
            }
            catch
            {
                return;
            }
            svImage.ImageIndex++;
            textBlock_Index.Text = svImage.ImageIndex.ToString();
            owner.DrawSidesView();
        }

        void slider_Height_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Slider values are metres, snapped to 0.5; Draw scales them by EleScale.
            svItem.SVHeight = e.NewValue;
            owner.DrawSidesView();
        }

        void slider_Retreat_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            svItem.Retreat = e.NewValue;
            owner.DrawSidesView();
        }

        /// <summary>
        /// Tick frequency 0.5 with snapping gives half-metre steps, so 2.3 snaps to 2.5; the
        /// tooltip shows one decimal.
        /// </summary>
        private Slider CreateSlider(double min, double max, double value)
        {
            Slider slider = new Slider();
            slider.Minimum = min;
            slider.Maximum = max;
            slider.Value = value;
            slider.TickFrequency = 0.5;
            slider.IsSnapToTickEnabled = true;
            slider.AutoToolTipPlacement = AutoToolTipPlacement.TopLeft;
            slider.AutoToolTipPrecision = 1;
            return slider;
        }
        #endregion
    }
}
