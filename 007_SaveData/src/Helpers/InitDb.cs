using System.Data.SQLite;
using System.Runtime.CompilerServices;

namespace SaveData.Helpers
{
    /// <summary>
    /// Owns the SQLite database file location and the helper that queries it. It also handles the
    /// version check that may delete and recreate the file.
    /// </summary>
    public class InitDb
    {
        // 使用的数据库名字
        public static string SoftName = "SoftName";

        // 数据库文件
        readonly string dbFilePath = "";
        /// <summary>
        /// Readonly, so it can only be assigned in a constructor or initializer.
        /// </summary>
        readonly DbHelperSQLite dbHelper;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InitDb()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal DbHelperSQLite GetConn()
        {
            // Gives the data access layer its DbHelperSQLite.
            return null;
        }

        /// <summary>
        /// 检查是否当前版本是否需要更新，如果需要更新，删除原来数据库文件，并执行更新到新的版本r
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckVer()
        {
        }

        /// <summary>
        /// 更新当前版本号
        /// </summary>
        /// <param name="ver"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateCurrentVer(int ver)
        {
        }

        /// <summary>
        /// 获取当前的版本号
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetCurrentVer()
        {
            // The stored schema version. CheckVer compares it to decide whether the database file
            // is rebuilt.
            return 0;
        }

        /// <summary>
        /// 初始化默认数据库
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitDefaultDb()
        {
        }

        // 数据库文件路径
        public string DbFilePath { [MethodImpl(MethodImplOptions.NoInlining)] get; }

        public DbHelperSQLite DbHelper { [MethodImpl(MethodImplOptions.NoInlining)] get; }

        /// <summary>
        /// Builds a path for a file name in the application's save location.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSavePath(string filename)
        {
            return null;
        }
    }
}
