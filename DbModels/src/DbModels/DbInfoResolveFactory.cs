/*
 * Creates a new reader from the type the connection names, using its parameterless constructor;
 * the cast fails if that type is not a DbInfoBase.
 */
using System;
using DbModels.Connectoin;

namespace DbModels
{
    /// <summary>
    /// 根据连接得到对应的数据库读取类
    /// </summary>
    public static class DbInfoResolveFactory
    {
        /// <summary>
        /// 创建连接指定的数据库读取类
        /// </summary>
        public static DbInfoBase GetDbInfo(ConnectoinBase connectoin)
        {
            return (DbInfoBase)Activator.CreateInstance(connectoin.IDbInfoType);
        }
    }
}
