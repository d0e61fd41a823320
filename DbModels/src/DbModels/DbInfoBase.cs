using DbModels.Applications;
using DbModels.Connectoin;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace DbModels
{
    /// <summary>
    /// Base for database adapters: subclasses supply the queries and symbols for one database type,
    /// and this class handles ordering the database list and filling in foreign keys.
    /// </summary>
    public abstract class DbInfoBase : TreeBase
    {
        /// <summary>
        /// 是否正在初始化数据库
        /// </summary>
        [JsonIgnore]
        public bool IsBusyInitDb = true;

        /// <summary>
        /// 是否正在读取：打开连接时置位，读取结束时随IsBusyInitDb清除
        /// </summary>
        [JsonIgnore]
        public bool IsBusy
        {
            get { return _IsBusy && IsBusyInitDb; }
            set { _IsBusy = IsBusyInitDb = value; }
        }

        private bool _IsBusy;

        /// <summary>
        /// Implementations are expected to call InitDb with the database names; the callback runs
        /// after every database has been read.
        /// </summary>
        public abstract void InitDbs(System.Action InitDbAfter);

        /// <summary>
        /// 查询数据库下所有的数据表控制传输，以及视图
        /// </summary>
        /// <param name="dbname"></param>
        /// <returns></returns>
        protected abstract void InitTableInfo(string dbname);

        /// <summary>
        /// 获取字段类型
        /// </summary>
        /// <param name="fieldInfo"></param>
        /// <returns></returns>
        public abstract DbField2CSharpInfo GetFiledType(FieldInfo fieldInfo);

        /// <summary>
        /// 测试连接
        /// </summary>
        public abstract bool TestConn();

        /// <summary>
        /// 获取所有数据库名称
        /// </summary>
        public abstract string[] GetDbNames(bool IsTestAfter);

        /// <summary>
        /// 获取或生成连接信息类
        /// </summary>
        /// <returns></returns>
        public abstract ConnectoinBase GetConnecionInfo();

        /// <summary>
        /// 获取编辑数据库连接窗体
        /// </summary>
        /// <returns></returns>
        public abstract FrameworkElement GetEditConnectionElement();

        /// <summary>
        /// 获取数据库图标
        /// </summary>
        /// <returns></returns>
        public abstract FrameworkElement GetIcon();

        /// <summary>
        /// 获取数据库对应的参数化标识
        /// </summary>
        public abstract string SqlParameter { get; }
        /// <summary>
        ///  获取localdb下的Symbol符号
        /// </summary>
        /// <returns></returns>
        public abstract string GetLocalSymbol(string fieldName);
        /// <summary>获取localdb下的Sql符号
        /// 
        /// </summary>
        /// <returns></returns>
        public abstract string GetLocalSqlField(string fieldName);
        /// <summary>
        /// Display name of the database type.
        /// </summary>
        public abstract string DbTypeName { get; }
        /// <summary>
        /// 生成时初始化此字段的外键
        /// </summary>
        /// <param name="fieldInfo"></param>
        /// <param name="databaseInfo"></param>
        /// <param name="tableInfo"></param>
        protected abstract void InitForeignKey(FieldInfo fieldInfo,
            DatabaseInfo databaseInfo,
            TableInfo tableInfo);

        /// <summary>
        /// 获取添加的默认字段映射
        /// </summary>
        /// <returns></returns>
        public abstract Dictionary<string, Func<byte[]>> GetAddNewMaps();

        /// <summary>
        /// 数据库列表初始化
        /// </summary>
        /// <param name="dbs"></param>
        protected void InitDb(string[] dbs, System.Action InitDbAfter)
        {
            // The first database is loaded synchronously on the calling thread; the rest are
            // loaded in the background only when reading all databases is enabled.
            IsBusyInitDb = true;
            // Without a callback the wait below still runs, so the busy flag is cleared too.
            InitDbAfter = InitDbAfter ?? (() => { });
            InitTableInfo(dbs[0]);
            AddDbToAdapter(AdapterInfoMation.DatabaseInfo);
            // The Progress is created on the current thread, so each report is posted back to
            // that thread's context before AddDbToAdapter runs.
            var progress = new Progress<object>((m) => AddDbToAdapter((DatabaseInfo)m));
            GlobalContext.GlobalDisPatcher.Invoke(new Action(() =>
            {
                int dbCount = 1;
                if (SettingConfig.Instance.ConnectionSetting.IsReadAllDbsGenerator)
                {
                    dbCount = dbs.Length;
                    // One task reads the other databases in turn, so each report carries the
                    // DatabaseInfo that InitTableInfo has just filled.
                    GlobalContext.TaskFactory.StartNew(new Action(() =>
                    {
                        // Starts at index 1 because index 0 was already loaded above.
                        for (int index = 1; index < dbs.Length; index++)
                        {
                            InitTableInfo(dbs[index]);
                            ((IProgress<object>)progress).Report(AdapterInfoMation.DatabaseInfo);
                        }
                    }));
                }
                if (InitDbAfter != null)
                {
                    GlobalContext.TaskFactory.StartNew(new Action(() =>
                    {
                        while (AdapterInfoMation.DbAllInfos.Count != dbCount) GlobalContext.GlobalDisPatcher.Invoke(new Action(() => { }), System.Windows.Threading.DispatcherPriority.SystemIdle);

                        // The wait loop above yields to the dispatcher at idle priority until
                        // the list count reaches the expected total.
                        InitDbAfter();
                        IsBusyInitDb = false;
                    }));
                }
            }), System.Windows.Threading.DispatcherPriority.SystemIdle);
        }

        /// <summary>
        /// 顺序排序
        /// </summary>
        /// <param name="databaseInfo"></param>
        private void Order(DatabaseInfo databaseInfo)
        {
            // Tables are sorted by TableName within each table type only when ordering is
            // enabled, and only for the first database entry with the same name.
            if (SettingConfig.Instance.ConnectionSetting.IsOrder)
            {
                var item = AdapterInfoMation.DbAllInfos.FirstOrDefault(a => a.DbName == databaseInfo.DbName);
                if (item != null)
                {
                    foreach (var tableType in item.ObsTableTypes)
                    {
                        tableType.ObsTables = new System.Collections.ObjectModel.ObservableCollection<TableInfo>(tableType.ObsTables.OrderBy(a => a.TableName));
                    }
                }
            }
        }

        /// <summary>
        /// 初始化主键和索引
        /// </summary>
        /// <param name="databaseInfo"></param>
        private void InitPrimayKeyAndKeyIndex(DatabaseInfo databaseInfo)
        {
            // Foreign keys are resolved on the UI thread because adapters may touch bound objects.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                foreach (TableInfo tableitem in databaseInfo.LisTableInfos)
                {
                    foreach (FieldInfo fieldinfo in tableitem.LisFields)
                    {
                        this.InitForeignKey(fieldinfo, databaseInfo, tableitem);
                    }
                }
            }));
        }

        /// <summary>
        /// 检查数据库连接
        /// </summary>
        protected void CheckIsOpened()
        {
            if (!this.TestConn()) throw new ArgumentException("无法连接不到目标数据库！");
        }

        /// <summary>
        /// 向列表添加数据表
        /// </summary>
        /// <param name="databaseInfo"></param>
        protected void AddDbToAdapter(DatabaseInfo databaseInfo)
        {
            // The order matters: the database is added, then sorted, then has its foreign keys
            // filled in, and last the remembered foreign keys are restored. All of it runs on the
            // UI thread, where the bound collections must change.
            GlobalContext.GlobalDisPatcher.Invoke(new Action(() =>
            {
                databaseInfo.Base = this;
                AdapterInfoMation.DbAllInfos.Add(databaseInfo);
                Order(databaseInfo);
                InitPrimayKeyAndKeyIndex(databaseInfo);
                SaveLastForeignKeyHelper.InitForeignKeys(databaseInfo, AdapterInfoMation);
            }));
        }

        /// <summary>
        /// 拷贝连接信息
        /// </summary>
        /// <returns></returns>
        protected ConnectoinBase CopyConnectoinBaseNotDatabase()
        {
            // The copy has its database name cleared so it can connect at server level; the
            // current connection settings are saved as a side effect.
            ConnectoinBase srcConnectionBase = AdapterInfoMation.Connectoin.Clone();
            srcConnectionBase.DbName = string.Empty;
            SettingConfig.Instance.ConnectionSetting.SaveConnect();
            return srcConnectionBase;
        }
        /// <summary>
        /// 名称：连接的名称，没有名称时为数据库类型和地址
        /// </summary>
        public string Name
        {
            get
            {
                var connectoin = AdapterInfoMation?.Connectoin;
                return string.IsNullOrEmpty(connectoin?.Name) ? (DbTypeName + " " + connectoin?.Host).Trim() : connectoin.Name;
            }
        }

        /// <summary>
        /// 图标
        /// </summary>
        public FrameworkElement Icon
        {
            get { return GetIcon(); }
        }

        /// <summary>
        /// 读取连接的数据库
        /// </summary>
        public bool GetDbData()
        {
            return AdapterInfoMation.InitDbs();
        }

        /// <summary>
        /// 同类型的新读取类
        /// </summary>
        public DbInfoBase Clone()
        {
            return (DbInfoBase)Activator.CreateInstance(GetType());
        }

        /// <summary>
        /// 本次运行中在连接对话框里注册的连接
        /// </summary>
        public static ObservableCollection<ConnectoinBase> Conns { get; set; } = new ObservableCollection<ConnectoinBase>();

        /// <summary>
        /// 本次运行中在连接对话框里注册的适配器
        /// </summary>
        public static ObservableCollection<AdapterInfo> Adapters { get; set; } = new ObservableCollection<AdapterInfo>();

        /// <summary>
        /// 当前的连接
        /// </summary>
        public ConnectoinBase Conn
        {
            get { return GetConnecionInfo(); }
        }

        /// <summary>
        /// 以connectoin为读取的连接，取它的数据库名，取不到时为null，error为原因
        /// </summary>
        public DbInfoBase SetConnectoin(ConnectoinBase connectoin, out string[] dbNames, out string error)
        {
            if (AdapterInfoMation == null)
                new AdapterInfo(connectoin, this);
            else
                AdapterInfoMation.Connectoin = connectoin;
            dbNames = null;
            error = null;
            try
            {
                dbNames = GetDbNames(true);
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return this;
        }

        /// <summary>
        /// 测试连接
        /// </summary>
        public bool TestConnectoin()
        {
            return TestConn();
        }

        #region 配置    
        /// <summary>
        /// 适配器信息
        /// </summary>
        /// <returns></returns>
        public AdapterInfo AdapterInfoMation
        {
            get
            {
                return _AdapterInfoMation;
            }
            set
            {
                _AdapterInfoMation = value;
            }
        }
        private AdapterInfo _AdapterInfoMation = null;

        #endregion
    }
}
