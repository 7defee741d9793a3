/*
 * Initialises AdMob with the configured Android id and creates a bottom-centred banner on Start
 * and on every resume. It refreshes the ad every 20 s, starting after 5 s.
 */
using UnityEngine;

public class MyAndroidAdMobManager : MonoBehaviour {

	void Start () {     
        // LOAD ADMOB ---------------------------
			Android_Initiate_Admob();
			// Every 20 secs -> Reload the ad in place
			InvokeRepeating("Admob_refreshAd", 5f, 20f); 
	}		
	
	// ANDROID | ADMOB BANNER------------------------------------------------------------------------------------------------	
	void Android_Initiate_Admob()
	{
		createBanner();
	}

	void createBanner()
	{
		AdMobAndroid.init (Set_Ad_Identifiers_v2._Admob_android_id);	
		AdMobAndroid.createBanner(AdMobAndroidAd.BANNER,AdMobAdPlacement.BOTTOM_CENTER);
	}
	
	void OnApplicationPause (bool isPaused)
	{
		if(!isPaused) {
			createBanner();
		}
	}    
	
	/// <summary>
	/// Invoked only by name through InvokeRepeating, so renaming it stops the refreshes.
	/// </summary>
	void Admob_refreshAd()
	{
		AdMobAndroid.refreshAd();
	}
	
}
