/*
 * Reads and writes rows of the UseSoftRecord table keyed by UserName, through SQLHelper's GetTable
 * and ExcuteSQL. A failed read is turned into an empty table, so Select returns null and FindAll
 * an empty array, while a failed write throws. Numeric and date columns are converted to double,
 * int and DateTime on read and sent as typed parameters on write. Delete and Update act on every
 * row with the given UserName, and Update leaves RoadName unchanged.
 */
using System;
using System.Data.SqlClient;
using System.Data;


namespace CustomerCode.PublicClass
{
    public class UseSoftRecordDao
    {
     /// <summary>
        /// 实现对数组的查询
        /// </summary>
        /// <param name="str"></param>
        /// <param name="UserName"></param>
        /// <returns></returns>
        public string Select(string str, string UserName)
        {
            // QuoteIdentifier brackets the column name, so RoadNum becomes [RoadNum] and the name
            // stays a single identifier.
            string sql = "SELECT " + new SqlCommandBuilder().QuoteIdentifier(str) + " FROM UseSoftRecord WHERE UserName=@UserName ORDER BY ID ASC";//申明查询语句
            SqlParameter[] para = new SqlParameter[]
            {
                new SqlParameter("@UserName",UserName)
            };//加载参数
            DataTable dt = SQLHelper.GetTable(sql, para) ?? new DataTable();//查询失败时按无记录处理

            // Only the first row by ascending ID counts, and no match gives null.
            if (dt.Rows.Count > 0)
            {
                // A DBNull cell yields an empty string, not null.
                return dt.Rows[0][0].ToString();
            }
            else
                return null;
        }//end public string Select()

        /// <summary>
        /// 查询所有的UseSoftRecord信息
        /// </summary>
        /// <returns></returns>
        public UseSoftRecord[] FindAll(string UserName)
        {
            //声明sql语句  
            string sql = "SELECT * FROM UseSoftRecord WHERE UserName=@UserName ORDER BY ID ASC";//申明查询语句
            SqlParameter[] para = new SqlParameter[]
            {
                new SqlParameter("@UserName",UserName)
            };//加载参数
            //加载Datatable
            DataTable dt = SQLHelper.GetTable(sql, para) ?? new DataTable();//查询失败时按无记录处理
            //加载UseSoftRecord[]对象
            UseSoftRecord[] usr = new UseSoftRecord[dt.Rows.Count];
            //遍历数组dt
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The array length equals the row count, so a name with no rows returns an empty
                // array.
                usr[i] = ToUseSoftRecord(dt.Rows[i]);
            }
            //返回UseSoftRecord对象
            return usr;

        }//end public UseSoftRecord[] FindAll 

        /// <summary>
        /// 转换为UseSoftRecord模型
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public UseSoftRecord ToUseSoftRecord(DataRow row)
        {
            //声明对象
            UseSoftRecord usr = new UseSoftRecord();
            // ToString columns accept DBNull, but the Convert calls below throw on DBNull or
            // unconvertible text, so RedLines, RoadNum, ComponentNum and UseTime must hold values.
            // ID is not read.
            usr.UserName = row["UserName"].ToString();
            usr.RoadName = row["RoadName"].ToString();
            // A decimal or float cell converts directly, so 12.5 comes back as 12.5.
            usr.RedLines = Convert.ToDouble(row["RedLines"]);
            usr.RoadNum = Convert.ToInt32(row["RoadNum"]);
            usr.ComponentNum = Convert.ToInt32(row["ComponentNum"]);
            usr.DetailInfo = row["DetailInfo"].ToString();
            usr.RoadRank = row["RoadRank"].ToString();
            usr.Version = row["Version"].ToString();
            // A datetime cell comes back as its DateTime, and a string cell is parsed using the
            // current culture.
            usr.UseTime = Convert.ToDateTime(row["UseTime"]);
            //返回UseSoftRecord对象
            return usr;
        }//end public UseSoftRecord ToUseSoftRecord(DataRow row) 

