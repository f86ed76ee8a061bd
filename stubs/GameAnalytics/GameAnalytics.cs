// Stand-in for the GameAnalytics SDK: records and prints what it was asked. Nothing is sent.
using System;
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static readonly List<string> Events = new List<string>();
		public static bool Initialized { get; private set; }
		public static void Initialize() { Initialized = true; Console.WriteLine("GameAnalytics: Initialize"); }
		public static void NewDesignEvent(string eventName, float eventValue)
		{
			Events.Add(eventName);
			Console.WriteLine($"GameAnalytics: {eventName} {eventValue}");
		}
	}
}
