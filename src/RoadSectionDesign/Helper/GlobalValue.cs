/*
 * Holds application-wide state as static members: the current road section, registration and
 * licence flags, drawing scale and style settings, and a shared Random. Its methods locate
 * side-view images among the compiled resources through ImageSeeker and read an image's width from
 * its file name. They also copy or compare same-named properties between two objects by
 * reflection, and tile a faint watermark text over a canvas. Every value here is shared by all
 * callers, so a change made in one place is seen by every view that reads it.
 */
using CustomerCode.PublicClass;
using RoadSectionDesign.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls;

namespace RoadSectionDesign.Helper
{
    public static class GlobalValue
    {
        #region 属性
        /// <summary>
        /// 初始参数类实例
        /// </summary>
        public static RoadSection RoadSection { get; set; }//静态属性

        private static string regState = null;
        /// <summary>
        /// 是否已注册
        /// </summary>
        public static String RegState
        {
            get
            {
                // The state is fetched from SoftWareRegister only on the first read and then
                // cached; assigning null makes the next read fetch it again.
                if (regState == null)
                {
                    SoftWareRegister register = new SoftWareRegister();
                    regState = register.GetRegistedState();
                }
                return regState;
            }
            set { regState = value; }
        }
        /// <summary>
        /// 第一次打开注册码
        /// </summary>
        public static Boolean FirstRegisted = false;
        /// <summary>
        /// 设计图放大倍数
        /// </summary>
        public static double EleScale = 20;
        /// <summary>
        ///  设计横坐标默认长度
        /// </summary>
        public static double DefHeight = 400;
        /// <summary>
        /// 样式数量
        /// </summary>
        public static int StyleCount = 2;
        /// <summary>
        /// 原件、道路材料图片列表
        /// </summary>
        public static EleImageListObj EleImgListObj { get; set; }
        /// <summary>
        /// 当前细节样式信息
        /// </summary>
        public static CurrentDetailStyle CurDetailStyle { get; set; }
        /// <summary>
        /// 常规样式的参数
        /// </summary>
        public static GeneralStyleParameter GeneralStyleParameter { get; set; }
        /// <summary>
        /// 软件过期或者文件过期状态
        /// </summary>
        public static Boolean SoftwareLicense { get; set; }
        #endregion

