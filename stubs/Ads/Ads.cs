// Plain stand-ins for the six ad SDKs that adstest calls (Unity Ads, AdMob, Chartboost, AdColony,
// Leadbolt's AppTracker, StartApp): no ids are checked and nothing goes to a network. Each shows an
// ad only once it is set up and one is loaded or cached, and writes a line naming the network and
// what it showed; an interstitial shown uses up the one loaded or cached.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId, bool testMode) => initialized = true;

        public static bool IsReady() => initialized;

        public static void Show()
        {
            if (initialized)
                Console.WriteLine("Unity Ads: video");
        }
    }
}

public class AdmobAd
{
    public enum BannerAdType { Banner }
    public enum AdLayout { Bottom }

    static readonly AdmobAd instance = new AdmobAd();
    AdLayout? bannerLayout;
    bool interstitialLoaded;

    public static AdmobAd Instance() => instance;

    public void LoadBannerAd(BannerAdType type, AdLayout layout) => bannerLayout = layout;

    public void ShowBannerAd()
    {
        if (bannerLayout != null)
            Console.WriteLine($"AdMob: banner at {bannerLayout}");
    }

    // adstest passes false; the flag changes nothing here.
    public void LoadInterstitialAd(bool flag) => interstitialLoaded = true;

    public void ShowInterstitialAd()
    {
        if (interstitialLoaded)
            Console.WriteLine("AdMob: interstitial");
        interstitialLoaded = false;
    }
}

namespace ChartboostSDK
{
    public enum CBLocation { Default }

    public static class CBExternal
    {
        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static void cacheInterstitial(CBLocation location) => cached.Add(location);

        public static void showInterstitial(CBLocation location)
        {
            if (cached.Remove(location))
                Console.WriteLine($"Chartboost: interstitial at {location}");
        }
    }
}

public static class AdColony
{
    static readonly HashSet<string> zones = new HashSet<string>();

    public static void Configure(string appVersion, string appId, params string[] zoneIds) => zones.UnionWith(zoneIds);

    public static bool IsVideoAvailable(string zoneId) => zones.Contains(zoneId);

    public static void ShowVideoAd(string zoneId)
    {
        if (IsVideoAvailable(zoneId))
            Console.WriteLine($"AdColony: video in {zoneId}");
    }
}

namespace AppTrackerUnitySDK
{
    public static class AppTrackerAndroid
    {
        static bool session;
        static readonly HashSet<string> cached = new HashSet<string>();

        public static void startSession(string apiKey) => session = true;

        public static void loadModuleToCache(string placement) => cached.Add(placement);

        public static bool isAdReady(string placement) => session && cached.Contains(placement);

        public static void loadModule(string placement)
        {
            if (isAdReady(placement) && cached.Remove(placement))
                Console.WriteLine($"Leadbolt: {placement} module");
        }
    }
}

namespace StartApp
{
    public static class StartAppWrapper
    {
        static bool initialized, loaded;

        public static void init() => initialized = true;

        public static void loadAd() => loaded = initialized;

        public static void showAd()
        {
            if (loaded)
                Console.WriteLine("StartApp: ad");
            loaded = false;
        }
    }
}
