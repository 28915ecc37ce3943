/*
 * Center, Left or Right; unlike ImageLocation, Center is the 0 default here.
 */
namespace RoadSectionDesign.Helper
{
    public enum LampLocation
    {
        Center, Left, Right
    }
}
