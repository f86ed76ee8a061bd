// Stand-in for the Vungle SDK: records and prints what it was asked. No ad is shown.
using System;
using System.Collections.Generic;

public static class Vungle
{
	public static readonly List<string> Requests = new List<string>();
	static void Record(string request) { Requests.Add(request); Console.WriteLine("Vungle: " + request); }
	public static void init(string appId) => Record("init " + appId);
	public static void playAd(string placementId) => Record("playAd " + placementId);
}
