// The scenes, built in code with sample inspector values: 0 the start scene (ads and ids), 1 the menu,
// 2 the game-over screen (empty), N from 3 up level N. Prefabs are assets, copied and never in the scene themselves.
using UnityEngine;

public static class Scenes {

	/// <summary>
	/// Index 0 builds the ad and id objects, index 2 builds nothing, and every other index, 1
	/// included, gets the level layout with that index as thisLevel.
	/// </summary>
	public static void Build(int level) {
		if (level == 0) StartScene();
		else if (level != 2) Level(level);
	}

	static void StartScene() {
		InitialPlayerPrefs prefs = Put("InitialPlayerPrefs").AddComponent<InitialPlayerPrefs>();
		prefs.useiAD = prefs.useAdmobIphone = true;
		// Engine.Asset takes the banner out of the scene, so it is never woken or updated and acts
		// only as a template; a manager added to it then goes with every copy.
		prefs.ios_iAd_prefab = Engine.Asset(Put("iAdBanner")).transform;
		prefs.ios_Admob_prefab = Engine.Asset(Put("AdMobIphone")).transform;
		prefs.ios_Admob_prefab.gameObject.AddComponent<MyIphoneAdMobManager>();

		MyAndroidPluginsManager android = Put("MyAndroidPluginsManager").AddComponent<MyAndroidPluginsManager>();
		android.useAdmobAndroid = true;
		android.Admob_Android_prefab = Engine.Asset(Put("AdMobAndroid")).transform;
		android.Admob_Android_prefab.gameObject.AddComponent<MyAndroidAdMobManager>();

		MyRevMobManager revMob = Put("__MyRevMobManager").AddComponent<MyRevMobManager>();
		revMob.useRevMob = true;
		revMob.RevMobAndroidId = "sample-revmob-android-id";
		revMob.RevMobIosId = "sample-revmob-ios-id";

		// Only one id is set here. The component copies it into its static field when it starts.
		Put("Set_Ad_Identifiers_v2").AddComponent<Set_Ad_Identifiers_v2>().Admob_android_id = "sample-admob-android-id";
		Put("GCIds").AddComponent<GCIds>().GcLbIdCurrentScore = "sample.leaderboard.currentScore";
	}

	static void Level(int level) {
		// One explosion template is shared by the three blocks and both balls.
		Transform explosion = Engine.Asset(Put("Explosion")).transform;
		Put("Paddle", 0f, 1.142045f, -5.018458f).AddComponent<Paddle>();
		Ball(Put("BallPrefab", 0.01804399f, 1.384136f, -3.03406f), explosion);

		Transform blocks = Put("Blocks", 0f, 1.4f, 6f).transform;
		for (int i = 1; i <= 3; i++) {
			// x = 4i - 8 puts the blocks at -4, 0 and 4. Under the Blocks parent they die with
			// Blocks, and their trigger colliders turn a contact into OnTriggerEnter, not a
			// bounce.
			GameObject block = Put("Block" + i, 4f * i - 8f, 1.4f, 6f);
			block.tag = "Pickup";
			block.transform.parent = blocks;
			block.AddComponent<Collider>().isTrigger = true;
			block.AddComponent<Block>().explosion = explosion;
		}
		// Wall and Cube carry only a Transform, so a ball touching them just bounces.
		Put("Wall", 0f, 1.4f, 12f);
		Put("Cube", 8f, 1.4f, 2f);
		foreach (string sound in new[] { "ExplosionSound", "GameOverSound", "WinningSound", "HitBlockSound", "HitObstacleSound", "BuzzerBallLostSound", "BackgroundAudio" })
			Put(sound).AddComponent<AudioSource>();

		GUITexture left = Put("Button_moveLeft").AddComponent<GUITexture>(), right = Put("Button_moveRight").AddComponent<GUITexture>();
		left.screenMax = new Vector2(150f, 150f);
		// The left button keeps screenMin at zero, covering 0..150 on both axes. The right one
		// reads Screen.width at build time, so a width of 800 gives x 650..800.
		right.screenMin = new Vector2(Screen.width - 150f, 0f);
		right.screenMax = new Vector2(Screen.width, 150f);
		GameObject camera = Put("Camera", 0f, 10f, -10f);
		// The tag lets Camera.main find it.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		BreakoutGame game = Put("BreakoutGame").AddComponent<BreakoutGame>();
		game.thisLevel = level;
		// The game gets its own ball, taken out of the scene as a template and set up like the
		// placed one.
		game.ballPrefab = Ball(Engine.Asset(Put("BallPrefab")), explosion);
		game.alert_GUIText = Text("Alert");
		game.timer_GUIText = Text("Timer");
		game.scores_GUIText = Text("Score");
		game.lives_GUIText = Text("Lives");
		game.topScore_GUIText = Text("Best");
		game.debugText_GUIText = Text("DebugText");
		game.alertSmall_font = new Font { name = "alertSmall" };
		game.alertBig_font = new Font { name = "alertBig" };
		game.textSmall_font = new Font { name = "textSmall" };
		game.textBig_font = new Font { name = "textBig" };
	}

	static Transform Ball(GameObject ball, Transform explosion) {
		ball.tag = "Player";
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<Ball>().ball_paddle_exp = explosion;
		return ball.transform;
	}

	static GUIText Text(string name) => Put(name).AddComponent<GUIText>();

	static GameObject Put(string name, float x = 0f, float y = 0f, float z = 0f) {
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		return g;
	}
}
