// Stands in for the game's scene files ("Menus", "Gameplay") and its Resources prefabs: builds them in
// code, with placeholder art and the field values that a scene file would hold.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	/// <summary>
	/// This order is the order of animals in the character selection, and each name is also the key
	/// for a "Characters/" prefab built in Prefabs.
	/// </summary>
	public static readonly string[] Animals = { "Lion", "Cheetah", "Tiger" };

	public static void Register()
	{
		// Prefabs are registered before the scenes, because Menus loads the character prefabs and
		// Gameplay loads the music texture through Resources.Load.
		Engine.Build(Prefabs);
		Engine.AddScene("Menus", Menus);
		Engine.AddScene("Gameplay", Gameplay);
	}

	/// <summary>
	/// The parent is set before localPosition so the position is relative to it; the active flag is
	/// applied last.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, Vector3 at = default, bool active = true)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = at;
		g.SetActive(active);
		return g;
	}

	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UIButton Wire(GameObject g, MonoBehaviour target, string method, Object argument = null)
	{
		UIButton button = g.AddComponent<UIButton>();
		button.target = target;
		button.method = method;
		button.argument = argument;
		return button;
	}

	/// <summary>
	/// Menu buttons sit on one row at y -200, with x spreading them apart.
	/// </summary>
	static UIButton Button(string name, Transform parent, MonoBehaviour target, string method, float x = 0f)
	{
		return Wire(Make(name, parent, new Vector3(x, -200f, 0f)), target, method);
	}

	/// <summary>
	/// Menus start inactive; MenuManager switches one on when its state is pushed, and Array.Find
	/// there picks the first menu with a matching state.
	/// </summary>
	static T Menu<T>(string name, Transform parent, GameManager.GameState state, bool popup = false) where T : BaseMenu
	{
		T menu = Make(name, parent, default, false).AddComponent<T>();
		menu.state = state;
		menu.isPopup = popup;
		return menu;
	}

	/// <summary>
	/// The object gets a sphere trigger of the given radius and tag, and the returned component
	/// lives on that same object.
	/// </summary>
	static T Trigger<T>(string name, float radius, string tag = "Untagged") where T : Component
	{
		GameObject g = new GameObject(name) { tag = tag };
		SphereCollider trigger = g.AddComponent<SphereCollider>();
		trigger.isTrigger = true;
		trigger.radius = radius;
		return g.AddComponent<T>();
	}

	/// <summary>
	/// Each call makes ten new textures, Icon1 to Icon10, so the splash grid and the banner get
	/// separate arrays.
	/// </summary>
	static Texture[] Icons() { return Enumerable.Range(1, 10).Select(i => new Texture("Icon" + i)).ToArray(); }

	static void Prefabs()
	{
		// A single controller is shared by all three animals. The host's Show looks for the
		// current state among these states plus the default.
		RuntimeAnimatorController moves = new RuntimeAnimatorController
		{
			name = "Animal", defaultState = "Idle - 1",
			parameters = new[] { "isAttacking", "isRunning", "isWalking" }, states = new[] { "Attack", "Run", "Walk" }
		};
		// Arguments: locked, maxSpeed, maxWalkSpeed, stamina. Of the three animals, only Cheetah
		// starts locked.
		Animal("Lion", false, 6f, 4f, 250f, moves);
		Animal("Cheetah", true, 10f, 6f, 150f, moves);
		Animal("Tiger", false, 8f, 5f, 300f, moves);
		// magicRequired and energyRequired come from the point counts, so level 1 needs 2 orbs and
		// 1 apple, level 2 needs 4 and 2, and level 3 needs 4 and 2.
		Level(1, false, 60f, new[] { Ahead(0, 10), Ahead(0, 15) }, new[] { Ahead(0, 5) }, Ahead(0, 40));
		Level(2, true, 90f, new[] { Ahead(-4, 10), Ahead(4, 14), Ahead(-4, 18), Ahead(4, 22) }, new[] { Ahead(0, 5), Ahead(3, 25) }, Ahead(0, 35));
		Level(3, true, 120f, new[] { Ahead(5, 8), Ahead(-5, 12), Ahead(5, 16), Ahead(-5, 20) }, new[] { Ahead(0, 5), Ahead(-3, 20) }, Ahead(0, 30));
		// The partner is tagged Enemy with a wider trigger (1.5) than the pickups (1), and it
		// carries a Model child.
		Pickup partner = Trigger<Pickup>("Partner", 1.5f, "Enemy");
		Make("Model", partner.transform);
		Resources.Register("Enemies/Partner", partner.gameObject);
		Resources.Register("Collectables/Apple", Trigger<Pickup>("Apple", 1f).gameObject);
		Resources.Register("Collectables/Enchanted Orb", Trigger<Pickup>("Enchanted Orb", 1f).gameObject);
		GameObject button = new GameObject("LevelBtn");
		// The template's own Level component is its button target, with Title, Lock and Orbs
		// children below it.
		Wire(button, button.AddComponent<Level>(), "PlayButtonPressed");
		Label("Title", button.transform);
		Make("Lock", button.transform);
		Label("Orbs", button.transform);
		Resources.Register("Templates/LevelBtn", button);
		Resources.Register("Textures/music-on", new Texture("music-on"));
		Resources.Register("Textures/music-off", new Texture("music-off"));
	}

	static Vector3 Ahead(float x, float z) { return new Vector3(x, 0f, z); }

	static void Animal(string name, bool locked, float maxSpeed, float maxWalkSpeed, float stamina, RuntimeAnimatorController moves)
	{
		// The Player tag is what GameObject.FindGameObjectWithTag uses in the host's Show.
		GameObject root = new GameObject(name) { tag = "Player" };
		Animal animal = root.AddComponent<Animal>();
		animal.name = name;
		animal.isLocked = locked;
		animal.maxSpeed = maxSpeed;
		animal.maxWalkSpeed = maxWalkSpeed;
		animal.stamina = stamina;
		CharacterController character = root.AddComponent<CharacterController>();
		// The camera hangs 1 unit up on a pivot, then 1.5 higher and 6 behind, and the
		// MovementController receives that pivot.
		GameObject pivot = Make("CameraPivot", root.transform, new Vector3(0f, 1f, 0f));
		GameObject view = Make("Camera", pivot.transform, new Vector3(0f, 1.5f, -6f));
		view.tag = "MainCamera";
		view.AddComponent<Camera>();
		view.AddComponent<SmoothFollowCSharp>().tempObj = root;
		Animator animator = Make("Model", root.transform).AddComponent<Animator>();
		animator.runtimeAnimatorController = moves;
		MovementController movement = root.AddComponent<MovementController>();
		movement.cameraPivot = pivot.transform;
		BehaviourController behaviour = root.AddComponent<BehaviourController>();
		behaviour.character = character;
		behaviour.movement = movement;
		behaviour.animator = animator;
		behaviour.animal = animal;
		behaviour.walkingAnimMinClamp = 0.5f;
		behaviour.walkingAnimMaxClamp = 1.5f;
		behaviour.runningAnimMinClamp = 1f;
		behaviour.runningAnimMaxClamp = 2f;
		Resources.Register("Characters/" + name, root);
	}

	/// <summary>A level prefab: spawn points for the player at the origin, the partner, orbs and apples. Call it inside Engine.Build.</summary>
	public static void Level(int number, bool locked, float time, Vector3[] orbs, Vector3[] apples, Vector3 partner)
	{
		GameObject root = new GameObject("Level" + number);
		Level level = root.AddComponent<Level>();
		level.number = number;
		level.name = "Level " + number;
		level.isLocked = locked;
		level.time = time;
		level.magicRequired = orbs.Length;
		level.energyRequired = apples.Length;
		level.playerSpawnPoint = Make("PlayerSpawn", root.transform);
		level.enemySpawnPoint = Make("EnemySpawn", root.transform, partner);
		// ToArray creates the spawn objects now, while the prefab is being built; a lazy Select
		// would create new ones on every enumeration.
		level.magicSpawnPoints = orbs.Select(p => Make("OrbSpawn", root.transform, p).transform).ToArray();
		level.energySpawnPoints = apples.Select(p => Make("AppleSpawn", root.transform, p).transform).ToArray();
		Resources.Register("Levels/Level" + number, root);
	}

	static void Menus()
	{
		GameManager game = Make("GameManager").AddComponent<GameManager>();
		game.tag = "GameManager";
		// MenuManager.Start pushes initialState while the current state is still NoMenu, so the
		// game opens on the cross-promo splash.
		game.initialState = GameManager.GameState.CrossPromoMenu;
		SoundManager sound = Make("SoundManager").AddComponent<SoundManager>();
		sound.sfxAudioCount = 3;
		sound.bgmClips = new[] { new AudioClip("MenuMusic", 120f), new AudioClip("GameplayMusic", 120f) };
		// One one-second clip is made per SoundClipName, and only FastRun and SlowWalk get a "
		// loop" suffix on their clip names.
		sound.sfxClips = Enum.GetNames(typeof(SoundManager.SoundClipName))
			.Select(n => new AudioClip(n == "FastRun" || n == "SlowWalk" ? n + " loop" : n, 1f)).ToArray();
		AdsManager ads = Make("AdsManager").AddComponent<AdsManager>();
		// Both ads share priority 1, and each is the only one for its state.
		ads.adNetworks = new[] { Ad(eGameStates.MAINMENU), Ad(eGameStates.GAMEOVER) };
		Camera ui = Make("UICamera").AddComponent<Camera>();
		ui.tag = "MainCamera";
		ui.orthographic = true;
		ui.orthographicSize = 1f;
		MenuManager manager = Make("MenuManager").AddComponent<MenuManager>();
		Transform menus = manager.transform;

		CrossPromoSplashScript splash = Menu<CrossPromoSplashScript>("CrossPromoSplash", menus, GameManager.GameState.CrossPromoMenu);
		// The banner is a root object rather than a child of the splash, so it stays active when
		// the splash is hidden; Show finds it by name.
		splash.HouseAdBanner = Banner();
		GameObject grid = Make("Grid", splash.transform);
		grid.AddComponent<UIGrid>();
		grid.AddComponent<RearraneGrid>();
		splash.grid = grid.transform;
		splash.textures = Icons();
		splash.playNow = Button("BtnPlayNow", splash.transform, splash, "PlayNowButtonClicked").gameObject;

		MainMenu main = Menu<MainMenu>("MainMenu", menus, GameManager.GameState.MainMenu);
		Button("BtnPlay", main.transform, main, "PlayBtnPressed");
		Button("BtnMoreFun", main.transform, main, "MoreFunBtnPressed", 200f);

		CharacterSelection characters = Menu<CharacterSelection>("CharacterSelection", menus, GameManager.GameState.CharacterSelection);
		Transform c = characters.transform;
		characters.nameLabel = Label("Name", c);
		characters.speedLabel = Label("Speed", c);
		characters.staminaLabel = Label("Stamina", c);
		Button("BtnNext", c, characters, "NextAnimalBtnPressed", 300f);
		Button("BtnPrev", c, characters, "PrevAnimalBtnPressed", -300f);
		Button("BtnSelect", c, characters, "SelectBtnPressed");
		Button("BtnBack", c, characters, "BackBtnPressed", -500f);
		Make("Lock", c);
		characters.speedGreenPoints = Points("SpeedPoint", c);
		characters.staminaGreenPoints = Points("StaminaPoint", c);
		// The character menu's 3D area is given its own 3DScene tag.
		Make("3DScene", c).tag = "3DScene";
		GameObject viewport = Make("Viewport", c);
		viewport.AddComponent<Camera>();
		UIViewport fit = viewport.AddComponent<UIViewport>();
		fit.sourceCamera = ui;
		// The viewport corners are set in units of the orthographic UI camera above, whose size is
		// 1.
		fit.topLeft = Make("TopLeft", viewport.transform, new Vector3(-0.8f, 0.6f, 0f)).transform;
		fit.bottomRight = Make("BottomRight", viewport.transform, new Vector3(0.8f, -0.4f, 0f)).transform;
		// This load relies on the prefabs already registered in Prefabs. dictionaryKeys gets its
		// own copy of Animals, in the same order.
		characters.dictionaryAnimals = Animals.Select(n => (GameObject)Resources.Load("Characters/" + n)).ToArray();
		characters.dictionaryKeys = Animals.ToArray();

		LevelSelection levels = Menu<LevelSelection>("LevelSelection", menus, GameManager.GameState.LevelSelection);
		levels.scrollView = Make("ScrollView", levels.transform).AddComponent<UIScrollView>();
		UITable table = Make("Grid", levels.scrollView.transform).AddComponent<UITable>();
		// The table is tagged ScrollViewGrid and uses 150-unit rows.
		table.tag = "ScrollViewGrid";
		table.cellHeight = 150f;

		Loading loading = Menu<Loading>("Loading", menus, GameManager.GameState.Loading);
		Label("Label", loading.transform, "Loading...");
		manager.menus = new BaseMenu[] { splash, main, characters, levels, loading };
	}

	static AdNetworkInfo Ad(eGameStates state)
	{
		return new AdNetworkInfo { showThisAdAt = state, adNetworkType = eAdsNetworkType.Chartboost, adType = eAdsType.Interstitial, adPriority = 1 };
	}

	static GameObject[] Points(string name, Transform parent)
	{
		Transform row = Make(name + "s", parent).transform;
		return Enumerable.Range(0, 5).Select(i => Make(name, row, new Vector3(i * 30f, 0f, 0f))).ToArray();
	}

	static GameObject Banner()
	{
		// The banner starts at y -460. Its tween stays disabled until played, then moves it to
		// -300 over half a second.
		GameObject root = Make("HouseAdBanner", null, new Vector3(0f, -460f, 0f));
		HouseAdBanner banner = root.AddComponent<HouseAdBanner>();
		banner.gravity = BannerGravity.bottom;
		banner.textures = Icons();
		// The four slots start inactive at x = i * 150 - 375, that is -225, -75, 75 and 225.
		banner.list = Enumerable.Range(1, 4).Select(i => Make("Slot" + i, root.transform, new Vector3(i * 150f - 375f, 0f, 0f), false)).ToArray();
		foreach (GameObject slot in banner.list)
		{
			slot.AddComponent<BannerObject>();
			slot.AddComponent<UITexture>();
		}
		TweenPosition slide = root.AddComponent<TweenPosition>();
		slide.enabled = false;
		slide.from = root.transform.localPosition;
		slide.to = new Vector3(0f, -300f, 0f);
		slide.duration = 0.5f;
		return root;
	}

	static void Gameplay()
	{
		MenuManager manager = Make("MenuManager").AddComponent<MenuManager>();
		LevelController controller = Make("LevelController").AddComponent<LevelController>();
		controller.staminaTuner = 1f;
		controller.timeForParticles = 2f;
		GameObject particles = Make("LevelCompleteParticles", null, default, false);
		particles.AddComponent<ParticleSystem>();
		GameObject sparks = Make("Sparks");
		sparks.AddComponent<ParticleSystem>();
		NcDetachObject.Create(particles, sparks);
		controller.levelCompleteParticles = particles;
		Make("FXPreview").AddComponent<NcDontActive>();
		Transform menus = manager.transform;

		GamePlay hud = Menu<GamePlay>("GamePlay", menus, GameManager.GameState.GamePlay);
		Transform h = hud.transform;
		Label("Time", h);
		// Energy starts full and Magic empty; UISlider clamps both to 0..1.
		Slider("Energy", h, 1f, controller);
		Slider("Magic", h, 0f, controller);
		Make("Arrow", h);
		// When played, the orb particle rises from y -200 to 300 and then calls HideParticle on
		// the controller.
		GameObject orb = Make("OrbParticle", h, new Vector3(100f, -100f, 0f));
		orb.AddComponent<ParticleSystem>();
		TweenPosition rise = orb.AddComponent<TweenPosition>();
		rise.enabled = false;
		rise.from = new Vector3(0f, -200f, 0f);
		rise.to = new Vector3(0f, 300f, 0f);
		rise.duration = 0.5f;
		rise.target = controller;
		rise.method = "HideParticle";
		Make("Joystick", h).AddComponent<JoystickController>();
		Button("BtnPause", h, hud, "PauseBtnPressed", 500f);
		GameObject soundButton = Make("BtnSound", h, new Vector3(400f, 300f, 0f));
		hud.soundButton = soundButton.AddComponent<UITexture>();
		hud.soundButton.mainTexture = (Texture)Resources.Load("Textures/music-on");
		// The texture itself is the argument, so SoundButtonClicked receives the UITexture whose
		// image it swaps.
		Wire(soundButton, hud, "SoundButtonClicked", hud.soundButton);

		// Pause, level information and message are popups shown over the HUD; failure and success
		// replace it.
		GamePause pause = Menu<GamePause>("GamePause", menus, GameManager.GameState.GamePause, true);
		Button("BtnResume", pause.transform, pause, "ResumeBtnPressed");
		Button("BtnReplay", pause.transform, pause, "ReplayBtnPressed", -200f);
		Button("BtnMainMenu", pause.transform, pause, "MainMenuBtnPressed", 200f);

		GameFailure failure = Menu<GameFailure>("GameFailure", menus, GameManager.GameState.GameFailure);
		Label("Title", failure.transform, "Time's up!");
		Button("BtnReplay", failure.transform, failure, "ReplayBtnPressed", -200f);
		Button("BtnMainMenu", failure.transform, failure, "MainMenuBtnPressed", 200f);

		LevelInformation information = Menu<LevelInformation>("LevelInformation", menus, GameManager.GameState.LevelInformation, true);
		information.levelCount = Label("LevelNumber", information.transform);
		information.Count = Label("OrbCount", information.transform);
		Button("BtnClose", information.transform, information, "closeLevelInformationPanel");

		GameSuccess success = Menu<GameSuccess>("GameSuccess", menus, GameManager.GameState.GameSuccess);
		Label("Title", success.transform, "Well done!");
		Button("BtnReplay", success.transform, success, "ReplayBtnPressed", -200f);
		Button("BtnNext", success.transform, success, "NextBtnPressed", 200f);
		Button("BtnMainMenu", success.transform, success, "MainMenuBtnPressed");

		GameMessage message = Menu<GameMessage>("GameMessage", menus, GameManager.GameState.GameMessage, true);
		Make("Background", message.transform);
		Label("Message", message.transform);
		// The OK button calls the LevelController rather than the message menu.
		Button("BtnOk", message.transform, controller, "resumeFromMessage");
		manager.menus = new BaseMenu[] { hud, pause, failure, information, success, message };

		GameObject deer = Make("Deer", null, new Vector3(10f, 0f, 10f));
		deer.AddComponent<NavMeshAgent>().speed = 2f;
		deer.AddComponent<Follow>();
		GameObject rabbit = Make("Rabbit", null, new Vector3(-10f, 0f, 10f));
		rabbit.AddComponent<NavMeshAgent>().speed = 3f;
		// The rabbit gets three waypoints made at the scene root.
		rabbit.AddComponent<FollowScript>().targets = new[] { Ahead(-10, 10), Ahead(-10, 20), Ahead(-20, 15) }
			.Select(p => Make("Waypoint", null, p).transform).ToArray();
	}

	static void Slider(string name, Transform parent, float value, LevelController controller)
	{
		GameObject g = Make(name, parent);
		UISlider slider = g.AddComponent<UISlider>();
		slider.value = value;
		// The fill tween stays off until played; after 0.5 s it calls sliderTweenEnd on the
		// controller, passing the slider.
		TweenFill fill = g.AddComponent<TweenFill>();
		fill.enabled = false;
		fill.duration = 0.5f;
		fill.target = controller;
		fill.method = "sliderTweenEnd";
		fill.argument = slider;
	}
}
