/*
 * Destroys the block on any trigger entry; outside scene 1 it first scores a hit and spawns an
 * explosion.
 */
using UnityEngine;

public class Block : MonoBehaviour {

	public Transform explosion;

	void Start(){
		
	}
	
	void OnTriggerEnter() {
		if(Application.loadedLevel != 1) { 
		BreakoutGame.SP.HitBlock();
		Instantiate(explosion, transform.position, Quaternion.identity);
		}
		Destroy(gameObject);
	}
}
