/*
 * Standard sender-plus-EventArgs handler signature with a void result.
 */
using System;

namespace RoadSectionDesign.UserControls
{
    public delegate void SelectedEventHandler(object sender, EventArgs e);
}
