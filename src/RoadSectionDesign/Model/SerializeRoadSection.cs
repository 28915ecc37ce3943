/*
 * Holds a saved road section (its elements, input parameters, side views, dimension and arrow
 * settings) and converts it to the SerializeRoadSection_Ver2100 form. ConvertToVer2100 first
 * prepares every element, then hands the same element list to the new object, copies the remaining
 * members through GlobalValue.CopyEty, and overwrites style, canvas height, insert items,
 * side-view heights and dimension style with fresh values.
 */
namespace RoadSectionDesign.Model
{
    using RoadSectionDesign.Helper;
    using System;
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Xml.Serialization;

    /// <summary>
    /// 序列化对象
    /// </summary>
    [Serializable]
    public class SerializeRoadSection
    {
        public List<SectionElement> EleList = new List<SectionElement>();

        public RoadInputPara RoadInputPara
        {
            get;
            set;
        }

        public SideViewsItem LeftSideViewItem
        {
            get;
            set;
        }

        public SideViewsItem RightSideViewItem
        {
            get;
            set;
        }

        public DimListSerializer dimSerializer
        {
            get;
            set;
        }

        public DimStyle dimStyle
        {
            get;
            set;
        }

        public int[] StyleIndexList
        {
            get;
            set;
        }

        public SerializeArrowStyle arrowStyle
        {
            get;
            set;
        }

        public SerializeRoadSection_Ver2100 ConvertToVer2100()
        {
            SerializeRoadSection_Ver2100 ret = new SerializeRoadSection_Ver2100();
            // InitDrawManagerList runs again after SetDefaultValue, so the list it builds sees the
            // default values.
            foreach (SectionElement element in this.EleList)
            {
                element.InitDrawManagerList();
                element.SetDefaultValue();
                element.InitDrawManagerList();
            }
            // This assigns the reference, so the old and new objects share one element list rather
            // than copies.
            ret.EleList = this.EleList;
            GlobalValue.CopyEty(this, ret);
            ret.StylePara = new GeneralStyleParameter(0, 0);
            ret.SectionCanvasHeight = GlobalValue.DefHeight;
            ret.InsertItems = new List<InsertItem>();//转移旧版本数据时,暂时不能保存文本框中的数据,故先不保存

            // These calls dereference ret's side view items, so both must be non-null here; their
            // heights are then fixed at 1515 whatever was copied.
            ret.LeftSideViewItem.InitSideViewImageList();
            ret.LeftSideViewItem.TotalHeight = 1515;
            ret.RightSideViewItem.InitSideViewImageList();
            ret.RightSideViewItem.TotalHeight = 1515;

            ret.dimStyle = new RoadSectionDesign.Model.DimStyle();

            return ret;
        }
    }
}
