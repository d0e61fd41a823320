using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using SaveData;
using Xunit;

namespace CodeGeneration.Tests.SqliteDbInfo
{
    /// <summary>
    /// The statements the SQLite reader (SqliteDbInfomation) issues, run through DbHelperSQLite on a temporary file.
    /// The reader itself derives from a WPF type and cannot load here.
    /// </summary>
    public class SqliteSchemaTests
    {
        // The reader's statements, as written in SqliteDbInfomation.
        const string TestSql = "select count(*) from sqlite_master";
        const string TablesSql = @"select type,name,tbl_name,sql from sqlite_master where type in ('table','view') and name not like 'sqlite\_%' escape '\'";
        const string FieldsSql = "select cid,name,type,\"notnull\",dflt_value,pk from pragma_table_info(@name)";
        const string ForeignSql = "select m.name as tbl_name,f.id,f.seq,f.\"table\",f.\"from\",f.\"to\" from sqlite_master m join pragma_foreign_key_list(m.name) f where m.type = 'table'";

        const string Schema = @"
CREATE TABLE users ( -- 用户表
    id INTEGER PRIMARY KEY AUTOINCREMENT, -- 用户编号
    name VARCHAR(50) NOT NULL DEFAULT 'guest',
    created DATETIME
);
CREATE TABLE groups (id INTEGER PRIMARY KEY, title TEXT);
CREATE TABLE user_groups (
    user_id INTEGER NOT NULL REFERENCES users(id),
    group_id INTEGER NOT NULL REFERENCES groups,
    PRIMARY KEY (group_id, user_id)
);
CREATE TABLE sqlitedata (k INT PRIMARY KEY, v);
CREATE VIEW user_names AS SELECT id, name FROM users;
INSERT INTO users(name) VALUES ('a');";

        /// <summary>
        /// The reader's helper: the file's connection string with FailIfMissing.
        /// </summary>
        static DbHelperSQLite Helper(string file)
        {
            return new DbHelperSQLite(new SQLiteConnectionStringBuilder { DataSource = file, FailIfMissing = true }.ToString());
        }

        static string NewDatabase()
        {
            string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "test.sqlite");
            new DbHelperSQLite("Data Source=" + file).ExecuteSql(Schema);
            return file;
        }

        [Fact]
        public void TestStatementOpensTheFile()
        {
            Assert.True(Convert.ToInt64(Helper(NewDatabase()).GetSingle(TestSql)) > 0);
        }

        [Fact]
        public void TablesAndViewsAreListedWithoutSqliteOwnTables()
        {
            DataTable tables = Helper(NewDatabase()).Query(TablesSql).Tables[0];
            var rows = tables.Rows.Cast<DataRow>().ToDictionary(r => (string)r["name"], r => (string)r["type"]);

            Assert.Equal(5, rows.Count);
            Assert.Equal("table", rows["users"]);
            Assert.Equal("table", rows["sqlitedata"]);
            Assert.Equal("view", rows["user_names"]);
            Assert.False(rows.ContainsKey("sqlite_sequence"));
            // The reader takes the comments from the CREATE text.
            string sql = (string)tables.Rows.Cast<DataRow>().Single(r => (string)r["name"] == "users")["sql"];
            Assert.Contains("-- 用户表", sql);
            Assert.Contains("-- 用户编号", sql);
        }

        [Fact]
        public void FieldsGiveTypeNullDefaultAndKeyPosition()
        {
            var helper = Helper(NewDatabase());
            var users = helper.Query(FieldsSql, new SQLiteParameter("@name", "users")).Tables[0].Rows.Cast<DataRow>().ToList();
            Assert.Equal(new[] { "id", "name", "created" }, users.Select(r => (string)r["name"]));
            Assert.Equal("INTEGER", users[0]["type"]);
            Assert.Equal(1L, users[0]["pk"]);
            Assert.Equal("VARCHAR(50)", users[1]["type"]);
            Assert.Equal(1L, users[1]["notnull"]);
            Assert.Equal("'guest'", users[1]["dflt_value"]);
            Assert.Equal(0L, users[2]["notnull"]);
            Assert.Equal(DBNull.Value, users[2]["dflt_value"]);

            // Composite key: pk is the position in the key, not the column order.
            var userGroups = helper.Query(FieldsSql, new SQLiteParameter("@name", "user_groups")).Tables[0].Rows.Cast<DataRow>().ToList();
            Assert.Equal(2L, userGroups[0]["pk"]);
            Assert.Equal(1L, userGroups[1]["pk"]);

            // A view has columns but no key.
            var view = helper.Query(FieldsSql, new SQLiteParameter("@name", "user_names")).Tables[0].Rows.Cast<DataRow>().ToList();
            Assert.Equal(2, view.Count);
            Assert.All(view, r => Assert.Equal(0L, r["pk"]));
        }

        [Fact]
        public void ForeignKeysAreReadForAllTables()
        {
            var rows = Helper(NewDatabase()).Query(ForeignSql).Tables[0].Rows.Cast<DataRow>()
                .ToDictionary(r => (string)r["from"]);

            Assert.Equal(2, rows.Count);
            Assert.Equal("user_groups", rows["user_id"]["tbl_name"]);
            Assert.Equal("users", rows["user_id"]["table"]);
            Assert.Equal("id", rows["user_id"]["to"]);
            // REFERENCES with the table only: the reader takes the referenced table's key column.
            Assert.Equal("groups", rows["group_id"]["table"]);
            Assert.Equal(DBNull.Value, rows["group_id"]["to"]);
        }

        [Fact]
        public void MissingFileFailsAndIsNotCreated()
        {
            string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "missing.sqlite");
            Assert.Throws<SQLiteException>(() => Helper(file).GetSingle(TestSql));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void FileThatIsNotADatabaseFails()
        {
            string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "text.sqlite");
            File.WriteAllText(file, "not a database, just some text that is long enough");
            Assert.Throws<SQLiteException>(() => Helper(file).GetSingle(TestSql));
        }

        [Fact]
        public void BadSqlFails()
        {
            Assert.Throws<SQLiteException>(() => Helper(NewDatabase()).Query("select * from no_such_table"));
        }
    }
}
