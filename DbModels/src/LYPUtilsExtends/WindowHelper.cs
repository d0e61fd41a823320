/*
 * Finds the window that should own a dialog.
 */
using System.Linq;
using System.Windows;

namespace LYPUtilsExtends
{
    /// <summary>
    /// 窗体帮助类
    /// </summary>
    public static class WindowHelper
    {
        /// <summary>
        /// 当前激活的窗体，没有时为主窗体
        /// </summary>
        public static Window GetWindow()
        {
            // When the application has no active window, for example while it is in the
            // background, this falls back to MainWindow, which can itself be null.
            return Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;
        }
    }
}
