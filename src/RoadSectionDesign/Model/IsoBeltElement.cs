/*
 * An isolation-belt element whose numeric type, belt type and lamp settings decide which feature
 * drawers are enabled and how it is drawn. The constructor sets EleType to -1 first, so the
 * IsoBeltType getter keeps the belt type passed in instead of deriving one. It then enables the
 * bush and tree drawers and disables barrier and lamp. Changing LampLocation or Lamptype triggers
 * UpdateDrawers so the drawing follows the new value.
 */
using RoadSectionDesign.Helper;
using System;

namespace RoadSectionDesign.Model
{
    [Serializable]
    class IsoBeltElement : SectionElement
    {
        private int elementType;
        private IsoBeltType isoBeltType;
        private LampLocation lampLocation;
        private LampType lampType;
        public override int EleType 
        { 
            get { return elementType; } 
            set 
            {
                // Types 11 and 16 are treated as one pair: either input is stored as 11 when
                // IsHardIsoBelt is true and as 16 otherwise, e.g. setting 11 with IsHardIsoBelt
                // false stores 16. The choice is made only at assignment, so flipping
                // IsHardIsoBelt later does not change a stored type.
                if (value == 11 || value==16)
                {
                    if (IsHardIsoBelt == true)
                        this.elementType = 11;
                    else
                        this.elementType = 16;

                }else
                    this.elementType = value;
            } 
        }

        public bool IsHardIsoBelt { get; set; }

        public IsoBeltType IsoBeltType
        {
            get
            {
                // A positive type overwrites the stored belt type on every read, so a value set
                // through the setter survives only while EleType is 0 or less. Types 11 and 16
                // read back as Center; any unlisted type reads back as Unkown.
                if(this.EleType>0)
                {
                    switch (this.EleType)
                    {
                        case 11:
                        case 16:
                            isoBeltType = IsoBeltType.Center;
                            break;
                        case 12:
                            isoBeltType = IsoBeltType.SplitFlow;
                            break;
                        case 13:
                            isoBeltType = IsoBeltType.BicVeh;
                            break;
                        case 14:
                            isoBeltType = IsoBeltType.SlowVeh;
                            break;
                        case 15:
                             isoBeltType = IsoBeltType.PedVeh;
                            break;
                        default:
                             isoBeltType = IsoBeltType.Unkown;
                            break;
                    }
                }
                return isoBeltType;
            }
            set
            {
                this.isoBeltType = value;
            }
        }
        
        public IsoBeltElement(IsoBeltType isoBeltType)
        {
            EleLock = EleLock.UnLock;
            EleWidth = 0;
            EleHeight = 1;
            // Set to -1 before IsoBeltType is assigned, because any positive type would make the
            // IsoBeltType getter ignore the value stored here.
            EleType = -1;
            IsHardIsoBelt = true;
            IsoBeltType = isoBeltType;
            SetIsobeltType(true, true, false, false);
            MinWidth = 0.25;
            MaxWidth = 50;
            MinHeight = -15;
            MaxHeight = 15;
            SetDefaultValue();
            InitDrawManagerList();
        }

        public override void SetDefaultValue()
        {
            Location = ImageLocation.Center;
            // LampLocation goes through its setter, so UpdateDrawers also runs when the defaults
            // are applied.
            LampLocation = LampLocation.Center;
            SurfaceType = SurfaceType.IsoBelt;
            RoadType =RoadSectionDesign.Helper. RoadType.Earth;
        }

        /// <summary>
        /// 单侧路灯或双侧
        /// </summary>
        public LampLocation LampLocation
        {
             get { return lampLocation; }
             set
             {
                 // The value is stored before UpdateDrawers so the redraw uses it.
                 lampLocation = value;
                 UpdateDrawers();
             }
        }

        /// <summary>
        ///单侧路灯或双侧路灯
        /// </summary>
        public LampType Lamptype
        {
            get { return lampType; }
            set
            {
                lampType = value;
                UpdateDrawers();
            }
        }

        /// <summary>
        /// 根据隔离带类型，设置可用的相应地物
        /// </summary>
        /// <param name="hasBush"></param>
        /// <param name="hasTree"></param>
        /// <param name="hasBarrier"></param>
        /// <param name="hasLamp"></param>
        public void SetIsobeltType(bool hasBush,bool hasTree,bool  hasBarrier, bool hasLamp)
        {
            // Each flag enables or disables the image drawer of one feature type; the constructor
            // passes bush and tree on, barrier and lamp off.
            SetImgDrawerEnableByType(typeof(BushEleImgDrawer), hasBush);
            SetImgDrawerEnableByType(typeof(TreeEleImgDrawer), hasTree);
            SetImgDrawerEnableByType(typeof(BarrierEleImgDrawer), hasBarrier);
            SetImgDrawerEnableByType(typeof(LampEleImgDrawer), hasLamp);
        }
    }
}
