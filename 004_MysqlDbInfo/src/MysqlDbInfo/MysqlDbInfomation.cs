using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MySql.Data.MySqlClient;
using System.Data;
using SOLVARIAUtils;
using DbModels;
using DbModels.Connectoin;
using System.Runtime.Remoting.Contexts;
using System.Windows;
using System.Windows.Controls;

namespace MysqlDbInfo
{
    /// <summary>
    /// MySQL provider: reads schemas, tables, columns and key links from information_schema through
    /// the helper registered for DbType.
    /// </summary>
    public class MysqlDbInfomation: DbInfoBase
    {
        private DataTable foreignDataTable { get;  set; }
        #region 取库信息
        public override void InitDbs(Action InitDbAfter)
        {
           
            // Clear runs on the calling thread before the query starts, and the rows are filled
            // later on a pool thread.
            tbReader.Clear();
            Task.Run(() =>
             {

                 string[] Dbs = GetDbNames(false);

                 tbReader.Columns.Add("dbName");
                 tbReader.Columns.Add("text");
                 foreach (string item in Dbs)
                 {
                     tbReader.Rows.Add(item, item);
                 }


                 // The foreign-key table is built before the callback runs, so InitDbAfter can
                 // rely on it.
                 InitForeignTable(Dbs);
                 // Called on a thread-pool thread, so a caller that touches WPF controls must
                 // marshal to the UI dispatcher.
                 InitDbAfter();
             });
        }
        public override string[] GetDbNames(bool IsTestAfter)
        {
            // One row per schema; the result is an empty array when no schema is visible.
            var rs = GetDbhelperMysql().Query("SELECT schema_name FROM information_schema.schemata");

            int len = rs.Tables[0].Rows.Count;
            string[] str = new string[len];
            for (int i = 0; i < len; i++)
            {
                string value = rs.Tables[0].Rows[i]["schema_name"].ToString();
                str[i] = value;
            }
            return str;

        }
        #endregion

        protected override void InitTableInfo(string dbName)
        {
            // The schema name is escaped into the literal, and null is treated as an empty name.
            var tbs = GetDbhelperMysql().Query("SELECT table_name,table_type,engine,table_comment FROM information_schema.tables where table_schema ='" + MySqlHelper.EscapeString(dbName ?? string.Empty) + "'");
            if (tbs != null && tbs.Tables[0].Rows.Count > 0)
            {
                DatabaseInfo databaseinfo = DatabaseInfo.GetDatabaseInfo(dbName, this.DbType);
                // Columns for the whole schema are fetched once and matched to tables in memory
                // rather than queried per table.
                var dataSet = GetDbFields(dbName);
                var pkinfo = from x in tbs.Tables[0].AsEnumerable()
                             select new
                             {
                                 row = x,
                                 keys = from y in dataSet.Tables[0].AsEnumerable()
                                        where y.Field<string>("table_name") == x.Field<string>("table_name")
                                        select new
                                        {
                                            pkcol = y.Field<string>("column_name")
                                        }
                             };

                #region 表、视图、表索引信息
                foreach (var item in pkinfo)
                {
                    DataRow row = item.row;
                    var pKlist = item.keys.Select((a1) => { return a1.pkcol; }).ToList();
                    TableInfo tableInfo = GetTableInfo(databaseinfo, row, TableTypes.Table);
                    // ToList forces the deferred Select; without it the Sql_IsPrimaryKey
                    // assignments never run.
                    var mm=tableInfo.FieldInfos.Where(q=>pKlist.Contains(q.Sql_ColumnName)).Select((arg)=>
                    {
                        arg.Sql_IsPrimaryKey = true;
                        return arg;
                    }).ToList();
                    #region 字段信息
                    InitForeignTableMap(tableInfo);
                    #endregion
                }
                
                #endregion
            }

        }

