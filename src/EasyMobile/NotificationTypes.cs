/*
 * Notification permission flags, repeat intervals and provider choices, plus the internal
 * contracts that a platform local-notification client and its listener must meet.
 */
using System;

namespace EasyMobile
{
    /// <summary>
    /// The options combine bitwise: Alert | Sound gives 1 + 4 = 5, and all three together give 7.
    /// </summary>
    [Flags]
    public enum NotificationAuthOptions
    {
        Alert = 1,
        Badge = 2,
        Sound = 4
    }

    public enum NotificationRepeat
    {
        None,
        EveryMinute,
        EveryHour,
        EveryDay,
        EveryWeek
    }

    public enum PushNotificationProvider
    {
        None,
        OneSignal,
        Firebase
    }
}

namespace EasyMobile.Internal.Notifications
{
    internal interface ILocalNotificationClient
    {
        /// <summary>
        /// Init takes the settings and the listener together, and IsInitialized lets callers check
        /// whether Init has run before they schedule anything.
        /// </summary>
        void Init(NotificationsSettings settings, INotificationListener listener);

        bool IsInitialized();

        /// <summary>
        /// Notifications can be scheduled under an id in three ways: at an absolute trigger date,
        /// after a delay, or after a delay with a repeat interval.
        /// </summary>
        void ScheduleLocalNotification(string id, DateTime triggerDate, NotificationContent content);

        void ScheduleLocalNotification(string id, TimeSpan delay, NotificationContent content);

        void ScheduleLocalNotification(string id, TimeSpan delay, NotificationContent content, NotificationRepeat repeat);

        /// <summary>
        /// Pending requests come back through the callback, not as a return value.
        /// </summary>
        void GetPendingLocalNotifications(Action<NotificationRequest[]> callback);

        void CancelPendingLocalNotification(string id);

        void CancelAllPendingLocalNotifications();

        void RemoveAllDeliveredNotifications();
    }

    internal interface INotificationListener
    {
        event Action<LocalNotification> LocalNotificationOpened;

        event Action<RemoteNotification> RemoteNotificationOpened;

        string Name { get; }

        NativeNotificationHandler NativeNotificationFromForegroundHandler { get; }

        NativeNotificationHandler NativeNotificationFromBackgroundHandler { get; }
    }

    internal delegate void NativeNotificationHandler(string data);
}
