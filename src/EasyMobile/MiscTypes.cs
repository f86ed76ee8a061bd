/*
 * Option enums and a parameter struct for media, saved-game, in-app purchase and lifecycle
 * features, plus the saved-game conflict-resolver delegate.
 */
namespace EasyMobile
{
    public enum ClipPlayerScaleMode
    {
        None,
        AutoHeight,
        AutoWidth
    }

    public enum GPGSSavedGameDataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }

    public struct GiphyUploadParams
    {
        public string localImagePath;
        public string sourceImageUrl;
        public string tags;
        public string sourcePostUrl;
        public bool isHidden;
    }

    /// <summary>
    /// Only the first five members share values with IAPStore (0 to 4); NotSpecified is 5, which is
    /// MacAppStore there, so a cast maps NotSpecified to MacAppStore.
    /// </summary>
    public enum IAPAndroidStore
    {
        GooglePlay,
        AmazonAppStore,
        CloudMoolah,
        SamsungApps,
        XiaomiMiPay,
        NotSpecified
    }

    public enum IAPProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum IAPStore
    {
        GooglePlay,
        AmazonAppStore,
        CloudMoolah,
        SamsungApps,
        XiaomiMiPay,
        MacAppStore,
        AppleAppStore,
        WinRT,
        TizenStore,
        FacebookStore
    }

    public enum SavedGameConflictResolutionStrategy
    {
        UseBase,
        UseRemote
    }

    /// <summary>
    /// Receives both conflicting versions with their raw data and returns the strategy member that
    /// picks one of them.
    /// </summary>
    public delegate SavedGameConflictResolutionStrategy SavedGameConflictResolver(SavedGame baseVersion, byte[] baseVersionData, SavedGame remoteVersion, byte[] remoteVersionData);
}

namespace EasyMobile.Internal
{
    /// <summary>
    /// The method names and parameters match Unity's MonoBehaviour focus, pause and quit messages.
    /// </summary>
    public interface IAppLifecycleHandler
    {
        void OnApplicationFocus(bool isFocus);

        void OnApplicationPause(bool isPaused);

        void OnApplicationQuit();
    }
}
