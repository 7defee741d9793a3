/*
 * Moves the paddle along x each frame, from tilt (control option 1, the default) or from two
 * on-screen buttons, and clamps x to [-12.5, 14]. Both inputs yield a moveInput already scaled by
 * time and speed, which Update adds to the position. The control option and tilt sensitivity come
 * from PlayerPrefs. A ball leaving the paddle gets an x push from its off-centre offset.
 */
using UnityEngine;

public class Paddle : MonoBehaviour {
	
	public float moveSpeed = 15f;

	float moveInput;
	
	int controlOption;
	RaycastHit hit;
	
	// PlayerPrefs Settings

	GUITexture moveLeftButton_GUITex;
	GUITexture moveRightButton_GUITex;
	
	float accelerometerConstant;
	
	float transparent = 0.2f;
	float opaque = 1f;
	
	Color col;
	
	float throttle_power;
	float lerpAmt;
	float timeToMove;
	float minVal;
	float maxVal;
	
	// Motion Control Variables
	float iPhoneTILT;
	float TiltLimit = 1f;
	float TiltVelocity = 0.1f;
	float TiltLowerLimit = -1f;
	float iPhoneTiltClamped;
	float iPhoneTiltSmoothed;
	float iPhoneTiltNormalised;
	float iPhoneTiltSmoothing;
	float motionSenstivity = 0.5f;

	void Start () {
		moveLeftButton_GUITex = GameObject.Find("Button_moveLeft").GetComponent<GUITexture>();
		moveRightButton_GUITex = GameObject.Find("Button_moveRight").GetComponent<GUITexture>();

		throttle_power = 0f;
		timeToMove = 0.15f;
		lerpAmt = 0f;
		minVal = 0.1f;
		maxVal =1f;
		
		moveInput = 0f;
		
		// Control Option
		if(PlayerPrefs.HasKey("_kControlOption")){
			controlOption = PlayerPrefs.GetInt("_kControlOption");
		}else{
			controlOption = 1; // set it default to accelermeter trial.
		}
		
		if(controlOption == 1){ // Motion Control Option
			moveLeftButton_GUITex.enabled = false;
			moveRightButton_GUITex.enabled = false;
		}
		
		// Accelerometer Constant
		if(PlayerPrefs.HasKey("_kMotionSensor_Value")){
			accelerometerConstant = PlayerPrefs.GetFloat("_kMotionSensor_Value");
		}else{
			// A missing sensitivity is saved as 1 so later reads find it.
			accelerometerConstant = 1f;
			PlayerPrefs.SetFloat("_kMotionSensor_Value", accelerometerConstant);
		}

	}
	

	void Update () {

		// Motion or Button control option
		if(controlOption == 1){ // Motion Control Option
		CalculateMotionSteerInput();
		}else{
		getButtonInput();
		}

		
		// moveInput already includes Time.deltaTime, so this is one frame's step.
		transform.position += new Vector3(moveInput,0,0);
		
         if(transform.position.x <= -12.5f || transform.position.x >= 14f ) {
             float xPosition = Mathf.Clamp(transform.position.x, -12.5f, 14f);            
             transform.position = new Vector3(xPosition, transform.position.y, transform.position.z);
         }
		 
		 
		
	}

	void OnCollisionExit(Collision collisionInfo) {
        Rigidbody ballBody = collisionInfo.rigidbody;
		
        // Adds the ball's offset from the paddle centre divided by 1.4 to its x velocity; for
        // example, 2.8 right of centre adds 2. Ball.Update then rescales its speed.
        float xPaddleDistanceToCenter = ballBody.position.x - transform.position.x;       
       ballBody.velocity = new Vector3(ballBody.velocity.x + (xPaddleDistanceToCenter / 1.4f), ballBody.velocity.y, ballBody.velocity.z);
	}		
	
