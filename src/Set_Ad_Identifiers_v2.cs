/*
 * Start copies the inspector's Admob_android_id into a static field shared by all instances.
 */
using UnityEngine;

public class Set_Ad_Identifiers_v2 : MonoBehaviour {

public string Admob_android_id;
public static string _Admob_android_id;

	// Use this for initialization
	void Start () {
	_Admob_android_id = Admob_android_id;
	}
}
