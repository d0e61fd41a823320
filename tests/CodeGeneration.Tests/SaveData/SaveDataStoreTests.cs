using System;
using System.Collections;
using System.IO;
using SaveData;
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
        public void ConnectionRecordIsSavedReadUpdatedAndDeleted()
        {
            var bll = new ConnsBLL();
            string uid = Guid.NewGuid().ToString();
            Assert.False(bll.Exists(uid));

            Assert.Equal(1, bll.Add(new ConnsModel { Uid = uid, Conn = "{\"Host\":\"a\"}" }));
            Assert.True(bll.Exists(uid));
            Assert.Equal("{\"Host\":\"a\"}", bll.GetModel(uid).Conn);

            Assert.True(bll.Update(new ConnsModel { Uid = uid, Conn = "{\"Host\":\"b\"}" }));
            Assert.Contains(bll.GetModelList("Conn like '%b%'"), x => x.Uid == uid);
            Assert.Equal("{\"Host\":\"b\"}", bll.GetModelList("Uid = ?", new[] { uid })[0].Conn);

            Assert.True(bll.Delete(uid));
            Assert.Null(bll.GetModel(uid));
            Assert.False(bll.Delete(uid));
        }

        [Fact]
        public void DictionaryRecordIsAddedOrUpdatedByItsKeysAndDeletedByConnUid()
        {
            var bll = new DicsBLL();
            string conn = Guid.NewGuid().ToString();
            string other = Guid.NewGuid().ToString();

            // by save name: the second call only changes the content of the newest row
            Assert.True(bll.dal.UpdateOrAddBySaveName(new DicsModel { ConnsUid = conn, SaveName = conn + "layout", SaveContent = "1" }));
            Assert.True(bll.dal.UpdateOrAddBySaveName(new DicsModel { ConnsUid = conn, SaveName = conn + "layout", SaveContent = "2" }));
            Assert.Single(bll.GetModelList("SaveName = ?", new[] { conn + "layout" }));
            Assert.Equal("2", bll.GetModel(conn + "layout").SaveContent);

            // by conn uid and save name: another connection keeps its own row
            Assert.True(bll.dal.UpdateOrAddByConnUidAndSaveName(new DicsModel { ConnsUid = conn, SaveName = "a.txt", SaveContent = "x" }));
            Assert.True(bll.dal.UpdateOrAddByConnUidAndSaveName(new DicsModel { ConnsUid = other, SaveName = "a.txt", SaveContent = "y" }));
            Assert.True(bll.dal.UpdateOrAddByConnUidAndSaveName(new DicsModel { ConnsUid = conn, SaveName = "a.txt", SaveContent = "z" }));
            Assert.Equal("z", bll.dal.GetModelByUidAndSaveName("a.txt", conn).SaveContent);
            Assert.Equal("y", bll.dal.GetModelByUidAndSaveName("a.txt", other).SaveContent);

            // and data1: a file entry and a folder entry of one name stand apart
            Assert.True(bll.dal.UpdateOrAddByConnUidAndSaveNameAndData1(new DicsModel { ConnsUid = conn, SaveName = "dir", Data1 = "1", SaveContent = "file" }));
            Assert.True(bll.dal.UpdateOrAddByConnUidAndSaveNameAndData1(new DicsModel { ConnsUid = conn, SaveName = "dir", Data1 = "0", SaveContent = "folder" }));
            Assert.True(bll.dal.UpdateOrAddByConnUidAndSaveNameAndData1(new DicsModel { ConnsUid = conn, SaveName = "dir", Data1 = "1", SaveContent = "file2" }));
            Assert.Equal("file2", bll.dal.GetModelByUidAndSaveNameAndData1("dir", conn, "1").SaveContent);
            Assert.Equal("folder", bll.dal.GetModelByUidAndSaveNameAndData1("dir", conn, "0").SaveContent);
            Assert.Equal(4, bll.GetModelList("ConnsUid = ?", new[] { conn }).Count);

            Assert.True(bll.dal.DeleteByConnUid(conn));
            Assert.Null(bll.GetModelList("ConnsUid = ?", new[] { conn }));
            Assert.True(bll.dal.ExistByUidAndSaveName("a.txt", other));
        }

        [Fact]
        public void TransactionRunsEveryStatementInTheListsOrder()
        {
            var helper = new DbHelperSQLite("Data Source=" + Path.Combine(Directory.CreateTempSubdirectory().FullName, "tran.sqlite"));
            helper.ExecuteSqlTran(new ArrayList { "create table t (x INT)", "insert into t values (1)", "insert into t values (1)", "update t set x = x * 10" });
            Assert.Equal(20L, helper.GetSingle("select sum(x) from t"));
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
                Assert.Equal(3L, first.DbHelper.GetSingle("select count(1) from sqlite_master where name in ('FILE_SAVES','FILE_SHOUDCC','DbVersion')"));
                first.DbHelper.ExecuteSql("insert into FILE_SAVES (Uid, Conn) values ('kept', '')");

                Assert.True(new InitDb().DbHelper.Exists("select count(1) from FILE_SAVES"));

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
