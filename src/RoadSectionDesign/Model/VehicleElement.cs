/*
 * A motor-lane element whose type is restricted to the values listed on EleType, with a travel
 * direction, an arrow direction and a flag for counting lateral width. It starts unlocked at
 * height 0.8 with a width range of 2 to 10. Once its drawers exist, its first drawer is given the
 * first asphalt surface style.
 */
using RoadSectionDesign.Helper;
using System;

namespace RoadSectionDesign.Model
{
    /// <summary>
    /// 机动车道元素
    /// </summary>
    [Serializable]
    class VehicleElement : SectionElement
    {
        private SectionElementDir direction;
        private int elementType;
        public override SectionElementDir Direction 
        {
            get { return direction; }
            set
            {
                direction = value;
                UpdateDrawers();
            }
          
        }

        /// <summary>
        /// 机动车道含以下类型：
        /// 机动车道=3
        /// 公交专用道=4
        /// 路内停车带=5
        /// 路外停车带=6
        /// 路内快速公交=18
        /// </summary>
        public override int EleType
        {
            get { return elementType; }
            set
            {

                // Values outside the list, e.g. 7, are stored as -2.
                if (value >= 3 && value <= 6	|| value==18)
                    elementType = value;
                else
                    elementType = -2;
            }

        }

        /// <summary>
        /// 箭头方向 S,W,E,WS,ES
        /// </summary>
        public ArrowDirection ArrowDirection { get; set; }

        /// <summary>
        /// 是否添加各类车道的横向宽度
        /// 如添加则宽度算入横断面总宽度
        /// </summary>
        public bool HasLateralWidth { get; set; }

        public VehicleElement(int eleType, SectionElementDir direction)
        {
            EleLock = EleLock.UnLock;
            EleWidth = 0;
            EleType = eleType;
            EleHeight = 0.8;
            // Direction goes through the overriding setter, so UpdateDrawers runs before
            // InitDrawManagerList has built the drawers.
            Direction = direction;
            HasLateralWidth = false;
            MinWidth = 2;
            MaxWidth = 10;
            MinHeight = -15;
            MaxHeight = 15;
            SetDefaultValue();
            InitDrawManagerList();
            // Must follow InitDrawManagerList, which fills DrawManagerList; it indexes the first
            // drawer and the first matched style directly.
            DrawManagerList[0].SurfaceStyle = new SurfaceStyleTypes().GetMatchedSurfaceStyle(SurfaceType.Asphalt, 0)[0];
        }

        public override void SetDefaultValue()
        {
            Location = ImageLocation.Center;
            ArrowDirection = ArrowDirection.S;
            SurfaceType = SurfaceType.Asphalt;
            RoadType = RoadSectionDesign.Helper.RoadType.Driveway;
        }

        
    }
}
