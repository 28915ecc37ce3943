/*
 * Manages the movable items on a drawing canvas: text boxes, images and dimension drawings. Each
 * item is wrapped in a styled ContentControl that is kept in ItemList and added to the canvas's
 * children. Selection lives in the Selector.IsSelected attached property on each wrapper, and the
 * selection and filter lists are recomputed from ItemList on every read. LastSelectedItem is the
 * anchor: the floating edit panel (delete and copy buttons) and the text manager are placed to its
 * right, and dragging moves every selected item by its stored offset from it. Dimensions are built
 * point by point in DimTempContentControl through AddUDimItem and finished by EndUDimItemAdding.
 * InsertItems turns the wrappers into item records, and DeserializeImageItem rebuilds wrappers
 * from such records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using RoadSectionDesign.Helper;
using RoadSectionDesign.UserControls;
using RoadSectionDesign.UserControls.Ui;
using Path = System.Windows.Shapes.Path;


namespace RoadSectionDesign.Model
{
    /// <summary>
    /// Owns the canvas's inserted items and the two helper controls, the text manager and the edit
    /// panel, which the constructor adds to that canvas.
    /// </summary>
    public class InsertedItemManager
    {

        /// <summary>
        /// Text formatting panel shown beside the anchor when text is selected; the routed events
        /// it raises are caught by the handlers registered on the canvas in the constructor.
        /// </summary>
        public UC_TextManager uc_TextManager;
        public Canvas Canva1 { get; set; }
        /// <summary>
        /// Built by InitEditPanel and hidden at first. It becomes visible when LastSelectedItem is
        /// set to a non-null item and is hidden again by the delete and clear-selection paths.
        /// </summary>
        public StackPanel edit_Panel;

        #region Event
        /// <summary>
        /// Invoked directly, without a null check, so a subscriber has to be attached before any
        /// item is created or clicked.
        /// </summary>
        public event UserControls.myDelegate ControlSelected;
        #endregion


        private ContentControl lastSelectedItem;
        /// <summary>
        /// Rebuilt on each read of SelectedTextBoxs, so it holds only the most recent result.
        /// </summary>
        private List<TextBox> selectedTextBoxs;
        /// <summary>
        /// Every wrapper created through CreateDesignerItemControl, in creation order; the removal
        /// paths take an item out of both this list and the canvas children.
        /// </summary>
        public List<ContentControl> ItemList { get; set; }

        /// <summary>
        /// Returns the UDimItem stored in the Tag of the anchor's Border. It gives null when there
        /// is no anchor, when the content isn't a Border, or when the Tag holds something else;
        /// image borders carry no UDimItem tag, so they also give null.
        /// </summary>
        public UDimItem UDimItem_
        {
            get
            {
                if (LastSelectedItem != null && LastSelectedItem.Content is Border)
                {
                    Border b = LastSelectedItem.Content as Border;
                    if (b.Tag is UDimItem)
                        return b.Tag as UDimItem;
                    else
                        return null;
                }
                else
                    return null;
            }
        }

        public DimStyle DimStyle_
        {
            // Casts the canvas to SectionDrawingCanvas, so this manager expects to be given a
            // canvas of that type.
            get { return ((SectionDrawingCanvas)Canva1).dimStyle; }
        }

        /// <summary>
        /// Direction used when AddUDimItem starts a new dimension.
        /// </summary>
        public UDimDirection UDimDirection { get; set; }
        /// <summary>
        /// Wrapper for the dimension currently being drawn. It is created with the first point and
        /// set back to null by EndUDimItemAdding, so null means no dimension is in progress.
        /// </summary>
        public ContentControl DimTempContentControl { get; set; }


        /// <summary>
        /// if any control is selected,return true.
        /// </summary>
        public bool HasItemSelected
        {
            get
            {
                // An empty ItemList gives false; the loop returns as soon as it finds one selected
                // wrapper.
                foreach (var item in ItemList)
                {
                    if (item is ContentControl)
                    {
                        var control = item as ContentControl;
                        if (Selector.GetIsSelected(control)) return true;
                    }
                }
                return false;
            }
        }


        #region Operations on ContextControl
        /// <summary>
        /// LastSelectedItem is Last Selected Item in ItemLsit. when it is not empty. the _isSelected property will be true of the control.
        /// false when empty
        /// </summary>
        public ContentControl LastSelectedItem
        {
            get
            {
                return lastSelectedItem;
            }
            // A non-null value is marked selected, shows the edit panel and moves the panel beside
            // the item. Setting null only clears the field: IsSelected and the panel are left as
            // they are, which is why SetSelectedItemsToFalse hides the helpers itself.
            set
            {
                lastSelectedItem = value;
                if (lastSelectedItem != null)
                {
                    Selector.SetIsSelected(lastSelectedItem, true);
                    edit_Panel.Visibility = Visibility.Visible;
                    SetEditPanelLocation();
                }
            }
        }

        /// <summary>
        /// select Items from ItemList.if the _isSelected property of Item is true. add to SelectedItems
        /// </summary>
        public List<ContentControl> SelectedItems
        {
            get
            {
                // A new list on each read, in ItemList order, so its indexes line up with
                // RelativeDistance, which GetItemRelativeDistance builds in the same order.
                var items = new List<ContentControl>();
                foreach (var item in ItemList)
                {
                    if (item is ContentControl)
                    {
                        var control = item as ContentControl;
                        if (Selector.GetIsSelected(control))
                            items.Add(control);
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Copy items need to copy to another page.when Ctrl+C has Pressed,these items will be add to the list.
        /// </summary>
        public List<ContentControl> CopyItemsList { get; set; }

        /// <summary>
        /// select Items from SelectedItems.if the content property of ContentControl is type of TextBox. add to SelectTextItems.
        /// </summary>
        public List<ContentControl> SelectedTextItems
        {
            get
            {
                var items = new List<ContentControl>();
                foreach (ContentControl item in SelectedItems)
                {
                    if (item.Content is TextBox)
                        items.Add(item);
                }
                return items;
            }
        }

        /// <summary>
        /// the SelectedItems' Content property that type of TextBox. add to SelectTextItems.
        /// </summary>
        public List<TextBox> SelectedTextBoxs
        {
            get
            {
                selectedTextBoxs = new List<TextBox>();
                foreach (ContentControl item in SelectedItems)
                {
                    if (item.Content is TextBox)
                        selectedTextBoxs.Add(item.Content as TextBox);
                }
                return selectedTextBoxs;
            }
        }

        /// <summary>
        /// the ItemLsit's Content property that type of TextBox. add to SelectTextItems.
        /// </summary>
        public List<ContentControl> TextItems
        {
            get
            {
                // Unlike SelectedTextItems, this includes every text wrapper whether or not it is
                // selected.
                var items = new List<ContentControl>();
                foreach (ContentControl item in ItemList)
                {
                    if (item.Content is TextBox)
                    { items.Add(item); }
                }
                return items;
            }
        }

        public List<ContentControl> ImageControls
        {
            get
            {
                // A Border whose child is an Image marks an image item; a Border whose child is a
                // Canvas is a dimension and is left out.
                var items = new List<ContentControl>();
                foreach (ContentControl item in ItemList)
                {
                    if (item.Content is Border)
                    {
                        if ((item.Content as Border).Child is Image)
                            items.Add(item);
                    }
                }
                return items;
            }
        }
        #endregion

        #region Serizalize



        public List<ImageItem> ImageItems
        {
            get
            {
                // Position and z-order come from the wrapper's attached Canvas and Panel
                // properties, not from the image. Unlike InsertItems, no size is recorded here.
                var items = new List<ImageItem>();
                foreach (ContentControl item in ItemList)
                {
                    if (item.Content is Border)
                    {
                        if ((item.Content as Border).Child is Image)
                        {
                            Image img = (Image)(item.Content as Border).Child;
                            ImageItem imageItem = new ImageItem(img.Source as BitmapSource);
                            imageItem.X = Canvas.GetLeft(item);
                            imageItem.Y = Canvas.GetTop(item);
                            imageItem.Z = Panel.GetZIndex(item);

                            items.Add(imageItem);
                        }
                    }
                }
                return items;
            }
        }

        public List<InsertItem> InsertItems
        {
            get
            {
                // One record per text, image or dimension wrapper, in ItemList order; wrappers
                // with any other content are skipped. ActualWidth and ActualHeight give the
                // laid-out size, which is zero for a wrapper that hasn't been through layout yet.
                var items = new List<InsertItem>();

                foreach (ContentControl item in ItemList)
                {
                    if (item.Content is TextBox)
                    {
                        TextBox textbox = (TextBox)item.Content;
                        // Text formatting comes from the TextBox through TextItem, while the
                        // wrapper supplies position, z-order and size.
                        TextItem textItem = TextItem.GetTextItemFromTextBox(textbox);
                        textItem.X = Canvas.GetLeft(item);
                        textItem.Y = Canvas.GetTop(item);
                        textItem.Z = Panel.GetZIndex(item);
                        textItem.ContentWidth = item.ActualWidth;
                        textItem.ContentHeight = item.ActualHeight;
                        items.Add(textItem);
                    }

                    if (item.Content is Border)
                    {
                        Border border = (Border)item.Content;
                   
                        if (border.Child is Image)
                        {
                            Image img = (Image)(item.Content as Border).Child;
                            ImageItem imageItem = new ImageItem(img.Source as BitmapSource);
                            imageItem.X = Canvas.GetLeft(item);
                            imageItem.Y = Canvas.GetTop(item);
                            imageItem.Z = Panel.GetZIndex(item);
                            imageItem.ContentWidth = item.ActualWidth;
                            imageItem.ContentHeight = item.ActualHeight;
                            items.Add(imageItem);
                        }
                        else
                        {
                            if (border != null && border.Tag is UDimItem)
                            {
                                // The dimension's own UDimItem is updated in place and added to
                                // the result, so the record and the Border's Tag are the same
                                // object.
                                UDimItem dimItem = border.Tag as UDimItem;
                                dimItem.X = Canvas.GetLeft(item);
                                dimItem.Y = Canvas.GetTop(item);
                                dimItem.Z = Panel.GetZIndex(item);
                                dimItem.ContentWidth = item.ActualWidth;
                                dimItem.ContentHeight = item.ActualHeight;
                                items.Add(dimItem);
                            }

                        }
                    }
                }

                return items;
            }
        }
        #endregion


        /// <summary>
        /// Adds the text manager and the edit panel to the canvas once, at z-index 16, so they sit
        /// above items, which get 15. The four routed-event handlers are registered on the canvas
        /// itself, so they catch those events as they route through it from the text manager.
        /// </summary>
        public InsertedItemManager(Canvas canvas)
        {
            ItemList = new List<ContentControl>();
            Canva1 = canvas;
            uc_TextManager = new UC_TextManager();
            InitEditPanel();
            Canva1.Children.Add(uc_TextManager);
            Canva1.Children.Add(edit_Panel);
            Panel.SetZIndex(uc_TextManager, 16);
            Panel.SetZIndex(edit_Panel, 16);
            uc_TextManager.Visibility = Visibility.Hidden;

            Canva1.AddHandler(UC_TextManager.TextBoxChangeEvent, new RoutedEventHandler(SelectedTextItemsChangeHandler));
            Canva1.AddHandler(UC_TextManager.TextHorizontalEvent, new RoutedEventHandler(TextHorizontalEventHandler));
            Canva1.AddHandler(UC_TextManager.TextVerticalEvent, new RoutedEventHandler(TextVerticalEventHandler));
            Canva1.AddHandler(UC_TextManager.TextDeleteEvent, new RoutedEventHandler(DeleteEventHandler));

        }//构造函数
        #region event handler


        /// <summary>
        /// Double-click enters edit mode. A text item's TextBox becomes hit-testable and focused,
        /// with the caret at the end. A dimension's border becomes hit-testable, and the TextBoxes
        /// inside its canvas become focusable and get a gray outline. SetSelectedItemsToFalse
        /// undoes these changes.
        /// </summary>
        private void control_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var contentcontrol = sender as ContentControl;
            if (contentcontrol.Content is TextBox)
            {
                var textbox = contentcontrol.Content as TextBox;
                textbox.IsHitTestVisible = true;
                textbox.Focusable = true;
                textbox.Focus();
                textbox.SelectionStart = textbox.Text.Length;
            }
            if (contentcontrol.Content is Border)
            {
                Border border = contentcontrol.Content as Border;
                if (border.Child is Canvas)
                    border.IsHitTestVisible = true;
                //判断是否为标注项
                if (border.Child is Canvas)
                {
                    Canvas c = border.Child as Canvas;
                    foreach (var item in c.Children)
                    {
                        if (item is TextBox)
                        {
                            TextBox tb = item as TextBox;
                            tb.Focusable = true;
                            tb.BorderBrush = new SolidColorBrush(Colors.Gray);
                        }
                    }
                }
            }
        }

        private void control_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // Clicks are ignored while the canvas is in an add-item mode, so placing a new item
            // doesn't change the selection.
            if ((Canva1 as SectionDrawingCanvas).AddInsertItemState != AddInsertItemState.None)
                return;
            var contentcontrol = sender as ContentControl;
            var textBox = contentcontrol.Content as TextBox;
            var border = contentcontrol.Content as Border;

            // A hit-testable TextBox or Border means the item is in edit mode after a
            // double-click; the click then goes to the content and the selection stays as it is.
            if (textBox != null && textBox.IsHitTestVisible == true)
            { }
            else if (border != null && border.IsHitTestVisible == true)
            { }
            else
            {
                if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))) //when didn't press ctrl
                {
                    // Clicking an item that is already part of the selection keeps the group, so a
                    // plain click-and-drag moves the whole group.
                    if (!SelectedItems.Contains(contentcontrol))
                        SetSelectedItemsToFalse();  //if didn't contrl has selected,clear the selected items.
                }
                // The clicked item becomes the anchor, and each selected item's offset from it is
                // captured before any drag begins.
                LastSelectedItem = contentcontrol;
                RelativeDistance = GetItemRelativeDistance();
                //begin for option managerment
                ControlSelected();   // raise the event of ItemClicked.when a item is clicked.
                //endof option managerment
            }
            // This runs in edit mode too, so the text manager is refreshed with the TextBoxes
            // currently selected.
            if (contentcontrol.Content is TextBox)
                CreateTextManager();

        }


        private void control_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the bubbling click as handled so that ordinary handlers on parent elements
            // don't also receive it.
            e.Handled = true;
        }

        private void control_MouseMove(object sender, MouseEventArgs e)
        {

            // The anchor's current position is read as it stands, and each selected item is placed
            // at that position plus its stored offset; the anchor's own offset is (0,0). Example:
            // offsets (0,0) and (40,-10) with the anchor at (100,200) put the second item at
            // (140,190).
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                for (int i = 0; i < SelectedItems.Count; i++)
                {
                    // RelativeDistance needs one entry per selected item, in the same order; it is
                    // rebuilt when an item is clicked, created or copied.
                    Point point = RelativeDistance[i];
                    Canvas.SetLeft(SelectedItems[i], Canvas.GetLeft(LastSelectedItem) + point.X);
                    Canvas.SetTop(SelectedItems[i], Canvas.GetTop(LastSelectedItem) + point.Y);
                }
            }
            // Both helpers follow the anchor on every move over an item, even when no button is
            // pressed.
            SetTextManagerLocation();
            SetEditPanelLocation();
        }

        private void control_MouseEnter(object sender, MouseEventArgs e)
        {
            var contentcontrol = sender as ContentControl;
            if (contentcontrol.Content is TextBox)
            {
                var textbox = contentcontrol.Content as TextBox;
                // A semi-transparent gray tint marks the hovered item; control_MouseLeave clears
                // it.
                textbox.Background = new SolidColorBrush(Color.FromArgb(100, 200, 200, 200));
            }
            //border
            if (contentcontrol.Content is Border)
            {
                var border = contentcontrol.Content as Border;
                border.BorderBrush = new SolidColorBrush(Colors.Gray);
                border.Background = new SolidColorBrush(Color.FromArgb(100, 200, 200, 200));
            }
        }

        private void control_MouseLeave(object sender, MouseEventArgs e)
        {
            var contentcontrol = sender as ContentControl;
            if (contentcontrol.Content is TextBox)
            {
                var textbox = contentcontrol.Content as TextBox;
                textbox.Background = new SolidColorBrush(Colors.Transparent);
            }
            //border
            if (contentcontrol.Content is Border)
            {
                var border = contentcontrol.Content as Border;
                border.BorderBrush = new SolidColorBrush(Colors.Transparent);
                // Alpha 0 makes the background invisible while keeping the same color channels;
                // any effect on the wrapper is also cleared.
                border.Background = new SolidColorBrush(Color.FromArgb(0, 200, 200, 200));
                contentcontrol.Effect = null;

            }
        }

        private void control_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps the edit panel at the item's new right edge after a resize.
            SetEditPanelLocation();
        }

        private void textbox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the click as handled so the wrapper's bubbling mouse-down handler doesn't
            // receive it, and makes the box focusable.
            var textbox = sender as TextBox;
            textbox.Focusable = true;
            e.Handled = true;
        }

        public void TextHorizontalEventHandler(object sender, RoutedEventArgs e)
        {
            // Only the text wrappers in the selection are resized; other selected items are
            // skipped.
            foreach (var item in SelectedItems)
            {
                if (item.Content is TextBox)
                {
                    SetTextItemDirection(item, Alignment.Horizontal);
                }
            }
            SetTextManagerLocation();
        }
        public void TextVerticalEventHandler(object sender, RoutedEventArgs e)
        {
            foreach (ContentControl item in SelectedItems)
            {
                if (item.Content is TextBox)
                {
                    SetTextItemDirection(item, Alignment.vertical);
                }
            }
            SetTextManagerLocation();
        }

        public void DeleteEventHandler(object sender, RoutedEventArgs e)
        {
            // SelectedItems is rebuilt from ItemList on each pass, so each item is taken off the
            // canvas and out of ItemList, and the i-- keeps the next selected item from being
            // skipped.
            for (int i = 0; i < SelectedItems.Count; i++)
            {
                ContentControl item = SelectedItems[i];
                Canva1.Children.Remove(item);
                ItemList.Remove(item);
                i--;
            }
            // Both helpers are hidden because the items they sat beside are gone; LastSelectedItem
            // itself is not changed here.
            uc_TextManager.Visibility = Visibility.Hidden;
            edit_Panel.Visibility = Visibility.Hidden;
        }

        public void SelectedTextItemsChangeHandler(object sender, RoutedEventArgs e)
        {
            // Chooses a direction from the shape of the text. One line means horizontal, and as
            // many lines as characters means one character per line, which is vertical. Example:
            // "ABC" wrapped onto three lines gives Length 3 equal to LineCount 3. A single
            // character passes both checks, so the vertical sizing, applied second, wins.
            foreach (var item in SelectedTextItems)
            {
                if (item.Content is TextBox)
                {
                    TextBox textbox = item.Content as TextBox;
                    if (textbox.LineCount == 1)
                        SetTextItemDirection(item, Alignment.Horizontal);

                    if (textbox.Text.Length == textbox.LineCount)
                        SetTextItemDirection(item, Alignment.vertical);
                }
            }
            SetTextManagerLocation();
        }

        private void textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetTextManagerLocation();
        }
        private void TextManagerResizeHandler(object sender, RoutedEventArgs e)
        {
            SetTextManagerLocation();
        }
        private void TextManagerPreResizeHandler(object sender, RoutedEventArgs e)
        {
        }
        #endregion


        #region Setting

        public void ClearInsertItems()
        {
            // Each removal shifts the list down, and the i-- keeps the index at 0, so the loop
            // drains the whole list before the selection state is reset and the helpers are
            // hidden.
            for (int i = 0; i < ItemList.Count; i++)
            {
                Canva1.Children.Remove(ItemList[i]);
                ItemList.Remove(ItemList[i]);
                i--;
            }
            SetSelectedItemsToFalse();
        }

        /// <summary>
        /// Creates an empty wrapper, registers it in ItemList, and makes it the only selected item
        /// and the anchor. It is not added to the canvas here; callers add it and set its Content.
        /// </summary>
        public ContentControl CreateDesignerItemControl()
        {
            ContentControl contentcontrol = new ContentControl();
            contentcontrol.Visibility = Visibility.Visible;
            // Clearing the previous selection first can also drop empty text items from ItemList,
            // as SetSelectedItemsToFalse does.
            SetSelectedItemsToFalse();
            Selector.SetIsSelected(contentcontrol, true);

            //begin for option managerment
            ControlSelected();   // raise the event of ItemClicked.when a item is clicked.
            //endof option managerment


            contentcontrol.Style = Canva1.FindResource("DesignerItemStyle") as System.Windows.Style;
            // Each handler is attached once here, so every wrapper made through this method shares
            // the same select, drag, hover, edit and resize behavior.
            contentcontrol.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(control_PreviewMouseLeftButtonDown);
            contentcontrol.MouseLeftButtonDown += new MouseButtonEventHandler(control_MouseLeftButtonDown);
            contentcontrol.MouseEnter += new MouseEventHandler(control_MouseEnter);
            contentcontrol.MouseLeave += new MouseEventHandler(control_MouseLeave);
            contentcontrol.MouseDoubleClick += new MouseButtonEventHandler(control_MouseDoubleClick);
            contentcontrol.MouseMove += new MouseEventHandler(control_MouseMove);
            contentcontrol.SizeChanged += new SizeChangedEventHandler(control_SizeChanged);

            {//强制重写设计器Item的某些默认行为
                //设计器Item的缩放和角度改变，目前其行为是，细线框变化之后，再触发TextManager的重新定位
                contentcontrol.AddHandler(DiagramDesigner.DesignerItemDecorator.ResizeEvent, new RoutedEventHandler(TextManagerResizeHandler));
                contentcontrol.AddHandler(DiagramDesigner.DesignerItemDecorator.RotateEvent, new RoutedEventHandler(TextManagerResizeHandler));
                contentcontrol.AddHandler(DiagramDesigner.DesignerItemDecorator.PreResizeEvent, new RoutedEventHandler(TextManagerPreResizeHandler));
                contentcontrol.AddHandler(DiagramDesigner.DesignerItemDecorator.PreRotateEvent, new RoutedEventHandler(TextManagerPreResizeHandler));
            }
            // The wrapper goes into ItemList before it becomes the anchor, so
            // GetItemRelativeDistance finds it among the selected items and returns a single (0,0)
            // offset.
            ItemList.Add(contentcontrol);
            LastSelectedItem = contentcontrol;
            RelativeDistance = GetItemRelativeDistance();
            return contentcontrol;
        }//create ContentControl

        public void DeleteSelectedItems()
        {
            // SelectedItems is recomputed at each index, so removed items drop out of it, and the
            // i-- revisits the index now held by the next item.
            for (int i = 0; i < ItemList.Count; i++)
            {
                if (SelectedItems.Contains(ItemList[i]))
                {
                    Canva1.Children.Remove(ItemList[i]);
                    ItemList.Remove(ItemList[i]);
                    i--;
                }
            }
            uc_TextManager.Visibility = Visibility.Hidden;
            edit_Panel.Visibility = Visibility.Hidden;
        }
        #endregion
        #region Copy Related
        /// <summary>
        /// Makes a new wrapper for the same kind of content, sized like the source and offset 10 to
        /// the right and 10 down. Because CreateDesignerItemControl is used, the copy becomes the
        /// anchor and the only selected item; CopyItems selects the whole batch again afterward.
        /// </summary>
        public ContentControl CopyContentControl(ContentControl control_Old)
        {
            var control_New = CreateDesignerItemControl();
            Canva1.Children.Add(control_New);
            if (control_Old.Content is TextBox)
            {

                // The TextBox copy comes from ControlManager.GetCopy and is placed directly in the
                // new wrapper.
                TextBox textBox_New = (TextBox)ControlManager.GetCopy(control_Old.Content as TextBox);
                control_New.Content = textBox_New;
            }
            if (control_Old.Content is Border)
            {
                Border border_New, border_Old;
                border_Old = control_Old.Content as Border;
                if (border_Old.Child is Image)
                {

                    Image img_Old = border_Old.Child as Image;
                    var img_Source = img_Old.Source as BitmapSource;

                    ImageItem imageItem = new ImageItem(img_Source);
                    // The copy shows the source's BitmapSource in a new, non-hit-testable border.
                    border_New = CreateNewImageBorder(img_Source);
                    border_New.IsHitTestVisible = false;
                    control_New.Content = border_New;
                }
                else if (border_Old.Child is Canvas)
                {
                    // The copy gets its own UDimItem with the source's direction, style and points,
                    // so the original keeps its own dimension object.
                    UDimItem dimItem_Old = (UDimItem)border_Old.Tag;
                    UDimItem dimItem = new UDimItem(dimItem_Old.UDimDirection, Canva1, dimItem_Old.Dimstyle_);
                    dimItem.PointList = new List<Point>(dimItem_Old.PointList);
                    // The copy's dimension starts at the source wrapper's position; the later
                    // offset moves it 10 to the right and 10 down.
                    dimItem.StartX = Canvas.GetLeft(control_Old);
                    dimItem.StartY = Canvas.GetTop(control_Old);
                    var newBorder = dimItem.DrawUDim();
                    newBorder.IsHitTestVisible = false;

                    newBorder.Tag = dimItem;
                    // The control created at the top of the method takes the dimension through
                    // DimTempContentControl, and the result becomes the new selection.
                    if (DimTempContentControl == null)
                        DimTempContentControl = control_New;
                    if (!Canva1.Children.Contains(DimTempContentControl))
                        Canva1.Children.Add(DimTempContentControl);
                    // DrawUDimContentControl puts the drawing into the wrapper and sizes it.
                    // EndUDimItemAdding then makes it hit-testable and clears
                    // DimTempContentControl, and with more than one point it also makes the copy
                    // the anchor, which is then taken as the result.
                    DrawUDimContentControl(dimItem);
                    EndUDimItemAdding();
                    control_New = LastSelectedItem;
                }

            }
            // Size and position are set after the content branch, so every kind of copy gets the
            // source's laid-out size and is moved 10 units right and down.
            control_New.Height = control_Old.ActualHeight;
            control_New.Width = control_Old.ActualWidth;
            Panel.SetZIndex(control_New, 15);
            Canvas.SetTop(control_New, Canvas.GetTop(control_Old) + 10);
            Canvas.SetLeft(control_New, Canvas.GetLeft(control_Old) + 10);

            control_Old = control_New;
            // Offsets are taken again for the new anchor.
            RelativeDistance = GetItemRelativeDistance();
            return control_New;

        }//clone ContentControl
        #endregion
        #region add & delete items
        /// <summary>
        /// Add a item from the ui
        /// </summary>
        public ContentControl AddDesignerTextBox(TextBox textbox, double x, double y, Alignment alignment)
        {
            var ContentControl = CreateDesignerItemControl();
            Canva1.Children.Add(ContentControl);
            // Until a double-click the TextBox isn't hit-testable, so clicks go to the wrapper for
            // selecting and dragging.
            textbox.IsHitTestVisible = false;

            textbox.MouseLeftButtonDown += new MouseButtonEventHandler(textbox_MouseLeftButtonDown);
            textbox.TextChanged += new TextChangedEventHandler(textbox_TextChanged);
            textbox.Padding = new Thickness(5);
            ContentControl.Content = textbox;
            // Direction sizing fixes the wrapper's width and height before they are used to center
            // it.
            SetTextItemDirection(ContentControl, alignment);
            // Example: width 60 at x 200 gives a left edge of 170.
            x = x - (ContentControl.Width) / 2;  //根据当前字宽和字高，设置插入点在文字中心左半部。

            // Auto-created labels keep y as their top edge, so a row of labels shares one top
            // line; other text is centered vertically on y.
            if (!(textbox.Tag is AutoCreateTextItem))
                y = y - (ContentControl.Height) / 2;
            Panel.SetZIndex(ContentControl, 15);
            Canvas.SetLeft(ContentControl, x);
            Canvas.SetTop(ContentControl, y);

            RelativeDistance = GetItemRelativeDistance();
            CreateTextManager();
            SetTextManagerLocation();
            return ContentControl;
        }
        #region Batch Text Creation
        /// <summary>
        /// Replaces earlier auto-created labels. It adds one vertical label per drawer, centered
        /// over the drawer with its top at 100, and a horizontal title 50 higher at the canvas's
        /// horizontal center. All the new labels are selected together at the end.
        /// </summary>
        public void AddTextItemsForSection(List<UserControls.UC_ElementDrawer> drawerList, RoadInputPara rip)
        {
            this.ClearTextItemsForSection();
            var textBoxControls = new List<ContentControl>();
            double yPos = 100;

            if (drawerList != null)
            {

                for (int i = 0; i < drawerList.Count; i++)
                {
                    var scriptItem = new TextItem();
                    scriptItem.Text = drawerList[i].RelativeElement.EleTypeName.ToString();
                    TextBox textBox = scriptItem.CreateTextBox();
                    // The AutoCreate tag marks the label for ClearTextItemsForSection and for
                    // top-edge placement in AddDesignerTextBox.
                    textBox.Tag = AutoCreateTextItem.AutoCreate;
                    // Example: a drawer with left 120 and width 80 gives xPos 160, the drawer's
                    // center.
                    double xPos = Canvas.GetLeft(drawerList[i]) + drawerList[i].Width / 2;
                    // Drawers whose type name equals this literal get no label.
                    if (textBox.Text != "自定义路面")
                        textBoxControls.Add(AddDesignerTextBox(textBox, xPos, yPos, Alignment.vertical));//x,y 此参数决定创建完的textbox所在位置
                }
            }
            var titleItem = new TextItem();
            // With no parameters, the title keeps TextItem's default text.
            if (rip != null)
                titleItem.Text = rip.Name + "标准横断面图(" + rip.RedLineLength + "m)";
            titleItem.FontSize = 20;
            TextBox titleTextBox = titleItem.CreateTextBox();
            titleTextBox.Tag = AutoCreateTextItem.AutoCreate;
            double xPosTitle = this.Canva1.Width / 2;
            textBoxControls.Add(AddDesignerTextBox(titleTextBox, xPosTitle, yPos - 50, Alignment.Horizontal));//x,y 此参数决定创建完的textbox所在位置


            // Each AddDesignerTextBox call left only its own box selected, so all the labels are
            // selected here; the anchor stays the title, the last one created.
            foreach (ContentControl cc in textBoxControls)
                Selector.SetIsSelected(cc, true);

            SetEditPanelLocation();

        }

        public void ClearTextItems()
        {
            // TextItems returns a separate list, so removing from ItemList inside this loop
            // doesn't disturb the iteration.
            foreach (var item in TextItems)
            {
                this.ItemList.Remove(item);
                this.Canva1.Children.Remove(item);
            }
        }


        public void ClearTextItemsForSection()
        {
            foreach (var item in TextItems)
            {
                TextBox textbox = item.Content as TextBox;
                // Only auto-created labels are removed; text the user added stays.
                if (textbox.Tag is AutoCreateTextItem)
                {
                    this.ItemList.Remove(item);
                    this.Canva1.Children.Remove(item);
                }
            }
        }


        #endregion

        /// <summary>
        /// Add a item from the code
        /// </summary>
        public ContentControl AddImage(ImageSource imgSource, double x, double y)
        {
            var ContentControl = CreateDesignerItemControl();
            Canva1.Children.Add(ContentControl);
            Border border = new Border();
            border = CreateNewImageBorder(imgSource);
            border.IsHitTestVisible = false;
            ContentControl.Content = border;
            Image img = border.Child as Image;
            // UpdateLayout makes the image's ActualWidth and ActualHeight available. They become
            // the wrapper's size before the wrapper is centered on (x, y).
            img.UpdateLayout();

            ContentControl.Width = img.ActualWidth;
            ContentControl.Height = img.ActualHeight;
            x = x - (ContentControl.Width) / 2;
            y = y - (ContentControl.Height) / 2;
            Panel.SetZIndex(ContentControl, 15);
            Canvas.SetLeft(ContentControl, x);
            Canvas.SetTop(ContentControl, y);
            RelativeDistance = GetItemRelativeDistance();
            return ContentControl;
        }
        public void AddUDimItem(Point p)
        {
            UDimItem dim;
            if (DimTempContentControl == null)
            {
                DimTempContentControl = CreateDesignerItemControl();
                // The edit panel stays hidden while a dimension is being drawn.
                edit_Panel.Visibility = Visibility.Hidden;
                dim = new UDimItem(UDimDirection, Canva1, DimStyle_);
            }
            else
            {
                // This relies on an earlier DrawUDimContentControl call having set the Border
                // together with its tag.
                dim = (UDimItem)(DimTempContentControl.Content as Border).Tag;
            }
            if (!Canva1.Children.Contains(DimTempContentControl))
            {
                Canva1.Children.Add(DimTempContentControl);
            }
            if (dim.PointList.Count == 0)
            {
                dim.StartX = p.X;
                dim.StartY = p.Y;

            }
            dim.PointList.Add(p);
            DrawUDimContentControl(dim);
        }
        public void DrawUDimContentControl(UDimItem uDimItem)
        {
            // Replaces DimTempContentControl's content with a fresh drawing, then sizes and places
            // the wrapper. While drawing, the wrapper is unselected and not hit-testable, so
            // further clicks reach the canvas. The minimum sizes are dropped so a short drawing
            // isn't enlarged.
            Border b = uDimItem.DrawUDim();
            b.Tag = uDimItem;
            b.IsHitTestVisible = false;
            DimTempContentControl.MinWidth = 0;
            DimTempContentControl.MinHeight = 0;
            DimTempContentControl.Content = b;
            Selector.SetIsSelected(DimTempContentControl, false);
            // UpdateLayout is needed so ActualWidth and ActualHeight hold the new drawing's size
            // before they are copied to the wrapper.
            b.UpdateLayout();
            DimTempContentControl.Width = b.ActualWidth;
            DimTempContentControl.Height = b.ActualHeight;
            DimTempContentControl.IsHitTestVisible = false;
            // Horizontal: the left edge is at the lowest X, and the top sits the style's upper
            // margin above the start Y. Vertical: the left edge is at the start X, and the top is
            // at the lowest Y.
            if (uDimItem.UDimDirection == UDimDirection.Horizontal)
            {
                Canvas.SetLeft(DimTempContentControl, uDimItem.MinEdgeX);
                Canvas.SetTop(DimTempContentControl, uDimItem.StartY - uDimItem.Dimstyle_.UpMargin);
                Panel.SetZIndex(DimTempContentControl, 15);
            }
            else
            {
                Canvas.SetLeft(DimTempContentControl, uDimItem.StartX);
                Canvas.SetTop(DimTempContentControl, uDimItem.MinEdgeY);
                Panel.SetZIndex(DimTempContentControl, 15);
            }
        }
        public void ClearAllImages()
        {
            // ImageControls returns a separate list, so removing items inside the loop is allowed.
            foreach (var item in ImageControls)
            {
                Canva1.Children.Remove(item);
                ItemList.Remove(item);
            }
            SetSelectedItemsToFalse();
        }
        public void EndUDimItemAdding()
        {
            // Finishes the dimension in progress. The wrapper becomes hit-testable, selected and
            // at least 10x10. A single-point dimension is taken off the canvas, and one with two
            // or more points becomes the anchor. Offsets are then retaken, and ClearHelperControls
            // is called with the canvas.
            if (DimTempContentControl != null)
            {
                DimTempContentControl.IsHitTestVisible = true;
                DimTempContentControl.MinWidth = 10;
                DimTempContentControl.MinHeight = 10;
                Selector.SetIsSelected(DimTempContentControl, true);

                // UDimItem_ reads the anchor, not DimTempContentControl, so these checks see the
                // new dimension only while its wrapper is still the anchor.
                if (UDimItem_ != null && UDimItem_.PointList.Count == 1)
                {
                    Canva1.Children.Remove(DimTempContentControl);
                }
            }
            if (UDimItem_ != null)
            {
                if (UDimItem_.PointList.Count > 1)
                {
                    LastSelectedItem = DimTempContentControl;
                }
            }
            RelativeDistance = GetItemRelativeDistance();
            // Clearing the reference makes the next AddUDimItem start a new dimension.
            DimTempContentControl = null;
            if (UDimItem_ != null)
                UDimItem_.ClearHelperControls(Canva1);
        }

        #endregion

        #region addTextManager

        public void CreateTextManager()
        {
            // Shows the text manager and gives it the TextBoxes of the current selection, calling
            // ResetState only after the boxes are set.
            uc_TextManager.Visibility = Visibility.Visible;
            uc_TextManager.TextBoxs = SelectedTextBoxs;
            uc_TextManager.ResetState();
        }

        #endregion

        #region set TextManagerposition
        public void SetTextManagerLocation()
        {
            if (uc_TextManager != null)
            {
                if (LastSelectedItem != null)
                {
                    // The manager is placed 3 above the anchor's top and 29 beyond its right edge,
                    // next to the edit panel at 5 beyond it, whose 20-wide buttons with 2 on each
                    // side fill the 24 units between. Example: an anchor at (100,50) with width 80
                    // puts the manager at (209,47).
                    Canvas.SetTop(uc_TextManager, Canvas.GetTop(LastSelectedItem) - 3);
                    Canvas.SetLeft(uc_TextManager, Canvas.GetLeft(LastSelectedItem) + LastSelectedItem.ActualWidth + 29);
                }
            }
        }
        #endregion
        #region drag Manager
        /// <summary>
        /// Each selected item's offset from the anchor, in SelectedItems order, with the anchor's
        /// own entry at (0,0); control_MouseMove reads it while dragging.
        /// </summary>
        private List<Point> RelativeDistance;
        #endregion

        #region EditPanel
        private void InitEditPanel()
        {
            // Builds a white, 55-high vertical panel with the delete button above the copy button.
            // Both buttons are 20x20, show images loaded from application pack URIs, and take
            // their style from application resources. The constructor calls this once, before the
            // panel is added to the canvas.
            edit_Panel = new StackPanel();
            edit_Panel.Background = new SolidColorBrush(Colors.White);
            edit_Panel.Visibility = Visibility.Hidden;
            edit_Panel.Height = 55;
            Image btn_CloseImage = new Image();
            btn_CloseImage.Source = new BitmapImage(new Uri(@"pack://application:,,,/images/UI/DeleteItem.png", UriKind.RelativeOrAbsolute));
            Image btn_CopyImage = new Image();
            btn_CopyImage.Source = new BitmapImage(new Uri(@"pack://application:,,,/images/UI/CopyItem.png", UriKind.RelativeOrAbsolute));
            btn_CloseImage.Margin = btn_CopyImage.Margin = new System.Windows.Thickness(1);
            Button btn_Copy = new Button() { Content = btn_CopyImage, Width = 20, Height = 20 };
            Button btn_Close = new Button() { Content = btn_CloseImage, Width = 20, Height = 20 };
            btn_Close.Click += new RoutedEventHandler(btn_Close_Click);
            btn_Copy.Click += new RoutedEventHandler(btn_Copy_Click);
            edit_Panel.Children.Add(btn_Close);//删除 红色×
            edit_Panel.Children.Add(btn_Copy); //复制
            btn_Close.Style = (Style)App.Current.Resources["ButtonStyle_EditPanel"];
            btn_Copy.Style = (Style)App.Current.Resources["ButtonStyle_EditPanel"];
            btn_Close.Margin = new Thickness(2, 6, 2, 5);
            btn_Copy.Margin = new Thickness(2, 0, 2, 5);
        }
        private void btn_Copy_Click(object sender, RoutedEventArgs e)
        {
            // Copies the whole current selection, not just the anchor.
            CopyItems(SelectedItems);
        }
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            DeleteSelectedItems();
        }

        public void SetEditPanelLocation()
        {
            if (edit_Panel != null)
            {
                // Forcing a layout pass first makes the anchor's ActualWidth current. Example: an
                // anchor at (100,50) with width 80 puts the panel at (185,47).
                edit_Panel.UpdateLayout();
                if (LastSelectedItem != null)
                {
                    Canvas.SetTop(edit_Panel, Canvas.GetTop(LastSelectedItem) - 3);
                    Canvas.SetLeft(edit_Panel, Canvas.GetLeft(LastSelectedItem) + LastSelectedItem.ActualWidth + 5);
                }
            }
        }
        #endregion

        #region Copy From ClipBoard
        public void CopyImageFromClipBoard()
        {
            var img = Clipboard.GetImage();
            // The image is centered on the canvas using its set Width and Height, not its rendered
            // size.
            AddImage(img, Canva1.Width / 2, Canva1.Height / 2);
        }

        public void CopyTextFromClipBoard()
        {
            TextItem textitem = new TextItem();
            textitem.Text = Clipboard.GetText();
            TextBox textbox = textitem.CreateTextBox();
            // Clipboard text becomes a horizontal text item centered on the canvas.
            AddDesignerTextBox(textbox, Canva1.Width / 2, Canva1.Height / 2, Alignment.Horizontal);
        }



        public void CopyFileFromClipBoard()
        {
            System.Collections.Specialized.StringCollection strColl = Clipboard.GetFileDropList();
            // Each file in the drop list is tried as an image. Any exception while loading or
            // adding a file is swallowed, and the loop moves on to the next path.
            foreach (string path in strColl)
            {
                try
                {
                    var imgSource = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
                    AddImage(imgSource, Canva1.Width / 2, Canva1.Height / 2);
                }
                catch { }
            }
        }
        public void CopyFileFromFilePath(string path)
        {
            try
            {
                var imgSource = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
                AddImage(imgSource, Canva1.Width / 2, Canva1.Height / 2);
            }
            catch { }
        }
        public void CopyItems(List<ContentControl> copyList)
        {

            CopyItemsList = copyList;
            var NewItemList = new List<ContentControl>();
            // The anchor is saved first because each copy call replaces it.
            var LastSelectedItemForCopy = LastSelectedItem;
            ContentControl newLastSelectedItem = null;
            // Each CopyContentControl call leaves only its own copy selected, so the loop is
            // followed by selecting every copy. If the anchor was among the originals, its copy
            // becomes the new anchor, and CopyItemsList ends up holding the copies.
            foreach (var item in CopyItemsList)
            {
                if (item != LastSelectedItemForCopy)
                    NewItemList.Add(CopyContentControl(item));
                else
                {
                    newLastSelectedItem = CopyContentControl(item);
                    NewItemList.Add(newLastSelectedItem);
                }
            }
            CopyItemsList = NewItemList;
            var top = Canvas.GetTop(CopyItemsList[0]);
            foreach (ContentControl uc in CopyItemsList)
            {
                Selector.SetIsSelected(uc, true);
            }
            if (newLastSelectedItem != null)
                LastSelectedItem = newLastSelectedItem;
        }
        #endregion

        #region ReButitemItem
        /// <summary>
        /// Rebuilt Images from project
        /// </summary>
        /// <param name="imageItems"></param>
        public void DeserializeImageItem(List<ImageItem> imageItems)
        {
            // Each saved image is rebuilt through AddImage at its stored X and Y.
            foreach (var item in imageItems)
            {
                ImageSource imgSource;
                imgSource = item.ToBitmapSource();
                AddImage(imgSource, item.X, item.Y);

            }

        }

        public void DeserializeImageItem(List<InsertItem> insertItems)
        {
            // Rebuilds one wrapper per record according to its kind and passes the new wrapper to
            // the record's SetLayout. The selection is cleared after each record, so the loop
            // leaves nothing selected.
            foreach (var item in insertItems)
            {
                if (item is ImageItem)
                {

                    ImageSource imgSource;
                    imgSource = (item as ImageItem).ToBitmapSource();
                    item.SetLayout(AddImage(imgSource, item.X, item.Y));

                }
                if (item is TextItem)
                {

                    TextItem scriptItem = item as TextItem;
                    // Text records are re-added with vertical sizing before SetLayout receives the
                    // wrapper.
                    item.SetLayout(AddDesignerTextBox(scriptItem.CreateTextBox(), scriptItem.X, scriptItem.Y, Alignment.vertical));

                }
                if (item is UDimItem)
                {

                    UDimItem dimItem = item as UDimItem;
                    // The dimension is redrawn from its saved data. The model goes into the
                    // Border's Tag so UDimItem_ and InsertItems can find it again, and
                    // EndUDimItemAdding then finishes the dimension state.
                    dimItem.InitHelperContorl(Canva1);
                    Border border = dimItem.DrawUDim();
                    border.Tag = dimItem;
                    ContentControl newContentControl = CreateDesignerItemControl();
                    newContentControl.Content = border;
                    item.SetLayout(newContentControl);
                    Canva1.Children.Add(newContentControl);
                    EndUDimItemAdding();
                }

                SetSelectedItemsToFalse();
            }

        }

        #endregion

        #region ExtraFunction
        /// <summary>
        /// offsets of the selected items relative to the last selected item.
        /// </summary>
        /// <returns></returns>
        private List<Point> GetItemRelativeDistance()
        {
            // Example: an anchor at (100,50) and another selected item at (130,20) give (0,0) and
            // (30,-30), in ItemList order. With no anchor the list is empty.
            var rd = new List<Point>();
            foreach (ContentControl cc in SelectedItems)
            {
                if (LastSelectedItem != null)
                {
                    double xDis = Canvas.GetLeft(cc) - Canvas.GetLeft(LastSelectedItem);
                    double y = Canvas.GetTop(cc) - Canvas.GetTop(LastSelectedItem);
                    Point p = new Point(xDis, y);
                    rd.Add(p);
                }
            }

            return rd;
        }


        /// <summary>
        /// sets the size of a text item for horizontal or vertical text.
        /// </summary>
        /// <param name="c"></param>
        /// <param name="alignment"></param>
        public void SetTextItemDirection(ContentControl c, Alignment alignment)
        {
            // The fixed side is the font size times 1.3 plus the left and right padding; font 20
            // with padding 5 gives 36. The other side is set to NaN (auto), measured by
            // UpdateLayout, then fixed at the measured size. Any other Alignment value leaves the
            // wrapper unchanged.
            if (alignment == Alignment.Horizontal)
            {
                TextBox t = (c.Content as TextBox);
                c.Height = t.FontSize * 1.3 + t.Padding.Left + t.Padding.Right;

                c.Width = double.NaN;
                c.UpdateLayout();
                c.Width = c.ActualWidth;
            }
            else if (alignment == Alignment.vertical)
            {
                TextBox t = (c.Content as TextBox);
                c.Width = t.FontSize * 1.3 + t.Padding.Left + t.Padding.Right;

                c.Height = double.NaN;
                c.UpdateLayout();
                c.Height = c.ActualHeight;
            }
        }

        public void SetSelectedItemsToFalse()
        {
            // Clears IsSelected on every item and leaves edit mode. TextBoxes stop being
            // hit-testable and focusable, and dimension borders and their inner TextBoxes return
            // to the non-editing state. Empty text items are deleted here, with i-- revisiting the
            // shifted index. Finally both helpers are hidden and the anchor is set to null.
            for (int i = 0; i < ItemList.Count; i++)
            {
                // set selected false for all of the items.
                if (Selector.GetIsSelected(ItemList[i]))
                {
                    Selector.SetIsSelected(ItemList[i], false);
                }
                if (ItemList[i] != null && ItemList[i].Content != null)
                {
                    if (ItemList[i].Content is TextBox)
                    {
                        TextBox textbox = ItemList[i].Content as TextBox;
                        textbox.IsHitTestVisible = false;
                        if (textbox != null)
                        {
                            textbox.Focusable = false;
                            if (textbox.Text == string.Empty)
                            {
                                Canva1.Children.Remove(ItemList[i]);
                                ItemList.Remove(ItemList[i]);
                                i--;
                            }
                        }
                    }
                    else if (ItemList[i].Content is Border)
                    {
                        Border border = ItemList[i].Content as Border;
                        border.IsHitTestVisible = false;
                        Canva1.Focus();
                        if (border.Child is Canvas)
                        {
                            Canvas c = border.Child as Canvas;
                            foreach (var item in c.Children)
                            {
                                if (item is TextBox)
                                {
                                    TextBox tb = item as TextBox;
                                    tb.Focusable = false;
                                    tb.BorderBrush = new SolidColorBrush(Colors.Transparent);
                                }
                            }
                        }
                    }
                }
            }
            uc_TextManager.Visibility = Visibility.Hidden;//close the Texteditform
            edit_Panel.Visibility = Visibility.Hidden;
            LastSelectedItem = null;
        }

        #region CreateImageControls
        /// <summary>
        /// create a border that contain a image,used for inserItem
        /// </summary>
        /// <param name="imgSource"></param>
        /// <returns></returns>
        private Border CreateNewImageBorder(ImageSource imgSource)
        {
            // A transparent 1-unit border reserves room for the gray hover outline set in
            // control_MouseEnter, so showing the outline doesn't move the image.
            Border border = new Border();
            border.BorderThickness = new Thickness(1);
            border.BorderBrush = new SolidColorBrush(Colors.Transparent);
            Image img = CreateNewImage(imgSource);
            border.Child = img;
            return border;

        }

        /// <summary>
        /// Create a image that can fill a border.
        /// </summary>
        /// <param name="imgSource"></param>
        /// <returns></returns>
        private Image CreateNewImage(ImageSource imgSource)
        {
            // The image isn't hit-testable, and Fill stretches it to its border's full size,
            // ignoring aspect ratio, when the wrapper is resized.
            Image image = new Image();
            image.Source = imgSource;
            image.IsHitTestVisible = false;
            image.MouseLeftButtonDown += new MouseButtonEventHandler(textbox_MouseLeftButtonDown);
            image.Stretch = System.Windows.Media.Stretch.Fill;
            return image;
        }
        #endregion
        #endregion
    }//end of management
}
