/*
 * Runs SQL on one SQLite database file named by a connection string. Default is created lazily
 * from InitDb, whose constructor first checks the stored schema version and may delete and rebuild
 * the file, so the first read of Default can have that side effect. Each public method opens a new
 * connection for its command and closes it when done, except ExecuteReader, whose connection lives
 * until the reader closes. The overloads without parameters forward to the parameterized ones with
 * an empty array. PrepareCommand is the shared step that opens the connection and binds the text,
 * transaction and parameters.
 */
using System;
using System.Data.SQLite;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SaveData
{
    public class DbHelperSQLite
    {
        /// <summary>
        /// The instance behind Default, made on its first read.
        /// </summary>
        private static DbHelperSQLite _Default { get; set; }
        /// <summary>
        /// 默认实例
        /// </summary>
        public static DbHelperSQLite Default
        {
            // After the first read, every later read returns the same instance.
            get { return _Default ?? (_Default = new Helpers.InitDb().GetConn()); }
        }
        public string connectionString { get; set; }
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
        public int GetMaxID(string FieldName, string TableName)
        {
            // max()+1 runs in SQL. On an empty table max is NULL and NULL+1 is NULL; GetSingle
            // turns DBNull into null, and 1 is returned. Example: a highest Id of 41 gives 42.
            // FieldName and TableName are placed into the SQL text as given.
            object obj = GetSingle("select max(" + FieldName + ")+1 from " + TableName);
            return obj == null ? 1 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public bool Exists(string strSql)
        {
            object obj = GetSingle(strSql);
            // Meant for count queries: a null result or a count of 0 gives false, and a count of 2
            // gives true.
            return obj != null && Convert.ToInt64(obj) != 0;
        }
        public bool Exists(string strSql, params SQLiteParameter[] cmdParms)
        {
            object obj = GetSingle(strSql, cmdParms);
            return obj != null && Convert.ToInt64(obj) != 0;
        }
        /// <summary>
        /// Only a SQLiteException on open gives false; other exceptions reach the caller.
        /// </summary>
        internal bool TestConnection()
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    return true;
                }
                catch (SQLiteException)
                {
                    return false;
                }
            }
        }
        public int ExecuteSql(string SQLString)
        {
            return ExecuteSql(SQLString, new SQLiteParameter[0]);
        }
        public void ExecuteSqlTran(ArrayList SQLStringList)
        {
            // Each string becomes a statement with an empty parameter array, kept in list order.
            ExecuteSqlTran(SQLStringList.Cast<string>().Select(sql => new DictionaryEntry(sql, new SQLiteParameter[0])));
        }
        public int ExecuteSql(string SQLString, string content)
        {
            // The statement must use the name @content for the bound text value.
            return ExecuteSql(SQLString, new SQLiteParameter("@content", DbType.String) { Value = content });
        }
        public int ExecuteSqlInsertImg(string strSQL, byte[] fs)
        {
            // The statement must use the name @fs for the bound byte array.
            return ExecuteSql(strSQL, new SQLiteParameter("@fs", DbType.Binary) { Value = fs });
        }
        public object GetSingle(string SQLString)
        {
            return GetSingle(SQLString, new SQLiteParameter[0]);
        }
        public SQLiteDataReader ExecuteReader(string strSQL)
        {
            return ExecuteReader(strSQL, new SQLiteParameter[0]);
        }
        public DataSet Query(string SQLString)
        {
            return Query(SQLString, new SQLiteParameter[0]);
        }
        public int ExecuteSql(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                PrepareCommand(cmd, connection, null, SQLString, cmdParms);
                // Returns the number of rows changed; the using blocks close the connection even
                // when the statement throws.
                return cmd.ExecuteNonQuery();
            }
        }
        public void ExecuteSqlTran(Hashtable SQLStringList)
        {
            // Keys must be SQL strings and values SQLiteParameter arrays or null, or the cast in
            // the private overload throws. The statements run in the Hashtable's enumeration
            // order, which need not match insertion order.
            ExecuteSqlTran(SQLStringList.Cast<DictionaryEntry>());
        }
        /// <summary>
        /// Runs the statements one by one, in the given order, inside one transaction.
        /// </summary>
        private void ExecuteSqlTran(IEnumerable<DictionaryEntry> SQLStringList)
        {
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                conn.Open();
                using (SQLiteTransaction trans = conn.BeginTransaction())
                {
                    foreach (DictionaryEntry entry in SQLStringList)
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand())
                        {
                            PrepareCommand(cmd, conn, trans, entry.Key.ToString(), (SQLiteParameter[])entry.Value);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    // Commit is reached only when every statement has run. If one throws, the
                    // transaction is disposed uncommitted and none of the statements keeps its
                    // effect.
                    trans.Commit();
                }
            }
        }
        public object GetSingle(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                PrepareCommand(cmd, connection, null, SQLString, cmdParms);
                object obj = cmd.ExecuteScalar();
                // A SQL NULL result is returned as null, the same as no row, which GetMaxID and
                // Exists rely on.
                return obj == DBNull.Value ? null : obj;
            }
        }
        public SQLiteDataReader ExecuteReader(string SQLString, params SQLiteParameter[] cmdParms)
        {
            // The connection stays open for the reader and closes with it.
            SQLiteConnection connection = new SQLiteConnection(connectionString);
            SQLiteCommand cmd = new SQLiteCommand();
            PrepareCommand(cmd, connection, null, SQLString, cmdParms);
            // The caller must close or dispose the reader, which is what closes the connection.
            return cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
        public DataSet Query(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                PrepareCommand(cmd, connection, null, SQLString, cmdParms);
                DataSet ds = new DataSet();
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                {
                    // Results land in one table named "ds", so callers read Tables[0]; a query
                    // with no rows still yields that table with zero rows.
                    da.Fill(ds, "ds");
                }
                return ds;
            }
        }
        private void PrepareCommand(SQLiteCommand cmd, SQLiteConnection conn, SQLiteTransaction trans, string cmdText, SQLiteParameter[] cmdParms)
        {
            // Opening here lets each caller pass a new connection; an already open one, as in
            // ExecuteSqlTran, is reused.
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }
            cmd.Connection = conn;
            cmd.CommandText = cmdText;
            // trans is null except in ExecuteSqlTran, where all the commands share one
            // transaction.
            cmd.Transaction = trans;
            cmd.CommandType = CommandType.Text;
            // A null array binds nothing.
            if (cmdParms != null)
            {
                cmd.Parameters.AddRange(cmdParms);
            }
        }
        #endregion
    }
}
