/*
 * Adds a bulk remove to observable collections that reports how many items it took out.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace DbModels
{
    /// <summary>
    /// 可观察集合的扩展
    /// </summary>
    public static class ObservableCollectionExtends
    {
        /// <summary>
        /// 移除满足条件的项，返回移除的数量
        /// </summary>
        public static int RemoveWhere<T>(this ObservableCollection<T> collection, Func<T, bool> predicate)
        {
            // Copies the matches to a list first, because removing items while enumerating the
            // collection itself would throw.
            var items = collection.Where(predicate).ToList();
            foreach (var item in items)
            {
                collection.Remove(item);
            }
            // Each Remove takes the first equal item, so [x, x] with x matching removes both and
            // returns 2.
            return items.Count;
        }
    }
}
