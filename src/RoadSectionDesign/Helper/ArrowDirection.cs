/*
 * Eleven members valued 0 through 10; None is last, so U is the default.
 */
namespace RoadSectionDesign.Helper
{
    public enum ArrowDirection
    {
        U, L, S, R, UL, US, LS, LR, SR, Park, None
    }
}
