/*
 * Plain data holders with no logic. Opens keeps a set of file names and a list of per-adapter
 * states. Each LastOpenDataAdapterInfo records an adapter name, the expanded database names, the
 * selected database, flags for expanded or selected table and view nodes, and the last root and
 * selected names.
 */
using System.Collections.Generic;

namespace CodeGeneration.Servers.Cls
{
    public class Opens
    {
        /// <summary>
        /// Because this is a HashSet, a name added twice is kept once. It stays null until
        /// assigned.
        /// </summary>
        public HashSet<string> LastOpenFiles { get; set; }
        /// <summary>
        /// 已经打开的适配器
        /// </summary>
        public List<LastOpenDataAdapterInfo> ListOpenAdapters { get; set; }

    }

    public class LastOpenDataAdapterInfo
    {
        public string AdapterName { get; set; }
        /// <summary>
        /// 展开的数据库
        /// </summary>
        public List<string> ExpandDbs { get; set; }
        /// <summary>
        /// 最后选接的数据库名字
        /// </summary>
        public string LastSelectedDbName { get; set; }
        /// <summary>
        /// 是否展开了表
        /// </summary>
        public bool IsExpandTables { get; set; }
        /// <summary>
        /// 是否展开了选择的表
        /// </summary>
        public bool IsSelectedTables { get; set; }

        /// <summary>
        /// 是否展开了视图
        /// </summary>
        public bool IsExpandViews { get; set; }
        /// <summary>
        /// 是否展开了选择的视图
        /// </summary>
        public bool IsSelectedViews { get; set; }
        public string LastRootTable { get; set; }
        public string LastRootView { get; set; }
        public string LastSelectTable { get; set; }


    }


}
