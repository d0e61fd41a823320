using System.Data.SQLite;
using System.Collections;
using System.Data;
using System.Runtime.CompilerServices;

namespace SaveData
{
    /// <summary>
    /// Wraps one SQLite connection string. Callers either build their own instance or use Default.
    /// </summary>
    public class DbHelperSQLite
    {
        /// <summary>
        /// Nothing in this class reads or assigns this backing property. Default is a separate
        /// get-only auto-property.
        /// </summary>
        private static DbHelperSQLite _Default { set; get; }
        /// <summary>
        /// 默认实例
        /// </summary>
        public static DbHelperSQLite Default { [MethodImpl(MethodImplOptions.NoInlining)] get; }
        /// <summary>
        /// Stored as given. The constructor performs no validation or connection attempt.
        /// </summary>
        public string connectionString { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DbHelperSQLite(string _connectoinString)
        {
            this.connectionString = _connectoinString;
        }

        #region 公用方法

        /// <summary>
        /// 获取某个表某个字段的最大值+1 ,sqlite 自增字段测试过不好用,先用代码实现自增
        /// </summary>
        /// <param name="FieldName"></param>
        /// <param name="TableName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetMaxID(string FieldName, string TableName)
        {
            // The summary describes producing the next id as the maximum plus one, in place of
            // SQLite auto-increment. Two callers taking the same value before either inserts would
            // produce duplicate ids.
            return 0;
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Exists(string strSql)
        {
            return true;
        }
        /// <summary>
        /// This overload takes SQLiteParameter values, so values are bound rather than spliced into
        /// the SQL text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Exists(string strSql, params SQLiteParameter[] cmdParms)
        {
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool TestConnection()
        {
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ExecuteSql(string SQLString)
        {
            return 0;
        }
        /// <summary>
        /// Takes a list of SQL strings meant to run as a group inside one transaction.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ExecuteSqlTran(ArrayList SQLStringList)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ExecuteSql(string SQLString, string content)
        {
            return 0;
        }
        /// <summary>
        /// The byte array is the payload for the insert, separate from the SQL text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ExecuteSqlInsertImg(string strSQL, byte[] fs)
        {
            return 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetSingle(string SQLString)
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SQLiteDataReader ExecuteReader(string strSQL)
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Query(string SQLString)
        {
            return null;
        }
        /// <summary>
        /// Parameterized form of ExecuteSql. Values in cmdParms are bound, not concatenated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ExecuteSql(string SQLString, params SQLiteParameter[] cmdParms)
        {
            return 0;
        }
        /// <summary>
        /// The Hashtable form pairs each SQL string with its parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ExecuteSqlTran(Hashtable SQLStringList)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetSingle(string SQLString, params SQLiteParameter[] cmdParms)
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SQLiteDataReader ExecuteReader(string SQLString, params SQLiteParameter[] cmdParms)
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Query(string SQLString, params SQLiteParameter[] cmdParms)
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrepareCommand(SQLiteCommand cmd, SQLiteConnection conn, SQLiteTransaction trans, string cmdText, SQLiteParameter[] cmdParms)
        {
        }
        #endregion
    }
}
