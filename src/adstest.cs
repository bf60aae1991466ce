/*
 * Puts several ad SDKs behind one lazily created shared instance. Each network has an initialize
 * or cache call and a matching show call. The coroutine methods check once per frame until an ad
 * is ready, then act on it. The class is not a MonoBehaviour, so callers must run those coroutines
 * with StartCoroutine on some component. Call the initialize or cache methods before their show
 * counterparts.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using System.Collections;
using AppTrackerUnitySDK;

public class adstest {
	private static adstest _instance;
	public string AdmobBannerId = string.Empty;
	public string AdmobIntertestialID = string.Empty;
	
	//im UnityAds
	public string UntiyAdId = "YOUR_UNITY_ADS_GAME_ID";
	
	
	public static adstest Instance {
		
		
		get {
			
			
			// The first access creates the instance, and later accesses return that same object.
			if (_instance == null)
			{
				_instance = new adstest();
				return _instance;
			} else
			{
				
				
				return _instance;
			}
		}
	}
	
	
	public void InitializeUnityAds(bool testmode=false){
		Advertisement.Initialize(UntiyAdId,testmode);
	}
	public void Load_Admob_Banner(){
		
		AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.Banner,AdmobAd.AdLayout.Bottom);
	}
	
	public void Show_Admob_Bnanner(){
		AdmobAd.Instance().ShowBannerAd();
	}
	//Im ChartBoost
	
	public void InitChatboost()
	{
		// Caches a default-location interstitial so that ShowChatboost has one to show.
		ChartboostSDK.CBExternal.cacheInterstitial (ChartboostSDK.CBLocation.Default);
	}
	
	public void ShowChatboost()
	{
		ChartboostSDK.CBExternal.showInterstitial (ChartboostSDK.CBLocation.Default);
	}
	
	public void Load_Admob_InterstitialAd(){
		AdmobAd.Instance().LoadInterstitialAd(false);
	}
	
	public void Show_Admob_InterstitialAd(){
		AdmobAd.Instance().ShowInterstitialAd();
	}
	
	public IEnumerator displayunityads(){
		
		
		
		// Yields one frame per check until Unity Ads reports an ad ready, with no timeout.
		while (!Advertisement.IsReady ())
			yield return null;
		
		Advertisement.Show ();
		
		yield return null;
	}
	public static string AppID="YOUR_ADCOLONY_APP_ID";
	public static string Appversion=string.Empty;
	public static string ZoneID="YOUR_ADCOLONY_ZONE_ID";
	public void InitializeAdsColony()
	{
		
		AdColony.Configure(
			Appversion, // Arbitrary app version.
			AppID, // AdColony app ID.
			ZoneID // AdColony Zone ID.
			);
		
	}
	
	
	public IEnumerator DisplayColonyAds(){
		
		// Waits with no time limit until the configured zone has a video.
		while (!AdColony.IsVideoAvailable(ZoneID))
			yield return null;
		
		AdColony.ShowVideoAd(ZoneID);
	} 

	public IEnumerator ShowLeadboltIntertestial()
	{
		// Waits until the inapp placement reports ready, then loads that module.
		while(!AppTrackerAndroid.isAdReady("inapp"))
			yield return null;
		AppTrackerAndroid.loadModule("inapp");
	}
	public static string leatboltApiKey="YOUR_LEADBOLT_API_KEY";
	
	public void InitLeatbolt()
	{
		AppTrackerAndroid.startSession(leatboltApiKey);
	}	
	public void CacheLeatbolt()
	{		
		AppTrackerAndroid.loadModuleToCache("inapp");
	}

	public void Init_StartApp (){
		StartApp.StartAppWrapper.init();
		StartApp.StartAppWrapper.loadAd();
	}


	public void Show_startApp(){
		StartApp.StartAppWrapper.showAd();
		// Loads the next ad right after showing one, so the following call has an ad ready.
		StartApp.StartAppWrapper.loadAd();
	}

}
