/*
 * Shows an information message box owned by the application's main window.
 */
using System.Windows;

namespace CodeGeneration.UserControls
{
    /// <summary>
    /// 提示信息框
    /// </summary>
    public static class CustomeMessageBox
    {
        /// <summary>
        /// 显示信息
        /// </summary>
        public static MessageBoxResult Show(string message)
        {
            // Passing MainWindow as owner keeps the box above that window; the only button offered
            // is OK.
            return MessageBox.Show(Application.Current.MainWindow, message, "提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
