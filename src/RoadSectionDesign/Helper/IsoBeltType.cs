/*
 * Six kinds valued 0 to 5; Unkown is 0, so unset values read as Unkown.
 */
namespace RoadSectionDesign.Helper
{
    public enum IsoBeltType
    {
        Unkown, Center, SplitFlow, BicVeh, SlowVeh, PedVeh
    }
}
