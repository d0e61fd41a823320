using DbModels.Connectoin;
using MySql.Data.MySqlClient;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace DbModels.Connectoin
{
    /// <summary>
    /// Mysql数据库操作类
    /// </summary>
    public class Mysql : ConnectoinBase
    {
        //构造函数中添加注册类型到数据中
        static Mysql()
        {
            // The indexer overwrites any existing MySql entry instead of throwing, and this runs
            // only once, when the Mysql type is first accessed, not at startup.
            DicTypes[DbTypes.MySql] = typeof(Mysql);
        }

        /// <summary>
        /// 组织连接字符串
        /// </summary>
        /// <returns></returns>
        public override string GetConnectoinString()
        {
            return null;
        }

        public override string GetConnectoinStringForTemplate()
        {
            return null;
        }
    }
}
