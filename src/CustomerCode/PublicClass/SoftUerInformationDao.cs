/*
 * Reads and writes rows of the UserInformation table keyed by UserName, passing each user-supplied
 * value as a SqlParameter and running the statements through SQLHelper. Select returns one column
 * of the first matching row, and FindAll maps every matching row through ToUerInformation. Insert,
 * Update and Delete change rows without returning a result. A null query result is handled as an
 * empty table, so lookups then give null or an empty array rather than throwing.
 */
using System;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Data;

namespace CustomerCode.PublicClass
{
    /// <summary>
    /// 数据库操作
    /// </summary>
    public class SoftUerInformationDao
    {
        /// <summary>
        /// 通过用户名字查询相关字段的信息
        /// </summary>
        /// <param name="str">字段名称</param>
        /// <param name="UserName">用户名称</param>
        /// <returns>字段信息</returns>
        public string Select(string str,string UserName)
        {
            // The column name cannot be a parameter and is pasted into the SQL, so only names made
            // of word characters (letters, digits, underscore) are accepted. Anything else,
            // including null, returns null without querying.
            if (str == null || !Regex.IsMatch(str, @"^\w+$"))
            {
                return null;
            }

            string sql = "SELECT "+str+" FROM UserInformation WHERE UserName=@UserName ORDER BY ID ASC";
            SqlParameter[] prams = { new SqlParameter("@UserName", UserName) };

            DataTable dt = SQLHelper.GetTable(sql, prams) ?? new DataTable();//查询失败时按无记录处理

            if (dt.Rows.Count > 0)
            {
                // With several rows for the same user, the one with the lowest ID wins because of
                // the ORDER BY; a database NULL becomes an empty string via ToString.
                return dt.Rows[0][0].ToString();
            }

            return null;

        }

        /// <summary>
        /// 通过用户名字查询整体信息
        /// </summary>
        /// <param name="UserName">用户名称</param>
        /// <returns>用户信息</returns>
        public UerInformation[] FindAll(string UserName)
        {
            string sql = "SELECT * FROM UserInformation WHERE UserName=@UserName ORDER BY ID ASC";
            SqlParameter[] prams = { new SqlParameter("@UserName", UserName) };

            DataTable dt = SQLHelper.GetTable(sql, prams) ?? new DataTable();//查询失败时按无记录处理

            // Sized from the row count, so no match gives an empty array rather than null.
            UerInformation[] info = new UerInformation[dt.Rows.Count];

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                info[i] = ToUerInformation(dt.Rows[i]);
            }
            return info;
        }

        /// <summary>
        /// 将行转为用户信息
        /// </summary>
        /// <param name="row">行信息</param>
        /// <returns>用户信息</returns>
        public UerInformation ToUerInformation(DataRow row)
        {
            // Each column is looked up by name; a result set missing any of these columns makes
            // the indexer throw ArgumentException.
            UerInformation info = new UerInformation();
            info.ID = row["ID"].ToString();
            info.UserName = row["UserName"].ToString();
            info.FirstTime = row["FirstTime"].ToString();
            info.LastLoginTime = row["LastLoginTime"].ToString();
            info.TestCount = row["TestCount"].ToString();
            info.Type = row["Type"].ToString();
            info.Comm = row["Comm"].ToString();
            info.TestTime = row["TestTime"].ToString();
            info.IP = row["IP"].ToString();
            info.Province = row["Province"].ToString();
            info.City = row["City"].ToString();
            info.DetailInfo = row["DetailInfo"].ToString();
            info.Version = row["Version"].ToString();
            return info;
        }

        /// <summary>
        /// 删除用户时的操作
        /// </summary>
        /// <param name="UserName">用户名称</param>
        public void Delete(string UserName)
        {
            // Removes every row with this user name, not just one.
            string sql = "DELETE FROM UserInformation WHERE UserName=@UserName ";
            SqlParameter[] prams = {new SqlParameter("@UserName",UserName)};
            SQLHelper.ExcuteSQL(sql, prams);
        }

        /// <summary>
        /// 插入信息
        /// </summary>
        /// <param name="uin">用户信息</param>
        public void Insert(UerInformation uin)
        {
            string field = "UserName,FirstTime,LastLoginTime,TestCount,Type,TestTime,IP,Province,City,DetailInfo,Version";
            string values=null;
            //为字段设置相应的值
            string[] fieldValue = field.Split(',');
            // Builds the placeholder list from the column list so the two stay aligned, e.g.
            // "UserName,FirstTime" becomes "@UserName,@FirstTime". Each name also needs a matching
            // entry in prams below.
            for (int i = 0; i < fieldValue.Length; i++)
            {
                if (i == 0)
                    values = "@" + fieldValue[i];
                else
                    values = values + ",@" + fieldValue[i];
            }


            string sql = "INSERT INTO UserInformation(" + field + ") VALUES(" + values + ")";
            SqlParameter[] prams = { new SqlParameter("@UserName", uin.UserName), 
                                       new SqlParameter("@FirstTime", uin.FirstTime), 
                                       new SqlParameter("@LastLoginTime", uin.LastLoginTime), 
                                       new SqlParameter("@TestCount", uin.TestCount), 
                                       new SqlParameter("@Type", uin.Type), 
                                       new SqlParameter("@TestTime", uin.TestTime), 
                                       new SqlParameter("@IP", uin.IP), 
                                       new SqlParameter("@Province", uin.Province), 
                                       new SqlParameter("@City", uin.City), 
                                       new SqlParameter("@DetailInfo", uin.DetailInfo), 
                                       new SqlParameter("@Version", uin.Version) };
            SQLHelper.ExcuteSQL(sql, prams);
        }

        /// <summary>
        /// 通过用户名判断并对用户信息进行更新操作
        /// </summary>
        /// <param name="uin">用户信息</param>
        public void Update(UerInformation uin)
        {
            // FirstTime and ID are not in the SET list, so they keep their inserted values; every
            // row with the given UserName is updated.
            string sql = "UPDATE UserInformation SET LastLoginTime=@LastLoginTime,TestCount=@TestCount,Type=@Type,TestTime=@TestTime,IP=@IP,Province=@Province,City=@City,DetailInfo=@DetailInfo,Version=@Version WHERE UserName=@UserName";
        
            // Parameters are matched by name, so their order in this array does not need to follow
            // the SQL.
            SqlParameter[] prams = { new SqlParameter("@LastLoginTime", uin.LastLoginTime), 
                                     new SqlParameter("@TestCount", uin.TestCount), 
                                     new SqlParameter("@TestTime", uin.TestTime), 
                                     new SqlParameter("@IP", uin.IP), 
                                     new SqlParameter("@Province", uin.Province), 
                                     new SqlParameter("@City", uin.City), 
                                     new SqlParameter("@DetailInfo", uin.DetailInfo),
                                     new SqlParameter("@UserName", uin.UserName),
                                     new SqlParameter("@Type", uin.Type),new SqlParameter("@Version", uin.Version)
                                   };
            SQLHelper.ExcuteSQL(sql, prams);
        }

    }
}
