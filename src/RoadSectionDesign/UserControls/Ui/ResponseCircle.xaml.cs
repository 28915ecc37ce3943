/*
 * Code-behind for a WPF user control; its constructor only loads the layout declared in the paired
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace RoadSectionDesign.UserControls.Ui
{
    /// <summary>
    /// Interaction logic for ResponseCircle.xaml
    /// </summary>
    public partial class ResponseCircle : UserControl
    {
        public ResponseCircle()
        {
            // Without this call, the elements declared in the XAML are never created and the
            // control shows nothing.
            InitializeComponent();
        }
    }
}
