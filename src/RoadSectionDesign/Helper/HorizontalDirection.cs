/*
 * Left or Right; Left is value 0 and the default.
 */
namespace RoadSectionDesign.Helper
{
    public enum HorizontalDirection
    {
        Left, Right
    }
}
