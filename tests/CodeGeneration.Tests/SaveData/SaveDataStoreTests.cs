/*
 * Tests the local SQLite store in three parts. DicsBLL updates or adds dictionary rows by
 * SaveName. The typed Query fills int properties from SQLite's whole numbers. InitDb creates its
 * schema in a new store file and rebuilds it when Ver changes. The version test gives InitDb a
 * unique SoftName so it starts on a fresh file, and restores the static SoftName and Ver
 * afterwards for the other tests.
 */
using System;
using System.IO;
using SaveData.BaseDatas;
using SaveData.BLL;
using SaveData.Helpers;
using SaveData.Model;
using Xunit;

namespace CodeGeneration.Tests.SaveData
{
    /// <summary>
    /// The local SQLite store, through the BLL as the program calls it. The store file lives in a temporary folder.
    /// </summary>
    [Collection(StoreCollection.Name)]
    public class SaveDataStoreTests
    {
        [Fact]
        public void DictionaryRecordIsAddedOrUpdatedBySaveName()
        {
            var bll = new DicsBLL();
            // A new GUID, used both as ConnsUid and inside SaveName, keeps these rows apart from
            // rows left by earlier runs.
            string conn = Guid.NewGuid().ToString();

            // the second call only changes the content of the newest row
            Assert.True(bll.dal.UpdateOrAddBySaveName(new DicsModel { ConnsUid = conn, SaveName = conn + "layout", SaveContent = "1" }));
            Assert.True(bll.dal.UpdateOrAddBySaveName(new DicsModel { ConnsUid = conn, SaveName = conn + "layout", SaveContent = "2" }));
            // There is one row for the SaveName, and it holds the later content "2".
            Assert.Single(bll.GetModelList("SaveName = ?", new[] { conn + "layout" }));
            Assert.Equal("2", bll.GetModel(conn + "layout").SaveContent);
        }

        /// <summary>
        /// Its nullable int property checks that the long also converts into int?.
        /// </summary>
        public class Counted
        {
            public int? Count { get; set; }
        }

        [Fact]
        public void WholeNumbersReadAsLongFillIntProperties()
        {
            // SQLite gives an untyped whole number as a long.
            Assert.Equal(7, SaveLastModel.SystemData.Query<DicsModel>("select 7 as Id")[0].Id);
            Assert.Equal(3, SaveLastModel.SystemData.Query<Counted>("select 3 as Count")[0].Count);
        }

        [Fact]
        public void NewStoreCreatesItsSchemaAndAChangedVersionRebuildsIt()
        {
            string softName = InitDb.SoftName;
            try
            {
                InitDb.SoftName = "VersionTest" + Guid.NewGuid().ToString("N");
                var first = new InitDb();
                Assert.True(File.Exists(first.DbFilePath));
                // A new store holds exactly the three tables FILE_SAVES, FILE_SHOUDCC and
                // DbVersion, so the count is 3.
                Assert.Equal(3L, first.DbHelper.GetSingle("select count(1) from sqlite_master where name in ('FILE_SAVES','FILE_SHOUDCC','DbVersion')"));
                first.DbHelper.ExecuteSql("insert into FILE_SAVES (Uid, Conn) values ('kept', '')");

                // A second InitDb on the same file with the same Ver keeps the row just inserted.
                Assert.True(new InitDb().DbHelper.Exists("select count(1) from FILE_SAVES"));

                // Raising Ver to 2 makes the next InitDb rebuild the store: FILE_SAVES is empty
                // again and DbVersion holds 2.
                InitDb.Ver = 2;
                var rebuilt = new InitDb();
                Assert.False(rebuilt.DbHelper.Exists("select count(1) from FILE_SAVES"));
                Assert.Equal(2, Convert.ToInt32(rebuilt.DbHelper.GetSingle("select Ver from DbVersion")));
            }
            finally
            {
                InitDb.SoftName = softName;
                InitDb.Ver = 1;
            }
        }
    }
}
