/*
 * Backs the dialog that tests and saves a database connection. The caller supplies Model and
 * DbInfo before the window opens. OnViewLoaded reads Model, takes OrgModel from its JSON form,
 * builds the editor UI for the connection type and decides from Title whether this is an edit.
 * Testing fills ObsDbs with the database names that SetConnectoin reports. Confirming tests again
 * and, for titles that do not mark an edit, swaps the connection into DbInfoBase.Conns and
 * registers an AdapterInfo in the shared DbInfoBase.Adapters. It then sorts Adapters and closes
 * with an OK result.
 */
using CodingUtils;
using DbModels;
using DbModels.Connectoin;
using LYPUtils;
using LYPUtils.Extends;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Policy;
using System.Windows;

namespace CodeGeneration.ViewModels
{
    using MysqlConnectoin = DbModels.Connectoin.Mysql;
    using SqlserverConnectoin = DbModels.Connectoin.SqlConnectionInfo;
    using OracleConnectoin = DbModels.Connectoin.OracleConnectionInfo;
    using MysqlDbInfo = MysqlDbInfo.MysqlDbInfomation;
    using SqlserverDbInfo = SqlServerDbInfo.SqlServerDbInfomation;
    using OracleDbInfo = OracleDbInfo.OracleDbInfomation;
    using SqliteDbInfo = SqliteDbInfo.SqliteDbInfomation;

    partial class ConnManagerWinViewModel : WindowBindBase
    {
        private string title;
        private DbInfoBase _DbInfo;
        private bool _IsModify;
        private ConnectoinBase model;
        private ConnectoinBase orgModel;

