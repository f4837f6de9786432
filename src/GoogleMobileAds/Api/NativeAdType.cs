/*
 * Native ad kinds; only a custom template kind is defined.
 */
namespace GoogleMobileAds.Api
{
    using UnityEngine;

    public enum NativeAdType
    {
        CustomTemplate
    }
}
