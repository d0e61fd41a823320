/*
 * Holds the shared DbContext.
 */
namespace DbModels.Util
{
    /// <summary>
    /// 共用的帮助对象
    /// </summary>
    public static class UtilHelp
    {
        static DbContext _DbContext;

        /// <summary>
        /// 本地数据库，第一次使用时读取
        /// </summary>
        public static DbContext DbContext
        {
            // Created on first access and reused afterwards, so every caller edits the same lists.
            get { return _DbContext ?? (_DbContext = new DbContext()); }
        }
    }
}
