/*
 * Edits one SurfaceStyle taken from an element drawer's style list at its StyleIndex, offering
 * textured presets in a combo box, a color picker for solid fills, a bound height editor, an
 * opacity slider and an enable check box. Each edit writes into that style object and then bubbles
 * DrawImage so an ancestor can redraw, while the apply-to-all button bubbles ApplyToAll. Raises
 * are gated on IsLoaded, so setup in the constructor and InitData, which runs before loading,
 * raises nothing. The style's IsEnableChanged subscription is made in InitData and removed on
 * Unloaded, and it toggles a covering overlay.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using ForeCustomWPFColorPicker;
using RoadSectionDesign.Helper;
using RoadSectionDesign.Model;

namespace RoadSectionDesign.UserControls
{
    /// <summary>
    /// UC_SurfaceBorderStyleEditor.xaml 的交互逻辑
    /// </summary>
    public partial class UC_SurfaceBorderStyleEditor : UserControl
    {
        //应用到所有
        public static readonly RoutedEvent ApplyToAllEvent = EventManager.RegisterRoutedEvent("ApplyToAll", RoutingStrategy.Bubble, typeof(RoutedEvent), typeof(UC_SurfaceBorderStyleEditor));
        /// <summary>
        /// Handlers are stored through the routed-event system, so an ancestor can also listen by
        /// calling AddHandler with ApplyToAllEvent instead of subscribing here.
        /// </summary>
        public event RoutedEventHandler ApplyToAll
        {
            add { AddHandler(ApplyToAllEvent, value); }
            remove { RemoveHandler(ApplyToAllEvent, value); }
        }
        //更新图像
        public static readonly RoutedEvent DrawImageEvent = EventManager.RegisterRoutedEvent("DrawImage ", RoutingStrategy.Bubble, typeof(RoutedEvent), typeof(UC_SurfaceBorderStyleEditor));
        public event RoutedEventHandler DrawImage
        {
            add { AddHandler(DrawImageEvent, value); }
            remove { RemoveHandler(DrawImageEvent, value); }
        }
      
        /// <summary>
        /// A new picker is built on each swatch click and set back to null when its popup closes;
        /// ColorChangeEventHandler reads its current color.
        /// </summary>
        ColorPickerControlView colorPicker;
        
        /// <summary>
        /// Holds the style taken from the drawer's list; the handlers below write their edits into
        /// it.
        /// </summary>
        public SurfaceStyle SurfaceStyle_ { get; set; }
        public UC_SurfaceBorderStyleEditor()
        {
            // Builds only the XAML tree: no style is attached and InitData is not run.
            InitializeComponent();
        }
        public UC_SurfaceBorderStyleEditor(UC_ElementDrawer eLeDrawer)
        {
           
            InitializeComponent();
            // The same StyleIndex also chooses which preset list InitData loads.
            SurfaceStyle_ = eLeDrawer.RelativeElement.DrawManagerList[eLeDrawer.StyleIndex].SurfaceStyle;
            this.DataContext = SurfaceStyle_;
            InitData(eLeDrawer.StyleIndex);
            // The picker is added inside grid1, so its bubbling ColorChange event reaches this
            // handler.
            this.AddHandler(ColorPickerControlView.ColorChangeEvent, new RoutedEventHandler(ColorChangeEventHandler));
            //编辑器移出画布后不再使用，解除在样式上的订阅
            this.Unloaded += delegate { SurfaceStyle_.IsEnableChanged -= new myDelegate(SurfaceStyle__IsEnableChanged); };

        }
        /// <summary>
        /// The overlay is shown while the style is disabled and collapsed while it is enabled.
        /// </summary>
        private void SurfaceStyle__IsEnableChanged()
        {
            if (SurfaceStyle_.IsEnable)
            {
                border_IsEnable.Visibility = Visibility.Collapsed;
            }
            else
            {
                border_IsEnable.Visibility = Visibility.Visible;
            }
        }
        public void InitData(int styleIndex)
        {
            List<SurfaceStyle> presetList = new SurfaceStyleTypes().GetSurfaceStyles(styleIndex);
            foreach (SurfaceStyle preset in presetList)
            {
                // Presets with an empty fill image path are skipped, so only textured presets are
                // listed; one is preselected when both its surface type and its image path match
                // the current style.
                if (preset.FillStyle.FillImagePath != "")
                {
                    Border presetBorder = new Border();
                    presetBorder.Height = 20;
                    presetBorder.Width = 50;
                    // The selection handler clones this Tag again, so picking the same preset
                    // repeatedly starts from the same values.
                    presetBorder.Tag = preset.Clone();
                    var presetGrid = new Grid();

                    preset.UpdateSurfaceStyle(presetBorder, presetGrid);
                    comboBox_SurfaceType.Items.Add(presetBorder);
                    if (preset.SurfaceType == SurfaceStyle_.SurfaceType && preset.FillStyle.FillImagePath == SurfaceStyle_.FillStyle.FillImagePath)
                        comboBox_SurfaceType.SelectedItem = presetBorder;
                }
            }
            SurfaceStyle_.IsEnableChanged += new myDelegate(SurfaceStyle__IsEnableChanged);




            border_Color.Background = ColorManager.GetColor(SurfaceStyle_.FillStyle.FillColor);


            uC_NumEditor1.Frequency = 0.5;
            Binding bdEleHeight = new Binding()
            {
                Source = SurfaceStyle_,
                Path = new PropertyPath("SurfaceHeight"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            // With the PropertyChanged trigger each keystroke writes SurfaceHeight, and the
            // TextChanged handler then asks for a redraw.
            uC_NumEditor1.textBox_Num.SetBinding(TextBox.TextProperty, bdEleHeight);
            uC_NumEditor1.textBox_Num.TextChanged += new TextChangedEventHandler(textBox_Num_TextChanged);

            // Called once so the overlay matches the starting IsEnable value.
            SurfaceStyle__IsEnableChanged();
        }
        private void comboBox_SurfaceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {


            Border border = comboBox_SurfaceType.SelectedItem as Border;
            if (border != null)
            {
                textBlock_SurfaceName.Text = (border.Tag as SurfaceStyle).FillStyle.TextureName;




                // Starts from the preset but carries over the current height, opacity and enable
                // flag, so choosing a texture leaves those three values unchanged; the result is
                // passed to CopyEty together with the live style.
                SurfaceStyle newStyle = (SurfaceStyle)(border.Tag as SurfaceStyle).Clone();
                newStyle.SurfaceHeight = SurfaceStyle_.SurfaceHeight;
                newStyle.Opacity = SurfaceStyle_.Opacity;
                newStyle.IsEnable = SurfaceStyle_.IsEnable;

                SurfaceStyle.CopyEty(newStyle, SurfaceStyle_);

                // InitData sets SelectedItem before the control is loaded, and this guard keeps
                // that from raising DrawImage.
                if (IsLoaded)
                {
                    this.RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
                }
            }
            else
                textBlock_SurfaceName.Text = "";
        }

        void textBox_Num_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsLoaded)
                this.RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
        }
        private void slider_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (IsLoaded)
                this.RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
        }
        public void ColorChangeEventHandler(object o, RoutedEventArgs e)
        {
            GC.Collect();
            // Choosing a solid color empties the image path and deselects the preset, which runs
            // the selection handler's else branch and clears the texture name.
            SurfaceStyle_.FillStyle.FillColor = ColorManager.GetByte(colorPicker.CurrentColor.Color);
            SurfaceStyle_.FillStyle.FillImagePath = "";
            comboBox_SurfaceType.SelectedIndex = -1;

            border_Color.Background =   colorPicker.CurrentColor;

            if (IsLoaded)
                this.RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
            GC.Collect();
        }

        private void button_ApplyToAll_Click(object sender, RoutedEventArgs e)
        {





            if (IsLoaded)
                this.RaiseEvent(new RoutedEventArgs(ApplyToAllEvent, this));
        }

        /// <summary>
        /// Both check states only request a redraw here; the overlay follows the style's
        /// IsEnableChanged event.
        /// </summary>
        private void checkBox_IsEnable_Checked(object sender, RoutedEventArgs e)
        {
            if (IsLoaded)
                this.RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
        }

        private void checkBox_IsEnable_Unchecked(object sender, RoutedEventArgs e)
        {
            if (IsLoaded)
                this.RaiseEvent(new RoutedEventArgs(DrawImageEvent, this));
        }

        private void border_Color_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
            // The picker itself stays Hidden and only its popup opens; with StaysOpen false a
            // click outside closes the popup, and popup_Closed then takes the picker out of grid1.
            colorPicker = new ColorPickerControlView();
            colorPicker.Visibility = Visibility.Hidden;
            grid1.Children.Add(colorPicker);
            colorPicker.popup.StaysOpen = false;
            colorPicker.popup.IsOpen = true;
            colorPicker.popup.Closed += new EventHandler(popup_Closed);
        }

        void popup_Closed(object sender, EventArgs e)
        {
            GC.Collect();
            // After this a later color change needs a new picker from another swatch click.
            grid1.Children.Remove(colorPicker);
            colorPicker = null;
            GC.Collect();
        }
    }
}
