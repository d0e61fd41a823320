/*
 * Remembers the foreign key chosen for each database column so it can be restored the next time
 * that database is loaded. Rows live in the SaveLastForeignKey table of SaveLastModel.SystemData,
 * keyed by DbName, TableName and FieldName; a row's reference columns are read into a ForeignKey
 * object that the class creates on first use. SaveForestKeyToDb writes the keys of checked fields
 * into that table, InitForeignKeys reads the table back and attaches keys whose target table and
 * column still exist, and SaveToLocal exports every row to an XML file.
 */
using Newtonsoft.Json;
using SaveData.BaseDatas;
using System.Linq;
using System.Xml.Linq;

namespace DbModels
{
    /// <summary>
    /// One stored row; DbName, TableName and FieldName together say which column the key belongs
    /// to.
    /// </summary>
    public class SaveLastForeignKey
    {
        string _DbName;
        string _TableName;
        string _FieldName;
        ForeignKey _ForeignKey;

        public string DbName
        {
            get
            {
                return _DbName;
            }

            set
            {
                _DbName = value;
            }
        }
        public string TableName
        {
            get
            {
                return _TableName;
            }

            set
            {
                _TableName = value;
            }
        }
        public string FieldName
        {
            get
            {
                return _FieldName;
            }

            set
            {
                _FieldName = value;
            }
        }

        public ForeignKey ForeignKey
        {
            get
            {
                return _ForeignKey;
            }

            set
            {
                _ForeignKey = value;
            }
        }

        /// <summary>
        /// The table's columns id, RefSchema, RefTable and RefColumn are read into ForeignKey.
        /// </summary>
        public string id
        {
            get { return ForeignKey?.ID; }
            set { GetForeignKey().ID = value; }
        }
        public string RefSchema
        {
            get { return ForeignKey?.SchemaName; }
            set { GetForeignKey().SchemaName = value; }
        }
        public string RefTable
        {
            get { return ForeignKey?.ReferencedTableVame; }
            set { GetForeignKey().ReferencedTableVame = value; }
        }
        public string RefColumn
        {
            get { return ForeignKey?.ColName; }
            set { GetForeignKey().ColName = value; }
        }

