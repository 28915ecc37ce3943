/*
 * Converts between a WPF Color and a 4-byte array in A, R, G, B order, so that a stored color can
 * be rebuilt as a brush.
 */
using System.Windows.Media;

namespace RoadSectionDesign.Helper
{
    /// <summary>
    /// 颜色管理类
    /// </summary>
    public static class ColorManager
    {
        /// <summary>
        /// 根据存储的颜色信息得到颜色对象。
        /// </summary>
        /// <returns>颜色对象</returns>
        public static SolidColorBrush GetColor(byte[] colorByte)
        {
            // colorByte needs at least four bytes, with [0] as alpha: {255, 255, 0, 0} gives
            // opaque red.
            return new SolidColorBrush(Color.FromArgb(colorByte[0], colorByte[1], colorByte[2], colorByte[3]));
        }

        /// <summary>
        /// 获取颜色对象的颜色byte[]信息。
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static byte[] GetByte(Color color)
        {
            return new byte[4] { color.A, color.R, color.G, color.B };
        }
    }
}
