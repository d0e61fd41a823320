/*
 * Copies a sequence into a list, sorts it with the given comparison and returns it as a new
 * ObservableCollection, leaving the source untouched.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LYPUtils
{
    /// <summary>
    /// 集合扩展
    /// </summary>
    public static class ObservableCollectionExtends
    {
        /// <summary>
        /// 排序后的新集合，isAsc为false时倒序
        /// </summary>
        public static ObservableCollection<T> SortToNew<T>(this IEnumerable<T> items, Comparison<T> comparison, bool isAsc)
        {
            var list = items.ToList();
            list.Sort(comparison);
            // Descending order comes from reversing the ascending result: 3,1,2 sorts to 1,2,3 and
            // is returned as 3,2,1.
            if (!isAsc)
                list.Reverse();
            return new ObservableCollection<T>(list);
        }
    }
}
