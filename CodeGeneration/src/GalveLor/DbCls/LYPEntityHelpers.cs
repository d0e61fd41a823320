using System;
using Ef;

namespace GalveLor.DbCls
{
    /// <summary>
    /// 本地记录树的遍历
    /// </summary>
    public static class LYPEntityHelpers
    {
        /// <summary>
        /// 节点的记录和其下全部节点的记录依次执行action，action返回false时不进入其下
        /// </summary>
        public static void RecursiveCall(EfEntityBase node, Func<object, bool> action)
        {
            if (action(node.Entity))
            {
                foreach (var child in node.Children)
                {
                    RecursiveCall(child, action);
                }
            }
        }
    }
}
