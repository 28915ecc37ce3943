/*
 * Builds and holds the set of image drawers used to paint one road-section element, and picks
 * which one is drawn. A drawer set is built in a fixed order: the base list is filled from the
 * global image catalogue by Style and AttachEleType, drawers get their element type, the shared
 * public detail is reset, and the first drawer is selected. Each subclass fixes the element type,
 * often from the element's in/out direction, and some of them rebuild the list as random arrays or
 * pick another default drawer. All drawers built here share one PublicImgDrawDetail object. The
 * same file also holds the road input parameters with their own serialization, a user-defined
 * section element, and a holder for a saved section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using RoadSectionDesign.Helper;
using RoadSectionDesign.UserControls;


namespace RoadSectionDesign.Model
{
    /// <summary>
    /// 典型要素图像绘制器
    /// </summary>
    [Serializable()]
    public class TypicalEleImgDrawer
    {
        #region 属性
        /// <summary>
        /// 要素图像绘制器集
        /// </summary>
        public List<ImageDrawer> EleImgDrawerList { get; set; }

        /// <summary>
        /// 断面视图界面的元素
        /// </summary>
        public SectionElement SecEle { get; set; }


        /// <summary>
        /// 当前
        /// </summary>
        private ImageDrawer selectedImageDrawer;
        /// <summary>
        /// The event is kept out of serialization, so handlers are not saved with the object and
        /// must be attached again after it is loaded.
        /// </summary>
        [field: NonSerialized()]
        public event myDelegate SelectedImageDrawerChangeEvent;
        /// <summary>
        /// 当前画出的图像
        /// </summary>
        public ImageDrawer SelectedImageDrawer
        {
            get { return selectedImageDrawer; }
            // The change event is raised on every assignment, even when the same drawer or null is
            // assigned again.
            set
            { 
                selectedImageDrawer = value;
                if (SelectedImageDrawerChangeEvent!=null)
                    SelectedImageDrawerChangeEvent();
            }
        }
        /// <summary>
        /// 要素面向
        /// </summary>
        public Helper.SectionElementDir Direction { get; set; }

        /// <summary>
        /// 要素附属类型
        /// </summary>
        public virtual Helper.AttachEleType AttachEleType { get; set; }

        /// <summary>
        /// Used together with AttachEleType as the key for looking up images in the global
        /// catalogue, so it must be set before the drawer list is built.
        /// </summary>
        public int Style { set; get; }

        #endregion

        #region 初始化

        #region 构造函数
        /// <summary>
        /// Runs the shared setup with a single-image behaviour and then the hook for subclass data.
        /// Subclass constructors chain to the empty constructor instead, so UserDefineInitData is
        /// not called for them.
        /// </summary>
        public TypicalEleImgDrawer(int style, SectionElement sec, PublicImgDrawDetail pubDrawDetail)
        {
            InitData(style, sec, new SingleImageDraw(), pubDrawDetail);

            UserDefineInitData(style);
        }
        /// <summary>
        /// 空构造函数
        /// </summary>
        public TypicalEleImgDrawer()
        {

        }
        #endregion 构造函数


        /// <summary>
        /// 公共绘图明细、基本绘图明细
        /// </summary>
        public PublicImgDrawDetail PubDrawDetail { get; set; }
        public List<PrivateImgDrawDetail> PriDrawDetailList { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="style">要素样式</param>
        /// <param name="sec">断面视图界面要素</param>
        /// <param name="idb">基本成图方式</param>
        /// <param name="pubDrawDetail">绘图明细</param>
        public void InitData(int style, SectionElement sec, ImageDrawBehaviour idb, PublicImgDrawDetail pubDrawDetail)
        {
            // Direction and Style are set before the list is built because subclass AttachEleType
            // getters read Direction, and the image lookup uses both values.
            SecEle = sec;
            Direction = sec.Direction;
            this.PubDrawDetail = pubDrawDetail ;
            PriDrawDetailList = new List<PrivateImgDrawDetail>();
            EleImgDrawerList = new List<ImageDrawer>();
            this.Style = style;

            // The order matters: InitDrawDetail overrides index into EleImgDrawerList, so the list
            // must exist first, and UpdateDate pushes the element type into the drawers that were
            // just made.
            GetImgDrawerList_Basic(idb);
            UpdateDate();
            InitDrawDetail();
            // The basic build always adds at least one drawer, so this check only matters for
            // overrides that may leave the list empty.
            if (EleImgDrawerList.Count > 0)
                SelectedImageDrawer = EleImgDrawerList[0];
        }

        /// <summary>
        /// 初始化附属特有的参数
        /// </summary>
        /// <param name="style">要素样式</param>
        public virtual void UserDefineInitData(int style)
        {
           //添加附属特有的初始化数据
        }

        /// <summary>
        /// 获取基本图形绘图片列表
        /// </summary>
        /// <param name="idb">基本成图方式</param>
        public virtual void GetImgDrawerList_Basic(ImageDrawBehaviour idb)
        {
            // Clearing first makes a repeated call rebuild the list instead of adding to it.
            EleImgDrawerList.Clear();
            //添加基本图像绘制器
             List<EleImage> ImgList = GlobalValue.EleImgListObj.GetTypicalEleImageList(Style, this.AttachEleType);
             // The outer loop runs over sequence numbers 0 to Count-1 and the inner loop collects
             // the images that match each one, so drawers come out in sequence order. Images whose
             // number is outside that range are left out, and a repeated number gives more than
             // one drawer. For example, three images numbered 0, 1 and 5 give two drawers, for 0
             // and 1.
             for (int i = 0; i < ImgList.Count; i++)//按序排列
            {
                foreach (var item in ImgList)
                {
                    if (item.SequenceNo == i)
                    {
                        // Each drawer gets its own private detail (1, 0, 10) and its own clone of
                        // the behaviour, but all of them share the one PubDrawDetail instance.
                        ImageDrawer id = new ImageDrawer(new List<EleImage>() { item }, PubDrawDetail, new PrivateImgDrawDetail(1, 0, 10), idb.Clone(), this.AttachEleType);
                        EleImgDrawerList.Add(id);
                    }
                }
            }
             // An empty catalogue still gives one drawer with no images, so later code that reads
             // EleImgDrawerList[0] does not fail.
             if (ImgList.Count == 0)//没有图像的时候，也添加，但是没图片
             {
                 ImageDrawer id = new ImageDrawer(new List<EleImage>(), PubDrawDetail, new PrivateImgDrawDetail(1, 0, 10), idb.Clone(), this.AttachEleType);
                 EleImgDrawerList.Add(id);
             }
        }

        /// <summary>
        /// 获取特别图形绘图片列表
        /// </summary>
        /// <param name="idb">成图方式</param>
        public virtual void GetImgDrawerList_Special(ImageDrawBehaviour idb)
        {

        }

        /// <summary>
        /// 重置明细
        /// </summary>
        /// <param name="priDrawDetail">私有绘图明细</param>
        public void SetPriDrawDetail(PrivateImgDrawDetail priDrawDetail)
        {
            // The same instance is assigned to every drawer, so a later change to its values
            // affects all drawers at once.
            for (int i = 0; i < EleImgDrawerList.Count;i++ )
            {
                EleImgDrawerList[i].PriDrawDetail = priDrawDetail;
            }
        }


        /// <summary>
        /// 更新数据
        /// </summary>
        public virtual void UpdateDate()
        {
            //数据更新图形绘制器数据
            Direction = SecEle.Direction;
            // Direction is refreshed first because subclass AttachEleType getters derive from it.
            // Each drawer then gets the current type.
            foreach (var item in EleImgDrawerList)
            {
                item.AttachEleType = AttachEleType;
            }
        }

        /// <summary>
        /// 初始化绘制明细参数
        /// </summary>
        public virtual void InitDrawDetail()
        {
            //基本明细，位置最大0.5，最小-0.5，缩放最大2，最小0.5
            PubDrawDetail.Location = 0;
            // These settings overwrite the PublicImgDrawDetail passed in by the caller, because
            // the drawers share that object rather than a copy.
            PubDrawDetail.MaxLocation = 0.5;
            PubDrawDetail.MinLocation = -0.5;
            PubDrawDetail.IsTurned = false;
            PubDrawDetail.Scale = 1;
            PubDrawDetail.MaxScale = 2;
            PubDrawDetail.MinScale = 0.5;
        }
        #endregion

        #region 绘制
        /// <summary>
        /// 绘制图形
        /// </summary>
        /// <param name="UC"></param>
        public void DrawImage(UC_ElementDrawer UC)
        {
            // When the public detail is disabled nothing is drawn. Otherwise drawing goes to the
            // selected drawer, which must not be null.
            if(PubDrawDetail.IsEnable)
             SelectedImageDrawer.DrawImage(UC);
        }
        #endregion


        /// <summary>
        /// 根据编号序列获取要素图片列表
        /// </summary>
        /// <param name="baseImgList">基础图片列表</param>
        /// <param name="imgNo">编号序列</param>
        /// <returns>要素图片列表</returns>
        public List<EleImage> GetEleImgListByNo(List<EleImage> baseImgList, int[] imgNo)
        {
            List<EleImage> eleImgList = new List<EleImage>();
            // The result follows the order of imgNo rather than the catalogue order, and a number
            // that appears twice adds its images twice. For example, {2, 0} gives the image
            // numbered 2, then the one numbered 0.
            for (int i = 0; i < imgNo.Length; i++)
            {
                foreach (var item in baseImgList)
                {
                    if (item.SequenceNo == imgNo[i])
                    {
                        eleImgList.Add(item);
                    }
                }
            }
            return eleImgList;
        }

        public List<EleImage> GetEleImgListByNo(List<EleImage> baseImgList, int startIndex, int EndIndex)
        {
            List<EleImage> eleImgList = new List<EleImage>();
            // Both ends are included, so (0, 3) gathers sequence numbers 0, 1, 2 and 3. When
            // startIndex is greater than EndIndex the result is empty.
            for (int i = startIndex; i <= EndIndex; i++)
            {
                foreach (var item in baseImgList)
                {
                    if (item.SequenceNo == i)
                    {
                        eleImgList.Add(item);
                    }
                }
            }
            return eleImgList;
        }

        /// <summary>
        /// 删除序列值的绘制器
        /// </summary>
        /// <param name="DrawerIndex"></param>
        public void DeleteImageDrawerByIndex(int[] DrawerIndex)
        {
            // Removal runs from the highest index down, so earlier removals do not shift the
            // indices still waiting. For {1, 3}, removing 1 first would move the old item 3 to
            // index 2. The caller's array is sorted in place.
            Array.Sort(DrawerIndex);
            Array.Reverse(DrawerIndex);
            for (int i = 0; i < DrawerIndex.Length; i++)
            {
                EleImgDrawerList.RemoveAt(DrawerIndex[i]);
            }
        }

        /// <summary>
        /// 删除序列值的绘制器
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        public void DeleteImageDrawerByIndex(int startIndex, int endIndex)
        {
            // Removes the indices from endIndex down to startIndex, both included. List.RemoveAt
            // throws ArgumentOutOfRangeException if endIndex is not below the current count.
            for (int i = endIndex; i >= startIndex; i--)
            {
                EleImgDrawerList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 小汽车图形绘制器
    /// </summary>
    [Serializable()]
    public class CarEleImgDrawer : TypicalEleImgDrawer
    {
        /// <summary>
        /// InitData has already selected drawer 0. Assigning it again for styles 0 and 1 raises the
        /// change event a second time.
        /// </summary>
        public CarEleImgDrawer(int style, SectionElement se, PublicImgDrawDetail pubDrawDetail)
        {
            InitData(style, se, new SingleImageDraw(), pubDrawDetail);
            if (style == 0)
            {
                SelectedImageDrawer = EleImgDrawerList[0];
            }
            if (style == 1)
            {
                SelectedImageDrawer = EleImgDrawerList[0];
            }
        }
        /// <summary>
        /// 要素附属类型
        /// </summary>
        public override AttachEleType AttachEleType
        {
            // Direction In or Out picks the car type, and any other direction gives the Exception
            // type. The override has only a getter, so a value assigned through the base setter is
            // ignored here.
            get
            {
                if (Direction == SectionElementDir.In)
                    return AttachEleType.CarIn;
                else if (Direction == SectionElementDir.Out)
                    return AttachEleType.CarOut;
                else
                    return AttachEleType.Exception;
            }
        }
    }
    /// <summary>
    /// 公共汽车图形绘制器
    /// </summary>
     [Serializable()]
    public class BusEleImgDrawer : TypicalEleImgDrawer
    {
        public BusEleImgDrawer(int style, SectionElement se, PublicImgDrawDetail pubDrawDetail)
        {
            InitData(style, se, new SingleImageDraw(), pubDrawDetail);
        }
        /// <summary>
        /// 要素附属类型
        /// </summary>
        public override AttachEleType AttachEleType
        {
            get
            {
                if (Direction == SectionElementDir.In)
                    return AttachEleType.BusIn;
                else if (Direction == SectionElementDir.Out)
                    return AttachEleType.BusOut;
                else
                    return AttachEleType.Exception;
            }
        }
    }
    /// <summary>
    /// 大型车辆图形绘制器
    /// </summary>
     [Serializable()]
    public class TruckEleImgDrawer : TypicalEleImgDrawer
    {
        public TruckEleImgDrawer(int style, SectionElement se, PublicImgDrawDetail pubDrawDetail)
        {
            InitData(style, se, new SingleImageDraw(), pubDrawDetail);
        }
        /// <summary>
        /// 要素附属类型
        /// </summary>
        public override AttachEleType AttachEleType
        {
            get
            {
                if (Direction == SectionElementDir.In)
                    return AttachEleType.TruckIn;
                else if (Direction == SectionElementDir.Out)
                    return AttachEleType.TruckOut;
                else
                    return AttachEleType.Exception;
            }
        }
    }
    /// <summary>
    /// 电车图形绘制器
    /// </summary>
     [Serializable()]
    public class TramcarEleImgDrawer : TypicalEleImgDrawer
    {
        public TramcarEleImgDrawer(int style, SectionElement se, PublicImgDrawDetail pubDrawDetail)
        {
            InitData(style, se, new SingleImageDraw(), pubDrawDetail);
        }
        /// <summary>
        /// 要素附属类型
        /// </summary>
        public override AttachEleType AttachEleType
        {
            get
            {
                if (Direction == SectionElementDir.In)
                    return AttachEleType.TramcarIn;
                else if (Direction == SectionElementDir.Out)
                    return AttachEleType.TramcarOut;
                else
                    return AttachEleType.Exception;
            }
        }
    }
    /// <summary>
    /// 非机动车图形绘制器
    /// </summary>
     [Serializable()]
    public class BicycleEleImgDrawer : TypicalEleImgDrawer
    {
        public BicycleEleImgDrawer(int style, SectionElement se, PublicImgDrawDetail pubDrawDetail)
        {
            // Basic drawers use the array behaviour. The slow-traffic behaviour passed in next is
            // used only for the array drawers that replace them.
            InitData(style, se, new ArrayImageDraw(), pubDrawDetail);
            // One private detail (4, 1, 10) is shared by every basic drawer that is still in the
            // list.
            SetPriDrawDetail(new PrivateImgDrawDetail(4, 1, 10));
            GetImgDrawerList_Special(new SlowTrafficMulticalDraw());
            // For style 0 with exactly eight basic drawers, or style 1 with four, the deletions
            // empty the list, so index 0 becomes the first array drawer added.
            SelectedImageDrawer = EleImgDrawerList[0];
        }

        /// <summary>
        /// 要素附属类型
        /// </summary>
        public override AttachEleType AttachEleType
        {
            get
            {
                if (Direction == SectionElementDir.In)
                    return AttachEleType.BicycleIn;
                else if (Direction == SectionElementDir.Out)
                    return AttachEleType.BicycleOut;
                else
                    return AttachEleType.Exception;
            }
        }

        public override void GetImgDrawerList_Special(ImageDrawBehaviour idb)
        {
            base.GetImgDrawerList_Special(idb);
            List<EleImage> ImgList = GlobalValue.EleImgListObj.GetTypicalEleImageList(Style, this.AttachEleType);
            // Style 0 turns images numbered 0 to 3 and 4 to 7 into two array drawers, named as
            // shown and given sketch numbers 1 and 2. Style 1 uses only images 0 to 3. Other
            // styles leave the list unchanged.
            if (Style == 0)
            {
                //创建一个实景和剪影绘制器
                ImageDrawer id1 = new ImageDrawer(GetEleImgListByNo(ImgList, 0, 3), PubDrawDetail, new PrivateImgDrawDetail(70, 30, 500), idb.Clone(), this.AttachEleType) { ImageDrawerName = "随机实景阵列", SketchNo = 1 };
                ImageDrawer id2 = new ImageDrawer(GetEleImgListByNo(ImgList, 4, 7), PubDrawDetail, new PrivateImgDrawDetail(70, 30, 500), idb.Clone(), this.AttachEleType) { ImageDrawerName = "随机剪影阵列", SketchNo = 2 };
                // The basic drawers at indices 0 to 7 are removed before the array drawers are
                // appended, so there must be at least eight of them or RemoveAt throws.
                DeleteImageDrawerByIndex(0, 7);
                EleImgDrawerList.Add(id1);
                EleImgDrawerList.Add(id2);
            }
            else if (Style == 1)
            {
                ImageDrawer id1 = new ImageDrawer(GetEleImgListByNo(ImgList, 0, 3), PubDrawDetail, new PrivateImgDrawDetail(70, 30, 500), idb.Clone(), this.AttachEleType) { ImageDrawerName = "随机剪影阵列" };
                // The array drawer is built before the deletion because it reads the catalogue,
                // not the drawers. Indices 0 to 3 must exist.
                DeleteImageDrawerByIndex(0, 3);
                EleImgDrawerList.Add(id1);
            }
        }
    }
    /// <summary>
    /// 人行图形绘制器
    /// </summary>
     [Serializable()]
    public class PedestrianEleImgDrawer : TypicalEleImgDrawer
    {
        public PedestrianEleImgDrawer(int style, SectionElement se, PublicImgDrawDetail pubDrawDetail)
        {
            // Follows the same steps as the bicycle drawer, with private detail (3, 1, 10) and
            // pedestrian images.
            InitData(style, se, new ArrayImageDraw(), pubDrawDetail);
            SetPriDrawDetail(new PrivateImgDrawDetail(3, 1, 10));
            GetImgDrawerList_Special(new SlowTrafficMulticalDraw());
            SelectedImageDrawer = EleImgDrawerList[0];
        }
        /// <summary>
        /// 要素附属类型
        /// </summary>
        public override AttachEleType AttachEleType
        {
            get
            {
                return AttachEleType.Pedestrian;
            }
        }
        public override void GetImgDrawerList_Special(ImageDrawBehaviour idb)
        {
            base.GetImgDrawerList_Special(idb);
            List<EleImage> ImgList = GlobalValue.EleImgListObj.GetTypicalEleImageList(Style, this.AttachEleType);
            if (Style == 0)
            {
                // Style 0 gives two arrays, from images numbered 1 to 20 and 21 to 40. Number 0 is
                // not used by either array.
                ImageDrawer id1 = new ImageDrawer(GetEleImgListByNo(ImgList, 1, 20), PubDrawDetail, new PrivateImgDrawDetail(50, 30, 500), idb.Clone(), this.AttachEleType) { ImageDrawerName = "随机实景阵列", SketchNo = 1 };
                ImageDrawer id2 = new ImageDrawer(GetEleImgListByNo(ImgList, 21,40), PubDrawDetail, new PrivateImgDrawDetail(50, 30, 500), idb.Clone(), this.AttachEleType) { ImageDrawerName = "随机剪影阵列", SketchNo = 2 };
                // Deleting indices 0 to 60 needs at least 61 basic drawers, otherwise RemoveAt
                // throws ArgumentOutOfRangeException.
                DeleteImageDrawerByIndex(0, 60);
                EleImgDrawerList.Add(id1);
                EleImgDrawerList.Add(id2);
            }
            else if (Style == 1)
            {
                // Style 1 keeps only the array for images 21 to 40 and gives it sketch number 1.
                ImageDrawer id = new ImageDrawer(GetEleImgListByNo(ImgList, 21,40), PubDrawDetail, new PrivateImgDrawDetail(50, 30, 500), idb.Clone(), this.AttachEleType) { ImageDrawerName = "随机剪影阵列" , SketchNo=1};
                DeleteImageDrawerByIndex(0, 60);
                EleImgDrawerList.Add(id);
            }
        }
    }
    /// <summary>
    /// 灌木图形绘制器
    /// </summary>
     [Serializable()]
    public class BushEleImgDrawer : TypicalEleImgDrawer
    {
        public BushEleImgDrawer(int style, SectionElement se, PublicImgDrawDetail pubDrawDetail)
        {
            InitData(style, se, new ArrayImageDraw(), pubDrawDetail);
            // The default is drawer 0. For style 0 it is replaced by drawer 1 on a centre
            // isolation belt or an overpass, so at least two drawers must exist.
            SelectedImageDrawer = EleImgDrawerList[0];
            if (Style == 0)
            {
                if (SecEle is IsoBeltElement)
                {
                    // A belt of type BicVeh selects drawer 0 again, which raises the change event
                    // once more. Other belt types keep the default.
                    if (((IsoBeltElement)SecEle).IsoBeltType == IsoBeltType.Center)
                        SelectedImageDrawer = EleImgDrawerList[1];
                    else if(((IsoBeltElement)SecEle).IsoBeltType == IsoBeltType.BicVeh)
                        SelectedImageDrawer = EleImgDrawerList[0];
                }
                else if( (SecEle as UserDefineElement)!=null)
                {
                    if (((SecEle as UserDefineElement).UserDefineType == UserDefineType.Overpass))
                        SelectedImageDrawer = EleImgDrawerList[1];
                }
            }
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        public override void UpdateDate()
        {
            base.UpdateDate();
        }
        /// <summary>
        /// 要素附属类型
        /// </summary>
        public override AttachEleType AttachEleType
        {
            get
            {
                return AttachEleType.Bush;
            }
        }


        /// <summary>
        /// 初始化绘制明细参数
        /// </summary>
        public override void InitDrawDetail()
        {
            //基本明细，位置最大0.5，最小-0.5，缩放最大1.5，最小0.5
            base.InitDrawDetail();
            // Repeats the base reset but lowers MaxScale from 2 to 1.5. Because InitData calls
            // this override, the base values apply to bushes only for a moment.
            PubDrawDetail.Location = 0;
            PubDrawDetail.MaxLocation = 0.5;
            PubDrawDetail.MinLocation = -0.5;
            PubDrawDetail.IsTurned = false;
            PubDrawDetail.Scale = 1;
            PubDrawDetail.MaxScale = 1.5;
            PubDrawDetail.MinScale = 0.5;

            //特有明细：各绘制器的比例系数
            if (Style == 0)
            {
                // Each basic drawer has its own private detail, so these ratios stay separate.
                // Style 0 needs at least eight drawers, otherwise the index throws.
                EleImgDrawerList[0].PriDrawDetail.Ratio = 0.6;
                EleImgDrawerList[1].PriDrawDetail.Ratio = 0.6;
                EleImgDrawerList[2].PriDrawDetail.Ratio = 0.9;
                EleImgDrawerList[3].PriDrawDetail.Ratio = 0.9;
                EleImgDrawerList[4].PriDrawDetail.Ratio = 0.5;
                EleImgDrawerList[5].PriDrawDetail.Ratio = 0.5;
                EleImgDrawerList[6].PriDrawDetail.Ratio = 0.5;
                EleImgDrawerList[7].PriDrawDetail.Ratio = 0.5;
            }
            if (Style == 1)
            {
                EleImgDrawerList[0].PriDrawDetail.Ratio = 0.6;
            }
               
        }
    }
    /// <summary>
    /// 树木图形绘制器
    /// </summary>
     [Serializable()]
    public class TreeEleImgDrawer : TypicalEleImgDrawer
    {
        public TreeEleImgDrawer(int style, SectionElement se, PublicImgDrawDetail pubDrawDetail)
        {
            InitData(style, se, new ArrayImageDraw(), pubDrawDetail);
        }

        /// <summary>
        /// 要素附属类型
        /// </summary>
        public override AttachEleType AttachEleType
        {
            get
            {
                return AttachEleType.Tree;
            }
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        public override void UpdateDate()
        {
            base.UpdateDate();
        }
    }
    /// <summary>
    /// 隔离栏图形绘制器
    /// </summary>
    [Serializable()]
    public class BarrierEleImgDrawer : TypicalEleImgDrawer
    {
        public BarrierEleImgDrawer(int style, SectionElement se, PublicImgDrawDetail pubDrawDetail)
        {
            InitData(style, se, new SingleImageDraw(), pubDrawDetail);
        }
        /// <summary>
        /// 要素附属类型
        /// </summary>
        public override AttachEleType AttachEleType
        {
            get
            {
                return AttachEleType.Barrier;
            }
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        public override void UpdateDate()
        {
            base.UpdateDate();
        }
    }
    /// <summary>
    /// 公交站台图形绘制器
    /// </summary>
     [Serializable()]
    public class BusStopEleImgDrawer : TypicalEleImgDrawer
    {
        public BusStopEleImgDrawer(int style, SectionElement se, PublicImgDrawDetail pubDrawDetail)
        {
            InitData(style, se, new SingleImageDraw(), pubDrawDetail);
        }
        /// <summary>
        /// 要素附属类型
        /// </summary>
        public override AttachEleType AttachEleType
        {
            get
            {
                return AttachEleType.BusStop;
            }
        }
    }
    /// <summary>
    /// 路灯图形绘制器
    /// </summary>
     [Serializable()]
    public class LampEleImgDrawer : TypicalEleImgDrawer
    {
        public LampEleImgDrawer(int style, SectionElement se, PublicImgDrawDetail pubDrawDetail)
        {
            InitData(style, se, new SingleImageDraw(), pubDrawDetail);
        }
        /// <summary>
        /// 要素附属类型
        /// </summary>
        public override AttachEleType AttachEleType
        {
            get
            {
                return AttachEleType.Lamp;
            }
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public override void UpdateDate()
        {
            // Only elements on an isolation belt are repositioned. Since every drawer shares one
            // PubDrawDetail, the loops set the same object again for each drawer.
            base.UpdateDate();
            //如果是隔离带界面的要素，更新位置
            IsoBeltElement ie = SecEle as IsoBeltElement;
            if (ie == null)
                return;
            // Center only resets the location and leaves IsTurned as it was. Left and Right also
            // set the mirror flag.
            if (ie.LampLocation == LampLocation.Center)
            {
                foreach (var item in EleImgDrawerList)
                {
                    item.PubDrawDetail.Location = 0;
                }
            }
            else if (ie.LampLocation == LampLocation.Left)
            {
                foreach (var item in EleImgDrawerList)
                {
                    item.PubDrawDetail.Location = 0;
                    item.PubDrawDetail.IsTurned = false;
                }
            }
            else if (ie.LampLocation == LampLocation.Right)
            {
                // During InitData this runs before InitDrawDetail, which sets IsTurned back to
                // false. So the turn for the right side holds only when UpdateDate is called again
                // after construction.
                foreach (var item in EleImgDrawerList)
                {
                    item.PubDrawDetail.Location = 0;
                    item.PubDrawDetail.IsTurned = true;
                }
            }
        }
    }

    /// <summary>
    /// 高架图形绘制器
    /// </summary>
     [Serializable()]
    public class OverpassEleImgDrawer : TypicalEleImgDrawer
    {
        public OverpassEleImgDrawer(int style, SectionElement se, PublicImgDrawDetail pubDrawDetail)
        {
            InitData(style, se, new SingleImageDraw(), pubDrawDetail);
        }
        /// <summary>
        /// 要素附属类型
        /// </summary>
        public override AttachEleType AttachEleType
        {
            get
            {
                return AttachEleType.OverPass;
            }
        }
    }
    /// <summary>
    /// 停车图形绘制器
    /// </summary>
     [Serializable()]
    public class ParkCarEleImgDrawer : TypicalEleImgDrawer
    {
        public ParkCarEleImgDrawer(int style, SectionElement se, PublicImgDrawDetail pubDrawDetail)
        {
            InitData(style, se, new SingleImageDraw(), pubDrawDetail);
        }
        /// <summary>
        /// 要素附属类型
        /// </summary>
        public override AttachEleType AttachEleType
        {
            get
            {
                return AttachEleType.ParkCar;
            }
        }
    }
    /// <summary>
    /// 河水图形绘制器
    /// </summary>
     [Serializable()]
    public class WaterEleImgDrawer : TypicalEleImgDrawer
    {
        public WaterEleImgDrawer(int style, SectionElement se, PublicImgDrawDetail pubDrawDetail)
        {
            // River water is the only element built with the water drawing behaviour.
            InitData(style, se, new WaterDraw(), pubDrawDetail);
        }
        /// <summary>
        /// 要素附属类型
        /// </summary>
        public override AttachEleType AttachEleType
        {
            get
            {
                return AttachEleType.Water;
            }
        }
    }

    #region 帮助文件

    /// <summary>
    /// 横断面输入参数:路等级、车道数、红线宽度
    /// </summary>
    [Serializable()]
    public class RoadInputPara : DependencyObject, System.Runtime.Serialization.ISerializable
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public RoadRankInfo Rank { get; set; }
        public int LaneNo { get; set; }
        public double RedLineLength
        {
            // RedLineLength is backed by a WPF dependency property so it can take part in binding.
            // The other members are plain properties.
            get { return (double)GetValue(RedLineLengthProperty); }
            set { SetValue(RedLineLengthProperty, value); }
        }
        public int InLaneNo { set; get; }
        public int OutLaneNo { set; get; }
        public static readonly DependencyProperty RedLineLengthProperty =
          DependencyProperty.Register("RedLineLength", typeof(double), typeof(RoadInputPara));

        public RoadInputPara()
        { }

        /// <summary>
        /// LaneNo is not set here and stays 0 unless assigned later.
        /// </summary>
        public RoadInputPara(int Id, string name, RoadRankInfo rank, int inLaneNo, int outLaneNo, double redLineLength)
        {
            this.Id = Id;
            Name = name;
            Rank = rank;
            RedLineLength = redLineLength;
            InLaneNo = inLaneNo;
            OutLaneNo = outLaneNo;
        }

        /// <summary>
        /// Files written before the lane counts were saved lack them, so they stay 0 there.
        /// </summary>
        protected RoadInputPara(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            Id = info.GetInt32("Id");
            Name = info.GetString("Name"); 
            Rank=(RoadRankInfo)info.GetValue("Rank",typeof(RoadRankInfo));
            RedLineLength = info.GetDouble("RedLineLength");
            //旧版本文件中没有车道数
            try
            {
                // The values are read in order, so when LaneNo is present but InLaneNo is missing,
                // LaneNo keeps the value it read and only the counts after it stay 0.
                LaneNo = info.GetInt32("LaneNo");
                InLaneNo = info.GetInt32("InLaneNo");
                OutLaneNo = info.GetInt32("OutLaneNo");
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
            }
        }

        /// <summary>
        /// The key names must match the ones read in the protected constructor. A renamed key makes
        /// the reader throw, or for the lane counts fall back to 0.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("Id", Id);
            info.AddValue("Name",Name);
            info.AddValue("Rank", Rank);
            info.AddValue("RedLineLength", RedLineLength);
            info.AddValue("LaneNo", LaneNo);
            info.AddValue("InLaneNo", InLaneNo);
            info.AddValue("OutLaneNo", OutLaneNo);
        }

    }

    [Serializable()]
    public class UserDefineElement : SectionElement
    {
        public UserDefineType UserDefineType { get; set; }
        /// <summary>
        /// Only the ParkLane type is reported as not fixed. Every other type, including unknown
        /// ones, counts as fixed.
        /// </summary>
        public bool IsFixed
        {
            get
            {
                if (this.UserDefineType == UserDefineType.ParkLane)
                    return false;
                else
                    return true;
            }
        }
        public override EleLock EleLock
        {
            get
            {
                return EleLock.NoExist;
            }
        }
        /// <summary>
        /// Gives the display name for each known type, with a general user-defined name for any
        /// other value.
        /// </summary>
        public override string EleTypeName
        {
            get
            {
                if (UserDefineType == UserDefineType.Overpass)
                    return "高架";
                else if (UserDefineType == UserDefineType.ParkLane)
                    return "停车";
                else if (UserDefineType == UserDefineType.Water)
                    return "河水";
                else if (UserDefineType == UserDefineType.URoadface)
                    return "自定义路面";
                else
                    return "用户自定义类型";
            }
        }
        /// <summary>
        /// Common defaults are set first and then adjusted by type. For water the height is -5
        /// within [-15, 0], the width is 5 and the minimum width is 2.
        /// </summary>
        public UserDefineElement(UserDefineType userDefineType, ImageLocation location)
        {
            this.UserDefineType = userDefineType;
            this.EleLock = EleLock.NoExist;
            this.EleHeight = 0.8;
            this.EleType = 17;
            this.MinWidth = 0.25;
            this.MaxWidth = 100;
            this.MinHeight = -15.0;
            this.MaxHeight = 15.0;
            this.Location = location;
            if (UserDefineType == UserDefineType.Water)
            {
                this.EleHeight = -5;
                this.MaxHeight = 0;
                this.EleWidth = 5;
                this.MinWidth = 2;
            }
            else if (UserDefineType == UserDefineType.URoadface)
            {
                this.EleWidth = 2;
            }
            else if (UserDefineType == UserDefineType.ParkLane)
            {
                this.EleWidth = 5;
            }
            else if (UserDefineType == UserDefineType.Overpass)
            {
                this.EleWidth = 5;
                this.EleHeight = 1;
            }
            else
            {
                this.EleWidth = 5;
            }
            // SetDefaultValue runs after the size fields are set because for water it checks
            // EleHeight.
            SetDefaultValue();

            InitDrawManagerList();
        }
        /// <summary>
        /// Sets the surface and road type for each kind of element. For water it also moves a
        /// height that is too high back into the below-ground range.
        /// </summary>
        public override void SetDefaultValue()
        {
            if (UserDefineType == UserDefineType.Water)
            {
                this.SurfaceType = SurfaceType.PaveMent;
                this.RoadType = RoadType.Facility;
                // A water height above -2 is reset to -5 within [-15, 0]. For example, 0.8 becomes
                // -5, while -3 is kept.
                if (this.EleHeight > -2)
                {
                    this.MaxHeight =0;
                    this.MinHeight = -15;
                    this.EleHeight = -5;
                }
            }
            else if (UserDefineType == UserDefineType.URoadface)
            {
                this.SurfaceType = SurfaceType.Asphalt;
                this.RoadType = RoadType.Driveway;
            }
            else if (UserDefineType == UserDefineType.ParkLane)
            {
                this.SurfaceType = SurfaceType.Asphalt;
                this.RoadType = RoadType.Driveway;
            }
            else if (UserDefineType == UserDefineType.Overpass)
            {
                this.SurfaceType = SurfaceType.IsoBelt;
                this.RoadType = RoadType.Facility;
            }
            else
            {
                // Types that are not listed get no surface, and their RoadType is left as it was.
                this.SurfaceType = SurfaceType.None;
            }
        }
        

    }
    /// <summary>
    /// 序列化的界面元素:路面
    /// </summary>
    [Serializable()]
    public class SerializeRoadSection_Ver2100
    {
        public List<SectionElement> EleList { get; set; }

        public RoadInputPara RoadInputPara { get; set; }
        public SideViewsItem LeftSideViewItem { get; set; }
        public SideViewsItem RightSideViewItem { get; set; }
        public DimListSerializer dimSerializer { get; set; }
        public DimStyle dimStyle { get; set; }
        public SerializeArrowStyle arrowStyle { get; set; }
        public GeneralStyleParameter StylePara { get; set; }

        public double SectionCanvasHeight { get; set; }
        public List<InsertItem> InsertItems { get; set; }

        public string VersionNo { get; set; }
        /// <summary>
        /// The empty constructor leaves every member null or 0, so the code that saves or loads a
        /// section has to fill them in.
        /// </summary>
        public SerializeRoadSection_Ver2100()
        {
            
        }

        
    }
   

    #endregion
}
