/*
 * Callback type with no parameters and no return value.
 */
namespace RoadSectionDesign.UserControls
{
    public delegate void myDelegate();
}
