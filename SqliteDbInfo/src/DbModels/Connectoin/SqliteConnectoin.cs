/*
 * Builds an SQLite connection string from Host, which holds the database file path. The static
 * constructor registers the type in DicTypes under DbTypes.Sqlite, and the template method returns
 * the same string.
 */
using System.Data.SQLite;
using SqliteDbInfo;

namespace DbModels.Connectoin
{
    /// <summary>
    /// Sqlite数据库连接，Host 为数据库文件的路径
    /// </summary>
    public class SqliteConnectoin : ConnectoinBase
    {
        //构造函数中添加注册类型到数据中
        static SqliteConnectoin()
        {
            DicTypes[DbTypes.Sqlite] = typeof(SqliteConnectoin);
        }

        public SqliteConnectoin() : base(typeof(SqliteDbInfomation), DbTypes.Sqlite)
        {
        }

        /// <summary>
        /// 组织连接字符串，System.Data.SQLite 不支持密码，故不带 Pwd
        /// </summary>
        /// <returns></returns>
        public override string GetConnectoinString()
        {
            // Only the data source goes into the string, and no password is set.
            return new SQLiteConnectionStringBuilder { DataSource = Host }.ToString();
        }

        public override string GetConnectoinStringForTemplate()
        {
            return GetConnectoinString();
        }
    }
}
