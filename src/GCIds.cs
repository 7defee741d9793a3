/*
 * Copies the inspector-set id into a static field on Start for code that has no reference to this
 * component.
 */
using UnityEngine;

public class GCIds : MonoBehaviour {

public string GcLbIdCurrentScore;
public static string currentScore_gc_lb_id;

	// Use this for initialization
	void Start () {
	currentScore_gc_lb_id = GcLbIdCurrentScore;
	}
}
