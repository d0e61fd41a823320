/*
 * Shows information, warning and error boxes with fixed captions and an OK button. Each call is
 * marshalled to the UI thread, and the box is owned by the main window.
 */
using System.Windows;

namespace LYPUtils.Messages
{
    /// <summary>
    /// 消息框
    /// </summary>
    public static class MessageUtils
    {
        public static void ShowDialog(string message)
        {
            Show(message, "提示", MessageBoxImage.Information);
        }

        public static void ShowWarning(string message)
        {
            Show(message, "警告", MessageBoxImage.Warning);
        }

        public static void ShowError(string message)
        {
            Show(message, "错误", MessageBoxImage.Error);
        }

        /// <summary>
        /// 在界面线程显示
        /// </summary>
        static void Show(string message, string caption, MessageBoxImage image)
        {
            // Dispatcher.Invoke blocks the caller, even on a background thread, until the user
            // closes the box.
            Application.Current.Dispatcher.Invoke(() => MessageBox.Show(Application.Current.MainWindow, message, caption, MessageBoxButton.OK, image));
        }
    }
}
