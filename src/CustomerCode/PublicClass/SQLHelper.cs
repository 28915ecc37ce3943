/*
 * Static data-access helpers for one SQL Server database whose connection string is stored
 * encrypted and run through Decrypt on every call. The query overloads all chain down to the
 * three-argument GetTable, which fills a DataTable through a SqlDataAdapter and returns null on
 * any failure. The command overloads all chain down to the three-argument ExcuteSQL, which runs
 * ExecuteNonQuery and lets exceptions reach the caller. Each call creates and disposes its own
 * connection, so no connection state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Windows;
using System.Net.NetworkInformation;
using System.Management;
using System.Security.Cryptography;
using System.IO;

namespace CustomerCode.PublicClass
{
    public class SQLHelper
    {
        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string Decrypt(string str)
        {
            // A null str throws on Length and lands in the catch, so null, empty input and any
            // decryption failure all come back as an empty string.
            try
            {
                //判断是否为空
                if (str.Length > 0)
                {
                    DESCryptoServiceProvider DES = new DESCryptoServiceProvider();//申明DES实体
                    // DES needs an 8-byte key and Unicode gives two bytes per character, so
                    // encrykey_M must be exactly four characters long; any other length throws and
                    // the method returns an empty string.
                    Byte[] key = Encoding.Unicode.GetBytes(PublicDefaultValue.encrykey_M);//将字节数组编码域 存储到对象
                    Byte[] data = Convert.FromBase64String(str);//将base64字符串转换为字节数组
                    MemoryStream MStream = new MemoryStream();//声明文件系统模型
                    // The same key array is passed as both key and IV, so the encrypting side must
                    // use the same bytes for both. The ciphertext is written into a decryptor in
                    // Write mode, so the plaintext collects in MStream.
                    CryptoStream CStream = new CryptoStream(MStream, DES.CreateDecryptor(key, key), CryptoStreamMode.Write);//申明换流实体
                    CStream.Write(data, 0, data.Length);//调用换流实体的write函数
                    // FlushFinalBlock processes the last block and strips padding; without it the
                    // final bytes stay buffered and the text comes out short.
                    CStream.FlushFinalBlock();//输出流数据
                    // Decodes as UTF-16, so the plaintext must have been encoded the same way
                    // before encryption.
                    return Encoding.Unicode.GetString(MStream.ToArray());//返回流数据的解密字符串

                }
                return "";//如果是空，则返回空
            }
            catch (System.Exception)
            {
                return "";//出现异常，则返回空
            }
        }
        /// <summary>
        /// 获取DataTime 
        /// </summary>
        /// <returns></returns>
        public static DateTime GetDateTimeFromSQL()
        {
            // getdate() reads the database server's clock, not the local one.
            string sql = "select getdate()";
            DataTable dt = GetTable(sql);
            // GetTable returns null on any failure, so the local machine clock is the fallback.
            if (dt == null)
                return DateTime.Now;
            else
            {
                // The result has a single row and column holding the server time.
                DateTime dt1 =(DateTime)dt.Rows[0][0];
                return dt1;
            }
        }
        /// <summary>
        /// 根据sql语句 查询 
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public static DataTable GetTable(string strSQL)
        {
            return GetTable(strSQL, null);
        }

        /// <summary>
        /// 查询 sql语句
        /// </summary>
        /// <param name="strSQL"></param>
        /// <param name="pas"></param>
        /// <returns></returns>
        public static DataTable GetTable(string strSQL, SqlParameter[] pas)
        {

            return GetTable(strSQL, pas, CommandType.Text);
        }
        /// <summary>
        /// 查询 sql语句
        /// </summary>
        /// <param name="strSQL">查询语句</param>
        /// <param name="pas">参数列表</param>
        /// <param name="cmdtype">查询语句类型</param>
        /// <returns></returns>
        public static DataTable GetTable(string strSQL, SqlParameter[] pas, CommandType cmdtype)
        {
            DataTable dt = new DataTable();//实例化table模型
            try
            {
                // If Decrypt fails it returns an empty string, and the fill below then fails and
                // lands in the catch.
                using (SqlConnection cnn = new SqlConnection(Decrypt(PublicDefaultValue.connstr)))//申明cnn实体
                {
                    SqlDataAdapter sda = new SqlDataAdapter(strSQL, cnn);//申明数据适配器实体
                    sda.SelectCommand.CommandType = cmdtype;
                    if (pas != null)
                    {
                        sda.SelectCommand.Parameters.AddRange(pas);//加载参数
                    }
                    // Fill opens and closes a closed connection by itself, which is why no Open
                    // call appears here.
                    sda.Fill(dt);//填充数据
                }
                return dt;//返回DatTable
            }
            catch 
            {                 
                // Any exception runs GetMCode's SQLCommd and then yields null, so callers must
                // check for null before reading Rows.
                new GetMCode().SQLCommd();
                return null;
            }

        }
        /// <summary>
        /// 执行存储过程
        /// </summary>
        /// <param name="ProcName"></param>
        /// <returns></returns>
        public static int ExcuteProc(string ProcName)
        {
            // ProcName is executed as a stored procedure, and the result is whatever
            // ExecuteNonQuery reports.
            return ExcuteSQL(ProcName, null, CommandType.StoredProcedure);
        }
        /// <summary>
        /// 执行存储过程
        /// </summary>
        /// <param name="ProcName"></param>
        /// <param name="pars"></param>
        /// <returns></returns>
        public static int ExcuteProc(string ProcName, SqlParameter[] pars)
        {
            return ExcuteSQL(ProcName, pars, CommandType.StoredProcedure);
        }
        /// <summary>
        /// 执行SQL语句（插入、修改、删除语句以及带output关键字的插入语）
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public static int ExcuteSQL(string strSQL)
        {
            return ExcuteSQL(strSQL, null);
        }
        /// <summary>
        /// 执行SQL语句（插入、修改、删除语句以及带output关键字的插入语）
        /// </summary>
        /// <param name="strSQL"></param>
        /// <param name="paras"></param>
        /// <returns></returns>
        public static int ExcuteSQL( string strSQL, SqlParameter[] paras)
        {
            return ExcuteSQL( strSQL, paras, CommandType.Text);
        }
        /// <summary>
        /// 执行SQL语句（插入、修改、删除语句以及带output关键字的插入语）
        /// </summary>
        /// <param name="strSQL"></param>
        /// <param name="paras"></param>
        /// <param name="cmdType"></param>
        /// <returns></returns>
        public static int ExcuteSQL(string strSQL, SqlParameter[] paras, CommandType cmdType)
        {
            try
            {
                int num = 0;//声明受影响的行数对象
                using (SqlConnection cnn = new SqlConnection(Decrypt(PublicDefaultValue.connstr)))//申明Connection实体
                {
                    SqlCommand dcmd = new SqlCommand(strSQL, cnn);//声明sqlComnand实体
                    dcmd.CommandType = cmdType;//通过传参设置CommandType的类型
                    if (paras != null)
                    {
                        dcmd.Parameters.AddRange(paras);//按需设置参数
                    }
                    cnn.Open();//打开Connection实体 连接
                    // For INSERT, UPDATE and DELETE this is the number of affected rows; for other
                    // statements it is -1.
                    num = dcmd.ExecuteNonQuery();//执行查询，返回受影响的行数
                    cnn.Close();//关闭Connection实体 连接
                }
                return num;//返回受影响的行数
            }
            catch
            {
                // Rethrowing keeps the stack trace. Unlike GetTable, write failures surface as
                // exceptions instead of a null or zero result.
                throw;
            }
        }
    }
}
