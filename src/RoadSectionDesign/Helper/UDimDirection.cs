namespace RoadSectionDesign.Helper
{
    public enum UDimDirection
    {
        /// <summary>
        /// Vertical is 0 here, the reverse of Alignment, where Horizontal is 0.
        /// </summary>
        Vertical, Horizontal
    }//end public enum UDimDirection 
}
