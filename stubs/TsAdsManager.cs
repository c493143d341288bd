// Stand-in for TsAdsManager, the ads and store wrapper: each call writes through Debug.Log what it
// would have shown or opened, and shows nothing.
using UnityEngine;

public static class TsAdsManager
{
    public static void InitializeAdmobInterstitial() { Debug.Log("TsAdsManager: Admob interstitial initialized (no ad is loaded)"); }

    public static void ShowAdmobInterstitial() { Debug.Log("TsAdsManager: would show the Admob interstitial"); }

    public static void ShowUnityAd() { Debug.Log("TsAdsManager: would show the Unity ad"); }

    public static void ShowChartboost() { Debug.Log("TsAdsManager: would show the Chartboost ad"); }

    public static void RateUs() { Debug.Log("TsAdsManager: would open the store page to rate the game"); }
}
