/*
 * Holds the canvas position, stacking order and size of an item placed on a drawing canvas, and
 * applies them to a ContentControl through SetLayout. The values are only copied onto the control,
 * so later changes to the item need another SetLayout call.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using RoadSectionDesign.Helper;
using RoadSectionDesign.UserControls;

namespace RoadSectionDesign.Model
{
    [Serializable]
    public class InsertItem
    {
        #region 属性值
        /// <summary>
        /// 画布上的X坐标值
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// 画布的Y坐标值
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// 画布的Z坐标值，决定了在画布上的上下次序
        /// </summary>
        public int Z { get; set; }

        /// <summary>
        /// 画布中对象的宽度
        /// </summary>
        public double ContentWidth { get; set; }

        /// <summary>
        /// 画布中对象的高度
        /// </summary>
        public double ContentHeight { get; set; }
        #endregion

        #region 公有方法
        /// <summary>
        /// 给定一个画布可容纳的ContentControl对象，设置其相应的坐标值及大小
        /// </summary>
        /// <param name="cc"></param>
        public void SetLayout(ContentControl cc)
        {
            #region 设置画布属性值
            // Left and Top are attached Canvas properties and ZIndex is a Panel one, so they take
            // effect only while cc sits in a Canvas. A higher Z draws on top.
            Canvas.SetLeft(cc, X);
            Canvas.SetTop(cc, Y);
            Panel.SetZIndex(cc, Z);
            cc.Width = this.ContentWidth;
            cc.Height = this.ContentHeight;
            #endregion
        }
        #endregion

    }
}
