/*
 * Supplies SQL Server metadata to the shared DbInfoBase model: connection testing and editing,
 * listing and creating databases, and the tables, views, columns, foreign keys and key positions
 * of a database. InitTableInfo drives the read for one database. It fills the foreign key map and
 * the unique index map, caches the column query result in dicTableFields, then builds a TableInfo
 * for each table and view row. Each table's fields are cut from that cache and given a C# type and
 * a key position. Each DbHelperSQL comes from the saved connection string with its catalog
 * replaced, so every query runs against the named database.
 */
using DbModels;
using DbModels.Applications;
using DbModels.Connectoin;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

namespace SqlServerDbInfo
{
    /// <summary>
    /// SQL Server implementation of DbInfoBase; the maps below are keyed by database name and are
    /// rebuilt for a database each time InitTableInfo reads it.
    /// </summary>
    public class SqlServerDbInfomation : DbInfoBase
    {
        /// <summary>
        /// Prefix used for command parameters; GetLocalSymbol returns it for every field name.
        /// </summary>
        public override string SqlParameter => "@";

        public override string DbTypeName => "SqlServer";

        /// <summary>
        /// Database name, then table name, then column name, mapped to the foreign key read for
        /// that column. Filled while a database is read and read on the UI thread, so the outer
        /// map is concurrent.
        /// </summary>
        private ConcurrentDictionary<string, Dictionary<string, Dictionary<string, ForeignKey>>> DicSaveForeginKey = new ConcurrentDictionary<string, Dictionary<string, Dictionary<string, ForeignKey>>>();
        /// <summary>
        /// Database name, then table name, then column name, mapped to the column's position in
        /// the unique index key. The position is negated when the index is the primary key, so
        /// position 3 is stored as -3.
        /// </summary>
        private Dictionary<string, Dictionary<string, Dictionary<string, int>>> DicIndex = new Dictionary<string, Dictionary<string, Dictionary<string, int>>>();

        /// <summary>
        /// 表：架构名、表名、表说明（MS_Description）
        /// </summary>
        private const string tableSql = @"select SCHEMA_NAME(t.schema_id) as owner, t.name as name, cast(ep.value as nvarchar(4000)) as KOREF, 'U' as Type
from sys.tables t
left join sys.extended_properties ep on ep.class = 1 and ep.major_id = t.object_id and ep.minor_id = 0 and ep.name = 'MS_Description'
where t.is_ms_shipped = 0
order by t.name";

        /// <summary>
        /// 视图：架构名、视图名、视图说明（MS_Description）
        /// </summary>
        private const string viewSql = @"select SCHEMA_NAME(v.schema_id) as owner, v.name as name, cast(ep.value as nvarchar(4000)) as KOREF, 'V' as Type
from sys.views v
left join sys.extended_properties ep on ep.class = 1 and ep.major_id = v.object_id and ep.minor_id = 0 and ep.name = 'MS_Description'
where v.is_ms_shipped = 0
order by v.name";

        /// <summary>
        /// 当前数据库全部表和视图的字段：类型为基础类型名，长度为字符数或数字精度
        /// </summary>
        private const string fileSql = @"select SCHEMA_NAME(o.schema_id) as owner, o.name as TableName, RTRIM(o.type) as Type,
    c.column_id as COL_ID, c.name as COL_NAME, ISNULL(TYPE_NAME(c.system_type_id), ty.name) as TYPENAME,
    ISNULL(COLUMNPROPERTY(c.object_id, c.name, 'PRECISION'), c.max_length) as LENGTH, c.scale as SCALE,
    CAST(c.is_identity as int) as ISIDENTITY, CAST(c.is_nullable as int) as NULLABLE,
    case when exists (select 1 from sys.indexes i
        inner join sys.index_columns ic on ic.object_id = i.object_id and ic.index_id = i.index_id
        where i.object_id = c.object_id and i.is_primary_key = 1 and ic.column_id = c.column_id) then 1 else 0 end as [KEY],
    dc.definition as DEFVAL, cast(ep.value as nvarchar(4000)) as REMARK
from sys.columns c
inner join sys.objects o on o.object_id = c.object_id and o.type in ('U', 'V') and o.is_ms_shipped = 0
inner join sys.types ty on ty.user_type_id = c.user_type_id
left join sys.default_constraints dc on dc.object_id = c.default_object_id
left join sys.extended_properties ep on ep.class = 1 and ep.major_id = c.object_id and ep.minor_id = c.column_id and ep.name = 'MS_Description'
order by o.name, c.column_id";

