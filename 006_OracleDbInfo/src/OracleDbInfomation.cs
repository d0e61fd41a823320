using DbModels;
using DbModels.Connectoin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace OracleDbInfo
{
    public partial class OracleDbInfomation : DbInfoBase
    {
        /// <summary>
        /// 引用字段名称
        /// </summary>
        Dictionary<string, List<FieldInfo>> DicSaveForeginKey = new Dictionary<string, List<FieldInfo>>();
        /// <summary>
        /// Builds one tree node per database name on worker tasks, then resolves foreign keys once
        /// all tasks finish and calls InitDbAfter.
        /// </summary>
        public override void InitDbs(Action InitDbAfter)
        {
            string[] Dbs = this.GetDbNames(false);

            List<Task> ManyTask = new List<Task>();
            foreach (string dbName in Dbs)
            {
                ManyTask.Add(Task.Factory.StartNew(delegate ()
                {
                    // Several tasks may add to dbInfo.Tables at the same time; the shown code
                    // takes no lock around this.
                    this.dbInfo.Tables.Add(new DatabaseInfo.TableInfos()
                    {
                        PKKeyGroup = this.DbOwnner + TableSplitFlag + dbName,
                        DataContent = Ico_Database,
                        Name = dbName,
                        SetName = dbName,
                        Nick = dbName,
                        TableType = TableTypes.Database,
                        templateInfo = currTempl
                    });
                    this.InitTableInfo(dbName);
                }));
            }
            // Foreign-key resolution must wait until every table is loaded, because it looks up
            // target tables by name across the whole tree.
            Task.Factory.ContinueWhenAll(ManyTask.ToArray(), delegate (Task[] tasks)
            {
                this.InitForeignKey();
                if (InitDbAfter != null)
                {
                    InitDbAfter();
                }
            });
        }

        private void InitForeignKey()
        {
            // Replaces each recorded foreign-key field's ValueObject, which holds "db +
            // TableSplitFlag + table", with the target table's TableKeyID.
            this.DicSaveForeginKey.ForEach(delegate (string dbName, List<FieldInfo> lisFields)
            {
                // Find returns null when no database matches, and reading .dInfo on it would then
                // throw before the null check below.
                DatabaseInfo databaseInfo = this.DbInfo.Find((editItem) =>
                {
                    return editItem.dInfo.Name == dbName;
                }).dInfo;
                if (databaseInfo != null)
                {
                    lisFields.ForEach(delegate (FieldInfo _item)
                    {
                        TableInfo _tableInfo = databaseInfo.Tables.Find((_editItem) =>
                        {
                            return (string.Format("{0}{1}{2}", _editItem.DbName, this.TableSplitFlag, _editItem.Nick)) == _item.ValueObject.ToString();
                        });
                        if (_tableInfo != null)
                        {
                            _item.ForeginKeyID = _tableInfo.TableKeyID;
                            _item.ValueObject = _tableInfo.TableKeyID;
                        }
                    });
                }
            });
        }

        public override string DbTypeName
        {
            get { return "Oracle"; }
        }

        public override string SqlParameter
        {
            get
            {

                // Always returns an empty string.
                return "";
            }
        }

        public override ConnectoinBase GetConnecionInfo()
        {
            OracleConnectionInfo oracleConnectoinInfo = tempConnectionInfo as OracleConnectionInfo;


            return oracleConnectoinInfo;
        }

        public override string[] GetDbNames(bool IsTestAfter)
        {
            // The only database name is "ORACLE", so the tree gets one database node, and that
            // name is also passed on as the owner in queries.
            return new string[] { this.DbTypeName.ToUpper() };
        }

        public override System.Windows.FrameworkElement GetEditConnectionElement()
        {
            ConnectionEelement editElement = new ConnectionEelement();
            // Edits tempConnectionInfo directly through binding, so changes apply before any save
            // or cancel.
            editElement.DataContext = tempConnectionInfo;
            return editElement;
        }

        public override FrameworkElement GetIcon()
        {
            return null;
        }

        public override bool TestConn()
        {
            DbHelperOracle dbHelperOracle = this.GetDbHelperOracle();
            // Always reports success, because TestConnection does not contact the server.
            return dbHelperOracle.TestConnection();
        }
    }
}
