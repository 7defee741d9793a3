/*
 * Resets three ad-visibility flags in PlayerPrefs to 0 at start. After 0.1 s, if mobile controls
 * are on and the Android flag is 0, it spawns whichever iOS ad prefabs are enabled.
 */
using UnityEngine;
using System.Collections;

public class InitialPlayerPrefs : MonoBehaviour {

	public bool useiAD = false;	
	public bool useAdmobIphone = false;

	public Transform ios_iAd_prefab;
	public Transform ios_Admob_prefab;


	IEnumerator Start() { 

		//=== Set prefs -> Ads Visiblity ===
			PlayerPrefs.SetInt("_kiAdIsVisible", 0);
			PlayerPrefs.SetInt("_kAdmobIphoneIsVisible", 0);
            PlayerPrefs.SetInt("_kRevMobBannerAdIsVisible", 0);


		yield return new WaitForSeconds(0.1f);
		if(PlayerPrefs.GetInt("_kUseMobileControls") == 1) {
			if(PlayerPrefs.GetInt("_kIsPlayerAndroid") == 0) {

				if(useiAD) { 
					Instantiate(ios_iAd_prefab,Vector3.zero,Quaternion.identity);
				}

				if(useAdmobIphone) { 
					Instantiate(ios_Admob_prefab,Vector3.zero,Quaternion.identity);
				}

			}
		}
	}	
}
