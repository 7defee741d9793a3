/*
 * Each test drives Host.Run with a script of commands and checks the scenes' objects, PlayerPrefs,
 * the ad stubs' static fields and the printed text. Engine, PlayerPrefs and the stubs keep static
 * state, so the assembly turns off parallel tests, and the constructor resets the engine before
 * each test. Within a test, later Play calls go on from the state the earlier ones left. Only a
 * mid-test Engine.Reset starts over.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's commands ("; " between them) on the example's scenes, from a fresh engine.
public class GameTests {

	/// <summary>
	/// Prefix for tests on the Android phone path: it sets both prefs to 1 before any load reads
	/// them.
	/// </summary>
	const string Android = "pref _kUseMobileControls 1; pref _kIsPlayerAndroid 1; ";

	/// <summary>
	/// xUnit builds a new instance for every test, so this reset runs before each one. The width is
	/// fixed at 800 so the HUD layout is the same in every run; at 1280 the score x is 0.34 instead
	/// of 0.33.
	/// </summary>
	public GameTests() {
		Engine.Reset();
		Screen.width = 800;
	}

	/// <summary>
	/// Console output goes to a new writer on each call, so the returned text holds only this
	/// call's output. "; " becomes a line break, so Host reads one command a line.
	/// </summary>
	static string Play(string commands) {
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Host.Run(new StringReader(commands.Replace("; ", "\n")));
		return output.ToString();
	}

	/// <summary>
	/// If no live object has the name, Find returns null and the GetComponent call throws.
	/// </summary>
	static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
	static string Text(string name) => Get<GUIText>(name).text;
	static Vector3 At(string name) => GameObject.Find(name).transform.position;

	[Fact]
	public void StartingALevelSetsUpTheHudFromThePrefs() {
		// The prefs are set before load, so the level reads them when it starts.
		Play("pref _kTotalLifesLeft 3; pref _kCurrentScore 200; pref _kTopScore 500; load 3; run 0.1");
		Assert.Equal(new[] { "Level 3", "Score: 200", "Best: 500", "Lifes: 3" }, new[] { Text("Timer"), Text("Score"), Text("Best"), Text("Lives") });
		Assert.Equal(Color.red, Get<GUIText>("Best").material.color);
		Assert.Equal("alertSmall", Get<GUIText>("Alert").font.name);
		Assert.Equal(0.33f, At("Score").x);
		AudioSource music = Get<AudioSource>("BackgroundAudio");
		Assert.True(music.isPlaying && music.loop && music.volume == 0.5f);
		// The timer text blinks: it is off 0.6 seconds later and on again after another 0.6.
		Play("run 0.6");
		Assert.False(Get<GUIText>("Timer").enabled);
		Play("run 0.6");
		Assert.True(Get<GUIText>("Timer").enabled);

		// The second half starts from a fresh engine. At width 1280 it expects the default HUD
		// values, the big alert font and an x of 0.34.
		Engine.Reset();
		Play("width 1280; load 3; run 0.02");
		Assert.Equal(new[] { "Score: 0", "Best: 0", "Lifes: 5" }, new[] { Text("Score"), Text("Best"), Text("Lives") });
		Assert.Equal("alertBig", Get<GUIText>("Alert").font.name);
		Assert.Equal(0.34f, At("Score").x);
	}

	[Fact]
	public void TiltMovesThePaddleOutsideTheDeadZoneAndWithinItsBounds() {
		// A tilt of -0.02 leaves the paddle at 0 and hides the left button. The motion sensor pref
		// reads 1.
		Play("load 1; tilt -0.02; run 0.1");
		Assert.Equal(0f, At("Paddle").x);
		Assert.False(Get<GUITexture>("Button_moveLeft").enabled);
		Assert.Equal(1f, PlayerPrefs.GetFloat("_kMotionSensor_Value"));
		Play("tilt -0.1; run 0.05");
		Assert.Equal(0.9375f, At("Paddle").x, 4);
		// A full tilt held for half a second ends at the bound of -12.5.
		Play("tilt 1; run 0.5");
		Assert.Equal(-12.5f, At("Paddle").x);
	}

	[Fact]
	public void ButtonsRampThePaddleUpAndATouchElsewhereStopsIt() {
		Play("pref _kControlOption 2; load 1; touch 700 50 Began; run 0.05");
		// The expected x is the sum of three growing steps, so the speed ramps up while the button
		// is held.
		Assert.Equal(0.125f + 0.1875f + 0.25f, At("Paddle").x, 4);
		Assert.Equal(new[] { 0.2f, 1f }, new[] { Get<GUITexture>("Button_moveLeft").color.a, Get<GUITexture>("Button_moveRight").color.a });
		float x = At("Paddle").x;
		// A touch away from both buttons stops the paddle and dims the right button back to 0.2.
		Play("touch 400 400 Moved; run 0.05");
		Assert.Equal(x, At("Paddle").x);
		Assert.Equal(0.2f, Get<GUITexture>("Button_moveRight").color.a);
		Play("touch 50 50 Began; run 0.05");
		Assert.True(At("Paddle").x < x);
		Assert.Equal(1f, Get<GUITexture>("Button_moveLeft").color.a);
	}

	[Fact]
	public void ThePaddleShakesOnAContactAndPushesTheBallByTheOffset() {
		// The short tilt moves the paddle off centre before the contact. The ball's x velocity
		// then depends on that offset.
		Play("load 3; tilt -0.1; run 0.03; tilt 0; run 0.07; hit BallPrefab Paddle; run 0.05");
		Assert.Equal((0.01804399f - 0.625f) / 1.4f, Get<Rigidbody>("BallPrefab").velocity.x, 4);
		// While the shake runs, y stays within 1 of the rest height 1.142045 but differs from it.
		// After 0.2 more seconds it is back at rest.
		Assert.InRange(At("Paddle").y, 0.142f, 2.143f);
		Assert.NotEqual(1.142045f, At("Paddle").y);
		Play("run 0.2");
		Assert.Equal(1.142045f, At("Paddle").y, 4);
	}

	[Fact]
	public void TheBallBouncesAndSoundsByWhatItHitsAtASpeedWithinItsLimits() {
		string shown = Play("load 3; run 0.1; hit BallPrefab Paddle; run 0.02");
		Assert.Contains("sound HitObstacleSound", shown);
		Assert.True(Get<Rigidbody>("BallPrefab").velocity.z > 0);
		Assert.NotEqual(10f, At("Camera").y);
		Rigidbody ball = Get<Rigidbody>("BallPrefab");
		// The expected value is taken before the Cube hit, because that hit changes the ball's
		// velocity.
		float expected = ball.velocity.x + (8f - ball.position.x) / 2 + Time.time % 2;
		shown = Play("hit BallPrefab Cube");
		Assert.Contains("sound ExplosionSound", shown);
		Assert.DoesNotContain("HitObstacleSound", shown);
		Assert.True(GameObject.Find("Explosion"));
		Assert.Equal(expected, ball.velocity.x, 4);
		Assert.Contains("sound HitObstacleSound", Play("hit BallPrefab Wall"));

		// The speed is held within limits on the next frames: 40 comes down to 20 and 5 goes up to
		// 15.
		ball.velocity = new Vector3(0f, 0f, 40f);
		Play("run 0.02");
		Assert.Equal(20f, Vector3.Magnitude(ball.velocity), 3);
		ball.velocity = new Vector3(0f, 0f, 5f);
		Play("run 0.02");
		Assert.Equal(15f, Vector3.Magnitude(ball.velocity), 3);
	}

	[Fact]
	public void BreakingTheLastBlockWinsSavesAndLoadsTheNextLevel() {
		// Each block adds 100 here: the score is 200 after two blocks and 300 after the third.
		string shown = Play("load 3; run 0.1; hit BallPrefab Paddle; run 0.1; hit BallPrefab Block1; run 0.02; hit BallPrefab Block2; run 0.02");
		Assert.Equal("Score: 200", Text("Score"));
		Assert.Contains("sound HitBlockSound", shown);
		Assert.False(GameObject.Find("Block1"));
		Assert.True(GameObject.Find("Explosion"));
		// Block3 is the last block, so the level is won. The paddle and ball go, and the lives and
		// score are saved.
		shown = Play("hit BallPrefab Block3; run 0.02");
		Assert.Contains("sound WinningSound", shown);
		Assert.Contains("Alert \"!! Great Job !!\"", shown);
		Assert.False(GameObject.Find("Paddle") || GameObject.Find("BallPrefab"));
		Assert.Equal(new[] { 5, 300 }, new[] { PlayerPrefs.GetInt("_kTotalLifesLeft"), PlayerPrefs.GetInt("_kCurrentScore") });
		// After 7 seconds the new best is saved and scene 4 loads.
		shown = Play("run 7");
		Assert.Contains("!! NEW TOP SCORE !!", shown);
		Assert.Equal(300, PlayerPrefs.GetInt("_kTopScore"));
		Assert.Contains("Alert \"Loading...\"", shown);
		Assert.Contains("scene 4 loaded", shown);
	}

	[Fact]
	public void WinningLevel4CompletesTheGameAndKeepsABetterBest() {
		// The saved best of 1000 beats this run's score, so no new top score is announced and 1000
		// stays.
		string shown = Play("pref _kTopScore 1000; load 4; run 0.1; hit BallPrefab Paddle; hit BallPrefab Block1; run 0.02; hit BallPrefab Block2; run 0.02; hit BallPrefab Block3; run 9");
		Assert.Contains("Alert \"!! CONGRATS !!\"", shown);
		Assert.Contains("Alert \"You have \\n COMPLETED the game.\"", shown);
		Assert.Contains("scene 2 loaded", shown);
		Assert.DoesNotContain("NEW TOP SCORE", shown);
		Assert.Equal(1000, PlayerPrefs.GetInt("_kTopScore"));
	}

	[Fact]
	public void ALostBallCostsALifeAndTheLastOneEndsTheGame() {
		// With two lives, the ball is lost after the Block1 hit. One life is left, the ball comes
		// back and the paddle is centred again.
		string shown = Play("pref _kTotalLifesLeft 2; load 3; tilt -0.1; run 0.05; tilt 0; run 0.05; hit BallPrefab Block1; run 0.2");
		Assert.Contains("sound BuzzerBallLostSound", shown);
		Assert.Equal("Lifes: 1", Text("Lives"));
		Assert.True(GameObject.Find("BallPrefab"));
		Assert.Equal(0f, At("Paddle").x);
		// Losing the last life ends the game and lowers the music to 0.1.
		shown = Play("run 0.3");
		Assert.Contains("Alert \"!! GameOver !!\"", shown);
		Assert.Contains("sound GameOverSound", shown);
		Assert.Equal(0.1f, Get<AudioSource>("BackgroundAudio").volume);
		shown = Play("run 7.1");
		Assert.Contains("Alert \"But, You have scored\"", shown);
		Assert.Contains("Alert \"!! NEW TOP SCORE !!\"", shown);
		Assert.Equal(100, PlayerPrefs.GetInt("_kTopScore"));
		Assert.Contains("scene 2 loaded", shown);
	}

	[Fact]
	public void ThreeBeganTouchesGiveThreeLivesOnceFromLevel5() {
		// The three Began touches do nothing on level 4. On level 5 they add three lives, 5 to 8.
		Play("load 4; touch 10 10 Began 20 20 Began 30 30 Began; run 0.05");
		Assert.Equal("Lifes: 5", Text("Lives"));
		Play("load 5; run 0.05");
		Assert.Equal("Lifes: 8", Text("Lives"));
		Assert.Equal("Hidden Treasure Revealed", Text("DebugText"));
		// A bare "touch" clears the touches, so the next three count as new Began touches. The
		// lives still stay at 8, so the bonus is given once.
		Play("touch; run 0.05; touch 10 10 Began 20 20 Began 30 30 Began; run 0.05");
		Assert.Equal("Lifes: 8", Text("Lives"));
		// The message is cleared 2 seconds later.
		Play("run 2");
		Assert.Equal("", Text("DebugText"));
	}

	[Fact]
	public void TwoMovingTouchesAndOneBeganJumpLevel7() {
		// On level 7, two Moved touches and one Began clear the rest of the blocks and win the
		// level. Scene 8 loads 7 seconds later.
		string shown = Play("load 7; run 0.05; hit BallPrefab Block1; run 0.02; touch 10 10 Moved 20 20 Moved 30 30 Began; run 0.02");
		Assert.False(GameObject.Find("Blocks") || GameObject.Find("Block2"));
		Assert.Equal("Score: 300", Text("Score"));
		Assert.Contains("Alert \"!! Great Job !!\"", shown);
		Assert.Contains("scene 8 loaded", Play("run 7"));
	}

	[Fact]
	public void TheMenuBallNeverCostsALifeAndItsBlocksDoNotScore() {
		// On the menu level, breaking a block and hitting the Cube change neither score nor lives.
		// Only the obstacle sound plays.
		string shown = Play("load 1; run 0.5; hit BallPrefab Block1; run 0.02; hit BallPrefab Cube");
		Assert.True(GameObject.Find("BallPrefab"));
		Assert.False(GameObject.Find("Block1"));
		Assert.Equal(new[] { "Score: 0", "Lifes: 5" }, new[] { Text("Score"), Text("Lives") });
		Assert.DoesNotContain("BuzzerBallLostSound", shown);
		Assert.DoesNotContain("HitBlockSound", shown);
		Assert.DoesNotContain("ExplosionSound", shown);
		Assert.Contains("sound HitObstacleSound", shown);
	}

	[Fact]
	public void InitialPrefsCopyTheIphoneAdsOnlyOnAPhoneThatIsNotAndroid() {
		// Loading sets _kiAdIsVisible back to 0. The iAd banner appears a little later, and only
		// with mobile controls on a phone that is not Android.
		Play("pref _kUseMobileControls 1; pref _kIsPlayerAndroid 0; pref _kiAdIsVisible 1; load 0; run 0.05");
		Assert.Equal(0, PlayerPrefs.GetInt("_kiAdIsVisible"));
		Assert.False(GameObject.Find("iAdBanner"));
		Play("run 0.1");
		Assert.True(GameObject.Find("iAdBanner") && GameObject.Find("AdMobIphone").GetComponent<MyIphoneAdMobManager>());
		Play("pref _kIsPlayerAndroid 1; load 0; run 0.2");
		Assert.False(GameObject.Find("iAdBanner"));
		Play("pref _kIsPlayerAndroid 0; pref _kUseMobileControls 0; load 0; run 0.2");
		Assert.False(GameObject.Find("iAdBanner"));
	}

	[Fact]
	public void AdMobOnAndroidBannerRefreshesAndComesBackOnResume() {
		// These counts are static fields of the AdMob stub, so they are zeroed to count only this
		// test's calls.
		AdMobAndroid.banners = AdMobAndroid.refreshes = 0;
		Play(Android + "load 0; run 26");
		Assert.Equal("sample-admob-android-id", AdMobAndroid.appId);
		Assert.Equal(AdMobAndroidAd.BANNER, AdMobAndroid.banner);
		Assert.Equal(AdMobAdPlacement.BOTTOM_CENTER, AdMobAndroid.placement);
		// After 26 seconds there is one banner and two refreshes.
		Assert.Equal(new[] { 1, 2 }, new[] { AdMobAndroid.banners, AdMobAndroid.refreshes });
		// Pausing makes no banner. Resuming makes a second one.
		Play("pause");
		Assert.Equal(1, AdMobAndroid.banners);
		Play("resume");
		Assert.Equal(2, AdMobAndroid.banners);
		Play("pref _kUseMobileControls 0; load 0; run 0.2");
		Assert.False(GameObject.Find("MyAndroidPluginsManager") || GameObject.Find("AdMobAndroid"));
	}

	[Fact]
	public void RevMobShowsItsFullscreenOnTheGameOverSceneOnly() {
		// Turning useRevMob off after the load, before the first frame, makes the manager remove
		// its own object.
		Play("load 0");
		Get<MyRevMobManager>("__MyRevMobManager").useRevMob = false;
		Play("run 0.05");
		Assert.False(GameObject.Find("__MyRevMobManager"));

		string shown = Play(Android + "load 0; run 0.1; load 3; run 0.1");
		Assert.Contains("RevMob.Start Android sample-revmob-android-id, IOS sample-revmob-ios-id, listener __MyRevMobManager", shown);
		Assert.Contains("RevMob fullscreen received", shown);
		// The fullscreen is received on the first scene but not shown there.
		Assert.DoesNotContain("shown", shown);
		shown = Play("run 5");
		Assert.Contains("scene 2 loaded", shown);
		Assert.Contains("RevMob fullscreen shown", shown);

		MyRevMobManager manager = Get<MyRevMobManager>("__MyRevMobManager");
		// The listener methods are called directly to check the banner visibility pref they set.
		manager.AdDisplayed("Banner");
		Assert.Equal(1, PlayerPrefs.GetInt("_kRevMobBannerAdIsVisible"));
		manager.AdDidFail("Banner");
		Assert.Equal(0, PlayerPrefs.GetInt("_kRevMobBannerAdIsVisible"));
	}

	[Fact]
	public void IdsGoFromTheInspectorToTheStatics() {
		// The statics are cleared first, so the test sees values set by the load.
		GCIds.currentScore_gc_lb_id = Set_Ad_Identifiers_v2._Admob_android_id = null;
		Play("load 0; run 0.02");
		Assert.Equal("sample.leaderboard.currentScore", GCIds.currentScore_gc_lb_id);
		Assert.Equal("sample-admob-android-id", Set_Ad_Identifiers_v2._Admob_android_id);
	}

	[Fact]
	public void TheHostSaysWhatItSkips() {
		// This checks the three kinds of report: an unknown command, a missing object and a number
		// that does not parse.
		string shown = Play("load 3; jump; hit BallPrefab Ghost; run x");
		Assert.Contains("skipped: jump", shown);
		Assert.Contains("no live object named Ghost", shown);
		Assert.Contains("skipped: run x", shown);
	}
}
