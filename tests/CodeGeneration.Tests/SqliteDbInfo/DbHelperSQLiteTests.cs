/*
 * Tests DbHelperSQLite on a SQLite file in a fresh temporary directory. One test creates and fills
 * the file, then reads it back through Helper. The other checks that a missing file makes the
 * query throw.
 */
using System.Data.SQLite;
using System.IO;
using SaveData;
using Xunit;

namespace CodeGeneration.Tests.SqliteDbInfo
{
    /// <summary>
    /// DbHelperSQLite as the SQLite reader calls it: on the file's connection string with FailIfMissing.
    /// The reader itself derives from a WPF type and cannot load here.
    /// </summary>
    public class DbHelperSQLiteTests
    {
        static DbHelperSQLite Helper(string file)
        {
            return new DbHelperSQLite(new SQLiteConnectionStringBuilder { DataSource = file, FailIfMissing = true }.ToString());
        }

        [Fact]
        public void QueryReadsTheFileWithAndWithoutParameters()
        {
            string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "test.sqlite");
            // This plain connection string has no FailIfMissing, so it creates the file that
            // Helper then requires.
            new DbHelperSQLite("Data Source=" + file).ExecuteSql("create table users (id INTEGER PRIMARY KEY, name TEXT); insert into users (name) values ('a'), ('b');");
            var helper = Helper(file);
            // SQLite returns count(*) as a 64-bit integer, so the expected value is the long 2L.
            Assert.Equal(2L, helper.GetSingle("select count(*) from users"));
            Assert.Equal(2, helper.Query("select * from users").Tables[0].Rows.Count);
            // INTEGER PRIMARY KEY gives ids 1 and 2 in insertion order, so id 2 is 'b'.
            Assert.Equal("b", helper.Query("select name from users where id = @id", new SQLiteParameter("@id", 2)).Tables[0].Rows[0]["name"]);
        }

        [Fact]
        public void MissingFileFailsAndIsNotCreated()
        {
            string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "missing.sqlite");
            Assert.Throws<SQLiteException>(() => Helper(file).GetSingle("select count(*) from sqlite_master"));
            // With FailIfMissing, the failed open leaves no empty database file behind.
            Assert.False(File.Exists(file));
        }
    }
}
