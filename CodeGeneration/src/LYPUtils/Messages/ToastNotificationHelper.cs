/*
 * Forwards information and warning notices to MessageUtils, which shows them as modal message
 * boxes on the UI thread.
 */
namespace LYPUtils.Messages
{
    /// <summary>
    /// 通知提示（以消息框显示）
    /// </summary>
    public static class ToastNotificationHelper
    {
        public static void ShowDefaultDialogInfo(string message)
        {
            MessageUtils.ShowDialog(message);
        }

        public static void ShowDefaultDialogWarning(string message)
        {
            MessageUtils.ShowWarning(message);
        }
    }
}