        public override ConnectoinBase GetConnecionInfo()
        {
            // When there is no adapter info or its connection is null, a fresh SqlConnectionInfo
            // is returned on each call.
            return AdapterInfoMation?.Connectoin ?? new SqlConnectionInfo();
        }

        /// <summary>
        /// With IsTestAfter set, a failed connection test returns null instead of querying; InitDbs
        /// relies on that null to report the failure.
        /// </summary>
        public override string[] GetDbNames(bool IsTestAfter)
        {
            string[] dbNames = null;
            if (IsTestAfter)
            {
                if (TestConn())
                {
                    dbNames = GetDbHelperSQL().GetDbNames();
                }
            }
            else
            {
                dbNames = GetDbHelperSQL().GetDbNames();
            }
            return dbNames;
        }

        public override FrameworkElement GetEditConnectionElement()
        {
            ConnectionEelement element = new ConnectionEelement();
            // The editor binds to the same object GetConnecionInfo returns, so edits land on the
            // adapter's connection when one exists.
            element.DataContext = GetConnecionInfo();
            return element;
        }

        public override FrameworkElement GetIcon()
        {
            // The icon is this assembly's own resource, so it does not depend on the application's
            // resources.
            return new System.Windows.Controls.Image { Source = new BitmapImage(new Uri("pack://application:,,,/SqlServerDbInfo;component/img/MssqlIcon.png")) };
        }
        /// <summary>
        /// Ends in one of three ways: null names (connection failed), an empty list, or a hand-off
        /// to InitDb; the callback is invoked directly in the first two.
        /// </summary>
        public override void InitDbs(Action InitDbAfter)
        {
            string[] dbNames = GetDbNames(true);
            if (dbNames == null)
            {
                // InitDbs runs on a worker thread, so the message is shown through the UI
                // dispatcher.
                GlobalContext.GlobalDisPatcher.Invoke(new Action(() => System.Windows.MessageBox.Show("连接数据库不成功!")));
                // The busy flag is cleared and the callback still runs, so the caller is released
                // even though no database was read.
                IsBusyInitDb = false;
                InitDbAfter?.Invoke();
                return;
            }
            if (dbNames.Length == 0)
            {
                IsBusyInitDb = false;
                InitDbAfter?.Invoke();
                return;
            }
            InitDb(dbNames, InitDbAfter);
        }
        /// <summary>
        /// Builds, for each named database, a map from the foreign key's own table and column to
        /// the table and column it references. Only constraints in the dbo schema are read, row by
        /// row in constraint and column order.
        /// </summary>
        private void InitForeignKey(string[] Dbs)
        {
            foreach (string dbname in Dbs)
            {
                Dictionary<string, Dictionary<string, ForeignKey>> TempDicForeignKey = new Dictionary<string, Dictionary<string, ForeignKey>>();
                DbHelperSQL SqlHelper = GetDbHelperSqlByDbName(dbname);
                DataTable ds = SqlHelper.Query(@"  with FK as
(
select constraint_object_id,constraint_column_id,parent_column_id,referenced_column_id,parent_object_id,referenced_object_id from sys.foreign_key_columns
)
select
   (SELECT name
    FROM sys.all_columns c
    WHERE c.column_id = COL.parent_column_id AND c.object_id = COL.parent_object_id)  AS ParentColumn
  ,(SELECT name
    FROM sys.default_constraints
    WHERE parent_column_id = COL.parent_column_id AND parent_object_id = COL.parent_object_id)  AS Defalut,
   OBJECT_NAME(OBJ.object_id) AS ForeignKeyName
   ,(Select DB_NAME() + '.' + OBJECT_SCHEMA_NAME(OBJ.parent_object_id)) AS Fk_Owner
   , OBJECT_NAME(OBJ.parent_object_id) AS Fk_TableName
   ,(SELECT TOP 1 name
    FROM sys.check_constraints
    WHERE parent_column_id = COL.parent_column_id AND parent_object_id = COL.parent_object_id) AS Check_Constrait
  ,(SELECT DB_NAME() + '.' + OBJECT_SCHEMA_NAME(COL.referenced_object_id))  AS Pk_Owner
, OBJECT_NAME(COL.referenced_object_id) AS Pk_TableName
, (SELECT name
    FROM sys.all_columns c
    WHERE c.column_id = COL.referenced_column_id AND c.object_id = COL.referenced_object_id) AS Primary_Constraint
from FK COL  

INNER JOIN sys.objects AS OBJ 
  ON (OBJ.object_id = COL.constraint_object_id)
  WHERE OBJ.schema_id = SCHEMA_ID('dbo')  ORDER BY OBJ.object_id, COL.constraint_column_id;");

                string tablename;
                for (int i = 0; i < ds.Rows.Count; i++)
                {
                    // A row that throws is skipped and the loop continues.
                    try
                    {
                        DataRow dr = ds.Rows[i];
                        string refColumnName = dr["Primary_Constraint"].ToString();
                        string foreignKeyName = dr["ForeignKeyName"].ToString();
                        // Rows whose referenced column name equals the constraint name are
                        // skipped.
                        if (refColumnName == foreignKeyName)
                            continue;
                        var refTableName = dr["Pk_TableName"].ToString();
                        // Keeps only the text after the last dot, so "dbo.Orders" becomes
                        // "Orders"; with no dot LastIndexOf gives -1, the count is 0 and the name
                        // is unchanged.
                        refTableName = refTableName.Remove(0, refTableName.LastIndexOf(".") + 1);
                        // The grouping key is the table that holds the foreign key column, then
                        // that column.
                        tablename = dr["Fk_TableName"].ToString();
                        string colname = dr["ParentColumn"].ToString();
                        ForeignKey foreignKey = new ForeignKey
                        {
                            ReferencedTableVame = refTableName,
                            ColName = refColumnName,
                            ID = foreignKeyName,
                            SchemaName = dr["Pk_Owner"].ToString()
                        };
                        if (!TempDicForeignKey.ContainsKey(tablename))
                        {
                            TempDicForeignKey.Add(tablename, new Dictionary<string, ForeignKey>());
                        }
                        // When a column is in several foreign keys, the first one is kept.
                        if (!TempDicForeignKey[tablename].ContainsKey(colname))
                        {
                            TempDicForeignKey[tablename].Add(colname, foreignKey);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                // The map is built in a local and stored whole, so a reader of DicSaveForeginKey
                // never sees a half-filled database entry.
                DicSaveForeginKey[dbname] = TempDicForeignKey;
            }
        }
        /// <summary>
        /// 通过数据库名获取相对应的DbHelperSql对象
        /// </summary>
        private DbHelperSQL GetDbHelperSqlByDbName(string dbname)
        {
            // Starts from the saved connection string and only swaps the catalog, so server, login
            // and other options are shared by every helper.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(GetConnecionInfo().GetConnectoinString());
            builder.InitialCatalog = dbname;
            return DbHelperSQL.CreateDbHelperSQLByConnection(builder.ConnectionString);
        }


        /// <summary>
        /// Records, for each table column in a unique index or unique constraint, its position in
        /// that key. Included columns are left out by the join. Tables whose names start with sys,
        /// hibernat, aspnet or fk, or contain TMP, BAK or OLD, are filtered out.
        /// </summary>
        private void InitKeyIndex(string[] dbs)
        {
            foreach (string dbname in dbs)
            {
                DataTable dt = GetDbHelperSqlByDbName(dbname).Query(@" with FK as 
(
select i.name,i.object_id,ic.column_id,ic.key_ordinal,i.is_unique,i.is_unique_constraint,i.is_primary_key from sys.indexes i
inner join sys.index_columns ic on ic.object_id = i.object_id and ic.index_id = i.index_id and ic.is_included_column = 0
where OBJECT_NAME(i.object_id) not like 'sys%'
and OBJECT_NAME(i.object_id) not like 'hibernat%'
and OBJECT_NAME(i.object_id) not like 'aspnet%'
and OBJECT_NAME(i.object_id) not like 'fk%'
and OBJECT_NAME(i.object_id) not like '%TMP%'
and OBJECT_NAME(i.object_id) not like '%BAK%'
and OBJECT_NAME(i.object_id) not like '%OLD%'

) SELECT
   OBJ.name as KeyName
   ,OBJECT_NAME(OBJ.object_id) AS sTableName
   ,
   (
   SELECT name
    FROM sys.all_columns c
    WHERE c.column_id = OBJ.column_id AND c.object_id = OBJ.object_id) 
    AS sName
    ,OBJ.key_ordinal AS Nums,IsP=
       CAST(OBJ.is_primary_key AS int)
FROM FK as OBJ
  
  WHERE OBJ.is_unique_constraint=1 or OBJ.is_unique=1");

                // A null result adds no entry; InitFieldKeyIndex then finds no key positions for
                // that database.
                if (dt != null)
                {
                    // The database's entry is replaced, not merged, so a new read drops positions
                    // from the previous one.
                    DicIndex[dbname] = new Dictionary<string, Dictionary<string, int>>();
                    foreach (DataRow dr in dt.Rows)
                    {
                        var tableName = dr["sTableName"].ToString();
                        var columnName = dr["sName"].ToString();
                        var keyPosition = Convert.ToInt32(dr["Nums"]);
                        var isPrimaryKey = Convert.ToInt32(dr["IsP"]);
                        if (isPrimaryKey > 0)
                        {
                            // Key ordinal 1 of a primary key becomes -1, marking it for
                            // InitFieldKeyIndex.
                            keyPosition = -keyPosition;
                        }


                        if (DicIndex[dbname].ContainsKey(tableName))
                        {
                            if (DicIndex[dbname][tableName].ContainsKey(columnName))
                            {

                                // A column listed under several indexes keeps the value of the
                                // last row, but a primary key position is never replaced.
                                if (DicIndex[dbname][tableName][columnName] > 0)
                                {
                                    // Example: a column first stored as 2 from a unique index,
                                    // then read as -1 from the primary key, becomes -1; a later
                                    // unique index row then finds -1, which is not above 0, and
                                    // leaves it.
                                    DicIndex[dbname][tableName][columnName] = keyPosition;
                                }
                            }
                            else
                            {
                                DicIndex[dbname][tableName].Add(columnName, keyPosition);
                            }
                        }
                        else
                        {
                            DicIndex[dbname].Add(tableName, new Dictionary<string, int>() { { columnName, keyPosition } });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 服务器上是否有这个数据库
        /// </summary>
        public bool IsExitsDatabase(string dbName)
        {
            // Uses the server-level helper, whose connection string has the catalog cleared.
            using (var connection = new SqlConnection(GetDbHelperSQL().ConnectionString))
            {
                connection.Open();
                var command = new SqlCommand("select count(*) from sys.databases where name = @name", connection);
                // A null name is sent as an empty string, which gives a count of 0 and so false.
                command.Parameters.AddWithValue("@name", dbName ?? string.Empty);
                return (int)command.ExecuteScalar() > 0;
            }
        }

        /// <summary>
        /// 在服务器上建立数据库
        /// </summary>
        public void CreateDatabase(string dbName)
        {
            using (var connection = new SqlConnection(GetDbHelperSQL().ConnectionString))
            {
                connection.Open();
                // CREATE DATABASE cannot take its name as a parameter, so the name is passed as
                // @name and quoted with quotename inside dynamic SQL; a name holding "]" has it
                // doubled.
                var command = new SqlCommand("declare @sql nvarchar(max) = N'create database ' + quotename(@name); exec(@sql)", connection);
                command.Parameters.AddWithValue("@name", dbName);
                command.ExecuteNonQuery();
            }
        }

        public override bool TestConn()
        {
            // Tests the saved connection string as it stands, catalog included, unlike the helpers
            // built for a named database.
            return DbHelperSQL.CreateDbHelperSQLByConnection(GetConnecionInfo().GetConnectoinString()).TestConnection();
        }

        /// <summary>
        /// 服务器级的DbHelperSql对象（不指定数据库）
        /// </summary>
        private DbHelperSQL GetDbHelperSQL()
        {
            // The catalog is set to an empty string, so the connection names no database and the
            // server-wide queries in this class run through it.
            return GetDbHelperSqlByDbName(string.Empty);
        }

        /// <summary>
        /// The order matters: the foreign key and index maps and the column cache must be filled
        /// before GetTableInfo runs, as GetListInfo reads both the cache and DicIndex.
        /// </summary>
        protected override void InitTableInfo(string dbName)
        {
            DatabaseInfo databaseInfo = new DatabaseInfo { DbName = dbName };
            DbHelperSQL dbHelperSQL = GetDbHelperSqlByDbName(dbName);
            // The foreign keys and key positions of this database are read before its fields.
            InitForeignKey(new[] { dbName });
            InitKeyIndex(new[] { dbName });
            initTableField(databaseInfo, dbHelperSQL);
            var dt = dbHelperSQL.Query(tableSql);
            var viewDt = dbHelperSQL.Query(viewSql);
            // A database that cannot be read (no rights, offline) is added without tables.
            if (dt != null && viewDt != null && dicTableFields[dbName] != null)
            {
                // Both queries return the same columns and no primary key is set, so the view rows
                // are appended after the table rows.
                dt.Merge(viewDt);
                foreach (DataRow row in dt.Rows)
                {
                    // The constant Type column of each query ('U' or 'V') picks the table type for
                    // each merged row.
                    databaseInfo.AddTable(GetTableInfo(databaseInfo, row, row["Type"].ToString() == "V" ? TableTypes.View : TableTypes.Table, dbHelperSQL));
                }
            }
            // The result replaces the adapter's DatabaseInfo even when no tables were added.
            AdapterInfoMation.DatabaseInfo = databaseInfo;
        }

        private TableInfo GetTableInfo(DatabaseInfo databaseInfo, DataRow row, TableTypes tableTypes, DbHelperSQL dbHelperSQl)
        {
            TableInfo tableInfo = new TableInfo(tableTypes)
            {
                SchemaName = row["owner"].ToString(),
                TableName = row["name"].ToString(),
                Remark = row["KOREF"].ToString()
            };
            // Fields are read from the column cache, not queried per table.
            tableInfo.LisFields = GetListInfo(databaseInfo, tableInfo, dbHelperSQl);
            return tableInfo;

        }
        /// <summary>
        /// Holds the fileSql result under the database name; initTableField replaces the whole
        /// dictionary, so it only ever holds the database last read.
        /// </summary>
        private Dictionary<string, DataTable> dicTableFields
        {
            get;
            set;
        }
        private List<FieldInfo> GetListInfo(DatabaseInfo databaseInfo, TableInfo tableInfo, DbHelperSQL dbHelperSQl)
        {
            // Throws if the cache holds a different database, so this depends on initTableField
            // having run for the same database first.
            DataTable dt = dicTableFields[databaseInfo.DbName];
            // Only field rows of this table (its schema, its name, and type 'U' for a table or
            // 'V' for a view) are used, in column order.
            var drs = dt.Select("owner='" + tableInfo.SchemaName.Replace("'", "''") + "' AND TableName='" + tableInfo.TableName.Replace("'", "''") + "' AND Type='" + (tableInfo.TableTypes == TableTypes.View ? "V" : "U") + "'", "COL_ID");
            var fields = drs.Select(row =>
                new FieldInfo
                {
                    ColName = row["COL_NAME"].ToString(),
                    Length = Convert.ToInt32(row["LENGTH"]),
                    FieldType = row["TYPENAME"].ToString().ToLower(),
                    Precision = Convert.ToInt32(row["SCALE"]),
                    IsIdentification = row["ISIDENTITY"].ToString() == "1",
                    IsNotNull = row["NULLABLE"].ToString() == "0",
                    IsKey = row["KEY"].ToString() == "1",
                    Default = row["DEFVAL"].ToString(),
                    Remark = row["REMARK"].ToString()
                }).ToList();
            // The key positions depend on DicIndex already holding this database.
            fields.ForEach(t =>
            {
                t.DbField2CSharp = GetFiledType(t);
                InitFieldKeyIndex(t, databaseInfo, tableInfo);
            });
            return fields;
        }

        /// <summary>
        /// Only a negative, that is primary key, position sets KeyIndex: -2 gives KeyIndex 2.
        /// Unique index positions and a missing database, table or column leave it untouched.
        /// </summary>
        private void InitFieldKeyIndex(FieldInfo fieldInfo, DatabaseInfo databaseInfo, TableInfo tableInfo)
        {
            Dictionary<string, Dictionary<string, int>> tables;
            Dictionary<string, int> columns;
            int index;
            if (DicIndex.TryGetValue(databaseInfo.DbName, out tables) && tables.TryGetValue(tableInfo.TableName, out columns))
            {
                // Only primary key positions are stored negated; they give the field's place in
                // the key.
                if (columns.TryGetValue(fieldInfo.ColName, out index) && index < 0)
                {
                    fieldInfo.KeyIndex = -index;
                }
            }
        }

        private void initTableField(DatabaseInfo databaseInfo, DbHelperSQL dbHelperSQl)
        {
            // A new dictionary each call drops any earlier database's cached columns.
            dicTableFields = new Dictionary<string, System.Data.DataTable>
            {
                { databaseInfo.DbName, dbHelperSQl.Query(fileSql) }
            };
        }


        /// <summary>
        /// Looks up the lower-cased type name in ConstString.SqlTypes and returns a new
        /// DbField2CSharpInfo. An unknown name throws, which stops the read of the whole database.
        /// </summary>
        public override DbField2CSharpInfo GetFiledType(FieldInfo fieldInfo)
        {
            if (ConstString.SqlTypes.ContainsKey(fieldInfo.FieldType))
            {
                var item = ConstString.SqlTypes[fieldInfo.FieldType];
                string type2Name = item.CSharpFiled;
                Type cSharpType = item.CSharpType;
                // A decimal with scale 0 holds only whole numbers, so it is mapped to int.
                if (type2Name == "decimal" && fieldInfo.Precision == 0)
                {
                    type2Name = "int";
                    cSharpType = typeof(int);
                }
                // A new object for each field, so the shared map is never changed.
                return new DbField2CSharpInfo(item.DbField, type2Name, cSharpType, item.SqlDbTypeStr);
            }
            else
            {
                // FieldType is lower-cased in GetListInfo, so SqlTypes keys must be lower case to
                // match.
                throw new Exception("类型" + fieldInfo.FieldType + "在配置中没有找到!");
            }

        }

        public override string GetLocalSymbol(string fieldName)
        {
            return SqlParameter;
        }

        /// <summary>
        /// The closing bracket is doubled before wrapping, so "a]b" becomes "[a]]b]".
        /// </summary>
        public override string GetLocalSqlField(string fieldName)
        {
            // Wraps the name in brackets: "Name" becomes "[Name]".
            return "[" + fieldName.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Sets the field's foreign key from the ones InitForeignKey(string[]) read, or leaves it
        /// null.
        /// </summary>
        protected override void InitForeignKey(FieldInfo fieldInfo, DatabaseInfo databaseInfo, TableInfo tableInfo)
        {
            Dictionary<string, Dictionary<string, ForeignKey>> tables;
            Dictionary<string, ForeignKey> columns;
            ForeignKey foreignKey;
            // The chained lookups stop at the first missing level (database, table or column), so
            // a field without a recorded foreign key keeps its current value.
            if (DicSaveForeginKey.TryGetValue(databaseInfo.DbName, out tables) && tables.TryGetValue(tableInfo.TableName, out columns) && columns.TryGetValue(fieldInfo.ColName, out foreignKey))
            {
                fieldInfo.ForeignKey = foreignKey;
            }
        }

        /// <summary>
        /// Static and replaced on each GetAddNewMaps call, so all instances share the last map
        /// built.
        /// </summary>
        private static Dictionary<string, Func<byte[]>> NewMaps { get; set; }

        /// <summary>
        /// Maps a resource name to a function that reads a file's bytes only when it is called.
        /// </summary>
        public override Dictionary<string, Func<byte[]>> GetAddNewMaps()
        {
            NewMaps = new Dictionary<string, Func<byte[]>>
            {
                {"TFSQLApp.Data.User.View.LoginView.xaml", () => {
                    string baseuri = (AppDomain.CurrentDomain.BaseDirectory).TrimEnd(System.IO.Path.DirectorySeparatorChar);
                    // Goes up two directories from the base directory, so a base of
                    // root\bin\Debug\ becomes root, then
                    // SqlServerDbInfo\ConnectionEelement.xaml.cs is appended.
                    baseuri = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(baseuri));
                    baseuri = System.IO.Path.Combine(baseuri, "SqlServerDbInfo", "ConnectionEelement.xaml.cs");
                    // ReadAllBytes throws if the file is not at that path; the map itself is built
                    // without touching the disk.
                    return System.IO.File.ReadAllBytes(baseuri);
                        } }
            };

            return NewMaps;

        }
    }
}
