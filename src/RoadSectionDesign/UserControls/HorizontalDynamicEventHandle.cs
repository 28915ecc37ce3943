/*
 * Handler shape taking a sender and EventArgs, with no return value.
 */
using System;

namespace RoadSectionDesign.UserControls
{
    public delegate void DynamicHeightChangeEventHandler(object sender, EventArgs e);
}
