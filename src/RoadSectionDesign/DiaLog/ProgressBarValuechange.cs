/*
 * A parameterless, void callback type; subscribers are invoked with no arguments.
 */
namespace RoadSectionDesign.DiaLog
{
    public delegate void ProgressBarValuechange();
}
