using System.Collections.Generic;
using System.Data;

namespace RoadSectionDesign.Helper
{
    /// <summary>
    /// Parameter types are passed as plain ints, so each implementation maps them to its provider's
    /// types. Only DbSql returns rows; ExecuteSql returns an int.
    /// </summary>
    public interface IDataBase
    {
        /// <summary>
        /// 创建连接 
        /// </summary>
        /// <param name="datasource"></param>
        /// <param name="user"></param>
        /// <param name="password"></param>
        void CreateConn(string datasource, string user, string password);

        /// <summary>
        /// 调用包
        /// </summary>
        /// <param name="packageName"></param>
        /// <param name="paraTypes"></param>
        /// <param name="paraValues"></param>
        void ExecutePackage(string packageName, List<int> paraTypes, List<List<string>> paraValues);

        /// <summary>
        /// 调用存储过程
        /// </summary>
        /// <param name="procedureName"></param>
        /// <param name="paraNames"></param>
        /// <param name="paraTypes"></param>
        /// <param name="paraValues"></param>
        void ExecuteProcedure(string procedureName, List<string> paraNames, List<int> paraTypes,List<string> paraValues);

        /// <summary>
        /// sql数据表的查询
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        DataTable DbSql(string sql);

        /// <summary>
        /// 实现对sql数据表的操作
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        int ExecuteSql(string sql);
    }
}
