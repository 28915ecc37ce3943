/*
 * Twenty members numbered 0 to 19 from OverPass; Exception is last, so OverPass is the default.
 */
using System;

namespace RoadSectionDesign.Helper
{
    public enum AttachEleType
    {
        OverPass, Water, CarIn, CarOut, BusIn, BusOut, TramcarIn, TramcarOut, TruckIn, TruckOut, Pedestrian,
        BicycleIn, BicycleOut, BusStop, ParkCar, Tree, Bush, Barrier, Lamp, Exception
    } 
}
