/*
 * Keeps in-memory lists of connection and dictionary records, plus snapshots taken when loaded or
 * last saved. SaveChanges compares each list with its snapshot, deletes records that disappeared,
 * updates those still present and adds new ones.
 */
using System.Collections.Generic;
using System.Linq;
using SaveData;
using SaveData.BLL;
using SaveData.Model;

namespace DbModels.Util
{
    /// <summary>
    /// 本地数据库中连接和字典记录的内存副本，SaveChanges 时写回增删改
    /// </summary>
    public class DbContext
    {
        readonly ConnsBLL connsBLL = new ConnsBLL();
        readonly DicsBLL dicsBLL = new DicsBLL();
        List<ConnsModel> savedConns;
        List<DicsModel> savedDics;

        /// <summary>
        /// 连接记录
        /// </summary>
        public List<ConnsModel> ConnModels { get; }

        /// <summary>
        /// 字典记录
        /// </summary>
        public List<DicsModel> DicsModels { get; }

        /// <summary>
        /// Both lists are loaded with an empty filter, and null becomes an empty list. ToList
        /// copies only the lists, not the models, so field edits are not detected and every kept
        /// record is updated.
        /// </summary>
        public DbContext()
        {
            ConnModels = connsBLL.GetModelList("") ?? new List<ConnsModel>();
            DicsModels = dicsBLL.GetModelList("") ?? new List<DicsModel>();
            savedConns = ConnModels.ToList();
            savedDics = DicsModels.ToList();
        }

        /// <summary>
        /// 写回修改：新加的记录插入，删除的记录删除，其余更新
        /// </summary>
        public void SaveChanges()
        {
            // Except and Contains use the models' own equality to tell kept records from new ones.
            foreach (var con in savedConns.Except(ConnModels))
            {
                // Connections are deleted by Uid, while dictionary records below are deleted by
                // Id.
                connsBLL.Delete(con.Uid);
            }
            foreach (var con in ConnModels)
            {
                if (savedConns.Contains(con))
                {
                    connsBLL.Update(con);
                }
                else
                {
                    // The key comes from the table, which another context may have written to;
                    // Uid is text, so it is compared as a number.
                    con.Id = DbHelperSQLite.Default.GetMaxID("cast(Uid as integer)", "FILE_SAVES");
                    connsBLL.Add(con);
                }
            }
            foreach (var dic in savedDics.Except(DicsModels))
            {
                dicsBLL.Delete(dic.Id);
            }
            foreach (var dic in DicsModels)
            {
                if (savedDics.Contains(dic))
                {
                    dicsBLL.Update(dic);
                }
                else
                {
                    dicsBLL.Add(dic);
                }
            }
            // The snapshots are retaken so the next SaveChanges compares against what was just
            // written.
            savedConns = ConnModels.ToList();
            savedDics = DicsModels.ToList();
        }
    }
}
