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
        protected override void InitTableInfo(string dbName)
        {
            // Throws if dbName has no matching entry, since .dInfo is read on the Find result
            // without a null check.
            DatabaseInfo databaseInfo = this.DbInfo.Find(delegate (DatabaseInfo.TableInfos eDbinfo) { return eDbinfo.dInfo.Name == dbName; }).dInfo;

            TableInfo baseTable = null;
            baseTable = this.GetTableInfo(databaseInfo, null, TableTypes.Tables);
            baseTable.Name = "数据表";
            baseTable.DataContent = this.Ico_Tables; ;
            TableInfo viewTable = null;
            viewTable = this.GetTableInfo(databaseInfo, null, TableTypes.Views);
            viewTable.DataContent = Ico_Views;
            viewTable.Name = "视图";

            TableInfo indexTable = null;
            indexTable = this.GetTableInfo(databaseInfo, null, TableTypes.Index);
            indexTable.DataContent = this.Ico_Indexes;
            indexTable.Name = "索引";

            TableInfo sequenceTable = null;
            sequenceTable = this.GetTableInfo(databaseInfo, null, TableTypes.Sequence);
            sequenceTable.DataContent = this.Ico_Sequence;
            sequenceTable.Name = "序列值";

            TableInfo triggerTable = null;
            triggerTable = this.GetTableInfo(databaseInfo, null, TableTypes.Trigger);
            triggerTable.DataContent = this.Ico_Trigger;
            triggerTable.Name = "触发器";
            List<Task> ManyTask = new List<Task>();

            ManyTask.Add(Task.Factory.StartNew(() =>
            {
                // Views, indexes, sequences and triggers are only cleared here; nothing in this
                // method refills them.
                viewTable.Childrens.next.Clear();
            }));

            ManyTask.Add(Task.Factory.StartNew(() =>
            {
                indexTable.Childrens.next.Clear();
                sequenceTable.Childrens.next.Clear();
                triggerTable.Childrens.next.Clear();

            }));

            // Each table found for the owner gets its own task, which loads its columns, identity
            // data and foreign-key links.
            DataTable tables = this.GetDbHelperOracle().Query(@"select table_name from all_all_tables where owner=:owner", new OracleParameter("owner", dbName)).Tables[0];

            foreach (DataRow tabreader in tables.Rows)
            {
                TableInfo table = this.GetTableInfo(databaseInfo, tabreader, TableTypes.Tables);
                baseTable.Childrens.next.Add(table);

                ManyTask.Add(Task.Factory.StartNew(delegate ()
                {
                    List<FieldInfo> listfield = this.GetListInfo(databaseInfo, table);
                    List<FieldInfo> listIndexFields = new List<FieldInfo>();
                    foreach (FieldInfo item in listfield)
                    {

                        if (item.Identify == true)
                        {
                            if (item.Identity == null)
                            {
                                item.Identity = new Identity();
                                item.Identity.Increment = 1;
                                item.Identity.Seed = 1;
                            }
                        }
                        // These tasks are added to ManyTask from inside another task while the
                        // list may be read by WaitAll; a task added after a WaitAll snapshot is
                        // not waited for.
                        ManyTask.Add(Task.Factory.StartNew((feildState) =>
                        {
                            this.InitForeignKey(item as FieldInfo, databaseInfo, feildState as TableInfo);
                        }, table));
                        if (item.PKTableName != null)
                        {
                            table.PK.fields.Add(item);
                        }
                        // A null ForeginKeyID counts as -1, so only positive IDs are recorded for
                        // resolution after loading.
                        if ((item.ForeginKeyID ?? -1) > 0)
                        {
                            // Several table tasks can reach this check-then-add at once on a plain
                            // Dictionary and List.
                            if (!this.DicSaveForeginKey.ContainsKey(dbName))
                            {
                                this.DicSaveForeginKey.Add(dbName, new List<FieldInfo>());
                            }
                            this.DicSaveForeginKey[dbName].Add(item);
                        }
                    }
                    table.Childrens.next.AddRange(listfield);
                    foreach (DataRow data in this.IdentityTable.Rows)
                    {
                        if (data.Field<string>(3) == table.TableName)
                        {
                            listfield.ForEach(delegate (FieldInfo feild)
                            {
                                if (feild.Name == data.Field<string>(1))
                                {
                                    feild.Identity = new Identity();
                                    // Seed and increment come from columns 4 and 5 of the identity
                                    // row as strings; a non-numeric value throws FormatException
                                    // and faults the task.
                                    feild.Identity.Seed = int.Parse(data.Field<string>(4));
                                    feild.Identity.Increment = feild.Identity.IdentSeed = int.Parse(data.Field<string>(5));
                                }
                            });
                        }
                    }
                })); ;
            }
            // The second WaitAll also covers tasks that were appended while the first one was
            // waiting.
            Task.WaitAll(ManyTask.ToArray());
            Task.WaitAll(ManyTask.ToArray());
        }

        private TableInfo GetTableInfo(DatabaseInfo databaseInfo, DataRow row, TableTypes tableTypes)
        {
            TableInfo tableInfo = new TableInfo();
            try
            {

                // The key joins the zero-padded parts, for example Id 1, row values 12 and 345
                // give "01" + "000012" + "000345" = 1000012000345; this exceeds int, so the parse
                // fails and the catch leaves TableKeyID at its default. A null row also lands in
                // the catch.
                tableInfo.TableKeyID = int.Parse(databaseInfo.Id.ToString().PadLeft(2, '0') + row[0].ToString().PadLeft(6, '0') + row[1].ToString().PadLeft(6, '0'));
            }
            catch { }
            tableInfo.ParentDbInfo = databaseInfo;
            tableInfo.TableType = tableTypes;
            if (row != null)
            {
                // Reads columns named TableName and DbName; the all_all_tables query returns only
                // table_name, so a row from it throws here.
                tableInfo.Name = row["TableName"].ToString();
                tableInfo.DbName = row["DbName"].ToString();
                tableInfo.Nick = row["TableName"].ToString();
            }
            tableInfo.SetName = string.Format("{0}", tableInfo.Nick);
            // This key has the same format the foreign-key lookup builds ("db + TableSplitFlag +
            // Nick"), so both must change together.
            tableInfo.PKKeyGroup = string.Format("{0}{1}{2}", databaseInfo.dInfo.Name, this.TableSplitFlag, tableInfo.Nick);

            switch (tableTypes)
            {
                case TableTypes.Tables:
                    {
                        // Ordinary tables get the index icon here.
                        tableInfo.DataContent = this.Ico_Indexes;
                        break;
                    }
                case TableTypes.SysTables:
                    {
                        break;
                    }
                case TableTypes.Index:
                    {
                        tableInfo.DataContent = this.Ico_Indexes;
                        break;
                    }
                case TableTypes.Group:
                    {
                        tableInfo.DataContent = this.Ico_Tables;
                        break;
                    }
                case TableTypes.Views:
                    {
                        tableInfo.DataContent = this.Ico_Views;
                        break;
                    }
                case TableTypes.Database:
                    {
                        tableInfo.DataContent = this.Ico_Database;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            return tableInfo;

        }
        DataTable TempDatafiledTalbe { get; set; }
        DataTable TempDataKeyTalbe { get; set; }
        private List<FieldInfo> GetListInfo(DatabaseInfo databaseInfo, TableInfo tableInfo)
        {
            List<FieldInfo> LisFields = new List<FieldInfo>();
            // Columns are fetched once and cached on the instance; later tables, and other
            // databases, reuse the first result.
            if (this.TempDatafiledTalbe == null)
            {
                this.TempDatafiledTalbe = this.GetDbFields(databaseInfo.dInfo.Name).Tables[0];
            }

            if (this.TempDataKeyTalbe == null)
            {
                // Fills the key cache with the same column query as the field cache, not a
                // separate key query.
                this.TempDataKeyTalbe = this.GetDbFields(databaseInfo.dInfo.Name).Tables[0];
            }
            if (tableInfo.TableType == TableTypes.Tables)
            {
                this.TempDatafiledTalbe.Rows.ForEach(
                    delegate (DataRow item)
                    {
                        // The name is put straight into a DataTable filter, so a quote in the
                        // column name breaks the expression.
                        DataRow[] identityRows = this.IdentityTable.Select("FeildName ='" + item["Name"] + "'");
                        DataRow _identityRow = null;
                        if (identityRows.Length > 0)
                        {
                            _identityRow = identityRows[0];
                        }

                        string feildName = item.Field<string>("TableName").ToString();


                        // NUMERIC is renamed INT so that GetFiledType maps it to int rather than
                        // double.
                        string systemTypeName = item.Field<string>("TYPE_NAME") == "NUMERIC" ? "INT" : item.Field<string>("TYPE_NAME");
                        FieldInfo filed = new FieldInfo()
                        {
                            Name = item.Field<string>("NickName"),
                            PKTableName = (DataHeplper.GetStringValue(item, "PK_NAME").LogicalIsNul(null)),
                            IsView = tableInfo.TableType == TableTypes.Views,
                            DataType = systemTypeName,
                            Discription = (DataHeplper.GetStringValue(item, "NickName").LogicalIsNul("")),
                            TABLE_NAME =null,
                            PKTableHaveCodeCount =0,
                            Size = StringHelper.GetNumberFromString((item.Field<string>("DataLength")).LogicalIsNul("3000")),
                            CanBeNull = (item.Field<string>("Nullable").LogicalIsNul("Y") != "N"),
                            Identify = _identityRow == null ? false : true,
                            ForeginKeyID = this.TempDatafiledTalbe.Select("TableName = '" + item.Field<string>("TABLE_NAME") + "'").IsNullOrEmpty() == true ? -1 : this.TempDatafiledTalbe.Select("TableName = '" + item.Field<string>("TABLE_NAME") + "'")[0].Field<int>("TableKeyID"),
                            ValueObject = this.TempDatafiledTalbe.Select("TableName = '" + item.Field<string>("TABLE_NAME") + "'").IsNullOrEmpty() == true ? "" : (DataHeplper.GetStringValue(this.TempDatafiledTalbe.Select("TableName = '" + item.Field<string>("TABLE_NAME") + "'")[0], this.TempDatafiledTalbe.Columns[0].ColumnName)),
                            Identity = _identityRow == null ? null : new Identity()
                            {
                                Seed = this.TempDatafiledTalbe.Select("TableName = '" + item.Field<string>("TABLE_NAME") + "'").IsNullOrEmpty() == true ? 0 : this.TempDatafiledTalbe.Select("TableName = '" + item.Field<string>("TABLE_NAME") + "'")[0].Field<int>("IdentSeed"),
                                Increment = this.TempDatafiledTalbe.Select("TableName = '" + item.Field<string>("TABLE_NAME") + "'").IsNullOrEmpty() == true ? 0 : this.TempDatafiledTalbe.Select("TableName = '" + item.Field<string>("TABLE_NAME") + "'")[0].Field<int>("IdentIncr"),
                            },
                            DefaultValue = item.Field<string>("DefaultValue"),
                            ds = tableInfo.ds
                        };
                        // As with TableKeyID, the three padded parts add up to 14 digits, more
                        // than int can hold, so int.Parse throws for any database Id of 1 or more.
                        filed.FieldKeyId = int.Parse(databaseInfo.Id.ToString().PadLeft(2, '0')
                                            + tableInfo.TableKeyID.ToString().PadLeft(6, '0')
                                            + this.TempDatafiledTalbe.Select("TableName = '" + item.Field<string>("TableName") + "'")[0].Field<int>("TableKeyID").ToString().PadLeft(6, '0'));
                        DbField2CSharpInfo dbField2CSharpInfo = GetFiledType(filed);
                        if (dbField2CSharpInfo != null)
                        {
                            filed.DBfieldType = dbField2CSharpInfo;
                        }

                        LisFields.Add(filed);

                        // Returning false from the ForEach callback keeps the loop running over
                        // every row.
                        return false;


                    }
                );
            }
            else if (tableInfo.TableType == TableTypes.Sequence)
            {
                this.TempDatafiledTalbe.Rows.ForEach(
                    delegate (DataRow _item)
                    {
                        DataRow[] identityRows = this.IdentityTable.Select("FeildName ='" + _item["Name"] + "'");
                        DataRow _identityRow = null;
                        if (identityRows.Length > 0)
                        {
                            _identityRow = identityRows[0];
                        }
                        string feildName = _item.Field<string>("type");

                        string systemTypeName = _item.Field<string>("PROPERTY_NLS_SORT") == "NUMERIC" ? "INT" : _item.Field<string>("PROPERTY_NLS_SORT");
                        FieldInfo filed = new FieldInfo()
                        {
                            Name = _item.Field<string>("NickName"),
                            PKTableName = (DataHeplper.GetStringValue(_item, "PK_NAME").LogicalIsNul(null)),
                            IsView = tableInfo.TableType == TableTypes.Views,
                            DataType = systemTypeName,
                            Discription = (DataHeplper.GetStringValue(_item, "NickName").LogicalIsNul("")),
                            Size = StringHelper.GetNumberFromString((_item.Field<string>("DataLength")).LogicalIsNul("3000")),
                            CanBeNull = (_item.Field<int?>("Nullable").LogicalIsNul(1) == 1),
                            Identify = (_item.Field<int?>("IsIdentity").LogicalIsNul(0) == 1),
                            DefaultValue = _item.Field<string>("DefaultValue"),
                            ds = tableInfo.ds
                        };
                        if (filed.Identify == true)
                        {
                            if (_identityRow != null)
                            {
                                filed.Identity = new Identity();
                                filed.Identity.Seed = int.Parse(_identityRow.Field<string>("Seed"));
                                filed.Identity.Increment = int.Parse(_identityRow.Field<string>("Increment")); ;
                            }
                        }

                        filed.FieldKeyId = int.Parse(databaseInfo.Id.ToString().PadLeft(2, '0') + this.TempDatafiledTalbe.Select("TableName = '" + _item.Field<string>("TableName") + "'")[0].Field<int>("TableKeyID").ToString().PadLeft(6, '0'));
                        DbField2CSharpInfo dbField2CSharpInfo = GetFiledType(filed);
                        if (dbField2CSharpInfo != null)
                        {
                            filed.DBfieldType = dbField2CSharpInfo;
                        }
                        LisFields.Add(filed);

                        return false;
                    }
                );
            }
            else
            {
                this.TempDatafiledTalbe.Rows.ForEach(
                    delegate (DataRow _item)
                    {
                        // Only rows of the current table are kept; others return false and the
                        // loop moves on.
                        if (
                           _item.Field<string>("TableName").ToString() != tableInfo.Nick.ToString())
                        {
                            return false;
                        }
                        DataRow[] identityRows = this.IdentityTable.Select("FeildName ='" + _item["Name"] + "'");
                        DataRow _identityRow = null;
                        if (identityRows.Length > 0)
                        {
                            _identityRow = identityRows[0];
                        }
                        string feildName = _item.Field<int>("colorder") == 1 ? tableInfo.Nick : _item.Field<string>("NickName");

                        // Identity, single-PK and single-FK columns are forced to INT so they map
                        // to an integer type.
                        string systemTypeName = _item.Field<int?>("IsIdentity") == 1 || _item.Field<int>("PK_COUNT") == 1 || _item.Field<int>("" +
                                                "FK_COUNT") == 1 == true ? "INT" : _item.Field<string>("PROPERTY_NLS_SORT");
                        FieldInfo filed = new FieldInfo()
                        {
                            Name = _item.Field<int>("colorder") == 1 ? tableInfo.Nick : _item.Field<string>("NickName"),
                            PKTableName = (DataHeplper.GetStringValue(_item, "PK_NAME").LogicalIsNul(null)),
                            IsView = tableInfo.TableType == TableTypes.Views,
                            DataType = systemTypeName,
                            Discription = (DataHeplper.GetStringValue(_item, "NickName").LogicalIsNul("")),
                            PKTableHaveCodeCount = (_item.Field<int?>("FK_COUNT")),
                            NaveToSql = feildName,
                            Size = StringHelper.GetNumberFromString((_item.Field<string>("DataLength")).LogicalIsNul("3000")),
                            CanBeNull = (_item.Field<int?>("Nullable").LogicalIsNul(1) == 1),
                            Identify = (_item.Field<int?>("IsIdentity").LogicalIsNul(0) == 1),
                            DefaultValue = _item.Field<string>("DefaultValue"),
                            ds = tableInfo.ds
                        };
                        if (filed.Identify == true)
                        {
                            if (_identityRow != null)
                            {
                                filed.Identity = new Identity();
                                filed.Identity.Seed = int.Parse(_identityRow.Field<string>("Seed"));
                                filed.Identity.IdentSeed = int.Parse(_identityRow.Field<string>("IdentSeed"));
                                filed.Identity.Increment = int.Parse(_identityRow.Field<string>("Increment")); ;
                            }
                        }

                        filed.FieldKeyId = int.Parse(databaseInfo.Id.ToString().PadLeft(2, '0')
                                            + tableInfo.TableKeyID.ToString().PadLeft(6, '0')
                                            + this.TempDatafiledTalbe.Select("TableName = '" + _item.Field<string>("TableName") + "'")[0].Field<int>("TableKeyID").ToString().PadLeft(6, '0'));
                        DbField2CSharpInfo dbField2CSharpInfo = GetFiledType(filed);
                        if (dbField2CSharpInfo != null)
                        {
                            filed.DBfieldType = dbField2CSharpInfo;
                        }
                        LisFields.Add(filed);

                        return false;
                    }
                );
            }

            // Runs only when no column was marked as identity from the cached data, then queries
            // the table's identity columns directly.
            if (LisFields.Count(k => k.Identify) == 0)
            {
                string iden = "select table_name from  user_tab_identity_cols where  TABLESPACE_NAME='XX' AND TABLE_NAME=:tableName";
                DataTable dtIden = this.GetDbHelperOracle().Query(iden, new OracleParameter("tableName", tableInfo.Name)).Tables[0];
                // IdentityTable is one instance-wide property that parallel table tasks overwrite,
                // so its rows can belong to another table.
                this.IdentityTable = dtIden;
                InitIdentityId(LisFields, tableInfo);
            }

            return LisFields;
        }
        DataTable IdentityTable { get; set; }
        private void InitIdentityId(List<FieldInfo> lisFields, TableInfo tableInfo)
        {

            // Needs a result with columns FeildName, Seed, IdentSeed and Increment; int.Parse
            // below throws if any is empty or non-numeric.
            string iden = "SELECT OBJECT_NAME = OBJECT_NAME(F.parent_object_id),[TableName] =F.parent_object_id,Component= F.identity_column_id,Increment = F.increment_value,Seed = F.seed_value,IdentSeed = F.last_value,FeildName=M.name FROM SYS.COLUMNS M WITH(NOLOCK) INNER JOIN SYS.identity_columns F WITH(NOLOCK) ON M.object_id = F.parent_object_id AND M.column_id = F.column_id WHERE  object_name(m.object_id) =:tableName";
            DataTable dtIden = this.GetDbHelperOracle().Query(iden, new OracleParameter("tableName", tableInfo.Nick)).Tables[0];

            this.IdentityTable = dtIden;
            lisFields.ForEach(delegate (FieldInfo feild)
            {
                dtIden.Rows.ForEach(delegate (DataRow _item)
                {
                    // Matching is by exact, case-sensitive column name.
                    if (feild.Name == _item["FeildName"].ToString())
                    {
                        feild.Identify = true;
                        feild.Identity = new Identity();
                        feild.Identity.Seed = int.Parse(_item["Seed"].ToString());
                        feild.Identity.IdentSeed = int.Parse(_item["IdentSeed"].ToString());
                        feild.Identity.Increment = int.Parse(_item["Increment"].ToString());
                    }
                    return false;
                });
            });
        }

        private DataSet GetDbFields(string dbName)
        {
            // Filters by table name, but InitTableInfo passes the database name here.
            return this.GetDbHelperOracle().Query("select * from user_tab_columns where  Table_name=:tableName", new OracleParameter("tableName", dbName));
        }

        private DbHelperOracle GetDbHelperOracle()
        {
            // Creates a new helper on each call; each query then opens and closes its own
            // connection.
            DbHelperOracle dbHelper = new DbHelperOracle(OracleDbInfomation.connnetString);
            return dbHelper;
        }

        /// <summary>
        /// 获取字段数据类型
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public override DbField2CSharpInfo GetFiledType(FieldInfo field)
        {
            DbField2CSharpInfo result = null;
            // Matching ignores case; a null DataType throws here.
            switch (field.DataType.ToLower())
            {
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
                        // Only the integer family keeps the identity flag; identity columns of
                        // other types lose it.
                        if (field.Identify)
                        {
                            result.IsIdentity = true;
                        }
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
                case "number":
                    {
                        result = this.GetValueByFILEDType("double");
                        break;
                    }
                // Any type not listed above is mapped to string.
                default:
                    {
                        result = this.GetValueByFILEDType("string");
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Returns long for a single-column identity primary key, fkint for an identity column with
        /// a key, and int otherwise.
        /// </summary>
        private DbField2CSharpInfo GetNumberByField(FieldInfo field)
        {
            FieldInfo fieldInfo = this.TempDataKeyTalbe.Media<FieldInfo>(delegate (DataRow _item)
            {
                return new FieldInfo()
                {
                    IsPrimaryKey =
                     _item.Field<int>("colorder") == 1
                     && _item.Field<int>("PK_COUNT") == 1
                     && (_item.Field<int?>("IsIdentity") == 1 == true ? Boolean.TrueString : Boolean.FalseString) == Boolean.TrueString
                     && _item.Field<string>("type") == field.DataType ? Boolean.TrueString : Boolean.FalseString,
                    ForeginKeyID = _item.Field<int>("FK_COUNT") >= 1 == true ? 1 : -1,
                    IsIdentity = (_item.Field<int?>("IsIdentity") == 1 == true ? Boolean.TrueString : Boolean.FalseString)
                };
            }, (fieldTemp) =>
            {
                return fieldTemp.IsPrimaryKey == Boolean.TrueString && fieldTemp.IsIdentity == Boolean.TrueString;
            });
            if (fieldInfo != null)
            {
                return this.GetValueByFILEDType("long");
            }

            if (field.PKTableName != null && field.IsIdentity == Boolean.TrueString)
            {
                return this.GetValueByFILEDType("fkint");
            }
            return this.GetValueByFILEDType("int");
        }


        public override string GetLocalSymbol(string fieldName)
        {
            // Both Replace calls look for the same double-quote; after the first one none are
            // left, so the second never changes anything.
            fieldName = fieldName.Replace("\"", "@_@");
            fieldName = fieldName.Replace("\"", "#_#");
            // Doubling each underscore keeps an original "_" apart from the markers added above,
            // for example "A_B" becomes "A__B".
            fieldName = fieldName.Replace("_", "__");
            return fieldName;
        }
        public override string GetLocalSqlField(string fieldName)
        {
            fieldName = this.GetLocalSymbol(fieldName);
            // Wraps the escaped name in square brackets.
            return "[" + fieldName + "]";
        }

        protected override void InitForeignKey(DbModels.FieldInfo fieldInfo, DatabaseInfo databaseInfo, TableInfo tableInfo)
        {

            this.TempDataKeyTalbe.Rows.ForEach(
                delegate (DataRow _item)
                {
                    // Marks the field as a foreign key when another table has a first column with
                    // the same name as this field.
                    if (_item.Field<int>("colorder") == 1
                        && _item.Field<string>("TableName") != tableInfo.Nick
                        && _item.Field<string>("NickName") == fieldInfo.Name)
                    {
                        // Uses the same 14-digit key as FieldKeyId, which overflows int when
                        // parsed.
                        fieldInfo.ForeginKeyID = int.Parse(databaseInfo.Id.ToString().PadLeft(2, '0')
                                            + tableInfo.TableKeyID.ToString().PadLeft(6, '0')
                                            + this.TempDatafiledTalbe.Select("TableName = '" + _item.Field<string>("TableName")  + "'")[0].Field<int>("TableKeyID").ToString().PadLeft(6, '0'));

                        // ValueObject holds the numeric key as text; the later foreign-key pass
                        // compares it with "db + flag + table" strings, so these entries never
                        // match there.
                        fieldInfo.ValueObject = fieldInfo.ForeginKeyID.ToString();
                    }
                    return false;
                }
            );
        }

        private static Dictionary<string, Func<byte[]>> NewMaps
        {
            get;
            set;
        }

        public override Dictionary<string, Func<byte[]>> GetAddNewMaps()
        {
            // With an empty base path, template files are read relative to the process working
            // directory when the delegate runs, not when the map is built.
            string baseuri="";
            // The map is built once per process and shared by all instances; the check is not
            // locked, so two first calls at once could both add and throw on a duplicate key.
            if (OracleDbInfomation.NewMaps == null)
            {
                OracleDbInfomation.NewMaps = base.GetAddNewMaps();

                OracleDbInfomation.NewMaps.Add("Add.cs", () =>
                {
                    // The bytes are UTF-8 without a BOM, so generated files start with no
                    // byte-order mark.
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
