namespace GoogleMobileAds.Api
{
    using UnityEngine;

    public enum NativeAdType : int
    {
        CustomTemplate
    }
}
