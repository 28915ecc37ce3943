/*
 * Keeps a bitmap as plain fields (pixel bytes, size, stride, DPI, format name and, for indexed
 * images, an ARGB palette) so it can be serialized with other inserted items, and rebuilds a
 * BitmapSource from them. GetPixel and SetPixel read and write single pixels in place by row and
 * column. The parameterless ToBitmapSource restores the stored format and palette, while the
 * overload takes them from the caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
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
        /// <summary>
        /// Holds the name from PixelFormat.ToString, which GetFormat resolves back to a format.
        /// </summary>
        string _format;
        /// <summary>
        /// 索引格式图片的调色板，每个颜色依次存A、R、G、B；旧文件中没有
        /// </summary>
        [OptionalField]
        byte[] _palette;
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
        /// Captures the raw pixels, and the palette of an indexed image, so the image can be
        /// serialized; the stride assumes no row padding.
        /// </summary>
        public ImageItem(BitmapSource image)
        {
            _width = image.PixelWidth;
            _height = image.PixelHeight;
            // This is integer division, so formats with fewer than 8 bits per pixel give 0 here.
            _bytePerPixel = image.Format.BitsPerPixel / 8;
            // Bits are rounded up to whole bytes. A 3-pixel-wide 32-bit row is (96 + 7) / 8 = 12
            // bytes, and a 10-pixel 1-bit row is (10 + 7) / 8 = 2 bytes.
            _stride = (_width * image.Format.BitsPerPixel + 7) / 8;
            _pixls = new byte[_stride * _height];
            _dpix = image.DpiX;
            _dpiy = image.DpiY;
            _format = image.Format.ToString();
            if (image.Palette != null)
            {
                // Each palette entry takes four bytes, so 256 colors take 1024 bytes.
                _palette = new byte[image.Palette.Colors.Count * 4];
                for (int i = 0; i < image.Palette.Colors.Count; i++)
                {
                    Color c = image.Palette.Colors[i];
                    _palette[i * 4] = c.A;
                    _palette[i * 4 + 1] = c.R;
                    _palette[i * 4 + 2] = c.G;
                    _palette[i * 4 + 3] = c.B;
                }
            }
            // Copies every row into _pixls using the same stride that ToBitmapSource later passes
            // to BitmapSource.Create.
            image.CopyPixels(_pixls, _stride, 0);
        }
        public byte[] GetPixel(int x, int y)
        {
            byte[] result = null;
            // x is the row and is checked against Height, while y is the column and is checked
            // against Width. A position out of range returns null.
            if (x < Height && y < Width && x >= 0 && y >= 0)
            {
                // For example, in a 32-bit image with a 12-byte stride, row 1, column 2 starts at
                // 12 * 1 + 2 * 4 = 20.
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
            int start = Stride * x + y * BytePerPixel;
            // Nothing is written when the position is out of range or the array's length differs
            // from BytePerPixel.
            if (x < Height && y < Width && x >= 0 && y >= 0 && pixel.Length == BytePerPixel)
            {
                for (int i = 0; i < BytePerPixel; i++)
                {
                    Pixels[start + i] = pixel[i];
                }
            }
        }

        /// <summary>
        /// Ignores the stored DPI, format and palette, so the caller's format must fit the stored
        /// stride and pixel data.
        /// </summary>
        public BitmapSource ToBitmapSource(double dpix, double dpiy, PixelFormat format, BitmapPalette palette = null)
        {
            return BitmapSource.Create(
                     Width, Height, dpix,
                     dpiy, format, palette,
                     Pixels, Stride);

        }
        public BitmapSource ToBitmapSource()
        {
            BitmapPalette palette = null;
            // This is null for non-indexed images and for items read from files saved before the
            // palette field existed.
            if (_palette != null)
            {
                List<Color> colors = new List<Color>();
                for (int i = 0; i < _palette.Length; i += 4)
                    colors.Add(Color.FromArgb(_palette[i], _palette[i + 1], _palette[i + 2], _palette[i + 3]));
                palette = new BitmapPalette(colors);
            }
            return BitmapSource.Create(
                     Width, Height, _dpix,
                     _dpiy, GetFormat(), palette,
                     Pixels, Stride);
        }
        private PixelFormat GetFormat()
        {
            Type targetType = typeof(PixelFormats);
            // Looks up the static PixelFormats property named by Format. A name with no such
            // property leaves mInfo null, and GetValue then throws.
            System.Reflection.PropertyInfo mInfo = targetType.GetProperty(Format);
            return (PixelFormat)mInfo.GetValue(null, null);
        }

    }
}
