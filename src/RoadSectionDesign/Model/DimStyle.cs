/*
 * Holds the serializable settings for drawing dimension annotations: font, line thickness, slant
 * tick lengths, separator line heights, margins, label distance and color. The font is kept as a
 * family name string and turned into a WPF FontFamily on demand, so the object holds only plain
 * values.
 */
using System;
using System.Windows.Media;

namespace RoadSectionDesign.Model
{
    [Serializable]
    public class DimStyle
    {
        /// <summary>
        /// 字体名
        /// </summary>
        public string FontFamily { get; set; }

        /// <summary>
        /// Builds a new FontFamily from the stored name on every call.
        /// </summary>
        public System.Windows.Media.FontFamily _Fontfamily()
        {
            return new System.Windows.Media.FontFamily(FontFamily);
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        public double _Fontsize { get; set; }

        public double LineStrokeThickNess { get; set; }
        public double slantLengthX { get; set; }
        public double slantLengthY { get; set; }
        public double SeparateLineHeightUp { get; set; }
        public double SeparateLineHeightDown { get; set; }

        public double UpMargin { get; set; }
        public double DownMargin { get; set; }
        public double LabelDistance { get; set; }
        public bool ShowUnit { get; set; }

        /// <summary>
        /// Kept as raw bytes, and both constructors supply four of them.
        /// </summary>
        public byte[] Color { get; set; }

        /// <summary>
        /// dimpanel上下总高度
        /// </summary>
        public double DimHeight
        {
            // With the constructor defaults this is 30 + 20 = 50.
            get { return UpMargin + DownMargin; }
        }

        public DimStyle()
        {
            this.FontFamily = "方正姚体";
            this.LabelDistance = 1;
            this._Fontsize = 18;
            this.LineStrokeThickNess = 1.5;
            this.ShowUnit = false;
            this.Color = new byte[4] { 255, 57, 57, 57 };

            this.UpMargin = 30;
            this.DownMargin = 20;
            this.SeparateLineHeightUp = 9;
            this.SeparateLineHeightDown = 6;

            this.slantLengthX = 3.5;
            this.slantLengthY = 4.5;
        }
        /// <summary>
        /// Unlike the parameterless constructor, this one starts LabelDistance at 0. Margins,
        /// separator heights and slant lengths get the same fixed values in both constructors.
        /// </summary>
        public DimStyle(System.Windows.Media.FontFamily _fontfamily, double _fontsize, double lineStrokeThickNes, bool ShowUnit, byte[] color)
        {
            // Only the family name string is kept, and _Fontfamily rebuilds the object from it.
            this.FontFamily = _fontfamily.ToString();
            this._Fontsize = _fontsize;
            this.LineStrokeThickNess = lineStrokeThickNes;
            this.ShowUnit = ShowUnit;
            this.Color = color;

            this.UpMargin = 30;
            this.DownMargin = 20;
            this.SeparateLineHeightUp = 9;
            this.SeparateLineHeightDown = 6;
            this.LabelDistance = 0;
            this.slantLengthX = 3.5;
            this.slantLengthY = 4.5;
        }
    }
}
