/*
 * Exposes an inner color picker view's color and makes clicks on the surrounding border check that
 * view's color button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace RoadSectionDesign.UserControls.Ui.WpfColorPicker
{
    /// <summary>
    /// Interaction logic for ColorPickerForBorder.xaml
    /// </summary>
    public partial class ColorPickerForBorder : UserControl
    {
        /// <summary>
        /// Holds no state of its own; reads and writes go straight to the inner view.
        /// </summary>
        public SolidColorBrush CurrentColor
        {
            get { return colorPickerControlView1.CurrentColor; }
            set { colorPickerControlView1.CurrentColor = value; }
        }

        public ColorPickerForBorder()
        {
            InitializeComponent();
        }

        private void border1_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops the mouse-up from bubbling to parent elements.
            e.Handled = true;
            colorPickerControlView1.ColorButton.IsChecked = true;
        }
    }
}
