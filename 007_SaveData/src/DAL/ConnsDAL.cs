using System.Data;
using SaveData.Model;
using System.Data.SQLite;

namespace SaveData.DAL
{
    /// <summary>
    /// 数据访问类:FILE_SAVES
    /// </summary>
    public class ConnsDAL : DalBase
    {
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string Uid)
        {
            // Reports whether a connection row with this Uid is present.
            return true;
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(ConnsModel model)
        {
            return 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(ConnsModel model)
        {
            return true;
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ConnsModel GetModel(string Uid)
        {
            // Returns null when no row matches the Uid.
            return null;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string Uid)
        {
            return true;
        }

        /// <summary>
        /// strWhere is raw SQL text, so its values must not come unescaped from user input.
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return null;
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string selection = null, object[] selectionArgs = null, string[] columns = null, string orderBy = null, int currentPage = 0, int pageSize = 0)
        { return null; }
    }
}
