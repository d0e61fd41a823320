/*
 * Helpers for trees, menus and other ItemsControls: clearing, adding, binding and walking items,
 * plus copying item sequences into new collections. WPF lets a control use either its Items or a
 * bound ItemsSource, not both, so RemoveAll and AddChild depend on which mode the control is in.
 */
using DbModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace LYPUtilsExtends
{
    /// <summary>
    /// 树、菜单等列表控件的扩展
    /// </summary>
    public static class ItemsControlExtends
    {
        /// <summary>
        /// 清空列表：有绑定的数据源时去掉数据源，否则清空子项
        /// </summary>
        public static void RemoveAll(this ItemsControl control)
        {
            // While ItemsSource is set, Items.Clear throws, so the source is detached instead and
            // the bound collection itself stays unchanged.
            if (control.ItemsSource != null)
                control.ItemsSource = null;
            else
                control.Items.Clear();
        }

        /// <summary>
        /// 添加子项
        /// </summary>
        public static void AddChild(this ItemsControl control, object item)
        {
            // Throws while ItemsSource is set.
            control.Items.Add(item);
        }

        /// <summary>
        /// 绑定数据：集合作为数据源，单个对象作为唯一的根
        /// </summary>
        public static void BindingItems(this ItemsControl control, object items)
        {
            // A single object becomes the only element of a new collection, so it shows as the one
            // root.
            control.ItemsSource = items as IEnumerable ?? new ObservableCollection<object> { items };
        }

        /// <summary>
        /// 第一个节点
        /// </summary>
        public static TreeBase GetItem(this ItemsControl control)
        {
            // Null when there are no TreeBase items. With a bound source, Items reflects that
            // source.
            return control.Items.OfType<TreeBase>().FirstOrDefault();
        }

        /// <summary>
        /// 对每个节点（含全部后代）执行操作，isRoot为false时不含根节点
        /// </summary>
        public static void TreeRepeat(this ItemsControl control, Action<object> action, bool isRoot = true)
        {
            // Roots are copied first so the action may change Items. When isRoot is true, each
            // root is visited before the nodes GetChildren(true) returns for it.
            foreach (var root in control.Items.OfType<TreeBase>().ToList())
            {
                var nodes = root.GetChildren(true).ToList();
                if (isRoot)
                    nodes.Insert(0, root);
                nodes.ForEach(action);
            }
        }

        /// <summary>
        /// 子项作为新的集合
        /// </summary>
        public static ObservableCollection<T> ToObsList<T>(this IEnumerable items)
        {
            // Null gives an empty collection, and items that are not T are skipped.
            return new ObservableCollection<T>(items == null ? Enumerable.Empty<T>() : items.OfType<T>());
        }

        /// <summary>
        /// 数据源的子项
        /// </summary>
        public static List<object> GetItemSource(this IEnumerable items)
        {
            // Copies every item, nulls included, into a new list.
            return items.Cast<object>().ToList();
        }
    }
}
