/*
 * Two-member choice; OneBrance is 0 and the default.
 */
namespace RoadSectionDesign.Helper
{
    public enum LampType
    {
        OneBrance, TwoBrance
    }
}
