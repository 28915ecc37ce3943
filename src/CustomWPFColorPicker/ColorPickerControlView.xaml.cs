/*
 * Shows every public static colour of the WPF Colors class as a palette and lets the user pick
 * one. A click sets CurrentColor and closes the popup. CurrentColor is a dependency property with
 * a change callback, so any change to it raises the bubbling ColorChange routed event from this
 * control. That holds whether the change comes from the palette, from code or from a binding.
 */
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ForeCustomWPFColorPicker
{
    /// <summary>
    /// 颜色选择控件：色块按钮打开颜色面板，选中后更新CurrentColor并引发ColorChangeEvent
    /// </summary>
    public partial class ColorPickerControlView : UserControl
    {
        #region 事件与属性
        public static readonly RoutedEvent ColorChangeEvent = EventManager.RegisterRoutedEvent(
            "ColorChange", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ColorPickerControlView));

        public static readonly DependencyProperty CurrentColorProperty = DependencyProperty.Register(
            "CurrentColor", typeof(SolidColorBrush), typeof(ColorPickerControlView),
            new PropertyMetadata(new SolidColorBrush(Colors.Black), OnCurrentColorChanged));

        /// <summary>
        /// 当前颜色，改变后引发ColorChangeEvent
        /// </summary>
        public SolidColorBrush CurrentColor
        {
            get { return (SolidColorBrush)GetValue(CurrentColorProperty); }
            set { SetValue(CurrentColorProperty, value); }
        }
        #endregion

        public ColorPickerControlView()
        {
            InitializeComponent();
            // Each item is a new brush made by reading one Colors property through reflection.
            // ColorItem_Click expects the clicked Button's DataContext to be one of these brushes.
            itemsControl_Colors.ItemsSource = typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Select(p => new SolidColorBrush((Color)p.GetValue(null, null))).ToList();
        }

        private static void OnCurrentColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPickerControlView view = (ColorPickerControlView)d;
            // The routed event carries no colour; handlers read CurrentColor from the source
            // control.
            view.RaiseEvent(new RoutedEventArgs(ColorChangeEvent, view));
        }

        private void ColorItem_Click(object sender, RoutedEventArgs e)
        {
            // The change callback runs only when the assigned brush differs from the current
            // value.
            CurrentColor = (SolidColorBrush)((Button)sender).DataContext;
            popup.IsOpen = false;
        }
    }
}
