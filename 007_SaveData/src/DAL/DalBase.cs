using System.Data;
using System.Data.SQLite;
using SaveData.Model;
using SaveData.Helpers;

namespace SaveData.DAL
{
    /// <summary>
    /// 数据访问类
    /// </summary>
    public abstract class DalBase
    {
        /// <summary>
        /// 获得数据列表
        /// </summary>
        protected DataSet GetList(string tablename, string strWhere)
        {
            // tablename and strWhere are raw SQL text placed into the query.
            return null;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        /// <param name="selection">语句 </param>
        /// <param name="selectionArgs">参数值</param>
        /// <param name="columns"></param>
        /// <param name="orderBy"></param>
        /// <param name="currentPage"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        protected DataSet GetList(string tablename, string selection = null, object[] selectionArgs = null, string[] columns = null, string orderBy = null, int currentPage = 0, int pageSize = 0)
        { return null; }
    }
}
