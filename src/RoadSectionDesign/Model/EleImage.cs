/*
 * Describes one drawable picture of an attached element and builds its resource pack URIs from its
 * style, element type and sequence number. EleImageListObj wraps a list of these entries and
 * filters it by style and type, and optionally by sequence number. Each query returns a new list,
 * which is empty when nothing matches.
 */
using System;
using System.Collections.Generic;

using RoadSectionDesign.Helper;

namespace RoadSectionDesign.Model
{
    /// <summary>
    /// 元素所绘制的图片
    /// </summary>
    [Serializable]
    public class EleImage
    {
        #region 属性值
        /// <summary>
        /// 图片对象的编号
        /// </summary>
        public int SequenceNo { get; set; }

        /// <summary>
        /// The enum name of this value is a folder segment in ImagePath. With "In" and "Out"
        /// removed, it is also the file name in IconPath.
        /// </summary>
        public AttachEleType AttachEleType { get; set; }

        /// <summary>
        /// 图片名称
        /// </summary>
        public string ImgName { get; set; }

        /// <summary>
        /// 图片所在的样式编号
        /// </summary>
        public int Style { get; set; }

        /// <summary>
        /// 图片的宽度
        /// </summary>
        public double ImgWidth { get; set; }

        /// <summary>
        /// 图片绘制的偏差值
        /// </summary>
        public double Offset { get; set; }

        /// <summary>
        /// 草图的编号
        /// </summary>
        public int SketchNo { get; set; }

        /// <summary>
        /// 图片位置相应的绝对路径
        /// </summary>
        public string ImagePath
        {
            get
            {
                // The URI is built from Style, the AttachEleType name and SequenceNo. For example,
                // Style 2 with sequence 5 gives .../Style2/ElementImage/<type name>/5.png.
                return "pack://application:,,,/Images/Style" + Style + "/ElementImage/" + AttachEleType.ToString() + "/"
                    + SequenceNo.ToString() + ".png";
            }
            set
            {

            }
        }

        public string IconPath
        {
            get
            {
                #region 获得图片路径
                string filename = AttachEleType.ToString();
                // Replace removes every occurrence anywhere in the name, so two type names that
                // differ only by an In or Out part map to the same icon file.
                filename = filename.Replace("In", "");
                filename = filename.Replace("Out", "");
                string path = "pack://application:,,,/Images/UI/AttachElementIcon/" + filename + ".png";
                #endregion

                return path;
            }
        }
        #endregion
    }
    /// <summary>
    /// 图片对象管理类
    /// </summary>
    public class EleImageListObj
    {
        #region 属性值
        /// <summary>
        /// 全部绘制图片列表
        /// </summary>
        public List<EleImage> EleImageList { get; set; }
        #endregion

        #region 构造函数
        public EleImageListObj(List<EleImage> eleImgList)
        {
            // The list is kept by reference, not copied, so later changes to the caller's list
            // show up in every query.
            this.EleImageList = eleImgList;
        }
        #endregion

        #region 公有方法
        /// <summary>
        /// 对特定样式和绘制方式匹配的绘制图片查询
        /// </summary>
        /// <param name="style"></param>
        /// <param name="AttEleType"></param>
        /// <returns></returns>
        public List<EleImage> GetTypicalEleImageList(int style, AttachEleType AttEleType)
        {
            // Linear scan in list order. Duplicate entries in EleImageList are all returned, and
            // the result is empty when no entry has both the style and the type.
            List<EleImage> li = new List<EleImage>();
            foreach (EleImage ei in EleImageList)
            {
                if (ei.Style == style && ei.AttachEleType == AttEleType)
                {
                    li.Add(ei);
                }
            }
            return li;
        }
        /// <summary>
        /// 获得样式下特定图片的渲染
        /// </summary>
        /// <param name="SequenceNo"></param>
        /// <returns></returns>
        public List<EleImage> GetTypicalEleImageList(int style, AttachEleType AttEleType, int SequenceNo)
        {
            // Same scan with SequenceNo added to the match. ImageDrawer.AttachEleType takes
            // element [0] of this result, so a missing combination throws there as an index error.
            List<EleImage> li = new List<EleImage>();
            foreach (EleImage ei in EleImageList)
            {
                if (ei.Style == style && ei.AttachEleType == AttEleType && ei.SequenceNo == SequenceNo)
                {
                    li.Add(ei);
                }
            }
            return li;
        }
        #endregion
    }
}
