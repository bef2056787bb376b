// The start: builds each scene from the game's own classes and sets their fields, as a Unity scene would hold
// them. Sprites and sounds are blank and named.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// Obstacles sit on this layer, and the rat's obstacleLayer mask is 1 &lt;&lt; 8, which Raycast
	/// tests against each box's layer.
	/// </summary>
	public const int ObstacleLayer = 8;

	/// <summary>
	/// Must run before Engine.Load, which looks a builder up by the scene name it is given, as
	/// LoadLevel and LoadLevelAsync do later.
	/// </summary>
	public static void Register() {
		Application.bundleIdentifier = "com.example.catrunner";
		Engine.builders["Story"] = Story;
		Engine.builders["Menu"] = Menu;
		Engine.builders["Game"] = Game;
	}

	/// <summary>
	/// x and y are local to parent, and are world coordinates when parent is null.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0) {
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y);
		return g;
	}

	static Text Label(string name, Transform parent, string text = "") {
		var t = Make(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// The object's name is the command the host matches to click the button.
	/// </summary>
	static void Buttons(Transform parent, params (string, Action)[] buttons) {
		foreach(var (name, click) in buttons)
			Make(name, parent).AddComponent<Button>().onClick = click;
	}

	static void Box(GameObject g, float width, float height, bool trigger = false) {
		var b = g.AddComponent<BoxCollider2D>();
		b.size = new Vector2(width, height);
		b.isTrigger = trigger;
	}

	/// <summary>
	/// Cat and rat get the same speeds and lane heights 0 and 2, matching the spawner's lane0 and
	/// lane1.
	/// </summary>
	static T Runner<T>(GameObject g) where T : CharacterController, new() {
		g.AddComponent<Rigidbody2D>();
		Box(g, 1, 1);
		var c = g.AddComponent<T>();
		c.speedX = 5;
		c.speedY = 10;
		c.targetYs = new float[] { 0, 2 };
		return c;
	}

	/// <summary>
	/// closead hides the whole ad object; with open false the ad is built hidden.
	/// </summary>
	static GameObject CrossAd(Transform parent, bool open) {
		var ad = Make("crossAd", parent);
		Label("promo", ad.transform, "Cross-promotion ad");
		Buttons(ad.transform, ("closead", () => ad.SetActive(false)));
		ad.SetActive(open);
		return ad;
	}

	static UIFunctions UI() {
		var ui = Make("ui");
		ui.AddComponent<AudioSource>();
		return ui.AddComponent<UIFunctions>();
	}

	/// <summary>
	/// The Image starts with no sprite; StoryController gets two named slides, a delay and Menu as
	/// the scene that follows them.
	/// </summary>
	static void Story() {
		var g = Make("story");
		g.AddComponent<Image>();
		var s = g.AddComponent<StoryController>();
		s.sprites = new List<Sprite> { new Sprite { name = "story1" }, new Sprite { name = "story2" } };
		s.showDelay = 1;
		s.nextScene = "Menu";
	}

	static void Menu() {
		Make("gplay").AddComponent<Gplay>();
		var ui = UI();
		// The loading panel starts hidden, and the menu's ad starts open.
		ui.loadingScreen = Make("loading", ui.transform);
		Label("loadingText", ui.loadingScreen.transform, "Loading...");
		ui.loadingScreen.SetActive(false);
		ui.crossAd = CrossAd(ui.transform, true);
		Buttons(ui.transform, ("play", () => ui.GoToScene("Game")), ("leaderboard", ui.OpenLeaderboard), ("login", ui.Login),
			("video", ui.ShowVideoAds), ("rate", ui.Rate), ("url", () => ui.OpenURL("https://example.com/more-games")),
			("sound", () => ui.PlayOneSound(new AudioClip { name = "click" })), ("exit", ui.klikExit));
	}

	static void Game() {
		var ui = UI();
		var score = Label("score", ui.transform);
		Buttons(ui.transform, ("pause", ui.Pause), ("resume", ui.Resume));
		var over = Make("gameOver", ui.transform);
		var endScore = Label("endScore", over.transform);
		var end = over.AddComponent<GameOverController>();
		end.highScore = Label("highScore", over.transform);
		// One ad object, hidden at first inside the game-over panel, is shared by
		// GameOverController and UIFunctions.
		end.crossAd = ui.crossAd = CrossAd(over.transform, false);
		Buttons(over.transform, ("retry", () => ui.GoToScene("Game")), ("menu", () => ui.GoToScene("Menu")), ("leaderboard", ui.OpenLeaderboard));
		// The panel starts inactive, so Load skips its GameOverController and only showing the
		// panel wakes it.
		over.SetActive(false);

		var cat = Make("cat");
		cat.tag = "Player";
		cat.AddComponent<Animator>();
		cat.AddComponent<AudioSource>();
		var k = Runner<KucingController>(cat);
		// Prefab objects and their children never run; they serve only as templates for
		// Instantiate.
		var shot = Engine.Prefab("projectile");
		Box(shot, 0.5f, 0.5f);
		k.projectile = shot.AddComponent<ProjectileController>();
		k.projectile.speed = 30;
		// The muzzle is a child 1 ahead of the cat, so it moves with the cat.
		k.spawnerProjectile = Make("muzzle", cat.transform, 1).transform;
		k.gameOverScreen = over;
		k.clipJatuh = new AudioClip { name = "fall" };
		k.clipReload = new AudioClip { name = "reload" };
		// Camera, background and bounds are children of the cat and follow it; bounds ends up at
		// the cat's x minus 10 (5 − 15), as a tall trigger box.
		var cam = Make("camera", cat.transform, 5, 1);
		var background = Make("background", cam.transform);
		background.AddComponent<SpriteRenderer>().bounds.extents = new Vector3(10, 5);
		background.AddComponent<ParallaxMovement>().movePercent = 0.5f;
		var bounds = Make("bounds", cam.transform, -15);
		Box(bounds, 1, 20, true);
		bounds.AddComponent<DestroyByBounds>();

		var rat = Engine.Prefab("rat");
		var t = Runner<TikusController>(rat);
		t.obstacleLayer = 1 << ObstacleLayer;
		t.badan = Make("badan", rat.transform);
		t.explosion = Make("explosion", rat.transform);
		t.circle = Make("circle", rat.transform);
		var game = Make("game").AddComponent<GameController>();
		game.tikusPref = t;
		// ratSpawn is a child 10 ahead of the cat, so it keeps that lead.
		game.tikusSpawnPos = Make("ratSpawn", cat.transform, 10).transform;
		game.scoreText = score;
		game.endScoreText = endScore;
		// The one running rat is a copy placed 10 ahead in lane 0; the prefab stays behind as the
		// template.
		UnityEngine.Object.Instantiate(rat, new Vector3(10, 0), Quaternion.identity);

		var spawner = Make("spawner").AddComponent<ObstacleSpawner>();
		spawner.player = cat.transform;
		// Lane references at y 0 and 2, as roots that stay in place.
		spawner.yPosRefs = new[] { Make("lane0").transform, Make("lane1", null, 0, 2).transform };
		spawner.ammoPref = Engine.Prefab("ammo");
		// Ammo is tagged and has a small trigger box, so a contact with it sends OnTriggerEnter2D.
		spawner.ammoPref.tag = "Ammo";
		Box(spawner.ammoPref, 0.5f, 0.5f, true);
		spawner.ammoPref.AddComponent<Rotating>();
		var obstacle = Engine.Prefab("obstacle");
		obstacle.layer = ObstacleLayer;
		// Obstacles are solid boxes, so running into one sends OnCollisionEnter2D to both sides.
		Box(obstacle, 1, 1);
		spawner.obstaclePrefs = new[] { obstacle };
		spawner.maxObstacleInterval = 10;
		Make("input").AddComponent<PCController>();
	}
}