        private FrameworkElement _ModifyUI;
        private ObservableCollection<string> obsDbs;
        private DelegateCommand<string> _CmdTestConn;
        private string DbAllName;
        private DelegateCommand _Confirm;

        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                title = value;
            }
        }

        protected override void OnViewClosing()
        {
            // DbInfo is dropped on close, so it must be set again before either command runs on
            // the next opening.
            this.DbInfo = null;
        }

        internal DbInfoBase DbInfo
        {
            get
            {
                return _DbInfo;
            }

            set
            {
                _DbInfo = value;

            }
        }

        protected override void OnViewLoaded()
        {
            ObsDbs = new ObservableCollection<string>();
            // Read runs before OrgModel is taken, so OrgModel holds the loaded values that
            // ExecuteConfirm later looks up in DbInfoBase.Conns.
            this.Model.Read();
            this.OrgModel = Model.ToJsonStr().ToObject<ConnectoinBase>();
            IsModify = CheckState(this.Title);
            ModifyUI = ConnectoinBase.GetUI(Model);
            // The DataContext is assigned on Loaded, once the element returned by GetUI has
            // loaded.
            ModifyUI.Loaded += new RoutedEventHandler((o, s) =>
            {
                ModifyUI.DataContext = Model;
            });
        }

        public bool IsModify
        {
            get
            {
                return _IsModify;
            }

            set
            {
                _IsModify = value;
            }
        }

        ConnectoinBase OrgModel
        {
            get
            {
                return orgModel;
            }

            set
            {
                orgModel = value;
            }
        }

        public ConnectoinBase Model
        {
            get
            {
                return model;
            }

            set
            {
                model = value;
            }
        }

        public FrameworkElement ModifyUI
        {
            get
            {
                return _ModifyUI;
            }

            set
            {
                _ModifyUI = value;
            }
        }

        public ObservableCollection<string> ObsDbs
        {
            get
            {
                return obsDbs;
            }

            set
            {
                obsDbs = value;
            }
        }

        public DelegateCommand<string> CmdTestConn =>
            _CmdTestConn ?? (_CmdTestConn = new DelegateCommand<string>(ExecuteCmdTestConn));

        void ExecuteCmdTestConn(string param)
        {
            // The database names come back through dbName. They replace ObsDbs only when non-null,
            // so a null result keeps the previous list.
            bool isConn = DbInfo.SetConnectoin(this.Model,out var dbName,out var st).TestConnectoin();
            if (dbName != null)
                ObsDbs = new ObservableCollection<string>(dbName);
            if (isConn)
                MessageBox.Show("连接成功");
            else MessageBox.Show("连接失败");
        }

        public DelegateCommand CmdConfirm =>
            _Confirm ?? (_Confirm = new DelegateCommand(ExecuteConfirm));

        void ExecuteConfirm()
        {
            var info = Model;
            // A failed test stops here, before Conns or Adapters are touched.
            if (!DbInfo.SetConnectoin(this.Model,out var d,out var set).TestConnectoin())
            {
                MessageBox.Show("连接失败,请检查参数!");
                return;
            }
            bool cds = CheckState(this.Title);
            if (!cds)
            {
                // If the original is a SQL Server connection whose DbName equals DbAllName, its
                // name is cleared to an empty string.
                var con = this.OrgModel as SqlserverConnectoin;
                if (con != null && con.DbName != null && con.DbName.Equals(DbAllName))
                    con.DbName = "";
                // When DbInfo is not bound to the original, the original is replaced at its own
                // position. For example, Conns [A, Org, C] finds Org at index 1 and becomes [A,
                // Model, C].
                if (!DbInfo.Conn.Equals(this.OrgModel))
                {
                    if (DbInfoBase.Conns.Contains(this.OrgModel))
                    {
                        int index = DbInfoBase.Conns.IndexOf(this.OrgModel);
                        DbInfoBase.Conns.RemoveAt(index);
                        DbInfoBase.Conns.Insert(index, Model);
                    }
                }
                NewModel(out var adapterInfo,out var dbInfo);
                if (info is SqlserverConnectoin)
                {
                    SqlserverDbInfo infos = dbInfo as SqlserverDbInfo;
                    // For SQL Server the shared Adapters list is replaced by one holding only a
                    // NoneDbInfo adapter for this connection. The database named in the connection
                    // is then created if the server lacks it.
                    DbInfoBase.Adapters = new System.Collections.ObjectModel.ObservableCollection<AdapterInfo>()
                    {
                        new AdapterInfo(info, new NoneDbInfo()),
                    };
                    var curdInfo = info as SqlserverConnectoin;
                    var curd = infos.IsExitsDatabase(curdInfo.DbName);
                    if (!curd)
                    {
                        infos.CreateDatabase(curdInfo.DbName);

                    }
                }
                // Contains relies on AdapterInfo equality to keep out a second entry for the same
                // adapter.
                if (!DbInfoBase.Adapters.Contains(adapterInfo))
                    DbInfoBase.Adapters.Add(adapterInfo);
                
            }
            // This also runs for edit titles. Adapters is replaced by SortToNew's result, which
            // compares entries by their ToString text.
            DbInfoBase.Adapters = DbInfoBase.Adapters.SortToNew((f1, f2) => f1.ToString().CompareTo(f2.ToString()), true);
            MessageBox.Show("已注册到DbInfoBase，可能需要重新启动应用程序");
            this.CloseWinByOk();
        }

        void NewModel(out AdapterInfo adapterInfo, out DbInfoBase dbInfo)
        {
            // Only MySQL and SQL Server set dbInfo. Oracle and SQLite leave it null, and any other
            // connection type leaves both outputs at their defaults.
            adapterInfo = default;
            dbInfo = default;
            var con = this.Model;
            if (con is MysqlConnectoin)
            {
                adapterInfo = new AdapterInfo(this.Model, new MysqlDbInfo());
                dbInfo = adapterInfo.DbInfoBase;
            }
            else if (con is SqlserverConnectoin)
            {
                adapterInfo = new AdapterInfo(this.Model, new SqlserverDbInfo());
                dbInfo = adapterInfo.DbInfoBase;
            }
            else if (con is OracleConnectoin)
                adapterInfo = new AdapterInfo(this.Model, new OracleDbInfo());
            else if (con is SqliteConnectoin)
                adapterInfo = new AdapterInfo(this.Model, new SqliteDbInfo());
        }

        /// <summary>
        /// 连接对话框
        /// </summary>
        internal Window ConnManager { get; set; }

        /// <summary>
        /// 可编辑连接参数
        /// </summary>
        public bool IsEdit { get; set; }

        /// <summary>
        /// 未登录时云相关的选项不可用
        /// </summary>
        public bool IsYunDisable { get; set; }

        /// <summary>
        /// 菜单上选择的数据库类型
        /// </summary>
        public DbInfoBase CurrentMenuItemInfo { get; set; }

        /// <summary>
        /// 标题为修改时是修改已有的连接，否则是添加
        /// </summary>
        bool CheckState(string title)
        {
            // Example: a title containing 修改 returns true; null or any other title returns false.
            return title != null && title.Contains("修改");
        }
    }
}
