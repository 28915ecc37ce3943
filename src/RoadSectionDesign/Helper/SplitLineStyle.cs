/*
 * Border or Line; Border is 0 and the default.
 */
namespace RoadSectionDesign.Helper
{
    public enum SplitLineStyle
    {
        Border, Line
    }
}
