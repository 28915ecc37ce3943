/*
 * House, Woods, Grass or None; None is last, so House is the default.
 */
namespace RoadSectionDesign.Helper
{
    public enum SideViewType
    {
        House, Woods, Grass, None
    }
}
