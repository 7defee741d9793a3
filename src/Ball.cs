/*
 * Keeps a ball moving at a speed between minVelocity and maxVelocity and, outside scene 1, reports
 * it to BreakoutGame.SP.LostBall and destroys it once z falls to -8 or below. Collisions pick
 * sounds, a camera shake and an explosion spawn. Leaving anything but the paddle nudges its x
 * velocity.
 */
using UnityEngine;

public class Ball : MonoBehaviour {
	
	public Transform ball_paddle_exp;

	Rigidbody thisRigidbody;
	Transform thisTransform;
	
	public float maxVelocity = 20f;
	public float minVelocity = 15f;
	
	bool isThisMenuScene = false;	
	bool moveball;
	
	void Awake(){
		thisRigidbody = rigidbody;
		thisTransform = transform;
		
		thisRigidbody.velocity = new Vector3(0,0,-18);		
		
		moveball = true;

		if(Application.loadedLevel == 1) {
			isThisMenuScene = true;
		} else { 
			isThisMenuScene = false;
		}
		
	}
	
	void Update(){
		
		if(moveball) { 
			float v = Vector3.Magnitude(thisRigidbody.velocity);
			
			// Dividing by the ratio of magnitudes keeps the direction and snaps the speed to the
			// bound. For example, 25 / (25/20) gives 20 and 10 / (10/15) gives 15.
			if(v > maxVelocity){
				float divideBy = v / maxVelocity;
				thisRigidbody.velocity = thisRigidbody.velocity / divideBy;
			}
			else if(v < minVelocity){
				float divideBy = v / minVelocity;
				thisRigidbody.velocity = thisRigidbody.velocity / divideBy;
			}
		

		}
		
		if(transform.position.z <= -8f ){
						
			if(!isThisMenuScene) {
				BreakoutGame.SP.LostBall();				
				Destroy(gameObject); 
				}

		}
	}
	
	void OnCollisionEnter(Collision col) {
		
		if(col.gameObject.name == "Paddle" || (col.gameObject.name == "Cube" && !isThisMenuScene)) { 

				iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.2f,0.2f,0.2f),0.2f);

				if(col.gameObject.name == "Cube") { 
					BreakoutGame.SP.explosionSound.Play();
					Instantiate(ball_paddle_exp,transform.position,Quaternion.identity);
				} else { 
					BreakoutGame.SP.hitObstacleSound.Play(); 
				}

		}else {

			BreakoutGame.SP.hitObstacleSound.Play();
		}
	}
	
	void OnCollisionExit(Collision collisionInfo) {
        Transform platform = collisionInfo.transform;   
		
		if(platform.gameObject.name != "Paddle") { 
		     float xPlatformDistanceToCenter = platform.position.x - thisTransform.position.x;
		
		    // Adds half the object's x offset plus Time.time % 2. For example, an object at x 2
		    // with the ball at 0 and time 5.3 adds 1 + 1.3 = 2.3. Update then rescales the speed.
		    thisRigidbody.velocity = new Vector3(thisRigidbody.velocity.x + (xPlatformDistanceToCenter / 2) + Time.time % 2, thisRigidbody.velocity.y, thisRigidbody.velocity.z);
		}   
	}

	void OnTriggerEnter() { 
	}
}
