using System.Collections.Generic;
using System.Linq;
using DbModels;
using DbModels.Util;
using SaveData.BaseDatas;
using SaveData.Model;
using Xunit;

namespace CodeGeneration.Tests.DbModels
{
    /// <summary>
    /// The saved connection list and the remembered foreign keys, in the local store.
    /// </summary>
    [Collection(StoreCollection.Name)]
    public class SavedStateTests
    {
        [Fact]
        public void SavedRowsAreLoadedUpdatedAndDeleted()
        {
            // AdapterInfo's JSON reaches ConnectoinBase's WPF brush, so the layout row stands in
            // for the connection rows: both go through the same DbContext.
            Commons.ProcessName = "CodeGeneration";
            Commons.Ver = "1.0";
            var saveInfo = new SaveConnInfo();
            saveInfo.Init();
            saveInfo.SaveDockManagerToDb();
            saveInfo.SaveDockManager.Single().Layout = "<LayoutRoot />";
            saveInfo.SaveDockManagerToDb();

            var rows = new DbContext().ConnModels.Where(x => x.BaseData == "_WindowLayout_").ToList();
            Assert.Single(rows);
            Assert.NotEqual(0, rows[0].Id);

            var loaded = new SaveConnInfo();
            loaded.Init();
            Assert.Empty(loaded.ObsCons);
            Assert.Equal("1.0", loaded.SaveDockManager.Single(x => x.ProcessName == "CodeGeneration").Version);
            Assert.Equal("<LayoutRoot />", loaded.SaveDockManager.Single().Layout);

            SaveConnInfo.DeleteConn(new AdapterInfo(null) { Id = rows[0].Id });
            Assert.DoesNotContain(new DbContext().ConnModels, x => x.BaseData == "_WindowLayout_");
        }

        [Fact]
        public void NewRowTakesItsKeyFromTheTable()
        {
            // Another context writes a row after this one has loaded.
            var context = new DbContext();
            var other = new DbContext();
            var written = new ConnsModel { BaseData = "other" };
            other.ConnModels.Add(written);
            other.SaveChanges();

            var added = new ConnsModel { BaseData = "mine" };
            context.ConnModels.Add(added);
            context.SaveChanges();
            Assert.NotEqual(written.Id, added.Id);
            Assert.Equal(2, new DbContext().ConnModels.Count(x => x.Id == written.Id || x.Id == added.Id));
        }

        [Fact]
        public void ForeignKeyChoiceIsRememberedAndRestored()
        {
            var saved = Shop("fkdb", new ForeignKey { ReferencedTableVame = "customer", ColName = "id", ID = "fk_orders" });
            var adapter = new AdapterInfo(null);
            adapter.DbAllInfos.Add(saved);
            SaveLastForeignKeyHelper.SaveForestKeyToDb(adapter);
            SaveLastForeignKeyHelper.SaveForestKeyToDb(adapter);
            Assert.Single(SaveLastModel.SystemData.Query<SaveLastForeignKey>("select * from SaveLastForeignKey where DbName = 'fkdb'"));

            var reloaded = Shop("fkdb", null);
            SaveLastForeignKeyHelper.InitForeignKeys(reloaded, adapter);
            var field = reloaded.LisTableInfos.Single(t => t.TableName == "orders").LisFields[0];
            Assert.Equal("customer", field.ForeignKey.ReferencedTableVame);
            Assert.Equal("id", field.ForeignKey.ColName);
            Assert.Equal("fk_orders", field.ForeignKey.ID);
            Assert.False(field.ForeignKey.IsNotManual);
            Assert.True(field.IsChecked);

            // A remembered key whose table is gone is not restored.
            var changed = Shop("fkdb", null);
            changed.ObsTableTypes[0].ObsTables.RemoveAt(1);
            SaveLastForeignKeyHelper.InitForeignKeys(changed, adapter);
            Assert.Null(changed.LisTableInfos[0].LisFields[0].ForeignKey);
        }

        [Fact]
        public void ForeignKeyToAnotherDatabaseIsRestoredFromThatDatabase()
        {
            var other = Shop("crm", null);
            var saved = Shop("sales", new ForeignKey { ReferencedTableVame = "crm.customer", ColName = "id" });
            var adapter = new AdapterInfo(null);
            adapter.DbAllInfos.Add(other);
            adapter.DbAllInfos.Add(saved);
            SaveLastForeignKeyHelper.SaveForestKeyToDb(adapter);

            var reloaded = Shop("sales", null);
            SaveLastForeignKeyHelper.InitForeignKeys(reloaded, adapter);
            Assert.Equal("crm.customer", reloaded.LisTableInfos[0].LisFields[0].ForeignKey.ReferencedTableVame);

            adapter.DbAllInfos.Remove(other);
            var withoutCrm = Shop("sales", null);
            SaveLastForeignKeyHelper.InitForeignKeys(withoutCrm, adapter);
            Assert.Null(withoutCrm.LisTableInfos[0].LisFields[0].ForeignKey);
        }

        /// <summary>
        /// A database with orders(customer_id) and customer(id); the orders field gets the given key.
        /// </summary>
        static DatabaseInfo Shop(string dbName, ForeignKey foreignKey)
        {
            var tables = new TableType(TableTypes.Table);
            tables.ObsTables.Add(new TableInfo(TableTypes.Table)
            {
                TableName = "orders",
                IsChecked = true,
                LisFields = new List<FieldInfo> { new FieldInfo { ColName = "customer_id", IsChecked = true, ForeignKey = foreignKey } }
            });
            tables.ObsTables.Add(new TableInfo(TableTypes.Table)
            {
                TableName = "customer",
                LisFields = new List<FieldInfo> { new FieldInfo { ColName = "id" } }
            });
            var db = new DatabaseInfo { DbName = dbName };
            db.ObsTableTypes.Add(tables);
            return db;
        }
    }
}
