/*
 * Groups a database's tables and views under one node per table type. AddTable puts each TableInfo
 * under the node matching its TableTypes and links child to parent through Base. The flat table
 * lists are rebuilt from those groups on each read. The owning connection and its type maps are
 * found by walking up the tree to a DbInfoBase.
 */
namespace DbModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Newtonsoft.Json;

    /// <summary>
    /// A database node holding its name and table types.
    /// </summary>
    public class DatabaseInfo : TreeBase
    {
        private string _DbName;

        public string DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }

        /// <summary>
        /// 名称，即DbName
        /// </summary>
        [JsonIgnore]
        public string Name
        {
            get { return DbName; }
        }

        private ObservableCollection<TableType> obsTables = new ObservableCollection<TableType>();

        public ObservableCollection<TableType> ObsTableTypes
        {
            get { return obsTables; }
            set { obsTables = value; }
        }

        /// <summary>
        /// 按表类型加入表或视图，没有这个类型的节点时新建
        /// </summary>
        public void AddTable(TableInfo tableInfo)
        {
            // An existing type node is reused, so when nodes are added only here each TableTypes
            // value gets one node. Example: adding two views and one table gives two type nodes,
            // with both views under the same one.
            var tableType = ObsTableTypes.FirstOrDefault(t => t.TableTypes == tableInfo.TableTypes);
            if (tableType == null)
            {
                tableType = new TableType(tableInfo.TableTypes) { Base = this };
                ObsTableTypes.Add(tableType);
            }
            tableInfo.Base = tableType;
            tableType.ObsTables.Add(tableInfo);
        }

        /// <summary>
        /// 全部表和视图
        /// </summary>
        [JsonIgnore]
        public List<TableInfo> LisTableInfos
        {
            // A new list is built on each read, so adding to or removing from it does not change
            // ObsTableTypes.
            get { return ObsTableTypes.SelectMany(t => t.ObsTables).ToList(); }
        }

        #region 生成
        /// <summary>
        /// 所在的连接
        /// </summary>
        [JsonIgnore]
        public AdapterInfo AdapterInfo
        {
            get { return GetSuperTree<DbInfoBase>()?.AdapterInfoMation; }
        }

        /// <summary>
        /// 批量生成中列出的表和视图
        /// </summary>
        [JsonIgnore]
        public IEnumerable<TableInfo> CurrentTables
        {
            get { return LisTableInfos; }
        }

        /// <summary>
        /// 下级可选节点：表和视图
        /// </summary>
        [JsonIgnore]
        public IEnumerable<CanCheckTreeBase> ItemSource
        {
            get { return LisTableInfos; }
        }

        /// <summary>
        /// 数据库类型对应的默认映射，按文件名
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, System.Func<byte[]>> TypeMaps
        {
            // With no connection or no reader in the chain, an empty dictionary is returned
            // instead of null.
            get { return AdapterInfo?.DbInfoBase?.GetAddNewMaps() ?? new Dictionary<string, System.Func<byte[]>>(); }
        }
        #endregion
    }
}
