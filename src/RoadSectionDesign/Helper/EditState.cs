/*
 * Six edit modes valued 0 to 5; None comes last, so ItemEdit is the default.
 */
namespace RoadSectionDesign.Helper
{
    public enum EditState
    {
        ItemEdit, ElementEdit, DetailEdit, DimEdit, TextEdit, None
    }
}
