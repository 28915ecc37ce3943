/*
 * Four-way mode: nothing pending, or a dimension, image or text insertion.
 */
namespace RoadSectionDesign.Helper
{
    public enum AddInsertItemState
    {
        None,
        AddDim,
        AddImg,
        AddText
    } 
}
