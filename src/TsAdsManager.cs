/*
 * Sets up ad networks once per app run and exposes static calls for banners, interstitials, Unity
 * Ads video, Vungle ads and the store rating page. The first Start copies the Android Inspector
 * IDs into static fields, initializes Unity Ads and Vungle, preloads an Audience Network
 * interstitial through EasyMobile and calls Analytics.init. The static flag makes later instances
 * skip all of this.
 */
using EasyMobile;
using UnityEngine;
using UnityEngine.Advertisements;

public class TsAdsManager : MonoBehaviour
{
    [Space(20)]
    static string AndroidUnityIDLoc;
    static string IOSUnityIDLoc;
    static string AndroidvungleIDLoc;
    static string IOSvungleIDLoc;
    static string Androidvungleplacement;
    static string IOSvungleIDplacemnet;
    static string GooglePackageLoc;
    static string AppleUrl;
    /// <summary>
    /// Static, so it stays set across scene loads and only the first TsAdsManager's IDs are used.
    /// </summary>
    public static bool FirstTimeFlag;

    [Header("Google Ad Id's")]
    public string PSUnityID=string.Empty;
    public string PSVungleAd = string.Empty;
    public string PSPlacementID = string.Empty;
    public string GooglePackage = string.Empty;

    [Header("Apple Ad Id's")]
    public string APUnityID = string.Empty;
    public string ApVungleAd = string.Empty;
    public string ApPlacementID = string.Empty;
    public string AppleUrlLoc = string.Empty;

    // Use this for initialization
    void Start()
    {
        if (!FirstTimeFlag)
        {
            FirstTimeFlag = true;

            AndroidUnityIDLoc = PSUnityID;
            AndroidvungleIDLoc = PSVungleAd;
            Androidvungleplacement = PSPlacementID;
            GooglePackageLoc = GooglePackage;

            InitializeUnityAds();
            InitializevungleAds();
            EasyMobile.Advertising.LoadInterstitialAd(InterstitialAdNetwork.AudienceNetwork, AdPlacement.Default);
            Analytics.init();
        }
    }

    #region Unity Ads Methods
    public static void showBanner()
    {
        Advertising.ShowBannerAd(BannerAdNetwork.AudienceNetwork, BannerAdPosition.Top, BannerAdSize.SmartBanner);
    }
    public static void hideBanner()
    {
        Advertising.HideBannerAd(BannerAdNetwork.AudienceNetwork, AdPlacement.Default);
    }
    public void InitializeUnityAds()
    {
        // Only the Android ID is used here, whatever the platform.
        string gameId = AndroidUnityIDLoc;

        if (Advertisement.isSupported)
            Advertisement.Initialize(gameId);
    }


#endregion

    #region vungle Ads Methods

    public void InitializevungleAds()
    {
        string gameId = AndroidvungleIDLoc;
        Debug.Log("gameidf" + gameId);
        Vungle.init(gameId);
    }

    public static void showvungleAds()
    {
        string placement = Androidvungleplacement;
        Debug.Log("gameidP" + placement);
        Vungle.playAd(placement);
    }
    #endregion

    #region ALL Commonly Used Methods
    public static void ShowUnityAd()
    {
        // Shows the video placement only when it is already loaded; otherwise the call does
        // nothing.
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }
    public static void showfb()
    {
        // Loads the next interstitial right after showing one, so a later call has one ready.
        Advertising.ShowInterstitialAd(InterstitialAdNetwork.AudienceNetwork, AdPlacement.Default);
        Advertising.LoadInterstitialAd(InterstitialAdNetwork.AudienceNetwork, AdPlacement.Default);
    }
    #endregion ALL Commonly Used Methods
    #region RateUS Methods
    public static void RateUs()
    {
        // Opens the store page only when GameManager's exit dialog flag is false, using the
        // package saved in Start.
        if (!GameManager.Instance.b_ExitDialogEnable)
            Application.OpenURL("market://details?id=" + GooglePackageLoc);
    }
    public static void LoadMoreFun()
    {
    }
    #endregion
}