	void CalculateMotionSteerInput()
	{	
		
		// Calculate this only if the user selects Motion Control Option
			iPhoneTILT = -Input.acceleration.y;
			TiltLowerLimit = -TiltLimit;

	        // Tilt is -acceleration.y, clamped to ±TiltLimit (1), smoothed, then divided by
	        // TiltLimit.
	        iPhoneTiltClamped = Mathf.Clamp(iPhoneTILT, TiltLowerLimit, TiltLimit);
	        iPhoneTiltSmoothed = Mathf.SmoothDamp(iPhoneTiltSmoothed, iPhoneTiltClamped, ref TiltVelocity, iPhoneTiltSmoothing);
	        iPhoneTiltNormalised =iPhoneTiltSmoothed * ( 1 / TiltLimit);
	
			
			// Multiplying by 5 and clamping means a tilt of 0.2 or more gives full input. The dead
			// zone then zeroes an input of 0.15 or less, which is a tilt under 0.03. The result is
			// finally scaled by sensitivity, deltaTime and moveSpeed × 2.5.
			moveInput = iPhoneTiltNormalised * 5f;		
			moveInput = Mathf.Clamp(moveInput,-1f,1f);

			
			// Calibrate the dead zone
				if(Mathf.Abs(moveInput) <= 0.15) { 
					moveInput = 0f;
				}
				
			// Checks the player senstivity settings
			moveInput = moveInput * accelerometerConstant * Time.deltaTime * (moveSpeed*2.5f);
		
	}
	
	/// <summary>
	/// Uses the first touch that lies on a button; if none does, the last touch misses and the
	/// throttle resets. A held button lights up, dims the other and ramps the throttle from 0.1 to
	/// 1 over about timeToMove (0.15 s), negative for left.
	/// </summary>
	void getButtonInput(){
		
		if(Input.touchCount>0){
			Touch touch = new Touch();
			int touchCount = Input.touchCount;
			for(int i=0; i<touchCount; i++){
				touch = Input.GetTouch(i);
				if(moveLeftButton_GUITex.HitTest(touch.position) || moveRightButton_GUITex.HitTest(touch.position)) break;
			}
			
		if(moveLeftButton_GUITex.HitTest(touch.position)|| moveRightButton_GUITex.HitTest(touch.position)){
				if(moveLeftButton_GUITex.HitTest(touch.position)){
					if(throttle_power <= 1){
						col = moveLeftButton_GUITex.color;
						col.a = opaque;
						moveLeftButton_GUITex.color = col;
						
						col = moveRightButton_GUITex.color;
						col.a = transparent;
						moveRightButton_GUITex.color = col;
						
						// Grows by deltaTime/0.15, about 0.11 per frame at 60 fps, until it passes
						// 1; Lerp caps the throttle at 1.
						if(lerpAmt <= 1f)
						lerpAmt += (Time.deltaTime / timeToMove);
                        
                        throttle_power = Mathf.Lerp(minVal, maxVal, lerpAmt);
                        
                        throttle_power = -throttle_power;
					}
				}if(moveRightButton_GUITex.HitTest(touch.position)){
					if(throttle_power <= 1){
						col = moveLeftButton_GUITex.color;
						col.a = transparent;
						moveLeftButton_GUITex.color = col;
						
						col = moveRightButton_GUITex.color;
						col.a = opaque;
						moveRightButton_GUITex.color = col;
						
                    if(lerpAmt <= 1f)
						lerpAmt += (Time.deltaTime / timeToMove);
                        
						throttle_power = Mathf.Lerp(minVal, maxVal, lerpAmt);
						
						
					}
				}
				}else{
						// cancels if the touch position is not on the buttons. 
						// Another touch - now cancel. 
						col = moveLeftButton_GUITex.color;
						col.a = transparent;
						moveLeftButton_GUITex.color = col;
						
						col = moveRightButton_GUITex.color;
						col.a = transparent;
						moveRightButton_GUITex.color = col;
					
					// Resetting the ramp makes the next press start slow again.
					throttle_power = 0f;
					lerpAmt = 0f;
                    }// end of touch position check.

		}else{
		// cancels if not touch at all.
						col = moveLeftButton_GUITex.color;
						col.a = transparent;
						moveLeftButton_GUITex.color = col;
						
						col = moveRightButton_GUITex.color;
						col.a = transparent;
						moveRightButton_GUITex.color = col;
			
			throttle_power = 0f;
			lerpAmt = 0f;
		}
				
		// Full throttle at speed 15 and 60 fps moves 37.5/60 ≈ 0.63 units per frame, the same as
		// full tilt at sensitivity 1.
		moveInput = throttle_power * Time.deltaTime * (moveSpeed*2.5f);
		
	}
	
	/// <summary>
	/// Any collision shakes the paddle along y for 0.2 s.
	/// </summary>
	void OnCollisionEnter() { 
           iTween.ShakePosition(gameObject,new Vector3(0,-1,0),0.2f);
	}
}
