/*
 * Shared types for an ad-network bridge: banner position and size choices, native ad kinds, a
 * settings contract, and one family of callback delegates for each ad format (ad view,
 * interstitial, native, rewarded video). Each format pairs a public parameterless callback and a
 * public error callback that takes a message with internal versions that add an int uniqueId.
 * Those internal versions let one handler send an event to the ad instance that owns that id.
 */
namespace AudienceNetwork
{
    public enum AdPosition
    {
        CUSTOM,
        TOP,
        BOTTOM
    }

    public enum AdSize
    {
        BANNER_HEIGHT_50,
        BANNER_HEIGHT_90,
        RECTANGLE_HEIGHT_250
    }

    internal enum NativeAdType
    {
        NativeAd,
        NativeBannerAd
    }

    public delegate void FBAdViewBridgeCallback();
    public delegate void FBAdViewBridgeErrorCallback(string error);
    internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);
    internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);

    public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);
    internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);
    internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);

    public delegate void FBNativeAdBridgeCallback();
    public delegate void FBNativeAdBridgeErrorCallback(string error);
    internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);
    internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);

    public delegate void FBRewardedVideoAdBridgeCallback();
    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);
    internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, string error);
    internal delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);

    /// <summary>
    /// Of the settings operations, getBidderToken is the only one that returns a value.
    /// </summary>
    internal interface IAdSettingsBridge
    {
        void addTestDevice(string deviceID);
        void setUrlPrefix(string urlPrefix);
        void setIsChildDirected(bool childDirected);
        string getBidderToken();
    }
}
