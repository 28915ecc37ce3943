/*
 * Moves its templated parent, a ContentControl on a Canvas, by each drag step, adding the step to
 * Canvas.Left and Canvas.Top.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace DiagramDesigner
{
    /// <summary>
    /// 铺满设计器Item的拖动区，拖动时移动Item
    /// </summary>
    public class MoveThumb : Thumb
    {
        public MoveThumb()
        {
            DragDelta += new DragDeltaEventHandler(MoveThumb_DragDelta);
        }

        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // The thumb must sit inside a ContentControl's template; otherwise item is null.
            ContentControl item = TemplatedParent as ContentControl;
            //拖动量在Item自身（可能已旋转）的坐标中，转换到画布坐标
            Vector delta = new Vector(e.HorizontalChange, e.VerticalChange);
            RotateTransform rt = item.RenderTransform as RotateTransform;
            // Rotating the step by the item's angle gives a canvas offset. At 90°, a drag of
            // (10,0) moves the item by (0,10).
            if (rt != null)
                delta = rt.Value.Transform(delta);
            Canvas.SetLeft(item, Canvas.GetLeft(item) + delta.X);
            Canvas.SetTop(item, Canvas.GetTop(item) + delta.Y);
        }
    }
}
