/*
 * Runs SQL Server queries against a single connection string. Every call opens its own connection
 * and closes it when done. Errors are caught inside each method and come back as false or null.
 * GetDbNames builds on Query to list the databases on the server.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SqlServerDbInfo
{
    /// <summary>
    /// SqlServer数据库操作类
    /// </summary>
    public class DbHelperSQL
    {
        /// <summary>
        /// Set by the constructor. Changing it redirects later calls.
        /// </summary>
        public string ConnectionString { get; set; }        //数据库的连接

        /// <summary>
        /// 构造函数-连接指定数据库
        /// </summary>
        /// <param name="connectionString"></param>
        public DbHelperSQL(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// 按连接字符串创建DbHelperSQL
        /// </summary>
        /// <param name="connectionString">连接字符串</param>
        public static DbHelperSQL CreateDbHelperSQLByConnection(string connectionString)
        {
            // Same as calling the constructor.
            return new DbHelperSQL(connectionString);
        }

        /// <summary>
        /// 测试连接，能打开连接返回true
        /// </summary>
        public bool TestConnection()
        {
            try
            {
                // The using block disposes the connection even when Open throws.
                using (SqlConnection connection = new SqlConnection(ConnectionString))
                {
                    connection.Open();
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure gives false rather than an exception.
                return false;
            }
        }

        /// <summary>
        /// 取服务器上的所有数据库名，出错返回null
        /// </summary>
        public string[] GetDbNames()
        {
            // Reads sys.databases, which lists every database visible to the login.
            DataTable dt = Query("select name from sys.databases");
            // A failed query gives null, while a server with no rows gives an empty array.
            if (dt == null)
                return null;
            // The array is sized from the row count. For example, three rows give three names, in
            // the order the query returned them.
            string[] names = new string[dt.Rows.Count];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = dt.Rows[i]["name"].ToString();
            }
            return names;
        }

        /// <summary>
        /// 执行查询语句，返回DataTable，出错返回null
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <returns>DataTable</returns>
        public DataTable Query(string SQLString)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(ConnectionString))
                {
                    // The table is named "ds", to match the table name the MySQL helper uses.
                    DataTable dt = new DataTable("ds");
                    connection.Open();
                    SqlDataAdapter adapter = new SqlDataAdapter(SQLString, connection);
                    // The connection is already open, so Fill uses it and leaves it open until the
                    // using block ends.
                    adapter.Fill(dt);
                    return dt;
                }
            }
            catch (Exception E)
            {
                // Any exception gives null, which callers such as GetDbNames test for.
                return null;
            }
        }
    }
}
