/*
 * A serializable record pairing a SideViewType with an image index, describing one picture in a
 * road's side view.
 */
namespace RoadSectionDesign.Model
{
    using RoadSectionDesign.Helper;
    using System;

    /// <summary>
    /// 侧面示意图，存储路面侧面图的一些图片信息
    /// </summary>
    [Serializable]
    public class SideViewImage
    {
        public SideViewType SideViewType
        {
            get;
            set;
        }

        public int ImageIndex
        {
            get;
            set;
        }
    } 
}
