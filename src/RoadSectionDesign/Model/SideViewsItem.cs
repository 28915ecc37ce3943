/*
 * Holds the settings of one side view (its type, width, height, retreat and render direction) and
 * a per-style table of render images. The height and retreat setters clamp their input and then
 * raise PropertyChanged. The event is marked NonSerialized, so handlers are not serialized with
 * the object. The constructor builds the image table through InitSideViewImageList, and both
 * lookup methods depend on it. They search the table for the entry whose type matches the current
 * SideViewType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RoadSectionDesign.Helper;

namespace RoadSectionDesign.Model
{
    /// <summary>
    /// 含路肩墙绿化带侧视图设置
    /// </summary>
    [Serializable]
    public class SideViewsItem : INotifyPropertyChanged
    {
        /// <summary>
        /// 侧视图高度
        /// </summary>
        private double sVHeight;
        /// <summary>
        /// 属性变更通知
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 侧视图类型
        /// </summary>
        public SideViewType SideViewType { get; set; }
        //<summary>
        //侧视图背景动画高度
        //</summary>
        public double TotalHeight { get; set; }
        /// <summary>
        /// 设施宽度
        /// </summary>
        public double SVWidth { get; set; }
        /// <summary>
        /// 侧视图高度（MinHeight 到 MaxHeight 间）
        /// </summary>
        public double SVHeight
        {
            get
            {
                return sVHeight;
            }
            set
            {
                // Clamps against the bounds in force at the time of the set; with defaults 0 and
                // 15, setting 20 stores 15 and setting -3 stores 0. Changing MinHeight or
                // MaxHeight later does not re-clamp the stored value.
                if (value > MaxHeight)
                {
                    sVHeight = MaxHeight;
                }
                else if (value < MinHeight)
                {
                    sVHeight = MinHeight;
                }
                else
                {
                    sVHeight = value;
                }
                // Raised after every set, even when the value was clamped or did not change.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SVHeight"));
                }
            }
        }
        /// <summary>
        /// 侧视图高度上限
        /// </summary>
        public double MaxHeight { get; set; }
        /// <summary>
        /// 侧视图高度下限
        /// </summary>
        public double MinHeight { get; set; }
        /// <summary>
        /// 侧视图后退高度
        /// </summary>
        double retreat;
        public double Retreat
        {
            get
            {
                return retreat;
            }
            set
            {
                // Unlike height, retreat uses fixed bounds 0 to 15, so 16 stores 15.
                if (value < 0)
                    retreat = 0;
                else if (value > 15)
                    retreat = 15;
                else
                    retreat = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Retreat"));
                }
            }
        }
        /// <summary>
        /// 渲染方向
        /// </summary>
        public HorizontalDirection SideViewDirection { get; set; }
        #region ----侧视图图像渲染相关定义及方法----
        /// <summary>
        /// 获得特征值匹配此方案的图像列表
        /// </summary>
        private List<List<SideViewImage>> SideViewImageList { get; set; }
        /// <summary>
        /// 初始化侧视图图像渲染
        /// </summary>
        public void InitSideViewImageList()
        {
            // Replaces any existing table, so image indices chosen earlier are lost.
            SideViewImageList = new List<List<SideViewImage>>();
            for (int i = 0; i < GlobalValue.StyleCount; i++)
            {
                List<SideViewImage> list = new List<SideViewImage>();
                // Adds one entry per defined SideViewType, each starting at image index 0.
                foreach (SideViewType type in Enum.GetValues(typeof(SideViewType)))
                {
                    SideViewImage image = new SideViewImage();
                    image.SideViewType = type;
                    image.ImageIndex = 0;
                    list.Add(image);
                }
                SideViewImageList.Add(list);
            }
        }
        /// <summary>
        /// 获得指定样式当前侧视图的渲染图片
        /// </summary>
        /// <param name="StyleIndex"></param>
        /// <returns></returns>
        public SideViewImage GetCurrentSideViewImage(int StyleIndex)
        {
            // StyleIndex must be from 0 to GlobalValue.StyleCount minus 1, or the indexer throws.
            // The returned entry is the one held in the table, so changing its ImageIndex changes
            // what GetSelectedImageIndex reports.
            foreach (var item in SideViewImageList[StyleIndex])
            {
                if (item.SideViewType == SideViewType)
                    return item;
            }
            // Reached only if SideViewType holds a value outside the enum's defined members.
            return null;
        }
        /// <summary>
        /// 获得指定样式当前侧视图的渲染图片索引
        /// </summary>
        /// <param name="StyleIndex"></param>
        /// <returns></returns>
        public int GetSelectedImageIndex(int StyleIndex)
        {
            foreach (var item in SideViewImageList[StyleIndex])
            {
                if (item.SideViewType == SideViewType)
                    return item.ImageIndex;
            }
            // Gives the same 0 that a fresh entry starts with.
            return 0;
        }
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public SideViewsItem()
        {
            // Assigns the backing fields directly, so no event fires and no clamping applies
            // during construction.
            sVHeight = 1;
            MinHeight = 0;
            MaxHeight = 15;
            retreat = 2;
            TotalHeight = 1515;
            // Without this call, both lookup methods would fail on a null list.
            InitSideViewImageList();
        }
    }
}
