/*
 * Shows a message box owned by a window and reports whether the user pressed OK.
 */
using System.Windows;

namespace LYPUtilsExtends
{
    /// <summary>
    /// 窗体扩展
    /// </summary>
    public static class WindowExtends
    {
        /// <summary>
        /// 以窗体为父窗体弹出提示框，isConfirm为true时带取消按钮；点确定返回true
        /// </summary>
        public static bool NiceConfirm(this Window win, string message, string title, bool isConfirm)
        {
            var button = isConfirm ? MessageBoxButton.OKCancel : MessageBoxButton.OK;
            // A null window shows an unowned box. Cancel or closing the box gives false.
            var result = win == null ? MessageBox.Show(message, title, button) : MessageBox.Show(win, message, title, button);
            return result == MessageBoxResult.OK;
        }
    }
}
