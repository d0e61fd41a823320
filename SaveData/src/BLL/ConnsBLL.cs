/*
 * Wraps ConnsDAL with one call per method, so records of the FILE_SAVES table, keyed by Uid, are
 * checked, added, updated, read and deleted through it. The list methods return the DAL's DataSet
 * unchanged. The model-list forms map the DataSet's first table to ConnsModel objects with the
 * DbCommon ToModel extensions. No state is kept besides the DAL instance, and every query goes
 * through the shared DbHelperSQLite.Default, so the first call of any method can build the
 * database file.
 */
using System.Collections.Generic;
using System.Data;
using SaveData.DAL;
using SaveData.Model;
using SaveData.Helpers;

namespace SaveData.BLL
{
    /// <summary>
    /// 业务逻辑类FILE_SAVES
    /// </summary>
    public class ConnsBLL
    {
        /// <summary>
        /// Each ConnsBLL gets its own DAL object, but the DAL holds no connection; every instance
        /// ends up on the same DbHelperSQLite.Default.
        /// </summary>
        readonly ConnsDAL dal = new ConnsDAL();
        /// <summary>
        /// 是否存在该记录
        /// 检查数据库中是否有这个key,然后进行增加或者修改
        /// </summary>
        public bool Exists(string Uid)
        {
            // Callers can use the result to choose between Add for a new Uid and Update for an
            // existing one. Uid is the table's primary key, so Add on an existing Uid fails in
            // SQLite instead of adding a second row.
            return dal.Exists(Uid);
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(ConnsModel model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(ConnsModel model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ConnsModel GetModel(string Uid)
        {
            return dal.GetModel(Uid);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string Uid)
        {
            return dal.Delete(Uid);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return dal.GetList(strWhere);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string selection = null, object[] selectionArgs = null, string[] columns = null, string orderBy = null, int currentPage = 0, int pageSize = 0)
        {
            return dal.GetList(selection, selectionArgs, columns, orderBy, currentPage, pageSize);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        /// <param name="strWhere">语句</param>
        /// <returns></returns>
        public List<ConnsModel> GetModelList(string strWhere)
        {
            // Returns null, not an empty list, when the query yields no rows, because the table
            // overload of ToModel does so on an empty table.
            return GetList(strWhere).Tables[0].ToModel<ConnsModel>();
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
        public List<ConnsModel> GetModelList(string selection, string[] selectionArgs, string[] columns = null, string orderBy = null, int currentPage = 0, int pageSize = 0)
        {
            return GetList(selection, selectionArgs, columns, orderBy, currentPage, pageSize).Tables[0].ToModel<ConnsModel>(columns);
        }
    }
}
