using System.Collections.Generic;
using RoadSectionDesign.UserControls;

namespace RoadSectionDesign.Model
{
    /// <summary>
    /// Clone returns the interface type, so copies need no knowledge of the concrete class.
    /// IsGapAvailable is get-only, and callers cannot set it.
    /// </summary>
    public interface ImageDrawBehaviour
    {
        /// <summary>
        /// 克隆方法.
        /// </summary>
        /// <returns>克隆的图像实体.</returns>
        ImageDrawBehaviour Clone();

        /// <summary>
        /// 实现图像绘制
        /// </summary>
        /// <param name="uc">画布对象.</param>
        /// <param name="ImageList">图像数组对象.</param>
        /// <param name="pubDrawDetail">项目的页面配置.</param>
        /// <param name="priDrawDetail">断面的页面配置.</param>
        void PerformDrawImage(UC_ElementDrawer uc, List<EleImage> ImageList, PublicImgDrawDetail pubDrawDetail, PrivateImgDrawDetail priDrawDetail);

        /// <summary>
        /// 间距属性
        /// </summary>
        bool IsGapAvailable { get;}
    }
}
