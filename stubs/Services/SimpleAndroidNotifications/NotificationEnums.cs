// Stand-in for Simple Android Notifications' NotificationIcon and NotificationExecuteMode (device not available here).
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Biohazard
    }

    public enum NotificationExecuteMode
    {
        Inexact
    }
}