        #region 方法
        /// <summary>
        /// 根据样式索引、目录顺序、侧视图类型获取一张侧视图。
        /// </summary>
        /// <param name="styleIndex">样式索引</param>
        /// <param name="svt">目录顺序</param>
        /// <param name="sideViewImgIndex">侧视图ID</param>
        /// <returns></returns>
        public static Image GetSideViewImage(int styleIndex, SideViewType svt, int sideViewImgIndex)
        {
            ImageSeeker imgSeeker = new ImageSeeker();
            // The folder is Images/Style{styleIndex}/SidesView/{svt}/{sideViewImgIndex}, which
            // ImageSeeker matches as a lower-cased substring of resource keys.
            List<Image> imgList = imgSeeker.GetImagesByFolderName(@"Images/Style" + styleIndex + "/SidesView/" + svt.ToString() + "/" + sideViewImgIndex);//根据样式索引和侧视图ID得到路径
            // If no resource matches, indexing the empty list throws ArgumentOutOfRangeException.
            return imgList[0];//因为当带左半幅的侧视图只有左半幅一张是1.jpg图片
        }
        /// <summary>
        /// 根据样式索引、目录顺序、侧视图类型获取侧视图宽度。
        /// </summary>
        /// <param name="styleIndex">样式索引</param>
        /// <param name="svt">目录顺序</param>
        /// <param name="sideViewImgIndex">侧视图ID</param>
        /// <returns></returns>
        public static double GetSideViewWidth(int styleIndex, SideViewType svt, int sideViewImgIndex)
        {
            ImageSeeker imgSeeker = new ImageSeeker();
            List<string> sourceList = new List<string>();
            sourceList = imgSeeker.GetFilePathsByFolderName(@"Images/Style" + styleIndex + "/SidesView/" + svt.ToString() + "/" + sideViewImgIndex);
            string filePath = sourceList[0];
            // The width is the last '-'-separated part of the file name before its first '.': a
            // key ending in /2-35.png gives "2-35", then "35", so 35 is returned.
            string widthText = filePath.Split('/').Last().Split('.').First().Split('-').Last();
            return Convert.ToDouble(widthText);
        }
        /// <summary>
        /// 实体之间属性复制
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        public static void CopyEty(object from, object to)
        {
            // The objects may be of different types: each public property of from gives its value
            // to the first property of to that has the same name.
            PropertyInfo[] property1 = from.GetType().GetProperties();
            PropertyInfo[] property2 = to.GetType().GetProperties();

            int cols2 = property2.Length;

            for (int i = 0; i < property1.Length; i++)
            {
                for (int j = 0; j < cols2; j++)
                {
                    if (property2[j].Name == property1[i].Name)
                    {
                        try
                        {
                            // A failed set is ignored and the next property is tried, for example
                            // on a read-only property or a mismatched type.
                            property2[j].SetValue(to, property1[i].GetValue(from, null), null);
                        }
                        catch { }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 比较两个实体除去字符串数组中规定属性的值是否相同
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="strArray"></param>
        /// <returns></returns>
        public static Boolean ComparaEty(object from, object to, String[] strArray)
        {
            // Values are compared by their ToString text, and names listed in strArray are
            // skipped. A null value differs from any non-null one.
            Boolean isSame = true;
            PropertyInfo[] property1 = from.GetType().GetProperties();
            PropertyInfo[] property2 = to.GetType().GetProperties();

            int cols2 = property2.Length;

            for (int i = 0; i < property1.Length; i++)
            {
                for (int j = 0; j < cols2; j++)
                {
                    // This loop only controls whether the body runs: the break makes it run
                    // once per pair of same-named properties, also when strArray is empty.
                    for (int n = 0; n <= strArray.Length; n++)
                    {
                        if (property2[j].Name == property1[i].Name)
                        {
                            try
                            {
                                if (Array.IndexOf(strArray, property2[j].Name) < 0)
                                {
                                    object value1 = property1[i].GetValue(from, null);
                                    object value2 = property2[j].GetValue(to, null);
                                    // Example: a double 2.0 and a string "2" count as equal,
                                    // because both convert to "2". Properties that exist on only
                                    // one of the objects are not compared.
                                    if (Convert.ToString(value1) != Convert.ToString(value2) || (value1 == null) != (value2 == null))
                                    {
                                        isSame = false;
                                    }
                                }
                            }
                            catch { }
                            break;
                        }
                    }
                }
            }
            // The result stays true when every compared pair matched or when the objects share no
            // property names.
            return isSame;
        }
        /// <summary>
        /// 设置公司水印
        /// </summary>
        /// <param name="canvus"></param>
        public static void SetCompanyLogo(Canvas canvus)
        {
            // Existing children are removed first, so calling this again after a resize redraws
            // the watermark instead of adding to it.
            canvus.Children.Clear();
            double w = canvus.ActualWidth;
            double h = canvus.ActualHeight;
            int dashW = 160;//水印宽度
            int dashH = 120;//水印高度
            // Only whole 160 by 120 cells are filled. A 500 by 300 canvas gives 3 by 2 cells, with
            // text at left 80, 240 and 400 and top 60 and 180. A canvas that has not been laid out
            // yet has size 0 and gets no text.
            int nWCnt = (int)w / dashW;
            int nHCnt = (int)h / dashH;
            for (int i = 0; i < nWCnt; i++)
            {
                for (int j = 0; j < nHCnt; j++)
                {
                    TextBlock tb = new TextBlock();
                    tb.Opacity = 0.09;
                    tb.Text = "BELLANEX\n示例软件";
                    tb.FontSize = 20;
                    tb.IsEnabled = false;
                    canvus.Children.Add(tb);
                    Canvas.SetLeft(tb, i * dashW + dashW / 2);
                    Canvas.SetTop(tb, j * dashH + dashH / 2);
                }
            }
            // The canvas stops taking mouse input, so it can lie over other controls without
            // blocking them.
            canvus.IsHitTestVisible = false;
        }
        #endregion

        #region 随机变量
        /// <summary>
        /// One Random instance shared by all callers, instead of a new one for each call.
        /// </summary>
        public static Random random = new Random();
        #endregion
    }
}
