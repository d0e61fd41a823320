/*
 * Helpers over AvalonDock layouts: closing every document, finding the active document, and
 * getting a document's content directly or by ContentId.
 */
using System.Collections.Generic;
using System.Linq;
using Xceed.Wpf.AvalonDock.Layout;

namespace LYPUtilsExtends
{
    /// <summary>
    /// 停靠布局的扩展
    /// </summary>
    public static class LayoutExtends
    {
        /// <summary>
        /// 关闭全部文档
        /// </summary>
        public static void CloseAllDockableLayout(this IEnumerable<LayoutDocument> layouts)
        {
            // Closing removes a document from its parent, which may be the sequence being
            // iterated, so it is copied first.
            foreach (var layout in layouts.ToList())
                layout.Close();
        }

        /// <summary>
        /// 当前活动的文档
        /// </summary>
        public static LayoutDocument GetActiveEditorLayout(this LayoutRoot root)
        {
            // Null when the active content is not a document, such as an anchorable tool pane.
            return root.ActiveContent as LayoutDocument;
        }

        /// <summary>
        /// 文档显示的内容
        /// </summary>
        public static object GetActivateChild(this LayoutDocument layout)
        {
            // Null-safe, so the result of GetActiveEditorLayout can be passed straight in.
            return layout?.Content;
        }

        /// <summary>
        /// 按ContentId找到的文档的内容
        /// </summary>
        public static object FindChildById(this LayoutDocumentPane pane, string contentId)
        {
            // Returns the content of the first child with this ContentId, or null when none
            // matches.
            return pane.Children.FirstOrDefault(c => c.ContentId == contentId)?.Content;
        }
    }
}
