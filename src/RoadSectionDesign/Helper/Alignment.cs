/*
 * Picks horizontal or vertical; Horizontal is 0, the default value.
 */
namespace RoadSectionDesign.Helper
{
    public enum Alignment
    {
        Horizontal,
        vertical
    } 
}
