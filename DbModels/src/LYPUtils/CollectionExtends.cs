/*
 * Adds a sequence to an observable collection one item at a time.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LYPUtils
{
    /// <summary>
    /// 集合扩展
    /// </summary>
    public static class CollectionExtends
    {
        /// <summary>
        /// 添加多项
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            // Each Add raises its own change notification, so bound views update once per item.
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }
    }
}