        /// <summary>
        /// 删除数组中所有的用户 信息 
        /// </summary>
        public void Delete(string UserName)
        {
            //声明sql语句
            string sql = "DELETE FROM UseSoftRecord WHERE UserName=@UserName ";
            //加载参数
            SqlParameter[] para = new SqlParameter[]{
                 new SqlParameter("@UserName",UserName)//加载参数
             };
            //执行删除命令
            SQLHelper.ExcuteSQL(sql, para);
        }//end public void Delete()

        /// <summary>
        /// 插入用户信息
        /// </summary>
        /// <param name="usr"></param>
        public void Insert(UseSoftRecord usr)
        {
            //声明需要插入的字段
            string propName = "UserName,RoadName,RedLines,RoadNum,ComponentNum,DetailInfo,RoadRank,Version,UseTime";
            // The loop below builds the parameter list from the column list, for example
            // UserName,RoadName into @UserName,@RoadName, so all nine column names must match the
            // nine SqlParameters. The parameter types are inferred from the values: double, int
            // and DateTime. An unset UseTime is DateTime.MinValue, which lies before the 1753
            // lower bound of SQL datetime and makes the insert throw. A null string property is
            // sent as a missing parameter and also fails.
            string paraNames = null;//声明替换的字符
            //将字段用，分割后 放置到数组中
            string[] props = propName.Split(',');
            //遍历这个数组
            for (int i = 0; i < props.Length; i++)
            {
                //如果是第一个数字则用@拼接 否则用 ，@拼接
                if (i == 0)
                    paraNames = "@" + props[i];
                else
                    paraNames = paraNames + ",@" + props[i];
            }
            //拼接sql 插入语句
            string sql = "INSERT INTO UseSoftRecord(" + propName + ") VALUES(" + paraNames + ")";
            //加载参数
            SqlParameter[] paras = {
                                       
                                       new SqlParameter("@UserName",usr.UserName),
                                       new SqlParameter("@RoadName",usr.RoadName),
                                       new SqlParameter("@RedLines",usr.RedLines),
                                       new SqlParameter("@RoadNum",usr.RoadNum),
                                       new SqlParameter("@ComponentNum",usr.ComponentNum),
                                       
                                       new SqlParameter("@DetailInfo",usr.DetailInfo),        
                                       new SqlParameter("@RoadRank",usr.RoadRank),    
                                       new SqlParameter("@Version",usr.Version), 
                                       new SqlParameter("@UseTime",usr.UseTime)
                                   };
            //执行sql插入语句
            SQLHelper.ExcuteSQL(sql, paras);
        }//end public void Insert(UseSoftRecord usr)

        /// <summary>
        /// 按用户名修改数据
        /// </summary>
        /// <param name="usr"></param>
        public void Update(UseSoftRecord usr)
        {
            //执行sql
            string sql = "UPDATE UseSoftRecord SET RedLines=@RedLines,RoadNum=@RoadNum,ComponentNum=@ComponentNum,"
                       + "DetailInfo=@DetailInfo,RoadRank=@RoadRank,Version=@Version,UseTime=@UseTime "
                       + "WHERE UserName=@UserName"; //声明sql变量
            //加载参数
            SqlParameter[] paras ={
                                       
                                      new SqlParameter("@UserName",usr.UserName),
                                       new SqlParameter("@RedLines",usr.RedLines),
                                       new SqlParameter("@RoadNum",usr.RoadNum),
                                       new SqlParameter("@ComponentNum",usr.ComponentNum),
                                       
                                       new SqlParameter("@DetailInfo",usr.DetailInfo),        
                                       new SqlParameter("@RoadRank",usr.RoadRank),    
                                       new SqlParameter("@Version",usr.Version), 
                                       new SqlParameter("@UseTime",usr.UseTime)
                                  };
            //执行语句
            SQLHelper.ExcuteSQL(sql, paras);
        }//end public void Update(UseSoftRecord usr)
    }//end public class UseSoftRecordDao 
}//end namespace
