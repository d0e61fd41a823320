/*
 * Runs MySQL queries against a single connection string. Every call opens its own connection, and
 * the using block closes it. Failures are caught inside each method, so callers get false or null
 * instead of an exception. Query results come back as a DataSet holding one table named "ds".
 */
using MySql.Data.MySqlClient;
using System;
using System.Data;

namespace DbHelper
{
    /// <summary>
    /// MySql数据库操作类
    /// </summary>
    public class DbHelperMySQL
    {
        /// <summary>
        /// Set by the constructor. It can be replaced later, and later calls then use the new
        /// value.
        /// </summary>
        public string ConnectionString { get; set; }        //数据库的连接

        /// <summary>
        /// 构造函数-连接指定数据库
        /// </summary>
        /// <param name="connectionString"></param>
        public DbHelperMySQL(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// 测试连接，能打开连接返回true
        /// </summary>
        public bool TestConnection()
        {
            try
            {
                // Disposing the connection at the end of the using block closes it, including when
                // Open fails.
                using (MySqlConnection connection = new MySqlConnection(ConnectionString))
                {
                    connection.Open();
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a bad host, bad credentials or a malformed string, gives
                // false.
                return false;
            }
        }

        /// <summary>
        /// 执行查询语句，返回DataSet，出错返回null
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <returns>DataSet</returns>
        public DataSet Query(string SQLString)
        {
            try
            {
                using (MySqlConnection connection = new MySqlConnection(ConnectionString))
                {
                    DataSet ds = new DataSet();
                    connection.Open();
                    MySqlDataAdapter adapter = new MySqlDataAdapter(SQLString, connection);
                    // The result table is named "ds", so callers can read it as ds.Tables["ds"] or
                    // Tables[0].
                    adapter.Fill(ds, "ds");
                    return ds;
                }
            }
            catch (Exception E)
            {
                // Null means the query failed. A query that returns no rows still gives a DataSet
                // with an empty table.
                return null;
            }
        }

        /// <summary>
        /// 执行带参数的查询语句，返回DataSet，出错返回null
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <param name="cmdParms">参数</param>
        /// <returns>DataSet</returns>
        public DataSet Query(string SQLString, params MySqlParameter[] cmdParms)
        {
            try
            {
                using (MySqlConnection connection = new MySqlConnection(ConnectionString))
                {
                    DataSet ds = new DataSet();
                    connection.Open();
                    MySqlDataAdapter adapter = new MySqlDataAdapter(SQLString, connection);
                    // The parameters are attached to the select command before Fill, so
                    // placeholders in SQLString resolve against them. Calling with no parameters
                    // passes an empty array.
                    adapter.SelectCommand.Parameters.AddRange(cmdParms);
                    adapter.Fill(ds, "ds");
                    return ds;
                }
            }
            catch (Exception E)
            {
                // As with the plain overload, any exception becomes null.
                return null;
            }
        }
    }
}
