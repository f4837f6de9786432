using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    public interface ICustomNativeTemplateClient
    { 
        string GetTemplateId();

        /// <summary>
        /// Gets the image for the asset at the specified key as an array of bytes.
        /// Throws <c>ArgumentException</c> if no asset exists for that key.
        /// </summary>
        /// <param name="key">Key.</param>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets a list of the assets available.
        /// </summary>
        /// <returns>The available asset names.</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets the content of the text asset for the given key.
        /// Throws <c>ArgumentException</c> if no asset exist for that key.
        /// </summary>
        /// <returns>The text.</returns>
        /// <param name="key">Key.</param>
        string GetText(string key);

        /// <summary>
        /// Performs the click action for the asset with the specified key.
        /// </summary>
        /// <param name="assetName">Asset name.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// For custom native ad assets, one should call this method when the ad is displayed.
        /// </summary>
        void RecordImpression();
    }
}
