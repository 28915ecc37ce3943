/*
 * Holds the look of one road-section surface layer: its fill, border thicknesses, split-line
 * settings, height and opacity. It raises change events for height, opacity and the enable flag.
 * UpdateSurfaceStyle applies these settings to a WPF Border and Grid. CopyAtt, CopyEty and Clone
 * copy at three depths: CopyAtt copies two properties by reference, CopyEty copies every public
 * property through reflection, and Clone makes a full copy through binary serialization.
 */
using System;
using System.ComponentModel;
using System.Linq;
using RoadSectionDesign.Helper;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using RoadSectionDesign.Model;
using System.IO;
using System.Windows.Media.Imaging;
using RoadSectionDesign.UserControls;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace RoadSectionDesign.Model
{
    [Serializable]
    public class SurfaceStyle : ICloneable, INotifyPropertyChanged
    {
        //属性：显示否
        private bool isEnable;
        /// <summary>
        /// NonSerialized keeps subscribers out of Clone's serialized graph, so a clone starts with
        /// no handlers attached.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        public SurfaceType SurfaceType { get; set; }
        /// <summary>
        /// Name is derived from SurfaceType alone. The empty setter throws away any value written
        /// to it, including the one CopyEty writes.
        /// </summary>
        public string Name
        {
            get 
            {
                switch (this.SurfaceType)
                {
                    case SurfaceType.Asphalt:
                        return "沥青";
                    case SurfaceType.Earth:
                        return "泥土";
                    case SurfaceType.IsoBelt:
                        return "隔离带";
                    case SurfaceType.None:
                        return "无";
                    case SurfaceType.PaveMent:
                        return "人行道";
                    case SurfaceType.Water:
                        return "河水";
                    default:
                        return "无";
                }
            }
            set { }
        }
        [field: NonSerialized]
        public event myDelegate IsEnableChanged;
        /// <summary>
        /// The setter raises IsEnableChanged on every assignment, even when the value does not
        /// change. It never raises PropertyChanged.
        /// </summary>
        public bool IsEnable
        {
            get
            {
                return isEnable;
            }
            set
            {
                isEnable = value;
                if (this.IsEnableChanged != null)
                {
                    this.IsEnableChanged();
                }
            }
        }
        public double SplitLinesStrokeThickness { get; set; }
        /// <summary>
        /// UpdateSurfaceStyle reads this array as the left, top, right and bottom border thickness,
        /// so it must hold at least four elements.
        /// </summary>
        public double[] SurfaceThickness { get; set; }
        public byte[] SplitLinesColor { get; set; }
        public FillStyle FillStyle { get; set; }
        private double surfaceHeight;
        public double SurfaceHeight
        {
            get
            {
                return surfaceHeight;
            }
            set
            {
                // The value is clamped to the range 0 to 10: 12.5 is stored as 10 and -3 as 0. The
                // event still fires when the clamped value equals the old one.
                if (value < 0)
                    surfaceHeight = 0;
                else if (value > 10)
                    surfaceHeight = 10;
                else
                    surfaceHeight = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("SurfaceHeight"));
                }

            }
        }
        private double opacity;
        public double Opacity
        {
            get { return opacity; }
            // Unlike SurfaceHeight, this setter applies no range check.
            set
            {
                opacity = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Opacity"));
                }
            }
        }
        /// <summary>
        /// 指定图片的路径，在内存中调用时需定义
        /// </summary>
        public string IconPath { get; set; }

        /// <summary>
        /// The stroke array is stored by reference, so changes the caller makes to it later show up
        /// here. IsEnable and Opacity are assigned through their setters, but no handlers can be
        /// attached yet.
        /// </summary>
        public SurfaceStyle(FillStyle fillStyle, double surfaceHeight, double[] stroke, SurfaceType surfaceType)
        {
            this.IsEnable = true;
            this.SplitLinesStrokeThickness = 1.5;
            this.SurfaceThickness = stroke;
            this.SplitLinesColor = new byte[] { 255, 27, 27, 27 };
            this.Opacity = 1;
            this.IconPath = "pack://application:,,,/Images/UI/AttachElementIcon/SurFaceFill.png";
            this.FillStyle = fillStyle;
            this.SurfaceHeight = surfaceHeight;
            this.SurfaceType = surfaceType;
        }

        #region 方法
        /// <summary>
        /// The method replaces whatever child the border had with grid. The image brush tiles the
        /// fill image in absolute-unit tiles the size of FillStyle.Rect_.
        /// </summary>
        public void UpdateSurfaceStyle(Border border, Grid grid)
        {
            border.Background = ColorManager.GetColor(this.FillStyle.FillColor);
            border.BorderBrush = ColorManager.GetColor(this.FillStyle.StrokeColor);
            border.BorderThickness = new Thickness(SurfaceThickness[0], SurfaceThickness[1], SurfaceThickness[2],
                                 SurfaceThickness[3]);
            border.Opacity = this.Opacity;
            ImageBrush imageBrush = new ImageBrush();
            imageBrush.TileMode = TileMode.Tile;
            imageBrush.Stretch = Stretch.Fill;
            imageBrush.Viewport = this.FillStyle.Rect_;
            imageBrush.ViewportUnits = BrushMappingMode.Absolute;
            // An empty path leaves the brush without an image source, so the grid background draws
            // nothing. A null path passes this check, and the Uri constructor then throws.
            if (this.FillStyle.FillImagePath != string.Empty)
                imageBrush.ImageSource =
                        new BitmapImage(new Uri(this.FillStyle.FillImagePath, UriKind.RelativeOrAbsolute));
            grid.Background = imageBrush;
            border.Child = grid;
        }
        /// <summary>
        /// Only these two properties are copied. The FillStyle object is shared afterwards, so
        /// changes to its members show in both styles.
        /// </summary>
        public void CopyAtt(SurfaceStyle surfaceStyle)
        {
            this.SurfaceType = surfaceStyle.SurfaceType;
            this.FillStyle = surfaceStyle.FillStyle;    
        }
        /// <summary>
        /// Properties are matched by name in a nested loop. Because both arguments are
        /// SurfaceStyle, each property matches itself. Arrays and FillStyle are shared by
        /// reference. The setters run, so IsEnable and SurfaceHeight raise their events on the
        /// target.
        /// </summary>
        public static void CopyEty(SurfaceStyle from, SurfaceStyle to)
        {
            PropertyInfo[] fromProperty = from.GetType().GetProperties();
            PropertyInfo[] toProperty = to.GetType().GetProperties();
            int toPropertyCount = toProperty.Length;
            for (int i = 0, m = fromProperty.Length; i < m; i++)
            {
                //属性相等赋值
                for (int j = 0; j < toPropertyCount; j++)
                {
                    if (toProperty[j].Name != fromProperty[i].Name)
                    { continue; }
                    toProperty[j].SetValue(to, fromProperty[i].GetValue(from, null), null);
                    break;
                }
            }
        }
        #endregion
        #region ICloneable 成员

        public object Clone()
        {
            using (Stream objectStream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(objectStream, this);
                // Serialize leaves the stream at its end, so the position is reset before reading
                // back. Serialization needs every object reachable from the style, FillStyle
                // included, to be serializable.
                objectStream.Position = 0;
                return formatter.Deserialize(objectStream);
            }
        }

        #endregion
    }
}
