/*
 * Drives RevMob ads from an object kept across scene loads. Start destroys it unless useRevMob is
 * set, and otherwise starts RevMob with the Android and iOS ids. As the listener it mirrors banner
 * visibility into the _kRevMobBannerAdIsVisible pref and tracks whether a fullscreen ad is ready.
 * Each scene load prepares a fullscreen ad if none is held and shows a ready one on scene 2.
 * Showing clears fullScreen so the next load creates a fresh one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyRevMobManager : MonoBehaviour, IRevMobListener{
	
	RevMob revmob;
    RevMobFullscreen fullScreen;

    private bool DoneReceivedFullScreen = false;
	
	public bool useRevMob = false;
	
	// Ids
	public string RevMobIosId;
    public string RevMobAndroidId;
	private bool useRevMob_ios_banner_Ads = false;
		
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	
	//===============================================================
		
	// IRevMobListener methods
    public void AdDidReceive(string revMobAdType){

		// A fullscreen ad can arrive before or after scene 2 loads, so both this callback and
		// OnLevelWasLoaded may show it.
		if(revMobAdType == "Fullscreen"){
			DoneReceivedFullScreen = true;

			if(Application.loadedLevel == 2) {
            fullScreen.Show();
            fullScreen = null;
			}
		}
    }
	
    public void AdDidFail(string revMobAdType){
		if(revMobAdType == "Banner") { 
			// Reset the preferences key
			PlayerPrefs.SetInt("_kRevMobBannerAdIsVisible", 0);
		} 
		else if(revMobAdType == "Fullscreen"){
			DoneReceivedFullScreen = false;
		}
    }
	
    public void AdDisplayed(string revMobAdType){
		if(revMobAdType == "Banner") { 
			// Set the preferences key
			PlayerPrefs.SetInt("_kRevMobBannerAdIsVisible", 1);
		}else if(revMobAdType == "Fullscreen"){
			// Once displayed, the ad no longer counts as ready, so a later scene-2 load waits for
			// a new one.
			DoneReceivedFullScreen = false;
		}
    }
	
    public void UserClickedInTheAd(string revMobAdType){
    }
	
    public void UserClosedTheAd(string revMobAdType){
    }
	
    public void InstallDidReceive(string message){
    }
	
    public void InstallDidFail(string message){
    }
	
    //===============================================================
	
	IEnumerator Start () {

		if(!useRevMob) { 
			// Destroy Object if the Ad is not supposed to display
			Destroy(gameObject);
			yield break;
		}		
		
		if(revmob == null) {
			
			// RevMob App IDs
            var appIds = new Dictionary<string, string>{
                { "Android", RevMobAndroidId },
                { "IOS", RevMobIosId }
            };		
		
			if(useRevMob) { 
				// Start RevMob *****
				revmob = RevMob.Start(appIds, "__MyRevMobManager");
			}
		}

	    yield return new WaitForSeconds(1f);
		
	}
	
	void OnLevelWasLoaded(int currentLevel)  {
		// Load fullscreen
		if(revmob != null){
			// Requests a new fullscreen ad only when none is held.
			if(fullScreen == null){
	           fullScreen = revmob.CreateFullscreen();
			}

			// Shows only on scene 2 and only after AdDidReceive marked an ad ready.
			if(currentLevel == 2 && DoneReceivedFullScreen) {
				fullScreen.Show();
				fullScreen = null;
			}		
		}
	}

	void OnApplicationPause(bool isPaused)
    {
        if(!isPaused && revmob != null)
        {
        }
    }
	
}
