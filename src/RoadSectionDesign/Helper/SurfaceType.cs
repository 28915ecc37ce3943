/*
 * Six surfaces; None sits at 2, so unset values mean PaveMent.
 */
namespace RoadSectionDesign.Helper
{
    public enum SurfaceType
    {
        PaveMent, Asphalt, None, Earth, IsoBelt, Water
    }
}
