/*
 * After 0.1 s, keeps itself only when mobile controls are on and the Android flag is 1, and then
 * spawns the AdMob prefab if useAdmobAndroid is set. Otherwise it destroys its own object.
 */
using UnityEngine;
using System.Collections;

public class MyAndroidPluginsManager : MonoBehaviour {

	// Assets
	public Transform Admob_Android_prefab;

	public bool useAdmobAndroid = false; 
		
	IEnumerator Start () {

		yield return new WaitForSeconds(0.1f);
		if(PlayerPrefs.GetInt("_kUseMobileControls") == 1) {		
			if(PlayerPrefs.GetInt("_kIsPlayerAndroid") == 1) {
				if(useAdmobAndroid) {
			        Instantiate(Admob_Android_prefab,Vector3.zero,Quaternion.identity);
				}
			} else { 
		        Destroy(gameObject);
			}
		} else { 
		        Destroy(gameObject);
		}
	}	
}
