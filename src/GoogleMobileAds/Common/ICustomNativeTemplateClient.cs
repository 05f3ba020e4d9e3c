/*
 * Gives access to a custom native template ad: its template ID, named text and image assets as raw
 * bytes, and click reporting by asset name.
 */
using System.Collections.Generic;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface for native ad client.
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        // Records that an impression has been recorded for the native ad.
        void RecordImpression();
    }
}
