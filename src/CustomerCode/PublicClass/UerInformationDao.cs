/*
 * Maps rows of the UserInformation table to UerInformation objects and back, using parameterized
 * SQL run through SQLHelper. Reads go through GetTable and writes through ExcuteSQL, so a failed
 * read yields a null table while a failed write throws. Every select, delete and update matches on
 * UserName, so all rows that share a name are read, deleted or updated together. FindAll builds
 * each object through ToUerInformation, and all values travel as strings. Update rewrites every
 * column except FirstTime and Comm.
 */
using System;
using System.Data.SqlClient;
using System.Data;


namespace CustomerCode.PublicClass
{
    public class UerInformationDao
    {
        /// <summary>
        /// 实现对数组的查询
        /// </summary>
        /// <param name="str"></param>
        /// <param name="UserName"></param>
        /// <returns></returns>
        public string Select(string str, string UserName)
        {
            // str is a column name, not a value. QuoteIdentifier wraps it in brackets and doubles
            // any closing bracket, so TestCount becomes [TestCount] and a name containing ] still
            // stays one identifier.
            string sql = "SELECT " + new SqlCommandBuilder().QuoteIdentifier(str) + " FROM UserInformation WHERE UserName=@UserName ORDER BY ID ASC";//申明查询语句
            // The name is passed as a parameter, so quotes inside it are matched literally and not
            // parsed as SQL.
            SqlParameter[] para = new SqlParameter[]
            {
                new SqlParameter("@UserName",UserName)
            };//加载参数
            DataTable dt = SQLHelper.GetTable(sql, para);

            // Only the first row in ID order is used: if a name has rows with IDs 3 and 7, the
            // value comes from ID 3. When nothing matches, the result is null.
            if (dt.Rows.Count > 0)
            {
                // A DBNull cell gives an empty string here, which is different from the null
                // returned when no row matches.
                string temp = dt.Rows[0][0].ToString();
                return temp;
            }
            else
                return null;
        }//end public string Select()

        /// <summary>
        /// 查询所有的UserInformation信息
        /// </summary>
        /// <returns></returns>
        public UerInformation[] FindAll(string UserName)
        {
            //声明sql语句  
            string sql = "SELECT * FROM UserInformation WHERE UserName=@UserName ORDER BY ID ASC";//申明查询语句
            SqlParameter[] para = new SqlParameter[]
            {
                new SqlParameter("@UserName",UserName)
            };//加载参数
            //加载Datatable
            DataTable dt = SQLHelper.GetTable(sql, para);
            //加载UserInformation[]对象
            UerInformation[] uin = new UerInformation[dt.Rows.Count];
            //遍历数组dt
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The array is sized to the row count, so a name with no rows yields an empty
                // array, ordered by ascending ID.
                uin[i] = ToUerInformation(dt.Rows[i]);
            }
            //返回UserInformation对象
            return uin;

        }//end public UserInformation[] FindAll 

        /// <summary>
        /// 转换为UerInformation模型
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public UerInformation ToUerInformation(DataRow row)
        {
            //声明对象
            UerInformation uin = new UerInformation();
            // Every column is read through ToString, so DBNull becomes an empty string and date or
            // number columns become culture-formatted text. A column name missing from the result
            // throws ArgumentException.
            uin.ID = row["ID"].ToString();
            uin.UserName = row["UserName"].ToString();
            uin.FirstTime = row["FirstTime"].ToString();
            uin.LastLoginTime = row["LastLoginTime"].ToString();
            uin.TestCount = row["TestCount"].ToString();
            uin.Type = row["Type"].ToString();
            uin.Comm = row["Comm"].ToString();
            uin.TestTime = row["TestTime"].ToString();
            uin.IP = row["IP"].ToString();
            uin.Province = row["Province"].ToString();
            uin.City = row["City"].ToString();
            uin.DetailInfo = row["DetailInfo"].ToString();
            uin.Version = row["Version"].ToString();
            //返回UserInformation对象
            return uin;
        }//end public UserInformation ToUerInformation(DataRow row) 

        /// <summary>
        /// 删除数组中所有的用户 信息 
        /// </summary>
        public void Delete(string UserName)
        {
            //声明sql语句
            string sql = "DELETE FROM UserInformation WHERE UserName=@UserName ";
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
        /// <param name="uin"></param>
        public void Insert(UerInformation uin)
        {
            //声明需要插入的字段
            string propName = "UserName,FirstTime,LastLoginTime,TestCount,Type,TestTime,IP,Province,City,DetailInfo,Version";
            // The loop below turns the column list into the matching parameter list, for example
            // UserName,FirstTime into @UserName,@FirstTime. Any column added to propName therefore
            // needs a SqlParameter of the same name. Comm is not in the list and is not written. A
            // property left null, rather than DBNull.Value, is sent as a missing parameter, and
            // the command fails.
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
            string sql = "INSERT INTO UserInformation(" + propName + ") VALUES(" + paraNames + ")";
            //加载参数
            SqlParameter[] paras = {
                                       
                                       new SqlParameter("@UserName",uin.UserName),
                                       new SqlParameter("@FirstTime",uin.FirstTime),
                                       new SqlParameter("@LastLoginTime",uin.LastLoginTime),
                                       new SqlParameter("@TestCount",uin.TestCount),
                                       new SqlParameter("@Type",uin.Type),
                                       new SqlParameter("@TestTime",uin.TestTime),
                                       new SqlParameter("@IP",uin.IP),
                                       new SqlParameter("@Province",uin.Province),
                                       new SqlParameter("@City",uin.City),
                                       new SqlParameter("@DetailInfo",uin.DetailInfo),        
                                       new SqlParameter("@Version",uin.Version)        
                                   };
            //执行sql插入语句
            SQLHelper.ExcuteSQL(sql, paras);
        }//end public void Insert(UerInformation uin)

        /// <summary>
        /// 按用户名修改数据
        /// </summary>
        /// <param name="uin"></param>
        public void Update(UerInformation uin)
        {
            //执行sql
            string sql = "UPDATE UserInformation SET LastLoginTime=@LastLoginTime,TestCount=@TestCount,Type=@Type,TestTime=@TestTime,"
                       + "IP=@IP,Province=@Province,City=@City,DetailInfo=@DetailInfo,Version=@Version "
                       + "WHERE UserName=@UserName"; //声明sql变量
            //加载参数
            SqlParameter[] paras ={
                                      new SqlParameter("@LastLoginTime",uin.LastLoginTime),
                                      new SqlParameter("@TestCount",uin.TestCount),
                                       new SqlParameter("@TestTime",uin.TestTime),
                                       new SqlParameter("@IP",uin.IP),
                                       new SqlParameter("@Province",uin.Province),
                                       new SqlParameter("@City",uin.City),
                                       new SqlParameter("@DetailInfo",uin.DetailInfo),
                                       new SqlParameter("@UserName",uin.UserName),
                                       new SqlParameter("@Type",uin.Type),
                                  
                                       new SqlParameter("@Version",uin.Version)  ,
                                  };
            //执行语句
            SQLHelper.ExcuteSQL(sql, paras);
        }//end public void Update(UerInformation uin)
    }//end public class UerInformationDao 
}//end namespace
