/*
 * Shows a preview of a section drawing canvas for image export. The passed canvas is painted
 * through a VisualBrush as the background of a zoomable panel, which the user can pan, zoom and
 * recentre with buttons before saving. On load the panel is given ProperWidth and canvas_Second. A
 * full-screen logo layer is filled only when the software is unlicensed and the trial has run out
 * or hit an exception. Saving hands canvas_Second to ImageOutput; if the user saved, a progress
 * window runs, and this window closes once that progress bar reaches its maximum.
 */
using System.Windows;
using System.Windows.Controls;
using ForeCustomWPFColorPicker;
using RoadSectionDesign.Helper;
using RoadSectionDesign.Model;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Ink;

namespace RoadSectionDesign.DiaLog
{
    /// <summary>
    /// Win_Print.xaml 的交互逻辑
    /// </summary>
    public partial class Win_Print : Window
    {
       
        /// <summary>
        /// Zoom factor used both for the first centring on load and whenever the centre button is
        /// pressed.
        /// </summary>
        public double ZoomScale = 0.7;
        Canvas printCanvas = new Canvas();
        public Win_Print(Canvas canvas)
        {
            InitializeComponent();
            // Only the reference is kept, replacing the field's initial empty Canvas;
            // Window_Loaded turns it into the preview background.
            printCanvas = canvas;
        }
        /// <summary>
        /// 该属性表示所生成图像的理论宽度，主要用于画布拼接，以保证拼接后的图像在走向上，是一条直线，而不是斜的
        /// </summary>
        public double ProperWidth { get; set; }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // ProperWidth is passed on before the panel is initialised and centred further down in
            // this handler.
            zoomCanvu_main.ProperWidth = ProperWidth;
            this.zoomCanvu_main.InitZoomCanvu(canvas_Second);
            VisualBrush visualBrush = new VisualBrush(printCanvas);
            this.zoomCanvu_main.Background = visualBrush;
            this.zoomCanvu_main.LeftButtonMoveState = true;

            // The logo layer is sized to the whole primary screen, and its layout is updated
            // before a logo may be placed on it.
            canvas_Logo.Width = SystemParameters.PrimaryScreenWidth;
            canvas_Logo.Height = SystemParameters.PrimaryScreenHeight;
            canvas_Logo.UpdateLayout();
            // The logo is set only when unlicensed and the state is trial-expired or
            // trial-exception; every other state leaves the layer empty.
            if (!GlobalValue.SoftwareLicense)
            {
                if (GlobalValue.RegState == CustomerCode.PublicClass.PublicDefaultValue.TrialOutUse || GlobalValue.RegState == CustomerCode.PublicClass.PublicDefaultValue.TrialExcepation)
                {
                    GlobalValue.SetCompanyLogo(canvas_Logo);
                }
            }
            // Centring runs last, after the background and panel setup, using ZoomScale (0.7
            // unless changed).
            zoomCanvu_main.SetMiddle(this.ZoomScale);
        }

        //图片输出按钮
        private void button_Print_Click(object sender, RoutedEventArgs e)
        {
            ImageOutput imageOutput = new ImageOutput();

            // canvas_Second, not the canvas passed to the constructor, is what gets exported.
            imageOutput.GetImageFromControl(this.canvas_Second);
            // When the save is not completed nothing else happens, and the window stays open.
            if (imageOutput.IsSaved == true)
            {
                
                Win_Progress win = new Win_Progress(this);
                win.Title = "保存图片";
                win.Show();
                win.StartProgress(1);
                // The handler is attached after StartProgress, so when the progress bar reaches
                // its maximum this print window closes as well.
                win.progressBar.ValueChanged += new RoutedPropertyChangedEventHandler<double>(progressBar_ValueChanged);
            }
        }
        void progressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ProgressBar progressBar = sender as ProgressBar;
            // This is an exact comparison with Maximum; the progress window steps the value by
            // one, so it lands on the maximum.
            if (progressBar.Value == progressBar.Maximum)
            {
                this.Close();
            }

        }
        /// <summary>
        /// Renders a canvas at its actual size into a 96-DPI Pbgra32 bitmap by painting it through
        /// an unstretched VisualBrush into a DrawingVisual.
        /// </summary>
        private void GetImageFromControl(Canvas gd)
        {
            var drawingVisual = new DrawingVisual();
            using (DrawingContext context = drawingVisual.RenderOpen())
            {
                VisualBrush brush = new VisualBrush(gd) { Stretch = Stretch.None };
                context.DrawRectangle(brush, null, new Rect(0, 0, gd.ActualWidth, gd.ActualHeight));
                context.Close();
            }

            // Casting to int truncates fractional sizes, e.g. 800.6 by 400.4 gives an 800 by 400
            // pixel bitmap.
            RenderTargetBitmap bitmap = new RenderTargetBitmap((int)gd.ActualWidth, (int)gd.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(drawingVisual);
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        ///  缩放控件
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // Dispatches on the button's Name. Arrow buttons pan by 10 units, zoom buttons step
            // the zoom by +1 or -1, and centre reapplies ZoomScale; any other name does nothing.
            if (button.Name == "button_Left")
                this.zoomCanvu_main.MoveByDistance(-10, 0);
            else if (button.Name == "button_Right")
                this.zoomCanvu_main.MoveByDistance(10, 0);
            else if (button.Name == "button_Up")
                this.zoomCanvu_main.MoveByDistance(0, -10);
            else if (button.Name == "button_Down")
                this.zoomCanvu_main.MoveByDistance(0, 10);

            else if (button.Name == "button_ZoomIncrease")
                this.zoomCanvu_main.ZoomByInputData(1);
            else if (button.Name == "button_ZoomReduce")
                this.zoomCanvu_main.ZoomByInputData(-1);
            else if (button.Name == "button_Center")
                this.zoomCanvu_main.SetMiddle(this.ZoomScale);
        }
       

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Skipped before loading and while maximised. Otherwise SetMiddleOnlyLocation is
            // called rather than SetMiddle, so ZoomScale is not applied again.
            if (this.IsLoaded == true && this.WindowState != WindowState.Maximized)
                this.zoomCanvu_main.SetMiddleOnlyLocation();
        }


    }
}
