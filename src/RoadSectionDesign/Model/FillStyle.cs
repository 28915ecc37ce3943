/*
 * Describes how a surface is filled: fill and stroke colors as byte arrays, an optional texture
 * image from the application's Images/Fill resources, and a rectangle. TextureName maps the
 * texture file name back to a display label.
 */
using System;
using System.Windows;

namespace RoadSectionDesign.Model
{ [Serializable]
    public class FillStyle
    {
        public byte[] FillColor { get; set; }
        public byte[] StrokeColor { get; set; }

        string fillImagePath;
        public string FillImagePath
        {
            get { return fillImagePath; }
            // A bare name is expanded. For example, "Wood" becomes the pack URI ending in
            // /Images/Fill/Wood.png. An empty string stays empty and means no texture.
            set
            {
                if (value != "")
                    fillImagePath = "pack://application:,,,/Images/Fill/" + value + ".png";
                else
                    fillImagePath = "";
            }
        }
        public FillStyle(byte[] fillColor, byte[] strokeColor, string fillImagePath_)
        {
            this.FillColor = fillColor;
            this.StrokeColor = strokeColor;
            this.FillImagePath = fillImagePath_;
            // The rectangle starts at the origin and is 200 by 200.
            this.Rect_ = new Rect(0, 0, 200, 200);
        }
        public Rect Rect_ { get; set; }


        public string TextureName
        {
            get
            {
                // The substring tests run in this order and the first match wins. With no texture
                // or an unlisted name, the label is "--".
                if (FillImagePath.Contains("AsphaltDark")) { return "黑色沥青"; }
                else if (FillImagePath.Contains("AsphaltRed")) { return "红色沥青"; }
                else if (FillImagePath.Contains("AsphaltGreen")) { return "绿色沥青"; }
                else if (FillImagePath.Contains("BrickGray")) { return "灰色砖块"; }
                else if (FillImagePath.Contains("BrickRed")) { return "红色砖块"; }
                else if (FillImagePath.Contains("StoneDark")) { return "深色石块"; }
                else if (FillImagePath.Contains("StoneLight")) { return "浅色石块"; }
                else if (FillImagePath.Contains("Wood")) { return "木纹"; }
                else if (FillImagePath.Contains("Cement")) { return "水泥"; }
                else if (FillImagePath.Contains("Earth")) { return "泥土"; }
                else if (FillImagePath.Contains("Water")) { return "河水"; }
                else { return "--"; }
            }

        }


    }

}
