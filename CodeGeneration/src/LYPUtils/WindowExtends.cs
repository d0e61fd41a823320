/*
 * Shows a window as a modal dialog owned by the main window.
 */
using System.Windows;

namespace LYPUtils
{
    /// <summary>
    /// 窗体扩展
    /// </summary>
    public static class WindowExtends
    {
        /// <summary>
        /// 以主窗体为父窗体显示对话框
        /// </summary>
        public static bool? ShowD(this Window win)
        {
            // A window cannot own itself, so the main window is shown without an owner.
            if (Application.Current.MainWindow != win)
                win.Owner = Application.Current.MainWindow;
            return win.ShowDialog();
        }
    }
}
