/*
 * Holds one road grade's design limits: speed, red-line width and minimum and maximum values for
 * each kind of lane, bus facility and intersection approach. The full constructor copies each pair
 * and builds a matching "min ~ max" Detail string, while pedestrian and non-motorized lanes fall
 * back to zeros and the literal "无" when their existence flag is not 1. Clone gives an independent
 * copy because every member is an int, double or string.
 */
using System;

namespace RoadSectionDesign.Model
{ 
    /// <summary>
    /// 道路等级设计参数
    /// 数据来自于数据库，与RoadRankInfo对应
    /// </summary>
    [Serializable]
    public class RoadRankInfo : System.ICloneable
    {
        /// <summary>
        /// Leaves all numbers at zero and all strings, including every Detail string, null.
        /// </summary>
        public  RoadRankInfo() { }

        public RoadRankInfo(int id, string roadFeatureName, int speed, int trafficLaneMin, int trafficLaneMax, int redLine, int isExistPedestrianLane, double pedestrianLaneMin, double pedestrianLaneMax, int isExistNonMotorizedLane, double nonMotorizedLaneMin, double nonMotorizedLaneMax, double generalRoadLaneMin, double generalRoadLaneMax, double bigLaneMin, double bigLaneMax, double totalBuswayMin, double totalBuswayMax, double crossIntersectionRoadMin, double crossIntersectionRoadMax, double busHarbourRoadMin, double busHarbourRoadMax, double ordinaryBusStationMin, double ordinaryBusStationMax, double brtStationMin, double brtStationMax)
        {
            Id = id;
            RoadRankName = roadFeatureName;
            Speed = speed;
            TrafficLaneMin = trafficLaneMin;
            TrafficLaneMax = trafficLaneMax;
            // Built once from the two limits, e.g. 2 and 4 give "2 ~ 4"; setting TrafficLaneMin or
            // TrafficLaneMax later does not rebuild it.
            TrafficLaneDetail = TrafficLaneMin + " ~ " + TrafficLaneMax;
            RedLine = redLine;
            IsExistPedestrianLane = isExistPedestrianLane;
            // Only a flag of exactly 1 counts as present; any other value, such as 0 or 2,
            // discards the passed limits and stores zeros.
            if (isExistPedestrianLane == 1)
            {
                this.PedestrianLaneMin = pedestrianLaneMin;
                this.PedestrianLaneMax = pedestrianLaneMax;
                // Doubles are concatenated with the current culture's formatting, so 1.5 and 3
                // give "1.5 ~ 3" under a culture that uses a point as decimal separator.
                this.PedestrianLaneDetail = pedestrianLaneMin + " ~ " + pedestrianLaneMax;
            }
            else
            {
                PedestrianLaneMin = PedestrianLaneMax = 0;
                PedestrianLaneDetail = "无";
            }
            IsExistNonMotorizedLane = isExistNonMotorizedLane;
            // This check reads the property just assigned from isExistNonMotorizedLane, so it
            // behaves the same as testing the parameter.
            if (IsExistNonMotorizedLane == 1)
            {
                this.NonMotorizedLaneMin = nonMotorizedLaneMin;
                this.NonMotorizedLaneMax = nonMotorizedLaneMax;
                this.NonMotorizedLaneDetail = nonMotorizedLaneMin + " ~ " + nonMotorizedLaneMax;
            }
            else
            {
                NonMotorizedLaneMin = NonMotorizedLaneMax = 0;
                NonMotorizedLaneDetail = "无";
            }
            // The remaining ranges have no existence flag and are always copied with their Detail
            // string, even when both limits are 0, giving "0 ~ 0".
            this.GeneralRoadLaneMin = generalRoadLaneMin;
            this.GeneralRoadLaneMax = generalRoadLaneMax;
            this.GeneralRoadLaneDetail = generalRoadLaneMin + " ~ " + generalRoadLaneMax;
            this.BigLaneMin = bigLaneMin;
            this.BigLaneMax = bigLaneMax;
            this.BigLaneDetail = bigLaneMin + " ~ " + bigLaneMax;
            this.TotalBuswayMin = totalBuswayMin;
            this.TotalBuswayMax = totalBuswayMax;
            this.TotalBuswayDetail = totalBuswayMin + " ~ " + totalBuswayMax;
            this.CrossIntersectionRoadMin = crossIntersectionRoadMin;
            this.CrossIntersectionRoadMax = crossIntersectionRoadMax;
            this.CrossIntersectionRoadDetail = crossIntersectionRoadMin + " ~ " + crossIntersectionRoadMax;
            this.BusHarbourRoadMin = busHarbourRoadMin;
            this.BusHarbourRoadMax = busHarbourRoadMax;
            this.BusHarbourRoadDetail = busHarbourRoadMin + " ~ " + busHarbourRoadMax;
            this.OrdinaryBusStationMin = ordinaryBusStationMin;
            this.OrdinaryBusStationMax = ordinaryBusStationMax;
            this.OrdinaryBusStationDetail = ordinaryBusStationMin + " ~ " + ordinaryBusStationMax;
            this.BrtStationMin = brtStationMin;
            this.BrtStationMax = brtStationMax;
            this.BrtStationDetail = brtStationMin + " ~ " + brtStationMax;
        }

        public int Id { get; set; }
        public string RoadRankName { get; set; }
        public int Speed { get; set; }
        public int RedLine { get; set; }
        public int TrafficLaneMin { get; set; }
        public int TrafficLaneMax { get; set; }
        public string TrafficLaneDetail { get; set; }

        /// <summary>
        /// Existence flag stored as passed; only 1 is treated as present by the constructor.
        /// </summary>
        public int IsExistPedestrianLane { get; set; }
        public double PedestrianLaneMin { get; set; }
        public double PedestrianLaneMax { get; set; }
        public string PedestrianLaneDetail { get; set; }

        public int IsExistNonMotorizedLane { get; set; }
        public double NonMotorizedLaneMin { get; set; }
        public double NonMotorizedLaneMax { get; set; }
        public string NonMotorizedLaneDetail { get; set; }

        public double GeneralRoadLaneMin { get; set; }
        public double GeneralRoadLaneMax { get; set; }
        public string GeneralRoadLaneDetail { get; set; }

        public double BigLaneMin { get; set; }
        public double BigLaneMax { get; set; }
        public string BigLaneDetail { get; set; }

        public double TotalBuswayMin { get; set; }
        public double TotalBuswayMax { get; set; }
        public string TotalBuswayDetail { get; set; }

        public double CrossIntersectionRoadMin { get; set; }
        public double CrossIntersectionRoadMax { get; set; }
        public string CrossIntersectionRoadDetail { get; set; }

        public double BusHarbourRoadMin { get; set; }
        public double BusHarbourRoadMax { get; set; }
        public string BusHarbourRoadDetail { get; set; }

        public double OrdinaryBusStationMin { get; set; }
        public double OrdinaryBusStationMax { get; set; }
        public string OrdinaryBusStationDetail { get; set; }

        public double BrtStationMin { get; set; }
        public double BrtStationMax { get; set; }
        public string BrtStationDetail { get; set; }

        #region ICloneable 成员

        public object Clone()
        {
            // A shallow copy is enough: strings are immutable and the rest are value types, so
            // changing the copy never affects the original.
            return this.MemberwiseClone();
        }

        #endregion
    }
}
