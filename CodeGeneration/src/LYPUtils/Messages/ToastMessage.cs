/*
 * Shows warning or success notices as modal message boxes owned by the main window, through the
 * shared Toast instance. The title has a default.
 */
using System.Windows;

namespace LYPUtils.Messages
{
    /// <summary>
    /// 带图标的通知提示（以消息框显示）
    /// </summary>
    public class ToastMessage
    {
        /// <summary>
        /// 通知
        /// </summary>
        public static ToastMessage Toast { get; } = new ToastMessage();

        public void ShowDialogIconWarning(string message, string title = "提示")
        {
            Show(message, title, MessageBoxImage.Warning);
        }

        public void ShowDialogIconSuccess(string message, string title = "提示")
        {
            Show(message, title, MessageBoxImage.Information);
        }

        static void Show(string message, string title, MessageBoxImage image)
        {
            // Runs on the UI thread and returns only after the user closes the box, so background
            // callers wait too.
            Application.Current.Dispatcher.Invoke(() => MessageBox.Show(Application.Current.MainWindow, message, title, MessageBoxButton.OK, image));
        }
    }
}
