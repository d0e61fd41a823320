/*
 * Runs parameterized SQL against the FILE_SAVES table through the shared DbHelperSQLite.Default,
 * one statement per call, each on its own connection. Add and Update bind all four columns through
 * Parameters, so both write every field of ConnsModel. Rows read back are mapped to ConnsModel
 * with the DbCommon ToModel extensions. The list methods pass the table name on to the GetList
 * helpers of DalBase.
 */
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
            return DbHelperSQLite.Default.Exists("select count(1) from FILE_SAVES where Uid=@Uid", new SQLiteParameter("@Uid", Uid));
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(ConnsModel model)
        {
            // Returns the affected row count, 1 on success. Uid is the primary key, so inserting
            // an existing Uid fails in SQLite instead of adding a row.
            return DbHelperSQLite.Default.ExecuteSql("insert into FILE_SAVES (Uid, Conn, BaseData, AddTime) values (@Uid, @Conn, @BaseData, @AddTime)", Parameters(model));
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(ConnsModel model)
        {
            // Uid is only the match key here, so an update cannot rename a record; false means no
            // row had that Uid.
            return DbHelperSQLite.Default.ExecuteSql("update FILE_SAVES set Conn=@Conn, BaseData=@BaseData, AddTime=@AddTime where Uid=@Uid", Parameters(model)) > 0;
        }

        /// <summary>
        /// 一条记录的全部参数
        /// </summary>
        private static SQLiteParameter[] Parameters(ConnsModel model)
        {
            return new[]
            {
                new SQLiteParameter("@Uid", model.Uid),
                new SQLiteParameter("@Conn", model.Conn),
                new SQLiteParameter("@BaseData", model.BaseData),
                new SQLiteParameter("@AddTime", model.AddTime)
            };
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ConnsModel GetModel(string Uid)
        {
            DataSet ds = DbHelperSQLite.Default.Query("select * from FILE_SAVES where Uid=@Uid", new SQLiteParameter("@Uid", Uid));
            // Uid is unique, so at most one row comes back; no row gives null rather than an empty
            // model.
            return ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0].ToModel<ConnsModel>() : null;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string Uid)
        {
            return DbHelperSQLite.Default.ExecuteSql("delete from FILE_SAVES where Uid=@Uid", new SQLiteParameter("@Uid", Uid)) > 0;
        }

        public DataSet GetList(string strWhere)
        {
            return GetList("FILE_SAVES", strWhere);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string selection = null, object[] selectionArgs = null, string[] columns = null, string orderBy = null, int currentPage = 0, int pageSize = 0)
        {
            return GetList("FILE_SAVES", selection, selectionArgs, columns, orderBy, currentPage, pageSize);
        }
    }
}
