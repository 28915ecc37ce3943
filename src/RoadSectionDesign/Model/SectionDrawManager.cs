/*
 * Builds the list of picture drawers for one section element at a given style index. The
 * constructor looks up and clones the matching surface style, then InitImgDrawer fills
 * ImgDrawerList by element type. Each drawer gets one slot of the public draw detail list. That
 * list lives on the SectionElement itself, reached through PubDrawDetailList, so the slots and
 * their settings outlast any one manager.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using RoadSectionDesign.Helper;
using System.Windows;
using RoadSectionDesign.UserControls;

namespace RoadSectionDesign.Model
{
    /// <summary>
    /// 画出断面的全部组成元素，包括道路面及道路附属物
    /// </summary>
    [Serializable]
    public class SectionDrawManager
    {
        #region 属性值
        /// <summary>
        /// 当前使用的样式编号
        /// </summary>
        public int StyleIndex { get; set; }

        /// <summary>
        /// 当前断面元素中包含的图片绘制器列表
        /// </summary>
        public List<TypicalEleImgDrawer> ImgDrawerList { get; set; }

        /// <summary>
        /// 断面元素中每类附属物包含的全部绘制细节列表
        /// </summary>
        public List<PublicImgDrawDetail> PubDrawDetailList
        {
            // Reads and writes go straight to SecEle, so SecEle must be set before this property
            // is used.
            get { return SecEle.PubDrawDetailList; }
            set { SecEle.PubDrawDetailList = value; }
        }

        /// <summary>
        /// 断面中包含的路面样式
        /// </summary>
        public SurfaceStyle SurfaceStyle { get; set; }

        /// <summary>
        /// 该段断面组成元素列表
        /// </summary>
        public SectionElement SecEle { get; set; }
        #endregion

        #region 构造函数
        /// <summary>
        /// 通过断面组成元素列表、样式编号初始化图片绘制器
        /// </summary>
        /// <param name="style">当前使用的样式编号</param>
        /// <param name="sec">当前的断面组成元素列表</param>
        public SectionDrawManager(int style, SectionElement sec)
        {
            this.StyleIndex = style;
            this.SecEle = sec;
            // StyleIndex and SecEle are set first because the lookup uses both. The first match is
            // taken, so at least one style must exist for this surface type and index, and a clone
            // of it is kept.
            this.SurfaceStyle = new SurfaceStyleTypes().GetMatchedSurfaceStyle(this.SecEle.SurfaceType, StyleIndex)[0].Clone() as SurfaceStyle;
            // Drawers are built last, once the element and style index are in place.
            InitImgDrawer();
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 初始化该断面中元素绘制器
        /// </summary>
        public void InitImgDrawer()
        {
            #region 根据断面元素类型初始化元素绘制器
            // The element's ten detail slots are shared by the managers of every style; they are
            // created here only when the element has none. Drawers index into slots 0 to 3 only.
            if (SecEle.PubDrawDetailList == null)
            {
                SecEle.PubDrawDetailList = new List<PublicImgDrawDetail>();
                for (int i = 0; i < 10; i++)
                {
                    // Adding through the property reaches the list just placed on SecEle.
                    PubDrawDetailList.Add(new PublicImgDrawDetail());
                }
            }
            // Each call starts a fresh drawer list, so calling it again rebuilds the drawers but
            // keeps the detail slots and their settings.
            ImgDrawerList = new List<TypicalEleImgDrawer>();
            // Element types with no case, and the cases with empty regions, leave the list empty.
            switch (SecEle.EleType)
            {
                case -1:
                case 0:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    // These types get drawers only when the element is an IsoBeltElement. The
                    // tree, lamp, barrier and bush drawers take slots 0 to 3 in that order.
                    if (SecEle is IsoBeltElement)
                    {
                        #region 绘制带树木和灌木的分隔带
                        ImgDrawerList.Add(new TreeEleImgDrawer(StyleIndex, SecEle, PubDrawDetailList[0]));
                        ImgDrawerList.Add(new LampEleImgDrawer(StyleIndex, SecEle, PubDrawDetailList[1]));
                        ImgDrawerList.Add(new BarrierEleImgDrawer(StyleIndex, SecEle, PubDrawDetailList[2]));
                        ImgDrawerList.Add(new BushEleImgDrawer(StyleIndex, SecEle, PubDrawDetailList[3]));
                        #endregion
                    }
                    break;
                case 1:
                    #region 绘制人行道
                    // Every single-drawer type uses slot 0.
                    ImgDrawerList.Add(new PedestrianEleImgDrawer(StyleIndex, SecEle, PubDrawDetailList[0]));
                    #endregion
                    break;
                case 2:
                    #region 绘制自行车道
                    ImgDrawerList.Add(new BicycleEleImgDrawer(StyleIndex, SecEle, PubDrawDetailList[0]));
                    #endregion
                    break;
                case 3:
                    #region 绘制小汽车车道
                    ImgDrawerList.Add(new CarEleImgDrawer(StyleIndex, SecEle, PubDrawDetailList[0]));
                    #endregion
                    break;
                case 4:
                    #region 绘制卡车车道
                    ImgDrawerList.Add(new TruckEleImgDrawer(StyleIndex, SecEle, PubDrawDetailList[0]));
                    #endregion
                    break;
                case 5:
                    #region 绘制公交车车道
                    ImgDrawerList.Add(new BusEleImgDrawer(StyleIndex, SecEle, PubDrawDetailList[0]));
                    #endregion
                    break;
                case 6:
                    #region 绘制非机动车车道
                    #endregion
                    break;
                case 7:
                    #region 绘制机动车和非机动车混合车道
                    #endregion
                    break;
                case 8:
                    #region 绘制其他元素，不绘制任何图片，仅使用路面绘制
                    #endregion
                    break;
                case 9:
                    #region 绘制公交停靠站
                    ImgDrawerList.Add(new BusStopEleImgDrawer(StyleIndex, SecEle, PubDrawDetailList[0]));
                    #endregion
                    break;
                case 10:
                    #region 绘制加设区
                    #endregion
                    break;
                #region 不同自定义类型的元素绘制器
                case 16:
                    //用户自定义类型的断面表面
                    #region 绘制路面断面
                    #endregion
                    break;
                case 17:
                    #region 绘制自定义类型的附属物
                    // The as cast gives null for any other element class, and reading
                    // UserDefineType then throws, so type 17 must be a UserDefineElement.
                    // UserDefineType values without a case add no drawer.
                    UserDefineElement ude = SecEle as UserDefineElement;
                    switch (ude.UserDefineType)
                    {
                        case UserDefineType.Overpass:
                            {
                                //立交
                                #region 绘制立交
                                ImgDrawerList.Add(new OverpassEleImgDrawer(StyleIndex, SecEle, PubDrawDetailList[0]));
                                // The overpass and bush drawers use slots 0 and 1.
                                ImgDrawerList.Add(new BushEleImgDrawer(StyleIndex, SecEle, PubDrawDetailList[1]));
                                #endregion
                            }
                            break;
                        case UserDefineType.ParkLane:
                            //停车道
                            #region 绘制停车道
                            ImgDrawerList.Add(new ParkCarEleImgDrawer(StyleIndex, SecEle, PubDrawDetailList[0]));
                            #endregion
                            break;
                        case UserDefineType.Water:
                            {
                                //水面
                                #region 绘制水面
                                ImgDrawerList.Add(new WaterEleImgDrawer(StyleIndex, SecEle, PubDrawDetailList[0]));
                                #endregion
                            }
                            break;
                        case UserDefineType.URoadface:
                            {
                                //U型车行道
                                #region 绘U型车行道
                                ImgDrawerList.Add(new BarrierEleImgDrawer(StyleIndex, SecEle, PubDrawDetailList[0]));
                                // Slot 0 is switched off after the barrier drawer is made, on
                                // every rebuild, so any earlier enable of that slot is undone.
                                PubDrawDetailList[0].IsEnable = false;
                                #endregion
                            }
                            break;
                    }
                    #endregion
                    break;
                #endregion
                case 18:
                    #region 绘制有轨电车道
                    ImgDrawerList.Add(new TramcarEleImgDrawer(StyleIndex, SecEle, PubDrawDetailList[0]));
                    #endregion
                    break;
            }
            #endregion
        }
        #endregion
    }
}
