/*
 * Hosts a road cross-section on a Canvas. Children include one UC_ElementDrawer per SectionElement
 * laid out left to right, plus arrows, side views, a centre line, dimension panels, inserted items
 * and floating editor panels. RedrawEntire is the main path after a model change: InitDrawElements
 * rebuilds the drawers from CurRoadSection.EleList, ReDrawElements draws them and adjusts the
 * height, then arrows and dimensions are redrawn and OnRedraw fires. Mouse handling covers
 * selecting elements and side views, plus a drag-to-insert mode that NewMouseDown starts and
 * EndDrag finishes. SelectedELeDrawer is the shared selection state: the editor panels are placed
 * from it, and HideElementEditors clears it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using RoadSectionDesign.Helper;
using RoadSectionDesign.Model;

namespace RoadSectionDesign.UserControls
{
    /// <summary>
    /// 断面绘制画布：断面元素、两侧景观、箭头、标注和插入项都是它的子元素
    /// </summary>
    public partial class SectionDrawingCanvas : Canvas
    {
        #region 字段
        /// <summary>
        /// 元素编辑面板，有自己的NameScope
        /// </summary>
        public Grid dialogPanelGrid;
        /// <summary>
        /// 侧视图编辑面板
        /// </summary>
        public Grid sideViewDialogPanelGrid;
        /// <summary>
        /// 当前的附属物或路面编辑器
        /// </summary>
        public UserControl uc_ElementDetailEditor = new UserControl();

        private StackPanel stackPanel_AttachButtons;   //附属物和路面按钮
        /// <summary>
        /// Non-null exactly while a drag-insert is in progress; every mouse handler tests it first.
        /// </summary>
        private UC_ElementDrawer dragDrawer;           //正在拖动添加的元素
        private Rectangle borderOutside;              //拖动添加时显示的断面外框
        #endregion

        #region 属性
        /// <summary>
        /// Must be set before RedrawEntire or InitDrawElements, which read its EleList.
        /// </summary>
        public RoadSection CurRoadSection { get; set; }
        public GeneralStyleParameter StylePara { get; set; }
        public DimStyle dimStyle { get; set; }
        public InsertedItemManager InsertItemManager { get; private set; }
        /// <summary>
        /// While this is not None, the canvas's own selection handling is skipped and the
        /// insert-mode handlers take the clicks.
        /// </summary>
        public AddInsertItemState AddInsertItemState { get; set; }
        public UC_ElementDrawer SelectedELeDrawer { get; set; }
        public List<UC_ElementDrawer> EleDrawerList { get; private set; }
        public List<UC_DimensionPanel> DimList { get; private set; }
        public UC_ArrowPanel ArrowPanel { get; private set; }
        public UC_SideView LeftSideView { get; private set; }
        public UC_SideView RightSideView { get; private set; }
        public Line CenterLine { get; private set; }
        #endregion

        #region 事件
        /// <summary>
        /// 用户修改断面后重绘时激发
        /// </summary>
        public event myDelegate OnRedraw;
        /// <summary>
        /// 画布因内容需要改变高度时激发
        /// </summary>
        public event DynamicHeightChangeEventHandler DynamicHeightChange;
        #endregion

        #region 构造函数
        public SectionDrawingCanvas()
        {
            //画布底边为地面线
            Width = 0;
            // Width stays 0 until InitDrawElements sums the element widths.
            Height = GlobalValue.DefHeight;
            Canvas.SetLeft(this, 2000);
            // At construction, Top puts the bottom edge at y = 1515 in the parent; later height
            // changes are announced through DynamicHeightChange.
            Canvas.SetTop(this, 1515 - GlobalValue.DefHeight);
            // A non-null transparent background makes empty areas hit-testable, so clicks there
            // still reach the mouse handlers.
            Background = new SolidColorBrush(Colors.Transparent);

            EleDrawerList = new List<UC_ElementDrawer>();
            DimList = new List<UC_DimensionPanel>();
            dimStyle = new DimStyle();
            InsertItemManager = new InsertedItemManager(this);

            ArrowPanel = new UC_ArrowPanel(this);
            LeftSideView = new UC_SideView(this);
            LeftSideView.svItem = new SideViewsItem() { SideViewType = SideViewType.House, SideViewDirection = HorizontalDirection.Left };
            RightSideView = new UC_SideView(this);
            RightSideView.svItem = new SideViewsItem() { SideViewType = SideViewType.House, SideViewDirection = HorizontalDirection.Right };
            CenterLine = new Line();
            CenterLine.Stroke = new SolidColorBrush(Colors.Red);
            CenterLine.StrokeDashArray = new DoubleCollection(new double[] { 12, 4, 2, 4 });
            CenterLine.IsHitTestVisible = false;
            CenterLine.Visibility = Visibility.Collapsed;
            // ZIndex 1 keeps arrows and the centre line above the drawers, which keep the default
            // 0.
            Panel.SetZIndex(ArrowPanel, 1);
            Panel.SetZIndex(CenterLine, 1);
            Children.Add(ArrowPanel);
            Children.Add(LeftSideView);
            Children.Add(RightSideView);
            Children.Add(CenterLine);

            #region 元素编辑面板
            dialogPanelGrid = new Grid();
            dialogPanelGrid.Background = new SolidColorBrush(Colors.White);
            // Its own NameScope lets button names be registered and unregistered on this panel,
            // independent of any enclosing scope.
            NameScope.SetNameScope(dialogPanelGrid, new NameScope());
            // ZIndex 17 puts editor panels above drawers and arrows; a dragged drawer at 20 still
            // shows above them.
            Panel.SetZIndex(dialogPanelGrid, 17);
            StackPanel stackPanel = new StackPanel() { Orientation = Orientation.Horizontal };
            dialogPanelGrid.Children.Add(stackPanel);
            // EleSizeButton_Click compares these names to choose the change, so the two arrays
            // must stay aligned and the names must match.
            string[] names = { "button_EleWidthAdd", "button_EleWidthReduce", "button_EleHeightAdd", "button_EleHeightReduce" };
            string[] texts = { "宽+", "宽-", "高+", "高-" };
            for (int i = 0; i < names.Length; i++)
            {
                Button button = new Button() { Name = names[i], Content = texts[i], Width = 30, Margin = new Thickness(1) };
                button.Click += new RoutedEventHandler(EleSizeButton_Click);
                stackPanel.Children.Add(button);
                dialogPanelGrid.RegisterName(button.Name, button);
            }
            // Refilled for each selected element by SelectEleDrawer.
            stackPanel_AttachButtons = new StackPanel() { Orientation = Orientation.Horizontal };
            stackPanel.Children.Add(stackPanel_AttachButtons);
            #endregion

            sideViewDialogPanelGrid = new Grid();
            sideViewDialogPanelGrid.Background = new SolidColorBrush(Colors.White);
            Panel.SetZIndex(sideViewDialogPanelGrid, 17);

            // The outline is not hit-testable, so it never intercepts the click that drops a
            // dragged element.
            borderOutside = new Rectangle() { Stroke = new SolidColorBrush(Colors.OrangeRed), StrokeThickness = 2, IsHitTestVisible = false };
            borderOutside.StrokeDashArray = new DoubleCollection(new double[] { 4, 2 });

            //编辑器的事件
            AddHandler(UC_ImageDrawerDetailEditor.DrawImageEvent, new RoutedEventHandler(Editor_DrawImage));
            // These handlers, with the one just above, are registered once on the canvas, so
            // events from whichever editor is currently shown reach them without per-instance
            // subscription.
            AddHandler(UC_SurfaceBorderStyleEditor.DrawImageEvent, new RoutedEventHandler(Editor_DrawImage));
            AddHandler(UC_ImageDrawerDetailEditor.ApplyToAllEvent, new RoutedEventHandler(DetailEditor_ApplyToAll));
            AddHandler(UC_SurfaceBorderStyleEditor.ApplyToAllEvent, new RoutedEventHandler(SurfaceEditor_ApplyToAll));

            // Registered before InitInsertModes adds its preview handler, so these run first for
            // the same mouse event.
            PreviewMouseLeftButtonDown += new MouseButtonEventHandler(SectionDrawingCanvas_PreviewMouseLeftButtonDown);
            PreviewMouseLeftButtonUp += new MouseButtonEventHandler(SectionDrawingCanvas_PreviewMouseLeftButtonUp);
            MouseMove += new MouseEventHandler(SectionDrawingCanvas_MouseMove);

            InitInsertModes();
        }
        #endregion

        #region 绘制
        /// <summary>
        /// 重新生成并绘制整个断面
        /// </summary>
        public void RedrawEntire()
        {
            // Order matters: the drawers must be rebuilt before ReDrawDims, which maps dimension
            // groups onto the new drawers by element.
            InitDrawElements();
            ReDrawElements();
            ArrowPanel.DrawArrow();
            ReDrawDims();
            if (OnRedraw != null)
                OnRedraw();
        }

        /// <summary>
        /// 按断面元素重新生成绘制器并排列，不绘制
        /// </summary>
        public void InitDrawElements()
        {
            // Old drawers are discarded on every rebuild, so anything holding one must find its
            // replacement by RelativeElement, as the selection does below.
            foreach (UC_ElementDrawer drawer in EleDrawerList)
                Children.Remove(drawer);
            EleDrawerList.Clear();
            double left = 0;
            foreach (SectionElement ele in CurRoadSection.EleList)
            {
                UC_ElementDrawer drawer = new UC_ElementDrawer(this);
                drawer.RelativeElement = ele;
                Canvas.SetLeft(drawer, left);
                Canvas.SetTop(drawer, 0);
                // Each drawer starts where the previous one ended. Widths 120, 80 and 200 px put
                // them at 0, 120 and 200, with Width ending at 400.
                left += drawer.EleWidthPx;
                //放在最底层，其他子元素在其上
                Children.Insert(0, drawer);
                EleDrawerList.Add(drawer);
            }
            Width = left;
            // (4000 − Width)/2 centres the section in a 4000-wide area; Width 600 gives Left 1700.
            Canvas.SetLeft(this, (4000 - Width) / 2);

            //选中的元素改指向新的绘制器
            if (SelectedELeDrawer != null)
            {
                // The old selected drawer was just removed. It is replaced by the new drawer for
                // the same element, or the editors are hidden if that element no longer exists.
                UC_ElementDrawer selected = EleDrawerList.Find(d => d.RelativeElement == SelectedELeDrawer.RelativeElement);
                if (selected == null)
                    HideElementEditors();
                else
                {
                    SelectedELeDrawer = selected;
                    // recShow opacity 0.3 is the selection highlight; SetUnSelected resets it to
                    // 0.
                    selected.recShow.Opacity = 0.3;
                    PlaceElementEditors();
                }
            }
        }

        /// <summary>
        /// 绘制全部元素、中心线和两侧景观，并按内容调整画布高度
        /// </summary>
        public void ReDrawElements()
        {
            foreach (UC_ElementDrawer drawer in EleDrawerList)
            {
                try
                {
                    // A drawer that throws is skipped and its exception discarded, so the other
                    // drawers still draw.
                    drawer.Draw();
                }
                catch { }
            }

            #region 中心线：最后一条进口车道与第一条出口车道之间
            // Scans left to right: inRight ends as the right edge of the last In vehicle lane, and
            // outLeft is the left edge of the first Out vehicle lane.
            double left = 0, inRight = -1, outLeft = -1;
            foreach (UC_ElementDrawer drawer in EleDrawerList)
            {
                if (drawer.RelativeElement is VehicleElement)
                {
                    if (drawer.RelativeElement.Direction == SectionElementDir.In)
                        inRight = left + drawer.EleWidthPx;
                    else if (drawer.RelativeElement.Direction == SectionElementDir.Out && outLeft < 0)
                        outLeft = left;
                }
                left += drawer.EleWidthPx;
            }
            // With an In lane at 0–100 and an Out lane at 140–240, inRight is 100 and outLeft 140,
            // so the line sits at 120. If one direction is missing, or an Out lane lies left of
            // the last In lane, the line falls back to the canvas centre.
            CenterLine.X1 = CenterLine.X2 = (inRight >= 0 && outLeft >= inRight) ? (inRight + outLeft) / 2 : Width / 2;
            CenterLine.Y1 = 0;
            // Uses the current Height; if CheckHeight changes it, the nested ReDrawElements call
            // places the line again.
            CenterLine.Y2 = Height;
            #endregion

            DrawSidesView();
            CheckHeight();
        }

        /// <summary>
        /// 图片超出画布顶部或画布高于所需时调整高度（不低于默认高度），然后重绘并通知
        /// </summary>
        private void CheckHeight()
        {
            // The required height starts at the default, so the canvas is never shorter than
            // DefHeight.
            double needHeight = GlobalValue.DefHeight;
            foreach (UC_ElementDrawer drawer in EleDrawerList)
            {
                foreach (UIElement item in drawer.canvas_Main.Children)
                {
                    // A child placed above a drawer's canvas has a negative Top, which raises the
                    // need. Height 300 and top −50 need 350; children with no Top set (NaN) are
                    // ignored.
                    double top = Canvas.GetTop(item);
                    if (!double.IsNaN(top))
                        needHeight = Math.Max(needHeight, Math.Ceiling(drawer.canvas_Main.Height - top));
                }
            }
            //重绘时高度已相符，不会再次进入
            if (Math.Abs(needHeight - Height) > 1)
            {
                //箭头位置按原高度确定后再改变高度
                ArrowPanel.DrawArrow();
                Height = needHeight;
                if (DynamicHeightChange != null)
                    DynamicHeightChange(this, EventArgs.Empty);
                // Redraws at the new height, which places the centre line and side views again and
                // rechecks. The 1 px tolerance means the nested check finds a match and stops.
                ReDrawElements();
            }
        }

        /// <summary>
        /// 绘制两侧景观
        /// </summary>
        public void DrawSidesView()
        {
            LeftSideView.Draw();
            RightSideView.Draw();
        }
        #endregion

        #region 拖动添加元素
        /// <summary>
        /// 开始从工具栏拖动添加元素
        /// </summary>
        public void NewMouseDown(UC_ElementDrawer drawer)
        {
            ClearSelectElement();
            dragDrawer = drawer;
            // The preview is half-transparent at ZIndex 20, above the editor panels, and centred
            // horizontally on the mouse.
            drawer.Opacity = 0.6;
            Panel.SetZIndex(drawer, 20);
            Canvas.SetLeft(drawer, Mouse.GetPosition(this).X - drawer.Width / 2);
            Canvas.SetTop(drawer, 0);
            Children.Add(drawer);
            try
            {
                // Drawing failures are ignored so the drag can still go on.
                drawer.Draw();
            }
            catch { }
            //工具栏按钮随后会捕获鼠标，所以稍后再由画布捕获
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Captures only if this is still the current drag, because a click may have ended
                // it before the queued call runs.
                if (dragDrawer == drawer)
                    CaptureMouse();
            }), DispatcherPriority.Input);
        }

        /// <summary>
        /// 拖动添加时显示断面外框
        /// </summary>
        public void ShowBorderOutside()
        {
            // Sized to the current section so it outlines the drop area; it is added once and
            // EndDrag removes it.
            borderOutside.Width = Width;
            borderOutside.Height = Height;
            if (!Children.Contains(borderOutside))
                Children.Add(borderOutside);
        }

        /// <summary>
        /// 结束拖动：insert为真时把元素插入到x处，否则取消
        /// </summary>
        private void EndDrag(bool insert, double x)
        {
            // dragDrawer is cleared first, so the delayed capture in NewMouseDown and the mouse
            // handlers all see that the drag is over.
            UC_ElementDrawer drawer = dragDrawer;
            dragDrawer = null;
            Children.Remove(drawer);
            Children.Remove(borderOutside);
            // Releasing capture lets later clicks go to whatever is under the mouse again.
            ReleaseMouseCapture();
            if (!insert)
                return;

            //插入位置：中点在x左侧的元素个数
            int index = 0;
            // Drawers at 0–100, 100–250 and 250–300 have midpoints 50, 175 and 275. A drop at x =
            // 200 counts two, so the element goes in at index 2.
            foreach (UC_ElementDrawer d in EleDrawerList)
            {
                if (Canvas.GetLeft(d) + d.Width / 2 < x)
                    index++;
            }
            CurRoadSection.InsertElement(drawer.RelativeElement, index);
            RedrawEntire();
            // After the rebuild, index names the drawer of the newly inserted element.
            SelectEleDrawer(EleDrawerList[index]);
        }

        private bool IsInSection(Point p)
        {
            // The drop zone is the canvas rectangle in canvas coordinates, edges included.
            return p.X >= 0 && p.X <= Width && p.Y >= 0 && p.Y <= Height;
        }
        #endregion

        #region 鼠标
        private void SectionDrawingCanvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(this);
            // During a drag, any left click ends it: inside the section it inserts, outside it
            // cancels.
            if (dragDrawer != null)
            {
                EndDrag(IsInSection(p), p.X);
                e.Handled = true;
                return;
            }
            // Insert modes handle their own clicks in the handlers of the Dims part.
            if (AddInsertItemState != AddInsertItemState.None)
                return;

            UIElement child = GetChildOf(e.OriginalSource);
            // Clicks on editors and manager panels are left to them, and clicks outside the canvas
            // do nothing here. A click on empty background returns the canvas itself and falls
            // through to the element lookup.
            if (child == null || child == dialogPanelGrid || child == uc_ElementDetailEditor || child == sideViewDialogPanelGrid
                || child == InsertItemManager.uc_TextManager || child == InsertItemManager.edit_Panel)
                return;
            //标注面板自己处理选中
            if (child is UC_DimensionPanel)
            {
                HideElementEditors();
                return;
            }
            //插入项自己处理选中
            if (InsertItemManager.ItemList.Contains(child as ContentControl))
            {
                ClearSelectElement();
                return;
            }
            if (child is UC_SideView)
            {
                ClearSelectElement();
                InsertItemManager.SetSelectedItemsToFalse();
                SelectSideView(child as UC_SideView);
                return;
            }
            //按横坐标找元素，箭头等覆盖在元素上时也能选中
            UC_ElementDrawer drawer = EleDrawerList.Find(d => p.X >= Canvas.GetLeft(d) && p.X < Canvas.GetLeft(d) + d.Width);
            // Clicking the already selected element keeps its editors open.
            if (drawer == SelectedELeDrawer)
                return;
            ClearSelectElement();
            InsertItemManager.SetSelectedItemsToFalse();
            if (drawer != null)
                SelectEleDrawer(drawer);
        }

        private void SectionDrawingCanvas_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //在断面内松开则放下，在断面外松开则继续拖动，直到下次点击
            Point p = e.GetPosition(this);
            // A drop outside the section keeps the drag going, and the next left button down then
            // cancels it through the preview handler.
            if (dragDrawer != null && IsInSection(p))
            {
                EndDrag(true, p.X);
                e.Handled = true;
            }
        }

        private void SectionDrawingCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            // Only x follows the mouse; the preview stays at Top 0.
            if (dragDrawer != null)
                Canvas.SetLeft(dragDrawer, e.GetPosition(this).X - dragDrawer.Width / 2);
        }

        /// <summary>
        /// 找出包含source的本画布的直接子元素；source为画布本身时返回画布，不在画布内时返回null
        /// </summary>
        private UIElement GetChildOf(object source)
        {
            DependencyObject d = source as DependencyObject;
            // Non-visual sources, such as text content elements, have no visual parent, so the
            // logical tree is climbed first to the nearest Visual.
            while (d != null && !(d is Visual))
                d = LogicalTreeHelper.GetParent(d);
            // Climbs visual parents and returns the element whose parent is this canvas. A climb
            // that starts at the canvas returns the canvas, and one that runs out returns null.
            while (d != null && d != this)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(d);
                if (parent == this)
                    return d as UIElement;
                d = parent;
            }
            return d as UIElement;
        }
        #endregion

        #region 选择
        /// <summary>
        /// 选中元素，显示元素编辑面板
        /// </summary>
        private void SelectEleDrawer(UC_ElementDrawer drawer)
        {
            SelectedELeDrawer = drawer;
            drawer.recShow.Opacity = 0.3;

            //每个附属物一个按钮，名称为button_附属物类型，最后是路面按钮
            foreach (Button button in stackPanel_AttachButtons.Children)
                dialogPanelGrid.UnregisterName(button.Name);
            // The previous buttons' names were unregistered just before, because AddAttachButton
            // registers each new name and registering a name twice in one NameScope throws.
            stackPanel_AttachButtons.Children.Clear();
            // StyleIndex picks the element's active draw manager; its image drawers and surface
            // style decide which buttons appear.
            SectionDrawManager drawManager = drawer.RelativeElement.DrawManagerList[drawer.StyleIndex];
            foreach (TypicalEleImgDrawer typicalDrawer in drawManager.ImgDrawerList)
            {
                string iconPath = new EleImage() { AttachEleType = typicalDrawer.AttachEleType }.IconPath;
                // Each button's Tag holds its image drawer. The surface button's Tag is null, and
                // AttachButton_Click uses that to choose the editor.
                AddAttachButton("button_" + typicalDrawer.AttachEleType, iconPath, typicalDrawer.PubDrawDetail.IsEnable, typicalDrawer);
            }
            AddAttachButton("button_Surface", drawManager.SurfaceStyle.IconPath, drawManager.SurfaceStyle.IsEnable, null);

            // Checked because adding an element that is already a child raises an exception.
            if (!Children.Contains(dialogPanelGrid))
                Children.Add(dialogPanelGrid);
            PlaceElementEditors();
        }

        /// <summary>
        /// 添加一个附属物或路面按钮，内容为图标和遮罩两层
        /// </summary>
        private void AddAttachButton(string name, string iconPath, bool isEnable, TypicalEleImgDrawer typicalDrawer)
        {
            // A disabled part shows a faded icon at opacity 0.3.
            Image icon = new Image() { Width = 24, Height = 24, Opacity = isEnable ? 1 : 0.3 };
            try
            {
                // A missing or invalid icon path leaves the button without an image instead of
                // failing the selection.
                icon.Source = new BitmapImage(new Uri(iconPath));
            }
            catch { }
            Grid grid = new Grid();
            grid.Children.Add(icon);
            grid.Children.Add(new Rectangle() { Fill = new SolidColorBrush(Colors.White), Opacity = 0 });
            Button button = new Button() { Name = name, Content = grid, Tag = typicalDrawer, Margin = new Thickness(1) };
            button.Click += new RoutedEventHandler(AttachButton_Click);
            stackPanel_AttachButtons.Children.Add(button);
            dialogPanelGrid.RegisterName(name, button);
        }

        /// <summary>
        /// 编辑面板放在选中元素上方，编辑器在面板下面
        /// </summary>
        private void PlaceElementEditors()
        {
            double left = Canvas.GetLeft(SelectedELeDrawer);
            Canvas.SetLeft(dialogPanelGrid, left);
            Canvas.SetTop(dialogPanelGrid, 0);
            Canvas.SetLeft(uc_ElementDetailEditor, left);
            // The detail editor sits 40 px below the panel's top, under the button row.
            Canvas.SetTop(uc_ElementDetailEditor, 40);
        }

        /// <summary>
        /// 选中侧视图，显示其编辑面板
        /// </summary>
        private void SelectSideView(UC_SideView sideView)
        {
            sideView.IsSelected = true;
            sideViewDialogPanelGrid.Children.Clear();
            // The panel is cleared and refilled on each selection, so it holds only the chosen
            // side view's editor.
            sideView.FillEditor(sideViewDialogPanelGrid);
            Canvas.SetLeft(sideViewDialogPanelGrid, Canvas.GetLeft(sideView));
            Canvas.SetTop(sideViewDialogPanelGrid, 0);
            if (!Children.Contains(sideViewDialogPanelGrid))
                Children.Add(sideViewDialogPanelGrid);
        }

        /// <summary>
        /// 取消元素的选中状态
        /// </summary>
        public void SetUnSelected()
        {
            // A drag in progress is cancelled before the selection is cleared.
            if (dragDrawer != null)
                EndDrag(false, 0);
            // The highlight is cleared on every drawer, not only on the selected one.
            foreach (UC_ElementDrawer drawer in EleDrawerList)
                drawer.recShow.Opacity = 0;
            SelectedELeDrawer = null;
        }

        /// <summary>
        /// 取消元素、侧视图和标注的选中，隐藏编辑器
        /// </summary>
        public void ClearSelectElement()
        {
            HideElementEditors();
            DimSelectNone();
        }

        /// <summary>
        /// 取消侧视图的选中
        /// </summary>
        public void ClearSelectedSideVIew()
        {
            LeftSideView.IsSelected = false;
            RightSideView.IsSelected = false;
            // Remove does nothing when the panel is not a child, so this can be called repeatedly.
            Children.Remove(sideViewDialogPanelGrid);
        }

        /// <summary>
        /// 结束插入状态，进入非编辑状态，隐藏元素和侧视图的编辑器（不影响插入项）
        /// </summary>
        public void SetEditStateToNoEdit()
        {
            EndInsertMode();
            //在编辑器内双击时保留编辑器
            UIElement child = GetChildOf(Mouse.DirectlyOver);
            if (child == dialogPanelGrid || child == uc_ElementDetailEditor || child == sideViewDialogPanelGrid)
                return;
            HideElementEditors();
        }

        private void HideElementEditors()
        {
            // Cancels any drag and clears highlights, then removes both element editors and the
            // side-view selection.
            SetUnSelected();
            Children.Remove(dialogPanelGrid);
            Children.Remove(uc_ElementDetailEditor);
            ClearSelectedSideVIew();
        }
        #endregion

        #region 元素编辑
        /// <summary>
        /// 删除选中的元素
        /// </summary>
        public void DeleteSelectedElement()
        {
            // Requires a selection; the element is read before ClearSelectElement sets
            // SelectedELeDrawer to null.
            SectionElement ele = SelectedELeDrawer.RelativeElement;
            ClearSelectElement();
            CurRoadSection.DeleteElement(ele);
            RedrawEntire();
        }

        /// <summary>
        /// 元素宽度每次0.25米，高程每次0.1米
        /// </summary>
        private void EleSizeButton_Click(object sender, RoutedEventArgs e)
        {
            SectionElement ele = SelectedELeDrawer.RelativeElement;
            string name = (sender as Button).Name;
            // Width changes in steps of 0.25 and height in steps of 0.1, in the element's own
            // units. Any name other than the first three is treated as a height reduction.
            if (name == "button_EleWidthAdd")
                ele.EleWidth += 0.25;
            else if (name == "button_EleWidthReduce")
                ele.EleWidth -= 0.25;
            else if (name == "button_EleHeightAdd")
                ele.EleHeight += 0.1;
            else
                ele.EleHeight -= 0.1;
            // The rebuild keeps the selection, because InitDrawElements moves it to the new drawer
            // for the same element.
            RedrawEntire();
        }

        /// <summary>
        /// 打开附属物编辑器，Tag为空时打开路面编辑器
        /// </summary>
        private void AttachButton_Click(object sender, RoutedEventArgs e)
        {
            TypicalEleImgDrawer typicalDrawer = (sender as Button).Tag as TypicalEleImgDrawer;
            // Only one detail editor is shown at a time: the old one is removed before the new one
            // is created.
            Children.Remove(uc_ElementDetailEditor);
            //图片资源缺失时编辑器无法创建
            try
            {
                if (typicalDrawer != null)
                    uc_ElementDetailEditor = new UC_ImageDrawerDetailEditor(typicalDrawer, SelectedELeDrawer);
                else
                    uc_ElementDetailEditor = new UC_SurfaceBorderStyleEditor(SelectedELeDrawer);
            }
            catch
            {
                // If creation fails, the old editor is already gone and no editor is shown.
                return;
            }
            // The same Z level as the button panel.
            Panel.SetZIndex(uc_ElementDetailEditor, 17);
            Children.Add(uc_ElementDetailEditor);
            PlaceElementEditors();
        }

        /// <summary>
        /// 编辑器修改后重绘选中的元素
        /// </summary>
        private void Editor_DrawImage(object sender, RoutedEventArgs e)
        {
            if (SelectedELeDrawer == null)
                return;
            try
            {
                SelectedELeDrawer.Draw();
            }
            catch { }
            // Only the selected drawer is redrawn, then the height is rechecked, since its images
            // may now reach above the canvas.
            CheckHeight();
            if (OnRedraw != null)
                OnRedraw();
        }

        /// <summary>
        /// 附属物设置应用到同类元素
        /// </summary>
        private void DetailEditor_ApplyToAll(object sender, RoutedEventArgs e)
        {
            TypicalEleImgDrawer source = (e.OriginalSource as UC_ImageDrawerDetailEditor).TypicalImgDrawer;
            // The selected image is carried over by its position in the list; a target with fewer
            // images keeps its own selection.
            int index = source.EleImgDrawerList.IndexOf(source.SelectedImageDrawer);
            foreach (UC_ElementDrawer drawer in EleDrawerList)
            {
                SectionElement ele = drawer.RelativeElement;
                // Targets are elements of the same class and EleType. Within them, only image
                // drawers of the same class and Style are updated, and the source itself is
                // rewritten with its own values.
                if (ele.GetType() != source.SecEle.GetType() || ele.EleType != source.SecEle.EleType)
                    continue;
                foreach (TypicalEleImgDrawer target in ele.GetImgDrawerByType(source.GetType()))
                {
                    if (target.Style != source.Style)
                        continue;
                    target.PubDrawDetail.Scale = source.PubDrawDetail.Scale;
                    target.PubDrawDetail.Location = source.PubDrawDetail.Location;
                    target.PubDrawDetail.IsTurned = source.PubDrawDetail.IsTurned;
                    target.PubDrawDetail.IsEnable = source.PubDrawDetail.IsEnable;
                    if (index < target.EleImgDrawerList.Count)
                        target.SelectedImageDrawer = target.EleImgDrawerList[index];
                }
            }
            // ReDrawElements suffices here: no element was added or removed, so drawers and
            // dimensions stay valid.
            ReDrawElements();
            if (OnRedraw != null)
                OnRedraw();
        }

        /// <summary>
        /// 路面设置应用到同种路面的元素
        /// </summary>
        private void SurfaceEditor_ApplyToAll(object sender, RoutedEventArgs e)
        {
            if (SelectedELeDrawer == null)
                return;
            // Matches elements by the selected element's SurfaceType. Each other matching surface
            // style is passed to SurfaceStyle.CopyEty with a fresh clone of the source, and the
            // source itself is skipped.
            SurfaceStyle source = (e.OriginalSource as UC_SurfaceBorderStyleEditor).SurfaceStyle_;
            foreach (UC_ElementDrawer drawer in EleDrawerList)
            {
                if (drawer.RelativeElement.SurfaceType != SelectedELeDrawer.RelativeElement.SurfaceType)
                    continue;
                SurfaceStyle target = drawer.RelativeElement.DrawManagerList[drawer.StyleIndex].SurfaceStyle;
                if (target != source)
                    SurfaceStyle.CopyEty((SurfaceStyle)source.Clone(), target);
            }
            ReDrawElements();
            if (OnRedraw != null)
                OnRedraw();
        }
        #endregion

        #region 文字
        public void AddTextItemsForSection(RoadInputPara rip)
        {
            InsertItemManager.AddTextItemsForSection(EleDrawerList, rip);
        }

        public void ClearTextItemsForSection()
        {
            InsertItemManager.ClearTextItemsForSection();
        }
        #endregion
    }
}
