/*
 * Runs one Breakout level. It counts Pickup-tagged blocks, restores lives and scores from
 * PlayerPrefs, lays out the HUD for the screen width and refreshes it every frame. Ball and Block
 * reach it through the static SP and call HitBlock and LostBall, which move gameState to won or
 * lost. Update watches gameState and the timer text and starts one ending coroutine: EndGame
 * returns to scene 2, while LoadNextLevel saves progress and loads the next scene. Three-finger
 * touch bonuses unlock from level 5.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class BreakoutGame : MonoBehaviour {

	/// <summary>
	/// Set in Start after SetupScene; Ball and Block call through it, so it must be set before any
	/// hit or loss is reported.
	/// </summary>
	public static BreakoutGame SP;

	public Transform ballPrefab;	
	public GUIText alert_GUIText;
	public GUIText timer_GUIText;
	public GUIText scores_GUIText;
	public GUIText lives_GUIText;
	public GUIText topScore_GUIText;
	public GUIText debugText_GUIText;
	
	public AudioSource explosionSound;
	AudioSource gameOverSound;
	AudioSource winningSound;
	AudioSource hitBlockSound;
	public AudioSource hitObstacleSound;
	public AudioSource ballLostBuzzerSound;
	public AudioSource BackgroundAudioSound;

	// Private variables
	int totalBlocks;
	int blocksHit;
    BreakoutGameState gameState;

	// Font options
	public Font alertSmall_font;
	public Font alertBig_font;
	public Font textSmall_font;
	public Font textBig_font;
	
	bool canCallEndGame = false;
	GameObject paddle;
	
	// Pickup options
	int lives = 5;
	int currentScore = 0;
	int topScore = 0;
	
	public int thisLevel = 1;

	bool isAndroid = false;
	bool treasureAvailable_3lives = false;
	bool treasureAvailable_LevelJump = false;
	bool treasuresAvailable = false;

	void Awake() { 
				if(PlayerPrefs.HasKey("_kIsPlayerAndroid")) {
		if(PlayerPrefs.GetInt("_kIsPlayerAndroid") != 1) { 
			isAndroid = false;
		} else { 
			isAndroid = true;
		}
		}		

		// The level jump also needs treasuresAvailable, which level 7 satisfies; extra lives
		// unlock from level 5.
		if(thisLevel >= 5) { 
		treasuresAvailable = true;
		treasureAvailable_3lives = true;
		} else { 
		treasuresAvailable = false;
		treasureAvailable_3lives = false;	
		}

		if(thisLevel == 7) { 
		treasureAvailable_LevelJump = true;
		}

	}
	
	void Start () {
		SetupScene();

		SP = this;
		blocksHit = 0;
		canCallEndGame = true;
		
		gameState = BreakoutGameState.playing;
		
		// Every Pickup-tagged object counts as a block; HitBlock declares the level won when
		// blocksHit reaches this count.
		totalBlocks = GameObject.FindGameObjectsWithTag("Pickup").Length;
		
		Time.timeScale = 1f;
		
		paddle = GameObject.Find("Paddle");
		
		
		topScore_GUIText.material.color = Color.red;
		
		// Lives
		if(PlayerPrefs.HasKey("_kTotalLifesLeft")) { 
			// Lives and score saved by LoadNextLevel carry over; without the keys the defaults of
			// 5 lives and score 0 stay.
			lives = PlayerPrefs.GetInt("_kTotalLifesLeft");
		} 
		
		// Get Score
		if(PlayerPrefs.HasKey("_kCurrentScore")) { 
			currentScore = PlayerPrefs.GetInt("_kCurrentScore");
		} 
		
		
		// Get Top Score
		if(PlayerPrefs.HasKey("_kTopScore")) { 
			topScore = PlayerPrefs.GetInt("_kTopScore");
		} 
		
	}
	
	/// <summary>
	/// Every named sound object must exist with an AudioSource; only BackgroundAudio is checked
	/// before use.
	/// </summary>
	void SetupScene(){
		explosionSound = GameObject.Find("ExplosionSound").GetComponent<AudioSource>();
		gameOverSound = GameObject.Find("GameOverSound").GetComponent<AudioSource>();
		winningSound = GameObject.Find("WinningSound").GetComponent<AudioSource>();
		hitBlockSound = GameObject.Find("HitBlockSound").GetComponent<AudioSource>();
		hitObstacleSound = GameObject.Find("HitObstacleSound").GetComponent<AudioSource>();
		ballLostBuzzerSound = GameObject.Find("BuzzerBallLostSound").GetComponent<AudioSource>();
		
		if(GameObject.Find("BackgroundAudio")){
			BackgroundAudioSound = GameObject.Find("BackgroundAudio").GetComponent<AudioSource>();
			// An already playing track is not restarted; its volume is set to 0.5 either way.
			if(!BackgroundAudioSound.isPlaying) {
				BackgroundAudioSound.Play();
				BackgroundAudioSound.volume = 0.5f;
				BackgroundAudioSound.loop = true;
			}
			BackgroundAudioSound.volume = 0.5f;
		}else{
			Debug.Log("BGAudioSource not in the scene");
		}

		// Screens narrower than 960 pixels get small fonts and slightly shifted positions; GUIText
		// positions are viewport fractions, so 0.88 sits near the top.
		if(Screen.width < 960 ) {

			alert_GUIText.font = alertSmall_font;
			scores_GUIText.font = textSmall_font;
			topScore_GUIText.font = textSmall_font;
			timer_GUIText.font = textSmall_font;
			lives_GUIText.font = textSmall_font;
			debugText_GUIText.font = alertSmall_font;

			debugText_GUIText.transform.position = new Vector3(0.5f,0.6f,0f);
			alert_GUIText.transform.position = new Vector3(0.5f,0.4f,0f);
			scores_GUIText.transform.position = new Vector3(0.33f,0.88f,3.744449f);
			topScore_GUIText.transform.position = new Vector3(0.11f,0.88f,3.744449f);
			timer_GUIText.transform.position = new Vector3(0.75f,0.88f,0f);
			lives_GUIText.transform.position = new Vector3(0.53f,0.88f,0f);
			
			alert_GUIText.text = string.Empty;
			scores_GUIText.text = string.Empty;
			lives_GUIText.text = string.Empty;
			debugText_GUIText.text = string.Empty;
		} else { 

			alert_GUIText.font = alertBig_font;
			scores_GUIText.font = textBig_font;
			topScore_GUIText.font = textBig_font;
			timer_GUIText.font = textBig_font;
			lives_GUIText.font = textBig_font;
			debugText_GUIText.font = alertBig_font;
			
			debugText_GUIText.transform.position = new Vector3(0.5f,0.4f,0f);
			alert_GUIText.transform.position = new Vector3(0.5f,0.4f,0f);
			scores_GUIText.transform.position = new Vector3(0.34f,0.88f,3.744449f);
			topScore_GUIText.transform.position = new Vector3(0.12f,0.88f,3.744449f);
			timer_GUIText.transform.position = new Vector3(0.78f,0.88f,0f);
			lives_GUIText.transform.position = new Vector3(0.58f,0.88f,0f);

			alert_GUIText.text = string.Empty;
			scores_GUIText.text = string.Empty;
			lives_GUIText.text = string.Empty;
			debugText_GUIText.text = string.Empty;
				
		}

		timer_GUIText.text = "Level " + thisLevel;

		StartCoroutine(AnimateLevelText());
	}
		
	/// <summary>
	/// Used by LostBall; spawns at a fixed point near the paddle's reset position.
	/// </summary>
	void SpawnBall(){
		//  spawn a new ball
		Instantiate(ballPrefab, new Vector3(0.01804399f,1.384136f,-3.03406f), Quaternion.identity);
	}	
		
	// Update is called once per frame
	void Update () {
		
		// Use 3 finger touch to access hidden treasures		
		if(treasuresAvailable) { 
		// When the first two touches are moving while the third begins, the level jump fires; when
		// all three begin together, the player gets 3 extra lives. Each bonus clears its flag, so
		// it fires once per level.
		if(Input.touchCount>=3){
            Touch touch1 = Input.GetTouch(0);
            Touch touch2 = Input.GetTouch(1);
			Touch touch3 = Input.GetTouch(2);
			
			if(touch1.phase==TouchPhase.Moved && touch2.phase==TouchPhase.Moved && touch3.phase==TouchPhase.Began){
				// Reveal hidden treasures
				
				if(treasureAvailable_LevelJump) { 
					treasureAvailable_LevelJump = false;
					StartCoroutine(showTresureAlert());
					
					// Destroy all the remaning items first and then jump to next level	
					if(GameObject.Find("Blocks")) { 
						Destroy( GameObject.Find("Blocks") );
					}
					
					//======= Destroy All the blocks in scene ======
					if(blocksHit > 0) { 
						// Credits 100 points per block not yet hit; for example, 40 blocks with 15
						// hit adds 2500. Setting won lets the check below start LoadNextLevel.
						currentScore = currentScore + ( ( totalBlocks - blocksHit) * 100);
					} else { 
						currentScore = currentScore + ( totalBlocks * 100);
					}
					gameState = BreakoutGameState.won;
					canCallEndGame = true;
				}

            }else if(touch1.phase == TouchPhase.Began && touch2.phase == TouchPhase.Began && touch3.phase == TouchPhase.Began && treasureAvailable_3lives)
			{
				treasureAvailable_3lives = false;
				StartCoroutine(showTresureAlert());
				
				lives = lives + 3; 

            }
			
		}//End of touchCount
		}// Treasures availablity		
		
		
		// HUD text is rebuilt every frame. topScore is reread from PlayerPrefs, which gives 0
		// without the key, so the best score shown is always the saved one.
		scores_GUIText.text = "Score: " + currentScore; 
		// Score
		topScore = PlayerPrefs.GetInt("_kTopScore");		
		topScore_GUIText.text = "Best: " +topScore; 
				
		// Lives
		lives_GUIText.text = "Lifes: " + lives.ToString(); 
		
		// Check game state:
		if(timer_GUIText.text == "00:00:00" && canCallEndGame) { // player lost = time out
			if(!isAndroid) { 
			}
			// A timer text of 00:00:00 ends the game as a timeout regardless of gameState; the
			// other two branches require a different text.
			alert_GUIText.text = "!! TIME OUT !!";
			// StartCoroutine runs EndGame up to its first yield at once, clearing canCallEndGame
			// this frame, so the ending starts only once.
			StartCoroutine(EndGame());
		} else if( (timer_GUIText.text != "00:00:00" ) && gameState == BreakoutGameState.lost && canCallEndGame) { 
			if(!isAndroid) { 
			}
			alert_GUIText.text = "!! GameOver !!";
			BackgroundAudioSound.volume = 0.1f;
			gameOverSound.Play();
			StartCoroutine(EndGame());
			
		} else if( (timer_GUIText.text != "00:00:00" ) && gameState == BreakoutGameState.won && canCallEndGame) { 
			if(!isAndroid) { 
			}
			// Removes the paddle and an object named BallPrefab so play stops while the win
			// sequence runs.
			Destroy(paddle);
			if(GameObject.Find("BallPrefab")) { 
				Destroy( GameObject.Find("BallPrefab") );
			}
			
			
			BackgroundAudioSound.volume = 0.18f;
			winningSound.Play();
			alert_GUIText.text = "!! Great Job !!";
			StartCoroutine(LoadNextLevel());
		}

	}
	
	/// <summary>
	/// Each call adds 100 points; reaching totalBlocks hits sets won.
	/// </summary>
	public void HitBlock(){
		hitBlockSound.Play();
		
		// Add score
		currentScore = currentScore + 100;

		blocksHit++;

		if(blocksHit >= totalBlocks) { 
			// this is the last block
			gameState = BreakoutGameState.won;
		}
	}
	
	/// <summary>
	/// With a new best, it shows two messages and saves topScore after 4 s, then loads scene 2
	/// after 3 s more; otherwise it loads after 3 s. canCallEndGame is cleared first so Update
	/// cannot start this again.
	/// </summary>
	IEnumerator EndGame() {
		canCallEndGame = false;
		
		if(currentScore > topScore) { // set top score
			yield return new WaitForSeconds(1.5f);
			alert_GUIText.text = "But, You have scored";
			yield return new WaitForSeconds(1.5f);
			alert_GUIText.text = "!! NEW TOP SCORE !!";
			yield return new WaitForSeconds(1f);
			topScore = currentScore;
			PlayerPrefs.SetInt("_kTopScore", topScore);
		}
		
		yield return new WaitForSeconds(3f);		
		Application.LoadLevel(2);
		yield return new WaitForSeconds(1f);
	}	
	
	IEnumerator LoadNextLevel(){
		
		// The next level's Start reads these back.
		PlayerPrefs.SetInt("_kTotalLifesLeft", lives);
		PlayerPrefs.SetInt("_kCurrentScore", currentScore);
		
		if(GameObject.Find("BallPrefab")) { 
				Destroy( GameObject.Find("BallPrefab") );
			}		
		
		canCallEndGame = false;
 
		if(currentScore > topScore) { // set top score
			yield return new WaitForSeconds(1.5f);
			alert_GUIText.text = "!! NEW TOP SCORE !!";
			yield return new WaitForSeconds(1f);
			topScore = currentScore;
			PlayerPrefs.SetInt("_kTopScore", topScore);
		}

		// Load new level
		yield return new WaitForSeconds(1.5f);

		// ======= LOAD NEXT LEVEL ====
		if(GameObject.Find("BallPrefab")) { 
				Destroy( GameObject.Find("BallPrefab") );
			}	
		
		// Scene 4 is treated as the last level and returns to scene 2 after the completion
		// messages; any other scene loads the next build index, so 3 loads 4.
		if(Application.loadedLevel != 4) {
			alert_GUIText.text = "Loading...";
			yield return new WaitForSeconds(2.5f);
			// Call next Scene.
			Application.LoadLevel(Application.loadedLevel + 1);
		} else { 

			alert_GUIText.text = "!! CONGRATS !!";
			yield return new WaitForSeconds(1f);
			alert_GUIText.text = "You have \n COMPLETED the game.";

			yield return new WaitForSeconds(4f);
			// Call next Scene.
			Application.LoadLevel(2);
		}

		yield return new WaitForSeconds(1.5f);

	}
		
	/// <summary>
	/// Ignored once the level is won. Each loss costs a life, and while lives remain a new ball
	/// spawns and the paddle returns to its start.
	/// </summary>
	public void LostBall(){
		
		if(gameState != BreakoutGameState.won ) { 
			ballLostBuzzerSound.Play();
			lives--;

			if(lives > 0) { 
				SpawnBall();
				
				if(paddle) { 
				paddle.transform.position = new Vector3(0,1.142045f,-5.018458f);
				}
			} 

			// The reporting ball is destroyed only after this call, at the end of the frame, so it
			// is still counted. A count of 1 or less means no other Player-tagged object remains.
			int balls = GameObject.FindGameObjectsWithTag("Player").Length;
			
			if(balls <= 1){
				// end of level (lost)
				gameState = BreakoutGameState.lost;
			}else{

				// balls still alive	
			}
		}
	}

	/// <summary>
	/// Shows the bonus message for 2 s.
	/// </summary>
	IEnumerator showTresureAlert() { 
		debugText_GUIText.text = "Hidden Treasure Revealed";
		yield return new WaitForSeconds(2f);
		debugText_GUIText.text = string.Empty;
	}
	
	/// <summary>
	/// Blinks the level text five times in 0.6 s steps, 6 s in total, and ends with it visible.
	/// </summary>
	IEnumerator AnimateLevelText() { 
		yield return new WaitForSeconds(0.6f);
		timer_GUIText.enabled = false;
		yield return new WaitForSeconds(0.6f);
		timer_GUIText.enabled = true;
		yield return new WaitForSeconds(0.6f);
		timer_GUIText.enabled = false;
		yield return new WaitForSeconds(0.6f);
		timer_GUIText.enabled = true;
		yield return new WaitForSeconds(0.6f);
		timer_GUIText.enabled = false;
		yield return new WaitForSeconds(0.6f);
		timer_GUIText.enabled = true;
		yield return new WaitForSeconds(0.6f);
		timer_GUIText.enabled = false;
		yield return new WaitForSeconds(0.6f);
		timer_GUIText.enabled = true;
		yield return new WaitForSeconds(0.6f);
		timer_GUIText.enabled = false;
		yield return new WaitForSeconds(0.6f);
		timer_GUIText.enabled = true;
		
	}
	
}
