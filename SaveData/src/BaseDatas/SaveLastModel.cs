using System.Collections.Generic;

namespace SaveData.BaseDatas
{
    /// <summary>
    /// 在本地数据库上执行格式化的语句，参数值由调用方转义
    /// </summary>
    public class SaveLastModel
    {
        /// <summary>
        /// 本地数据库
        /// </summary>
        public static SaveLastModel SystemData { get; } = new SaveLastModel();

        /// <summary>
        /// 查询为对象列表，没有记录时返回null
        /// </summary>
        public List<T> Query<T>(string sql) where T : new()
        {
            return DbHelperSQLite.Default.Query(sql).Tables[0].ToModel<T>();
        }

        /// <summary>
        /// 按 string.Format 组合后执行修改
        /// </summary>
        public int Update(string format, params object[] args)
        {
            return DbHelperSQLite.Default.ExecuteSql(string.Format(format, args));
        }

        /// <summary>
        /// 按 string.Format 组合后执行插入
        /// </summary>
        public int Insert(string format, params object[] args)
        {
            return DbHelperSQLite.Default.ExecuteSql(string.Format(format, args));
        }
    }
}
