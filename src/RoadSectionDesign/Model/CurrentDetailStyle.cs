/*
 * Carries the Type picked as the current detail style and holds no other state.
 */
using System;

namespace RoadSectionDesign.Model
{
    public class CurrentDetailStyle
    {
        public Type SelectedDetailType { get; set; }
    }
}
