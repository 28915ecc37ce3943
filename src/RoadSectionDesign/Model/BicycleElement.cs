/*
 * A bicycle-lane section element that starts unlocked with zero width, height 0.8, type 2 and a
 * width range of 1 to 50, and redraws itself when its direction changes.
 */
using RoadSectionDesign.Helper;
using System;

namespace RoadSectionDesign.Model
{
    [Serializable]
    class BicycleElement : SectionElement
    {
        private SectionElementDir direction;
        public override SectionElementDir Direction
        {
            get { return direction; }
            set
            {
                direction = value;
                UpdateDrawers();
            }
        
        }

        public BicycleElement(SectionElementDir direction)
        {
            EleLock = EleLock.UnLock;
            EleWidth = 0;
            EleType = 2;
            EleHeight = 0.8;
            Direction = direction;
            MinWidth = 1;
            MaxWidth = 50;
            MinHeight = -15;
            MaxHeight = 15;
            // SetDefaultValue runs before InitDrawManagerList, so the location, surface and road
            // type it sets are already assigned when the drawer list is built.
            SetDefaultValue();
            InitDrawManagerList();
        }

        public override void SetDefaultValue()
        {
            Location = ImageLocation.Center;
            SurfaceType = SurfaceType.Asphalt;
            RoadType = RoadSectionDesign.Helper.RoadType.Driveway;
        }
    }
}
