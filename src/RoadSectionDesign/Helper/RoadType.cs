/*
 * Five kinds, with an explicit Default member at 0 as the unset value.
 */
namespace RoadSectionDesign.Helper
{
    public enum RoadType
    {
        Default,
        Driveway,
        Pavement,
        Earth,
        Facility
    }
}
