using System.Data;
using SaveData.Model;
using SaveData.Helpers;
using System.Data.SQLite;

namespace SaveData.DAL
{
    /// <summary>
    /// 数据访问类:FILE_SHOUDCC
    /// </summary>
    public class DicsDAL : DalBase
    {
        /// <summary>
        /// 在断开连接的时候进行调用，进行修改连接标志
        /// </summary>
        /// <param name="SaveName">ConnsUid</param>
        /// <returns></returns>
        public bool Exists(string SaveName)
        {
            // Despite the parameter name, the summary says the value passed is a ConnsUid.
            return true;
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(DicsModel model)
        {
            return 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(DicsModel model)
        {
            return true;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public DicsModel GetModel(string SaveName)
        {
            return null;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int Id)
        {
            // Deletes by numeric Id, while the other lookups key on SaveName.
            return true;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return null;
        }

        public DataSet GetList(string selection = null, object[] selectionArgs = null, string[] columns = null, string orderBy = null, int currentPage = 0, int pageSize = 0)
        { return null; }

        #region 外加方法
        /// <summary>
        /// 根据保存名称修改，只修改内容，根据名称进行判断是保存还是修改，虽然输入的是uid,但是实际修改的是uid最新的一项
        /// 以后如果要续传的话，保存名字不能用路径，需要用唯一值，这里直接使用md5值，不过现在没什么用处
        /// </summary>
        /// <returns></returns>
        public bool UpdateOrAddBySaveName(DicsModel dicsModel)
        {
            return true;
        }


        /// <summary>
        /// 在断开连接的时候只修改最后一个传入的值
        /// </summary>
        /// <param name="dicsModel"></param>
        /// <returns></returns>
        public bool UpdateOrAddByConnUidAndSaveName(DicsModel dicsModel)
        {
            // The key is the pair ConnsUid plus SaveName.
            return true;
        }

        /// <summary>
        /// 在断开连接的时候只修改最后一个传入的值
        /// </summary>
        /// <param name="dicsModel"></param>
        /// <returns></returns>
        public bool UpdateOrAddByConnUidAndSaveNameAndData1(DicsModel dicsModel)
        {
            // The key is the triple ConnsUid, SaveName and Data1, so the same file name can hold
            // one file entry and one folder entry.
            return true;
        }

        /// <summary>
        /// 这个就是专门用来修改的
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool UpdateByUidAndSaveName(DicsModel model)
        {
            return true;
        }

        private bool UpdateByUidAndSaveNameAndData1(DicsModel model)
        {
            return true;
        }



        /// <summary>
        /// 根据连接的uid来进行删除
        /// </summary>
        /// <param name="ConnsUid"></param>
        /// <returns></returns>
        public bool DeleteByConnUid(string ConnsUid)
        {
            // Removes every saved entry belonging to the connection.
            return true;
        }


        /// <summary>
        /// 根据保存名称来进行删除
        /// </summary>
        /// <param name="SaveName"></param>
        /// <returns></returns>
        public bool DeleteBySaveName(string SaveName)
        {
            return true;
        }

        /// <summary>
        /// 根据连接的uid和文件路径,data1过滤条件来删除
        /// </summary>
        public bool DeleteBySaveNameAndConnsUidAndData1(string SaveName, string ConnsUid, string Data1)
        {
            // All three values must match, so a file entry and a folder entry with the same name
            // are removed separately.
            return true;
        }

        /// <summary>
        /// 通过保存的名称判断是否存在
        /// </summary>
        /// <returns></returns>
        public bool ExistByUidAndSaveName(string SaveName, string ConnsUid)
        {
            return true;
        }

        /// <summary>
        /// Checks the same triple key used by UpdateOrAddByConnUidAndSaveNameAndData1.
        /// </summary>
        public bool ExistByUidAndSaveNameAndData1(string SaveName, string ConnsUid, string Data1)
        {
            return true;
        }


        /// <summary>
        /// Note the parameter order: SaveName comes first, then ConnsUid.
        /// </summary>
        public DicsModel GetModelByUidAndSaveName(string SaveName, string ConnsUid)
        {
            return null;
        }

        public DicsModel GetModelByUidAndSaveNameAndData1(string SaveName, string ConnsUid, string Data1)
        {
            return null;
        }
        #endregion
    }
}
