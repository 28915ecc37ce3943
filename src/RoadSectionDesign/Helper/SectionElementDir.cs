/*
 * In, Out or NoDirection; an unset value reads as In.
 */
namespace RoadSectionDesign.Helper
{
    public enum SectionElementDir
    {
        In, Out, NoDirection
    }
}
