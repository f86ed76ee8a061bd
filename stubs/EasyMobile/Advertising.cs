// Stand-in for the Easy Mobile SDK: the ad calls record and print what they were asked, and the
// types that src/EasyMobile names are empty. No ad is shown.
using System;
using System.Collections.Generic;

namespace EasyMobile
{
	public static class Advertising
	{
		public static readonly List<string> Requests = new List<string>();
		/// <summary>
		/// Each call only appends one line to Requests, its method name then its arguments, and
		/// prints it; GameTest's constructor empties this static list before every test.
		/// </summary>
		static void Record(string request) { Requests.Add(request); Console.WriteLine("Easy Mobile: " + request); }
		public static void ShowBannerAd(BannerAdNetwork network, BannerAdPosition position, BannerAdSize size) => Record($"ShowBannerAd {network} {position} {size.name}");
		public static void HideBannerAd(BannerAdNetwork network, AdPlacement placement) => Record($"HideBannerAd {network} {placement.name}");
		public static void LoadInterstitialAd(InterstitialAdNetwork network, AdPlacement placement) => Record($"LoadInterstitialAd {network} {placement.name}");
		public static void ShowInterstitialAd(InterstitialAdNetwork network, AdPlacement placement) => Record($"ShowInterstitialAd {network} {placement.name}");
	}

	public class AdPlacement { internal string name; public static readonly AdPlacement Default = new AdPlacement { name = "Default" }; }
	public class BannerAdSize { internal string name; public static readonly BannerAdSize SmartBanner = new BannerAdSize { name = "SmartBanner" }; }
	public class SavedGame { }
	public class NotificationsSettings { }
	public class NotificationContent { }
	public class NotificationRequest { }
	public class LocalNotification { }
	public class RemoteNotification { }
}
