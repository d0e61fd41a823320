/*
 * Loads one Oracle owner's tables, views, columns, keys and identity columns into a DatabaseInfo,
 * and supplies the Oracle rules for type mapping, parameter markers and quoting. InitTableInfo
 * first reads every column of the owner into TempDatafiledTalbe and every foreign key into
 * DicSaveForeginKey. It then lists the tables and views and starts one task per table, which picks
 * that table's rows from the shared column table, maps their types through GetFiledType and marks
 * identity columns. The DatabaseInfo is published only after all tasks end. InitForeignKey
 * attaches keys from the dictionary, so it depends on ReadForeignKeys having run for that
 * database, and every query uses a fresh DbHelperOracle built from the current connection
 * settings.
 */
using DbModels;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DbModels.Connectoin;
namespace OracleDbInfo
{
    public partial class OracleDbInfomation
    {
        /// <summary>
        /// A failed metadata query does not stop the load: it gives null and is replaced by an
        /// empty table, so a failed column query yields tables without fields.
        /// </summary>
        protected override void InitTableInfo(string dbName)
        {
            // One new DatabaseInfo per call; the base reads it from AdapterInfoMation right after.
            DatabaseInfo databaseInfo = new DatabaseInfo() { DbName = dbName };

            List<Task> ManyTask = new List<Task>();

            // The owner's columns are read once per database, before the table tasks start;
            // each table then picks its own rows.
            this.TempDatafiledTalbe = this.GetDbFields(dbName)?.Tables[0] ?? new DataTable();
            // Must run before any field is given its foreign key, since the dictionary is cleared
            // and refilled here.
            this.ReadForeignKeys(dbName);

            // Each table and view found for the owner gets its own task, which loads its columns
            // and identity data.
            DataTable tables = this.GetDbHelperOracle().Query(@"select t.owner, t.table_name, 'TABLE' table_type, c.comments from all_all_tables t left join all_tab_comments c on c.owner = t.owner and c.table_name = t.table_name where t.owner=:owner
 union all select v.owner, v.view_name, 'VIEW', c.comments from all_views v left join all_tab_comments c on c.owner = v.owner and c.table_name = v.view_name where v.owner=:owner", new OracleParameter("owner", dbName))?.Tables[0] ?? new DataTable();

            foreach (DataRow tableRow in tables.Rows)
            {
                // Oracle upper-cases unquoted aliases, so table_type is read as TABLE_TYPE; a row
                // holding 'VIEW' becomes a view and every other row a table.
                TableInfo table = this.GetTableInfo(databaseInfo, tableRow, tableRow.Field<string>("TABLE_TYPE") == "VIEW" ? TableTypes.View : TableTypes.Table);
                databaseInfo.AddTable(table);

                // table is declared inside the loop, so each task captures its own TableInfo. The
                // tasks share databaseInfo and TempDatafiledTalbe, which nothing here changes
                // while they run.
                ManyTask.Add(Task.Factory.StartNew(delegate ()
                {
                    table.LisFields = this.GetListInfo(databaseInfo, table);
                }));
            }
            // Blocks until every table has its fields. An exception in any task is rethrown here
            // wrapped in an AggregateException, and DatabaseInfo is then left unset.
            Task.WaitAll(ManyTask.ToArray());
            AdapterInfoMation.DatabaseInfo = databaseInfo;
        }

        /// <summary>
        /// A null row gives a TableInfo of the given type with no name; COMMENTS from the left join
        /// may be DBNull, which Field&lt;string&gt; turns into null.
        /// </summary>
        private TableInfo GetTableInfo(DatabaseInfo databaseInfo, DataRow row, TableTypes tableTypes)
        {
            TableInfo tableInfo = new TableInfo(tableTypes);
            if (row != null)
            {
                tableInfo.TableName = row["TABLE_NAME"].ToString();
                tableInfo.SchemaName = row["OWNER"].ToString();
                tableInfo.Remark = row.Field<string>("COMMENTS");
            }

            return tableInfo;

        }
        /// <summary>
        /// Column rows of the owner being loaded, replaced by each InitTableInfo and read by all of
        /// its table tasks.
        /// </summary>
        DataTable TempDatafiledTalbe { get; set; }
        private List<FieldInfo> GetListInfo(DatabaseInfo databaseInfo, TableInfo tableInfo)
        {
            List<FieldInfo> LisFields = new List<FieldInfo>();
            this.TempDatafiledTalbe.Rows.ForEach(
                delegate (DataRow item)
                {
                    // Rows of other tables are skipped. The match on TABLE_NAME is exact, so names
                    // that differ only in case count as different tables.
                    if (item.Field<string>("TABLE_NAME") != tableInfo.TableName)
                    {
                        return false;
                    }
                    // KEY_INDEX is the column's position in the primary key: for a key on
                    // (ORDER_ID, LINE_NO) those columns get 1 and 2, and all other columns get 0
                    // and IsKey false. Precision holds DATA_SCALE, with a NULL scale read as 0,
                    // and Default is trimmed and stays null when there is none.
                    FieldInfo filed = new FieldInfo()
                    {
                        ColName = item.Field<string>("COLUMN_NAME"),
                        IsKey = Convert.ToInt32(item["KEY_INDEX"]) > 0,
                        KeyIndex = Convert.ToInt32(item["KEY_INDEX"]),
                        FieldType = item.Field<string>("DATA_TYPE"),
                        Remark = item.Field<string>("COMMENTS"),
                        Length = Convert.ToInt32(item["DATA_LENGTH"]),
                        Precision = Convert.ToInt32(item["DATA_SCALE"]),
                        IsNotNull = item.Field<string>("NULLABLE") == "N",
                        Default = item.Field<string>("DATA_DEFAULT")?.Trim()
                    };
                    // The C# type mapped from the column's data type, such as NUMBER to double.
                    DbField2CSharpInfo dbField2CSharpInfo = GetFiledType(filed);
                    if (dbField2CSharpInfo != null)
                    {
                        filed.DbField2CSharp = dbField2CSharpInfo;
                    }

                    LisFields.Add(filed);

                    return false;
                }
            );

            // Runs inside the same task, after every field of the table has been built.
            InitIdentityId(LisFields, tableInfo);

            return LisFields;
        }
        /// <summary>
        /// Sets IsIdentification on each field whose name matches a row of the identity view for
        /// the table's owner and name; a field with no match keeps its current value.
        /// </summary>
        private void InitIdentityId(List<FieldInfo> lisFields, TableInfo tableInfo)
        {

            // Identity columns exist from Oracle 12c on; on an older server the view is missing,
            // Query gives null and no column is marked.
            string iden = "select column_name FeildName from all_tab_identity_cols where owner=:owner and table_name=:tableName";
            DataTable dtIden = this.GetDbHelperOracle().Query(iden, new OracleParameter("owner", tableInfo.SchemaName), new OracleParameter("tableName", tableInfo.TableName))?.Tables[0] ?? new DataTable();

            lisFields.ForEach(delegate (FieldInfo feild)
            {
                dtIden.Rows.ForEach(delegate (DataRow _item)
                {
                    if (feild.ColName == _item["FeildName"].ToString())
                    {
                        feild.IsIdentification = true;
                    }
                    return false;
                });
            });
        }

        /// <summary>
        /// Gives null on any error, which InitTableInfo turns into an empty table.
        /// </summary>
        private DataSet GetDbFields(string dbName)
        {
            // All columns of the owner's tables and views with their comments and their place in
            // the primary key (0 when not part of it). DATA_DEFAULT is a LONG, fetched whole by
            // the helper.
            return this.GetDbHelperOracle().Query(@"select c.table_name, c.column_name, c.data_type, c.data_length, nvl(c.data_scale, 0) data_scale, c.nullable, c.data_default, m.comments, nvl(pk.position, 0) key_index
 from all_tab_columns c left join all_col_comments m on m.owner = c.owner and m.table_name = c.table_name and m.column_name = c.column_name
 left join (select k.table_name, k.column_name, k.position from all_constraints p join all_cons_columns k on k.owner = p.owner and k.constraint_name = p.constraint_name where p.owner = :owner and p.constraint_type = 'P') pk on pk.table_name = c.table_name and pk.column_name = c.column_name
 where c.owner = :owner order by c.table_name, c.column_id", new OracleParameter("owner", dbName));
        }

        /// <summary>
        /// 读取所有者下各表的外键，按"数据库/表/列"记下参考的所有者、表和列
        /// </summary>
        private void ReadForeignKeys(string dbName)
        {
            // A foreign key (type R) names the key it refers to through R_OWNER and
            // R_CONSTRAINT_NAME; the columns of the two keys pair up by POSITION.
            DataTable keys = this.GetDbHelperOracle().Query(@"select c.constraint_name, k.table_name, k.column_name, r.owner r_owner, r.table_name r_table_name, rk.column_name r_column_name
 from all_constraints c join all_cons_columns k on k.owner = c.owner and k.constraint_name = c.constraint_name
 join all_constraints r on r.owner = c.r_owner and r.constraint_name = c.r_constraint_name
 join all_cons_columns rk on rk.owner = r.owner and rk.constraint_name = r.constraint_name and rk.position = k.position
 where c.owner = :owner and c.constraint_type = 'R'", new OracleParameter("owner", dbName))?.Tables[0] ?? new DataTable();
            // Keys read by an earlier load are dropped, so a key removed since then is not kept.
            this.DicSaveForeginKey.Clear();
            // Each column of a foreign key gets its own entry. For a key on EMP(DEPT_ID) in owner
            // HR that points at DEPT(ID), the entry is "HR/EMP/DEPT_ID" with R_OWNER HR,
            // R_TABLE_NAME DEPT and R_COLUMN_NAME ID. A column that belongs to two foreign keys
            // keeps the last row read.
            foreach (DataRow key in keys.Rows)
            {
                this.DicSaveForeginKey[dbName + "/" + key["TABLE_NAME"] + "/" + key["COLUMN_NAME"]] = new ForeignKey()
                {
                    ID = key.Field<string>("CONSTRAINT_NAME"),
                    SchemaName = key.Field<string>("R_OWNER"),
                    ReferencedTableVame = key.Field<string>("R_TABLE_NAME"),
                    ColName = key.Field<string>("R_COLUMN_NAME")
                };
            }
        }

        /// <summary>
        /// A new helper per call reads the current connection settings, so an edited connection is
        /// used by the next query, and parallel table tasks each get their own helper.
        /// </summary>
        private DbHelperOracle GetDbHelperOracle()
        {
            return new DbHelperOracle(this.GetConnecionInfo().GetConnectoinString());
        }

        /// <summary>
        /// 获取字段数据类型
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public override DbField2CSharpInfo GetFiledType(FieldInfo field)
        {
            DbField2CSharpInfo result = null;
            // Matching ignores case; a column without a type falls to string.
            switch (field.FieldType?.ToLower())
            {
                // Upper-case Oracle names such as VARCHAR2 match after ToLower; TIMESTAMP, CLOB,
                // RAW and every other unlisted type fall to the default case and map to string.
                case "varchar2":
                case "nvarchar":
                case "nchar":
                case "text":
                case "varchar":
                case "char":
                    {
                        result = this.GetValueByFILEDType("string");
                        break;
                    }
                case "bigint":
                case "smallint":
                case "tinyint":
                case "int":
                    {
                        result = this.GetValueByFILEDType("int");
                        break;
                    }
                case "date":
                case "datetime":
                    {
                        result = this.GetValueByFILEDType("DateTime");
                        break;
                    }
                case "decimal":
                case "double":
                case "money":
                case "numeric":
                // NUMBER maps to double whatever its scale, so NUMBER(10,0) becomes double, not
                // int.
                case "number":
                    {
                        result = this.GetValueByFILEDType("double");
                        break;
                    }
                default:
                    {
                        result = this.GetValueByFILEDType("string");
                        break;
                    }
            }
            // DbField keeps the type as the database gave it, for example "NUMBER" in upper case,
            // not the lowered form used for matching.
            result.DbField = field.FieldType;
            return result;
        }

        /// <summary>
        /// 按C#类型名生成字段类型信息，每次调用新建
        /// </summary>
        private DbField2CSharpInfo GetValueByFILEDType(string cSharpFiled)
        {
            // Each call builds a new instance, so setting DbField on one result does not touch
            // another; any name other than int, DateTime or double gives the string mapping.
            switch (cSharpFiled)
            {
                case "int":
                    return new DbField2CSharpInfo(null, cSharpFiled, typeof(int), "OracleDbType.Int32");
                case "DateTime":
                    return new DbField2CSharpInfo(null, cSharpFiled, typeof(DateTime), "OracleDbType.Date");
                case "double":
                    return new DbField2CSharpInfo(null, cSharpFiled, typeof(double), "OracleDbType.Double");
                default:
                    return new DbField2CSharpInfo(null, cSharpFiled, typeof(string), "OracleDbType.Varchar2");
            }
        }


        /// <summary>
        /// fieldName is not used; every field gets ":".
        /// </summary>
        public override string GetLocalSymbol(string fieldName)
        {
            // The parameter marker that goes before the field name, as GenerateModel builds
            // "col=:col".
            return SqlParameter;
        }
        /// <summary>
        /// A column named my"col becomes "my""col". The name's case is kept, and Oracle treats a
        /// quoted name as case-sensitive.
        /// </summary>
        public override string GetLocalSqlField(string fieldName)
        {
            // Oracle quotes identifiers with double quotes; a quote inside is doubled.
            return "\"" + fieldName.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Builds the key the same way as ReadForeignKeys, joining database name, table and column
        /// with "/", and the match is case-sensitive; a field with no entry keeps its ForeignKey
        /// unchanged.
        /// </summary>
        protected override void InitForeignKey(DbModels.FieldInfo fieldInfo, DatabaseInfo databaseInfo, TableInfo tableInfo)
        {
            ForeignKey foreignKey;
            // The key this column refers to, as ReadForeignKeys read it; without one the field
            // keeps none.
            if (this.DicSaveForeginKey.TryGetValue(databaseInfo.DbName + "/" + tableInfo.TableName + "/" + fieldInfo.ColName, out foreignKey))
            {
                fieldInfo.ForeignKey = foreignKey;
            }
        }

        /// <summary>
        /// Static, so the template map is built once and shared by every instance.
        /// </summary>
        private static Dictionary<string, Func<byte[]>> NewMaps
        {
            get;
            set;
        }

        public override Dictionary<string, Func<byte[]>> GetAddNewMaps()
        {
            // With an empty base, Path.Combine returns the bare file name, so each template is
            // read relative to the current working directory.
            string baseuri="";
            // Built on the first call only; later calls return the same dictionary.
            if (OracleDbInfomation.NewMaps == null)
            {
                OracleDbInfomation.NewMaps = new Dictionary<string, Func<byte[]>>();

                // Each entry reads its file when invoked, not when added. A missing file therefore
                // throws only then, and an edited template is picked up on the next invocation;
                // the text comes back as UTF-8 without a byte-order mark.
                OracleDbInfomation.NewMaps.Add("Add.cs", () =>
                {
                    return (new System.Text.UTF8Encoding(false)).GetBytes(System.IO.File.ReadAllText(System.IO.Path.Combine(baseuri, "Add.cs")));
                });
                OracleDbInfomation.NewMaps.Add("Delete.cs", () =>
                {
                    return (new System.Text.UTF8Encoding(false)).GetBytes(System.IO.File.ReadAllText(System.IO.Path.Combine(baseuri, "Delete.cs")));
                });
                OracleDbInfomation.NewMaps.Add("Modify.cs", () =>
                {
                    return (new System.Text.UTF8Encoding(false)).GetBytes(System.IO.File.ReadAllText(System.IO.Path.Combine(baseuri, "Modify.cs")));
                });

                OracleDbInfomation.NewMaps.Add("GetDataRow.cs", () =>
                {
                    return (new System.Text.UTF8Encoding(false)).GetBytes(System.IO.File.ReadAllText(System.IO.Path.Combine(baseuri, "GetDataRow.cs")));
                });

                OracleDbInfomation.NewMaps.Add("GetDataModel.cs", () =>
                {
                    return (new System.Text.UTF8Encoding(false)).GetBytes(System.IO.File.ReadAllText(System.IO.Path.Combine(baseuri, "GetDataModel.cs")));
                });

                OracleDbInfomation.NewMaps.Add("GetList.cs", () =>
                {
                    return (new System.Text.UTF8Encoding(false)).GetBytes(System.IO.File.ReadAllText(System.IO.Path.Combine(baseuri, "GetList.cs")));
                });

                OracleDbInfomation.NewMaps.Add("GetPageList.cs", () =>
                {
                    return (new System.Text.UTF8Encoding(false)).GetBytes(System.IO.File.ReadAllText(System.IO.Path.Combine(baseuri, "GetPageList.cs")));
                });

                OracleDbInfomation.NewMaps.Add("Model.cs", () =>
                {
                    return (new System.Text.UTF8Encoding(false)).GetBytes(System.IO.File.ReadAllText(System.IO.Path.Combine(baseuri, "Model.cs")));
                });
                OracleDbInfomation.NewMaps.Add("DataInfo.cs", () =>
                {
                    return (new System.Text.UTF8Encoding(false)).GetBytes(System.IO.File.ReadAllText(System.IO.Path.Combine(baseuri, "DataInfo.cs")));
                });

            }
            return OracleDbInfomation.NewMaps;
        }
    }
}
