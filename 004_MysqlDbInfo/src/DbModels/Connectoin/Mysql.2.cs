using System.Runtime.CompilerServices;
using DbModels.Connectoin;
using DbModels;
using SOLVARIAUtils;
using MySql.Data;
using MySql.Data.MySqlClient;

namespace DbModels.Connectoin
{
  /// <summary>
  /// Connection type for MySQL databases, looked up through ConnectoinBase.DicTypes.
  /// </summary>
  public class Mysql : ConnectoinBase
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    static Mysql()
    {
      // Registration happens only when this static constructor runs, on first use of Mysql; the
      // indexer assignment replaces any type already registered for DbTypes.Mysql.
      ConnectoinBase.DicTypes[DbTypes.Mysql] = typeof (Mysql);
    }

    /// <summary>
    /// 获取连接字符串
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string GetConnectoinString()
    {
      return (string) null;
    }

    /// <summary>
    /// 获取连接字符串
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string GetConnectoinStringForTemplate()
    {
      return (string) null;
    }
  }
}
