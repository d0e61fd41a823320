/*
 * Shows modal message boxes with a fixed caption, button set and icon for each method. The result
 * is reduced to true for OK or Yes and false for anything else.
 */
using System.Windows;

namespace LYPUtils
{
    /// <summary>
    /// 消息框
    /// </summary>
    public static class MsgBox
    {
        public static bool? Info(string message, Window owner = null)
        {
            return Show(message, "提示", MessageBoxButton.OKCancel, MessageBoxImage.Information, owner);
        }

        public static bool? Question(string message, Window owner = null)
        {
            return Show(message, "请确认", MessageBoxButton.YesNo, MessageBoxImage.Question, owner);
        }

        public static bool? Warn(string message, Window owner = null)
        {
            return Show(message, "警告", MessageBoxButton.OK, MessageBoxImage.Warning, owner);
        }

        public static bool? Error(string message, Window owner = null)
        {
            return Show(message, "错误", MessageBoxButton.OK, MessageBoxImage.Error, owner);
        }

        /// <summary>
        /// Nothing here dispatches to the UI thread, and reading MainWindow checks the calling
        /// thread, so call these from the UI thread.
        /// </summary>
        static bool? Show(string message, string caption, MessageBoxButton button, MessageBoxImage image, Window owner)
        {
            // When there is neither an owner nor a main window, the box is shown unowned.
            owner = owner ?? Application.Current.MainWindow;
            var ret = owner == null ? MessageBox.Show(message, caption, button, image) : MessageBox.Show(owner, message, caption, button, image);
            // Never null: Info's Cancel and Question's No both give false.
            return ret == MessageBoxResult.OK || ret == MessageBoxResult.Yes;
        }
    }
}
