/*
 * Dialog for editing the main window's arrow style: its controls bind to the ArrowStyle taken from
 * the main window, and each change handler asks the canvas's ArrowPanel to redraw. The constructor
 * keeps a second ArrowStyle, made by a Serialize/Deserialize round trip, which Cancel puts back on
 * the main window before redrawing. Confirm redraws once more and closes. Every redraw is guarded
 * on mainWindow and the canvas's EleDrawerList both being non-null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RoadSectionDesign.Helper;
using RoadSectionDesign.Model;
using ColorDialog = System.Windows.Forms.ColorDialog;
using Color = System.Windows.Media.Color;

namespace RoadSectionDesign.DiaLog
{
    /// <summary>
    /// Interaction logic for Win_ArrowParaDialog.xaml
    /// </summary>
    public partial class Win_ArrowParaDialog:Window
    {
        public MainWindow mainWindow;
        public ArrowStyle arrowStyle;

        /// <summary>
        /// Snapshot taken when the dialog opens; only button_Cancel_Click reads it.
        /// </summary>
        public ArrowStyle BackUpArrowStyle;

        public Win_ArrowParaDialog()
        {
            InitializeComponent();
            this.DataContext = arrowStyle;
        }

        public Win_ArrowParaDialog(MainWindow mainWindow)
        {
            InitializeComponent();
            
            //重新赋值同步数据
            arrowStyle = mainWindow.arrowStyle;
            // The bindings in the XAML read and write this object, so slider and checkbox edits
            // land on the style named by mainWindow.arrowStyle at open time.
            this.DataContext = this.arrowStyle;

            this.mainWindow = mainWindow;
            // The round trip produces a separate ArrowStyle instance to restore on Cancel.
            BackUpArrowStyle = arrowStyle.Serialize().Deserialize();
        }

        /// <summary>
        /// 滑动杆值改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The same guard is repeated in every handler, so with no main window or no
            // EleDrawerList a change updates only the bound style and nothing is redrawn.
            if (mainWindow != null && mainWindow.sectionDrawingCanvas1.EleDrawerList != null)
            {
                mainWindow.sectionDrawingCanvas1.ArrowPanel.DrawArrow();
            }
        }
        
        /// <summary>
        /// 确认按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Confirm_Click(object sender, RoutedEventArgs e)
        {
            if (mainWindow!=null && mainWindow.sectionDrawingCanvas1.EleDrawerList!=null)
            {
                mainWindow.sectionDrawingCanvas1.ArrowPanel.DrawArrow();
            }
            this.Close();
        }

        private void border_Background_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ColorDialog dialog=new ColorDialog();
            // A Windows Forms dialog is used, so its result is a System.Windows.Forms.DialogResult
            // rather than a WPF bool.
            var result = dialog.ShowDialog();

            var border = sender as Border;
            if (result == System.Windows.Forms.DialogResult.OK ||
                result == System.Windows.Forms.DialogResult.Yes)
            {//设置背景颜色
                // FromRgb takes only the red, green and blue channels and sets alpha to 255;
                // transparency is controlled separately by slider_BackgroundOpacity.
                Color color = Color.FromRgb(dialog.Color.R, dialog.Color.G, dialog.Color.B);
                this.arrowStyle.Background.Color = color;
            }
           
            // This check runs whether or not a colour was picked, so cancelling the colour dialog
            // still raises a zero opacity to 1.
            if (this.slider_BackgroundOpacity.Value==0)
            {//改变颜色如果透明度为0，设置为1
                slider_BackgroundOpacity.Value = 1;
            }
          
        }


        private void checkBox_IsHide_Checked(object sender, RoutedEventArgs e)
        {
            if (mainWindow != null && mainWindow.sectionDrawingCanvas1.EleDrawerList != null)
            {
                mainWindow.sectionDrawingCanvas1.ArrowPanel.DrawArrow();
            }
        }

        private void checkBox_IsHide_Unchecked(object sender, RoutedEventArgs e)
        {
             if (mainWindow != null && mainWindow.sectionDrawingCanvas1.EleDrawerList != null)
            {
                mainWindow.sectionDrawingCanvas1.ArrowPanel.DrawArrow();
            }
        }

        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (mainWindow != null && mainWindow.sectionDrawingCanvas1.EleDrawerList != null)
            {
                // Assigns the snapshot as the main window's style before redrawing, so the panel
                // is drawn from the values captured when the dialog opened.
                mainWindow.arrowStyle = this.BackUpArrowStyle;
                mainWindow.sectionDrawingCanvas1.ArrowPanel.DrawArrow();
                this.Close();
            }
        }
    }
}
