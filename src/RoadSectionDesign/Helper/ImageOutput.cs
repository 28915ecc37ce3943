/*
 * Renders a Canvas or any Visual into a bitmap at a raised DPI, then asks the user for a file name
 * in a save dialog. The bitmap is written with an encoder chosen from the file extension. IsSaved
 * records whether the dialog was confirmed; when it is cancelled, nothing is written.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RoadSectionDesign.Helper
{
    class ImageOutput
    {
        /// <summary>
        /// IsSaved is true when the user confirmed the last dialog; callers read it after the call.
        /// </summary>
        public bool IsSaved = false;
        /// <summary>
        /// Only the Canvas overload uses this field. WPF layout units are 1/96 inch, so pixel sizes
        /// are scaled by dpi / 96.
        /// </summary>
        public int dpi = 300;

        /// <summary>
        /// 将控件输出为图片。
        /// </summary>
        /// <param name="control">控件</param>
        public void GetImageFromControl(Canvas control)
        {
            //得到控件长宽并转换为dpi表示的长宽
            RenderTargetBitmap bmp = new RenderTargetBitmap((Int32)control.ActualWidth * dpi / 96, (Int32)control.ActualHeight * dpi / 96, dpi, dpi, PixelFormats.Pbgra32);
            // Example: an 800 by 600 canvas at 300 dpi gives 800 * 300 / 96 = 2500 by 1875 pixels.
            // The size is cut to a whole number before scaling.
            bmp.Render(control);
            string filePath = "";
            //获取保存路径
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "PNG文件(*.png)|*.png|JPG文件(*.jpg)|*.jpg|BMP文件(*.bmp)|*.bmp|GIF文件(*.gif)|*.gif|TIF文件(*.tif)|*.tif";
            // GlobalValue.RoadSection and its RoadInputPara must be set before export, and the
            // road name becomes the suggested file name.
            if (GlobalValue.RoadSection.RoadInputPara.Name != null)
                dialog.FileName = GlobalValue.RoadSection.RoadInputPara.Name;//默认文件名
            dialog.DefaultExt = ".png";//默认后缀名
            // IsSaved is reset before each dialog, so a cancelled dialog leaves it false even
            // after an earlier successful save.
            IsSaved = false;
            if (dialog.ShowDialog() == true)
            {
                IsSaved = true;
                filePath = dialog.FileName;
            }
            //写出文件
            if (IsSaved)
            {
                //生成文件
                string extension = Path.GetExtension(filePath);
                BitmapEncoder encoder = null;
                // The encoder is chosen by the extension in any case; ".jpeg" and ".tiff" are
                // taken too.
                switch (extension.ToLowerInvariant())
                {
                    case ".jpg":
                    case ".jpeg":
                        encoder = new JpegBitmapEncoder();
                        break;
                    case ".png":
                        encoder = new PngBitmapEncoder();
                        break;
                    case ".bmp":
                        encoder = new BmpBitmapEncoder();
                        break;
                    case ".gif":
                        encoder = new GifBitmapEncoder();
                        break;
                    case ".tif":
                    case ".tiff":
                        encoder = new TiffBitmapEncoder();
                        break;
                    default:
                        // Any other extension, such as .txt typed by the user, throws after the
                        // dialog has closed, with IsSaved already true.
                        throw new InvalidOperationException();
                }
                encoder.Frames.Add(BitmapFrame.Create(bmp));
                // File.Create replaces any existing file at that path.
                using (Stream stream = System.IO.File.Create(filePath))
                {
                    encoder.Save(stream);
                }
            }
        }

        /// <summary>
        /// 将控件输出为图片。
        /// </summary>
        /// <param name="visual">控件</param>
        public void GetImageFromControl(int x, int y, Visual visual)
        {
            //得到控件长宽并转换为dpi表示的长宽
            RenderTargetBitmap bmp = new RenderTargetBitmap(x * 300 / 96, y * 300 / 96, 300, 300, PixelFormats.Pbgra32);
            // This overload always renders at 300 dpi from the size x by y given in layout units,
            // whatever the dpi field holds, and it suggests no file name.
            bmp.Render(visual);
            string filePath = "";
            //获取保存路径
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "PNG文件(*.png)|*.png|JPG文件(*.jpg)|*.jpg|BMP文件(*.bmp)|*.bmp|GIF文件(*.gif)|*.gif|TIF文件(*.tif)|*.tif";
            dialog.DefaultExt = ".png";//默认后缀名
            IsSaved = false;
            if (dialog.ShowDialog() == true)
            {
                IsSaved = true;
                filePath = dialog.FileName;
            }

            //写出文件
            if (IsSaved)
            {
                //生成文件
                string extension = Path.GetExtension(filePath);
                BitmapEncoder encoder = null;
                // Maps extensions to encoders the same way as the Canvas overload, including .jpeg
                // and .tiff.
                switch (extension.ToLowerInvariant())
                {
                    case ".jpg":
                    case ".jpeg":
                        encoder = new JpegBitmapEncoder();
                        break;
                    case ".png":
                        encoder = new PngBitmapEncoder();
                        break;
                    case ".bmp":
                        encoder = new BmpBitmapEncoder();
                        break;
                    case ".gif":
                        encoder = new GifBitmapEncoder();
                        break;
                    case ".tif":
                    case ".tiff":
                        encoder = new TiffBitmapEncoder();
                        break;
                    default:
                        throw new InvalidOperationException();
                }
                encoder.Frames.Add(BitmapFrame.Create(bmp));
                using (Stream stream = System.IO.File.Create(filePath))
                {
                    encoder.Save(stream);
                }
            }
        }
    }
}
