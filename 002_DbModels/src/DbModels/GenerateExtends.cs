namespace DbModels
{
    /// <summary>
    /// 生成用到的连接、数据库和表的名称，以及树节点的上级
    /// </summary>
    public static class GenerateExtends
    {
        extension(AdapterInfo adapterInfo)
        {
            /// <summary>
            /// 连接的名称
            /// </summary>
            public string Name => adapterInfo.Connectoin?.Name;

            /// <summary>
            /// 显示在提示中的连接名称
            /// </summary>
            public string IdentifyName => adapterInfo.Connectoin?.Name;

            /// <summary>
            /// 连接的标识
            /// </summary>
            public string AdapterGUID => adapterInfo.Connectoin?.guid;

            /// <summary>
            /// 保存上一次输出目录用的键，即连接的标识
            /// </summary>
            public string Key => adapterInfo.Connectoin?.guid;
        }

        extension(DatabaseInfo databaseInfo)
        {
            /// <summary>
            /// 数据库名称
            /// </summary>
            public string Name => databaseInfo.DbName;
        }

        extension(TableInfo tableInfo)
        {
            /// <summary>
            /// 表名
            /// </summary>
            public string Name => tableInfo.TableName;
        }

        extension(TableInfo)
        {
            /// <summary>
            /// 不在任何数据库中的新表，生成时没有表可用
            /// </summary>
            public static TableInfo NewTableInfo => new TableInfo(TableTypes.Other) { TableName = "NewTable" };
        }

        extension(TreeBase treeBase)
        {
            /// <summary>
            /// 节点显示的名称
            /// </summary>
            public string PopName => treeBase is TableInfo t ? t.TableName
                : treeBase is DatabaseInfo d ? d.DbName
                : treeBase is AdapterInfo a ? a.Connectoin?.Name
                : treeBase is TableType tt ? tt.TableTypeName : null;

            /// <summary>
            /// 节点自己或上级中第一个 T 类型的节点：表的上级为数据库，数据库的上级为连接
            /// </summary>
            public T GetSuperTree<T>() where T : TreeBase
            {
                TreeBase node = treeBase;
                while (node != null && !(node is T))
                {
                    node = node is TableInfo t ? t.DatabaseInfo : (node as DatabaseInfo)?.AdapterInfo;
                }
                return node as T;
            }
        }
    }
}
