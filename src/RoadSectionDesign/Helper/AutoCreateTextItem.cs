/*
 * Single-member enum; AutoCreate, value 0, is also its default.
 */
namespace RoadSectionDesign.Helper
{
    public enum AutoCreateTextItem
    {
        AutoCreate
    }
}
