/*
 * Edits the dimension style of a set of dimension panels, with a live preview panel drawn from its
 * own copy of that style. The constructor stores the panels and the shared DimStyle, gives the
 * preview a separate DimStyle built from the same values, fills the font and size lists, draws the
 * preview and loads the controls from the style. Control change handlers alter only the preview
 * copy and redraw it. Apply and OK copy the control values into the shared style, hand it to every
 * panel, redraw them and set the section canvas center line visibility; OK then closes.
 */
using ForeCustomWPFColorPicker;
using RoadSectionDesign.Helper;
using RoadSectionDesign.Model;
using RoadSectionDesign.UserControls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace RoadSectionDesign.DiaLog
{
    /// <summary>
    /// Win_DimParaDialog.xaml 的交互逻辑
    /// </summary>
    public partial class Win_DimParaDialog : Window
    {   
        
        private static Dictionary<string, string> graphParas = new Dictionary<string, string>();
        public SectionDrawingCanvas SectionCanvas;
        public Win_DimParaDialog(List<UC_DimensionPanel> dimList,DimStyle _dimStyle, SectionDrawingCanvas sec)
        {
            InitializeComponent();
            DimList = dimList;
            // Assigned before DataLoad so the dimStyle != null guards in the change handlers let
            // later events through, while events raised earlier, as during InitializeComponent,
            // are skipped.
            dimStyle  = _dimStyle;
            // The preview gets a new DimStyle so that trying out settings redraws the sample
            // without touching the panels until Apply or OK.
            uC_Dim_Example.dimStyle = new DimStyle(dimStyle._Fontfamily(), dimStyle._Fontsize, dimStyle.LineStrokeThickNess, dimStyle.ShowUnit,_dimStyle.Color);
            SectionCanvas = sec;
            DataLoad();
            //由于用户控件中的事件已经被控件声明处理了，这里要想收到这个事件，就得如此注册，来选择处理被声明为已处理的事件。
            this.AddHandler(ColorPickerControlView.ColorChangeEvent, new RoutedEventHandler(this.ColorChangeEventHandler));
            //窗口加载的时候绑定显示参数
            if (SectionCanvas.CenterLine.Visibility ==Visibility.Visible)
                checkBox_ShowCenterLine.IsChecked = true;
            // A Hidden center line matches neither check, leaving the checkbox at its XAML state.
            if (SectionCanvas.CenterLine.Visibility == Visibility.Collapsed)
                checkBox_ShowCenterLine.IsChecked = false;
        }

        /// <summary>
        /// 标注集合
        /// </summary>
        private List<UC_DimensionPanel> DimList { get; set; }

        /// <summary>
        /// The caller's object, changed in place by RenewDimStyle and then shared by every panel in
        /// DimList.
        /// </summary>
        public DimStyle dimStyle { get; set; }

        /// <summary>
        /// 是否更改其它标注
        /// </summary>
        public bool ApplyToOthers { get; set; }

        /// <summary>
        /// 载入现有选项
        /// </summary>
        private void DataLoad()
        {
            //添加字体
            foreach (FontFamily font in System.Windows.Media.Fonts.SystemFontFamilies)
            {
                LanguageSpecificStringDictionary familyNames = font.FamilyNames;
                // Only system fonts that carry a zh-cn family name are listed, under that name;
                // others do not appear.
                if (familyNames.ContainsKey(System.Windows.Markup.XmlLanguage.GetLanguage("zh-cn")))
                {
                    string fontName = null;
                    if (familyNames.TryGetValue(System.Windows.Markup.XmlLanguage.GetLanguage("zh-cn"), out fontName))
                    {
                        cb_fontfamily.Items.Add(fontName);
                    }
                }
            }
            //添加字体大小
            for (int i = 8; i <= 24; i = i + 2)
            {
                cb_fontsize.Items.Add(i);
            }

            //创建标注实例
            CreateDimExample();

            //添加标注样式参数
            cb_fontsize.Text = dimStyle._Fontsize.ToString();
            cb_fontfamily.Text = dimStyle.FontFamily;
            checkBox_ShowUnit.IsChecked = dimStyle.ShowUnit;
            slider_LineThickNess.Value = dimStyle.LineStrokeThickNess;
            colorPickerForBorder1.CurrentColor = ColorManager.GetColor(dimStyle.Color);
        }

        /// <summary>
        /// 创建一个标注实例
        /// </summary>
        private void CreateDimExample()
        {
            //创建用户控件（绘制器）
            VehicleElement ve = new VehicleElement(3, SectionElementDir.In);
            ve.EleWidth = 3.5;
            UC_ElementDrawer uc_Ele = new UC_ElementDrawer();
            uc_Ele.RelativeElement = ve;
            uc_Ele.Draw_NoLine();
            //加载到标注实例中
            uC_Dim_Example.DrawerList = new List<UC_ElementDrawer>() { uc_Ele };
            uC_Dim_Example.InitDrawerGroup();
            //绘制
            uC_Dim_Example.DrawAll();
            //添加进Border
            border_Example.Child = uC_Dim_Example;

            // Buttons and rectangles on the preview canvas are hidden, so the sample shows the
            // dimension drawing without them.
            foreach (var v in uC_Dim_Example.mainCanvas.Children)
            {
                if (v is Button)
                {
                    Button but = v as Button;
                    but.Visibility = Visibility.Collapsed;
                }
                if (v is Rectangle)
                {
                    Rectangle rect = v as Rectangle;
                    rect.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void button_Yes_Click(object sender, RoutedEventArgs e)
        {
            RenewDimStyle();
            foreach (UC_DimensionPanel d in DimList)
            {
                // Each panel receives the same DimStyle instance, so the panels share one style
                // object afterwards.
                d.dimStyle = dimStyle;
                d.ClearAll();
                d.DrawAll();
            }
            // Same work as Apply, then the window closes.
            Close();
        }

        private void button_Apply_Click(object sender, RoutedEventArgs e)
        {
            RenewDimStyle();
            foreach (UC_DimensionPanel d in DimList)
            {
                d.dimStyle = dimStyle;
                d.ClearAll();
                d.DrawAll();
            }
        }

        /// <summary>
        /// 刷新标注样式
        /// </summary>
        private void RenewDimStyle()
        {
            if (cb_fontfamily.Text != "")
                dimStyle.FontFamily = cb_fontfamily.Text;
            if (cb_fontsize.Text != "")
                dimStyle._Fontsize = Convert.ToDouble(cb_fontsize.Text);
            // A thickness of 0 or less keeps the old value, while ShowUnit and Color are always
            // overwritten.
            if (slider_LineThickNess.Value > 0)
                dimStyle.LineStrokeThickNess = slider_LineThickNess.Value;
            if (checkBox_ShowUnit.IsChecked == true)
                dimStyle.ShowUnit = true;
            else dimStyle.ShowUnit = false;
            dimStyle.Color = ColorManager.GetByte(colorPickerForBorder1.CurrentColor.Color);

            // Redraws the preview, which still draws from its own copy, not from dimStyle.
            uC_Dim_Example.ClearAll();
            uC_Dim_Example.DrawAll();
            // The center line is changed only here, so toggling its checkbox has no effect until
            // Apply or OK.
            if (checkBox_ShowCenterLine.IsChecked == true)
            {
                SectionCanvas.CenterLine.Visibility = Visibility.Visible;
            }
            else
            {
                SectionCanvas.CenterLine.Visibility = Visibility.Collapsed;
            }
        }

        private void cb_fontfamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Font and size changes update only the preview copy; SelectedItem holds the added
            // font name string.
            if (dimStyle != null && (sender as ComboBox).Text != "")
            {
                uC_Dim_Example.dimStyle.FontFamily = cb_fontfamily.SelectedItem.ToString();
                uC_Dim_Example.ClearAll();
                uC_Dim_Example.DrawAll();
            }
        }

        private void cb_fontsize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dimStyle != null && (sender as ComboBox).Text != "")
            {
                // The size item is an int, turned into a double through its string form.
                uC_Dim_Example.dimStyle._Fontsize = Convert.ToDouble(cb_fontsize.SelectedItem.ToString());
                uC_Dim_Example.ClearAll();
                uC_Dim_Example.DrawAll();
            }
        }

        private void slider_LineThickNess_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (dimStyle != null)
            {
                uC_Dim_Example.dimStyle.LineStrokeThickNess = slider_LineThickNess.Value;
                uC_Dim_Example.ClearAll();
                uC_Dim_Example.DrawAll();
            }
        }


        /// <summary>
        /// 当颜色改变时，窗口将会处理控件发送的事件，此处理办法不同于NodeColor控件的处理办法
        /// 这里是在显式的窗口中处理控件的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ColorChangeEventHandler(object sender, RoutedEventArgs e)
        {
            // Reads the picker's current color and stores it in the preview copy in ColorManager's
            // byte form.
            uC_Dim_Example.dimStyle.Color = ColorManager.GetByte(colorPickerForBorder1.CurrentColor.Color);
            uC_Dim_Example.ClearAll();
            uC_Dim_Example.DrawAll();
        }

        /// <summary>
        /// Checked and Unchecked together keep the preview's ShowUnit in step with the checkbox.
        /// </summary>
        private void checkBox_ShowUnit_Checked(object sender, RoutedEventArgs e)
        {
            if(dimStyle!=null)
            {
                uC_Dim_Example.dimStyle.ShowUnit = true;
                uC_Dim_Example.ClearAll();
                uC_Dim_Example.DrawAll();
            }
        }

        private void checkBox_ShowUnit_Unchecked(object sender, RoutedEventArgs e)
        {
            if (dimStyle != null)
            {
                uC_Dim_Example.dimStyle.ShowUnit = false;
                uC_Dim_Example.ClearAll();
                uC_Dim_Example.DrawAll();
            }
        }
    }
}
