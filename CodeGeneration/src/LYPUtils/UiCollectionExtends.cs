/*
 * Helpers for UI collections: queueing work behind pending UI updates, removing several items, and
 * running an action on each item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace LYPUtils
{
    /// <summary>
    /// 界面集合的扩展
    /// </summary>
    public static class UiCollectionExtends
    {
        /// <summary>
        /// 集合显示到界面之后执行
        /// </summary>
        public static void ChangedUI<T>(this ObservableCollection<T> collection, Action action)
        {
            // The collection itself is not used. Loaded priority runs the action after pending
            // layout and render work, and this call returns without waiting.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, action);
        }

        /// <summary>
        /// 移除这些项
        /// </summary>
        public static void RemoveRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            // Items are copied first, so passing this collection or a query over it is allowed.
            // Items not found are skipped, and each removal raises its own change event.
            foreach (var item in items.ToList())
            {
                collection.Remove(item);
            }
        }

        /// <summary>
        /// 每一项执行action
        /// </summary>
        public static void Each<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }
    }
}
