/*
 * Two phases, Init then Adjust; Init is the default.
 */
namespace RoadSectionDesign.Helper
{
    public enum SectionCalculateState
    {
        Init, Adjust
    }
}
