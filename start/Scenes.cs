/*
 * Builds each scene's object tree in code and registers it with Host by name, together with the
 * Resources assets that VPrizes loads. Small helpers make a child at a local position, hide it, or
 * add text, animator clips, a collider, a GUITexture button, a GUIText label or a named tween
 * group. The Build methods wire these into the fields that GameManager, GameOver, WorldGenerator,
 * DravoDor_Window and the pool examples read. Prefab objects go through Host.Prefab before the
 * scripts get them.
 */
using System;
using UnityEngine;
using LTVisual;
using PathologicalGames;

/// <summary>
/// What the game's scenes and prefabs hold, built with the engine stand-in: the objects, their
/// components and the inspector values that the scripts read. No game logic lives here.
/// </summary>
public static class Scenes {

	public static void Register() {
		// These names are the ones Run can pass to Host.LoadLevel, and "Boot" is its default.
		Host.RegisterScene("Boot", BuildBoot);
		Host.RegisterScene("Game", BuildGame);
		Host.RegisterScene("Examples", BuildExamples);
		// Three of these names are the ones VPrizes passes to Resources.Load, so renaming one
		// breaks that window or bar.
		Host.BuildAssets(() => {
			Host.RegisterAsset("WindowSkin", new GUISkin());
			Host.RegisterAsset("VPrizesCompeteWindow", WindowPrefab(DravoDorWindowType.Compete));
			Host.RegisterAsset("VPrizesRewardWindow", WindowPrefab(DravoDorWindowType.Reward));
			Host.RegisterAsset("VPrizesNotificationBar", BarPrefab());
		});
	}