        /// <summary>
        /// Creates the ForeignKey on the first column setter and reuses it afterwards, so id,
        /// RefSchema, RefTable and RefColumn all land in one object whatever order they are set in.
        /// </summary>
        ForeignKey GetForeignKey()
        {
            return _ForeignKey ?? (_ForeignKey = new ForeignKey { IsNotManual = false });
        }
    }
    public static class SaveLastForeignKeyHelper
    {
        /// <summary>
        /// File written by SaveToLocal, under the log folder.
        /// </summary>
        static string savename = LYPUtils.LogHelper.LogPath + "DbModels/SaveLastForeignKey.ags";
        /// <summary>
        /// Each row becomes a lastforeign element whose Value attribute is the ForeignKey as JSON,
        /// which is the text null when there is none; a null query result still writes an empty
        /// Lastforiegns root.
        /// </summary>
        public static void SaveToLocal()
        {
            var lastForeignKeys = SaveLastModel.SystemData.Query<SaveLastForeignKey>("select * from SaveLastForeignKey") ?? new System.Collections.Generic.List<SaveLastForeignKey>();
            var xml = new XElement("Lastforiegns");
            foreach (var item in lastForeignKeys)
            {
                var itemxml = new XElement("lastforeign");
                itemxml.SetAttributeValue("DbName", item.DbName);
                itemxml.SetAttributeValue("TableName", item.TableName);
                itemxml.SetAttributeValue("FieldName", item.FieldName);
                itemxml.SetAttributeValue("Value", JsonConvert.SerializeObject(item.ForeignKey));
                xml.Add(itemxml);
            }

            LYPUtils.Common.TxtOpert.WriteToFile(savename, xml.ToString());
        }
        /// <param name="adapterInfo"></param>
        public static void SaveForestKeyToDb(AdapterInfo adapterInfo)
        {
            foreach (var item in adapterInfo.DbAllInfos)
            {
                var tables = item.LisTableInfos.FindAll(m => m.IsChecked == true);
                foreach (var table in tables)
                {
                    var fields = table.LisFields.FindAll(m => m.IsChecked == true);
                    foreach (var field in fields)
                    {
                        if (field.ForeignKey == null || string.IsNullOrEmpty(field.ForeignKey.ReferencedTableVame))
                        {
                            continue;
                        }
                        var lastForeignKey = SaveLastModel.SystemData.Query<SaveLastForeignKey>("Select * from SaveLastForeignKey") ?? new System.Collections.Generic.List<SaveLastForeignKey>();
                        if (lastForeignKey.Exists(m => m.DbName == item.DbName && m.TableName == table.TableName && m.FieldName == field.ColName))
                        {
                            // Placeholders {0}, {1} and {3} appear in both SET and WHERE, so the
                            // key columns are rewritten with their own values and only the
                            // reference columns change.
                            SaveLastModel.SystemData.Update("Update SaveLastForeignKey Set DbName = '{0}' , TableName = '{1}', id = '{2}', FieldName = '{3}', RefSchema = '{4}', RefTable = '{5}', RefColumn = '{6}' Where DbName = '{0}' and TableName = '{1}' and FieldName = '{3}'",
                                Escape(item.DbName), Escape(table.TableName),
                                Escape(field.ForeignKey.ID), Escape(field.ColName), Escape(field.ForeignKey.SchemaName),
                                Escape(field.ForeignKey.ReferencedTableVame), Escape(field.ForeignKey.ColName));
                        }
                        else
                        {
                            SaveLastModel.SystemData.Insert("Insert into SaveLastForeignKey ( DbName, TableName, FieldName,id, RefSchema, RefTable, RefColumn) values ('{0}','{1}','{2}','{3}','{4}','{5}','{6}')",
                                Escape(item.DbName), Escape(table.TableName), Escape(field.ColName),
                                Escape(field.ForeignKey.ID), Escape(field.ForeignKey.SchemaName),
                                Escape(field.ForeignKey.ReferencedTableVame), Escape(field.ForeignKey.ColName));
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Doubles every single quote so the text stays inside its quoted SQL literal, for example
        /// a'b becomes a''b; null stays null.
        /// </summary>
        static string Escape(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        internal static void InitForeignKeys(DatabaseInfo databaseInfo, AdapterInfo adapterInfoMation)
        {
            // Read once per database: nothing is stored while the keys are restored, and this
            // runs on every database load.
            var lastForeignKeys = SaveLastModel.SystemData.Query<SaveLastForeignKey>("Select * from SaveLastForeignKey") ?? new System.Collections.Generic.List<SaveLastForeignKey>();
            foreach (var table in databaseInfo.LisTableInfos)
            {
                foreach (var field in table.LisFields)
                {
                    // A key the field already has is left as it is; only fields without one are
                    // filled.
                    if (field.ForeignKey != null)
                        continue;
                    var lastForeignKey = lastForeignKeys.Find(m => m.DbName == databaseInfo.DbName && m.TableName == table.TableName && m.FieldName == field.ColName);
                    // A stored row is ignored when it has no ForeignKey or no referenced table.
                    if (lastForeignKey == null || lastForeignKey.ForeignKey == null || string.IsNullOrEmpty(lastForeignKey.ForeignKey.ReferencedTableVame))
                        continue;

                    // Without a dot, the referenced table is looked up by its plain name in the
                    // same database.
                    if (!lastForeignKey.ForeignKey.ReferencedTableVame.Contains("."))
                    {
                        var refTable = databaseInfo.LisTableInfos.Find(m => m.TableName == lastForeignKey.ForeignKey.ReferencedTableVame);
                        if (refTable == null)
                            continue;
                        var refField = refTable.LisFields.Find(m => m.ColName == lastForeignKey.ForeignKey.ColName);
                        if (refField == null)
                            continue;
                        // The stored ForeignKey object is attached as it is, and the field and its
                        // table are marked checked so the next SaveForestKeyToDb stores them
                        // again.
                        field.ForeignKey = lastForeignKey.ForeignKey;
                        table.IsChecked = true;
                        field.IsChecked = true;
                        continue;
                    }
                    // Text before the first dot names a database of this adapter and text after it
                    // the table. For example, "db1.orders" gives "db1" and "orders".
                    var refdb = adapterInfoMation.DbAllInfos.FirstOrDefault(m => m.DbName == lastForeignKey.ForeignKey.ReferencedTableVame.Substring(0, lastForeignKey.ForeignKey.ReferencedTableVame.IndexOf(".")));
                    if (refdb == null)
                        continue;
                    var reftable = refdb.LisTableInfos.Find(m => m.TableName == lastForeignKey.ForeignKey.ReferencedTableVame.Substring(lastForeignKey.ForeignKey.ReferencedTableVame.IndexOf(".") + 1));
                    if (reftable == null)
                        continue;
                    var reffield = reftable.LisFields.Find(m => m.ColName == lastForeignKey.ForeignKey.ColName);
                    if (reffield == null)
                        continue;
                    field.ForeignKey = lastForeignKey.ForeignKey;
                    field.IsChecked = true;
                    table.IsChecked = true;
                }
            }
        }
    }
}
