using System.Xaml;

namespace DbModels.Connectoin
{
    /// <summary>
    /// 空数据库
    /// </summary>
    public class NoneSql : ConnectoinBase
    {
        /// <summary>
        /// Static constructor runs only when NoneSql is first touched, so the registration waits
        /// until then.
        /// </summary>
        static NoneSql()
        {
            DicTypes[DbTypes.NoneSql] = typeof(NoneSql);
        }

        public override string GetConnectoinString()
        {
            // Null means no connection string exists; callers must handle null.
            return null;
        }

        public override string GetConnectoinStringForTemplate()
        {
            return null;
        }
    }
}
