/*
 * Plays each scene through Host.Do, as a player typing commands would, then checks component
 * fields, Engine state and the captured console output. Each test instance sends Console to a
 * fresh StringWriter, points PlayerPrefs at a new temporary file and clears Engine.quit. Engine,
 * Time and Input are static, so parallel test runs are turned off. The helpers find running
 * components with FindObjectOfType and place prefab copies relative to the cat. StartGame sets
 * both spawn chances to zero, so only what a test places can get in the way.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job played through the scenes as the start builds them, with the commands a player types.
public class JobTests {
	static StringWriter log;

	public JobTests() {
		System.Console.SetOut(log = new StringWriter());
		PlayerPrefs.path = Path.GetTempFileName();
		Engine.quit = false;
	}

	static string Said => log.ToString();
	static void Do(params string[] commands) {
		foreach(var c in commands)
			Host.Do(c);
	}
	static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
	static KucingController Cat => Find<KucingController>();
	static ObstacleSpawner Spawner => Find<ObstacleSpawner>();
	static float X => Cat.transform.position.x;
	/// <summary>
	/// ahead is measured from the cat's x at the time of the call, and y is absolute; the result is
	/// the running copy.
	/// </summary>
	static GameObject Put(GameObject prefab, float ahead, float y) => Object.Instantiate(prefab, new Vector3(X + ahead, y), Quaternion.identity);

	// A game with nothing in the way but what the test puts there.
	static void StartGame() {
		Host.Start("Game");
		Spawner.obstacleChance = Spawner.ammoChance = 0;
	}

	static void KillRat() {
		// Ammo 1.5 ahead in the cat's lane is picked up within 0.3 s; the shot then has 0.5 s to
		// reach the rat, which starts 10 ahead.
		Put(Spawner.ammoPref, 1.5f, 0);
		Do("wait 0.3", "fire", "wait 0.5");
	}

	[Fact]
	public void StorySlidesFadeInHoldFadeOutThenMenuLoads() {
		Host.Start("Story");
		var image = Find<Image>();
		// The waits add up: half-faded at 0.5 s, full white by 2.5 s, the second slide by 6 s and
		// the menu by 11 s.
		Do("wait 0.5");
		Assert.InRange(image.color.r, 0.05f, 0.95f);
		Do("wait 2");
		Assert.True(image.color == Color.white);
		Do("wait 3.5");
		Assert.Equal("story2", image.sprite.name);
		Do("wait 5");
		Assert.Equal("Menu", Engine.scene);
	}

	[Fact]
	public void MenuKeepsOnePlayGamesAndPlayLoadsGameOnceTheAdIsClosed() {
		Host.Start("Menu");
		var gplay = Gplay.instance;
		// Loading the menu a second time checks that the first Gplay stays and that no second one
		// runs.
		Host.Start("Menu");
		// Play while the ad is open leaves the loading panel hidden; closing the ad then brings up
		// Game within 0.1 s.
		Do("wait 0.1", "play", "wait 1");
		Assert.True(gplay == Gplay.instance);
		Assert.Single(Engine.Objects, g => g.GetComponent<Gplay>() != null);
		Assert.False(Find<UIFunctions>().loadingScreen.activeSelf);
		Do("closead", "wait 0.1");
		Assert.Equal("Game", Engine.scene);

		Host.Start("Menu");
		Do("closead");
		// An unknown scene shows the loading panel, but LoadLevelAsync only prints an error naming
		// it, so the menu stays.
		Find<UIFunctions>().GoToScene("Nowhere");
		Assert.True(Find<UIFunctions>().loadingScreen.activeSelf);
		Do("wait 0.1");
		Assert.Equal("Menu", Engine.scene);
		Assert.Contains("Nowhere", Said);
	}

	[Fact]
	public void CatRunsRightAndJumpEasesToTheOtherLane() {
		StartGame();
		Do("wait 1");
		// One second at speed 5 from x 0 gives about 5.
		Assert.InRange(X, 4.9f, 5.2f);
		Do("jump", "wait 0.1");
		// 0.1 s after the jump the cat is between lanes; by 0.3 s it is exactly at y 2.
		Assert.InRange(Cat.transform.position.y, 0.5f, 1.9f);
		Do("wait 0.2");
		Assert.Equal(2, Cat.transform.position.y);
	}

	[Fact]
	public void ObstaclesAndAmmoAppearAheadAtLaneHeights() {
		Host.Start("Game");
		Spawner.obstacleChance = Spawner.ammoChance = 1;
		Do("wait 0.1");
		var obstacle = Engine.Objects.Single(g => g.layer == Scenes.ObstacleLayer).transform.position;
		var ammo = GameObject.FindWithTag("Ammo").transform.position;
		// Obstacle and ammo appear in the same lane, 24 to 25 ahead.
		Assert.InRange(obstacle.x - X, 24, 25);
		Assert.Contains(obstacle.y, new[] { 0f, 2f });
		Assert.Equal(obstacle.y, ammo.y);
		Do("wait 2.5");
		Assert.Equal(2, Engine.Objects.Count(g => g.layer == Scenes.ObstacleLayer));
	}

	[Fact]
	public void AmmoAddsARoundThatFiresOnceAndTheShotEndsAfterItsRange() {
		StartGame();
		Do("jump", "fire");
		Assert.Null(Find<ProjectileController>());
		var ammo = Put(Spawner.ammoPref, 2, 2);
		Do("wait 0.5");
		Assert.Equal(1, Cat.GetComponent<Animator>().parameters["ammoCount"]);
		Assert.True(ammo == null);
		Assert.Contains("sound: reload", Said);
		Do("fire");
		var shot = Find<ProjectileController>();
		Assert.Equal(0, Cat.GetComponent<Animator>().parameters["ammoCount"]);
		Do("wait 0.3");
		Assert.True(shot != null);
		Do("wait 0.3");
		Assert.True(shot == null);
	}

	[Fact]
	public void RatRunsAheadAtHalfSpeedWhenFarAndDodgesObstaclesInItsLane() {
		StartGame();
		var rat = Find<TikusController>().transform;
		Do("wait 0.5");
		Assert.InRange(rat.position.x - X, 9.9f, 10.1f);
		rat.position += new Vector3(10, 0);
		Do("wait 1");
		// The gap, pushed out to 20, shrinks to 17.5 in one second: the cat covers 5 units while
		// the rat covers 2.5.
		Assert.InRange(rat.position.x - X, 17.3f, 17.7f);
		Put(Spawner.obstaclePrefs[0], rat.position.x - X + 3, 0);
		Do("wait 2");
		Assert.Equal(2, rat.position.y);
		Assert.True(rat.GetComponent<Collider2D>().enabled);
	}

	[Fact]
	public void ShotRatScoresExplodesAndThePoolHandsOutTheNextThenItAgain() {
		StartGame();
		var first = Find<TikusController>();
		KillRat();
		Assert.Equal("10", Find<GameController>().scoreText.text);
		Assert.Contains(Engine.Objects, g => g.name == "explosion");
		// Killing the rat brings out the next one about 10 ahead.
		var next = Engine.Objects.Select(g => g.GetComponent<TikusController>()).Single(t => t != null && t != first);
		Assert.InRange(next.transform.position.x - X, 9, 10.5f);
		Do("wait 3");
		Assert.False(first.gameObject.activeSelf);
		KillRat();
		KillRat();
		KillRat();
		// After the fourth kill the first rat is handed out again, with its explosion hidden.
		Assert.True(first.gameObject.activeSelf && !first.explosion.activeSelf);
		// Four kills made 40; with two spare shots copied at the origin, where the first rat is
		// put, one fire must add just 10 to reach 50.
		first.transform.position = default;
		for(int i = 0; i < 2; i++)
			Object.Instantiate(Cat.projectile);
		Do("fire");
		Assert.Equal(50, GameController.instance.score);
	}

	[Fact]
	public void CrashKillsTheCatThenGameOverShowsHighScoreAndEveryThirdAnAd() {
		// Only the first of the three games kills a rat, so the later high score of 10 comes from
		// the saved value; across the three game overs exactly one ad, cross-promotion or Google,
		// is shown.
		int ads = 0;
		for(int i = 0; i < 3; i++) {
			StartGame();
			if(i == 0)
				KillRat();
			Time.timeScale = 2;
			Put(Spawner.obstaclePrefs[0], 1.5f, 0);
			Do("wait 0.5");
			Assert.Equal(true, Cat.GetComponent<Animator>().parameters["death"]);
			// The crash brings timeScale from 2 back to about 1, and the game-over panel is still
			// closed 0.5 s after it.
			Assert.InRange(Time.timeScale, 1, 1.01f);
			Assert.False(Cat.gameOverScreen.activeSelf);
			Do("wait 1.5");
			Assert.Equal("10", Find<GameOverController>().highScore.text);
			ads += Find<GameOverController>().crossAd.activeSelf ? 1 : 0;
		}
		Assert.Contains("sound: fall", Said);
		Assert.Equal(1, ads + Said.Split("ad: Google").Length - 1);
	}

	[Fact]
	public void LeaderboardSignsInPostsTheScoreAndShowsTheBoardButNotWithoutPlayGames() {
		Host.Start("Menu");
		Do("login");
		Assert.Contains("sukses login", Said);
		StartGame();
		KillRat();
		Put(Spawner.obstaclePrefs[0], 1.5f, 0);
		Do("wait 2", "leaderboard");
		Assert.Contains("leaderboard " + Gplay.leaderboardID + ": 10", Said);
		var playGames = Social.Active;
		// With no active platform, sign-in fails.
		Social.Active = null;
		Do("leaderboard");
		Social.Active = playGames;
		Assert.Contains("gagal login", Said);
	}

	[Fact]
	public void SpeedRisesToItsCapAndResumeBringsBackTheSpeedFromBeforeThePause() {
		StartGame();
		Do("wait 10");
		// After 10 s the speed is about 1.1, and 125 s later it has reached its cap of 2.2.
		Assert.InRange(Time.timeScale, 1.09f, 1.11f);
		var speed = Time.timeScale;
		Do("pause");
		var x = X;
		Do("wait 1");
		Assert.Equal(x, X);
		Do("pause", "resume");
		Assert.InRange(Time.timeScale, speed, speed + 0.001f);
		Do("wait 125");
		Assert.InRange(Time.timeScale, 2.2f, 2.201f);
	}

	[Fact]
	public void BackgroundDriftsAndLoopsWhatFallsBehindIsRemovedAndAmmoSpins() {
		StartGame();
		var background = Find<ParallaxMovement>().transform;
		var obstacle = Put(Spawner.obstaclePrefs[0], 3, 2);
		var ammo = Put(Spawner.ammoPref, 5, 2);
		Do("wait 1");
		// The background moves about 2.5 left in one second, half of the cat's 5 units, and by 9 s
		// it has looped back into the range −5 to 0.
		Assert.InRange(background.localPosition.x, -2.6f, -2.4f);
		Assert.NotEqual(0, ammo.transform.rotation.eulerAngles.y);
		Do("wait 8");
		Assert.InRange(background.localPosition.x, -5, 0);
		// Both were placed at most 5 ahead, so 9 s later they are far past the bounds, which sit
		// 10 behind the cat.
		Assert.True(obstacle == null && ammo == null);
	}

	[Fact]
	public void MenuButtonsShowAVideoAdRateOpenAUrlClickAndExit() {
		Host.Start("Menu");
		Do("wait 0.1", "video", "rate", "url", "sound", "exit");
		Assert.Contains("ad: Chartboost", Said);
		// rate opens the store page named by the bundle identifier that Register set.
		Assert.Contains("open url: https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier, Said);
		Assert.Contains("open url: https://example.com/more-games", Said);
		Assert.Contains("sound: click", Said);
		Assert.True(Engine.quit);
	}
}
