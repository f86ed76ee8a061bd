/*
 * Starts GameAnalytics and sends design events whose id joins eventName and eventValue with a
 * colon.
 */
using GameAnalyticsSDK;

public class Analytics
{
    public static void init()
    {
        GameAnalytics.Initialize();
    }

    public static void LogEvent(string eventName, string eventValue, int value)
    {
        GameAnalytics.NewDesignEvent(eventName + ":" + eventValue, value);
    }
}
