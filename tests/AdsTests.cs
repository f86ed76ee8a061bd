/*
 * Drives the rate popup, the rewarded button, the ad networks and the promo dialog through a built
 * room or scene. Each result is checked through time scale, the camera controller, Host.OpenedUrls
 * and each network's recorded request list. The rate and promo tests follow one pattern: a build
 * lambda stores the new objects in fields, Host.Wait lets the timed logic run, Host.Click presses
 * a wired button, and Restart reloads Room to check a second visit. The promo tests also start an
 * HTTP server in this process through Server and point the loader at it.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using EasyMobile;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class AdsTests : Room
{
	/// <summary>
	/// Assigned inside the BuildRate lambda, so any rerun of that lambda points these fields at the
	/// objects it creates.
	/// </summary>
	RateUs rate;
	Button rateButton, laterButton;

	/// <summary>
	/// Both buttons sit under the popup, which starts inactive; the tests expect RateUs to show it
	/// when the RateUs pref holds 1. GooglePackage is the id the rate button's store page URL is
	/// built from.
	/// </summary>
	void BuildRate() => BuildRoom(() =>
	{
		With<GameManager>(Obj("GameManager"));
		With<TsAdsManager>(Obj("Ads"), a => a.GooglePackage = "com.example.pretendplay");
		var popup = Obj("RatePopup");
		rate = With<RateUs>(Obj("Rate"), r => r.popup = popup);
		rateButton = Wired("Rate", rate.RateusBtn, popup.transform);
		laterButton = Wired("Later", rate.LaterBtn, popup.transform);
		popup.SetActive(false);
	});

	/// <summary>
	/// The extra Frame gives the reloaded scene one update before the caller asserts.
	/// </summary>
	static void Restart()
	{
		Host.LoadScene("Room");
		Host.Frame();
	}

	[Fact]
	public void J32_RatePopupStopsTimeAndRateOpensTheStorePage()
	{
		// With the pref at 1 the popup is up at once and the camera controller is off; by 3.1 s
		// time is frozen, and after the rate click and a reload the popup must stay shut.
		PlayerPrefs.SetInt("RateUs", 1);
		BuildRate();
		Assert.True(rate.popup.activeSelf);
		Assert.False(Camera.main.GetComponent<CameraController>().enabled);
		Host.Wait(3.1);
		Assert.Equal(0, Time.timeScale);
		Host.Click(rateButton);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(new[] { "market://details?id=com.example.pretendplay" }, Host.OpenedUrls);
		Assert.False(rate.popup.activeSelf);
		Assert.True(Camera.main.GetComponent<CameraController>().enabled);
		Restart();
		Assert.False(rate.popup.activeSelf);
	}

	[Fact]
	public void RateLaterClosesAndNoPopupOfflineNorStorePageUnderExitDialog()
	{
		PlayerPrefs.SetInt("RateUs", 1);
		BuildRate();
		// Later is pressed at 1 s, and the check comes at 3.5 s, past the 3.1 s freeze seen in the
		// first test, so the freeze must not follow a Later.
		Host.Wait(1);
		Host.Click(laterButton);
		Assert.False(rate.popup.activeSelf);
		Host.Wait(2.5);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Camera.main.GetComponent<CameraController>().enabled);
		Restart();
		// With the exit dialog flag set, clicking rate must neither show the popup nor open any
		// URL.
		GameManager.Instance.b_ExitDialogEnable = true;
		Host.Click(rateButton);
		Assert.False(rate.popup.activeSelf);
		Assert.Empty(Host.OpenedUrls);
		// Offline, a fresh load must not show the popup either.
		Application.internetReachability = NetworkReachability.NotReachable;
		Restart();
		Assert.False(rate.popup.activeSelf);
	}

	[Fact]
	public void J33_RewardedButtonIsInteractableOnlyWhenItsKeyHoldsOne()
	{
		// Only the key written as 1 here unlocks; "Locked" is never written, so its button stays
		// off.
		PlayerPrefs.SetInt("Unlocked", 1);
		Button open = null, shut = null;
		Play(() =>
		{
			open = With<Button>(Obj("A"), b => { b.interactable = false; With<RewardedVideoBtns>(b.gameObject, r => { r.toBeOn = b; r.toBeCheck = "Unlocked"; }); });
			shut = With<Button>(Obj("B"), b => { b.interactable = false; With<RewardedVideoBtns>(b.gameObject, r => { r.toBeOn = b; r.toBeCheck = "Locked"; }); });
		});
		Assert.True(open.interactable);
		Assert.False(shut.interactable);
	}

	[Fact]
	public void J34_AdsInitialiseOnceAndEachCallReachesItsNetwork()
	{
		void Build() => With<TsAdsManager>(Obj("Ads"), a => { a.PSUnityID = "unity-1"; a.PSVungleAd = "vungle-1"; a.PSPlacementID = "place-1"; });
		// Called before any manager exists; the later check that Advertisement.Requests holds only
		// the initialise entry shows this call records nothing.
		TsAdsManager.ShowUnityAd();
		Play(Build, "Menu");
		// A second load of Menu must not initialise again, so each network still shows exactly one
		// init entry.
		Host.LoadScene("Menu");
		Host.Frame();
		Assert.Equal(new[] { "Initialize unity-1" }, Advertisement.Requests);
		Assert.Equal(new[] { "init vungle-1" }, Vungle.Requests);
		Assert.Equal(new[] { "LoadInterstitialAd AudienceNetwork Default" }, Advertising.Requests);
		Assert.True(GameAnalytics.Initialized);
		TsAdsManager.showfb();
		TsAdsManager.ShowUnityAd();
		TsAdsManager.showvungleAds();
		TsAdsManager.showBanner();
		TsAdsManager.hideBanner();
		// Index 0 is the first load. showfb records a show and then a fresh load, followed by the
		// banner show and hide. ShowUnityAd and showvungleAds land in their own lists, and the
		// Vungle play uses PSPlacementID, not the app id.
		Assert.Equal(new[] { "ShowInterstitialAd AudienceNetwork Default", "LoadInterstitialAd AudienceNetwork Default", "ShowBannerAd AudienceNetwork Top SmartBanner", "HideBannerAd AudienceNetwork Default" }, Advertising.Requests.GetRange(1, 4));
		Assert.Equal("Show video", Advertisement.Requests[1]);
		Assert.Equal("playAd place-1", Vungle.Requests[1]);
	}

	/// <summary>
	/// One fixed path in the temp folder, rewritten by every Server call.
	/// </summary>
	static readonly string png = Path.Combine(Path.GetTempPath(), "promo.png");

	/// <summary>The promo server stand-in on a free port of this machine, started once.</summary>
	static string Server(string status, string link)
	{
		// Binding port 0 lets the OS pick a free port, which is read and then released so the
		// server can bind it.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// Writes the fixed bytes the server will hand out as its image file.
		File.WriteAllBytes(png, new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 64, 0, 0, 0, 32, 8, 6, 0, 0, 0 });
		// The server runs on a pool thread, taking port, status, link and file path as arguments;
		// the task is not awaited.
		Task.Run(() => AdServer.Program.Main(new[] { port.ToString(), status, link, png }));
		// Polls the port up to 50 times, 100 ms apart (about 5 s). The first successful connect
		// ends the wait; if none succeeds, the URL is returned anyway.
		for (int tries = 0; tries < 50; tries++)
			try { using var up = new TcpClient("127.0.0.1", port); break; }
			catch (SocketException) { System.Threading.Thread.Sleep(100); }
		return "http://127.0.0.1:" + port;
	}

	GameObject dialog;
	ShowImage shown;
	Button install, cross;

	/// <summary>
	/// The dialog starts at x = -20 with the picture as child 0; install and cross are wired under
	/// it.
	/// </summary>
	void BuildPromo(string url) => BuildRoom(() =>
	{
		With<GameManager>(Obj("GameManager"));
		With<LoadImage>(Obj("Loader"), l => l.serverUrl = url);
		dialog = Obj("Dialog", -20, 0);
		With<Image>(Obj("Picture", 0, 0, dialog.transform));
		shown = With<ShowImage>(Obj("Promo"), s => s.imageToDisplay = dialog);
		install = Wired("Install", shown.addbutton, dialog.transform);
		cross = Wired("Cross", shown.crossbutton, dialog.transform);
	});

	[Fact]
	public void J35_PromoFromTheServerSlidesInAndInstallOpensItsLink()
	{
		string link = "https://play.google.com/store/apps/details?id=com.other.game";
		// By 3.1 s the fetch has stored link and texture and the camera controller is off. One
		// more second slides the dialog to x = 0 with time frozen. Install opens the link and
		// restores time, and a second later the dialog is far left (x < -10000).
		BuildPromo(Server("true", link));
		Host.Wait(3.1);
		Assert.Equal(link, GameManager.Instance.link);
		Assert.Equal(64, GameManager.Instance.texture.width);
		Assert.False(Camera.main.GetComponent<CameraController>().enabled);
		Host.Wait(1);
		Assert.Equal(0, dialog.transform.localPosition.x, 2);
		Assert.Equal(64, dialog.transform.GetChild(0).GetComponent<Image>().sprite.rect.width);
		Assert.Equal(0, Time.timeScale);
		Host.Click(install);
		Assert.Equal(new[] { link }, Host.OpenedUrls);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Camera.main.GetComponent<CameraController>().enabled);
		Host.Wait(1);
		Assert.True(dialog.transform.localPosition.x < -10000);

		// On the reload the popup is checked at 4.1 s; closing it with the cross must not add a
		// second opened URL.
		Restart();
		Host.Wait(4.1);
		Assert.Equal(0, Time.timeScale);
		Host.Click(cross);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Camera.main.GetComponent<CameraController>().enabled);
		Host.Wait(1);
		Assert.True(dialog.transform.localPosition.x < -10000);
		Assert.Single(Host.OpenedUrls);
	}

	[Fact]
	public void NoPromoWhenStatusIsNotTrue()
	{
		// A status other than "true" is stored and logged as a design event. The dialog stays at
		// its start x of -20 and the camera controller stays on.
		BuildPromo(Server("false", "https://play.google.com/store/apps/details?id=com.other.game"));
		Host.Wait(3.1);
		Assert.Equal("false", GameManager.Instance.boolyesno);
		Assert.Contains("Ad is not come:Ad is not come", GameAnalytics.Events);
		Assert.True(Camera.main.GetComponent<CameraController>().enabled);
		Assert.Equal(-20, dialog.transform.position.x);
	}

	[Fact]
	public void NoFetchOffline()
	{
		// With the network unreachable and a closed port, nothing is fetched, so link and texture
		// stay null.
		Application.internetReachability = NetworkReachability.NotReachable;
		BuildPromo("http://127.0.0.1:1");
		Host.Wait(3.1);
		Assert.Null(GameManager.Instance.link);
		Assert.Null(GameManager.Instance.texture);
		Assert.True(Camera.main.GetComponent<CameraController>().enabled);
	}
}