        private TableInfo GetTableInfo(DatabaseInfo databaseInfo, DataRow row, TableTypes tableTypes)
        {
            TableInfo tableInfo = TableInfo.GetTableInfo(databaseInfo, row.Field<string>("table_name"), row.Field<string>("table_comment"), tableTypes);
            switch (tableTypes)
            {
                case TableTypes.Table:
                    // Dictionary.Add throws on a repeated table or view name. Other table types
                    // are returned but not registered.
                    databaseInfo.Tables.Add(tableInfo.Name, tableInfo);
                    break;
                case TableTypes.View:
                    databaseInfo.Views.Add(tableInfo.Name, tableInfo);
                    break;
            }
            return tableInfo;
        }



        private DataSet GetDbFields(string dbName)
        {
            // "where 1=1" lets the optional schema filter start with "and". A null or empty dbName
            // returns the columns of every schema.
            var rs = GetDbhelperMysql().Query("select * from information_schema.Columns where 1=1 " + (((dbName != null && dbName.Length > 0) ? " and TABLE_SCHEMA='" + MySqlHelper.EscapeString(dbName) + "'" : "")));

            return rs;
        }

        #region 表字段信息
        private List<FieldInfo> GetListInfo(DatabaseInfo databaseInfo,TableInfo tableInfo)
        {
            // Returns null, not an empty list, when there is no table or the table has no fields.
            if (tableInfo == null || tableInfo.FieldInfos.Count <= 0) return null;

            #region 字段内容url链接
            InitForeignKey(tableInfo);
            foreach (var item in tableInfo.FieldInfos)
            {
                InitForeignKey(item,databaseInfo,tableInfo);
            }
            return tableInfo.FieldInfos;
            #endregion
        }

        #endregion

        private DbHelper.DbHelperMySQL GetDbhelperMysql()
        {
            // Throws InvalidCastException if the registered document or its helper is not the
            // MySQL implementation.
            ConnectionBaseImp connectionBase=(ConnectionBaseImp)InstanceManager.Instance.DbDocuments[DbType];
            var dbhelp = connectionBase.GetDbhelper();
            return (DbHelper.DbHelperMySQL)dbhelp;
        }

        #region 主外键表
        private void InitForeignTable(string[] Dbs)
        {
            // Replaced on every call; it stays empty with its four columns when no references
            // exist.
            foreignDataTable = new DataTable();
            foreignDataTable.Columns.Add("TABLE_NAME", typeof(string));
            foreignDataTable.Columns.Add("COLUMN_NAME", typeof(string));
            foreignDataTable.Columns.Add("REFERENCED_TABLE_NAME", typeof(string));
            foreignDataTable.Columns.Add("REFERENCED_COLUMN_NAME", typeof(string));
            string sql = "select"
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
               // Keeps only rows whose REFERENCED_TABLE_NAME equals one of the names in Dbs; the
               // query itself spans all schemas.
               var dynamicLinqs = from r1 in rs.Tables[0].AsEnumerable()
                          where Dbs.Contains((string)r1["REFERENCED_TABLE_NAME"])
                          select new
                          {
                              TABLE_NAME = (string)r1["TABLE_NAME"],
                              COLUMN_NAME = (string)r1["COLUMN_NAME"],
                              REFERENCED_TABLE_NAME = (string)r1["REFERENCED_TABLE_NAME"],
                              REFERENCED_COLUMN_NAME = (string)r1["REFERENCED_COLUMN_NAME"]
                          };
                dynamicLinqs.ToList().ForEach((a) =>
                {
                    var row = foreignDataTable.NewRow();
                    row.SetField("TABLE_NAME", a.TABLE_NAME);
                    row.SetField("COLUMN_NAME", a.COLUMN_NAME);
                    row.SetField("REFERENCED_TABLE_NAME", a.REFERENCED_TABLE_NAME);
                    row.SetField("REFERENCED_COLUMN_NAME", a.REFERENCED_COLUMN_NAME);
                    foreignDataTable.Rows.Add(row);
                });

            }
        }

