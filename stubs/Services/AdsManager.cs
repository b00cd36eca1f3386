// Stands in for the ads plug-in (Chartboost / AppLovin manager): prints the ads it would cache and show.
using System;

public static class AdsManager {

	public static string ChartboostIOS_ID;
	public static string ChartboostIOS_SECRET;
	public static string ChartboostGOOGLEPLAY_ID;
	public static string ChartboostGOOGLEPLAY_SECRET;
	public static string ChartboostAMAZONSTORE_ID;
	public static string ChartboostAMAZONSTORE_SECRET;
	public static string AppLovinSECRET;

	// Which kinds of ads are on; all off until SetAds.
	private static bool mainAds;
	private static bool gameOverAds;
	private static bool bannerAds;

	public static void Init() {
		Console.WriteLine("ads init");
	}

	public static void SetAds(int mainads, int goads, int videoads, int bannerads) {
		mainAds = mainads != 0;
		gameOverAds = goads != 0;
		bannerAds = bannerads != 0;
		Console.WriteLine("ads set " + mainads + " " + goads + " " + videoads + " " + bannerads);
	}

	public static void CacheMainAds() {
		if (mainAds)
			Console.WriteLine("ad cache main");
	}

	public static void CacheGameOverAds() {
		if (gameOverAds)
			Console.WriteLine("ad cache gameover");
	}

	public static void ShowMainAds() {
		if (mainAds)
			Console.WriteLine("ad show main");
	}

	public static void ShowGameOverAds() {
		if (gameOverAds)
			Console.WriteLine("ad show gameover");
	}

	public static void ShowBanner() {
		if (bannerAds)
			Console.WriteLine("ad show banner");
	}
}
