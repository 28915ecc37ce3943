/*
 * Holds one road cross-section as an ordered list of elements from one edge to the other and works
 * out their widths against the red-line width. InitSectionSeries lays out a symmetric default
 * section from the lane counts, speed and road class, then InsertSideTrip adds roadway strips
 * beside lanes. CalculateElementWidth fills widths row by row from the database parameter tables
 * until the total reaches the red line, trims an overshoot or pads a shortfall, and drops
 * zero-width elements. Insert and delete recompute belt types from their neighbours, and
 * InitIsoBeltAndLampType and SetVehImageIndex then set drawing options from those types. Speed and
 * RedLineLength read through RoadInputPara, so it must be assigned before any of this runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RoadSectionDesign.Helper;
using RoadSectionDesign.Model;
using System.Windows;

namespace RoadSectionDesign
{
    [Serializable]
    public class RoadSection
    {
        /// <summary>
        /// Order matters: belt types, strip insertion and lateral clearance are all decided from
        /// the entries directly before and after an element.
        /// </summary>
        public List<SectionElement> EleList = new List<SectionElement>();
        public SectionDBSource DBSouce { get; set; }
        /// <summary>
        /// Sum of the row-0 widths of every element, refreshed during each width calculation and
        /// used to decide whether an overshoot may be trimmed.
        /// </summary>
        public double TheQueryMinRedLineLength { get; set; }
        public RoadInputPara RoadInputPara { get; set; }
        public int Speed { get { return RoadInputPara.Rank.Speed; } set { RoadInputPara.Rank.Speed = value; } }
        
        public double RedLineLength { get { return RoadInputPara.RedLineLength; } set { RoadInputPara.RedLineLength = value; } }
        
        /// <summary>
        /// Computed from EleList on every read, so it reflects width changes made through filtered
        /// lists that hold the same element objects.
        /// </summary>
        public double TotalWidth 
        {
            get 
            {
                double totalWidth = 0.0;
                foreach (var se in EleList)
                {
                    totalWidth += se.EleWidth;
                }
                return totalWidth;
            }
        }
        public SectionDBSource CrossPara { get; set; }
        /// <summary>
        /// 初始化断面系列（车道，绿化带，非机动车道，人行道）
        /// </summary>
        public void InitSectionSeries()
        {
            // Example with 2 inbound and 2 outbound lanes on a 主干道 at speed 50: pedestrian, belt,
            // bicycle, belt, two type-3 inbound lanes, centre belt, two type-3 outbound lanes,
            // belt, bicycle, belt, pedestrian, 13 elements before strips are added.
            int speed = RoadInputPara.Rank.Speed;
            // The list is rebuilt from nothing, so earlier elements, with their widths and locks,
            // are discarded.
            EleList.Clear();

            EleList.Add(new PedestrianElement());
            EleList.Add(new IsoBeltElement(IsoBeltType.PedVeh));
            EleList.Add(new BicycleElement(SectionElementDir.In));
            // Belts between bicycle lanes and traffic lanes appear only with more than two lanes
            // in total; with 1+1 lanes the bicycle lanes sit directly beside the traffic lanes.
            if (RoadInputPara.InLaneNo + RoadInputPara.OutLaneNo > 2)
            {
                EleList.Add(new IsoBeltElement(IsoBeltType.BicVeh));
            }
            for (int i = 0; i < RoadInputPara.InLaneNo; i++)
            {
                // With three or more inbound lanes, the first lane gets type 4 or 5 by road class;
                // any other class gets an ordinary lane.
                if (RoadInputPara.InLaneNo >= 3 && i == 0)
                {
                    if (RoadInputPara.Rank.RoadRankName == "快速路")
                        EleList.Add(new VehicleElement(4, SectionElementDir.In));
                    else if (RoadInputPara.Rank.RoadRankName == "主干道")
                        EleList.Add(new VehicleElement(5, SectionElementDir.In));
                    else
                        EleList.Add(new VehicleElement(3, SectionElementDir.In));
                }
                else
                {
                    EleList.Add(new VehicleElement(3, SectionElementDir.In));
                }
            }
            // Without a centre belt the opposing lanes meet directly, and InsertSideTrip then
            // places a strip between them.
            if (speed > 30 && RoadInputPara.Rank.RoadRankName != "支路" && RoadInputPara.Rank.RoadRankName != "次干道")
            {
                EleList.Add(new IsoBeltElement(IsoBeltType.Center));
            }
            for (int i = 0; i < RoadInputPara.OutLaneNo; i++)
            {
                // Mirrors the inbound rule: with three or more outbound lanes the last one, the
                // outermost lane, gets type 4 or 5 by road class.
                if (RoadInputPara.OutLaneNo >= 3 && i == RoadInputPara.OutLaneNo - 1)
                {
                    if (RoadInputPara.Rank.RoadRankName == "快速路")
                        EleList.Add(new VehicleElement(4, SectionElementDir.Out));
                    else if (RoadInputPara.Rank.RoadRankName == "主干道")
                        EleList.Add(new VehicleElement(5, SectionElementDir.Out));
                    else
                        EleList.Add(new VehicleElement(3, SectionElementDir.Out));
                }
                else
                {
                    EleList.Add(new VehicleElement(3, SectionElementDir.Out));
                }
            }
            if (RoadInputPara.InLaneNo + RoadInputPara.OutLaneNo > 2)
            {
                EleList.Add(new IsoBeltElement(IsoBeltType.BicVeh));
            }
            EleList.Add(new BicycleElement(SectionElementDir.Out));
            EleList.Add(new IsoBeltElement(IsoBeltType.PedVeh));
            EleList.Add(new PedestrianElement());
            // Strips are added last so they see the complete layout.
            InsertSideTrip();
        }
        public void InsertSideTrip()
        {
            // Above 40 a strip 1 wide separates touching opposing lanes and strips 0.5 wide go on
            // each side of a belt that touches a lane. In the 2+2 example at 50 this gives belt,
            // strip, lane, lane, strip, centre belt, strip, lane, lane, strip, belt. At 40 or
            // less, only opposing lanes get a 0.5 strip.
            if (Speed > 40)
            {
                // The loop runs to the last index and reads EleList[i + 1], so it needs the final
                // element to be neither a lane nor a belt; layouts from InitSectionSeries end with
                // a pedestrian element.
                for (int i = 0; i < EleList.Count; i++)
                {
                    if (EleList[i] is VehicleElement)
                    {
                        if (EleList[i + 1] is VehicleElement)
                        {
                            if (!(EleList[i + 1].Direction == EleList[i].Direction))
                            {
                                UserDefineElement ude = new UserDefineElement(UserDefineType.URoadface, ImageLocation.Center);
                                ude.EleWidth = 1;
                                EleList.Insert(i + 1, ude);
                                // Stepping past the new strip leaves it at i, where the tests
                                // below see an element that is neither lane nor belt.
                                i++;
                            }
                        }
                        // This fires only when the lane at i is directly followed by a belt,
                        // because after an insertion i already points at the strip.
                        if (EleList[i + 1] is IsoBeltElement)
                        {
                            UserDefineElement ude = new UserDefineElement(UserDefineType.URoadface, ImageLocation.Center);
                            ude.EleWidth = 0.5;
                            EleList.Insert(i + 1, ude);
                            i++;
                        }
                    }
                    if (EleList[i] is IsoBeltElement)
                    {
                        if (EleList[i + 1] is VehicleElement)
                        {
                            UserDefineElement ude = new UserDefineElement(UserDefineType.URoadface, ImageLocation.Center);
                            ude.EleWidth = 0.5;
                            EleList.Insert(i + 1, ude);
                            i++;
                        }
                    }
                }
            }
            else
            {
                // Stopping one short of the end keeps EleList[i + 1] in range.
                for (int i = 0; i < EleList.Count - 1; i++)
                {
                    if (EleList[i] is VehicleElement)
                    {
                        if (EleList[i + 1] is VehicleElement)
                        {
                            if (!(EleList[i].Direction == EleList[i + 1].Direction))
                            {
                                UserDefineElement ude = new UserDefineElement(UserDefineType.URoadface, ImageLocation.Center);
                                ude.EleWidth = 0.5;
                                EleList.Insert(i + 1, ude);
                                i++;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 计算元素的宽度
        /// </summary>
        /// <param name="calculateState">计算状态：初始化，调整</param>
        public void CalculateElementWidth(SectionCalculateState calculateState)
        {
            // Types come back distinct and ascending, so lane types are filled before belt types.
            // The type being processed when the total first reaches the red line is the one that
            // gets trimmed.
            List<int> elementTypes = GetElementsTypes(EleList);
            #region 不固定的要素的计算
            double lateralWidth = 0;
            // Table lookups take the speed as text.
            string speed = RoadInputPara.Rank.Speed.ToString();
            // In Adjust, unlocked widths restart at 0 so only table rows set them, while locked
            // elements keep their widths.
            if (calculateState == SectionCalculateState.Adjust) InitWidth();//断面调整时，不锁定的要素宽度归0
            // Rows 0 to 31 are tried at most. A row with no value for a type leaves that type's
            // widths as the previous row set them.
            int serialNo = 0;//此层计算条目数
            bool isContinue = true;//有没有进入红线内
            while (isContinue && serialNo <= 31)
            {
                #region 查询条目总宽
                // Type-8 rows give the amount added to lanes whose HasLateralWidth is set; a
                // missing row keeps the previous amount.
                SectionComputePara lateralPara = DBSouce.GetInitPara_Type_Speed_SerialNo(8, speed, serialNo);
                if (lateralPara != null && lateralPara.ValueInfo != "")
                {
                    lateralWidth = Convert.ToDouble(lateralPara.ValueInfo);
                }
                #endregion
                foreach (int type in elementTypes)//其他要素总宽
                {
                    // Locked elements and belts typed -1 are filtered out, so they keep whatever
                    // width they already have.
                    List<SectionElement> lsNotLock = ClearLockedElement(GetElementsByType(type));
                    SectionComputePara sp;
                    if (calculateState == SectionCalculateState.Init) sp = DBSouce.GetInitPara_Type_Speed_SerialNo(type, speed, serialNo);
                    else sp = DBSouce.GetAdjustmentPara_Type_Speed_SerialNo(type, speed, serialNo);
                    foreach (SectionElement se in lsNotLock)
                    {
                        if (sp != null && sp.ValueInfo != "")
                        {
                            // For example, a row value of 3.5 with an added 0.25 makes a flagged
                            // lane 3.75 wide.
                            if (se is VehicleElement && (se as VehicleElement).HasLateralWidth) se.EleWidth = Convert.ToDouble(sp.ValueInfo) + lateralWidth;
                            else se.EleWidth = Convert.ToDouble(sp.ValueInfo);
                        } 
                    }
                    #region 推断断面完成度
                    // Recomputed for every type while row 0 is processed; it depends only on the
                    // element list and the state, so each call gives the same value.
                    if (serialNo == 0)
                    {
                        TheQueryMinRedLineLength = GetTheQueryMinRedLineLength(calculateState);
                    }
                    // Row 0 alone never ends the search; from row 1 on, reaching the red line
                    // stops the outer loop after this pass.
                    if (TotalWidth >= RedLineLength && serialNo > 0)
                    {
                        isContinue = false;//与红线符合，退出循环
                        if (RedLineLength >= TheQueryMinRedLineLength + TotalWidth - RedLineLength)//最小断面取值(三角公式来自初始红线算法)
                        {
                            double overWidth = TotalWidth - RedLineLength;
                            // Each step takes 0.25 from the widest unlocked element of the current
                            // type, so cuts spread across equal-width elements. An overshoot of
                            // 0.6 takes three steps, removing 0.75 and leaving overWidth at -0.15.
                            while (overWidth > 0)
                            {
                                if (lsNotLock.Count > 0)
                                {
                                    SectionElement se = GetTheWidestElement(lsNotLock);
                                    se.EleWidth = se.EleWidth - 0.25;
                                }
                                overWidth -= 0.25;
                            }
                            // The remainder is the amount cut beyond the overshoot, 0.15 in that
                            // example, and is handed back to one belt so the total lands on the
                            // red line.
                            double remainder =  - overWidth;//余量
                            //运算余量所在位置
                            if (remainder > 0 ) FindPlaceForRemainder(remainder);//能用就用不能用再查询其他车道
                            // Leaves the type loop; isContinue is already false, so the outer loop
                            // ends as well.
                            break;
                        }
                    }
                    #endregion
                }
                serialNo++;//层数自增
            }
            // Pads a shortfall if no row reached the red line; when the total is already at or
            // above the line there is nothing to add.
            AssignmentExceedWidth();
            #endregion
            // Elements left at exactly zero are removed, for example unlocked ones reset in Adjust
            // mode that no row filled.
            ClearELementWidthIsZero();
        }
        public void InsertElement(SectionElement se,int index)
        {
            // The index is a position in EleList. All belt types are recomputed afterwards because
            // the new element can change a neighbouring belt's type.
            EleList.Insert(index, se);
            CorrectTheIsoBeltType();
        }
        public void DeleteElement(SectionElement se)
        {
            // Removing an element can give a belt new neighbours, so all belt types are
            // recomputed.
            EleList.Remove(se);
            CorrectTheIsoBeltType();
        }
        public void CorrectTheIsoBeltType()
        {
            for (int i = 0; i < EleList.Count; i++)
            {
                if (EleList[i] is IsoBeltElement)
                {
                    // A belt at either end has only one neighbour and is typed -1.
                    // ClearLockedElement drops type -1, so such a belt is never filled from the
                    // tables or padded.
                    if (i == 0 || i == EleList.Count - 1)
                    {
                        EleList[i].EleType = -1;
                    }
                    else
                    {
                        EleList[i].EleType = GetIsoBeltTypeByList(EleList[i - 1], EleList[i + 1]);
                    }
                }
            }
        }
        public void InitIsoBeltAndLampType()
        {
            for (int i = 0; i < EleList.Count; i++)
            {
                if (EleList[i] is IsoBeltElement)
                {
                    IsoBeltElement ibe = EleList[i] as IsoBeltElement;
                    // Belts wider than 0.5 and belts of 0.5 or less get different flag sets for
                    // the same type.
                    if (ibe.EleWidth > 0.5)
                    {
                        if (ibe.EleType == 11)
                        {
                            ibe.SetIsobeltType(true, false, false, false);
                        }
                        else if (ibe.EleType == 12)
                        {
                            ibe.SetIsobeltType(true, true, false, false);
                        }
                        else if (ibe.EleType == 13)
                        {
                            ibe.SetDefaultSelectedDrawer(new int[]{1,0}, typeof(TreeEleImgDrawer));
                            ibe.SetIsobeltType(true, true, false, true);
                            // Both tests run here, so a type-13 belt with lanes or strips on both
                            // sides ends up with its lamp on the right.
                            if (EleList[i + 1] != null && (EleList[i + 1] is VehicleElement || EleList[i + 1] is UserDefineElement))
                            {
                                ibe.LampLocation = LampLocation.Left;
                                ibe.Lamptype = LampType.OneBrance;
                            }
                            if (EleList[i - 1] != null && (EleList[i - 1] is VehicleElement || EleList[i - 1] is UserDefineElement))
                            {
                                ibe.LampLocation = LampLocation.Right;
                                ibe.Lamptype = LampType.OneBrance;
                            }
                        }
                        else if (ibe.EleType == 14)
                        {
                            ibe.SetIsobeltType(false, true, false, false);
                        }
                        else if (ibe.EleType == 15)
                        {
                            ibe.SetIsobeltType(true, true, false, false);
                        }
                        else
                        {
                            ibe.SetIsobeltType(false, false, false, false);
                        }
                    }
                    else  
                    {
                        if (ibe.EleType == 11)
                        {
                            ibe.SetIsobeltType(false, false, false, false);
                            ibe.EleHeight = 1;
                        }
                        else if (ibe.EleType == 12)
                        {
                            ibe.SetIsobeltType(false, false, true, false);
                        }
                        else if (ibe.EleType == 13)
                        {
                            ibe.SetIsobeltType(false, false, true, false);
                            // In the narrow case the tests are exclusive and only real lanes
                            // count, so a lane after the belt wins and strips are ignored.
                            if (EleList[i + 1] != null && EleList[i + 1] is VehicleElement)
                            {
                                ibe.LampLocation = LampLocation.Left;
                                ibe.Lamptype = LampType.OneBrance;
                            }
                            else if (EleList[i - 1] != null && EleList[i - 1] is VehicleElement)
                            {
                                ibe.LampLocation = LampLocation.Right;
                                ibe.Lamptype = LampType.OneBrance;
                            }
                        }
                        else if (ibe.EleType == 14)
                        {
                            ibe.SetIsobeltType(false, true, false, false);
                        }
                        else if (ibe.EleType == 15)
                        {
                            ibe.SetIsobeltType(false, true, false, false);
                        }
                        else
                        {
                            ibe.SetIsobeltType(false, false, false, false);
                        }
                    }
                }
                else if (EleList[i] is BicycleElement)
                {
                    // On every class except 支路, the first draw manager of a bicycle lane takes the
                    // second asphalt style from the matched list.
                    if (RoadInputPara.Rank.RoadRankName != "支路")
                        EleList[i].DrawManagerList[0].SurfaceStyle = new SurfaceStyleTypes().GetMatchedSurfaceStyle(SurfaceType.Asphalt, 0)[1];
                }
            }
        }
        /// <summary>
        /// 查询两元素之间隔离带类型
        /// </summary>
        /// <param name="se1"></param>
        /// <param name="se2"></param>
        /// <returns>"隔离带类型"</returns>
        private int GetIsoBeltTypeByList(SectionElement se1, SectionElement se2)
        {
            // typeList holds the classes used for matching, with each URoadface strip replaced by
            // the class of the element it stands for. The tests run in order and the first match
            // wins: lane with bicycle lane gives 13, pedestrian with bicycle lane 14, pedestrian
            // with lane 15.
            List<Type> typeList = new List<Type>();
            typeList.Add(se1.GetType());
            typeList.Add(se2.GetType());
            if (se1 is UserDefineElement && (se1 as UserDefineElement).UserDefineType == UserDefineType.URoadface)
            {
                SectionElement se1Equivalent = GetURoadSurfaceType(se1 as UserDefineElement);
                typeList[0] = se1Equivalent.GetType();
            }
            if (se2 is UserDefineElement && (se2 as UserDefineElement).UserDefineType == UserDefineType.URoadface)
            {
                SectionElement se2Equivalent = GetURoadSurfaceType(se2 as UserDefineElement);
                typeList[1] = se2Equivalent.GetType();
            }

            // A roadway strip counts as the element it stands for, so a strip next to a vehicle
            // lane still gives a vehicle–vehicle belt (type 11); two lanes side by side are told
            // apart by direction below.
            if (typeList[0] == typeof(VehicleElement) && typeList[1] == typeof(VehicleElement) && !(se1 is VehicleElement && se2 is VehicleElement))
            {
                return 11;
            }
            else if (se1 is VehicleElement && se2 is VehicleElement)
            {
                // Two real lanes: opposite directions give 11 and the same direction gives 12.
                if (!((se1 as VehicleElement).Direction == (se2 as VehicleElement).Direction))
                {
                    return 11;
                }
                else
                {
                    return 12;
                }
            }
            else if (typeList.Contains(typeof(VehicleElement)) && typeList.Contains(typeof(BicycleElement)))
            {
                return 13;
            }
            else if (typeList.Contains(typeof(PedestrianElement)) && typeList.Contains(typeof(BicycleElement)))
            {
                return 14;
            }
            else if (se1 is PedestrianElement && se2 is PedestrianElement)
            {
                return 14;
            }
            else if (se1 is BicycleElement && se2 is BicycleElement)
            {
                return 14;
            }
            else if (typeList.Contains(typeof(PedestrianElement)) && typeList.Contains(typeof(VehicleElement)))
            {
                return 15;
            }
            else
            {
                // Every other pair gives -1, such as two belts, or a user-defined element that is
                // not a strip beside anything.
                return -1;
            }
        }
        public void SetVehImageIndex(int StyleIndex)
        {
            // Only style 0 is handled; any other index changes nothing.
            if (StyleIndex == 0)
            {
                int countV = 0;
                foreach (SectionElement se in EleList)
                {
                    if (se.EleType == 3)
                    {
                        // Type-3 lanes cycle through the drawer entries between the first and the
                        // last, so with 5 entries successive lanes get entries 1, 2, 3, 1, 2.
                        // Lanes of other types do not advance the count.
                        int index = countV % (se.DrawManagerList[StyleIndex].ImgDrawerList[0].EleImgDrawerList.Count - 2);
                        se.DrawManagerList[StyleIndex].ImgDrawerList[0].SelectedImageDrawer = 
                            se.DrawManagerList[StyleIndex].ImgDrawerList[0].EleImgDrawerList[index + 1];
                        countV++;
                    }
                }
            }
        }
        /// <summary>
        /// 返回用户自定义要素在道路断面中相邻的要素类型
        /// </summary>
        /// <param name="ude"></param>
        /// <returns></returns>
        private SectionElement GetURoadSurfaceType(UserDefineElement ude)
        {
            // A strip at the start stands for a new inbound type-3 lane, and one at the end for an
            // outbound one. In the middle, the element after the strip is checked first: if it is
            // a belt, the strip takes the element before it, so a strip between two belts returns
            // the preceding belt. A middle strip with no belt beside it gives null.
            if (ude.UserDefineType == UserDefineType.URoadface)
            {
                int index = EleList.IndexOf(ude);
                if (index == 0)
                {
                    return new VehicleElement(3, SectionElementDir.In);
                }
                else if (index == EleList.Count - 1)
                {
                    return new VehicleElement(3, SectionElementDir.Out);
                }
                else
                {
                    if (EleList[index + 1] is IsoBeltElement)
                    {
                        return EleList[index - 1];
                    }
                    else if (EleList[index - 1] is IsoBeltElement)
                    {
                        return EleList[index + 1];
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            else
                return null;
        }
        /// <summary>
        /// 纠正机动车横向净距的宽度
        /// </summary>
        public void CorrectVehLateralWidth()
        {
            for (int i = 0; i < EleList.Count; i++)
            {
                // Every lane has its flag recalculated, so the result depends only on its current
                // neighbours.
                if (EleList[i] is VehicleElement)
                {
                    VehicleElement ve = EleList[i] as VehicleElement;
                    ve.HasLateralWidth = JudgeAdjacentElementType(ve);
                }
            }
            
        }
        /// <summary>
        /// 判断要素两边的要素有没有是机动车道
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        private bool JudgeAdjacentElementType(SectionElement se)
        {
            // The flag is set when a neighbour is not a Driveway element. At either end only the
            // single neighbour is checked; in the middle it is cleared only when both neighbours
            // are Driveway. A list with one element gives false.
            if (EleList.Count > 1)
            {
                int index = EleList.IndexOf(se);
                if (index == 0)
                {
                    if (!(EleList[index + 1].RoadType == RoadType.Driveway))
                    {
                        return true;
                    }
                    else
                        return false;
                }
                else if (index == EleList.Count - 1)
                {
                    if (!(EleList[index - 1].RoadType == RoadType.Driveway))
                    {
                        return true;
                    }
                    else
                        return false;
                }
                else
                {
                    if (EleList[index + 1].RoadType == RoadType.Driveway && EleList[index - 1].RoadType == RoadType.Driveway)
                    {
                        return false;
                    }
                    else
                        return true;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 获取不同类型的道路要素列表
        /// </summary>
        /// <param name="ls"></param>
        /// <returns></returns>
        public List<int> GetElementsTypes(List<SectionElement> ls)
        {
            List<int> eleTypes = new List<int>();
            foreach (SectionElement item in ls)
            {
                int typeItem = item.EleType;
                if (!eleTypes.Contains(typeItem))
                {
                    eleTypes.Add(typeItem);
                }
            }
            // The sort fixes the order in which CalculateElementWidth processes types, from the
            // lowest code to the highest.
            eleTypes.Sort();
            return eleTypes;
        }
        /// <summary>
        /// 查找类型相同的道路要素
        /// </summary>
        /// <param name="eleType">元素类型</param>
        /// <returns></returns>
        public List<SectionElement> GetElementsByType(int eleType)
        {
            List<SectionElement> sectionElementsList = new List<SectionElement>();
            // Matches keep their EleList order, so index 0 in FindPlaceForRemainder is the first
            // matching element in the list.
            for (int i = 0; i < EleList.Count; i++)
            {
                if (EleList[i].EleType == eleType)
                {
                    sectionElementsList.Add(EleList[i]);
                }
            }
            return sectionElementsList;
        }
        /// <summary>
        /// 获取最宽的道路要素
        /// </summary>
        /// <returns></returns>
        public SectionElement GetTheWidestElement(List<SectionElement> ls)
        {
            // ls must not be empty; ties go to the earliest element because only a strictly wider
            // one replaces it.
            SectionElement se = ls[0];
            foreach (SectionElement item in ls)
            {
                if (item.EleWidth > se.EleWidth)
                {
                    se = item;
                }
            }
            return se;
        }
        public void FindPlaceForRemainder(double remainder)
        {
            // Types 11 to 16 are tried in order, and the whole remainder goes to the first
            // unlocked element of the first type found. If none is found, the first unlocked
            // element of any type takes it, which needs at least one to exist.
            if (ClearLockedElement(GetElementsByType(11)).Count > 0)
            {
                ClearLockedElement(GetElementsByType(11))[0].EleWidth += remainder;
            }
            else if (ClearLockedElement(GetElementsByType(12)).Count > 0)
            {
                ClearLockedElement(GetElementsByType(12))[0].EleWidth += remainder;
            }
            else if (ClearLockedElement(GetElementsByType(13)).Count > 0)
            {
                ClearLockedElement(GetElementsByType(13))[0].EleWidth += remainder;
            }
            else if (ClearLockedElement(GetElementsByType(14)).Count > 0)
            {
                ClearLockedElement(GetElementsByType(14))[0].EleWidth += remainder;
            }
            else if (ClearLockedElement(GetElementsByType(15)).Count > 0)
            {
                ClearLockedElement(GetElementsByType(15))[0].EleWidth += remainder;
            }
            else if (ClearLockedElement(GetElementsByType(16)).Count > 0)
            {
                ClearLockedElement(GetElementsByType(16))[0].EleWidth += remainder;
            }
            else
            {
                ClearLockedElement(EleList)[0].EleWidth += remainder;
            }
        }
        private void AssignmentExceedWidth()
        {
            // Example: a shortfall of 1.7 with one unlocked type-11 belt and one type-13 belt. The
            // first pass adds 1 and 0.5, leaving 0.2; the second adds 1 to type 11, leaving -0.8,
            // which type 13 then takes, for a net gain of exactly 1.7.
            double remainder = RedLineLength - TotalWidth;
            bool isCycle = false;
            if (remainder > 0) isCycle = true;
            // Each pass adds 1 to type 11 and 0.5 to the other types while the remainder is
            // positive; the first element reached after it drops to zero or below absorbs the
            // negative amount, so the total lands exactly on the red line.
            while (isCycle)
            {
                List<SectionElement> lsPass = new List<SectionElement>();
                foreach (SectionElement item in ClearLockedElement(EleList))
                {
                    // Type-14 belts and all elements that are not belts are never padded.
                    if (item.EleType == 11 || item.EleType == 12 || item.EleType == 13 || item.EleType == 15)
                    {
                        lsPass.Add(item);
                    }
                }
                if (lsPass.Count > 0)
                {
                    foreach (SectionElement item in lsPass)
                    {
                        if (item.EleType == 11)
                        {
                            if (remainder > 0)
                            {
                                item.EleWidth += 1;
                                remainder -= 1;
                            }
                            else
                            {
                                isCycle = false;
                                item.EleWidth += remainder;
                                remainder = 0;
                            }
                        }
                        else if (item.EleType == 12 || item.EleType == 13 || item.EleType == 15)
                        {
                            if (remainder > 0)
                            {
                                item.EleWidth += 0.5;
                                remainder -= 0.5;
                            }
                            else
                            {
                                isCycle = false;
                                item.EleWidth += remainder;
                                remainder = 0;
                            }
                        }
                    }
                }
                else
                {
                    isCycle = false;
                    // With no unlocked belt of these types, the shortfall stays and the user is
                    // warned once.
                    MessageBox.Show("计算值无法达到目标红线宽度", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }
        public void ClearELementWidthIsZero()
        {
            for (int i = 0; i < EleList.Count; i++)
            {
                if (EleList[i].EleWidth == 0)
                {
                    EleList.Remove(EleList[i]);
                    // Stepping back re-examines the element that moved into position i after the
                    // removal.
                    i--;
                }
            }
        }
        /// <summary>
        /// 清除锁定元素
        /// </summary>
        /// <param name="ls">道路元素系列</param>
        /// <returns></returns>
        public List<SectionElement> ClearLockedElement(List<SectionElement> ls)
        {
            // Returns a new list holding the same element objects, so width changes made through
            // it reach EleList, while removals from it do not.
            List<SectionElement> lsNotLock = new List<SectionElement>();
            foreach (SectionElement item in ls)
            {
                if (item.EleLock == EleLock.UnLock && item.EleType != -1)
                {
                    lsNotLock.Add(item);
                }
            }
            return lsNotLock;
        }
        /// <summary>
        /// 初始化未锁定道路元素的宽度
        /// </summary>
        public void InitWidth()
        {
            // Locked elements and belts typed -1 keep their widths.
            List<SectionElement> lsNotLock = ClearLockedElement(EleList);
            foreach (SectionElement item in lsNotLock)
            {
                item.EleWidth = 0;
            }
        }
        public double GetTheQueryMinRedLineLength(SectionCalculateState calculateState)
        {
            double hjWidth = 0;
            string speed = RoadInputPara.Rank.Speed.ToString();
            SectionComputePara sp;
            // Every element adds its own row-0 value, so a type used by four lanes counts four
            // times; a missing row adds nothing, and states other than Init and Adjust give 0.
            foreach (var item in EleList)
            {
                if (calculateState == SectionCalculateState.Init)
                {
                    sp = DBSouce.GetInitPara_Type_Speed_SerialNo(item.EleType, speed, 0);
                    if (sp != null) hjWidth += Convert.ToDouble(sp.ValueInfo);
                }
                
                if (calculateState == SectionCalculateState.Adjust)
                {
                    sp = DBSouce.GetAdjustmentPara_Type_Speed_SerialNo(item.EleType, speed, 0);
                    if (sp != null) hjWidth += Convert.ToDouble(sp.ValueInfo);
                }
            }
            return hjWidth;
        }
    }
}
