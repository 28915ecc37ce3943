/*
 * Three states; Init is 0 and thus the default, and NoState is 2.
 */
namespace RoadSectionDesign.Helper
{
    public enum CrossSectionState
    {
        Init, Adjustment, NoState
    }
}
