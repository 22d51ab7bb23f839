using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
        /// <summary>
        /// Platform client behind a custom native template ad. Assets are addressed by string key,
        /// and GetAvailableAssetNames lists the keys. Pass the asset name to PerformClick when the
        /// user taps it. Call RecordImpression when the ad is displayed.
        /// </summary>
        public interface ICustomNativeTemplateClient
        {
                /// <summary>
                /// Gets the template Id.
                /// </summary>
                /// <returns>The template identifier.</returns>
                string GetTemplateId();

                /// <summary>
                /// Gets the byte array.
                /// </summary>
                /// <returns>The byte array.</returns>
                /// <param name="key">Key.</param>
                byte[] GetImageByteArray(string key);

                /// <summary>
                /// Gets the available asset names.
                /// </summary>
                /// <returns>The available asset names.</returns>
                List<string> GetAvailableAssetNames();

                /// <summary>
                /// Gets the text.
                /// </summary>
                /// <returns>The text.</returns>
                /// <param name="key">Key.</param>
                string GetText(string key);

                /// <summary>
                /// Performs the click.
                /// </summary>
                /// <param name="assetName">Asset name.</param>
                void PerformClick(string assetName);

                /// <summary>
                /// Records the impression.
                /// </summary>
                void RecordImpression();
        }
}
