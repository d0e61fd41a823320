/*
 * Shows and clears the wait cursor for the whole application by setting Mouse.OverrideCursor on
 * the UI thread. Calls are not counted, so one Close undoes any number of Show calls.
 */
using System.Windows;
using System.Windows.Input;

namespace LYPUtils.Ui
{
    /// <summary>
    /// 联网时的等待提示：鼠标显示为等待
    /// </summary>
    public static class WinLoading
    {
        /// <summary>
        /// 是否是登录时的等待（不用）
        /// </summary>
        public static bool IsShowLogin { get; set; }

        public static void Show()
        {
            Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Wait);
        }

        public static void Close()
        {
            Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = null);
        }
    }
}
