using System;
using System.Data;
using System.Linq;
using DbHelper;
using MySql.Data.MySqlClient;
using Xunit;

namespace CodeGeneration.Tests.MysqlDbInfo
{
    /// <summary>
    /// The MySQL helper against the MariaDB that tests/run.sh starts (CODEGEN_MYSQL), with the queries the reader issues.
    /// </summary>
    public class DbHelperMySQLTests
    {
        static string ServerConnectionString
        {
            get { return Environment.GetEnvironmentVariable("CODEGEN_MYSQL") ?? throw new InvalidOperationException("CODEGEN_MYSQL is not set: run tests/run.sh"); }
        }

        /// <summary>
        /// Runs the set-up SQL; utf8mb4 so the Chinese comments reach the server intact.
        /// </summary>
        static void Execute(string sql)
        {
            using (var connection = new MySqlConnection(ServerConnectionString + ";CharSet=utf8mb4"))
            {
                connection.Open();
                new MySqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        [Fact]
        public void ReaderQueriesReadTablesViewsFieldsAndKeys()
        {
            string db = "codegen_test_" + Guid.NewGuid().ToString("N");
            Execute("CREATE DATABASE `" + db + "`;"
                + "CREATE TABLE `" + db + "`.parent (id INT NOT NULL AUTO_INCREMENT COMMENT '编号', name VARCHAR(40) NOT NULL, born DATETIME NULL, PRIMARY KEY (id)) ENGINE=InnoDB COMMENT='父表';"
                + "CREATE TABLE `" + db + "`.child (b INT NOT NULL, a INT NOT NULL, parent_id INT NOT NULL, PRIMARY KEY (a, b), CONSTRAINT fk_child_parent FOREIGN KEY (parent_id) REFERENCES `" + db + "`.parent (id)) ENGINE=InnoDB;"
                + "CREATE VIEW `" + db + "`.v_parent AS SELECT id, name FROM `" + db + "`.parent;");
            try
            {
                var helper = new DbHelperMySQL(ServerConnectionString);
                Assert.True(helper.TestConnection());

                var schemas = helper.Query("SELECT schema_name FROM information_schema.schemata").Tables[0];
                Assert.Contains(schemas.AsEnumerable(), r => r["schema_name"].ToString() == db);

                var tables = helper.Query("SELECT table_name,table_type,engine,table_comment,table_collation FROM information_schema.tables where table_schema ='" + MySqlHelper.EscapeString(db) + "'").Tables[0];
                var parent = tables.AsEnumerable().Single(r => r.Field<string>("table_name") == "parent");
                Assert.Equal("BASE TABLE", parent["table_type"]);
                Assert.Equal("InnoDB", parent["engine"]);
                Assert.Equal("父表", parent["table_comment"]);
                Assert.Equal("VIEW", tables.AsEnumerable().Single(r => r.Field<string>("table_name") == "v_parent")["table_type"]);

                var columns = helper.Query("select * from information_schema.Columns where 1=1  and TABLE_SCHEMA='" + MySqlHelper.EscapeString(db) + "'").Tables[0].AsEnumerable()
                    .Where(r => r.Field<string>("TABLE_NAME") == "parent").OrderBy(r => Convert.ToInt32(r["ORDINAL_POSITION"])).ToList();
                Assert.Equal(new[] { "id", "name", "born" }, columns.Select(r => r.Field<string>("COLUMN_NAME")));
                Assert.Equal(new object[] { "int", "PRI", "auto_increment", "编号", "NO" }, new[] { "DATA_TYPE", "COLUMN_KEY", "EXTRA", "COLUMN_COMMENT", "IS_NULLABLE" }.Select(c => columns[0][c]));
                Assert.Equal(40, Convert.ToInt32(columns[1]["CHARACTER_MAXIMUM_LENGTH"]));
                Assert.Equal(new object[] { "datetime", "YES", "" }, new[] { "DATA_TYPE", "IS_NULLABLE", "COLUMN_KEY" }.Select(c => columns[2][c]));

                var keys = helper.Query("select TABLE_NAME, COLUMN_NAME, ORDINAL_POSITION from information_schema.KEY_COLUMN_USAGE where CONSTRAINT_NAME = 'PRIMARY' and TABLE_SCHEMA = @schema", new MySqlParameter("@schema", db)).Tables[0].AsEnumerable()
                    .Where(r => r.Field<string>("TABLE_NAME") == "child").OrderBy(r => Convert.ToInt32(r["ORDINAL_POSITION"]));
                Assert.Equal(new[] { "a", "b" }, keys.Select(r => r.Field<string>("COLUMN_NAME")));

                var foreignKey = helper.Query("select `CONSTRAINT_NAME`, `TABLE_SCHEMA`, `REFERENCED_TABLE_SCHEMA`, `REFERENCED_TABLE_NAME`, `TABLE_NAME`, `COLUMN_NAME`, `REFERENCED_COLUMN_NAME` from information_schema.KEY_COLUMN_USAGE where `REFERENCED_TABLE_NAME` is not null").Tables[0].AsEnumerable()
                    .Single(r => r.Field<string>("TABLE_SCHEMA") == db);
                Assert.Equal(new object[] { "fk_child_parent", "child", "parent_id", db, "parent", "id" },
                    new[] { "CONSTRAINT_NAME", "TABLE_NAME", "COLUMN_NAME", "REFERENCED_TABLE_SCHEMA", "REFERENCED_TABLE_NAME", "REFERENCED_COLUMN_NAME" }.Select(c => foreignKey[c]));
            }
            finally
            {
                Execute("DROP DATABASE `" + db + "`");
            }
        }

        [Fact]
        public void BadPasswordFailsTheTestAndTheQuery()
        {
            var helper = new DbHelperMySQL(new MySqlConnectionStringBuilder(ServerConnectionString) { Password = "wrong" }.ConnectionString);
            Assert.False(helper.TestConnection());
            Assert.Null(helper.Query("SELECT schema_name FROM information_schema.schemata"));
        }

        [Fact]
        public void MissingDatabaseFailsTheTestAndTheQuery()
        {
            var helper = new DbHelperMySQL(new MySqlConnectionStringBuilder(ServerConnectionString) { Database = "codegen_missing_" + Guid.NewGuid().ToString("N") }.ConnectionString);
            Assert.False(helper.TestConnection());
            Assert.Null(helper.Query("SELECT schema_name FROM information_schema.schemata"));
        }
    }
}