	/// <summary>
	/// The parent is set before the local position, so x and y are relative to it, and a null
	/// parent leaves the object at the root.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x, float y) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0f);
		return g;
	}

	static GameObject Hidden(GameObject g) {
		g.SetActive(false);
		return g;
	}

	static tk2dTextMesh Text(string name, Transform parent) {
		return Make(name, parent, 0f, 0f).AddComponent<tk2dTextMesh>();
	}

	/// <summary>
	/// Clips come in triples of name, length and loop flag, so nine values make three clips, and
	/// each slot must hold exactly that type (a float written as 0 fails the cast).
	/// </summary>
	static tk2dSpriteAnimator Animator(GameObject g, params object[] clips) {
		tk2dSpriteAnimator anim = g.AddComponent<tk2dSpriteAnimator>();
		// Integer division drops any values left over after the last full triple.
		anim.clips = new tk2dSpriteAnimationClip[clips.Length / 3];
		for (int i = 0; i < anim.clips.Length; i++) {
			anim.clips[i] = new tk2dSpriteAnimationClip { name = (string)clips[i * 3], length = (float)clips[i * 3 + 1], loop = (bool)clips[i * 3 + 2] };
		}
		return anim;
	}

	static Collider Box(GameObject g, float w, float h) {
		Collider c = g.AddComponent<Collider>();
		c.size = new Vector3(w, h, 1f);
		return c;
	}

	static LeanTweenVisual Tween(GameObject g, string name, float time, string message) {
		// An existing component is reused, so a second call adds a group rather than a second
		// component.
		LeanTweenVisual tween = g.GetComponent<LeanTweenVisual>() ?? g.AddComponent<LeanTweenVisual>();
		LeanTweenGroup group = new LeanTweenGroup { name = name, time = time, message = message };
		// Only the first group and the new one are kept, so a third call would replace the second
		// group; GameOver's two calls leave ScrollUp then ScrollDown.
		tween.groups = tween.groups == null ? new[] { group } : new[] { tween.groups[0], group };
		return tween;
	}

	static void BuildBoot() {
		GameObject boot = new GameObject("Boot");
		boot.AddComponent<Boot>().msg = Text("msg", boot.transform);
	}

	static void BuildGame() {
		GameObject pool = new GameObject("AssetsPool");
		// The pool name must match the "AssetsPool" key that WorldGenerator looks up.
		pool.AddComponent<SpawnPool>().poolName = "AssetsPool";

		new GameObject("Characters").AddComponent<Characters>();

		GameObject cam = new GameObject("CenterCam");
		cam.AddComponent<tk2dCameraAnchor>();
		tk2dTextMesh score = Text("textScore", cam.transform);
		// Set after Text, which starts the score at the centre: it sits 400 above the camera at z
		// 10 and starts hidden.
		score.transform.localPosition = new Vector3(0f, 400f, 10f);
		score.gameObject.SetActive(false);

		GameObject menu = Make("mainMenu", cam.transform, 0f, 0f);
		GameObject title = Make("titleCharacter", menu.transform, 0f, 300f);
		GameObject tap = Hidden(Make("tapToStart", cam.transform, 0f, 267f));
		// tutorialCharacter is a child of tapToStart, so it is hidden along with it.
		GameObject tutorial = Make("tutorialCharacter", tap.transform, 0f, -100f);

		GameObject gameOver = Hidden(Make("GameOver", cam.transform, 0f, -600f));
		GameOver over = gameOver.AddComponent<GameOver>();
		// Played tweens send these messages to the GameOver object half a second later; the window
		// starts hidden, 600 below the centre.
		Tween(gameOver, "ScrollUp", 0.5f, "GameOverIsVisible");
		Tween(gameOver, "ScrollDown", 0.5f, "GameOverIsOut");
		over.gameOverWindow = gameOver;
		over.medal = Make("medal", gameOver.transform, 0f, 60f);
		// Medal clips none, silver and gold all have zero length and loop.
		Animator(over.medal, "none", 0f, true, "silver", 0f, true, "gold", 0f, true);
		over.btnOK = Make("btnOK", gameOver.transform, -80f, -120f);
		over.btnShare = Make("btnShare", gameOver.transform, 80f, -120f);
		over.textGameOverScore = Text("textGameOverScore", gameOver.transform);
		over.textGameOverScoreShadow = Text("textGameOverScoreShadow", gameOver.transform);
		over.textGameOverBestScore = Text("textGameOverBestScore", gameOver.transform);
		over.textGameOverBestScoreShadow = Text("textGameOverBestScoreShadow", gameOver.transform);
		over.bannerNew = Make("bannerNew", gameOver.transform, 100f, 40f);

		// The shop, rate and share windows all start hidden at y 304, each with a 0.3 second
		// ShowIn that sends no message.
		GameObject shop = Hidden(Make("Shop", cam.transform, 0f, 304f));
		shop.AddComponent<Shop>();
		Tween(shop, "ShowIn", 0.3f, null);
		GameObject rate = Hidden(Make("RateWindow", cam.transform, 0f, 304f));
		rate.AddComponent<RateWindow>();
		Tween(rate, "ShowIn", 0.3f, null);
		GameObject share = Hidden(Make("ShareWindow", cam.transform, 0f, 304f));
		share.AddComponent<ShareWindow>();
		Tween(share, "ShowIn", 0.3f, null);

		new GameObject("InAppPurchase").AddComponent<InAppPurchase>();

		// The sensor has no parent and sits at x -420, left of WorldGenerator's first ground at
		// -320, and its 40 by 4000 box spans a tall strip.
		GameObject sensor = Make("DeleteSensor", null, -420f, 480f);
		sensor.AddComponent<DeleteSensor>();
		Box(sensor, 40f, 4000f);

		GameObject manager = new GameObject("GameManager");
		// WorldGenerator and GameManager share one object, and GameManager reaches the generator
		// through its field.
		WorldGenerator world = manager.AddComponent<WorldGenerator>();
		world.obstacles = new[] { HurdlePrefab() };
		world.grounds = new[] { GroundPrefab() };
		world.groundY = 111f;
		// Hurdles sit 60 above the ground (171 against 111).
		world.obstacleY = 171f;
		manager.AddComponent<InputScript>();
		GameManager gm = manager.AddComponent<GameManager>();
		gm.worldGenerator = world;
		gm.CenterCam = cam;
		gm.textScore = score;
		gm.tapToStart = tap;
		gm.GameOverWindow = gameOver;
		gm.shopWindow = shop;
		gm.rateWindow = rate;
		gm.shareWindow = share;
		gm.mainMenu = menu;
		gm.btnVillains = Make("btnVillains", menu.transform, 0f, -100f);
		gm.btnRate = Make("btnRate", menu.transform, -100f, -200f);
		// btnRate and btnFree share one spot, as do btnMusicON and btnMusicOFF, which starts
		// hidden.
		gm.btnFree = Make("btnFree", menu.transform, -100f, -200f);
		gm.btnMusicON = Make("btnMusicON", menu.transform, 100f, -200f);
		gm.btnMusicOFF = Hidden(Make("btnMusicOFF", menu.transform, 100f, -200f));
		gm.centerObject = cam.transform;
		gm.titleCharacter = title.transform;
		gm.tutorialCharacter = tutorial.transform;
		// One hero, title and tutorial object per PlayerType below TotalCount, each named after
		// its enum value, so the arrays are indexed by (int)PlayerType.
		int count = (int)PlayerType.TotalCount;
		gm.players = new Transform[count];
		gm.playersTitle = new Transform[count];
		gm.playersTutorial = new Transform[count];
		for (int i = 0; i < count; i++) {
			string name = ((PlayerType)i).ToString();
			gm.players[i] = HeroPrefab(name, i);
			gm.playersTitle[i] = Host.Prefab(new GameObject(name + "Title")).transform;
			gm.playersTutorial[i] = Host.Prefab(new GameObject(name + "Tutorial")).transform;
		}
	}

	static Transform HeroPrefab(string name, int type) {
		GameObject hero = new GameObject(name);
		Player player = hero.AddComponent<Player>();
		// Sounds cycle by type: 0 gets attack1, 1 gets attack2, 2 gets attack3 and 3 gets attack1
		// again.
		player.attackSound = "attack" + (type % 3 + 1);
		AnimationController controller = hero.AddComponent<AnimationController>();
		controller.foot = Make("foot", hero.transform, 0f, -40f);
		// Even types set footOnAttack and odd ones do not.
		controller.footOnAttack = type % 2 == 0;
		Animator(hero, "Walk", 0.6f, true, "Attack", 0.3f, false, "AttackRecovery", 0.2f, false, "Die", 0.5f, false);
		hero.AddComponent<Rigidbody>();
		Box(hero, 60f, 80f);
		return Host.Prefab(hero).transform;
	}

	static Transform HurdlePrefab() {
		GameObject hurdle = new GameObject("Hurdle");
		// RestartWorld checks this tag before sending ResetObstacle.
		hurdle.tag = "sensorObstacle";
		HurdleMovement move = hurdle.AddComponent<HurdleMovement>();
		move.KilledFallSpeed = 400f;
		Box(hurdle, 10f, 10f);
		move.obstacle = Make("obstacle", hurdle.transform, 0f, 0f);
		move.obstacle.tag = "obstacle";
		move.obstacle.AddComponent<Obstacle>();
		Animator(move.obstacle, "Idle", 0.5f, true, "Die", 0.4f, false);
		Box(move.obstacle, 40f, 60f);
		// The coin sits 100 left of the hurdle and is handed to the hurdle's CollectObj, and the
		// coin's child carries the 30 by 30 "scoreZone" box.
		GameObject coin = Make("Coin", hurdle.transform, -100f, 0f);
		hurdle.AddComponent<CollectObj>().obj = coin;
		GameObject zone = Make("CollectObj", coin.transform, 0f, 0f);
		zone.tag = "scoreZone";
		Box(zone, 30f, 30f);
		return Host.Prefab(hurdle).transform;
	}

	static Transform GroundPrefab() {
		GameObject ground = new GameObject("Ground");
		// Ground pieces get HurdleMovement with no obstacle child, and their own "sensorGround"
		// tag.
		ground.tag = "sensorGround";
		ground.AddComponent<HurdleMovement>();
		Box(ground, 10f, 10f);
		return Host.Prefab(ground).transform;
	}

	static GameObject Button(string name, Transform parent, float x, float y, float w, float h) {
		GameObject g = Make(name, parent, 0f, 0f);
		// Scale is zeroed, so the inset rectangle alone gives the button's size and place.
		g.transform.localScale = Vector3.zero;
		g.AddComponent<GUITexture>().pixelInset = new Rect(x, y, w, h);
		return g;
	}

	static GameObject Label(string name, Transform parent) {
		GameObject g = Make(name, parent, 0f, 0f);
		g.AddComponent<GUIText>().fontSize = 30;
		return g;
	}

	/// <summary>
	/// The SDK's pop-up: its buttons are GUITextures centred on the window, which sits in the
	/// middle of the screen, so the insets below are pixels from the screen's centre.
	/// </summary>
	static GameObject WindowPrefab(DravoDorWindowType type) {
		GameObject g = new GameObject("VPrizes" + type + "Window");
		DravoDor_Window w = g.AddComponent<DravoDor_Window>();
		w.windowType = type;
		Transform t = g.transform;
		// dark spans 640 by 960 around the centre (x -320 to 320), and bg spans 604 by 615 (x -302
		// to 302, y -307.5 to 307.5).
		w.dark = Button("dark", t, -320f, -480f, 640f, 960f);
		w.bg = Button("bg", t, -302f, -307.5f, 604f, 615f);
		bool reward = type == DravoDorWindowType.Reward;
		// The close button sits top right (x 240 to 300) on the reward window and top left (x -300
		// to -240) on the others, with y 250 to 310.
		w.btnClose = Button("btnClose", t, reward ? 240f : -300f, 250f, 60f, 60f);
		// The action button is centred (x -100 to 100) except on the reward window, where it moves
		// right to x 110 to 310 and up 10.
		w.btnAction = Button("btnAction", t, reward ? 110f : -100f, reward ? -240f : -250f, 200f, 60f);
		// The terms and DravoDor buttons sit just below bg (y -347 to -307), one at each side.
		w.btnTerms = Button("btnTerms", t, -300f, -347f, 150f, 40f);
		w.btnDravoDor = Button("btnDravoDor", t, 150f, -347f, 150f, 40f);
		// The email and name fields are each 430 wide, from x -265 to 165, stacked one above the
		// other.
		w.btnEditEmail = Button("btnEditEmail", t, -265f, -165f, 430f, 60f);
		w.btnEditName = Button("btnEditName", t, -265f, -224f, 430f, 60f);
		w.labelTimeleft = Label("labelTimeleft", t);
		w.labelTitle = Label("labelTitle", t);
		w.labelBody = Label("labelBody", t);
		w.labelPlayerPosition = Label("labelPlayerPosition", t);
		w.labelTerms = Label("labelTerms", t);
		w.labelAction = Label("labelAction", t);
		w.labelEmailtip = Label("labelEmailtip", t);
		w.labelNametip = Label("labelNametip", t);
		// Close, action, terms and DravoDor start with their textures off, while dark, bg and the
		// two edit fields stay on.
		foreach (Transform child in new[] { w.btnClose.transform, w.btnAction.transform, w.btnTerms.transform, w.btnDravoDor.transform }) {
			child.gameObject.guiTexture.enabled = false;
		}
		return Host.Prefab(g);
	}

	static GameObject BarPrefab() {
		GameObject g = new GameObject("VPrizesNotificationBar");
		VPrizes_NotificationBar bar = g.AddComponent<VPrizes_NotificationBar>();
		// The bar gets only title and body labels, with the same 30-point GUIText as the window's
		// labels.
		bar.labelTitle = Label("labelTitle", g.transform);
		bar.labelBody = Label("labelBody", g.transform);
		return Host.Prefab(g);
	}

	/// <summary>The PoolManager example scripts, with the pools that they name.</summary>
	static void BuildExamples() {
		new GameObject("OnCreatedDelegateExample").AddComponent<OnCreatedDelegateExample>();

		GameObject sound = new GameObject("AudioPrefab");
		sound.AddComponent<AudioSource>().clip = new AudioClip { name = "spawn" };
		sound.AddComponent<OnSpawnedExample>();
		Host.Prefab(sound);
		GameObject audio = new GameObject("Audio");
		// The pool is named "Audio" explicitly, and the spawner gets the AudioSource of the sound
		// prefab.
		audio.AddComponent<SpawnPool>().poolName = "Audio";
		audio.AddComponent<ReallySimpleAudioSpawner>().prefab = sound.GetComponent<AudioSource>();

		GameObject particles = new GameObject("ParticlePrefab");
		// The spawner's 3 second interval is twice this 1.5 second duration.
		particles.AddComponent<ParticleSystem>().duration = 1.5f;
		particles.AddComponent<OnSpawnedExample>();
		Host.Prefab(particles);
		new GameObject("Particles").AddComponent<SpawnPool>().poolName = "Particles";
		ReallySimpleParticleSpawner spawner = new GameObject("ParticleSpawner").AddComponent<ReallySimpleParticleSpawner>();
		// The spawner and ParticleWaitTest both name the "Particles" pool made above and use the
		// same prefab.
		spawner.poolName = "Particles";
		spawner.prefab = particles.GetComponent<ParticleSystem>();
		spawner.spawnInterval = 3f;
		ParticleWaitTest wait = new GameObject("ParticleWaitTest").AddComponent<ParticleWaitTest>();
		wait.particlesPoolName = "Particles";
		wait.particleSystemPrefab = particles.GetComponent<ParticleSystem>();
	}
}
