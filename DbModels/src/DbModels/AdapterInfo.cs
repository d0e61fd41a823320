/*
 * Models one saved database connection as a tree node, pairing a ConnectoinBase with a DbInfoBase
 * reader and holding the databases that reader loads. InitDbs claims the busy flag and starts a
 * background task. That task reuses or creates the reader, links it back to this adapter and
 * clears DbAllInfos on the UI thread before the reader fills it again. IsBusy is mirrored into the
 * reader whenever one is attached. The connection, Id, NameSpace and DbVersion are serialized; the
 * reader, the loaded databases and the UI flags are marked JsonIgnore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DbModels
{
    using System.Collections.ObjectModel;
    using DbModels.Connectoin;
    using Newtonsoft.Json;

    public class AdapterInfo : TreeBase
    {
        private ConnectoinBase _Connectoin;

        private string _NameSpace;

        private bool _IsBusy;

        /// <summary>
        /// 数据库信息
        /// </summary>
        private DbInfoBase _DbInfoBase;

        [JsonIgnore]
        public static Dictionary<string, bool> DicIsBusy = new Dictionary<string, bool>();

        /// <summary>
        /// 数据库连接信息
        /// </summary>
        public ConnectoinBase Connectoin
        {
            get { return _Connectoin; }
            set { _Connectoin = value; }
        }

        /// <summary>
        /// 保存到本地数据库的编号，0表示还没有保存
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 导出时选中
        /// </summary>
        [JsonIgnore]
        public bool IsOutPut
        {
            get { return _IsOutPut; }
            set { _IsOutPut = value; Raise("IsOutPut"); }
        }

        private bool _IsOutPut;

        public string NameSpace
        {
            get
            {
                // The first read of a blank value copies the connection's NameSpace into the
                // field, so later changes on the connection are not picked up; Connectoin must be
                // set by then.
                if (string.IsNullOrWhiteSpace(_NameSpace))
                {
                    _NameSpace = Connectoin.NameSpace;
                }
                return _NameSpace;
            }
            set { _NameSpace = value; }
        }


        [JsonIgnore]
        public bool IsBusy
        {
            get
            {
                // The reader's flag wins on read, so when the reader clears its flag this adapter
                // stops being busy too.
                if (DbInfoBase != null)
                    _IsBusy = DbInfoBase.IsBusy;
                return _IsBusy;
            }
            set
            {
                _IsBusy = value;
                if (DbInfoBase != null)
                    DbInfoBase.IsBusy = value;
            }
        }

        [JsonIgnore]
        public DbInfoBase DbInfoBase
        {
            get
            {
                return _DbInfoBase;
            }
            set
            {
                _DbInfoBase = value;
            }
        }

        /// <summary>
        /// Json.NET calls this constructor with the deserialized connection, whose concrete class
        /// comes from JsonConnectoinBaseConverter when that converter is supplied; no reader is
        /// attached here.
        /// </summary>
        [JsonConstructor]
        public AdapterInfo(ConnectoinBase connectoin)
        {
            this.Connectoin = connectoin;
        }

        /// <summary>
        /// 连接和它的数据库读取类
        /// </summary>
        public AdapterInfo(ConnectoinBase connectoin, DbInfoBase dbInfoBase) : this(connectoin)
        {
            DbInfoBase = dbInfoBase;
            dbInfoBase.AdapterInfoMation = this;
        }

        /// <summary>
        /// 数据库与对应的表
        /// </summary>
        ObservableCollection<DatabaseInfo> dbInfos = new ObservableCollection<DatabaseInfo>();

        /// <summary>
        /// 初始化数据库
        /// </summary>
        /// <returns></returns>
        public bool InitDbs(Action<DbInfoBase> initAfter = null)
        {
            // A load already running, on this adapter or its reader, makes the call return false
            // without starting another.
            if (this.IsBusy)
            {
                return false;
            }

            this.IsBusy = true;
            // WmInvoke waits only until the task is started, so true is returned before any
            // database is loaded; completion is signalled only through initAfter.
            Commons.WmInvoke(() =>
            {
                Task.Run(() =>
                {
                    //加载数据库列表
                    DbInfoBase = DbInfoBase ?? DbInfoResolveFactory.GetDbInfo(Connectoin);
                    // Set even when the reader was reused, so it reports into this adapter.
                    DbInfoBase.AdapterInfoMation = this;
                    // Dispatched to the UI thread and waited for, so the old databases are gone
                    // before the reader adds new ones.
                    Commons.WmInvoke(() => DbAllInfos.Clear());
                    // The reader adds each database to DbAllInfos; the callback runs after the
                    // last one, and the reader's busy flag is cleared with it.
                    DbInfoBase.InitDbs(() => initAfter?.Invoke(DbInfoBase));
                });
            });
            return true;
        }

        /// <summary>
        /// 关闭数据库
        /// </summary>
        /// <returns></returns>
        public void CloseDb()
        {
            // The loaded databases are dropped; InitDbs reads them again.
            DbAllInfos.Clear();
            IsOpened = false;
        }

        bool _IsOpend;

        /// <summary>
        /// 是否已经打开
        /// </summary>
        [JsonIgnore]
        public bool IsOpened
        {
            get { return _IsOpend; }
            set
            {
                _IsOpend = value;
                this.Raise("IsOpened");
            }
        }

        /// <summary>
        /// 读取类刚读取完的数据库，由 InitTableInfo 设置
        /// </summary>
        [JsonIgnore]
        public DatabaseInfo DatabaseInfo { get; set; }

        [JsonIgnore]
        public ObservableCollection<DatabaseInfo> DbAllInfos
        {
            get { return dbInfos; }
            set
            {
                dbInfos = value;
            }
        }

        /// <summary>
        /// 所选数据库的主版本号
        /// </summary>
        public int DbVersion { get; set; }

        /// <summary>
        /// 读取到的全部表和视图
        /// </summary>
        [JsonIgnore]
        public IEnumerable<TableInfo> Tables
        {
            // A new list is built on every read from the tables of each loaded database; with none
            // loaded it is empty.
            get { return DbAllInfos.SelectMany(d => d.LisTableInfos).ToList(); }
        }
    }
}
