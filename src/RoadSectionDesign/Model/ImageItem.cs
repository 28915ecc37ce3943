using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RoadSectionDesign.Model
{[Serializable]
    public class ImageItem : InsertItem
    {
        /// <summary>
        /// 图片像素值
        /// </summary>
        byte[] _pixls;
        /// <summary>
        /// 图片高度
        /// </summary>
        int _height;
        /// <summary>
        /// 图片宽度
        /// </summary>
        int _width;
        /// <summary>
        /// 图片像素值跨距
        /// </summary>
        int _stride;
        /// <summary>
        /// 每个像素所占的字节数
        /// </summary>
        int _bytePerPixel;
        double _dpix;
        double _dpiy;
        string _format;
        public string Format
        {
            get { return _format; }
            set { _format = value; }
        }
        public double Dpiy
        {
            get { return _dpiy; }
            set { _dpiy = value; }
        }
        public double Dpix
        {
            get { return _dpix; }
            set { _dpix = value; }
        }
        public int Height
        {
            get { return _height; }
        }
        public int Width
        {
            get { return _width; }
        }
        public int Stride
        {
            get { return _stride; }
        }
        public byte[] Pixels
        {
            get { return _pixls; }
            set { _pixls = value; }
        }
        public int BytePerPixel
        {
            get { return _bytePerPixel; }
        }
        /// <summary>
        /// Captures the raw pixels so the image can be serialized; the stride assumes no row
        /// padding and a whole number of bytes per pixel.
        /// </summary>
        public ImageItem(BitmapSource image)
        {
            _width = image.PixelWidth;
            _height = image.PixelHeight;
            // Formats below 8 bits per pixel give 0 here.
            _bytePerPixel = image.Format.BitsPerPixel / 8;
            _stride = _width * _bytePerPixel;
            _pixls = new byte[_stride * _height];
            _dpix = image.DpiX;
            _dpiy = image.DpiY;
            _format = image.Format.ToString();
            image.CopyPixels(_pixls, _stride, 0);
        }
        public byte[] GetPixel(int x, int y)
        {
            byte[] result = null;
            // x is the row and y the column. Out-of-range coordinates return null.
            if (x < Height && y < Width && x >= 0 && y >= 0)
            {
                int start = Stride * x + y * BytePerPixel;
                result = new byte[BytePerPixel];
                for (int i = 0; i < BytePerPixel; i++)
                {
                    result[i] = Pixels[start + i];
                }
            }
            return result;
        }
        public void SetPixel(byte[] pixel, int x, int y)
        {
            // Writes only within bounds and only when the pixel length matches BytePerPixel;
            // otherwise it does nothing.
            int start = Stride * x + y * BytePerPixel;
            if (x < Height && y < Width && x >= 0 && y >= 0 && pixel.Length == BytePerPixel)
            {
                for (int i = 0; i < BytePerPixel; i++)
                {
                    Pixels[start + i] = pixel[i];
                }
            }
        }

        public BitmapSource ToBitmapSource(double dpix, double dpiy, PixelFormat format, BitmapPalette palette = null)
        {
            return BitmapSource.Create(
                     Width, Height, dpix,
                     dpiy, format, palette,
                     Pixels, Stride);

        }
        public BitmapSource ToBitmapSource()
        {
            return BitmapSource.Create(
                     Width, Height, _dpix,
                     _dpiy, GetFormat(), null,
                     Pixels, Stride);
        }
        /// <summary>
        /// Recovers the format by looking up the saved name as a PixelFormats property; a name with
        /// no matching property fails here.
        /// </summary>
        private PixelFormat GetFormat()
        {
            Type targetType = typeof(PixelFormats);
            System.Reflection.PropertyInfo mInfo = targetType.GetProperty(Format);
            PixelFormat format = (PixelFormat)mInfo.GetValue(null, null);
            return format;
        }

    }
}
