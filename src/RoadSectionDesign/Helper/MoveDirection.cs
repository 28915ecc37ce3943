/*
 * Four directions in clockwise order from Left, valued 0 to 3.
 */
namespace RoadSectionDesign.Helper
{
    public enum MoveDirection
    {
        Left, Up, Right, Down
    }
}
