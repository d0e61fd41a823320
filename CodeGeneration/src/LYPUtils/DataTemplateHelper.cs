using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DbModels;

namespace LYPUtils
{
    /// <summary>
    /// 模板中的控件与树的展开
    /// </summary>
    public static class DataTemplateHelper
    {
        /// <summary>
        /// 在可视树中找名为name的T类型的子元素，没有时为null
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string name) where T : FrameworkElement
        {
            if (parent is Control control && control.Template?.FindName(name, control) is T inTemplate)
            {
                return inTemplate;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T element && element.Name == name)
                {
                    return element;
                }
                var found = FindChild<T>(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// 这些节点及其全部后代展开或收缩
        /// </summary>
        public static void SetTreeViewItems(ItemCollection items, bool isExpanded)
        {
            foreach (var item in items)
            {
                if (item is TreeBase node)
                {
                    node.IsExpanded = isExpanded;
                    foreach (var child in node.GetChildren(true))
                    {
                        child.IsExpanded = isExpanded;
                    }
                }
            }
        }

        /// <summary>
        /// 树中选中项的节点控件，没有时为null
        /// </summary>
        public static TreeViewItem FindCurrentNode(this TreeView treeView)
        {
            return treeView?.SelectedItem == null ? null : FindContainer(treeView, treeView.SelectedItem);
        }

        static TreeViewItem FindContainer(ItemsControl parent, object item)
        {
            if (parent.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem container)
            {
                return container;
            }
            foreach (var child in parent.Items)
            {
                if (parent.ItemContainerGenerator.ContainerFromItem(child) is TreeViewItem childContainer)
                {
                    var found = FindContainer(childContainer, item);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }
}
