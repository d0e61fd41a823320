/*
 * Walks a tree depth-first and calls the callback on a node before visiting its children.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LYPUtils
{
    /// <summary>
    /// 树的扩展
    /// </summary>
    public static class TreeExtends
    {
        /// <summary>
        /// 对节点及其下全部节点执行回调；children 由上级和节点得到节点的下级
        /// </summary>
        public static void RecursionInvoke<T>(this T item, Func<T, T, IEnumerable<T>> children, Action<T> callback, T parent = default(T))
        {
            // The callback runs before the children are fetched, so it can change what children
            // returns for this node.
            callback(item);
            // A null result counts as no children. ToList takes a snapshot, so changes to the
            // child collection during the walk do not break the loop.
            foreach (var child in (children(parent, item) ?? Enumerable.Empty<T>()).ToList())
            {
                child.RecursionInvoke(children, callback, item);
            }
        }
    }
}
