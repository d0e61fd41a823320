/*
 * Locates the SQLite file under the user's application-data folder, builds the DbHelperSQLite for
 * it and makes sure its schema matches the version constant before the helper is handed out. The
 * constructor runs the whole check. If the version stored in DbVersion differs from Ver, the file
 * is deleted, the tables are created in one transaction and the new version is written.
 * DbHelperSQLite.Default obtains its instance through GetConn, so the default connection triggers
 * this check once.
 */
using System.Collections;
using System.Data.SQLite;
using System.IO;

namespace SaveData.Helpers
{
    public class InitDb
    {
        // 使用的数据库名字
        public static string SoftName = "SoftName";

        // 当前数据库版本，和文件里保存的不同时重建数据库
        public static int Ver = 1;

        // 数据库文件
        readonly string dbFilePath = "";
        readonly DbHelperSQLite dbHelper;
        public InitDb()
        {
            dbFilePath = GetSavePath(SoftName + ".db");
            dbHelper = new DbHelperSQLite("Data Source=" + dbFilePath);
            CheckVer();
        }

        internal DbHelperSQLite GetConn()
        {
            return dbHelper;
        }

        /// <summary>
        /// 检查是否当前版本是否需要更新，如果需要更新，删除原来数据库文件，并执行更新到新的版本r
        /// </summary>
        private void CheckVer()
        {
            if (GetCurrentVer() == Ver)
            {
                return;
            }
            if (File.Exists(dbFilePath))
            {
                // Pooled connections can keep the file open; clearing the pools first lets
                // File.Delete remove it.
                SQLiteConnection.ClearAllPools();
                File.Delete(dbFilePath);
            }
            // Opening a connection to a missing file creates it, so the tables are built on a
            // fresh empty file.
            InitDefaultDb();
            // Written last, so a failure while creating the tables leaves no version row, and the
            // rebuild runs again on the next start.
            UpdateCurrentVer(Ver);
        }

        /// <summary>
        /// 更新当前版本号
        /// </summary>
        /// <param name="ver"></param>
        private void UpdateCurrentVer(int ver)
        {
            // Deleting before inserting keeps a single row, which GetCurrentVer reads with an
            // unfiltered select.
            dbHelper.ExecuteSql("delete from DbVersion");
            dbHelper.ExecuteSql("insert into DbVersion (Ver) values (@Ver)", new SQLiteParameter("@Ver", ver));
        }

        /// <summary>
        /// 获取当前的版本号
        /// </summary>
        /// <returns></returns>
        private int GetCurrentVer()
        {
            // The stored schema version. CheckVer compares it to decide whether the database file
            // is rebuilt. A missing file or version table counts as version 0.
            if (!File.Exists(dbFilePath) || !dbHelper.Exists("select count(1) from sqlite_master where type='table' and name='DbVersion'"))
            {
                return 0;
            }
            // Example: on a first run no file exists, 0 differs from Ver 1, and CheckVer builds
            // the tables and stores 1; the next start reads 1 and returns early.
            object ver = dbHelper.GetSingle("select Ver from DbVersion");
            return ver == null ? 0 : System.Convert.ToInt32(ver);
        }

        /// <summary>
        /// 初始化默认数据库
        /// </summary>
        private void InitDefaultDb()
        {
            // Id is a plain INT key: DicsDAL.Add takes its value from GetMaxID.
            dbHelper.ExecuteSqlTran(new ArrayList
            {
                "create table if not exists FILE_SAVES (Uid TEXT PRIMARY KEY NOT NULL, Conn TEXT, BaseData TEXT, AddTime DATETIME)",
                "create table if not exists FILE_SHOUDCC (Id INT PRIMARY KEY NOT NULL, ConnsUid TEXT, SaveName TEXT, SaveContent TEXT, Data1 TEXT, Data2 TEXT, Remark TEXT)",
                "create table if not exists SaveLastForeignKey (DbName TEXT, TableName TEXT, FieldName TEXT, id TEXT, RefSchema TEXT, RefTable TEXT, RefColumn TEXT)",
                "create table if not exists DbVersion (Ver INT)"
            });
        }

        // 数据库文件路径
        public string DbFilePath { get { return dbFilePath; } }

        public DbHelperSQLite DbHelper { get { return dbHelper; } }

        public static string GetSavePath(string filename)
        {
            // SpecialFolderOption.Create makes the application-data folder if it is absent, and
            // CreateDirectory does nothing when the subfolder already exists. Example:
            // "SoftName.db" ends up as SoftName\SoftName.db under that folder.
            string dir = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData, System.Environment.SpecialFolderOption.Create), SoftName);
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, filename);
        }
    }
}
