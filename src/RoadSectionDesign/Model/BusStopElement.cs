/*
 * A bus-stop facility element whose type is limited to 9 or 10; it starts unlocked with zero width
 * and height 1, placed left with no surface, and has a width range of 1 to 20.
 */
using System;
using RoadSectionDesign.Helper;

namespace RoadSectionDesign.Model
{
    [Serializable]
    class BusStopElement : SectionElement
    {
        private int elementType;


        public BusStopElement(int eletype)
        {
            this.EleType = eletype;
            
            EleLock = RoadSectionDesign.Helper.EleLock.UnLock;
            EleWidth = 0;
            EleHeight = 1;
            
            MinWidth = 1;
            MaxWidth = 20;
            MinHeight = -15;
            MaxHeight = 15;
            SetDefaultValue();
            InitDrawManagerList();
        }
   
        public override int EleType
        {
            get { return elementType; }
            set
            {
                // Any other value, such as 8, is stored as -1 rather than rejected, so a bad
                // constructor argument leaves the element with type -1.
                if (value == 9 || value == 10)
                    elementType = value;
                else 
                    elementType = -1;
            }
        }

        public override void SetDefaultValue()
        {
            Location = ImageLocation.Left;
            SurfaceType = SurfaceType.None;
            RoadType = RoadSectionDesign.Helper.RoadType.Facility;
        }
      
    }
}
