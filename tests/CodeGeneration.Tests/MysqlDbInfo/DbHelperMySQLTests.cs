/*
 * Tests DbHelperMySQL against a live server whose connection string comes from CODEGEN_MYSQL. With
 * a good connection, queries answer both with and without parameters. With a bad password,
 * TestConnection returns false and Query returns null.
 */
using System;
using System.Data;
using DbHelper;
using MySql.Data.MySqlClient;
using Xunit;

namespace CodeGeneration.Tests.MysqlDbInfo
{
    /// <summary>
    /// The MySQL helper as the reader calls it, against the MariaDB that tests/run.sh starts (CODEGEN_MYSQL).
    /// </summary>
    public class DbHelperMySQLTests
    {
        static string ServerConnectionString
        {
            // Without the variable, each test fails with a message saying how to start the server.
            get { return Environment.GetEnvironmentVariable("CODEGEN_MYSQL") ?? throw new InvalidOperationException("CODEGEN_MYSQL is not set: run tests/run.sh"); }
        }

        [Fact]
        public void QueryReturnsTheRowsWithAndWithoutParameters()
        {
            var helper = new DbHelperMySQL(ServerConnectionString);
            Assert.True(helper.TestConnection());
            // Convert.ToInt64 lets the check hold whatever integer type the driver returns for the
            // literal.
            Assert.Equal(1L, Convert.ToInt64(helper.Query("select 1 as one").Tables[0].Rows[0]["one"]));
            DataTable table = helper.Query("select @schema as name", new MySqlParameter("@schema", "codegen")).Tables[0];
            Assert.Equal("codegen", table.Rows[0]["name"]);
        }

        [Fact]
        public void BadPasswordFailsTheTestAndTheQuery()
        {
            // Only the password differs from the working connection string.
            var helper = new DbHelperMySQL(new MySqlConnectionStringBuilder(ServerConnectionString) { Password = "wrong" }.ConnectionString);
            Assert.False(helper.TestConnection());
            Assert.Null(helper.Query("select 1"));
        }
    }
}
