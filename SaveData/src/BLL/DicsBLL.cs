/*
 * Passes FILE_SHOUDCC operations straight through to DicsDAL. Existence checks and single-record
 * lookups go by SaveName, while Delete goes by the numeric Id that DicsDAL.Add assigns. The list
 * methods return the DAL's DataSet. The model-list forms map its first table to DicsModel objects
 * and return null when there are no rows. The upsert and bulk-delete methods of DicsDAL have no
 * wrapper here and are reached through the public dal field.
 */
using System.Collections.Generic;
using System.Data;
using SaveData.DAL;
using SaveData.Model;

namespace SaveData.BLL
{
    /// <summary>
    /// 业务逻辑类FILE_SHOUDCC
    /// </summary>
    public class DicsBLL
    {
        /// <summary>
        /// Public, so callers can reach the DicsDAL methods this class does not wrap, such as the
        /// UpdateOrAdd and DeleteBy methods.
        /// </summary>
        public readonly DicsDAL dal = new DicsDAL();
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string SaveName)
        {
            return dal.Exists(SaveName);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(DicsModel model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(DicsModel model)
        {
            // Update matches on Id, so the model must carry the Id set by Add or read back by
            // GetModel; a model with an Id no row has changes nothing and returns false.
            return dal.Update(model);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public DicsModel GetModel(string SaveName)
        {
            // Several rows may share a SaveName; the DAL returns the one with the highest Id, or
            // null when none matches.
            return dal.GetModel(SaveName);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int Id)
        {
            // Takes the row Id, not the SaveName used by Exists and GetModel. Deleting by name
            // therefore means reading the model first to get its Id, or calling the DAL's
            // DeleteBySaveName.
            return dal.Delete(Id);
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
        public List<DicsModel> GetModelList(string strWhere)
        {
            return GetList(strWhere).Tables[0].ToModel<DicsModel>();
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
        public List<DicsModel> GetModelList(string selection, string[] selectionArgs, string[] columns = null, string orderBy = null, int currentPage = 0, int pageSize = 0)
        {
            return GetList(selection, selectionArgs, columns, orderBy, currentPage, pageSize).Tables[0].ToModel<DicsModel>(columns);
        }
    }
}
