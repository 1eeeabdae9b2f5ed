/*
 * Keeps one persistent ad controller across scenes that switches an AdMob banner and four
 * interstitial networks on or off together and decides when an interstitial is attempted. Awake
 * enables everything when showAds is set, then switches it all off again inside the editor. Start
 * registers the close callbacks and pre-caches AdBuddiz and Chartboost ads. Update paces attempts,
 * keeps an AdMob interstitial loading, and calls ShowInterstitial on a timer or on entering pause,
 * and OnLevelWasLoaded adds two scene triggers. ShowInterstitial rotates through the networks
 * using per-network shown flags, and each close callback quits the app when exitAds is set.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using ChartboostSDK;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour {

	public static AdsManager Instance {
		get;
		set;
	}

	public bool showAds = true;
	
	public string AdbuddizID;
	
	public bool useAdMobBanner = true;
	public string BannerAndroidID;
	[HideInInspector]
	public string BannerIosID;
	
	public bool useAdBuddizInterstitial = true;
	public bool useAdMobInterstitial =true;
	
	public bool useChartboostInterstitial = true;
	
	public bool useUnityAdsInterstitial = true;
	
	public string InterstitialAndroidID;
	public string UnityAdsId;
	
	[HideInInspector]
	public string InterstitialIosID;
	
	bool adsEnabled;
	public bool AdsEnabled {
		get {
			return adsEnabled;
		}
	}
	
	
	/// <summary>
	/// Only the AdMob banner does real work here by requesting an ad; the other helpers just raise
	/// their enabled flags when the matching use flag is on.
	/// </summary>
	public void EnableAds() {
		
		EnableAdMobBanner();
		EnableAdbuddizInter();
		EnableAdMobInter();
		EnableUnityAdsInter();
		EnableChartboostInter();
			
		adsEnabled = true;
		
	}
	
	public void DisableAds() {
		
		DisableAdMobBanner();
		DisableAdbuddizInter();
		DisableAdMobInter();
		DisableChartboostInter();
		DisableUnityAdsInter();
		
		adsEnabled = false;
	}
	
	void EnableAdbuddizInter(){
		if(useAdBuddizInterstitial)
			adBuddizInterEnabled = true;
	}
	
	void EnableChartboostInter(){
		if(useChartboostInterstitial)
			ChartboostInterEnabled = true;
	}
	
	void EnableUnityAdsInter(){
		if(useUnityAdsInterstitial)
			UnityAdsInterEnabled = true;
	}
	
	void DisableAdMobBanner(){
		if(useAdMobBanner)
			adMobBannerEnabled = false;
	}
	
	void DisableAdbuddizInter() {
		adBuddizInterEnabled = false;
	}
	
	void DisableChartboostInter() {
		ChartboostInterEnabled = false;
	}
	
	void DisableUnityAdsInter() {
		UnityAdsInterEnabled = false;
	}
	
	void EnableAdMobBanner() {
		if(useAdMobBanner){
			RequestBanner();
			adMobBannerEnabled = true;
		}
	}
	
	void EnableAdMobInter() {
		if(useAdMobInterstitial)
			AdMobInterEnabled = true;
	}
	
	void DisableAdMobInter() {
		if(bannerView != null)
			bannerView.Destroy();
		AdMobInterEnabled = false;
	}
	
	
	/// <summary>
	/// The first instance survives scene loads and becomes Instance, while a later duplicate
	/// removes only this component and leaves its GameObject. In the editor, ads are switched off
	/// right after being enabled and the component is disabled, so Update never runs there.
	/// </summary>
	void Awake () {

		if (Instance == null) {
			
			DontDestroyOnLoad(gameObject);
			Instance = this;
			
			if(showAds){
				EnableAds();
			}

			if(Application.isEditor){
				DisableAds();
				enabled = false;
			}			
		} else {
			Destroy(this);
		}
		
	}
	
	void Start () {
		
		if(useAdBuddizInterstitial){
			
			EnableAdbuddizInter();
			
			AdBuddizBinding.SetLogLevel(AdBuddizBinding.ABLogLevel.Info);
			AdBuddizBinding.SetAndroidPublisherKey(AdbuddizID);
			// Closing an AdBuddiz ad routes to DidHideAd, which can quit the app; OnDisable
			// removes this handler.
			AdBuddizManager.didHideAd += DidHideAd; 
			AdBuddizBinding.CacheAds();
		}
		
		if(useAdMobInterstitial){
			
			EnableAdMobInter();
			
		}
		
		
		if(useChartboostInterstitial){
			
			EnableChartboostInter();
			
			Chartboost.didDismissInterstitial += didChartboost;
			Chartboost.didCloseInterstitial += didChartboost;
			
			Chartboost.cacheInterstitial(CBLocation.Default);
		}


		if(useUnityAdsInterstitial){
			EnableUnityAdsInter();
		}
		
	}
	
	/// <summary>
	/// Each call tries the networks in the order Chartboost, Unity Ads, AdBuddiz, AdMob, skipping
	/// any that is unused or whose shown flag is already set. A network that shows an ad returns
	/// with its flag left set, so the next call starts at the one after it, while a network with no
	/// ready ad falls through to the next one in the same call. Whenever the end is reached without
	/// an earlier return, all flags reset and the cycle starts over.
	/// </summary>
	public void ShowInterstitial(){
		
		if(adsEnabled){
			
			// delay starts equal to maxDelay, so the first call goes through; after that, Update
			// must add two seconds back before another attempt, so a call 1.5 s later returns
			// here.
			if(delay < maxDelay) 
				return;
			else
				delay = 0;
			
			if(useChartboostInterstitial && !chartboostInterShown){
				
				chartboostInterShown = true;
				
				if(Chartboost.hasInterstitial(CBLocation.Default)){
					
					Chartboost.showInterstitial(CBLocation.Default);
					
					return;
				}
			}
			
			if(useUnityAdsInterstitial && !unityadsInterShown){
				
				unityadsInterShown = true;
				
				if(Advertisement.isReady()){
					
					Advertisement.Show(null, new ShowOptions { resultCallback = didUnityAds });
					return;
					
				}else{
					
					Advertisement.Initialize(UnityAdsId);

				}
			}


			if(useAdBuddizInterstitial && !adbuddizInterShown){
				
				adbuddizInterShown = true;
				
				if(AdBuddizBinding.IsReadyToShowAd()){
					
					AdBuddizBinding.ShowAd();
					
					return;
				}

			}
			
			if(useAdMobInterstitial && !admobInterShown){
				
				admobInterShown = true;
				
				if(interstitial.IsLoaded() ) {
					
					interstitial.Show(); 
					interstitialRequested = false;
				}
			}
			
			chartboostInterShown = false;
			admobInterShown = false;
			unityadsInterShown = false;
			adbuddizInterShown = false;
			
		}
	}
	
	float delay = 2;
	float maxDelay = 2;

	public bool showInterstitialOnLwasL = true;
	
	void Update () {
		
		if(adsEnabled){
			
			if(delay < maxDelay)
				delay += Time.deltaTime;
			
			// One request is kept outstanding, and ShowInterstitial clears the flag after showing
			// an ad so that the next one loads.
			if(useAdMobInterstitial && !interstitialRequested){
				RequestInterstitial();
				interstitialRequested = true;
			}
			
			if(showInterstitialOnTimer){
				if(timer > interstitialTime){
					timer = 0;
					ShowInterstitial();
				}else
					timer += Time.deltaTime;
			}
			
			// The latch makes entering pause trigger a single attempt, and it rearms once pause
			// ends.
			if(MApplication.instance.pause && !interstitialShownInPause){
				interstitialShownInPause = true;
				ShowInterstitial();
			}
			
			if(!MApplication.instance.pause){
				interstitialShownInPause = false;
			}
			
		}
		
	}
	
	
	
	void OnLevelWasLoaded(){
		
		if(showInterstitialOnLwasL){
			if(Application.loadedLevelName == "Settings" || Application.loadedLevelName == "Levels"){
				ShowInterstitial();
			}
		}
		
	}
	
	[HideInInspector]
	public bool interstitialRequested;
	bool interstitialShownInPause;

	
	BannerView bannerView;
	
	InterstitialAd interstitial;
	
	bool adMobBannerEnabled;
	bool adBuddizInterEnabled;
	bool AdMobInterEnabled;
	bool ChartboostInterEnabled;
	bool UnityAdsInterEnabled;
	
	[HideInInspector]
	public bool exitAds;
	
	[HideInInspector]
	public bool firstScreenAds;
	
	[HideInInspector]
	public bool showInterstitialOnTimer;
	
	[HideInInspector]
	public float interstitialTime;
	
	float timer;
	
	void RequestBanner() {
		
		string adUnitId = BannerAndroidID;
		
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		
		AdRequest request = createAdRequest();
		// Load the banner with the request.
		bannerView.LoadAd(request);
	}
	
	void RequestInterstitial() {
		string adUnitId = InterstitialAndroidID;
		
		// Create an interstitial.
		interstitial = new InterstitialAd(adUnitId);
		// Register for ad events.
		
		interstitial.AdClosed += HandleInterstitialClosed;
		// Load an interstitial ad.
		interstitial.LoadAd(createAdRequest());
	}
	
	// Returns an ad request with custom ad targeting.
	AdRequest createAdRequest() {
		// The banner and every interstitial load with a request built here, so its test devices,
		// keyword and targeting apply to each AdMob load.
		return new AdRequest.Builder()
			.AddTestDevice(AdRequest.TestDeviceSimulator)
				.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
				.AddKeyword("game")
				.SetGender(Gender.Male)
				.SetBirthday(new DateTime(1985, 1, 1))
				.TagForChildDirectedTreatment(false)
				.AddExtra("color_bg", "9B30FF")
				.Build();
	}
	bool chartboostInterShown;
	bool admobInterShown;
	bool unityadsInterShown;
	bool adbuddizInterShown;
	
	

	
	void OnDisable() {
		AdBuddizManager.didHideAd -= DidHideAd;
		Chartboost.didDismissInterstitial -= didChartboost;
		Chartboost.didCloseInterstitial -= didChartboost;
	}
	
	
	/// <summary>
	/// Every network's close callback behaves the same way: with exitAds set, dismissing the ad
	/// quits the application.
	/// </summary>
	public void HandleInterstitialClosed(object sender, EventArgs args) {
		if(exitAds)
			Application.Quit();
	}
	
	void DidHideAd() { 
		if(exitAds)
			Application.Quit();
		
	} 
	
	void didChartboost(CBLocation location){
		if(exitAds)
			Application.Quit();
	}
	
	void didUnityAds(ShowResult result){
		if(exitAds)
			Application.Quit();
	}
	
	
}
