/*
 * Reads and writes road-design reference tables in an Access database through an IDataBase
 * connection that the constructor opens once and keeps for the object's life. Each read method
 * runs a SELECT through DbSql, walks the returned DataTable row by row, builds one model object
 * per row and returns an empty list when DbSql returns null. Each write method builds its SQL as
 * text and returns whatever ExecuteSql returns. The road rank name is the one text value written
 * and goes through EscapeSqlText; numbers are concatenated straight into the statement.
 * ElementImgWidth is the item type of GetElementWidth's per-style lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using RoadSectionDesign.Model;

namespace RoadSectionDesign.Helper
{
    public class CrossSoluDb
    {
        /// <summary>
        /// Set only in the constructor; every query and statement in this class goes through it.
        /// </summary>
        readonly IDataBase _db;
        /// <summary>
        /// The connection is opened here, before any query method can be called.
        /// </summary>
        public CrossSoluDb(string path, string user, string pass)
        {
            _db = new AccessDataBaseUtil();
            //直接创建数据库访问类
            _db.CreateConn(path, user, pass);
        }

        /// <summary>
        /// Rows come back in whatever order the SELECT returns them, since the query has no ORDER
        /// BY.
        /// </summary>
        public List<SectionComputePara> GetSectionInitParas()
        {
            List<SectionComputePara> projItems = new List<SectionComputePara>();
            string sql = "select * from CrossSections_Init";
            var table = _db.DbSql(sql);                      //执行查询语句,返回Access数据表

            // A null table gives an empty list, so callers cannot tell a failed query from an
            // empty table.
            if (table!=null)
            {
                for (var i = 0; i < table.Rows.Count; i++)   //按行遍历Access库的数据表
                {
                     // Int32.Parse throws FormatException on an empty string, which is what a
                     // DBNull cell gives after ToString, so ID, TypeID and SerialNo must be filled
                     // in on every row.
                     var id= Int32.Parse(table.Rows[i]["ID"].ToString());
                     var typeName = table.Rows[i]["TypeName"].ToString();
                     var typeId= Int32.Parse(table.Rows[i]["TypeID"].ToString());
                     var serialNo = Int32.Parse(table.Rows[i]["SerialNo"].ToString());
                     var valueInfo = table.Rows[i]["ValueInfo"].ToString();
                     var speedInfo = table.Rows[i]["SpeedInfo"].ToString();
                     // The three flag columns are passed on as text, not parsed;
                     // SectionComputePara receives the cell's string form as it is.
                     var isRecommended = table.Rows[i]["IsRecommended"].ToString();
                     var isMax = table.Rows[i]["IsMax"].ToString();
                     var isUnlimitedAdd = table.Rows[i]["IsUnlimitedAdd"].ToString();
                SectionComputePara item = new SectionComputePara(id, typeName, typeId, serialNo, valueInfo, speedInfo, isRecommended, isMax, isUnlimitedAdd);
                    projItems.Add(item);             //添加记录到列表中
                }
                    

            }
            return projItems;                           //返回项目列表
        }

        /// <summary>
        /// Same column mapping and parsing rules as GetSectionInitParas, read from the
        /// CrossSections_Adjustment table instead.
        /// </summary>
        public List<SectionComputePara> GetSectionAdjustmentParas()
        {
            List<SectionComputePara> projItems = new List<SectionComputePara>();
            string sql = "select * from CrossSections_Adjustment";
            var table = _db.DbSql(sql);                      //执行查询语句,返回Access数据表

            if (table != null)
            {
                for (var i = 0; i < table.Rows.Count; i++)   //按行遍历Access库的数据表
                {
                    var id = Int32.Parse(table.Rows[i]["ID"].ToString());
                    var typeName = table.Rows[i]["TypeName"].ToString();
                    var typeId = Int32.Parse(table.Rows[i]["TypeID"].ToString());
                    var serialNo = Int32.Parse(table.Rows[i]["SerialNo"].ToString());
                    var valueInfo = table.Rows[i]["ValueInfo"].ToString();
                    var speedInfo = table.Rows[i]["SpeedInfo"].ToString();
                    var isRecommended = table.Rows[i]["IsRecommended"].ToString();
                    var isMax = table.Rows[i]["IsMax"].ToString();
                    var isUnlimitedAdd = table.Rows[i]["IsUnlimitedAdd"].ToString();
                    SectionComputePara item = new SectionComputePara(id, typeName, typeId, serialNo, valueInfo, speedInfo, isRecommended, isMax, isUnlimitedAdd);
                    projItems.Add(item);             //添加记录到列表中
                }


            }
            return projItems;                           //返回项目列表
        }

        /// <summary>
        /// Every column is read by name, so the table's physical column order does not matter here,
        /// but the argument order of the RoadRankInfo constructor does.
        /// </summary>
        public List<RoadRankInfo> GetRoadRankInfo()
        {
            List<RoadRankInfo> projItems = new List<RoadRankInfo>();
            string sql = "select * from RoadRankInfo";
            var table = _db.DbSql(sql); //执行查询语句,返回Access数据表

            if (table != null)
            {
                for (var i = 0; i < table.Rows.Count; i++) //按行遍历Access库的数据表
                {
                    projItems.Add(new RoadRankInfo(Convert.ToInt32(table.Rows[i]["ID"].ToString()),
                        table.Rows[i]["RoadFeature_Name"].ToString(), Convert.ToInt32(table.Rows[i]["Speed"].ToString()),
                        Convert.ToInt32(table.Rows[i]["TrafficLane_Min"].ToString()),
                        Convert.ToInt32(table.Rows[i]["TrafficLane_Max"].ToString()),
                        Convert.ToInt32(table.Rows[i]["RedLine"].ToString()),
                        Convert.ToInt32(table.Rows[i]["IsExist_PedestrianLane"].ToString()),
                        Convert.ToDouble(table.Rows[i]["PedestrianLane_Min"].ToString()),
                        Convert.ToDouble(table.Rows[i]["PedestrianLane_Max"].ToString()),
                        Convert.ToInt32(table.Rows[i]["IsExist_NonMotorizedLane"].ToString()),
                        Convert.ToDouble(table.Rows[i]["NonMotorizedLane_Min"].ToString()),
                        Convert.ToDouble(table.Rows[i]["NonMotorizedLane_Max"].ToString()),
                        Convert.ToDouble(table.Rows[i]["GeneralRoadLane_Min"].ToString()),
                        Convert.ToDouble(table.Rows[i]["GeneralRoadLane_Max"].ToString()),
                        Convert.ToDouble(table.Rows[i]["BigLane_Min"].ToString()),
                        Convert.ToDouble(table.Rows[i]["BigLane_Max"].ToString()),
                        Convert.ToDouble(table.Rows[i]["TotalBusway_Min"].ToString()),
                        Convert.ToDouble(table.Rows[i]["TotalBusway_Max"].ToString()),
                        Convert.ToDouble(table.Rows[i]["CrossIntersectionRoad_Min"].ToString()),
                        Convert.ToDouble(table.Rows[i]["CrossIntersectionRoad_Max"].ToString()),
                        Convert.ToDouble(table.Rows[i]["BusHarbourRoad_Min"].ToString()),
                        Convert.ToDouble(table.Rows[i]["BusHarbourRoad_Max"].ToString()),
                        Convert.ToDouble(table.Rows[i]["OrdinaryBusStation_Min"].ToString()),
                        Convert.ToDouble(table.Rows[i]["OrdinaryBusStation_Max"].ToString()),
                        Convert.ToDouble(table.Rows[i]["BRT_Station_Min"].ToString()),
                        Convert.ToDouble(table.Rows[i]["BRT_Station_Max"].ToString()))
                        );
                }
            }
            return projItems; //返回项目列表
        }

        /// <summary>
        /// The id is an int, so the concatenated statement contains only digits and an optional
        /// minus sign.
        /// </summary>
        public int DelRoadFeature(int id)
        {
            string sql = "delete from RoadRankInfo where ID=" + id;
            return  _db.ExecuteSql(sql);
        }

        /// <summary>
        /// Only the name is quoted and escaped. Widths are written with the invariant culture, so
        /// the decimal separator in the SQL is always a point.
        /// </summary>
        public int UpdateRoadFeature(RoadRankInfo roadFeature)
        {
            // The integer fields and the two IsExist flags are concatenated with their default
            // ToString form; only the double widths are pinned to the invariant culture.
            string sql = "update RoadRankInfo set RoadFeature_Name='" + EscapeSqlText(roadFeature.RoadRankName) +
                         "' , Speed=" + roadFeature.Speed +
                         " , TrafficLane_Min=" + roadFeature.TrafficLaneMin +
                         " , TrafficLane_Max=" + roadFeature.TrafficLaneMax +
                         " , RedLine=" + roadFeature.RedLine +
                         " , PedestrianLane_Min=" + roadFeature.PedestrianLaneMin.ToString(CultureInfo.InvariantCulture) +
                         " , PedestrianLane_Max=" + roadFeature.PedestrianLaneMax.ToString(CultureInfo.InvariantCulture) +
                         " , NonMotorizedLane_Min=" + roadFeature.NonMotorizedLaneMin.ToString(CultureInfo.InvariantCulture) +
                         " , NonMotorizedLane_Max=" + roadFeature.NonMotorizedLaneMax.ToString(CultureInfo.InvariantCulture) +
                         " , GeneralRoadLane_Min=" + roadFeature.GeneralRoadLaneMin.ToString(CultureInfo.InvariantCulture) +
                         " , GeneralRoadLane_Max=" + roadFeature.GeneralRoadLaneMax.ToString(CultureInfo.InvariantCulture) +
                         " , BigLane_Min=" + roadFeature.BigLaneMin.ToString(CultureInfo.InvariantCulture) +
                         " , BigLane_Max=" + roadFeature.BigLaneMax.ToString(CultureInfo.InvariantCulture) +
                         " , TotalBusway_Min=" + roadFeature.TotalBuswayMin.ToString(CultureInfo.InvariantCulture) +
                         " , TotalBusway_Max=" + roadFeature.TotalBuswayMax.ToString(CultureInfo.InvariantCulture) +
                         " , CrossIntersectionRoad_Min=" + roadFeature.CrossIntersectionRoadMin.ToString(CultureInfo.InvariantCulture) +
                         " , CrossIntersectionRoad_Max=" + roadFeature.CrossIntersectionRoadMax.ToString(CultureInfo.InvariantCulture) +
                         " , BusHarbourRoad_Min=" + roadFeature.BusHarbourRoadMin.ToString(CultureInfo.InvariantCulture) +
                         " , BusHarbourRoad_Max=" + roadFeature.BusHarbourRoadMax.ToString(CultureInfo.InvariantCulture) +
                         " , OrdinaryBusStation_Min=" + roadFeature.OrdinaryBusStationMin.ToString(CultureInfo.InvariantCulture) +
                         " , OrdinaryBusStation_Max=" + roadFeature.OrdinaryBusStationMax.ToString(CultureInfo.InvariantCulture) +
                         " , BRT_Station_Min=" + roadFeature.BrtStationMin.ToString(CultureInfo.InvariantCulture) +
                         " , BRT_Station_Max=" + roadFeature.BrtStationMax.ToString(CultureInfo.InvariantCulture) +
                         " , IsExist_PedestrianLane=" + roadFeature.IsExistPedestrianLane +
                         " , IsExist_NonMotorizedLane=" + roadFeature.IsExistNonMotorizedLane +
                         " where ID=" + roadFeature.Id;
            // Returns ExecuteSql's result unchanged; no check is made here on whether a row with
            // that ID existed.
            return _db.ExecuteSql(sql);
        }

        /// <summary>
        /// Writes every RoadRankInfo column except ID, so the ID for the new row is not taken from
        /// roadFeature.Id.
        /// </summary>
        public int InsertRoadFeature(RoadRankInfo roadFeature)
        {
            // The column list and the values list must stay in the same order, 25 entries each;
            // moving a name in one without the other would store values in the wrong columns.
            string sql = "insert into RoadRankInfo (RoadFeature_Name" +
                         ",Speed" +
                         ",TrafficLane_Min" +
                         ",TrafficLane_Max" +
                         ",RedLine" +
                         ",PedestrianLane_Min" +
                         ",PedestrianLane_Max" +
                         ",NonMotorizedLane_Min" +
                         ",NonMotorizedLane_Max" +
                         ",GeneralRoadLane_Min" +
                         ",GeneralRoadLane_Max" +
                         ",BigLane_Min" +
                         ",BigLane_Max" +
                         ",TotalBusway_Min" +
                         ",TotalBusway_Max" +
                         ",CrossIntersectionRoad_Min" +
                         ",CrossIntersectionRoad_Max" +
                         ",BusHarbourRoad_Min" +
                         ",BusHarbourRoad_Max" +
                         ",OrdinaryBusStation_Min" +
                         ",OrdinaryBusStation_Max" +
                         ",BRT_Station_Min" +
                         ",BRT_Station_Max" +
                         ",IsExist_PedestrianLane" +
                         ",IsExist_NonMotorizedLane) values ('" +
                         EscapeSqlText(roadFeature.RoadRankName) + "'," +
                         roadFeature.Speed + ","
                         + roadFeature.TrafficLaneMin + ","
                         + roadFeature.TrafficLaneMax + ","
                         + roadFeature.RedLine + ","
                         + roadFeature.PedestrianLaneMin.ToString(CultureInfo.InvariantCulture) + ","
                         + roadFeature.PedestrianLaneMax.ToString(CultureInfo.InvariantCulture) + ","
                         + roadFeature.NonMotorizedLaneMin.ToString(CultureInfo.InvariantCulture) + ","
                         + roadFeature.NonMotorizedLaneMax.ToString(CultureInfo.InvariantCulture) + ","
                         + roadFeature.GeneralRoadLaneMin.ToString(CultureInfo.InvariantCulture) + ","
                         + roadFeature.GeneralRoadLaneMax.ToString(CultureInfo.InvariantCulture) + ","
                         + roadFeature.BigLaneMin.ToString(CultureInfo.InvariantCulture) + ","
                         + roadFeature.BigLaneMax.ToString(CultureInfo.InvariantCulture) + "," +
                         roadFeature.TotalBuswayMin.ToString(CultureInfo.InvariantCulture) + "," +
                         roadFeature.TotalBuswayMax.ToString(CultureInfo.InvariantCulture) + "," +
                         roadFeature.CrossIntersectionRoadMin.ToString(CultureInfo.InvariantCulture) + "," +
                         roadFeature.CrossIntersectionRoadMax.ToString(CultureInfo.InvariantCulture) + "," +
                         roadFeature.BusHarbourRoadMin.ToString(CultureInfo.InvariantCulture) + "," +
                         roadFeature.BusHarbourRoadMax.ToString(CultureInfo.InvariantCulture) + "," +
                         roadFeature.OrdinaryBusStationMin.ToString(CultureInfo.InvariantCulture) + "," +
                         roadFeature.OrdinaryBusStationMax.ToString(CultureInfo.InvariantCulture) + "," +
                         roadFeature.BrtStationMin.ToString(CultureInfo.InvariantCulture) + "," +
                         roadFeature.BrtStationMax.ToString(CultureInfo.InvariantCulture) + "," +
                         roadFeature.IsExistPedestrianLane + "," +
                         roadFeature.IsExistNonMotorizedLane + ")";


            // No escaping is needed beyond the name, because every other value is numeric or a
            // flag.
            return _db.ExecuteSql(sql);
        }

        /// <summary>
        /// Doubling each single quote keeps the name inside its SQL string literal: a'b becomes
        /// a''b. A null name stays null.
        /// </summary>
        private static string EscapeSqlText(string text)
        {
            return text == null ? null : text.Replace("'", "''");
        }

        /// <summary>
        /// Only the seven named columns are read, so extra columns in AttachedElementImage have no
        /// effect.
        /// </summary>
        public List<EleImage> GetEleImage()
        {
            var eleImages = new List<EleImage>();
            string sql = "select Style,AttachEleType,SequenceNo,ImgName,ImgWidth,Offset,SketchNo from AttachedElementImage";
            var table = _db.DbSql(sql);                             //执行查询语句,返回Access数据表

            if (table != null)
            {
                for (var i = 0; i < table.Rows.Count; i++)          //按行遍历Access库的数据表
                {
                    EleImage eleImg = new EleImage();

                    eleImg.Style = int.Parse(table.Rows[i]["Style"].ToString());
                    // Enum.Parse accepts either an AttachEleType member name or a number stored as
                    // text, and throws ArgumentException for a name that is not a member.
                    eleImg.AttachEleType = (AttachEleType)Enum.Parse(typeof(AttachEleType), table.Rows[i]["AttachEleType"].ToString());
                    eleImg.SequenceNo = int.Parse(table.Rows[i]["SequenceNo"].ToString());
                    eleImg.ImgName = table.Rows[i]["ImgName"].ToString();
                    // double.Parse uses the current culture, so the stored width must use that
                    // culture's decimal separator.
                    eleImg.ImgWidth = double.Parse(table.Rows[i]["ImgWidth"].ToString());
                    eleImg.Offset = double.Parse(table.Rows[i]["Offset"].ToString());
                    eleImg.SketchNo = int.Parse(table.Rows[i]["SketchNo"].ToString());

                    eleImages.Add(eleImg);
                }


            }
            return eleImages;                                              //返回路幅附属设施集合
        }


        /// <summary>
        /// Returns one list per Style column, each holding one Type/Width pair per row of
        /// ElementWidth; the outer index j - 1 matches the column suffix, so list 0 comes from
        /// Style0.
        /// </summary>
        public List<List<ElementImgWidth>> GetElementWidth()
        {
            List<List<ElementImgWidth>> eleimgWidthList = new List<List<ElementImgWidth>>();

            // All values are read from this full-table result; alllist is not checked for null
            // before its Columns are used.
            DataTable alllist = _db.DbSql("select * from ElementWidth");

            // Runs Columns.Count - 2 times, leaving two columns out of the count. With 6 columns,
            // j goes 1 to 4 and reads Style0 to Style3.
            for (int j = 1; j <= alllist.Columns.Count - 2; j++)
            {
                 // This narrower query's result decides only whether a list is added for column j
                 // - 1; its rows are not read.
                 var sqlstr = "select Type,Style" + (j - 1).ToString() + " from ElementWidth";
                var table = _db.DbSql(sqlstr);
                if (table != null)
                {

                    eleimgWidthList.Add(new List<ElementImgWidth>());
                    for (var i = 0; i < alllist.Rows.Count; i++)          //按行遍历Access库的数据表
                    {
                        ElementImgWidth eleimgWidth = new ElementImgWidth();
                        // Reads the column Style(j - 1) from the full table, so that column must
                        // exist and hold a number parseable in the current culture on every row.
                        eleimgWidth.Width = double.Parse(alllist.Rows[i]["Style" + (j - 1).ToString()].ToString());
                        eleimgWidth.Type = alllist.Rows[i]["Type"].ToString();
                        // Indexes by j - 1, which lines up with the list just added when every
                        // earlier narrower query has returned a table.
                        eleimgWidthList[j - 1].Add(eleimgWidth);
                    }


                }
            }

            return eleimgWidthList;
        }

    }

    /// <summary>
    /// One cell of ElementWidth: the row's Type text with the width read from a single Style
    /// column.
    /// </summary>
    public class ElementImgWidth
    {
        public string Type;
        public double Width;
    }
}
