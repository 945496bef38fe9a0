/*
 * Enumerations for in-app purchase product kinds and target stores; IAPAndroidStore lists Android
 * stores plus NotSpecified.
 */
namespace EasyMobile
{
    public enum IAPProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum IAPStore
    {
        AmazonApps,
        AppleAppStore,
        GooglePlay,
        MacAppStore,
        SamsungApps,
        WindowsStore
    }

    public enum IAPAndroidStore
    {
        GooglePlay,
        AmazonAppStore,
        SamsungApps,
        NotSpecified
    }
}
