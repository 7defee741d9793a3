// Stand-in for the AdMob Android plug-in, an ad service that is not rebuilt: it keeps what it was asked and prints each call.
using UnityEngine;

public enum AdMobAndroidAd { BANNER }

public enum AdMobAdPlacement { BOTTOM_CENTER }

public static class AdMobAndroid {

	public static string appId;
	public static AdMobAndroidAd banner;
	public static AdMobAdPlacement placement;
	public static int banners, refreshes;

	public static void init(string id) {
		appId = id;
		Engine.Say("AdMobAndroid.init " + id);
	}

	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement where) {
		banner = type;
		placement = where;
		banners++;
		Engine.Say("AdMobAndroid.createBanner " + type + " " + where);
	}

	public static void refreshAd() {
		refreshes++;
		Engine.Say("AdMobAndroid.refreshAd");
	}
}
