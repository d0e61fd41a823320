/*
 * Reads MySQL metadata from information_schema and turns it into the shared database, table and
 * field models, along with type mappings, a connection editor and an icon. InitDbs works on a
 * background task: it lists every schema, fills the cached foreign-key table from all schemas,
 * then passes the names and the callback to InitDb. For each schema, InitTableInfo runs three
 * queries (tables, columns, primary-key columns), joins them in memory and replaces
 * AdapterInfoMation.DatabaseInfo. Foreign keys are attached to fields only later, through
 * GetListInfo and InitForeignKey, which read the cached table. Each query opens a new helper built
 * from the connection string with its Database entry removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MySql.Data.MySqlClient;
using System.Data;
using System.IO;
using DbModels;
using DbModels.Connectoin;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace MysqlDbInfo
{
    /// <summary>
    /// MySQL provider: reads schemas, tables, columns and key links from information_schema through
    /// a helper made from the connection string.
    /// </summary>
    public class MysqlDbInfomation: DbInfoBase
    {
        /// <summary>
        /// InitForeignTable writes this table and InitForeignKey reads it. It stays null until
        /// InitDbs has reached InitForeignTable, and until then InitForeignKey returns without
        /// attaching anything.
        /// </summary>
        private DataTable foreignDataTable { get;  set; }
        #region 取库信息
        /// <summary>
        /// The method returns at once. When no schemas exist, the callback runs on the thread-pool
        /// thread and not on the caller's thread, so a callback that touches the UI must marshal
        /// itself.
        /// </summary>
        public override void InitDbs(Action InitDbAfter)
        {
            Task.Run(() =>
             {

                 // Lists every schema the login can see, system schemas included.
                 string[] Dbs = GetDbNames(false);

                 // The foreign-key table is built before the databases are read, so InitForeignKey
                 // can rely on it.
                 InitForeignTable(Dbs);
                 // With one or more schemas, the busy flag and the callback are left to InitDb.
                 if (Dbs.Length > 0)
                 {
                     InitDb(Dbs, InitDbAfter);
                     return;
                 }
                 // The busy flag is cleared here only on the path with no schemas.
                 IsBusyInitDb = false;
                 InitDbAfter?.Invoke();
             });
        }
        /// <summary>
        /// Returns one name per row in server order, because the query has no ORDER BY. The array
        /// is empty when the query returns no rows.
        /// </summary>
        public override string[] GetDbNames(bool IsTestAfter)
        {
            var rs = GetDbhelperMysql().Query("SELECT schema_name FROM information_schema.schemata");

            int len = rs.Tables[0].Rows.Count;
            string[] dbNames = new string[len];
            for (int i = 0; i < len; i++)
            {
                string value = rs.Tables[0].Rows[i]["schema_name"].ToString();
                dbNames[i] = value;
            }
            return dbNames;

        }
        #endregion

        /// <summary>
        /// Even a schema without tables ends with a new, empty DatabaseInfo assigned, which
        /// replaces the previous one.
        /// </summary>
        protected override void InitTableInfo(string dbName)
        {
            DatabaseInfo databaseinfo = new DatabaseInfo { DbName = dbName };
            // The name is escaped because it sits inside single quotes. A null name becomes an
            // empty string, which matches no schema.
            var tbs = GetDbhelperMysql().Query("SELECT table_name,table_type,engine,table_comment,table_collation FROM information_schema.tables where table_schema ='" + MySqlHelper.EscapeString(dbName ?? string.Empty) + "'");
            // Columns and key columns are each fetched once for the whole schema, not once per
            // table.
            var dataSet = GetDbFields(dbName);
            var keySet = GetDbKeys(dbName);
            if (tbs != null && tbs.Tables[0].Rows.Count > 0)
            {
                // The query is deferred, so each table's cols scans every column row of the schema
                // again. Columns are sorted by ORDINAL_POSITION through Convert.ToInt64, which
                // accepts whatever integer type the provider returns.
                var tablesWithColumns = from x in tbs.Tables[0].AsEnumerable()
                             select new
                             {
                                 row = x,
                                 cols = from y in dataSet.Tables[0].AsEnumerable()
                                        where y.Field<string>("TABLE_NAME") == x.Field<string>("table_name")
                                        orderby Convert.ToInt64(y["ORDINAL_POSITION"])
                                        select y
                             };

                #region 表、视图、表索引信息
                foreach (var item in tablesWithColumns)
                {
                    DataRow row = item.row;
                    TableInfo tableInfo = GetTableInfo(databaseinfo, row);
                    #region 字段信息
                    // Only primary-key data is set on each field here. Foreign keys wait for
                    // GetListInfo.
                    tableInfo.LisFields = item.cols.Select(y => GetFieldInfo(y, keySet.Tables[0])).ToList();
                    #endregion
                    databaseinfo.AddTable(tableInfo);
                }
                
                #endregion
            }
            // Assigned once, after every table has been added.
            AdapterInfoMation.DatabaseInfo = databaseinfo;

        }

        /// <summary>
        /// "BASE TABLE" becomes Table, while "VIEW" and "SYSTEM VIEW" both end in VIEW and become
        /// View.
        /// </summary>
        private TableInfo GetTableInfo(DatabaseInfo databaseInfo, DataRow row)
        {
            // Views and the server's own system views are filed as views, everything else as tables.
            TableTypes tableTypes = Convert.ToString(row["table_type"]).EndsWith("VIEW") ? TableTypes.View : TableTypes.Table;
            return new TableInfo(tableTypes)
            {
                TableName = row.Field<string>("table_name"),
                Engine = row.Field<string>("engine"),
                SchemaName = databaseInfo.DbName,
                Remark = row.Field<string>("table_comment"),
                Encoding = row.Field<string>("table_collation")
            };
        }

        /// <summary>
        /// 由 information_schema.COLUMNS 的一行生成字段信息
        /// </summary>
        private FieldInfo GetFieldInfo(DataRow row, DataTable keys)
        {
            // For decimal(10,2), Precision is 2 because it takes NUMERIC_SCALE. Non-character
            // columns have a null CHARACTER_MAXIMUM_LENGTH and get Length 0. IsKey is true only
            // for COLUMN_KEY "PRI", and IsIdentification is true when EXTRA mentions
            // auto_increment.
            FieldInfo fieldInfo = new FieldInfo
            {
                ColName = row.Field<string>("COLUMN_NAME"),
                FieldType = row.Field<string>("DATA_TYPE"),
                // longtext reports 4294967295, more than an int holds.
                Length = row["CHARACTER_MAXIMUM_LENGTH"] is DBNull ? 0 : (int)Math.Min(Convert.ToInt64(row["CHARACTER_MAXIMUM_LENGTH"]), int.MaxValue),
                Precision = row["NUMERIC_SCALE"] is DBNull ? 0 : Convert.ToInt32(row["NUMERIC_SCALE"]),
                IsNotNull = row.Field<string>("IS_NULLABLE") == "NO",
                Default = row["COLUMN_DEFAULT"] is DBNull ? null : Convert.ToString(row["COLUMN_DEFAULT"]),
                Remark = row.Field<string>("COLUMN_COMMENT"),
                IsKey = row.Field<string>("COLUMN_KEY") == "PRI",
                IsIdentification = (row.Field<string>("EXTRA") ?? string.Empty).Contains("auto_increment")
            };
            // The column's place in the primary key, 0 when it is not part of it.
            var key = keys.AsEnumerable().FirstOrDefault(k => k.Field<string>("TABLE_NAME") == row.Field<string>("TABLE_NAME") && k.Field<string>("COLUMN_NAME") == fieldInfo.ColName);
            // For a primary key (a, b), a gets 1, b gets 2, and every other column gets 0.
            fieldInfo.KeyIndex = key == null ? 0 : Convert.ToInt32(key["ORDINAL_POSITION"]);
            // Runs after FieldType is set, since the mapping looks that type up.
            fieldInfo.DbField2CSharp = GetFiledType(fieldInfo);
            return fieldInfo;
        }



        /// <summary>
        /// The "1=1" lets the schema filter be added with "and". For a null or empty name the
        /// filter is left out, and the query returns columns of every schema.
        /// </summary>
        private DataSet GetDbFields(string dbName)
        {
            return GetDbhelperMysql().Query("select * from information_schema.Columns where 1=1 " + (((dbName != null && dbName.Length > 0) ? " and TABLE_SCHEMA='" + MySqlHelper.EscapeString(dbName) + "'" : "")));
        }

        /// <summary>
        /// 主键各列及其在主键中的顺序
        /// </summary>
        private DataSet GetDbKeys(string dbName)
        {
            // MySQL names every primary-key constraint PRIMARY, so these rows list the key columns
            // in key order. A null name becomes an empty string and returns no rows.
            return GetDbhelperMysql().Query("select TABLE_NAME, COLUMN_NAME, ORDINAL_POSITION from information_schema.KEY_COLUMN_USAGE where CONSTRAINT_NAME = 'PRIMARY' and TABLE_SCHEMA = @schema", new MySqlParameter("@schema", dbName ?? string.Empty));
        }

        #region 表字段信息
        /// <summary>
        /// Returns null for a null table or a table with no fields. Otherwise it attaches foreign
        /// keys to the existing fields in place and returns the same list. Foreign keys are found
        /// only after InitForeignTable has run.
        /// </summary>
        private List<FieldInfo> GetListInfo(DatabaseInfo databaseInfo,TableInfo tableInfo)
        {
            if (tableInfo == null || tableInfo.LisFields.Count <= 0) return null;

            #region 字段内容url链接
            foreach (var item in tableInfo.LisFields)
            {
                InitForeignKey(item,databaseInfo,tableInfo);
            }
            return tableInfo.LisFields;
            #endregion
        }

        #endregion

        /// <summary>
        /// The builder parses the connection's own string. Each call creates a new helper, so
        /// queries share no connection state.
        /// </summary>
        private DbHelper.DbHelperMySQL GetDbhelperMysql()
        {
            // Every query reads information_schema, so the helper connects without a database.
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(GetConnecionInfo().GetConnectoinString());
            builder.Remove("Database");
            return new DbHelper.DbHelperMySQL(builder.ConnectionString);
        }

        #region 主外键表
        private void InitForeignTable(string[] Dbs)
        {
            // Replaced on every call; it stays empty with its columns when no references
            // exist.
            foreignDataTable = new DataTable();
            foreignDataTable.Columns.Add("CONSTRAINT_NAME", typeof(string));
            foreignDataTable.Columns.Add("TABLE_SCHEMA", typeof(string));
            foreignDataTable.Columns.Add("TABLE_NAME", typeof(string));
            foreignDataTable.Columns.Add("COLUMN_NAME", typeof(string));
            foreignDataTable.Columns.Add("REFERENCED_TABLE_SCHEMA", typeof(string));
            foreignDataTable.Columns.Add("REFERENCED_TABLE_NAME", typeof(string));
            foreignDataTable.Columns.Add("REFERENCED_COLUMN_NAME", typeof(string));
            // Only foreign-key rows of KEY_COLUMN_USAGE have a referenced table, so primary and
            // unique key rows are left out. A composite foreign key gives one row per column.
            string sql = "select"
                + " `CONSTRAINT_NAME`,"
                + " `TABLE_SCHEMA`,"
                + " `REFERENCED_TABLE_SCHEMA`,"
                + " `REFERENCED_TABLE_NAME`,"
                + " `TABLE_NAME`,"
                + " `COLUMN_NAME`,"
                + " `REFERENCED_COLUMN_NAME`"
                + " from information_schema.KEY_COLUMN_USAGE"
                + " where"
                + " `REFERENCED_TABLE_NAME` is not null";
            var rs = GetDbhelperMysql().Query(sql);

            if (rs != null && rs.Tables[0].Rows.Count > 0)
            {
               // Keeps only rows whose REFERENCED_TABLE_SCHEMA equals one of the names in Dbs; the
               // query itself spans all schemas.
               var references = from r1 in rs.Tables[0].AsEnumerable()
                          where Dbs.Contains((string)r1["REFERENCED_TABLE_SCHEMA"])
                          select new
                          {
                              CONSTRAINT_NAME = (string)r1["CONSTRAINT_NAME"],
                              TABLE_SCHEMA = (string)r1["TABLE_SCHEMA"],
                              TABLE_NAME = (string)r1["TABLE_NAME"],
                              COLUMN_NAME = (string)r1["COLUMN_NAME"],
                              REFERENCED_TABLE_SCHEMA = (string)r1["REFERENCED_TABLE_SCHEMA"],
                              REFERENCED_TABLE_NAME = (string)r1["REFERENCED_TABLE_NAME"],
                              REFERENCED_COLUMN_NAME = (string)r1["REFERENCED_COLUMN_NAME"]
                          };
                // Copies the filtered rows into the typed table that InitForeignKey searches.
                references.ToList().ForEach((a) =>
                {
                    var row = foreignDataTable.NewRow();
                    row.SetField("CONSTRAINT_NAME", a.CONSTRAINT_NAME);
                    row.SetField("TABLE_SCHEMA", a.TABLE_SCHEMA);
                    row.SetField("TABLE_NAME", a.TABLE_NAME);
                    row.SetField("COLUMN_NAME", a.COLUMN_NAME);
                    row.SetField("REFERENCED_TABLE_SCHEMA", a.REFERENCED_TABLE_SCHEMA);
                    row.SetField("REFERENCED_TABLE_NAME", a.REFERENCED_TABLE_NAME);
                    row.SetField("REFERENCED_COLUMN_NAME", a.REFERENCED_COLUMN_NAME);
                    foreignDataTable.Rows.Add(row);
                });

            }
        }

        /// <summary>
        /// Takes the first row that matches schema, table and column. Under a composite key each
        /// column has its own row, so each field gets its own referenced column.
        /// </summary>
        protected override void InitForeignKey(FieldInfo fieldInfo, DatabaseInfo databaseInfo, TableInfo tableInfo)
        {

            if (fieldInfo == null || foreignDataTable == null) return;

            // Needs foreignDataTable from InitForeignTable. Matches the key row of this column of
            // this table in this database; without one the field keeps no foreign key.
            var foreignRow = foreignDataTable.AsEnumerable().FirstOrDefault((item) =>
            {
                // For example, orders.customer_id in schema shop matches only a row with
                // TABLE_SCHEMA shop, TABLE_NAME orders and COLUMN_NAME customer_id.
                return item.Field<string>("TABLE_SCHEMA") == databaseInfo.DbName && item.Field<string>("TABLE_NAME") == tableInfo.TableName && item.Field<string>("COLUMN_NAME") == fieldInfo.ColName;
            }
            );
            if (foreignRow != null)
            {
                fieldInfo.ForeignKey = new ForeignKey
                {
                    ReferencedTableVame = foreignRow.Field<string>("REFERENCED_TABLE_NAME"),
                    ColName = foreignRow.Field<string>("REFERENCED_COLUMN_NAME"),
                    ID = foreignRow.Field<string>("CONSTRAINT_NAME"),
                    SchemaName = foreignRow.Field<string>("REFERENCED_TABLE_SCHEMA")
                };
            }
        }

        #endregion



        /// <summary>
        /// MySQL 类型对应的 C# 类型与 MySqlDbType
        /// </summary>
        private static readonly Dictionary<string, Tuple<string, Type, string>> TypeMaps = new Dictionary<string, Tuple<string, Type, string>>
        {
            { "bit", Tuple.Create("bool", typeof(bool), "MySqlDbType.Bit") },
            { "tinyint", Tuple.Create("sbyte", typeof(sbyte), "MySqlDbType.Byte") },
            { "smallint", Tuple.Create("short", typeof(short), "MySqlDbType.Int16") },
            { "mediumint", Tuple.Create("int", typeof(int), "MySqlDbType.Int24") },
            { "int", Tuple.Create("int", typeof(int), "MySqlDbType.Int32") },
            { "integer", Tuple.Create("int", typeof(int), "MySqlDbType.Int32") },
            { "bigint", Tuple.Create("long", typeof(long), "MySqlDbType.Int64") },
            { "float", Tuple.Create("float", typeof(float), "MySqlDbType.Float") },
            { "double", Tuple.Create("double", typeof(double), "MySqlDbType.Double") },
            { "real", Tuple.Create("double", typeof(double), "MySqlDbType.Double") },
            { "decimal", Tuple.Create("decimal", typeof(decimal), "MySqlDbType.Decimal") },
            { "numeric", Tuple.Create("decimal", typeof(decimal), "MySqlDbType.Decimal") },
            { "date", Tuple.Create("DateTime", typeof(DateTime), "MySqlDbType.Date") },
            { "datetime", Tuple.Create("DateTime", typeof(DateTime), "MySqlDbType.DateTime") },
            { "timestamp", Tuple.Create("DateTime", typeof(DateTime), "MySqlDbType.Timestamp") },
            { "time", Tuple.Create("TimeSpan", typeof(TimeSpan), "MySqlDbType.Time") },
            { "year", Tuple.Create("int", typeof(int), "MySqlDbType.Year") },
            { "char", Tuple.Create("string", typeof(string), "MySqlDbType.String") },
            { "varchar", Tuple.Create("string", typeof(string), "MySqlDbType.VarChar") },
            { "tinytext", Tuple.Create("string", typeof(string), "MySqlDbType.TinyText") },
            { "text", Tuple.Create("string", typeof(string), "MySqlDbType.Text") },
            { "mediumtext", Tuple.Create("string", typeof(string), "MySqlDbType.MediumText") },
            { "longtext", Tuple.Create("string", typeof(string), "MySqlDbType.LongText") },
            { "enum", Tuple.Create("string", typeof(string), "MySqlDbType.Enum") },
            { "set", Tuple.Create("string", typeof(string), "MySqlDbType.Set") },
            { "json", Tuple.Create("string", typeof(string), "MySqlDbType.JSON") },
            { "binary", Tuple.Create("byte[]", typeof(byte[]), "MySqlDbType.Binary") },
            { "varbinary", Tuple.Create("byte[]", typeof(byte[]), "MySqlDbType.VarBinary") },
            { "tinyblob", Tuple.Create("byte[]", typeof(byte[]), "MySqlDbType.TinyBlob") },
            { "blob", Tuple.Create("byte[]", typeof(byte[]), "MySqlDbType.Blob") },
            { "mediumblob", Tuple.Create("byte[]", typeof(byte[]), "MySqlDbType.MediumBlob") },
            { "longblob", Tuple.Create("byte[]", typeof(byte[]), "MySqlDbType.LongBlob") },
            { "geometry", Tuple.Create("byte[]", typeof(byte[]), "MySqlDbType.Geometry") }
        };

        /// <summary>
        /// The type is lowercased before lookup, so "INT" maps to int, typeof(int) and
        /// MySqlDbType.Int32. Null maps through an empty key to the string fallback. The first
        /// argument keeps the type exactly as the server reported it.
        /// </summary>
        public override DbField2CSharpInfo GetFiledType(FieldInfo fieldInfo)
        {

            // Types the map does not know are read as strings.
            Tuple<string, Type, string> map;
            // An unknown name such as "point" falls back to string and VarChar.
            if (!TypeMaps.TryGetValue((fieldInfo.FieldType ?? string.Empty).ToLower(), out map))
                map = Tuple.Create("string", typeof(string), "MySqlDbType.VarChar");
            return new DbField2CSharpInfo(fieldInfo.FieldType, map.Item1, map.Item2, map.Item3);
        }

        #region mysql连接获取
        /// <summary>
        /// Unlike the metadata queries, this test keeps the Database entry of the connection
        /// string.
        /// </summary>
        public override bool TestConn()
        {
            return new DbHelper.DbHelperMySQL(GetConnecionInfo().GetConnectoinString()).TestConnection();
        }
        #endregion



        #region 基本信息
        public override ConnectoinBase GetConnecionInfo()
        {
            // Without an adapter or a connection, each call returns a new Mysql object that is not
            // stored, so two calls give separate instances.
            return AdapterInfoMation?.Connectoin ?? new Mysql();
        }

        public override FrameworkElement GetEditConnectionElement()
        {
            // The editor binds to that connection object. ConnectionEelement copies the password
            // into it and back.
            return new ConnectionEelement { DataContext = GetConnecionInfo() };

        }

        /// <summary>
        /// 图标的资源地址
        /// </summary>
        private const string IconUri = "pack://application:,,,/MysqlDbInfo;component/img/MysqlDb.png";

        public override FrameworkElement GetIcon()
        {
            // The pack URI names the MysqlDb.png resource compiled into the MysqlDbInfo assembly.
            return new Image { Source = new BitmapImage(new Uri(IconUri)) };
        }
        public override string DbTypeName
        {
            get
            {
                return "MysqlDb";
            }
        }

        /// <summary>
        /// GetLocalSymbol returns this marker, whatever the field name.
        /// </summary>
        public override string SqlParameter => "?";


        #region 取表的数据

        /// <summary>
        /// 取得组合的本地符号
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public override string GetLocalSymbol(string fieldName)
        {
            // The parameter marker that goes before the field name, as GenerateModel builds
            // "col=?col".
            return SqlParameter;
        }

        /// <summary>
        /// 取得组合的本地字符
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public override string GetLocalSqlField(string fieldName)
        {
            // Field names are returned unquoted and unchanged.
            return fieldName;
        }


        #endregion

        #endregion

        #region 数据转义操作

        /// <summary>
        /// Static, so the map is shared by every instance of the provider.
        /// </summary>
        private static Dictionary<string, Func<byte[]>> NewMaps { get; set; }

        /// <summary>
        /// The map has a single entry, MysqlDb.Icon, which yields the icon's PNG bytes.
        /// </summary>
        public override Dictionary<string, Func<byte[]>> GetAddNewMaps()
        {
            // Only the first call builds the map; later calls return the cached map.
            if (NewMaps == null)
            {

                // The key "MysqlDb.Icon" names the entry that returns the icon bytes.
                Dictionary<string, Func<byte[]>> nameMaps = new Dictionary<string, Func<byte[]>>();
                // The lambda defers reading the PNG from the MysqlDbInfo assembly until the
                // icon is requested.
                nameMaps.Add("MysqlDb.Icon", () => { return ReadResource(IconUri); });
                // Stored only after the entry is added, so later calls find a complete map.
                NewMaps = nameMaps;
               
            }

            return NewMaps;
        }

        /// <summary>
        /// 读取资源文件的内容
        /// </summary>
        private static byte[] ReadResource(string uri)
        {
            // Loads the resource through the WPF application's resource lookup and copies the
            // whole stream into memory. Both streams are disposed before the bytes are returned.
            using (Stream stream = Application.GetResourceStream(new Uri(uri)).Stream)
            using (MemoryStream memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }
        #endregion

    }
}
