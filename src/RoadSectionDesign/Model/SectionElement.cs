/*
 * Models one element of a road cross-section: a type code, a width and an elevation, each clamped
 * to its own range and rounded to two decimals, with PropertyChanged raised on every set. Both
 * constructors set the default ranges and then call InitDrawManagerList, which builds one
 * SectionDrawManager per style (GlobalValue.StyleCount) and ten PublicImgDrawDetail entries.
 * Drawing, enabling, updating and selecting then walk the ImgDrawerList of every style's manager.
 * Subclasses can override the virtual members, such as the type code, type name, direction, lock
 * kind and drawer update methods, to change behavior.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using RoadSectionDesign.Helper;
using System.Drawing.Imaging;
using RoadSectionDesign.UserControls;

namespace RoadSectionDesign.Model
{
#region 款式元素类   
    /// <summary>
    /// 款式元素类
    /// </summary>
    /// <remarks>
    /// 包括款式元素属性及款式元素列表。
    /// </remarks>
    [Serializable]
    public class  SectionElement : INotifyPropertyChanged
    {
        /// <summary>
        /// The event's backing field is excluded from binary serialization, so subscribers are not
        /// written out with the element.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        
  
        private double eleWidth;
        /// <summary>
        /// Code read by EleTypeName; values from -2 to 18 (except 0) map to names there.
        /// </summary>
        public virtual int EleType { get; set; }
        /// <summary>
        /// 元素宽度
        /// </summary>
        public double EleWidth
        {
            get
            {
                return eleWidth;
            }
            set
            {
                // Clamping uses the current MaxWidth/MinWidth, so changing the range later does
                // not re-clamp a stored width; e.g. 120 with MaxWidth 100 stores 100.
                if (value > MaxWidth)
                {
                    eleWidth = MaxWidth;
                }
                else if (value < MinWidth)
                {
                    eleWidth = MinWidth;
                }
                else
                {
                    eleWidth = value;
                }
                // Formatting and parsing both use the current culture, which rounds to two
                // decimals: 3.456 becomes "03.46" and then 3.46.
                string str = eleWidth.ToString("00.00");//转换为00.00的字符串
                eleWidth = Convert.ToDouble(str);

                // The event fires even when the stored value did not change; with no subscribers
                // nothing is raised.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("EleWidth"));
                }
            }
        }
        private double eleHeight;
        /// <summary>
        /// 元素高程
        /// </summary>
        public double EleHeight
        {
            get
            {
                return eleHeight;
            }
            set
            {

                // Same clamp-then-round scheme as EleWidth; with the default range -15 to 15, a
                // value of -20.123 is stored as -15.
                if (value > MaxHeight)
                {
                    eleHeight = MaxHeight;
                }
                else if (value < MinHeight)
                {
                    eleHeight = MinHeight;
                }
                else
                {
                    eleHeight = value;
                }
                string str = eleHeight.ToString("00.00");//转换为00.00的字符串
                eleHeight = Convert.ToDouble(str);

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("EleHeight"));
                }
            }
        }
        /// <summary>
        /// 元素宽度范围的最大值
        /// </summary>
        public double MaxWidth { get; set; }
        /// <summary>
        /// 元素宽度范围的最小值
        /// </summary>
        public double MinWidth { get; set; }

        /// <summary>
        /// 元素高程范围的最大值
        /// </summary>
        public double MaxHeight { get; set; }
        /// <summary>
        /// 元素高程范围的最小值
        /// </summary>
        public double MinHeight { get; set; }
        /// <summary>
        /// 路面类型
        /// </summary>
        public SurfaceType SurfaceType { get; set; }
        /// <summary>
        /// 元素方向
        /// </summary>

        public virtual SectionElementDir Direction
        {
            // The base element has no direction; reads always return NoDirection and writes are
            // discarded unless a subclass overrides this.
            get { return SectionElementDir.NoDirection; }
            set { }
        }
        /// <summary>
        /// 款式元素的所在位置标识
        /// </summary>
        public virtual ImageLocation Location { get; set; }
        /// <summary>
        /// 分隔带种类标识
        /// </summary>
        public virtual EleLock EleLock { get; set; }
        /// <summary>
        /// Read-only and derived from EleLock on every read, so it has no storage of its own.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                // Locked when EleLock holds Lock or NoExist.
                if (EleLock == EleLock.Lock || EleLock == EleLock.NoExist)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 获取款式元素的名称
        /// </summary>
        public virtual string EleTypeName
        {
            get
            {
                // Any code outside the listed cases, such as 0 or 19, falls through to the empty
                // string.
                switch (EleType)
                {
                    //未定义隔离
                    case -1:
                        return "未定义隔离";
                    //未定义机动车道
                    case -2:
                        return "未定义机动车道";
                    //人行道
                    case 1:
                        return "人行道";
                    //非机动车道
                    case 2:
                        return "非机动车道";
                    //综合车道
                    case 3:
                        return "综合车道";
                    //大车道
                    case 4:
                        return "大车道";
                    //公交专用道
                    case 5:
                        return "公交专用道";
                    //交叉口进口道
                    case 6:
                        return "交叉口进口道";
                    //公交港湾道
                    case 7:
                        return "公交港湾道";
                    //侧向加宽追加
                    case 8:
                        return "侧向加宽追加";
                    //公交站台
                    case 9:
                        return "公交站台";
                    //BRT站台
                    case 10:
                        return "BRT站台";
                    //中央隔离
                    case 11:
                        return "中央隔离";
                    //同向隔离
                    case 12:
                        return "同向隔离";
                    //机非隔离
                    case 13:
                        return "机非隔离";
                    //慢行隔离
                    case 14:
                        return "慢行隔离";
                    //人机隔离
                    case 15:
                        return "人机隔离";
                    //中央标线隔离
                    case 16:
                        return "中央标线隔离";
                    //用户定义类型
                    case 17:
                        return "用户定义类型";
                    //有轨电车道
                    case 18:
                        return "有轨电车道";
                }
                return "";
            }
        }
        

        /// <summary>
        /// Both constructors set this to RoadType.Default.
        /// </summary>
        public RoadType RoadType { get; set; }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        /// <remarks>
        /// 最大宽度为100，最小宽度为0，高程范围为-15到15。
        /// </remarks>
        public SectionElement()
        {
            // The width and elevation fields are not assigned here and stay at 0.
            MinWidth = 0.0;
            MaxWidth = 100;
            MinHeight = -15;
            MaxHeight = 15;
            RoadType = RoadType.Default;
            InitDrawManagerList();
        }
        /// <summary>
        /// 第二种构造函数
        /// </summary>
        public SectionElement(int elementType, double elementWidth)
        {
            this.EleType = elementType;
            // Writes the field directly, so this width skips the clamp, the two-decimal rounding
            // and the PropertyChanged event.
            this.eleWidth = elementWidth;
            MinWidth = 0.0;
            MaxWidth = 100;
            MinHeight = -15;
            MaxHeight = 15;
            RoadType = RoadType.Default;
            InitDrawManagerList();
        }

        /// <summary>
        /// One manager per style, indexed by style number from 0 to StyleCount - 1.
        /// </summary>
        public List<SectionDrawManager> DrawManagerList  { get; set; }//成员为不同款式的绘制管理器
        /// <summary>
        /// Filled with ten entries by InitDrawManagerList.
        /// </summary>
        public List<PublicImgDrawDetail> PubDrawDetailList { get; set; }//单个元素的分类绘制条件
        /// <summary>
        /// 对象复制
        /// </summary>
        /// <returns>
        /// SectionElement对象
        /// </returns>
        public object Clone()
        {
            // MemberwiseClone makes a shallow copy: the clone shares DrawManagerList,
            // PubDrawDetailList and their managers, which were built with the original element
            // passed in.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// style indexes DrawManagerList directly, so it must lie in 0..StyleCount-1 or the list
        /// indexer throws.
        /// </summary>
        public void DrawImage(UC_ElementDrawer uc, int style)
        {
            //假设绘制顺序固定
            
            foreach (TypicalEleImgDrawer drawer in DrawManagerList[style].ImgDrawerList)
            {
                // Each drawer draws in ImgDrawerList order.
                drawer.DrawImage(uc);
            }
           
        }

        //创建SectionElement时调用，初始化各款式的绘制管理器
        public void InitDrawManagerList()
        {
            // Calling this again replaces both lists, dropping any enable flags or selections held
            // by the earlier drawers.
            DrawManagerList = new List<SectionDrawManager>();

            // The detail list is filled before the managers are built, so it is already populated
            // when each SectionDrawManager constructor receives this element.
            PubDrawDetailList = new List<PublicImgDrawDetail>();//10个绘制细节
            for (int i = 0; i < 10; i++)//创建10个绘制细节
            {
                PubDrawDetailList.Add(new PublicImgDrawDetail());
            }
            for (int i = 0; i < GlobalValue.StyleCount; i++)
            {
                SectionDrawManager drawerManager = new SectionDrawManager(i, this);
                DrawManagerList.Add(drawerManager);
            }
        }

        //根据type和flag设置使用哪种绘制规则,被menu调用
        public virtual void SetImgDrawerEnableByType(Type t, bool flag)
        {
            for (int i = 0; i < GlobalValue.StyleCount; i++)
            {
                foreach (TypicalEleImgDrawer drawer in DrawManagerList[i].ImgDrawerList)
                {
                    // GetType() == t is an exact match, so drawers of a subclass of t are not
                    // affected.
                    if (drawer.GetType() == t)
                    {
                       
                        // Applies the flag to the matching drawer in every style, not only the one
                        // being drawn.
                        drawer.PubDrawDetail.IsEnable = flag;

                    }
                }
            }
        }

        //根据type获取drawer列表
        public List<TypicalEleImgDrawer> GetImgDrawerByType(Type t)
        {
            // Results are in style order and then in list order within each style; if nothing
            // matches, the list is empty.
            List<TypicalEleImgDrawer> list = new List<TypicalEleImgDrawer>();
            for (int i = 0; i < GlobalValue.StyleCount; i++)
            {
                foreach (TypicalEleImgDrawer drawer in DrawManagerList[i].ImgDrawerList)
                {
                    if (drawer.GetType() == t)
                    {
                        list.Add(drawer);
                    }
                }
            }
            return list;
        }

        //若路段上某款式的元素更换，更新相关绘制器
        public virtual void UpdateDrawers()
        {
            for (int i = 0; i < GlobalValue.StyleCount; i++)
            {
                foreach (TypicalEleImgDrawer drawer in DrawManagerList[i].ImgDrawerList)
                {
                    // Every drawer of every style is refreshed, whatever its type.
                    drawer.UpdateDate();
                }
            }
        }

        //用户需要指定某路段的某款式绘制时选择(添加或删除)的具体PubDetail/EleDetail
        public void SetDefaultSelectedDrawer(int[] drawerIndex, Type t)
        {
            for (int i = 0; i < GlobalValue.StyleCount; i++)
            {
                foreach (TypicalEleImgDrawer drawer in DrawManagerList[i].ImgDrawerList)
                {
                    if (drawer.GetType() == t)
                    {
                        // drawerIndex needs one entry per style: with {0, 2} and two styles, style
                        // 0 selects EleImgDrawerList[0] and style 1 selects EleImgDrawerList[2].
                        drawer.SelectedImageDrawer = drawer.EleImgDrawerList[drawerIndex[i]];
                    }
                }
            }
        }
        //按照attachType绘制上下部时的次序(附着类型值越大越后绘制，相同时按照未排序时DrawList的下标绘制)
        //依赖于GlobalDefine中不能有相同的deltype，否则用于判断的依据就不唯一
        public List<int> GetAttachTypeOrder()
        {
            List<int> indexList = new List<int>();
            // Only style 0's drawer list decides the order, so the result assumes every style
            // holds its drawers in the same order.
            List<TypicalEleImgDrawer> drawerList = DrawManagerList[0].ImgDrawerList;
            for (int i = 0; i < drawerList.Count; i++)//对drawer根据AttachType排序
            {
                // Selection sort: each pass picks the unrecorded drawer with the smallest
                // AttachEleType. A value of 100 or more never beats min, so such a pass records
                // -1.
                int min = 100;
                int currentIndex = -1;
                for (int j = 0; j < drawerList.Count; j++)//每次找未经记录的最小AttachType
                {
                    if (!indexList.Contains(j))
                    {
                        // Strict < keeps the lowest index among ties; AttachEleType values [2, 0,
                        // 2] give the order [1, 0, 2].
                        if ((int)(drawerList[j].AttachEleType) < min)
                        {
                            min = (int)(drawerList[j].AttachEleType);
                            currentIndex = j;
                        }
                    }
                }
                // One index is added per outer pass, so the result has exactly as many entries as
                // there are drawers.
                indexList.Add(currentIndex);
            }
            return indexList;
        }


        //为方便控件后台事件函数，设置默认参数，如行车道米式的隔离栅对称，曲线半径大于某值时断开等
        public virtual void SetDefaultValue()
        {
        }

    }

#endregion
}
