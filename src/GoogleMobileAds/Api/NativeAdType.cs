namespace GoogleMobileAds.Api
{
    // Specifies the NativeAdType format of an ad.
    public enum NativeAdType
    {
        // Specified that the NativeAdType is a custom type.
        CustomTemplate,
    }
}
