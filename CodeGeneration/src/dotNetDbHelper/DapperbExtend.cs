/*
 * Builds an unopened ADO.NET connection for the database a reader targets, and reads a server's
 * major version. GetConnection picks the provider class from the connection's DbTypes and passes
 * it the built connection string. GetSQLVersion opens a connection and parses the leading number
 * of ServerVersion.
 */
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Data.SqlClient;
using DbModels;
using MySql.Data.MySqlClient;
using Oracle.ManagedDataAccess.Client;

namespace dotNetDbHelper
{
    /// <summary>
    /// 连接所读数据库的扩展
    /// </summary>
    public static class DapperbExtend
    {
        /// <summary>
        /// 新建到所读数据库的连接（未打开）
        /// </summary>
        public static IDbConnection GetConnection(this DbInfoBase dbInfo)
        {
            var connectoin = dbInfo.GetConnecionInfo();
            var connectionString = connectoin.GetConnectoinString();
            switch (connectoin.DbTypes)
            {
                case DbTypes.Mysql:
                    return new MySqlConnection(connectionString);
                case DbTypes.Sqlite:
                    return new SQLiteConnection(connectionString);
                case DbTypes.MsSql:
                    return new SqlConnection(connectionString);
                case DbTypes.Oracle:
                    return new OracleConnection(connectionString);
                default:
                    // None and every other unlisted type throw here instead of returning null.
                    throw new System.NotSupportedException("没有数据库连接：" + connectoin.DbTypes);
            }
        }

        public static class SqlMapperExtensions
        {
            /// <summary>
            /// 数据库服务器的主版本号
            /// </summary>
            public static int GetSQLVersion(IDbConnection connection)
            {
                // The using disposes the connection passed in, so the caller cannot reuse it. A
                // connection that is not a DbConnection throws on the cast.
                using (var conn = (DbConnection)connection)
                {
                    conn.Open();
                    var version = conn.ServerVersion ?? string.Empty;
                    int major;
                    // A version of "8.0.33" gives 8; an empty or non-numeric version gives 0.
                    return int.TryParse(version.Split('.')[0], out major) ? major : 0;
                }
            }
        }
    }
}
