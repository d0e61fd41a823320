using DbModels;
using DbModels.Connectoin;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SqlServerDbInfo
{
    /// <summary>
    /// SQL Server implementation of DbInfoBase. Foreign keys and unique indexes are cached per
    /// database name so that per-field lookups run no extra queries.
    /// </summary>
    public class SqlServerDbInfomation : DbInfoBase
    {
        public override string SqlParameter => "@";

        public override string DbTypeName => "SqlServer";

        /// <summary>
        /// Database name, then table name, mapped to FieldInfo entries that carry the referenced
        /// table in SourceTableName and the referenced column in SourceName.
        /// </summary>
        private Dictionary<string, Dictionary<string, List<FieldInfo>>> DicSaveForeginKey;
        /// <summary>
        /// Database name, then table name, then column name, mapped to the column's ordinal
        /// position. The position is negated when IsP counts a matching '%PK' key constraint, so
        /// position 3 is stored as -3.
        /// </summary>
        private Dictionary<string, Dictionary<string, Dictionary<string, int>>> DicIndex;

        public override ConnectoinBase GetConnecionInfo()
        {
            return myCon;
        }

        public override string[] GetDbNames(bool IsTestAfter)
        {
            string[] temp = null;
            if (IsTestAfter)
            {
                if (TestConn())
                {
                    temp = GetDbHelperSQL().GetDbNames();
                }
            }
            else
            {
                temp = GetDbHelperSQL().GetDbNames();
            }
            return temp;
        }

        public override FrameworkElement GetEditConnectionElement()
        {
            ConnectionEelement element = new ConnectionEelement();
            return element;
        }

        public override FrameworkElement GetIcon()
        {
            // FindResource throws if "MssqlIcon" is not in the application's resources.
            FrameworkElement element = new System.Windows.Controls.Image { Source = Application.Current.FindResource("MssqlIcon") as DrawingImage };
            return element;
        }
        public override void InitDbs(Action InitDbAfter)
        {
            string[] tmp = GetDbNames(true);
            // OptDbs is cleared before the null check, so a failed connection leaves an empty
            // list.
            myCon.OptDbs = new List<DatabaseInfo> { };
            if (tmp == null)
            {
                System.Windows.MessageBox.Show("连接数据库不成功!");
                return;
            }
            foreach (var t in tmp)
            {
                myCon.OptDbs.Add(new DatabaseInfo
                {
                    Name = t,
                    IsSelect = false,
                    ChangeAliaName = ""
                });
            }
        }
        private void InitForeignKey(string[] Dbs)
        {
            // InitKeyIndex adds to DicIndex without creating it, so this method must run first.
            // InitFieldKeyIndex indexes both dictionaries by database name unchecked, so every
            // database must have entries before fields are read.
            DicSaveForeginKey = new Dictionary<string, Dictionary<string, List<FieldInfo>>>();
            DicIndex = new Dictionary<string, Dictionary<string, Dictionary<string, int>>>();
            foreach (string dbname in Dbs)
            {
                Dictionary<string, List<FieldInfo>> TempDicForeignKey = new Dictionary<string, List<FieldInfo>>();
                DbHelperSQL SqlHelper = GetDbHelperSqlByDbName(dbname);
                // One row per foreign key column in the dbo schema, ordered by constraint and then
                // by column position.
                DataTable ds = SqlHelper.Query(@"  with FK as
(
select name,constraint_object_id,constraint_column_id,parent_column_id,referenced_column_id,parent_object_id,referenced_object_id from sys.foreign_key_columns
)
select
   (SELECT name
    FROM sys.all_columns c
    WHERE c.column_id = COL.parent_column_id AND c.object_id = COL.parent_object_id)  AS ParentColumn
  ,(SELECT name
    FROM sys.default_constraints
    WHERE parent_column_id = COL.parent_column_id AND parent_object_id = COL.parent_object_id)  AS Defalut,
   OBJECT_NAME(OBJ.object_id) AS ForeignKeyName
   , COL.name AS FkColumn
   ,(Select DB_NAME() + '.' + SCHEMA_NAME()) AS Fk_Owner
   , OBJECT_NAME(OBJ.parent_object_id) AS Fk_TableName
   ,(SELECT OBJECT_NAME(constraint_object_id)
    FROM sys.check_constraints
    WHERE parent_column_id = COL.parent_column_id AND parent_object_id = COL.parent_object_id) AS Check_Constrait
  ,(SELECT DB_NAME() + '.' + SCHEMA_NAME())  AS Pk_Owner
, OBJECT_NAME(OBJ.referenced_object_id) AS Pk_TableName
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
                    // A row that throws, for example when no other table is found below, is
                    // skipped and the loop continues.
                    try
                    {
                        DataRow dr = ds.Rows[i];
                        string datas1 = dr["Primary_Constraint"].ToString();
                        string datas4 = dr["ForeignKeyName"].ToString();
                        // Rows whose referenced column has the same name as the constraint are
                        // skipped.
                        if (datas1 == datas4)
                            continue;
                        var datas2 = dr["Pk_TableName"].ToString();
                        // Keeps the text after the last dot, so "dbo.Orders" gives "Orders". With
                        // no dot, LastIndexOf is -1 and nothing is removed.
                        datas2 = datas2.Remove(0, datas2.LastIndexOf(".") + 1);
                        // If the referenced table has unique indexes recorded, it is the grouping
                        // key. Otherwise the key comes from another row of the same constraint
                        // whose table name differs, ignoring case.
                        if (DicIndex[dbname].ContainsKey(datas2))
                        {
                            tablename = datas2;
                        }
                        else
                        {
                            // Single quotes are doubled so that the name cannot break the
                            // DataTable filter expression.
                            var datass = ds.Select("ForeignKeyName='" + datas4.Replace("'", "''") + "'").Select(item => item["Pk_TableName"].ToString()).Where(t => t.Remove(0, t.LastIndexOf(".") + 1).ToLower() != datas2.ToLower()).ToList();
                            tablename = datass[0];
                            tablename = tablename.Remove(0, tablename.LastIndexOf(".") + 1);
                        }
                        FieldInfo fileInfo = new FieldInfo
                        {
                            SourceTableName = datas2,
                            SourceName = datas1
                        };
                        if (TempDicForeignKey.ContainsKey(tablename))
                        {
                            TempDicForeignKey[tablename].Add(fileInfo);
                        }
                        else
                        {
                            TempDicForeignKey.Add(tablename, new List<FieldInfo> { fileInfo });
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                // Add throws if the same database name appears twice in Dbs.
                DicSaveForeginKey.Add(dbname, TempDicForeignKey);
            }
        }
        /// <summary>
        /// 通过数据库名获取相对应的DbHelperSql对象
        /// </summary>
        private DbHelperSQL GetDbHelperSqlByDbName(string dbname)
        {
            var str = ((SqlConnectionInfo)GetConnecionInfo()).ConnectionString(dbname);
            DbHelperSQL dbHelper = DbHelperSQL.CreateDbHelperSQLByConnection(str);
            return dbHelper;
        }


        /// <summary>
        /// Reads unique indexes and constraints, skipping objects named like sys%, hibernat%,
        /// aspnet%, fk%, %TMP%, %BAK% or %OLD%.
        /// </summary>
        private void InitKeyIndex(string[] dbs)
        {
            foreach (string dbname in dbs)
            {
                DataTable dt = GetDbHelperSqlByDbName(dbname).Query(@" with FK as 
(
select object_id,parent_object_id, parent_column_id,is_unique from sys.indexess where OBJECT_NAME(object_id) not like 'sys%'
and OBJECT_NAME(object_id) not like 'hibernat%'
and OBJECT_NAME(object_id) not like 'aspnet%'
and OBJECT_NAME(object_id) not like 'fk%'
and OBJECT_NAME(object_id) not like '%TMP%'
and OBJECT_NAME(object_id) not like '%BAK%'
and OBJECT_NAME(object_id) not like '%OLD%'

) SELECT
   OBJECT_NAME(OBJ.object_id) as KeyName
   ,OBJECT_NAME(OBJ.parent_object_id) AS sTableName
   ,
   (
   SELECT name
    FROM all_columns c
    WHERE c.column_id = OBJ.parent_column_id AND c.object_id = OBJ.parent_object_id) 
    AS sName
    ,(
        SELECT       ORDINAL_POSITION FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME=OBJECT_NAME(OBJ.parent_object_id) AND COLUMN_NAME
        =(SELECT name
    FROM all_columns c
    WHERE c.column_id = OBJ.parent_column_id AND c.object_id = OBJ.parent_object_id)) AS Nums,IsP=
       (SELECT count(*)
       FROM sys.objects as o
       INNER JOIN sys.key_constraints as k  
       ON k.parent_object_id = o.object_id 
       WHERE name like '%PK' AND k.unique_index_id= OBJ.object_id 
       )
FROM FK as OBJ
  
  WHERE OBJ.is_unique_constraint=1 or OBJ.is_unique=1");

                // A null result adds no entry, so later DicIndex lookups for that database throw
                // KeyNotFoundException.
                if (dt != null)
                {
                    DicIndex.Add(dbname, new Dictionary<string, Dictionary<string, int>>());
                    foreach (DataRow dr in dt.Rows)
                    {
                        var t1 = dr["sTableName"].ToString();
                        var t2 = dr["sName"].ToString();
                        // Convert.ToInt32 throws on DBNull, which Nums returns when
                        // INFORMATION_SCHEMA has no matching column.
                        var t3 = Convert.ToInt32(dr["Nums"]);
                        var t4 = Convert.ToInt32(dr["IsP"]);
                        if (t4 > 0)
                        {
                            t3 = -t3;
                        }


                        if (DicIndex[dbname].ContainsKey(t1))
                        {
                            if (DicIndex[dbname][t1].ContainsKey(t2))
                            {

                                // A column listed under several indexes keeps the value of the
                                // last row.
                                DicIndex[dbname][t1][t2] = t3;
                            }
                            else
                            {
                                DicIndex[dbname][t1].Add(t2, t3);
                            }
                        }
                        else
                        {
                            DicIndex[dbname].Add(t1, new Dictionary<string, int>() { { t2, t3 } });
                        }
                    }
                }
            }
        }

        public override bool TestConn()
        {
            return true;
        }

        private DbHelperSQL GetDbHelperSQL()
        {
            var str = ((SqlConnectionInfo)GetConnecionInfo()).ConnectionStringOpted;
            return DbHelperSQL.CreateDbHelperSQLByConnection(str);
        }

        protected override void InitTableInfo(string dbName)
        {
            // GetListInfo reads dicTableFields, so the field cache has to be loaded before any
            // table is built.
            initTableField(databaseInfo, GetDbHelperSQL());
            var dt = GetDbHelperSQL().Query(tableSql);
            var viewDt = GetDbHelperSQL().Query(viewSql);
            dt.Merge(viewDt);
            databaseInfo.TableInfos = new List<TableInfo> { };
            // OptTables is ';'-separated and empty parts are dropped, so "A;B;" gives A and B.
            var dbs = databaseInfo.OptTables.Split(';').Where(p => p != "").ToArray();
            foreach (DataRow row in dt.Rows)
            {
                TableInfo info = GetTableInfo(databaseInfo, row, TableTypes.Tables, GetDbHelperSQL());
                if (dbs.Contains(info.TableName))
                {
                    databaseInfo.TableInfos.Add(info);
                }
            }
            // When exactly one table is chosen, it is selected automatically.
            if (dbs.Length == 1)
            {
                databaseInfo.TableInfos.ForEach(t => t.IsSelect = true);
            }
        }

        private TableInfo GetTableInfo(DatabaseInfo databaseInfo, DataRow row, TableTypes tableTypes, DbHelperSQL dbHelperSQl)
        {
            TableInfo tableInfo = new TableInfo
            {
                Credit = row["owner"].ToString(),
                DbName = row["name"].ToString(),
                TableName = row["NAME"].ToString(),
                ChangeName = row["NAME"].ToString(),
                Koref = row["KOREF"].ToString()
            };
            tableInfo.TableType = tableTypes;
            tableInfo.ListFieldInfos = GetListInfo(databaseInfo, tableInfo, dbHelperSQl);
            return tableInfo;

        }
        private Dictionary<string, DataTable> dicTableFields
        {
            get;
            set;
        }
        private List<FieldInfo> GetListInfo(DatabaseInfo databaseInfo, TableInfo tableInfo, DbHelperSQL dbHelperSQl)
        {
            DataTable dt = dicTableFields[databaseInfo.Name];
            // Only field rows with Type 'U' whose Name and TableName match this table are used.
            var drs = dt.Select("Name='" + tableInfo.DbName.Replace("'", "''") + "' AND TableName='" + tableInfo.TableName.Replace("'", "''") + "' AND Type='U'");
            var field = drs.Select(row =>
                new FieldInfo
                {
                    TableInfo = tableInfo,
                    Name = row["COL_NAME"].ToString(),
                    ChangeName = row["COL_NAME"].ToString(),
                    Credit = tableInfo.Credit,
                    DbName = tableInfo.DbName,
                    MaxLength = Convert.ToInt32(row["LENGTH"]),
                    OtherData = row["DEFVAL"].ToString(),
                    TableName = tableInfo.TableName,
                    TypeName = row["TYPENAME"].ToString().ToLower(),
                    ID = Convert.ToInt32(row["COL_ID"]) + 1,
                    Radio = Convert.ToInt32(row["SCALE"]),
                    Precision = Convert.ToInt32(row["PRECISION"]),
                    IsIdentity = row["SYSSTAT"].ToString() == "1073747472",
                    IsNullAble = row["NULLABLE"].ToString() == "1",
                    IsPrimary_key = row["KEY"].ToString() == "1",
                    DefValue = row["DEFVAL"].ToString()
                }).ToList();
            // Foreign key and index flags depend on DicSaveForeginKey and DicIndex already holding
            // this database.
            field.ForEach(t => InitFieldKeyIndex(t, databaseInfo, t.TableInfo));
            return field;
        }

        private void InitFieldKeyIndex(FieldInfo fieldInfo, DatabaseInfo databaseInfo, TableInfo tableInfo)
        {
            if (DicSaveForeginKey[databaseInfo.Name].ContainsKey(tableInfo.TableName))
            {
                List<FieldInfo> list = DicSaveForeginKey[databaseInfo.Name][tableInfo.TableName];
                var l = list.Where(items => items.SourceName == fieldInfo.Name).ToList();
                if (l.Count > 0)
                {
                    fieldInfo.HasForeignKey = true;
                    // When several entries match, the first one's table name is used.
                    fieldInfo.UChangeName = l[0].SourceTableName;
                    fieldInfo.IsForeignKey = true;
                }
            }
            if (DicIndex[databaseInfo.Name].ContainsKey(tableInfo.TableName))
            {
                Dictionary<string, int> list = DicIndex[databaseInfo.Name][tableInfo.TableName];
                // Primary key columns are never flagged as indexes, even when a unique index
                // covers them.
                if( (!fieldInfo.IsPrimary_key) && list.ContainsKey(fieldInfo.Name))
                {                    
                    fieldInfo.IsIndex = true;
                }
            }
        }

        private void initTableField(DatabaseInfo databaseInfo, DbHelperSQL dbHelperSQl)
        {
            // The cache is replaced on each call and holds only the current database.
            dicTableFields = new Dictionary<string, System.Data.DataTable>
            {
                { databaseInfo.Name, GetDbHelperSQL().Query(fileSql) }
            };
        }


        public override DbField2CSharpInfo GetFiledType(FieldInfo fieldInfo)
        {
            if (ConstString.SqlTypes.ContainsKey(fieldInfo.TypeName))
            {
                var item = ConstString.SqlTypes[fieldInfo.TypeName];
                // A decimal with scale 0, such as decimal(10,0), maps to int.
                if (item.Type2Name == "decimal" && fieldInfo.Radio == 0)
                {
                    item.Type2Name = "int";
                }
                if (item.Type2Name == "decimal" && fieldInfo.Radio > 0)
                {
                    item.Type2Name = "decimal";
                }
                return item;
            }
            else
            {
                // TypeName is lower-cased in GetListInfo, so SqlTypes keys must be lower case to
                // match.
                throw new Exception("类型" + fieldInfo.TypeName + "在配置中没有找到!");
            }

        }

        public override string GetLocalSymbol(string fieldName)
        {
            return FHInfo;
        }

        public override string GetLocalSqlField(string fieldName)
        {
            // Wraps the name in FHInfo on both sides: "Name" becomes FHInfo + "Name" + FHInfo.
            return FHInfo + fieldName + FHInfo;
        }

        /// <summary>
        /// Foreign keys for fields are set in InitFieldKeyIndex instead.
        /// </summary>
        protected override void InitForeignKey(FieldInfo fieldInfo, DatabaseInfo databaseInfo, TableInfo tableInfo)
        {
        }

        private static Dictionary<string, Func<byte[]>> NewMaps { get; set; }

        public override Dictionary<string, Func<byte[]>> GetAddNewMaps()
        {
            // The static map is rebuilt on every call. The file is read only when the loader is
            // invoked, and it throws then if the file is absent.
            NewMaps = new Dictionary<string, Func<byte[]>>
            {
                {"TFSQLApp.Data.User.View.LoginView.xaml", () => {
                    string baseuri = (AppDomain.CurrentDomain.BaseDirectory).TrimEnd('\\');
                    // Goes up two folders from the base directory. X\bin\Debug\ becomes X\bin and
                    // then X, and the file path is appended to that.
                    baseuri = baseuri.Remove(baseuri.LastIndexOf("\\"));
                    baseuri = baseuri.Remove(baseuri.LastIndexOf("\\")) + "\\SqlServerDbInfo\\ConnectionEelement.xaml.cs";
                    return System.IO.File.ReadAllBytes(baseuri);
                        } }
            };

            return NewMaps;

        }
    }
}
