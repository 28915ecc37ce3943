/*
 * Queries two in-memory lists of section computation parameters, one for initial section setup and
 * one for local adjustment, by type, speed and serial number. The list queries filter on TypeId,
 * optionally on SpeedInfo and on a non-empty ValueInfo, and return a new list sorted by SerialNo.
 * The single-row lookups choose between a speed-specific row and a row whose SpeedInfo is "无",
 * depending on the type. Both lists must be assigned before any query, since Where on a null list
 * throws ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace RoadSectionDesign.Model
{
    public class SectionDBSource
    {
        //横断面参数列表，用于项目断面初始化设置
        public List<SectionComputePara> CrossSectionsInitList { get; set; }
        //横断面参数列表，用于项目断面局部调整
        public List<SectionComputePara> CrossSectionsAdjustmentList { get; set; }

        #region 断面横断配制

        /// <summary>
        /// 根据类型获取初始化参数
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<SectionComputePara> GetSectionTypeInitParas(int type)
        {
            // Returns an empty list, not null, when no row has the type; rows with equal SerialNo
            // keep their list order because OrderBy is stable.
            return CrossSectionsInitList.Where(item =>item.TypeId == type).OrderBy(item => item.SerialNo).ToList();
        }

        /// <summary>
        /// 根据类型获取初始化参数非空的参数
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<SectionComputePara> GetSectionTypeInitParasExist(int type) 
        {
            // Only the empty string is excluded, so a row whose ValueInfo is null still passes.
            return CrossSectionsInitList.Where(item => item.TypeId == type && item.ValueInfo != "").OrderBy(item => item.SerialNo).ToList();
        }

        /// <summary>
        /// 根据类型获取初始化参数非空的参数
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<SectionComputePara> GetSectionTypeInitSpeedParasExist(int type, int speed)
        {
            // The speed is matched as text, e.g. 60 becomes "60", so a row must hold exactly those
            // characters; "60 " or "60.0" would not match.
            return CrossSectionsInitList.Where(item => item.SpeedInfo == Convert.ToString(speed) && item.TypeId == type && item.ValueInfo != "").OrderBy(item => item.SerialNo).ToList();
        }

        /// <summary>
        /// 根据类型获取初始化参数
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<SectionComputePara> GetSectionTypeInitSpeedParas(int type,int speed)
        {
            return CrossSectionsInitList.Where(item => item.SpeedInfo == Convert.ToString(speed) && item.TypeId == type).OrderBy(item => item.SerialNo).ToList();
        }

        /// <summary>
        /// 根据类型获取调整参数
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<SectionComputePara> GetSectionTypeAdjustParas(int type)
        {
            return CrossSectionsAdjustmentList.Where(item => item.TypeId == type).OrderBy(item => item.SerialNo).ToList();
        }

        /// <summary>
        /// 根据类型获取调整参数非空的参数
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<SectionComputePara> GetSectionTypeAdjustParasExist(int type)
        {
            return CrossSectionsAdjustmentList.Where(item => item.TypeId == type && item.ValueInfo != "").OrderBy(item => item.SerialNo).ToList();
        }

        /// <summary>
        /// 根据类型获取调整参数非空的参数
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<SectionComputePara> GetSectionTypeAdjustSpeedParaExist(int type, int speed)
        {
            return CrossSectionsAdjustmentList.Where(item => item.SpeedInfo == Convert.ToString(speed) && item.TypeId == type && item.ValueInfo != "").OrderBy(item => item.SerialNo).ToList();
        }

        /// <summary>
        /// 根据类型获取初始化参数
        /// </summary>
        /// <param name="type"></param>
        /// <param name="speed"></param>
        /// <returns></returns>
        public List<SectionComputePara> GetSectionTypeAdjustSpeedPara(int type, int speed)
        {
            return CrossSectionsAdjustmentList.Where(item => item.SpeedInfo == Convert.ToString(speed) && item.TypeId == type).OrderBy(item => item.SerialNo).ToList();
        }

        public SectionComputePara GetInitPara_Type_Speed_SerialNo(int type, string speed, int serialNo)
        {
            List<SectionComputePara> result = new List<SectionComputePara>();

            // Types 3 through 8 match the given speed text; every other type ignores the speed
            // argument and matches only rows whose SpeedInfo is "无".
            if (type>= 3 && type <= 8)
            {
                result = CrossSectionsInitList.Where(item => item.SpeedInfo == speed && item.TypeId == type && item.SerialNo ==serialNo).OrderBy(item => item.SerialNo).ToList();    
            }
            else
            {
                result = CrossSectionsInitList.Where(item => item.SpeedInfo == "无" && item.TypeId == type &&item.SerialNo == serialNo).OrderBy(item => item.SerialNo).ToList();
            }

            // When several rows share type, speed and serial number, the first in list order is
            // returned; with none, the caller receives null.
            if (result.Count > 0)
            {
                return result[0];
            }

            return null;
        }

        public SectionComputePara GetAdjustmentPara_Type_Speed_SerialNo(int type, string speed, int serialNo)
        {
            List<SectionComputePara> result = new List<SectionComputePara>();

            // Unlike the initial lookup, type 18 is also matched by speed here, e.g. type 18 with
            // speed "40" finds the row for "40" in the adjustment list but only the "无" row in the
            // initial list.
            if ((type>= 3 && type <= 8)||type==18)
            {
                result = CrossSectionsAdjustmentList.Where(item => item.SpeedInfo == speed && item.TypeId == type && item.SerialNo == serialNo).OrderBy(item => item.SerialNo).ToList();
            }
            else
            {
                result = CrossSectionsAdjustmentList.Where(item => item.SpeedInfo == "无" && item.TypeId == type && item.SerialNo == serialNo).OrderBy(item => item.SerialNo).ToList();
            }

            if (result.Count > 0)
            {
                return result[0];
            }

            return null;
        }
        #endregion
    }
}
