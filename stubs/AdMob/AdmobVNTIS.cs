// Stand-in for the AdMob plug-in (AdmobVNTIS): an ad service, not reached here. It keeps whether
// the banner shows and writes what it would show.
using UnityEngine;

public static class AdmobVNTIS
{
    public static bool bannerShown;

    public static void _showBanner()
    {
        if (!bannerShown) Debug.Log("AdMob: banner shown");
        bannerShown = true;
    }

    public static void _hideBanner()
    {
        if (bannerShown) Debug.Log("AdMob: banner hidden");
        bannerShown = false;
    }
}

public static class AdmobVNTIS_Interstitial
{
    public static void _showInterstitial() { Debug.Log("AdMob: interstitial"); }
}
