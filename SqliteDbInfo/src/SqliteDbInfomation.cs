using DbModels;
using DbModels.Connectoin;
using LYPUtils;
using SaveData;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace SqliteDbInfo
{
    public class SqliteDbInfomation : DbModels.DbInfoBase
    {
        DataTable sqlite_master;
        /// <summary>
        /// Foreign keys read by InitForeign, keyed by "database.table"; each entry is a column that
        /// carries its ForeignKey.
        /// </summary>
        Dictionary<string, List<FieldInfo>> DicSaveForeginKey = new Dictionary<string, List<FieldInfo>>();
        public override string SqlParameter
        {
            get { return "@"; }
        }

        public override string DbTypeName
        {
            get { return "Sqlite"; }
        }

        public override ConnectoinBase GetConnecionInfo()
        {
            return AdapterInfoMation?.Connectoin ?? new SqliteConnectoin();
        }

        /// <summary>
        /// The database of a SQLite connection is its file, which SQLite names "main".
        /// </summary>
        public override string[] GetDbNames(bool IsTestAfter)
        {
            if (IsTestAfter && !TestConn()) return null;
            return new[] { "main" };
        }


        public override FrameworkElement GetEditConnectionElement()
        {
            return new ConnectionEelement { DataContext = GetConnecionInfo() };
        }

        public override FrameworkElement GetIcon()
        {
            return new Image { Source = new BitmapImage(new Uri("pack://application:,,,/SqliteDbInfo;component/img/Sqlite.png")) };
        }

        public override void InitDbs(Action InitDbAfter)
        {
            // The work runs on a separate task so the caller returns at once; InitDb moves the
            // UI work to the UI thread itself.
            Task task = new Task(() =>
            {
                Exception ex = null;
                try
                {
                    string[] dbs = GetDbNames(true);
                    if (dbs != null && dbs.Length > 0)
                    {
                        InitDb(dbs, InitDbAfter);
                        return;
                    }
                }
                catch (Exception e)
                {
                    ex = e;
                }

                if (ex != null) LogHelper.WriteLog(ex.ToString(), LogHelper.MessageType.ERROR);
                // Nothing could be read: the adapter is free again, so the connection can be reopened.
                IsBusyInitDb = false;
                InitDbAfter?.Invoke();
            });
            task.Start();
        }

        /// <summary>
        /// Opens the file and reads sqlite_master once; false when the file is missing, is not a
        /// database, or no path is set.
        /// </summary>
        public override bool TestConn()
        {
            try
            {
                GetDbHelperSQLite().GetSingle("select count(*) from sqlite_master");
                return true;
            }
            catch (SQLiteException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        protected override void InitTableInfo(string dbName)
        {
            DatabaseInfo databaseInfo = new DatabaseInfo { DbName = dbName };
            // The "_" in the pattern is escaped: only the names SQLite keeps for itself start
            // with "sqlite_".
            sqlite_master = GetDbHelperSQLite().Query(@"select type,name,tbl_name,sql from sqlite_master where type in ('table','view') and name not like 'sqlite\_%' escape '\'").Tables[0];
            foreach (DataRow row in sqlite_master.Rows)
            {
                TableInfo tableInfo = GetTableInfo(databaseInfo, row, row["type"] + "" == "view" ? TableTypes.View : TableTypes.Table);
                tableInfo.LisFields = GetListInfo(databaseInfo, tableInfo);
                InitIdentityField(tableInfo, tableInfo.LisFields);
                databaseInfo.AddTable(tableInfo);
            }
            InitForeign(databaseInfo);
            AdapterInfoMation.DatabaseInfo = databaseInfo;
        }

        /// <summary>
        /// The helper for the connection. FailIfMissing makes a missing file fail to open instead of
        /// being created empty.
        /// </summary>
        private DbHelperSQLite GetDbHelperSQLite()
        {
            var builder = new SQLiteConnectionStringBuilder(GetConnecionInfo().GetConnectoinString()) { FailIfMissing = true };
            return new DbHelperSQLite(builder.ToString());
        }

        /// <summary>
        /// Appending "" turns null or DBNull cells into an empty string. The row must still have
        /// these column names, or the indexer throws.
        /// </summary>
        private TableInfo GetTableInfo(DatabaseInfo databaseInfo, DataRow row, TableTypes tableTypes)
        {
            TableInfo tableInfo = new TableInfo(tableTypes);
            tableInfo.SchemaName = databaseInfo.DbName;
            tableInfo.TableName = row["name"] + "";

            return tableInfo;
        }

        private List<FieldInfo> GetListInfo(DatabaseInfo databaseInfo, TableInfo tableInfo)
        {
            var lis = new List<FieldInfo>();

            // String equality here is ordinal and case-sensitive. sqlite_master must be loaded
            // before this call. A table with no matching rows gives an empty list.
            foreach (DataRow row in sqlite_master.Rows.Cast<DataRow>().Where(item => item["tbl_name"] + "" == tableInfo.TableName))
            {
                // One row per column: cid,name,type,notnull,dflt_value,pk. The table name is a
                // parameter.
                var fields = GetDbHelperSQLite().Query("select cid,name,type,\"notnull\",dflt_value,pk from pragma_table_info(@name)",
                    new SQLiteParameter("@name", tableInfo.TableName)).Tables[0];
                foreach (DataRow fieldRow in fields.Rows)
                {
                    var fieldInfo = new FieldInfo();
                    fieldInfo.ColName = fieldRow["name"] + "";
                    // A declared type such as VARCHAR(50) or DECIMAL(10,2) gives the type name, the
                    // length and the decimal places.
                    string type = fieldRow["type"] + "";
                    int bracket = type.IndexOf('(');
                    fieldInfo.FieldType = bracket < 0 ? type : type.Substring(0, bracket).Trim();
                    if (bracket >= 0)
                    {
                        string[] sizes = type.Substring(bracket + 1).TrimEnd(')', ' ').Split(',');
                        int size;
                        if (int.TryParse(sizes[0].Trim(), out size)) fieldInfo.Length = size;
                        if (sizes.Length > 1 && int.TryParse(sizes[1].Trim(), out size)) fieldInfo.Precision = size;
                    }
                    // notnull is 1 for a NOT NULL column.
                    fieldInfo.IsNotNull = Convert.ToInt32(fieldRow["notnull"]) > 0;
                    fieldInfo.Default = fieldRow["dflt_value"] + "";
                    // pk is the 1-based position in the primary key, 0 for other columns.
                    fieldInfo.KeyIndex = Convert.ToInt32(fieldRow["pk"]);
                    fieldInfo.IsKey = fieldInfo.KeyIndex > 0;
                    fieldInfo.DbField2CSharp = GetFiledType(fieldInfo);
                    lis.Add(fieldInfo);
                }
            }

            return lis;
        }

        /// <summary>
        /// Reads every foreign key of the database: one row per column (id,seq,table,from,to).
        /// </summary>
        void InitForeign(DatabaseInfo databaseInfo)
        {
            string prefix = databaseInfo.DbName + ".";
            foreach (string key in DicSaveForeginKey.Keys.Where(k => k.StartsWith(prefix)).ToList())
            {
                DicSaveForeginKey.Remove(key);
            }
            var rows = GetDbHelperSQLite().Query("select m.name as tbl_name,f.id,f.seq,f.\"table\",f.\"from\",f.\"to\" from sqlite_master m join pragma_foreign_key_list(m.name) f where m.type = 'table'").Tables[0].Rows;
            foreach (DataRow row in rows)
            {
                string refTable = row["table"] + "";
                string refColumn = row["to"] + "";
                // REFERENCES with the table only leaves "to" empty: the column is the referenced
                // table's key column at position seq+1.
                if (refColumn.Length == 0)
                {
                    int seq = Convert.ToInt32(row["seq"]);
                    var refField = databaseInfo.LisTableInfos.FirstOrDefault(t => string.Equals(t.TableName, refTable, StringComparison.OrdinalIgnoreCase))?
                        .LisFields.FirstOrDefault(f => f.KeyIndex == seq + 1);
                    refColumn = refField?.ColName ?? "";
                }
                string key = prefix + row["tbl_name"];
                List<FieldInfo> lis;
                if (!DicSaveForeginKey.TryGetValue(key, out lis))
                {
                    DicSaveForeginKey[key] = lis = new List<FieldInfo>();
                }
                lis.Add(new FieldInfo
                {
                    ColName = row["from"] + "",
                    ForeignKey = new ForeignKey
                    {
                        ReferencedTableVame = refTable,
                        ColName = refColumn,
                        ID = row["id"] + "",
                        SchemaName = databaseInfo.DbName
                    }
                });
            }
        }

        protected override void InitForeignKey(FieldInfo fieldInfo, DatabaseInfo databaseInfo, TableInfo tableInfo)
        {
            List<FieldInfo> lis;
            if (DicSaveForeginKey.TryGetValue(databaseInfo.DbName + "." + tableInfo.TableName, out lis))
            {
                var foreign = lis.FirstOrDefault(f => f.ColName == fieldInfo.ColName);
                if (foreign != null) fieldInfo.ForeignKey = foreign.ForeignKey;
            }
        }

        /// <summary>
        /// A table's only key column declared INTEGER is an alias of the rowid and auto-increments
        /// (AUTOINCREMENT is allowed on such a column only). A WITHOUT ROWID table has no rowid.
        /// </summary>
        void InitIdentityField(TableInfo tableInfo, List<FieldInfo> lisFields)
        {
            var keys = lisFields.Where(f => f.IsKey).ToList();
            string sql = sqlite_master.Rows.Cast<DataRow>().Where(item => item["name"] + "" == tableInfo.TableName).Select(item => item["sql"] + "").FirstOrDefault() ?? "";
            if (tableInfo.TableTypes == TableTypes.Table && keys.Count == 1 && string.Equals(keys[0].FieldType, "INTEGER", StringComparison.OrdinalIgnoreCase)
                && !Regex.IsMatch(sql, @"\bWITHOUT\s+ROWID\s*$", RegexOptions.IgnoreCase))
            {
                keys[0].IsIdentification = true;
            }
        }

        /// <summary>
        /// SQLite's type affinity rules, after the common date and boolean type names.
        /// </summary>
        public override DbField2CSharpInfo GetFiledType(DbModels.FieldInfo fieldInfo)
        {
            string dbField = fieldInfo.FieldType ?? "";
            string type = dbField.ToUpperInvariant();
            switch (type)
            {
                case "DATE":
                case "DATETIME":
                case "TIMESTAMP":
                    return new DbField2CSharpInfo(dbField, "DateTime", typeof(DateTime), "DbType.DateTime");
                case "BIT":
                case "BOOL":
                case "BOOLEAN":
                    return new DbField2CSharpInfo(dbField, "bool", typeof(bool), "DbType.Boolean");
            }
            if (type.Contains("INT")) return new DbField2CSharpInfo(dbField, "long", typeof(long), "DbType.Int64");
            if (type.Contains("CHAR") || type.Contains("CLOB") || type.Contains("TEXT")) return new DbField2CSharpInfo(dbField, "string", typeof(string), "DbType.String");
            if (type.Contains("BLOB") || type.Length == 0) return new DbField2CSharpInfo(dbField, "byte[]", typeof(byte[]), "DbType.Binary");
            if (type.Contains("REAL") || type.Contains("FLOA") || type.Contains("DOUB")) return new DbField2CSharpInfo(dbField, "double", typeof(double), "DbType.Double");
            return new DbField2CSharpInfo(dbField, "decimal", typeof(decimal), "DbType.Decimal");
        }

        /// <summary>
        /// The parameter prefix; the generated text is "column"=@column.
        /// </summary>
        public override string GetLocalSymbol(string fieldName)
        {
            return SqlParameter;
        }

        /// <summary>
        /// The column name in double quotes.
        /// </summary>
        public override string GetLocalSqlField(string fieldName)
        {
            return "\"" + fieldName.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// This is static, so it is built on the first call and shared by every instance. Later
        /// calls return the same dictionary.
        /// </summary>
        private static Dictionary<string, Func<byte[]>> NewMaps { get; set; }

        /// <summary>
        /// SQLite has no stored procedures or functions, so there is nothing to add.
        /// </summary>
        public override Dictionary<string, Func<byte[]>> GetAddNewMaps()
        {

            if (NewMaps == null)
            {
                NewMaps = new Dictionary<string, Func<byte[]>>();
            }

            return NewMaps;
        }
    }
}
