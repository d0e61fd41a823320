/*
 * Stores and queries FILE_SHOUDCC rows, in which one connection Uid can own many named entries.
 * Add gives each row the next Id from GetMaxID, since the table's Id gets no automatic value.
 * Lookups by name go through GetFirst, which always returns the row with the highest Id among the
 * matches, so when a SaveName or a key pair repeats, the newest row wins. Each UpdateOrAdd method
 * first tests for a match with such a lookup, then either updates in place or adds a new row. The
 * three methods use different keys: SaveName alone, ConnsUid plus SaveName, or those two plus
 * Data1.
 */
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
            // count(1) yields a number, which DbHelperSQLite.Exists reads as true for any nonzero
            // count, so duplicates of the same name also give true.
            return DbHelperSQLite.Default.Exists("select count(1) from FILE_SHOUDCC where SaveName=@SaveName", new SQLiteParameter("@SaveName", SaveName));
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(DicsModel model)
        {
            // Any Id set by the caller is replaced. Example: with rows of Id 3 and 7, the model
            // gets 8; on an empty table max() is NULL and the model gets 1.
            model.Id = DbHelperSQLite.Default.GetMaxID("Id", "FILE_SHOUDCC");
            return DbHelperSQLite.Default.ExecuteSql("insert into FILE_SHOUDCC (Id, ConnsUid, SaveName, SaveContent, Data1, Data2, Remark) values (@Id, @ConnsUid, @SaveName, @SaveContent, @Data1, @Data2, @Remark)", Parameters(model));
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(DicsModel model)
        {
            // Matches on Id and rewrites every other column, so fields left null in the model
            // become null in the row.
            return DbHelperSQLite.Default.ExecuteSql("update FILE_SHOUDCC set ConnsUid=@ConnsUid, SaveName=@SaveName, SaveContent=@SaveContent, Data1=@Data1, Data2=@Data2, Remark=@Remark where Id=@Id", Parameters(model)) > 0;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public DicsModel GetModel(string SaveName)
        {
            return GetFirst("SaveName=@SaveName", new SQLiteParameter("@SaveName", SaveName));
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int Id)
        {
            return DbHelperSQLite.Default.ExecuteSql("delete from FILE_SHOUDCC where Id=@Id", new SQLiteParameter("@Id", Id)) > 0;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return GetList("FILE_SHOUDCC", strWhere);
        }

        public DataSet GetList(string selection = null, object[] selectionArgs = null, string[] columns = null, string orderBy = null, int currentPage = 0, int pageSize = 0)
        {
            return GetList("FILE_SHOUDCC", selection, selectionArgs, columns, orderBy, currentPage, pageSize);
        }

        /// <summary>
        /// 一条记录的全部参数
        /// </summary>
        private static SQLiteParameter[] Parameters(DicsModel model)
        {
            return new[]
            {
                new SQLiteParameter("@Id", model.Id),
                new SQLiteParameter("@ConnsUid", model.ConnsUid),
                new SQLiteParameter("@SaveName", model.SaveName),
                new SQLiteParameter("@SaveContent", model.SaveContent),
                new SQLiteParameter("@Data1", model.Data1),
                new SQLiteParameter("@Data2", model.Data2),
                new SQLiteParameter("@Remark", model.Remark)
            };
        }

        /// <summary>
        /// 满足条件的最新一条记录，没有时返回null
        /// </summary>
        private static DicsModel GetFirst(string where, params SQLiteParameter[] cmdParms)
        {
            // The where fragment is placed into the SQL text as given; every caller in this class
            // passes a fixed fragment whose values travel as named parameters. order by Id desc
            // limit 1 picks the newest match.
            DataSet ds = DbHelperSQLite.Default.Query("select * from FILE_SHOUDCC where " + where + " order by Id desc limit 1", cmdParms);
            return ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0].ToModel<DicsModel>() : null;
        }

        #region 外加方法
        /// <summary>
        /// 根据保存名称修改，只修改内容，根据名称进行判断是保存还是修改，虽然输入的是uid,但是实际修改的是uid最新的一项
        /// 以后如果要续传的话，保存名字不能用路径，需要用唯一值，这里直接使用md5值，不过现在没什么用处
        /// </summary>
        /// <returns></returns>
        public bool UpdateOrAddBySaveName(DicsModel dicsModel)
        {
            // Exists counts rows with this SaveName under any ConnsUid, so a name saved under one
            // connection is updated even when the model carries another ConnsUid.
            if (Exists(dicsModel.SaveName))
            {
                // Only SaveContent changes, and only on the newest row for the name (its highest
                // Id); the model's ConnsUid, Data1, Data2 and Remark are ignored. Parameters binds
                // all seven values, of which the statement uses two.
                return DbHelperSQLite.Default.ExecuteSql("update FILE_SHOUDCC set SaveContent=@SaveContent where Id=(select max(Id) from FILE_SHOUDCC where SaveName=@SaveName)", Parameters(dicsModel)) > 0;
            }
            // No row has the name yet, so a new row is added with a fresh Id.
            return Add(dicsModel) > 0;
        }


        /// <summary>
        /// 在断开连接的时候只修改最后一个传入的值
        /// </summary>
        /// <param name="dicsModel"></param>
        /// <returns></returns>
        public bool UpdateOrAddByConnUidAndSaveName(DicsModel dicsModel)
        {
            // The lookup takes SaveName first, then ConnsUid.
            if (ExistByUidAndSaveName(dicsModel.SaveName, dicsModel.ConnsUid))
            {
                // The lookup found at least one row; the update then rewrites every row with this
                // ConnsUid and SaveName, not just the newest.
                return UpdateByUidAndSaveName(dicsModel);
            }
            return Add(dicsModel) > 0;
        }

        /// <summary>
        /// 在断开连接的时候只修改最后一个传入的值
        /// </summary>
        /// <param name="dicsModel"></param>
        /// <returns></returns>
        public bool UpdateOrAddByConnUidAndSaveNameAndData1(DicsModel dicsModel)
        {
            // Same pattern with Data1 as a third key, so rows that differ only in Data1 stay
            // apart; for example Data1 "1" and "0" under the same name and connection remain two
            // rows.
            if (ExistByUidAndSaveNameAndData1(dicsModel.SaveName, dicsModel.ConnsUid, dicsModel.Data1))
            {
                return UpdateByUidAndSaveNameAndData1(dicsModel);
            }
            return Add(dicsModel) > 0;
        }

        /// <summary>
        /// 这个就是专门用来修改的
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool UpdateByUidAndSaveName(DicsModel model)
        {
            // SaveName and ConnsUid are the match keys and are never changed here; Data1 is
            // overwritten, with null if the model's is null.
            return DbHelperSQLite.Default.ExecuteSql("update FILE_SHOUDCC set SaveContent=@SaveContent, Data1=@Data1, Data2=@Data2, Remark=@Remark where ConnsUid=@ConnsUid and SaveName=@SaveName", Parameters(model)) > 0;
        }

        private bool UpdateByUidAndSaveNameAndData1(DicsModel model)
        {
            // Data1 is a match key here and keeps its value; only SaveContent, Data2 and Remark
            // change, on every matching row.
            return DbHelperSQLite.Default.ExecuteSql("update FILE_SHOUDCC set SaveContent=@SaveContent, Data2=@Data2, Remark=@Remark where ConnsUid=@ConnsUid and SaveName=@SaveName and Data1=@Data1", Parameters(model)) > 0;
        }



        /// <summary>
        /// 根据连接的uid来进行删除
        /// </summary>
        /// <param name="ConnsUid"></param>
        /// <returns></returns>
        public bool DeleteByConnUid(string ConnsUid)
        {
            // Removes every entry of one connection; the FILE_SAVES row with that Uid is not
            // touched by this statement, and ConnsDAL.Delete removes it separately.
            return DbHelperSQLite.Default.ExecuteSql("delete from FILE_SHOUDCC where ConnsUid=@ConnsUid", new SQLiteParameter("@ConnsUid", ConnsUid)) > 0;
        }


        /// <summary>
        /// 根据保存名称来进行删除
        /// </summary>
        /// <param name="SaveName"></param>
        /// <returns></returns>
        public bool DeleteBySaveName(string SaveName)
        {
            // Removes all rows with the name under every connection; false means none matched.
            return DbHelperSQLite.Default.ExecuteSql("delete from FILE_SHOUDCC where SaveName=@SaveName", new SQLiteParameter("@SaveName", SaveName)) > 0;
        }

        /// <summary>
        /// 根据连接的uid和文件路径,data1过滤条件来删除
        /// </summary>
        public bool DeleteBySaveNameAndConnsUidAndData1(string SaveName, string ConnsUid, string Data1)
        {
            return DbHelperSQLite.Default.ExecuteSql("delete from FILE_SHOUDCC where SaveName=@SaveName and ConnsUid=@ConnsUid and Data1=@Data1",
                new SQLiteParameter("@SaveName", SaveName), new SQLiteParameter("@ConnsUid", ConnsUid), new SQLiteParameter("@Data1", Data1)) > 0;
        }

        /// <summary>
        /// 通过保存的名称判断是否存在
        /// </summary>
        /// <returns></returns>
        public bool ExistByUidAndSaveName(string SaveName, string ConnsUid)
        {
            // Reads a full row to answer a yes/no question; any match gives true.
            return GetModelByUidAndSaveName(SaveName, ConnsUid) != null;
        }

        public bool ExistByUidAndSaveNameAndData1(string SaveName, string ConnsUid, string Data1)
        {
            return GetModelByUidAndSaveNameAndData1(SaveName, ConnsUid, Data1) != null;
        }


        public DicsModel GetModelByUidAndSaveName(string SaveName, string ConnsUid)
        {
            return GetFirst("SaveName=@SaveName and ConnsUid=@ConnsUid", new SQLiteParameter("@SaveName", SaveName), new SQLiteParameter("@ConnsUid", ConnsUid));
        }

        public DicsModel GetModelByUidAndSaveNameAndData1(string SaveName, string ConnsUid, string Data1)
        {
            return GetFirst("SaveName=@SaveName and ConnsUid=@ConnsUid and Data1=@Data1",
                new SQLiteParameter("@SaveName", SaveName), new SQLiteParameter("@ConnsUid", ConnsUid), new SQLiteParameter("@Data1", Data1));
        }
        #endregion
    }
}
