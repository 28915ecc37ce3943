/*
 * Event-handler signature taking a sender and EventArgs, returning nothing.
 */
using System;

namespace RoadSectionDesign.Helper
{
    public delegate void TimerHandler(object sender, EventArgs e);

}
