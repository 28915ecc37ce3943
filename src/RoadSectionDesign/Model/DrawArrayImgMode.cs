/*
 * Two modes: DrawByRatio (0, the default) or DrawByCount (1).
 */
namespace RoadSectionDesign.Model
{
    public enum DrawArrayImgMode
    {
        DrawByRatio,
        DrawByCount
    }
}
