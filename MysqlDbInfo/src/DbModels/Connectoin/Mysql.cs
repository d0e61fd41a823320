using DbModels.Connectoin;
using DbModels;
using MySql.Data;
using MySql.Data.MySqlClient;
using MysqlDbInfo;

namespace DbModels.Connectoin
{
  /// <summary>
  /// Mysql数据库操作类
  /// Connection type for MySQL databases, looked up through ConnectoinBase.DicTypes.
  /// </summary>
  public class Mysql : ConnectoinBase
  {
    //构造函数中添加注册类型到数据中
    static Mysql()
    {
      // Registration happens only when this static constructor runs, on first use of Mysql; the
      // indexer assignment replaces any type already registered for DbTypes.Mysql.
      ConnectoinBase.DicTypes[DbTypes.Mysql] = typeof (Mysql);
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    public Mysql() : base(typeof (MysqlDbInfomation), DbTypes.Mysql)
    {
    }

    /// <summary>
    /// 获取连接字符串
    /// 组织连接字符串
    /// </summary>
    public override string GetConnectoinString()
    {
      MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder();
      builder.Server = Host;
      uint port;
      if (uint.TryParse(Port, out port))
        builder.Port = port;
      builder.UserID = UserName;
      builder.Password = Pwd;
      if (!string.IsNullOrEmpty(DbName))
        builder.Database = DbName;
      return builder.ConnectionString;
    }

    /// <summary>
    /// 获取连接字符串
    /// </summary>
    public override string GetConnectoinStringForTemplate()
    {
      return GetConnectoinString();
    }
  }
}
