/*
 * A sidewalk element with type 1 that starts unlocked with zero width and height 1, centred, with
 * a pavement surface, its width limited to 1 to 50 and its height to -15 to 15.
 */
using RoadSectionDesign.Helper;
using System;

namespace RoadSectionDesign.Model
{
    /// <summary>
    /// 人行道元素
    /// </summary>
    [Serializable]
    class PedestrianElement : SectionElement
    {

        public PedestrianElement()
        {
            EleLock = EleLock.UnLock;
            EleWidth = 0;
            EleType = 1;
            EleHeight = 1;
            MinWidth = 1;
            MaxWidth = 50;
            MinHeight = -15;
            MaxHeight = 15;
            SetDefaultValue();
            InitDrawManagerList();
        }

        public override void SetDefaultValue()
        {
            Location = ImageLocation.Center;
            SurfaceType = SurfaceType.PaveMent;
            RoadType = RoadSectionDesign.Helper.RoadType.Pavement;
        }
    }
}
