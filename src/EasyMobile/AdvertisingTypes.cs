/*
 * Enums for choosing ad networks, ad formats, banner placement, orientation, automatic loading and
 * child-directed treatment.
 */
namespace EasyMobile
{
    public enum AdChildDirectedTreatment
    {
        Unspecified,
        Yes,
        No
    }

    public enum AdNetwork
    {
        None,
        AdColony,
        AdMob,
        AudienceNetwork,
        Chartboost,
        Heyzap,
        IronSource,
        MoPub,
        TapJoy,
        UnityAds
    }

    public enum AdOrientation
    {
        AdOrientationPortrait,
        AdOrientationLandscape,
        AdOrientationAll
    }

    public enum AdType
    {
        Banner,
        Interstitial,
        Rewarded
    }

    public enum AutoAdLoadingMode
    {
        None,
        LoadDefaultAds,
        LoadAllDefinedPlacements
    }

    /// <summary>
    /// Values are set by hand to equal the matching AdNetwork members (AdMob 2, AudienceNetwork 3,
    /// Heyzap 5, IronSource 6, MoPub 7), so a cast between the two enums keeps the same network.
    /// The gaps at 1 and 4 are AdColony and Chartboost there.
    /// </summary>
    public enum BannerAdNetwork
    {
        None = 0,
        AdMob = 2,
        AudienceNetwork = 3,
        Heyzap = 5,
        IronSource = 6,
        MoPub = 7
    }

    public enum BannerAdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    /// <summary>
    /// Members follow the same order as AdNetwork, so the implicit values 0 to 9 match it.
    /// </summary>
    public enum InterstitialAdNetwork
    {
        None,
        AdColony,
        AdMob,
        AudienceNetwork,
        Chartboost,
        Heyzap,
        IronSource,
        MoPub,
        TapJoy,
        UnityAds
    }

    public enum RewardedAdNetwork
    {
        None,
        AdColony,
        AdMob,
        AudienceNetwork,
        Chartboost,
        Heyzap,
        IronSource,
        MoPub,
        TapJoy,
        UnityAds
    }
}
