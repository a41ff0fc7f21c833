// Stand-in for the ad SDK: no ad is shown and no settings are fetched; each call says on the
// console what was asked.
using UnityEngine;

namespace GssAdSdk
{
    /// <summary>
    /// The behaviour the SDK answers when its settings call succeeds or fails.
    /// </summary>
    public abstract class GSSNetworkHandlerDelegate : MonoBehaviour
    {
        public abstract void NetworkCallFailure(string errorMsg);

        public abstract void NetworkCallSuccess(string data);
    }

    public static class TenlogixAds
    {
        public static void getInterestitial(string placement)
        {
            Debug.Log("Ad " + placement + " asked for, none shown");
        }

        public static void init(string data)
        {
            Debug.Log("Ads init with " + (data ?? "null"));
        }
    }
}