        protected override void InitForeignKey(FieldInfo fieldInfo, DatabaseInfo databaseInfo, TableInfo tableInfo)
        {

            if (fieldInfo == null) return;

            // Needs foreignDataTable from InitForeignTable and a set RelationTableInfo. Matches
            // key rows from this table that point at the field's related table.
            var ex1 = foreignDataTable.AsEnumerable().Where((item) =>
            {
                return item.Field<string>("REFERENCED_TABLE_NAME") == fieldInfo.RelationTableInfo.TableName && item.Field<string>("TABLE_NAME") == tableInfo.TableName;
            }
            );
            if (ex1 != null && ex1.Any())
            {
                // The list is reset only when a match exists; otherwise the previous
                // Sql_Foreignkey value stays.
                fieldInfo.Sql_Foreignkey = new List<ForeignkeyModel>();
                var ex2 = from e in ex1
                          select new
                          {
                              fgKeyInfo = e,
                              fieldInfo1 = from w in fieldInfo.RelationTableInfo.FieldInfos
                                           where w.Sql_ColumnName == e.Field<string>("COLUMN_NAME")
                                           select new
                                           {
                                               fg = w
                                           }
                          };

                var _ = from x in ex2
                        select new
                        {
                            fgKeyInfo1 = x.fgKeyInfo,
                            fieldInfo1 = x.fieldInfo1,
                            rd = tableInfo.FieldInfos.Where((a) =>
                            {
                                return a.Sql_ColumnName == x.fgKeyInfo.Field<string>("COLUMN_NAME");
                            }).FirstOrDefault()

                        };

                if (_ != null)
                {
                    _.ToList().ForEach((r) =>
                    {
                        if (r.rd != null)
                        {
                            ForeignkeyModel  foreignkeyModel = new ForeignkeyModel(fieldInfo.RelationTableInfo, this,r);
                            fieldInfo.Sql_Foreignkey.Add(foreignkeyModel);
                        }
                    });

                }
            }
        }

        #endregion



        public override DbField2CSharpInfo GetFiledType(FieldInfo fileinfo)
        {

            // The type mapping is keyed by DbTypeName, "MysqlDb".
            return Field2cSharpInfo.GetDbField2CSharpInfo(DbTypeName, fileinfo.Sql_DataType, fileinfo.IsNullable, fileinfo.Type_CSharp);
        }

        #region mysql连接获取
        public override bool TestConn()
        {
            // Always reports success without opening a connection.
            return true;
        }
        #endregion



        #region 基本信息
        public override ConnectoinBase GetConnecionInfo()
        {
            ConnctionMysql connctionMysql = new ConnctionMysql(ConnecitonName);
            return connctionMysql;
        }

        public override FrameworkElement GetEditConnectionElement()
        {
            return new ConnectionEelement();

        }

        public override FrameworkElement GetIcon()
        {
            // Returns an Image with no Source set.
            return new Image();
        }
        public override string DbTypeName
        {
            get
            {
                return "MysqlDb";
            }
        }

        /// <summary>
        /// Placeholder prefix used for parameters in generated SQL.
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
            // Returns the name unchanged, with no backtick quoting.
            return fieldName;
        }

        /// <summary>
        /// 取得组合的本地字符
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public override string GetLocalSqlField(string fieldName)
        {
            return fieldName;
        }


        #endregion

        #endregion

        #region 数据转义操作

        /// <summary>
        /// Static, so all instances share the map and it is built only on the first call.
        /// </summary>
        private static Dictionary<string, Func<byte[]>> NewMaps { get; set; }

        public override Dictionary<string, Func<byte[]>> GetAddNewMaps()
        {
            // Only the first call registers this instance in DbDocuments under DbTypeName; later
            // calls return the cached map.
            if (NewMaps == null)
            {

                string baseuri = "pack://application:,,,/MysqlDbInfomation";
                ImageResourceManager imageResourceManager = new ImageResourceManager(new Dictionary<string, Func<byte[]>>());
                // The lambda defers reading the PNG from the MysqlDbInfomation assembly until the
                // icon is requested.
                imageResourceManager.AddResourcefunc("MysqlDb.Icon", () => { return ResourcesReader.GetResUri(baseuri + "/img/MysqlDb.png"); });
                NewMaps = imageResourceManager.NameMaps;
                InstanceManager.Instance.DbDocuments.Add(DbTypeName, this);
               
            }

            return NewMaps;
        }
        #endregion

    }
}
