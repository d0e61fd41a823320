/*
 * Oracle connection settings. The class registers itself in the shared type map and builds an
 * EZConnect connection string from host, port, service name and credentials.
 */
using Oracle.ManagedDataAccess.Client;

namespace DbModels.Connectoin
{
    /// <summary>
    /// Oracle数据库连接信息，DbName为服务名
    /// </summary>
    public class OracleConnectionInfo : ConnectoinBase
    {
        //构造函数中添加注册类型到数据中
        static OracleConnectionInfo()
        {
            // The static constructor runs once, the first time the class is used, and maps
            // DbTypes.Oracle to this type.
            DicTypes[DbTypes.Oracle] = typeof(OracleConnectionInfo);
        }

        /// <summary>
        /// Ties these settings to the Oracle reader type.
        /// </summary>
        public OracleConnectionInfo() : base(typeof(OracleDbInfo.OracleDbInfomation), DbTypes.Oracle)
        {
        }

        /// <summary>
        /// 组织连接字符串（EZConnect：主机[:端口][/服务名]）
        /// </summary>
        /// <returns></returns>
        public override string GetConnectoinString()
        {
            OracleConnectionStringBuilder builder = new OracleConnectionStringBuilder();
            // Worked example: host "db", port "1521" and service "orcl" give "db:1521/orcl". A
            // blank port gives "db/orcl". Port and service are trimmed, but the host is not.
            builder.DataSource = Host
                + (string.IsNullOrWhiteSpace(Port) ? "" : ":" + Port.Trim())
                + (string.IsNullOrWhiteSpace(DbName) ? "" : "/" + DbName.Trim());
            // A null user name or password is set as empty text.
            builder.UserID = UserName ?? "";
            builder.Password = Pwd ?? "";
            return builder.ConnectionString;
        }

        public override string GetConnectoinStringForTemplate()
        {
            // Templates receive the same string that is used at run time.
            return GetConnectoinString();
        }
    }
}
