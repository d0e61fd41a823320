/*
 * Loops over data rows with a callback that can end the loop early.
 */
using System;
using System.Data;

namespace OracleDbInfo
{
    /// <summary>
    /// DataRowCollection的扩展方法
    /// </summary>
    internal static class DataRowCollectionExtensions
    {
        /// <summary>
        /// 逐行执行，回调返回true时停止
        /// </summary>
        public static void ForEach(this DataRowCollection rows, Func<DataRow, bool> func)
        {
            foreach (DataRow row in rows)
            {
                // Returning true stops the loop, for example once the wanted row has been found.
                // Returning false moves on to the next row.
                if (func(row))
                {
                    break;
                }
            }
        }
    }
}
