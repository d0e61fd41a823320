// Stand-in for Notifications.Wpf's NotificationType (Notifications.Wpf); not the real library.
namespace Notifications.Wpf
{
    /// <summary>
    /// Kind of a notification.
    /// </summary>
    public enum NotificationType
    {
        Information,
        Success,
        Warning,
        Error
    }
}
