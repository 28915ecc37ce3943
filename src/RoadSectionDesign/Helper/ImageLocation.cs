/*
 * Left, Center or Right placement; an unset value means Left.
 */
namespace RoadSectionDesign.Helper
{
    public enum ImageLocation
    {
        Left, Center, Right
    }
}
