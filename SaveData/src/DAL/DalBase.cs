/*
 * Builds select statements for a subclass's table from optional clauses and runs them through
 * DbHelperSQLite.Default, returning a DataSet. The first GetList appends raw where text; the
 * second adds a column list, where, order by and paging in that fixed order, binding selectionArgs
 * as positional parameters.
 */
using System.Collections.Generic;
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
            string strSql = "select * from " + tablename;
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql += " where " + strWhere;
            }
            return DbHelperSQLite.Default.Query(strSql);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        /// <param name="selection">语句，参数用 ? 表示 </param>
        /// <param name="selectionArgs">参数值，按 ? 的顺序</param>
        /// <param name="columns"></param>
        /// <param name="orderBy"></param>
        /// <param name="currentPage">从0开始的页码</param>
        /// <param name="pageSize">每页条数，0表示不分页</param>
        /// <returns></returns>
        protected DataSet GetList(string tablename, string selection = null, object[] selectionArgs = null, string[] columns = null, string orderBy = null, int currentPage = 0, int pageSize = 0)
        {
            // Null or empty columns select *; otherwise {"Uid","Conn"} gives select Uid,Conn from
            // the table.
            string strSql = "select " + (columns == null || columns.Length == 0 ? "*" : string.Join(",", columns)) + " from " + tablename;
            if (!string.IsNullOrEmpty(selection))
            {
                strSql += " where " + selection;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                strSql += " order by " + orderBy;
            }
            if (pageSize > 0)
            {
                // For example, pageSize 20 and currentPage 2 append limit 20 offset 40; a pageSize
                // of 0 or less adds no paging.
                strSql += " limit " + pageSize + " offset " + currentPage * pageSize;
            }
            var parameters = new List<SQLiteParameter>();
            // A null selectionArgs means no parameters; the unnamed parameters keep array order,
            // matching the ? placeholders by position.
            foreach (var arg in selectionArgs ?? new object[0])
            {
                parameters.Add(new SQLiteParameter { Value = arg });
            }
            return DbHelperSQLite.Default.Query(strSql, parameters.ToArray());
        }
    }
}
