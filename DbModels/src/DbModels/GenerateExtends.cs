/*
 * Adds name and identity properties to AdapterInfo and TableInfo as extension members. Name,
 * IdentifyName, AdapterGUID and Key on a connection all read through its Connectoin and give null
 * when it is missing. TableInfo gains Name and a static NewTableInfo that builds a fresh
 * placeholder on each read.
 */
namespace DbModels
{
    /// <summary>
    /// 生成用到的连接和表的名称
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
    }
}
