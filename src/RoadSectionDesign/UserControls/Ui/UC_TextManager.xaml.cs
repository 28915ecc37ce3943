/*
 * A small toolbar that applies font family, size, weight, italic, shadow and color to every
 * TextBox in TextBoxs at once, and raises bubbling routed events so the host can react. Changes of
 * font family or size are reported through TextBoxChange, and the horizontal and vertical buttons
 * raise TextHorizontal and TextVertical. Weight, italic, shadow and color are applied to the boxes
 * directly without raising any event. The host must assign TextBoxs before any handler runs and
 * can call ResetState to sync the controls with the current boxes. A fold button collapses and
 * expands the panel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;
using ForeCustomWPFColorPicker;

namespace RoadSectionDesign.UserControls.Ui
{
    public partial class UC_TextManager : UserControl
    {
        #region 路由事件
        /// <summary>
        /// These bubbling events carry this control as their source, so listeners registered on an
        /// ancestor receive them.
        /// </summary>
        public static readonly RoutedEvent TextBoxChangeEvent = EventManager.RegisterRoutedEvent("TextBoxChange ", RoutingStrategy.Bubble, typeof(RoutedEvent), typeof(UC_TextManager));
        public event RoutedEventHandler TextBoxChange
        {
            add { AddHandler(TextBoxChangeEvent, value); }
            remove { RemoveHandler(TextBoxChangeEvent, value); }
        }
        public static readonly RoutedEvent TextHorizontalEvent =
                       EventManager.RegisterRoutedEvent("TextHorizontal", RoutingStrategy.Bubble,
                       typeof(RoutedEvent), typeof(UC_TextManager));
        public event RoutedEventHandler TextHorizontal
        {
            add { AddHandler(TextHorizontalEvent, value); }
            remove { RemoveHandler(TextHorizontalEvent, value); }
        }
        public static readonly RoutedEvent TextVerticalEvent =
                       EventManager.RegisterRoutedEvent("TextVertical", RoutingStrategy.Bubble,
                       typeof(RoutedEvent), typeof(UC_TextManager));
        public event RoutedEventHandler TextVertical
        {
            add { AddHandler(TextVerticalEvent, value); }
            remove { RemoveHandler(TextVerticalEvent, value); }
        }
        public static readonly RoutedEvent TextDeleteEvent =
                       EventManager.RegisterRoutedEvent("TextDelete", RoutingStrategy.Bubble,
                       typeof(RoutedEvent), typeof(UC_TextManager));
        public event RoutedEventHandler TextDelete
        {
            add { AddHandler(TextDeleteEvent, value); }
            remove { RemoveHandler(TextDeleteEvent, value); }
        }


        #endregion
        /// <summary>
        /// True while the toolbar is expanded (150-wide panels, height 50) and false while it is
        /// collapsed.
        /// </summary>
        public bool IsFolder { get; set; }
        /// <summary>
        /// Supplied by the host. Every handler loops over it, so it must be non-null before the
        /// user touches the controls.
        /// </summary>
        public List<TextBox> TextBoxs { get; set; }
        public UC_TextManager()
        {
            InitializeComponent();
            InitData();
        }
        private void InitData()
        {
            // Only families with a zh-cn name are listed. Each item is that localized name string,
            // which is later passed to new FontFamily when selected.
            foreach (var f in Fonts.SystemFontFamilies)//获取字体列表
            {
                LanguageSpecificStringDictionary langDic = f.FamilyNames;
                if (langDic.ContainsKey(XmlLanguage.GetLanguage("zh-cn")))
                {
                    string fontname = null;
                    if (langDic.TryGetValue(XmlLanguage.GetLanguage("zh-cn"), out fontname))
                    {
                        this.comboBox_FontFamily.Items.Add(fontname);
                    }

                }

            }
            //设置字体大小的选择范围
            for (int i = 8; i <= 32; i = i + 2)
            {
                // Adds thirteen int items, 8 through 32. ResetState selects among them by matching
                // int value.
                this.comboBox_FontSize.Items.Add(i);
            }
            // The picker's ColorChangeEvent bubbles up from the embedded picker, so handling it on
            // this control catches its color picks.
            this.AddHandler(ColorPickerControlView.ColorChangeEvent, new RoutedEventHandler(this.ColorChangeEventHandler));
            this.IsFolder = true;
        }
        public void ColorChangeEventHandler(object o, RoutedEventArgs e)
        {
            foreach (TextBox tb in TextBoxs)
            {
                // No routed event is raised for color changes.
                tb.Foreground = colorPickerControlView1.CurrentColor;
                tb.UpdateLayout();
            }
        }

        public void ResetState()
        {
            // Each flag starts at 1 and drops to 0 when a box disagrees, and a control is set only
            // if its flag survives. TextBoxs must hold at least one box, because TextBoxs[0] is
            // read below.
            int fontfamily = 1;
            int fontsize = 1;
            int fontweight = 1;
            int fontstyle = 1;
            int fontshadow = 1;
            for (int i = 0; i < TextBoxs.Count - 1; i++)
            {
                if (TextBoxs[i].FontFamily.ToString() != (TextBoxs[i + 1]).FontFamily.ToString()) fontfamily = 0;
                if (TextBoxs[i].FontSize != (TextBoxs[i + 1]).FontSize) fontsize = 0;
                if (TextBoxs[i].FontWeight != (TextBoxs[i + 1]).FontWeight) fontweight = 0;
            }



            for (int i = 0; i < TextBoxs.Count; i++)
            {
                // Bold, italic and shadow count only when every box has them. For example, one
                // bold box and one normal box leave the bold button unchecked.
                if (TextBoxs[i].FontWeight != FontWeights.Bold) fontweight = 0;
                if (TextBoxs[i].FontStyle != FontStyles.Italic) fontstyle = 0;
                if (TextBoxs[i].Effect as DropShadowEffect == null) fontshadow = 0;

            }
            // Setting SelectedItem can fire the selection-changed handlers, which reapply the
            // value to all boxes and raise TextBoxChange.
            if (fontfamily == 1) this.comboBox_FontFamily.SelectedItem = TextBoxs[0].FontFamily.ToString(); else comboBox_FontFamily.SelectedItem = null;
            // The size is cast to int to match the items in the size box; a fractional size such
            // as 11.5 selects nothing, so the selection handler does not round the labels' size.
            if (fontsize == 1 && TextBoxs[0].FontSize == Convert.ToInt32(TextBoxs[0].FontSize)) comboBox_FontSize.SelectedItem = Convert.ToInt32(TextBoxs[0].FontSize); else comboBox_FontSize.SelectedItem = null;
            if (fontweight == 1) button_FontWeight.IsChecked = true; else button_FontWeight.IsChecked = false;
            if (fontstyle == 1) button_FontStyle.IsChecked = true; else button_FontStyle.IsChecked = false;
            if (fontshadow == 1) button_FontShadow.IsChecked = true; else button_FontShadow.IsChecked = false;
        }

        private void button_Enfold_Click(object sender, RoutedEventArgs e)
        {
            // IsFolder being true means expanded, so this click collapses the toolbar to
            // zero-width panels and height 15. The else branch restores widths of 150 and height
            // 50.
            if (IsFolder)
            {
                IsFolder = false;
                stackPanel_ComboBox.Width = 0;
                stackPanel_Button.Width = 0;
                this.Height = 15;

            }
            else
            {
                IsFolder = true;
                stackPanel_ComboBox.Width = 150;
                stackPanel_Button.Width = 150;
                this.Height = 50;
            }
        }

        private void button_Enfold_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Marks the press as handled so it does not bubble to the elements beneath the toolbar.
        /// </summary>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void button_FontWeight_Click(object sender, RoutedEventArgs e)
        {
            // The toggle's state after the click decides the weight. The == true test treats a
            // null IsChecked as unchecked.
            if (button_FontWeight.IsChecked == true )
            {
                foreach (TextBox tb in TextBoxs)
                {
                    tb.FontWeight = FontWeights.Bold;
                }
            }
            else
            {
                foreach (TextBox tb in TextBoxs)
                {
                    tb.FontWeight = FontWeights.Normal;
                }
            }
        }

        private void button_FontStyle_Click(object sender, RoutedEventArgs e)
        {
            if (button_FontStyle.IsChecked == true)
            {
                foreach (TextBox tb in TextBoxs)
                {
                    tb.FontStyle = FontStyles.Italic;
                }
            }
            else
            {
                foreach (TextBox tb in TextBoxs)
                {
                    tb.FontStyle = FontStyles.Normal;
                }
            }
        }
        private void button_FontShadow_Click(object sender, RoutedEventArgs e)
        {
            if (button_FontShadow.IsChecked == true)
            {
                foreach (TextBox tb in TextBoxs)
                {
                    // The shadow size scales with each box's own font size.
                    ChangeShadowEffect(tb);
                }


            }
            else
            {
                foreach (TextBox tb in TextBoxs)
                {
                    tb.Effect = null;
                }

            }
        }

        private void button_Horizontal_Click(object sender, RoutedEventArgs e)
        {
            // This control changes no text box here; only listeners act on the event.
            this.RaiseEvent(new RoutedEventArgs(TextHorizontalEvent, this));
        }

        private void button_Vertical_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(TextVerticalEvent, this));
        }

        private void comboBox_FontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (TextBox tb in TextBoxs)
            {
                // A null selection, such as after ResetState finds mixed sizes, leaves the sizes
                // untouched, but TextBoxChange is still raised below.
                if (comboBox_FontSize.SelectedItem != null)
                {
                    tb.FontSize = Convert.ToDouble(comboBox_FontSize.SelectedItem);
                    // Existing shadows are rebuilt so they follow the new size.
                    if (tb.Effect != null) ChangeShadowEffect(tb);
                }
            }
            this.RaiseEvent(new RoutedEventArgs(TextBoxChangeEvent, this));
        }

        private void comboBox_FontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (TextBox tb in TextBoxs)
            {
                // Follows the same null rule as the size box, and the event is still raised.
                if (comboBox_FontFamily.SelectedItem != null) tb.FontFamily = new FontFamily(comboBox_FontFamily.SelectedItem.ToString());
            }
            this.RaiseEvent(new RoutedEventArgs(TextBoxChangeEvent, this));
        }
        private void comboBox_FontColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Opacity = 1;
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Opacity = 1;
        }
        private void ChangeShadowEffect(TextBox tb)
        {
            DropShadowEffect ds = new DropShadowEffect();
            // Blur and depth are each 5% of the font size, so at size 20 both are 1.0.
            ds.BlurRadius = tb.FontSize * 0.05;
            ds.Opacity = 0.5;
            ds.ShadowDepth = tb.FontSize * 0.05;
            tb.Effect = ds;

        }
    }
}
