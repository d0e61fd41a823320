/*
 * Runs SQL against Oracle through the managed ODP.NET client. Each call that is given no
 * connection or transaction opens its own short-lived connection from ConnectionString and
 * disposes it when the call ends. Apart from Query without parameters, GetSingle and
 * ExecuteSqlTran, commands are set up by one of two PrepareCommand overloads. The five-argument
 * one forces text commands, binds by name and fetches LONG columns whole; it serves the
 * parameterised Query and ExecuteNonQuery with a command type. The six-argument one applies the
 * caller's command type and serves the transaction, connection, reader and scalar overloads.
 * TestConnection gives false on failure, GetSingle and the parameterised Query give null, and the
 * other methods let the error reach the caller.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
namespace OracleDbInfo
{
    public class DbHelperOracle
    {
        /// <summary>
        /// Read anew by each method that opens its own connection, so a change affects only later
        /// calls; ExecuteSqlTran takes its own string instead.
        /// </summary>
        public string ConnectionString { get; set; }        //数据库的连接

        /// <summary>
        /// 构造函数-连接指定数据库
        /// </summary>
        /// <param name="connectionString"></param>
        public DbHelperOracle(string connectionString)
        {
            ConnectionString = connectionString;
        }
        /// <summary>
        /// 测试连接，能打开连接返回true
        /// </summary>
        public bool TestConnection()
        {
            // Any failure to open, such as a malformed string or an unreachable server, gives
            // false; the connection is disposed as the using block ends.
            try
            {
                using (OracleConnection connection = new OracleConnection(ConnectionString))
                {
                    // Opening is the whole test; no statement is run on the connection.
                    connection.Open();
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="SQLString">SQL语句</param>
        /// <returns>影响的记录数</returns>
        public int ExecuteNonQuery(CommandType cmdType, string cmdText, params OracleParameter[] commandParameters)
        {
            // Any failure, including a bad connection string or SQL error, reaches the caller;
            // 0 means no row was affected.
            try
            {
                using (OracleConnection connection = new OracleConnection(ConnectionString))
                {
                    connection.Open();
                    OracleCommand cmd = new OracleCommand();
                    // This overload routes to the text-only PrepareCommand, so cmdType is not
                    // applied there and is set on the command after it.
                    this.PrepareCommand(cmd, connection, null, cmdText, commandParameters);
                    cmd.CommandType = cmdType;
                    int val = cmd.ExecuteNonQuery();
                    // Clearing detaches the caller's parameter objects from this command once it
                    // has run.
                    cmd.Parameters.Clear();
                    return val;
                }
            }
            catch (Exception ex)
            {
                throw;
            }

        }
        /// <summary>
        /// 执行查询语句，返回DataSet
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <returns>DataSet</returns>
        public DataSet Query(string SQLString)
        {
            // Any error reaches the caller, so the result is never null and callers may index
            // Tables[0] directly.
            try
            {
                using (OracleConnection connection = new OracleConnection(ConnectionString))
                {
                    DataSet ds = new DataSet();
                    connection.Open();
                    // The SQL runs exactly as given with no parameters, so every value must
                    // already be written into the text.
                    OracleDataAdapter adapter = new OracleDataAdapter(SQLString, connection);
                    // The filled table is named "ds" and is the only one in the set, so callers
                    // read it as Tables[0].
                    adapter.Fill(ds, "ds");
                    return ds;
                }

            }
            catch (Exception E)
            {
                throw;
            }

        }
        /// <summary>
        /// Any error here, including one while PrepareCommand opens the connection, ends in the
        /// outer catch and gives null, so callers must check before reading Tables[0]; a fill error
        /// is first rewrapped as a plain Exception that carries only the message.
        /// </summary>
        public DataSet Query(string SQLString, params OracleParameter[] cmdParms)
        {
            try
            {
                using (OracleConnection connection = new OracleConnection(ConnectionString))
                {
                    OracleCommand cmd = new OracleCommand();
                    PrepareCommand(cmd, connection, null, SQLString, cmdParms);
                    using (OracleDataAdapter da = new OracleDataAdapter(cmd))
                    {
                        DataSet ds = new DataSet();
                        try
                        {
                            da.Fill(ds, "ds");
                            cmd.Parameters.Clear();
                        }
                        catch (Exception ex)
                        {
                            throw new Exception(ex.Message);
                        }
                        return ds;
                    }
                }
            }
            catch (Exception E)
            {
                return null;
            }

        }
        /// <summary>
        /// Opens the connection if it is closed. BindByName lets one parameter object serve every
        /// place its name appears: a union query that uses :owner twice needs only one
        /// OracleParameter named owner.
        /// </summary>
        private void PrepareCommand(OracleCommand cmd, OracleConnection conn, OracleTransaction trans, string cmdText, OracleParameter[] cmdParms)
        {
            if (conn.State != ConnectionState.Open)
                conn.Open();
            cmd.Connection = conn;
            cmd.CommandText = cmdText;
            cmd.BindByName = true;
            // LONG columns (such as DATA_DEFAULT in the dictionary views) are fetched whole, which
            // needs no ROWID or key in the select list.
            cmd.InitialLONGFetchSize = -1;

            if (trans != null)
                cmd.Transaction = trans;
            // Every command set up here runs as text, so a caller that needs another command type
            // must set it after this call.
            cmd.CommandType = CommandType.Text;
            object bindByNameProperty = typeof(OracleCommand).GetProperty("BindByName");
            if (bindByNameProperty != null)
                typeof(OracleCommand).GetProperty("BindByName").SetValue(cmd, true, null);
            if (cmdParms != null)
            {
                foreach (DbParameter parm in cmdParms)
                {
                    // A DateTime left at DateTime.MinValue, such as default(DateTime), is sent as
                    // NULL rather than as that date; the caller's parameter object is changed in
                    // place.
                    if (parm.Value is DateTime && ((DateTime)parm.Value).Equals(DateTime.MinValue))
                    {
                        parm.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(parm);
                }
            }
        }
        /// <summary>
        /// 执行一条计算查询结果语句，返回查询结果（object）。
        /// </summary>
        /// <param name="SQLString">计算查询结果语句</param>
        /// <returns>查询结果（object）</returns>
        public object GetSingle(string SQLString)
        {
            // Reads the first column of the first row. No row, a NULL value and any error all give
            // null, so callers cannot tell them apart.
            try
            {
                using (OracleConnection connection = new OracleConnection(ConnectionString))
                {
                    using (OracleCommand cmd = new OracleCommand(SQLString, connection))
                    {
                        connection.Open();
                        object obj = cmd.ExecuteScalar();
                        if ((Object.Equals(obj, null)) || (Object.Equals(obj, System.DBNull.Value)))
                        {
                            return null;
                        }
                        else
                        {
                            return obj;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// 判断是否存在某表的某个字段的记录
        /// </summary>
        /// <param name="strOracle">查询语句</param>
        /// <returns>是否存在记录</returns>
        public bool Exists(string strOracle)
        {
            // GetSingle gives null on an error or an empty result, which counts as not existing.
            object obj = GetSingle(strOracle);
            // A count of 3 gives true and 0 gives false; a value that does not convert to a number
            // throws here.
            return obj != null && Convert.ToInt64(obj) != 0;
        }

        /// <summary>
        ///执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="transaction">事务处理</param>
        /// <param name="cmdType">语言类型</param>
        /// <param name="cmdText">SQl</param>
        /// <param name="commandParameters">参数</param>
        /// <returns>影响记录数</returns>
        public int ExecuteNonQuery(OracleTransaction trans, CommandType cmdType, string cmdText, params OracleParameter[] commandParameters)
        {
            // Runs on the transaction's connection and leaves it open; committing or rolling back
            // stays with the caller.
            OracleCommand cmd = new OracleCommand();
            PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, commandParameters);
            int val = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="connection">数据库连接</param>
        /// <param name="transaction">事务处理</param>
        /// <param name="cmdType">语言类型</param>
        /// <param name="cmdText">SQl</param>
        /// <param name="commandParameters">参数</param>
        /// <returns>影响记录数</returns>
        public int ExecuteNonQuery(OracleConnection connection, CommandType cmdType, string cmdText, params OracleParameter[] commandParameters)
        {
            // The caller owns the connection: it is opened here if closed, but it is never closed
            // here.
            OracleCommand cmd = new OracleCommand();
            PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
            int val = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="cmdText">语句</param>
        /// <returns>影响记录数</returns>
        public int ExecuteNonQuery(string cmdText)
        {
            // The null binds as the params array itself, so no parameters are added and the text
            // runs as given.
            return ExecuteNonQuery(CommandType.Text, cmdText, null);
        }

        /// <summary>
        /// 执行SQL语句，返回OracleDataReader，关闭reader时关闭连接
        /// </summary>
        public OracleDataReader ExecuteReader(CommandType cmdType, string cmdText, params OracleParameter[] commandParameters)
        {
            OracleCommand cmd = new OracleCommand();
            OracleConnection conn = new OracleConnection(ConnectionString);
            try
            {
                PrepareCommand(cmd, conn, null, cmdType, cmdText, commandParameters);
                // CommandBehavior.CloseConnection hands the connection to the reader, so disposing
                // the reader is what closes it, and the caller must do so.
                OracleDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return reader;
            }
            catch
            {
                // The reader never took the connection over, so it is closed here before rethrowing.
                conn.Close();
                throw;
            }
        }

        /// <summary>
        /// 执行SQL语句，返回第一行第一列
        /// </summary>
        /// <param name="cmdType"></param>
        /// <param name="cmdText"></param>
        /// <param name="commandParameters"></param>
        /// <returns></returns>
        public object ExecuteScalar(CommandType cmdType, string cmdText, params OracleParameter[] commandParameters)
        {
            OracleCommand cmd = new OracleCommand();
            // The connection is opened in PrepareCommand and disposed after the scalar is read.
            // Unlike GetSingle, a NULL value comes back as DBNull.Value and errors reach the
            // caller.
            using (OracleConnection connection = new OracleConnection(ConnectionString))
            {
                PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>  
        /// 执行SQL语句，返回第一行第一列
        /// </summary>  
        /// <param name="transaction">事务处理的</param>  
        /// <param name="commandType">语言类型</param>  
        /// <param name="commandText">SQL语句</param>  
        /// <param name="commandParameters">参数</param> 
        public object ExecuteScalar(OracleTransaction transaction, CommandType commandType, string commandText, params OracleParameter[] commandParameters)
        {
            OracleCommand cmd = new OracleCommand();
            // Runs inside the caller's transaction on its connection, which stays open afterwards.
            PrepareCommand(cmd, transaction.Connection, transaction, commandType, commandText, commandParameters);
            object val = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>  
        /// 执行SQL语句，返回第一行第一列
        /// </summary>  
        /// <param name="transaction">事务处理的</param>  
        /// <param name="commandType">语言类型</param>  
        /// <param name="commandText">SQL语句</param>  
        /// <param name="commandParameters">参数</param>  
        public object ExecuteScalar(OracleConnection connection, CommandType cmdType, string cmdText, params OracleParameter[] commandParameters)
        {
            OracleCommand cmd = new OracleCommand();
            PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
            object val = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return val;
        }
        /// <summary>
        /// Applies the caller's command type and leaves BindByName at the provider default, which
        /// binds parameters by position. Their order must therefore match the markers in the text.
        /// InitialLONGFetchSize is not set here.
        /// </summary>
        private void PrepareCommand(OracleCommand cmd, OracleConnection conn, OracleTransaction trans, CommandType cmdType, string cmdText, OracleParameter[] commandParameters)
        {
            if (conn.State != ConnectionState.Open)
                conn.Open();
            cmd.Connection = conn;
            cmd.CommandText = cmdText;
            if (trans != null)
                cmd.Transaction = trans;
            cmd.CommandType = cmdType;
            if (commandParameters != null)
            {
                foreach (OracleParameter parm in commandParameters)
                {
                    // Same rule as the text-only setup: a DateTime.MinValue value is sent as NULL.
                    if (parm.Value is DateTime)
                    {
                        if (((DateTime)parm.Value).Equals(DateTime.MinValue))
                        {
                            parm.Value = DBNull.Value;
                        }
                    }

                    cmd.Parameters.Add(parm);
                }
            }
        }
        /// <summary>
        /// 转化Oracle中的布尔字段类型
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string OraBit(bool value)
        {
            // Gives the "1" or "0" text stored for a flag column.
            if (value)
                return "1";
            else
                return "0";
        }
        /// <summary>
        /// 转化Oracle中的布尔字段类型
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool OraBool(string value)
        {
            // Only the exact string "1" is true; "0", "true", " 1", null and any other text give
            // false.
            if (value == "1")
                return true;
            else
                return false;
        }
        /// <summary>
        /// 执行多条SQL语句，实现数据库事务。
        /// </summary>
        /// <param name="SQLStringList">多条SQL语句</param>		
        public void ExecuteSqlTran(string conStr,List<String> SQLStringList)
        {
            // Uses the conStr argument, not ConnectionString, and a single connection and command
            // for every statement in the list.
            using (OracleConnection conn = new OracleConnection(conStr))
            {
                conn.Open();
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = conn;
                OracleTransaction tx = conn.BeginTransaction();
                cmd.Transaction = tx;
                try
                {
                    for (int n = 0; n < SQLStringList.Count; n++)
                    {
                        string strsql = SQLStringList[n];
                        // Empty or whitespace-only entries are skipped, so a list of "insert ...",
                        // "" and "update ..." runs two statements.
                        if (strsql.Trim().Length > 0)
                        {
                            cmd.CommandText = strsql;
                            cmd.ExecuteNonQuery();
                        }

                    }
                    // Commits only after every statement has run, so nothing is written if any one
                    // of them fails.
                    tx.Commit();
                }
                catch (Exception E)
                {
                    // Rolls back every earlier statement in the list, then throws a new Exception
                    // carrying only the message, so the original exception type and stack trace
                    // are not passed on.
                    tx.Rollback();
                    throw new Exception(E.Message);
                }
            }
        }
    }
}
