/*
 * Holds the look of an arrow (size, vertical position, fill brush, opacity and a hidden flag) and
 * converts it to and from a serializable copy, because the copy keeps the WPF SolidColorBrush only
 * as three color bytes. Serialize builds the copy from a live style, and Deserialize builds a new
 * style with a fresh brush.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace RoadSectionDesign.Model
{
    public class ArrowStyle
    {
        

        public double ArrowSize { get; set; }
        public SolidColorBrush Background { get; set; }
        public double YLocation { get; set; }
        public double BackgroundOpacity { get; set; }
        public bool IsHide { get; set; }

        public SerializeArrowStyle Serialize()
        {
            return new SerializeArrowStyle(this);
        }
    
    }
    [Serializable]
    public class SerializeArrowStyle
    {
        public SerializeArrowStyle(ArrowStyle aSty)
        {
            this.ArrowSize = aSty.ArrowSize;
            this.YLocation = aSty.YLocation;
            this.BackgroundOpacity = aSty.BackgroundOpacity;
            this.IsHide = aSty.IsHide;
            // Only R, G and B are stored, not the brush's alpha or Opacity, so Background must be
            // non-null at this point.
            this.BackgroundList = new byte[] { aSty.Background.Color.R, aSty.Background.Color.G, aSty.Background.Color.B };

        }

        public double ArrowSize { get; set; }
        public byte[] BackgroundList { get; set; }
        public double YLocation { get; set; }
        public double BackgroundOpacity { get; set; }
        public bool IsHide { get; set; }

        public ArrowStyle Deserialize()
        {
            ArrowStyle aSty = new ArrowStyle();
            aSty.ArrowSize = this.ArrowSize;
            aSty.YLocation = this.YLocation;
            aSty.BackgroundOpacity = this.BackgroundOpacity;
            aSty.IsHide = this.IsHide;
            // BackgroundList needs at least three bytes. The new brush's opacity is then set from
            // BackgroundOpacity, which is how transparency survives a round trip.
            aSty.Background = new SolidColorBrush() { Color = Color.FromRgb(BackgroundList[0], BackgroundList[1], BackgroundList[2]) };
            aSty.Background.Opacity = this.BackgroundOpacity;
            return aSty;
        }
    }
}
