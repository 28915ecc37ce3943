/*
 * Runs SQL against a file database through OLE DB and returns the results either as a DataTable or
 * as an affected-row count. CreateConn must run first, because it stores the connection string and
 * creates the one connection and command that every later call reuses. DbSql opens the connection,
 * copies all rows through BuildAndInitDataTable and CovertOleDbReaderToDataTable, then closes the
 * connection again. ExecuteSql does the same for statements that return no result set. Failures
 * are caught, printed to the console and turned into null or -1, so callers must check the return
 * value.
 */
using RoadSectionDesign.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace RoadSectionDesign.Helper
{
    public class AccessDataBaseUtil : IDataBase
    {
        public AccessDataBaseUtil()
        {
            // All state stays null until CreateConn runs; DbSql uses the null connection string to
            // tell that no connection exists yet.
            _dt = null;
            _oleReader = null;
            _connStr = null;
            _oleConnection = null;
            _oleCommand = null;
        }
        public void CreateConn(String datasource, String user, String password)
        {
            // The path goes into the connection string in single quotes, and DbSql and ExecuteSql
            // then reuse the same connection and command objects.
            _connStr = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + datasource + "'";
            _oleConnection = new OleDbConnection(_connStr);
            _oleCommand = new OleDbCommand();
        }
        /// <summary>
        /// 执行存储过程
        /// </summary>
        /// <param name="packageName">存储过程名</param>
        /// <param name="paraTypes">参数类型列表</param>
        /// <param name="paraValues">参数值列表数组</param>
        public void ExecutePackage(String packageName, List<int> paraTypes, List<List<string>> paraValues)
        {
        }
        /// <summary>
        /// 执行存储过程
        /// </summary>
        /// <param name="procedureName">存储过程名</param>
        /// <param name="paraNames">参数名列表</param>
        /// <param name="paraTypes">参数类型列表</param>
        /// <param name="paraValues">参数值列表</param>
        public void ExecuteProcedure(String procedureName, List<String> paraNames, List<int> paraTypes, List<String> paraValues)
        {
        }
        /// <summary>  
        /// 转化OleDbDataReader为DataTable  
        /// </summary>  
        /// <param name="reader">数据查询对象</param>  
        /// <returns></returns>  
        DataTable CovertOleDbReaderToDataTable(ref OleDbDataReader reader)
        {
            DataRow dataRow;
            int columnsCount = reader.FieldCount;
            // A reader with no columns gives null here, for example from a statement that returns
            // no result set, and this method passes that null up to DbSql.
            DataTable table = BuildAndInitDataTable(reader);
            if (table == null)
            {
                return null;
            }
            // Each row is copied field by field by position, so the table's column order matches
            // the reader's; a query with columns but no rows yields an empty table.
            while (reader.Read())
            {
                dataRow = table.NewRow();
                for (int i = 0; i < columnsCount; i++)
                {
                    dataRow[i] = reader[i];
                }
                table.Rows.Add(dataRow);
            }
            return table;
        }
        DataTable BuildAndInitDataTable(OleDbDataReader reader)
        {
            int i = 0;
            DataColumn dataColumn;
            DataTable tempDataTable;
            int columnsCount = reader.FieldCount;
            if (columnsCount <= 0)
            {
                return null;
            }
            tempDataTable = new DataTable();
            for (i = 0; i < columnsCount; i++)
            {
                // Columns are created by name only, so each has the default DataColumn type,
                // string, whatever the source type was.
                dataColumn = new DataColumn(reader.GetName(i));
                tempDataTable.Columns.Add(dataColumn);
            }
            return tempDataTable;
        }
        /// <summary>
        /// 执行sql语句并返回执行结果
        /// </summary>
        /// <param name="strSql">字符串格式的sql语句</param>
        /// <returns></returns>
        public DataTable DbSql(String strSql)
        {
            // This is null until CreateConn has run; the query then returns null without touching
            // the connection.
            if (_connStr == null)
            {
                return null;
            }
            try
            {
                _oleConnection.Open();
                if (_oleConnection.State == ConnectionState.Closed)
                {
                    return null;
                }
                _oleCommand.CommandText = strSql;
                _oleCommand.Connection = _oleConnection;
                // The rows are copied into _dt while the reader is open, and the reader is closed
                // before the connection closes in finally.
                _oleReader = _oleCommand.ExecuteReader();
                _dt = CovertOleDbReaderToDataTable(ref _oleReader);
                _oleReader.Close();
                _oleReader.Dispose();
            }
            catch (Exception ex)
            {
                // Errors are written to the console only; a failing query returns null.
                System.Console.WriteLine(ex.ToString());
                _dt = null;
            }
            finally
            {
                // The connection is closed after every call, whether it succeeded or failed, so
                // each query opens it afresh.
                if (_oleConnection.State != ConnectionState.Closed)
                {
                    _oleConnection.Close();
                }
            }
            return _dt;
        }
        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="strSql">string型的sql语句</param>
        /// <returns></returns>
        public int ExecuteSql(string strSql)
        {
            // Returns the number of affected rows, or -1 on failure. CreateConn must be called
            // first, because this method has no null check like the one in DbSql.
            int result = 0;
            try
            {
                _oleConnection.Open();
                // If Open leaves the connection closed, 0 is returned, the same value as a
                // statement that changed no rows.
                if (_oleConnection.State == ConnectionState.Closed)
                {
                    return result;
                }
                _oleCommand.Connection = _oleConnection;
                _oleCommand.CommandText = strSql;
                // For INSERT, UPDATE and DELETE, ExecuteNonQuery gives the number of affected
                // rows.
                result = _oleCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.ToString());
                return -1;
            }
            finally
            {
                if (_oleConnection.State != ConnectionState.Closed)
                {
                    _oleConnection.Close();
                }
            }
            return result;
        }

        private string _connStr;
        private OleDbConnection _oleConnection;
        private OleDbCommand _oleCommand;
        private OleDbDataReader _oleReader;
        /// <summary>
        /// _dt and _oleReader keep the last query's table and reader between calls, and DbSql
        /// overwrites both each time.
        /// </summary>
        private DataTable _dt;
    }
}
