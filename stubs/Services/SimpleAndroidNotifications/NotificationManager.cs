// Stand-in for Simple Android Notifications' NotificationManager (device not available here): keeps the scheduled notifications.
using System;
using System.Collections.Generic;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Like the device, a notification sent with the id of a scheduled one replaces it.
    /// </summary>
    public static class NotificationManager
    {
        private static readonly List<NotificationParams> scheduled = new List<NotificationParams>();

        public static IReadOnlyList<NotificationParams> Scheduled
        {
            get { return scheduled; }
        }

        public static int SendCustom(NotificationParams notificationParams)
        {
            if (notificationParams == null)
                throw new ArgumentNullException("notificationParams");

            scheduled.RemoveAll(n => n.Id == notificationParams.Id);
            scheduled.Add(notificationParams);
            UnityEngine.Debug.Log("[Notifications] #" + notificationParams.Id + " in " + notificationParams.Delay + ": " + notificationParams.Title + ": " + notificationParams.Message);
            return notificationParams.Id;
        }

        public static void Cancel(int id)
        {
            if (scheduled.RemoveAll(n => n.Id == id) > 0)
                UnityEngine.Debug.Log("[Notifications] #" + id + " cancelled");
        }

        internal static void Clear()
        {
            scheduled.Clear();
        }
    }
}
