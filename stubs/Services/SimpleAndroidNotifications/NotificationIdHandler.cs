// Stand-in for Simple Android Notifications' NotificationIdHandler (device not available here): hands out notification ids.
namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationIdHandler
    {
        private static int lastId;

        public static int GetNotificationId()
        {
            return ++lastId;
        }

        internal static void Clear()
        {
            lastId = 0;
        }
    }
}
