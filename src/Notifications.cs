/*
 * Schedules one-shot local Android notifications and cancels the three whose ids the player data
 * keeps. CreateNotification schedules only when the shouldSendNotifications flag is 1. It returns
 * the id from NotificationManager, or 0 when nothing was scheduled, and callers can keep that
 * value in the lastEnergy, lastDaily or lastReturn id fields that ClearAll later cancels.
 */
using Assets.SimpleAndroidNotifications;
using System;
using UnityEngine;

public class Notifications : MonoBehaviour
{
    public Notifications()
    {
    }

    /// <summary>
    /// time is the delay in seconds from now. Inexact mode lets the system shift the delivery time,
    /// and Repeat false makes the notification fire once.
    /// </summary>
    public static int CreateNotification(float time, string title, string message)
    {
        int notificationID = 0;
        if (PlayerData.Data.shouldSendNotifications == 1)
        {
            NotificationParams notificationParams = new NotificationParams
            {

                Id = NotificationIdHandler.GetNotificationId(),
                Delay = TimeSpan.FromSeconds(time),
                Title = title,
                Message = message,
                Sound = true,
                Vibrate = true,
                Vibration = new[] { 500 },
                Light = true,
                LightOnMs = 1000,
                LightOffMs = 1000,
                LightColor = Color.green,
                SmallIcon = NotificationIcon.Biohazard,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon",
                Repeat = false,
                ExecuteMode = NotificationExecuteMode.Inexact,
                CallbackData = "notification created at " + DateTime.Now,

            };
            notificationID = NotificationManager.SendCustom(notificationParams);
        }
        return notificationID;
    }

    public static void ClearAll()
    {
        // Each stored id is set to 0 after its cancel, so the player data no longer records that
        // notification as pending.
        NotificationManager.Cancel(PlayerData.Data.lastEnergyNotificationId);
        PlayerData.Data.lastEnergyNotificationId = 0;
        NotificationManager.Cancel(PlayerData.Data.lastDailyNotificationId);
        PlayerData.Data.lastDailyNotificationId = 0;
        NotificationManager.Cancel(PlayerData.Data.lastReturnNotificationId);
        PlayerData.Data.lastReturnNotificationId = 0;
    }
}
