/*
 * Builds a SQL Server connection string from the host, port, database name and credentials held by
 * ConnectoinBase. The static constructor registers the type in the shared DicTypes table under
 * DbTypes.MsSql, and the instance constructor pairs it with SqlServerDbInfomation. The template
 * method returns the same string.
 */
using System.Data.SqlClient;
using SqlServerDbInfo;

namespace DbModels.Connectoin
{
    /// <summary>
    /// SQL Server数据库连接
    /// </summary>
    public class SqlConnectionInfo : ConnectoinBase
    {
        static SqlConnectionInfo()
        {
            ConnectoinBase.DicTypes[DbTypes.MsSql] = typeof(SqlConnectionInfo);
        }

        public SqlConnectionInfo() : base(typeof(SqlServerDbInfomation), DbTypes.MsSql)
        {
        }

        bool _IsSqlValid = true;
        /// <summary>
        /// SQL Server身份验证（用户名和密码），为false时用Windows身份验证
        /// </summary>
        public bool IsSqlValid { get => _IsSqlValid; set => SetProperty(ref _IsSqlValid, value); }

        /// <summary>
        /// 获取连接字符串，有端口时为 Data Source=Host,Port
        /// </summary>
        public override string GetConnectoinString()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            // With Host "db01" and Port "1433" the source is "db01,1433". A blank Port gives just
            // "db01", and a null Host with no port gives an empty source.
            builder.DataSource = string.IsNullOrWhiteSpace(Port) ? (Host ?? string.Empty) : Host + "," + Port;
            if (!string.IsNullOrEmpty(DbName))
            {
                builder.InitialCatalog = DbName;
            }
            // True by default, so user name and password are used. A null name or password becomes
            // empty.
            if (IsSqlValid)
            {
                builder.UserID = UserName ?? string.Empty;
                builder.Password = Pwd ?? string.Empty;
            }
            else
            {
                builder.IntegratedSecurity = true;
            }
            return builder.ConnectionString;
        }

        /// <summary>
        /// 获取连接字符串(代码生成)
        /// </summary>
        public override string GetConnectoinStringForTemplate()
        {
            return GetConnectoinString();
        }
    }
}
