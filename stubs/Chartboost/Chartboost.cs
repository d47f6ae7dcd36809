// Stand-in for the Chartboost SDK (ChartboostSDK): an ad service, not reached here. It writes
// what it would show, and reports a cached interstitial on the next frame.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        readonly string name;

        CBLocation(string name) { this.name = name; }

        public static readonly CBLocation Default = new CBLocation("Default");

        public override string ToString() { return name; }
    }

    public static class Chartboost
    {
        public static event Action<CBLocation> didCacheInterstitial;

        public static void showMoreApps(CBLocation location) { Debug.Log("Chartboost: more apps at " + location); }

        internal static void Cached(CBLocation location)
        {
            if (didCacheInterstitial != null) didCacheInterstitial(location);
        }
    }

    public static class CBExternal
    {
        public static void cacheInterstitial(CBLocation location) { Engine.Later(() => Chartboost.Cached(location)); }

        public static void showInterstitial(CBLocation location) { Debug.Log("Chartboost: interstitial at " + location); }
    }
}
