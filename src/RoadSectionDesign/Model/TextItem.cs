/*
 * Stores an editable text label's content, font and colour alongside the canvas layout it inherits
 * from InsertItem, and converts between it and a WPF TextBox. CreateTextBox builds a transparent,
 * borderless, wrapping box from the fields, and GetTextItemFromTextBox reads the text settings
 * back. Bold, italic and shadow are kept as flags.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using RoadSectionDesign.Helper;
using RoadSectionDesign.UserControls;

namespace RoadSectionDesign.Model
{
    [Serializable]
    public class TextItem : InsertItem
    {
        #region 属性值
        public string Text { get; set; }    //文字内容
        public double FontSize { get; set; }        //文字大小
        /// <summary>
        /// Colour as a byte array, turned into a brush by ColorManager.GetColor and read back with
        /// ColorManager.GetByte.
        /// </summary>
        public byte[] ForeColor { get; set; }   //文字颜色
        public string FontFamily { get; set; }  //字体类型
        public bool FontWeight { get; set; }    //字体粗细
        public bool FontStyle { get; set; }     //字体样式
        public bool IsShadowed { get; set; }    //是否有阴影效果
        #endregion

        #region 构造函数
        /// <summary>
        /// Defaults for a newly inserted label; the layout fields from InsertItem stay at 0.
        /// </summary>
        public TextItem()
        {
            this.Text = "可编辑文本";
            this.FontSize = 16;
            this.ForeColor = new byte[] { 255, 60, 60, 60 };
            this.FontFamily = "微软雅黑";
            this.FontWeight = false;
            this.FontStyle = false;
            this.IsShadowed = false;
        }

        public TextItem(string text, double fontSize, byte[] color, string fontFamily,
            bool fontWeight, bool fontStyle, bool isShadowed)
        {
            this.Text = text;
            this.FontSize = fontSize;
            this.ForeColor = color;
            this.FontFamily = fontFamily;
            this.FontWeight = fontWeight;
            this.FontStyle = fontStyle;
            this.IsShadowed = isShadowed;
        }
        #endregion

        #region 公有方法
        public TextBox CreateTextBox()
        {
            TextBox tbText = new TextBox();
            tbText.Text = this.Text;
            tbText.FontSize = this.FontSize;
            // The stored name becomes a new FontFamily. Bold and italic are set only when their
            // flags are true; otherwise the box keeps its own defaults.
            tbText.FontFamily = new FontFamily(this.FontFamily);

            if (this.FontWeight)
                tbText.FontWeight = FontWeights.Bold;

            if (this.FontStyle)
                tbText.FontStyle = FontStyles.Italic;

            tbText.Foreground = ColorManager.GetColor(this.ForeColor);

            #region 设置属性
            tbText.TextWrapping = TextWrapping.Wrap;
            tbText.Background = new SolidColorBrush(Colors.Transparent);
            tbText.BorderBrush = new SolidColorBrush(Colors.Transparent);
            tbText.BorderThickness = new Thickness(0);
            #endregion

            return tbText;
        }

        /// <summary>
        /// 根据TextBox的属性值获得TextItem 
        /// </summary>
        /// <param name="tb"></param>
        /// <returns></returns>
        public static TextItem GetTextItemFromTextBox(TextBox tb)
        {
            // Starts from the defaults, so IsShadowed stays false and the layout fields stay 0.
            // Only the text, size, colour, family, weight and style are read.
            TextItem ti = new TextItem();
            ti.Text = tb.Text;
            ti.FontSize = tb.FontSize;
            // Foreground must be a SolidColorBrush: the as cast gives null for other brushes, and
            // .Color then throws.
            ti.ForeColor = ColorManager.GetByte((tb.Foreground as SolidColorBrush).Color);
            ti.FontFamily = tb.FontFamily.ToString();
            // Any weight other than Normal counts as bold, so SemiBold comes back as Bold after a
            // CreateTextBox round trip. Likewise, any non-Normal style such as Oblique returns as
            // Italic.
            if (tb.FontWeight == FontWeights.Normal)
            {
                ti.FontWeight = false;
            }
            else
            {
                ti.FontWeight = true;
            }

            if (tb.FontStyle == FontStyles.Normal)
            {
                ti.FontStyle = false;
            }
            else
            {
                ti.FontStyle = true;
            }
            return ti;
        }
        #endregion
    }
}
