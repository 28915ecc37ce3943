/*
 * A plain holder for one usage record, filled either field by field or through the seven-argument
 * constructor. UseSoftRecordDao reads and writes these records.
 */
using System;
using System.Data.SqlClient;


namespace CustomerCode.PublicClass
{
    public class UseSoftRecord
    {
        /// <summary>
        /// Used when fields are set one by one, as ToUseSoftRecord does.
        /// </summary>
        public UseSoftRecord() 
        {

        }
        /// <summary>
        /// Sets every property except UserName and UseTime, which stay null and DateTime.MinValue
        /// until they are assigned.
        /// </summary>
        public UseSoftRecord(string roadName,double redLines,int roadNum,int componentNum,
                                                    string detailInfo,string roadRank,string version)
        {
             RoadName=roadName;
             RedLines=redLines;
             RoadNum=roadNum;
             ComponentNum=componentNum;
             DetailInfo=detailInfo;
             RoadRank=roadRank;
             Version=version;
        }
        public string UserName { get; set; } //用户名

        public string RoadName { get; set; } //项目名称

        public double RedLines { get; set; } //红线公里数

        public int RoadNum { get; set; } //断面数量

        public int ComponentNum { get; set; } //构件总数量

        public string DetailInfo { get; set; } //详细信息

        public string RoadRank { get; set; } //城市快速路标识

        public string Version { get; set; } //软件版本

        public DateTime UseTime { get; set; } //使用时间

        
    }//end public class UseSoftRecord 
}//end namespace
