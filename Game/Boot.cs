/*
 * Boot setup runs in Awake: it sets the frame rate, registers notifications, subscribes to
 * VPrizes' init events, configures AdsManager, seeds first-run prefs and starts VPrizes. Whichever
 * init event fires then caches the main ads and starts DelayedLoad. DelayedLoad shows the ads and
 * loads the Game scene 0.3 seconds later. OnDisable removes both event handlers.
 */
using UnityEngine;
using System.Collections;

public class Boot : MonoBehaviour {

	public tk2dTextMesh msg;
	
	bool isLoading = false;
	
	private bool canTapToStart = false;

	private string pushDeviceToken = string.Empty;

	void remoteRegistrationSucceeded(string deviceToken){
		pushDeviceToken = deviceToken;

		PlayerPrefs.SetString("pt", deviceToken);
		
		VPrizes.SetPushNotificationId(deviceToken);
	}
	
	void initSucceed(){
		
		// Each setting defaults to 1 and is replaced only when VPrizes returns a non-null value,
		// which is parsed as an integer.
		int mainads = 1;
		int goads = 1;
		int bannerads = 1;
		
		if(VPrizes.GetVar("mainads") != null){
			mainads = int.Parse(VPrizes.GetVar("mainads"));
		}
		
		if(VPrizes.GetVar("goads") != null){
			goads = int.Parse(VPrizes.GetVar("goads"));
		}
		
		if(VPrizes.GetVar("timestoshowgoads") != null){
			PlayerPrefs.SetInt("timestoshowgoads", int.Parse(VPrizes.GetVar("timestoshowgoads")));
		}
		
		if(VPrizes.GetVar("bannerads") != null){
			bannerads = int.Parse(VPrizes.GetVar("bannerads"));
		}
		
		AdsManager.SetAds(mainads, goads, 1, bannerads ); 
		
		AdsManager.CacheMainAds();
		
		StartCoroutine(DelayedLoad());
	}
	
	void initFailed(){
		
		// GetInt returns 0 for a missing key, so a missing or non-positive value becomes 5.
		if(PlayerPrefs.GetInt("maxvideosperday") <= 0){
			PlayerPrefs.SetInt("maxvideosperday", 5);
		}
		
		AdsManager.CacheMainAds();

		StartCoroutine(DelayedLoad());

	}
	
	void OnDisable(){
		VPrizes.initSucceedEvent -= initSucceed;
		VPrizes.initFailedEvent -= initFailed;
	}
	
	bool CheckInternetConnection(){
		// Besides Unity's reachability check, a loopback address is also treated as offline.
		return Application.internetReachability != NetworkReachability.NotReachable && Network.player.ipAddress != "127.0.0.1";
	}

	void Awake () {

		Application.targetFrameRate = 60;
		
		NotificationCenterBinding.Register();
		
		// The handlers are subscribed before VPrizes.Init is called below, so neither outcome is
		// missed.
		VPrizes.initSucceedEvent += initSucceed;
		VPrizes.initFailedEvent += initFailed;
		
		VPrizes.SetPlatform( DravoDorPlatform.GooglePlay );
		
		AdsManager.ChartboostIOS_ID = "CHARTBOOST_IOS_APP_ID";
		AdsManager.ChartboostIOS_SECRET = "CHARTBOOST_IOS_APP_SIGNATURE";
	
		AdsManager.ChartboostGOOGLEPLAY_ID = "CHARTBOOST_GOOGLEPLAY_APP_ID";
		AdsManager.ChartboostGOOGLEPLAY_SECRET = "CHARTBOOST_GOOGLEPLAY_APP_SIGNATURE";
	
		AdsManager.ChartboostAMAZONSTORE_ID = "CHARTBOOST_AMAZON_APP_ID";
		AdsManager.ChartboostAMAZONSTORE_SECRET = "CHARTBOOST_AMAZON_APP_SIGNATURE";
	
		AdsManager.AppLovinSECRET = "APPLOVIN_SDK_KEY";
	
		AdsManager.Init();
		
		// An unset key reads as 0, so ad defaults are seeded whenever firstrun has not been
		// stored.
		if(PlayerPrefs.GetInt("firstrun") == 0){
			PlayerPrefs.SetInt("timestoshowgoads", 1);
			PlayerPrefs.SetInt("timesgameover", 0);

			AdsManager.SetAds(1, 1, 1, 1);
		}
		
		VPrizes.SetBundleVersion(  "1.01" );
		VPrizes.Init( "VPRIZES_APP_KEY", "VPRIZES_APP_SECRET", VPrizes.currentStore );
		
		int playedtimes = PlayerPrefs.GetInt("playedtimes");
		// Counts launches, and the first launch stores 1.
		playedtimes ++;
		PlayerPrefs.SetInt("playedtimes", playedtimes);
		
		FlurryAnalyticsAndroid.startSession( "FLURRY_API_KEY" );

	}
	
	void Start(){
		

	}

	IEnumerator DelayedLoad(){
		
		AdsManager.ShowMainAds();
		
		yield return new WaitForSeconds(0.3f);
		
		Application.LoadLevel("Game");
	}
}
