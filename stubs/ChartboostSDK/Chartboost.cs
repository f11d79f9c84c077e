// Plain stand-in for the Chartboost ad network: requests are logged and no ad ever loads.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() { return name; }

        public static readonly CBLocation GameScreen = new CBLocation("GameScreen");
        public static readonly CBLocation GameOver = new CBLocation("GameOver");
        public static readonly CBLocation MainMenu = new CBLocation("MainMenu");
    }

    public static class Chartboost
    {
        public static Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;

        static void Request(string what, CBLocation location) { Debug.Log("Chartboost: " + what + " at " + location); }

        public static void cacheInterstitial(CBLocation location) { Request("cache interstitial", location); }
        public static void showInterstitial(CBLocation location) { Request("show interstitial", location); }
        public static void cacheMoreApps(CBLocation location) { Request("cache more apps", location); }
        public static void showMoreApps(CBLocation location) { Request("show more apps", location); }
        public static void cacheRewardedVideo(CBLocation location) { Request("cache rewarded video", location); }

        /// <summary>Nothing loads here, so this reports NoAdFound.</summary>
        public static void showRewardedVideo(CBLocation location)
        {
            Request("show rewarded video", location);
            // Fails every time; the real SDK plays a rewarded video once one has been cached.
            didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
        }
    }
}
