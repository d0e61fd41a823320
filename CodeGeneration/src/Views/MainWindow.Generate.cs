/*
 * Static members the template editors use while generating, plus the generate handler. The main
 * window, the completion service and the connection config are all reached statically.
 * GenerateCallBack generates only when the active document holds a GridEditor.
 */
using System.Windows;
using CodeGeneration.Servers;
using CodeGeneration.UserControls;
using Xceed.Wpf.AvalonDock.Layout;

namespace CodeGeneration.Views
{
    /// <summary>
    /// 模板编辑器生成时用到的主窗体成员
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// 主窗体
        /// </summary>
        public static Window winRef
        {
            // Null when there is no running Application.
            get { return Application.Current?.MainWindow; }
        }

        /// <summary>
        /// 模板编辑器的标记，有这个标记的编辑器内容即模板
        /// </summary>
        public static string TemplateTag { get; } = "CodeTemplate";

        /// <summary>
        /// 生成用的连接和选中的表
        /// </summary>
        public static DbConnConfig DbConnConfig { get; } = new DbConnConfig();

        /// <summary>
        /// 模板编辑器的代码提示
        /// </summary>
        public static CompletionDataService ICompletionDataService
        {
            // Created on first use and reused afterwards.
            get { return _CompletionDataService ?? (_CompletionDataService = new CompletionDataService()); }
        }

        static CompletionDataService _CompletionDataService;

        /// <summary>
        /// 用当前打开的模板生成（Ctrl+G）
        /// </summary>
        void GenerateCallBack(object parameter)
        {
            var gridEditor = (dockingManager.Layout.ActiveContent as LayoutDocument)?.Content as GridEditor;
            // Does nothing when no document is active or when it holds another control.
            gridEditor?.Generate();
        }
    }
}
