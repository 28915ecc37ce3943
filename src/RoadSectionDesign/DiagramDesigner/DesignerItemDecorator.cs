/*
 * Turns drags on the thumbs in its template into resize or rotate operations on the ContentControl
 * that owns the template. Drag events from every Thumb inside bubble to the handlers added in the
 * constructor. The thumb from PART_RotateThumb is recognised by reference, and every other thumb
 * resizes according to its alignment. Rotation state is captured in DragStarted and reused in each
 * DragDelta, so a rotate drag depends on the two running in that order. The item must sit directly
 * on a Canvas with Left and Top set, because positions are read and written through
 * Canvas.Left/Top and the mouse is measured in canvas coordinates.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace DiagramDesigner
{
    /// <summary>
    /// 设计器Item的缩放、旋转手柄（模板见App.xaml的DesignerItemStyle），Item被选中时显示。
    /// 缩放、旋转前后在Item（ContentControl）上引发相应的路由事件
    /// </summary>
    public class DesignerItemDecorator : Control
    {
        #region 路由事件
        /// <summary>
        /// All four events are raised on the item, not on the decorator, so handlers on the item or
        /// its ancestors receive them.
        /// </summary>
        public static readonly RoutedEvent PreResizeEvent = EventManager.RegisterRoutedEvent("PreResize", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerItemDecorator));
        public static readonly RoutedEvent ResizeEvent = EventManager.RegisterRoutedEvent("Resize", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerItemDecorator));
        public static readonly RoutedEvent PreRotateEvent = EventManager.RegisterRoutedEvent("PreRotate", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerItemDecorator));
        public static readonly RoutedEvent RotateEvent = EventManager.RegisterRoutedEvent("Rotate", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerItemDecorator));
        #endregion

        /// <summary>
        /// Set from the template. If the template has no PART_RotateThumb, it stays null and every
        /// thumb resizes.
        /// </summary>
        private Thumb rotateThumb;
        /// <summary>
        /// Rotation state recorded at drag start in canvas coordinates: the item's centre, the
        /// centre-to-mouse vector and the angle already applied.
        /// </summary>
        private Point rotateCenter;
        private Vector rotateStartVector;
        private double rotateStartAngle;

        public DesignerItemDecorator()
        {
            // Thumb drag events bubble, so this one pair of handlers covers every thumb in the
            // template; e.OriginalSource tells which thumb moved.
            AddHandler(Thumb.DragStartedEvent, new DragStartedEventHandler(Thumb_DragStarted));
            AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(Thumb_DragDelta));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Looked up again on every template application, so a new template replaces the
            // reference.
            rotateThumb = GetTemplateChild("PART_RotateThumb") as Thumb;
        }

        /// <summary>
        /// 所属的设计器Item
        /// </summary>
        private ContentControl DesignerItem
        {
            // The decorator lives in the item's template, so its TemplatedParent is the item;
            // outside such a template it is null.
            get { return TemplatedParent as ContentControl; }
        }

        private void Thumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            ContentControl item = DesignerItem;
            if (e.OriginalSource == rotateThumb)
            {
                //以Item中心为旋转中心，记下起始方向和角度
                Canvas canvas = VisualTreeHelper.GetParent(item) as Canvas;
                // TranslatePoint applies the item's current RenderTransform, so the centre is
                // taken where the item is actually drawn.
                rotateCenter = item.TranslatePoint(new Point(item.ActualWidth / 2, item.ActualHeight / 2), canvas);
                rotateStartVector = Mouse.GetPosition(canvas) - rotateCenter;
                RotateTransform rotate = item.RenderTransform as RotateTransform;
                // Any RenderTransform other than a RotateTransform counts as 0 degrees, and the
                // first rotate step replaces it.
                rotateStartAngle = rotate == null ? 0 : rotate.Angle;
                item.RaiseEvent(new RoutedEventArgs(PreRotateEvent));
            }
            else
                item.RaiseEvent(new RoutedEventArgs(PreResizeEvent));
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            ContentControl item = DesignerItem;
            if (e.OriginalSource == rotateThumb)
            {
                Canvas canvas = VisualTreeHelper.GetParent(item) as Canvas;
                Vector v = Mouse.GetPosition(canvas) - rotateCenter;
                // AngleBetween gives the signed angle in degrees from the start vector to the
                // current one; start (10,0) and now (0,10) give +90. Each step builds a new
                // transform from the start angle, so small per-step errors do not accumulate.
                item.RenderTransform = new RotateTransform(rotateStartAngle + Vector.AngleBetween(rotateStartVector, v));
                item.RaiseEvent(new RoutedEventArgs(RotateEvent));
                return;
            }

            //手柄的对齐方式决定拖动哪条边，对边保持不动
            Thumb thumb = e.OriginalSource as Thumb;
            double dw = 0, dh = 0;
            int sx = 0, sy = 0;
            // A Left thumb grows the width when it moves left, so its change is negated. sx and sy
            // record the moving side: −1, +1, or 0 for a centred thumb that leaves that axis
            // unchanged.
            if (thumb.HorizontalAlignment == HorizontalAlignment.Left)
            {
                dw = -e.HorizontalChange;
                sx = -1;
            }
            else if (thumb.HorizontalAlignment == HorizontalAlignment.Right)
            {
                dw = e.HorizontalChange;
                sx = 1;
            }
            if (thumb.VerticalAlignment == VerticalAlignment.Top)
            {
                dh = -e.VerticalChange;
                sy = -1;
            }
            else if (thumb.VerticalAlignment == VerticalAlignment.Bottom)
            {
                dh = e.VerticalChange;
                sy = 1;
            }
            double w = item.ActualWidth;
            double h = item.ActualHeight;
            // Sizes are clamped to MinWidth and MinHeight; w and h are the rendered sizes before
            // this step.
            double newW = Math.Max(w + dw, item.MinWidth);
            double newH = Math.Max(h + dh, item.MinHeight);

            //中心沿（旋转后的）拖动方向移动尺寸变化的一半
            Vector shift = new Vector(sx * (newW - w) / 2, sy * (newH - h) / 2);
            // Example without rotation: a Right thumb dragged +20 on a 100-wide item gives newW
            // 120 and shift.X +10. Left then changes by (100−120)/2 + 10 = 0, so the left edge
            // stays and the right edge moves 20. With a rotation, the shift is turned into canvas
            // space so the opposite edge stays fixed along the rotated axis.
            RotateTransform rt = item.RenderTransform as RotateTransform;
            if (rt != null)
                shift = rt.Value.Transform(shift);
            // (w − newW)/2 keeps the centre in place as the size changes; the shift then moves the
            // centre toward the dragged side.
            Canvas.SetLeft(item, Canvas.GetLeft(item) + (w - newW) / 2 + shift.X);
            Canvas.SetTop(item, Canvas.GetTop(item) + (h - newH) / 2 + shift.Y);
            item.Width = newW;
            item.Height = newH;
            item.RaiseEvent(new RoutedEventArgs(ResizeEvent));
        }
    }
}
