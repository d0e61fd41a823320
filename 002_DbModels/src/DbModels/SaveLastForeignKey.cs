using Newtonsoft.Json;
using SaveData.BaseDatas;
using System.Linq;
using System.Xml.Linq;

namespace DbModels
{
    /// <summary>
    /// One remembered foreign key choice, identified by database, table and field names.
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
    }
    public static class SaveLastForeignKeyHelper
    {
        static string savename = LYPUtils.LogHelper.LogPath + "DbModels/SaveLastForeignKey.ags";
        public static void SaveToLocal()
        {
            // Exports every remembered key as XML, with each ForeignKey serialized to JSON in a
            // Value attribute. A null query result gives an empty root element.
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
            // Only checked tables and checked fields whose foreign key names a table are stored.
            // An existing row for the same database, table and field is updated; otherwise a new
            // row is inserted.
            foreach (var item in adapterInfo.AdapterInfomation.DatabaseInfos)
            {
                var tables = item.TableInfos.FindAll(m => m.IsChecked == true);
                foreach (var table in tables)
                {
                    var fields = table.LisFields.FindAll(m => m.IsChecked == true);
                    foreach (var field in fields)
                    {
                        if (field.ForeignKey == null || string.IsNullOrEmpty(field.ForeignKey.TableName))
                        {
                            continue;
                        }
                        // The table is queried again for each field, so a row inserted earlier in
                        // this loop is seen and updated rather than inserted twice.
                        var lastForeignKey = SaveLastModel.SystemData.Query<SaveLastForeignKey>("Select * from SaveLastForeignKey") ?? new System.Collections.Generic.List<SaveLastForeignKey>();
                        if (lastForeignKey.Exists(m => m.DbName == item.DatabaseName && m.TableName == table.TableName && m.FieldName == field.FieldName))
                        {
                            SaveLastModel.SystemData.Update("Update SaveLastForeignKey Set DbName = '{0}' , TableName = '{1}', id = '{2}', FieldName = '{3}', RefSchema = '{4}', RefTable = '{5}', RefColumn = '{6}' Where DbName = '{0}' and TableName = '{1}' and FieldName = '{3}'",
                                Escape(item.DatabaseName), Escape(table.TableName),
                                Escape(field.ForeignKey.ID), Escape(field.FieldName), Escape(field.ForeignKey.SchemaName),
                                Escape(field.ForeignKey.TableName), Escape(field.ForeignKey.FieldDisplayName));
                        }
                        else
                        {
                            SaveLastModel.SystemData.Insert("Insert into SaveLastForeignKey ( DbName, TableName, FieldName,id, RefSchema, RefTable, RefColumn) values ('{0}','{1}','{2}','{3}','{4}','{5}','{6}')",
                                Escape(item.DatabaseName), Escape(table.TableName), Escape(field.FieldName),
                                Escape(field.ForeignKey.ID), Escape(field.ForeignKey.SchemaName),
                                Escape(field.ForeignKey.TableName), Escape(field.ForeignKey.FieldDisplayName));
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Doubles single quotes so values fit inside the quoted literals of the statement text.
        /// Null stays null.
        /// </summary>
        static string Escape(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Restores remembered foreign keys onto fields that have none, but only while the
        /// referenced table and column still exist. A restored field and its table are marked
        /// checked.
        /// </summary>
        internal static void InitForeignKeys(DatabaseInfo databaseInfo, AdapterInfo adapterInfoMation)
        {
            foreach (var table in databaseInfo.TableInfos)
            {
                foreach (var field in table.LisFields)
                {
                    if (field.ForeignKey != null)
                        continue;
                    var lastForeignKey = (SaveLastModel.SystemData.Query<SaveLastForeignKey>("Select * from SaveLastForeignKey") ?? new System.Collections.Generic.List<SaveLastForeignKey>())
                        .Find(m => m.DbName == databaseInfo.DatabaseName && m.TableName == table.TableName && m.FieldName == field.FieldName);
                    if (lastForeignKey == null || lastForeignKey.ForeignKey == null || string.IsNullOrEmpty(lastForeignKey.ForeignKey.TableName))
                        continue;

                    var fianlpos = LYPUtils.Extends.StringE.GetWholePos(lastForeignKey.ForeignKey.TableName, '.', '.', 2).OrderByDescending(x => x).Where(m => m.Item1 == 1 && m.Item2 == 0);
                    // With no qualifying dot position, the referenced table is looked up by its
                    // plain name in the same database.
                    if (fianlpos.Count() == 0)
                    {
                        var refTable = databaseInfo.TableInfos.Find(m => m.TableName == lastForeignKey.ForeignKey.TableName);
                        if (refTable == null)
                            continue;
                        var refField = refTable.LisFields.Find(m => m.FieldName == lastForeignKey.ForeignKey.FieldDisplayName);
                        if (refField == null)
                            continue;
                        field.ForeignKey = lastForeignKey.ForeignKey;
                        table.IsChecked = true;
                        field.IsChecked = true;
                        continue;
                    }
                    AdapterInfomation adapter;
                    // When the first position's third value is 0, the current adapter is searched;
                    // otherwise its master adapter is.
                    if (fianlpos.First().Item3 == 0)
                    {
                        adapter = adapterInfoMation.AdapterInfomation;
                    }
                    else
                    {
                        adapter = adapterInfoMation.AdapterInfomation.Adapter.MasterAdapter;
                    }
                    // Text before the first dot names the database and text after it the table.
                    // For example, "db1.orders" gives "db1" and "orders".
                    var refdb = adapter.DatabaseInfos.Find(m => m.DatabaseName == lastForeignKey.ForeignKey.TableName.Substring(0, lastForeignKey.ForeignKey.TableName.IndexOf(".")));
                    if (refdb == null)
                        continue;
                    var reftable = refdb.TableInfos.Find(m => m.TableName == lastForeignKey.ForeignKey.TableName.Substring(lastForeignKey.ForeignKey.TableName.IndexOf(".") + 1));
                    if (reftable == null)
                        continue;
                    var reffield = reftable.LisFields.Find(m => m.FieldName == lastForeignKey.ForeignKey.FieldDisplayName);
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
