/*
 * Holds the in-app purchase product id constant named NoAds.
 */
namespace EasyMobile
{
    public static class EM_IAPConstants
    {
        public const string Product_NoAds = "NoAds";
    }
}
