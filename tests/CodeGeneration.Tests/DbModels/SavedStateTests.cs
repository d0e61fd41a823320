/*
 * Tests SaveLastForeignKeyHelper. SaveForestKeyToDb writes the foreign keys chosen on the
 * databases in an adapter to the SaveLastForeignKey table. InitForeignKeys puts those keys back on
 * a freshly built copy of the same database. Shop builds a new copy each time, so any key found
 * afterwards can only have come from the store. A key is restored only while its referenced table
 * still exists, either in the same database or in another database of the adapter.
 */
using System.Collections.Generic;
using System.Linq;
using DbModels;
using SaveData.BaseDatas;
using Xunit;

namespace CodeGeneration.Tests.DbModels
{
    /// <summary>
    /// The remembered foreign keys, in the local store.
    /// </summary>
    [Collection(StoreCollection.Name)]
    public class SavedStateTests
    {
        [Fact]
        public void ForeignKeyChoiceIsRememberedAndRestored()
        {
            var saved = Shop("fkdb", new ForeignKey { ReferencedTableVame = "customer", ColName = "id", ID = "fk_orders" });
            var adapter = new AdapterInfo(null);
            adapter.DbAllInfos.Add(saved);
            // Saving twice still leaves a single row for fkdb, so a second save does not add a
            // duplicate.
            SaveLastForeignKeyHelper.SaveForestKeyToDb(adapter);
            SaveLastForeignKeyHelper.SaveForestKeyToDb(adapter);
            Assert.Single(SaveLastModel.SystemData.Query<SaveLastForeignKey>("select * from SaveLastForeignKey where DbName = 'fkdb'"));

            // This copy has no key on customer_id, so the key found after InitForeignKeys comes
            // from the stored row.
            var reloaded = Shop("fkdb", null);
            SaveLastForeignKeyHelper.InitForeignKeys(reloaded, adapter);
            var field = reloaded.LisTableInfos.Single(t => t.TableName == "orders").LisFields[0];
            Assert.Equal("customer", field.ForeignKey.ReferencedTableVame);
            Assert.Equal("id", field.ForeignKey.ColName);
            Assert.Equal("fk_orders", field.ForeignKey.ID);
            // The restored key is marked as manual (IsNotManual false), and its field comes back
            // checked.
            Assert.False(field.ForeignKey.IsNotManual);
            Assert.True(field.IsChecked);

            // A remembered key whose table is gone is not restored.
            var changed = Shop("fkdb", null);
            // Removing index 1 drops the customer table, which the stored key points to.
            changed.ObsTableTypes[0].ObsTables.RemoveAt(1);
            SaveLastForeignKeyHelper.InitForeignKeys(changed, adapter);
            Assert.Null(changed.LisTableInfos[0].LisFields[0].ForeignKey);
        }

        [Fact]
        public void ForeignKeyToAnotherDatabaseIsRestoredFromThatDatabase()
        {
            var other = Shop("crm", null);
            // A key into another database names its table as database.table, here crm.customer.
            var saved = Shop("sales", new ForeignKey { ReferencedTableVame = "crm.customer", ColName = "id" });
            var adapter = new AdapterInfo(null);
            adapter.DbAllInfos.Add(other);
            adapter.DbAllInfos.Add(saved);
            SaveLastForeignKeyHelper.SaveForestKeyToDb(adapter);

            var reloaded = Shop("sales", null);
            SaveLastForeignKeyHelper.InitForeignKeys(reloaded, adapter);
            Assert.Equal("crm.customer", reloaded.LisTableInfos[0].LisFields[0].ForeignKey.ReferencedTableVame);

            // Once crm is no longer in the adapter, the key to crm.customer has no target and is
            // not restored.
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
