/*
 * Four kinds valued 0 to 3; Water is the default.
 */
namespace RoadSectionDesign.Helper
{
    public enum UserDefineType
    {
        Water, Overpass,ParkLane, URoadface
    }
}
