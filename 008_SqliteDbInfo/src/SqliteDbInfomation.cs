using DbModels;
using DbModels.Connectoin;
using SOLVARIAUtils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace SqliteDbInfo
{
    public class SqliteDbInfomation : DbModels.DbInfoBase
    {
        DataTable sqlite_master;
        Dictionary<string, List<FieldInfo>> DicSaveForeginKey;
        public override string SqlParameter
        {
            get { return null; }
        }

        public override string DbTypeName
        {
            get { return null; }
        }

        public override ConnectoinBase GetConnecionInfo()
        {
            return null;
        }

        public override string[] GetDbNames(bool IsTestAfter)
        {
            return null;
        }


        public override FrameworkElement GetEditConnectionElement()
        {
            return null;
        }

        public override FrameworkElement GetIcon()
        {
            return null;
        }

        public override void InitDbs(Action InitDbAfter)
        {
            // The work runs on a separate task so the caller returns at once; anything touching UI
            // objects must go through Dispatcher.Invoke.
            Task task = new Task(() =>
            {
                Exception ex = null;
                Dispatcher.Invoke(() =>
                {
                });

                ex?.WriteToException();

            });
            task.Start();
        }

        public override bool TestConn()
        {
            return true;
        }

        protected override void InitTableInfo(string dbName)
        {
        }

        private DbHelperSQLite GetDbHelperSQLite()
        {
            DbHelperSQLite DbHelperSQLite = null;
            return DbHelperSQLite;
        }

        /// <summary>
        /// Appending "" turns null or DBNull cells into an empty string. The row must still have
        /// these column names, or the indexer throws.
        /// </summary>
        private TableInfo GetTableInfo(DatabaseInfo databaseInfo, DataRow row, TableTypes tableTypes)
        {
            TableInfo tableInfo = new TableInfo();
            tableInfo.OwnnerDatabase = databaseInfo;
            tableInfo.TableName = row["name"] + "";
            tableInfo.TableId = row["id"] + "";
            tableInfo.Comment = row["comment"] + "";
            tableInfo.TableType = tableTypes;
            tableInfo.CsharpName = tableInfo.TableName;

            return tableInfo;
        }

        private List<FieldInfo> GetListInfo(DatabaseInfo databaseInfo, TableInfo tableInfo)
        {
            var lis = new List<FieldInfo>();

            // String equality here is ordinal and case-sensitive. sqlite_master must be loaded
            // before this call. A table with no matching rows gives an empty list.
            foreach (DataRow row in sqlite_master.Rows.Cast<DataRow>().Where(item => item["tbl_name"] + "" == tableInfo.TableName))
            {
                var fieldInfo = new FieldInfo();
                fieldInfo.DbFieldName = row["sql"] + "";
                fieldInfo.DbFieldType = row["DataType"] + "";
                fieldInfo.Length = row["Length"].ObjToInt();
                // Any positive value counts as nullable; zero or negative does not.
                fieldInfo.IsNull = row["IsNull"].ObjToInt() > 0;
                fieldInfo.OwnerTableInfo = tableInfo;
                fieldInfo.CsharpName = fieldInfo.DbFieldName;
                fieldInfo.CommentString = row["Notes"] + "";
                lis.Add(fieldInfo);
            }

            return lis;
        }

        void InitForeign(string[] dbs)
        {

        }

        protected override void InitForeignKey(FieldInfo fieldInfo, DatabaseInfo databaseInfo, TableInfo tableInfo)
        {
        }

        void InitIdentityField(TableInfo tableInfo, List<FieldInfo> lisFields)
        {
        }

        public override DbField2CSharpInfo GetFiledType(DbModels.FieldInfo fieldInfo)
        {
            DbField2CSharpInfo aa = new DbField2CSharpInfo(typeof(byte), "AA");
            return aa;
        }

        public override string GetLocalSymbol(string fieldName)
        {

            // The nameof keys stay in step if FieldInfo properties are renamed. Names not listed
            // here fall back to the base class.
            switch (fieldName)
            {
                case nameof(FieldInfo.DbFieldName): return "Name";
                case nameof(FieldInfo.CsharpName): return "字段名";
                case nameof(FieldInfo.Length): return "AA";
                case nameof(FieldInfo.IsPrimaryKey): return "AA";
                case nameof(FieldInfo.IsIdentity): return "主键";
                case nameof(FieldInfo.IsNull): return "允许为空";
                case nameof(FieldInfo.IsForeignKey): return "外键";
                case nameof(FieldInfo.DefaultValue): return "缺省值";
                default:
                    break;
            }
            return base.GetLocalSymbol(fieldName);
        }
        public override string GetLocalSqlField(string fieldName)
        {

            switch (fieldName)
            {
                case nameof(FieldInfo.DbFieldName): return "Name";
                case nameof(FieldInfo.CsharpName): return "字段名";
                case nameof(FieldInfo.Length): return "AA";
                case nameof(FieldInfo.IsPrimaryKey): return "AA";
                case nameof(FieldInfo.IsIdentity): return "主键";
                case nameof(FieldInfo.IsNull): return "允许为空";
                case nameof(FieldInfo.IsForeignKey): return "外键";
                case nameof(FieldInfo.DefaultValue): return "缺省值";
                default:
                    break;
            }
            return base.GetLocalSqlField(fieldName);
        }

        /// <summary>
        /// This is static, so it is built on the first call and shared by every instance. Later
        /// calls return the same dictionary.
        /// </summary>
        private static Dictionary<string, Func<byte[]>> NewMaps { get; set; }

        public override Dictionary<string, Func<byte[]>> GetAddNewMaps()
        {

            if (NewMaps == null)
            {
                // A pack URI in this form names a resource compiled into that assembly, and the
                // {0} slot is filled with the resource name.
                string baseuri = "pack://application:,,,/DbInfo.SqlServer;component/{0}";

                NewMaps = new Dictionary<string, Func<byte[]>>();
                // Each lambda reads its bytes only when invoked, on every call. A repeated key
                // would make Add throw.
                NewMaps.Add("SP", () => GetStreamByteBaseUri(baseuri, "Procedure.SP"));
                NewMaps.Add("FUN", () => GetStreamByteBaseUri(baseuri, "Procedure.FUN"));
            }

            return NewMaps;
        }
    }
}
