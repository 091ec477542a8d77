/*
 * Drives the whole game end to end. Each test builds a fresh Game, which routes Console output
 * into a buffer and starts a host, then issues text commands such as click, wait, key, drag and
 * focus. It checks the resulting state, labels, positions and printed lines. Static state outlives
 * a test, such as PlayerPrefs, Time.timeScale, AudioListener.volume and the singletons, so the
 * assembly runs the tests one at a time. Game's helpers chain the common paths: ToLevelSelection,
 * StartLevel, Place, CollectOrbs and Win.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using State = GameManager.GameState;

/// <summary>One test for each thing the game does, played through the host.</summary>
public class PlayTests
{
	[Fact]
	public void Launch_SplashHandsOverToMainMenuWithBannerAndMusic()
	{
		Game game = new Game();
		Assert.Equal(State.MainMenu, game.State);
		// The splash state must be printed before the main menu state, checked by where each line
		// first appears in the output.
		Assert.True(game.Output.IndexOf("state: CrossPromoMenu") < game.Output.IndexOf("state: MainMenu"));
		Assert.False(Game.Shown("CrossPromoSplash"));
		Assert.Equal(new Vector3(0f, -300f, 0f), GameObject.Find("HouseAdBanner").transform.localPosition);
		Assert.True(SoundManager.Instance.mainMenuBGMAudioSource.isPlaying);
		Assert.False(SoundManager.Instance.playBGMAudioSource.isPlaying);
	}

	[Fact]
	public void HouseAdBanner_FillsSlotsWithTopTitlesNotInstalled()
	{
		// The arguments are the package names the host treats as installed; with these two
		// installed the slots skip them, while the next test finds the giraffe title in Slot1 when
		// nothing is installed.
		new Game("com.zalridor.giraffesimulator", "com.zalridor.pizzadeliverytruck");
		string[] shown = Enumerable.Range(1, 4).Select(i => Game.Find<BannerObject>("Slot" + i).banner.name).ToArray();
		Assert.Equal(new[] { "Zebra Simulator", "FighterJet Flight Simulator 3D", "Helicopter Flight Simulator 3D", "Ambulance Driver - Rescue 911" }, shown);
		Assert.Equal("Icon1", Game.Find<UITexture>("Slot1").mainTexture.name);
	}

	[Fact]
	public void BannerTap_OpensStorePageAndLogsIt()
	{
		string printed = new Game().Do("click Slot1");
		Assert.Contains("device: open market://details?id=com.zalridor.giraffesimulator", printed);
		Assert.Contains("analytics: event Cross Promo / Icon Banner Clicked / market://details?id=com.zalridor.giraffesimulator", printed);
	}

	[Fact]
	public void MainMenu_PlayMoreFunAndBackKey()
	{
		Game game = new Game();
		string printed = game.Do("click BtnMoreFun");
		Assert.Contains("chartboost: more apps at Default", printed);
		Assert.Contains("analytics: event Cross Promo / Click / More Fun Clicked", printed);
		game.Do("click BtnPlay");
		Assert.Equal(State.CharacterSelection, game.State);
		// After BtnBack, the Escape key ends the host.
		game.Do("click BtnBack", "key Escape");
		Assert.True(game.Host.Ended);
	}

	[Fact]
	public void CharacterSelection_WrapsRoundAndShowsTheAnimal()
	{
		Game game = new Game();
		game.Do("click BtnPlay");
		Transform menu = GameObject.Find("CharacterSelection").transform;
		// Next from the first animal gives Cheetah, two more give Lion, and Prev then gives Tiger,
		// so Cheetah, Tiger and Lion follow each other in that order.
		game.Do("click BtnNext");
		Assert.Equal(new[] { "Cheetah", "10", "150" }, new[] { Game.Text("Name"), Game.Text("Speed"), Game.Text("Stamina") });
		// Only active children count: speed 10 lights five points and stamina 150 lights one.
		Assert.Equal(5, GameObject.Find("SpeedPoints").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
		Assert.Equal(1, GameObject.Find("StaminaPoints").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
		// Child 7 shows for Cheetah and hides for Lion; the next test hides it for Cheetah once
		// bought, so it marks a locked animal.
		Assert.True(menu.GetChild(7).gameObject.activeSelf);
		game.Do("click BtnNext", "click BtnNext");
		Assert.Equal("Lion", Game.Text("Name"));
		Assert.False(menu.GetChild(7).gameObject.activeSelf);
		game.Do("click BtnPrev");
		Assert.Equal("Tiger", Game.Text("Name"));
	}

	[Fact]
	public void Select_OpenLockedAndBoughtAnimals()
	{
		Game game = new Game();
		string printed = game.Do("click BtnPlay", "click BtnNext", "click BtnSelect");
		Assert.Equal(State.CharacterSelection, game.State);
		Assert.Contains("analytics: event In App / Store Purchase Dialog", printed);
		// The store's answer for the purchase, given by this test alone.
		Singleton<GameManager>.Instance.checkInAppStatus = true;
		// A Cheetah key of 1 records the finished purchase; after a short wait the lock is hidden
		// and Select moves on.
		PlayerPrefs.SetInt("Cheetah", 1);
		game.Do("wait 0.1");
		Assert.False(GameObject.Find("CharacterSelection").transform.GetChild(7).gameObject.activeSelf);
		game.Do("click BtnSelect");
		Assert.Equal(State.LevelSelection, game.State);
		Assert.Equal("Cheetah", Singleton<GameManager>.Instance.selectedAnimalName);
		// Each Escape steps back one screen: level selection, then character selection, then main
		// menu.
		game.Do("key Escape", "key Escape");
		Assert.Equal(State.MainMenu, game.State);
	}

	[Fact]
	public void LevelSelection_NumericOrderInTwoRowsWithLocks()
	{
		Game game = new Game();
		// Level3 is unlocked before the grid is built, so only Level2's lock child (index 1) stays
		// shown.
		PlayerPrefs.SetInt("Level3", 1);
		game.ToLevelSelection();
		Level[] buttons = GameObject.FindGameObjectWithTag("ScrollViewGrid").GetComponentsInChildren<Level>();
		Level Button(int n) { return buttons.Single(b => b.number == n); }
		// Buttons fill a column of two rows before moving right: level 2 sits 150 below level 1,
		// and level 3 sits 200 to its right.
		Assert.Equal(new Vector3(0f, 0f, 0f), Button(1).transform.localPosition);
		Assert.Equal(new Vector3(0f, -150f, 0f), Button(2).transform.localPosition);
		Assert.Equal(new Vector3(200f, 0f, 0f), Button(3).transform.localPosition);
		Assert.Equal(new[] { false, true, false }, new[] { 1, 2, 3 }.Select(n => Button(n).transform.GetChild(1).gameObject.activeSelf));
		Assert.Equal("Collect 4 Orbs", Button(2).GetComponentsInChildren<UILabel>()[1].text);
		game.Do("key Escape");
		Assert.Equal(State.CharacterSelection, game.State);
	}

	[Fact]
	public void LevelButton_LoadsGameplayThroughLoading()
	{
		Game game = new Game();
		game.ToLevelSelection();
		// Clicking A enters Loading at once; one second later the Gameplay scene is loaded and the
		// stage is logged as played and first-time.
		game.Do("click A");
		Assert.Equal(State.Loading, game.State);
		Assert.True(Game.Shown("Loading"));
		string printed = game.Do("wait 1");
		Assert.Equal("Gameplay", Application.loadedLevelName);
		Assert.Contains("Level Stats / Stage 1 Played", printed);
		Assert.Contains("Level Stats / Stage 1 First Time User", printed);
		Assert.True(PlayerPrefs.HasKey("Level1 Analytics"));
	}

	[Fact]
	public void LevelStart_SpawnsEverythingAndShowsInformation()
	{
		Game game = new Game();
		game.ToLevelSelection();
		game.Do("click A", "wait 1");
		Assert.Equal(State.LevelInformation, game.State);
		// Level 1 asks for two orbs; sorting the pickup names gives the duplicate orbs a fixed
		// order.
		Assert.Equal(new[] { "1", "2" }, new[] { Game.Text("LevelNumber"), Game.Text("OrbCount") });
		Assert.Equal("Lion(Clone)", game.Player.name);
		Assert.True(Game.Shown("Level1(Clone)"));
		Assert.Equal(new Vector3(0f, 0f, 40f), GameObject.FindGameObjectWithTag("Enemy").transform.position);
		string[] pickups = Object.FindObjectsOfType(typeof(Pickup)).Select(p => p.name).OrderBy(n => n).ToArray();
		Assert.Equal(new[] { "Apple(Clone)", "Enchanted Orb(Clone)", "Enchanted Orb(Clone)", "Partner(Clone)" }, pickups);
		game.Do("click BtnClose");
		Assert.Equal(State.GamePlay, game.State);
	}

	[Fact]
	public void Movement_JoystickWalksRunsAndTurns()
	{
		Game game = new Game();
		game.StartLevel();
		// Starting at x = 20 keeps the walk along +z clear of the apple, orbs and partner, which
		// stand on x = 0.
		game.Place(20f, 0f);
		// A drag of 15 walks without spending energy; a drag of 100 runs, drains energy and covers
		// over 3 more units in half a second.
		game.Do("drag 0 15", "wait 1");
		Assert.Equal("Walk", Game.AnimatorState(game.Player));
		Assert.Equal("SlowWalk loop", SoundManager.Instance.sfxAudioSource[0].clip.name);
		Assert.Equal(1f, game.Animal.energy);
		float walked = game.Player.transform.position.z;
		Assert.True(walked > 0.2f);
		game.Do("drag 0 100", "wait 0.5");
		Assert.Equal("Run", Game.AnimatorState(game.Player));
		Assert.Equal("FastRun loop", SoundManager.Instance.sfxAudioSource[0].clip.name);
		Assert.True(game.Animal.energy < 0.99f);
		Assert.True(game.Player.transform.position.z > walked + 3f);
		// A drag along +x turns the heading into the 20 to 180 degree range.
		game.Do("drag 100 0", "wait 1");
		Assert.InRange(game.Player.transform.eulerAngles.y, 20f, 180f);
	}

	[Fact]
	public void ClockAndArrow_CountDownPointAtNearestOrbAndFail()
	{
		Game game = new Game();
		game.StartLevel();
		game.Do("wait 1.5");
		Assert.Equal("0:59", Game.Text("Time"));
		// From (6,10) the nearest orb is (0,10), 6 away against about 7.8 for (0,15); Bearing
		// gives atan2(-6, 0) = -90, wrapped to 270.
		game.Place(6f, 10f);
		game.Do("wait 1");
		Assert.InRange(Game.Arrow(), 265f, 275f);
		string printed = game.Do("wait 60");
		Assert.Equal(State.GameFailure, game.State);
		Assert.Contains("Level Stats / Stage 1 Failed", printed);
	}

	[Fact]
	public void Pickups_AppleFillsEnergyOrbsFillMagicAndMoveTheArrow()
	{
		Game game = new Game();
		game.StartLevel();
		// The apple at (0,5) lifts energy from 1 to 1.3 and vanishes; the orb at (0,10) fills
		// magic to 0.5, one of two.
		game.Place(0f, 5f);
		Assert.Equal(1.3f, game.Animal.energy, 3);
		Assert.False(Game.Shown("Apple(Clone)"));
		game.Place(0f, 10f);
		Assert.Equal(0.5f, game.Animal.magic);
		game.Place(-8f, 10f);
		game.Do("wait 1");
		// From (-8,10) the remaining orb at (0,15) lies at atan2(8, 5), about 58 degrees.
		float nextOrb = Game.Bearing(new Vector3(-8f, 0f, 10f), new Vector3(0f, 0f, 15f));
		Assert.InRange(Game.Arrow(), nextOrb - 5f, nextOrb + 5f);
		game.Place(0f, 15f);
		game.Place(10f, 15f);
		game.Do("wait 1");
		Assert.Equal(1f, Game.Find<UISlider>("Magic").value);
		// With both orbs taken the arrow points at the partner: from (10,15) to (0,40) is
		// atan2(-10, 25), about -21.8, wrapped to about 338.
		Assert.InRange(Game.Arrow(), 333f, 343f);
		string printed = game.Output;
		Assert.Contains("Pick Up Energy / Stage 1 Energy Collected", printed);
		// Splitting gives one more piece than there are occurrences, so two orb pickups give three
		// pieces.
		Assert.Equal(2, printed.Split("Pick Up Orbs / Stage 1 Orbs Collected").Length - 1);
	}

	[Fact]
	public void Partner_WithoutEnoughOrbs_SaysHowManyMore()
	{
		Game game = new Game();
		game.StartLevel();
		game.Place(0f, 10f);
		// Reaching the partner with one of two orbs opens a message instead of winning.
		game.Place(0f, 40f);
		Assert.Equal(State.GameMessage, game.State);
		Assert.EndsWith("you need 1 more", Game.Text("Message"));
		game.Do("click BtnOk");
		Assert.Equal(State.GamePlay, game.State);
	}

	[Fact]
	public void Win_ShowsSuccessAndUnlocksTheNextLevel()
	{
		Game game = new Game();
		game.StartLevel();
		game.Win();
		Assert.Equal(State.GameSuccess, game.State);
		Assert.Contains("Level Stats / Stage 1 Completed", game.Output);
		// Success stores Level2 = 1, which unlocks the next level.
		Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
		Assert.True(Game.Shown("BtnNext"));
		Assert.False(Game.Shown("Partner(Clone)"));
	}

	[Fact]
	public void AfterALevel_NextReplayAndMainMenu()
	{
		Game game = new Game();
		game.StartLevel();
		game.Win();
		game.Do("click BtnNext", "wait 2");
		Assert.Equal(State.LevelInformation, game.State);
		Assert.Equal("2", Game.Text("LevelNumber"));
		// Replay from pause restarts the same level and must undo the pause's timeScale of 0.
		game.Do("click BtnClose", "click BtnPause", "click BtnReplay", "wait 1");
		Assert.Equal(State.LevelInformation, game.State);
		Assert.Equal("2", Game.Text("LevelNumber"));
		Assert.Equal(1f, Time.timeScale);
		game.Do("click BtnClose", "click BtnPause", "click BtnMainMenu", "wait 1");
		Assert.Equal("Menus", Application.loadedLevelName);
		Assert.Equal(State.MainMenu, game.State);
		Assert.True(Game.Shown("MainMenu"));
		// Back in the Menus scene, all four banner slots are filled again.
		Assert.Equal(4, Enumerable.Range(1, 4).Count(i => Game.Find<BannerObject>("Slot" + i).banner != null));
	}

	[Fact]
	public void Pause_ButtonBackKeyResumeSoundAndFocus()
	{
		Game game = new Game();
		game.StartLevel();
		Assert.Contains("analytics: event Gameplay / Pause / Stage 1 Pause", game.Do("click BtnPause"));
		Assert.Equal(State.GamePause, game.State);
		Assert.Equal(0f, Time.timeScale);
		game.Do("click BtnResume");
		Assert.Equal(State.GamePlay, game.State);
		Assert.Equal(1f, Time.timeScale);
		game.Do("key Escape");
		Assert.Equal(State.GamePause, game.State);
		game.Do("click BtnResume", "click BtnSound");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("music-off", Game.Find<UITexture>("BtnSound").mainTexture.name);
		// Losing focus during play pauses the game and shows the pause panel.
		game.Do("focus off");
		Assert.Equal(State.GamePause, game.State);
		Assert.True(Game.Shown("GamePause"));
	}

	[Fact]
	public void Sound_FollowsTheGameState()
	{
		Game game = new Game();
		game.ToLevelSelection();
		game.Do("click A", "wait 1");
		// The menu music keeps playing while the level information panel is open; the play music
		// starts only with play, and pausing stops the effects and play music and brings back the
		// menu track.
		Assert.True(SoundManager.Instance.mainMenuBGMAudioSource.isPlaying);
		game.Do("click BtnClose");
		Assert.True(SoundManager.Instance.playBGMAudioSource.isPlaying);
		Assert.False(SoundManager.Instance.mainMenuBGMAudioSource.isPlaying);
		game.Place(20f, 0f);
		game.Do("drag 0 100", "wait 0.5");
		Assert.True(SoundManager.Instance.sfxAudioSource[0].isPlaying);
		game.Do("click BtnPause");
		Assert.False(SoundManager.Instance.sfxAudioSource[0].isPlaying);
		Assert.False(SoundManager.Instance.playBGMAudioSource.isPlaying);
		Assert.True(SoundManager.Instance.mainMenuBGMAudioSource.isPlaying);
	}

	[Fact]
	public void Cameras_FollowAnimalWalkersAndViewport()
	{
		Game game = new Game();
		game.Do("click BtnPlay", "wait 0.1");
		// The viewport is centred: x 0.275 plus half of width 0.45 is 0.5.
		Rect viewport = Game.Find<Camera>("Viewport").rect;
		Assert.Equal(0.275f, viewport.x, 3);
		Assert.Equal(0.3f, viewport.y, 3);
		Assert.Equal(0.45f, viewport.width, 3);
		Assert.Equal(0.5f, Game.Find<Camera>("Viewport").orthographicSize, 3);
		game.Do("click BtnSelect", "wait 1.2");
		game.StartLevel();
		Vector3 deer = GameObject.Find("Deer").transform.position;
		game.Do("wait 3");
		Vector3 camera = game.Player.GetComponentInChildren<Camera>().transform.position;
		// After 3 seconds the follow camera sits at z -6, y 1.5, and the deer has closed more than
		// 5 units of its distance to (-20.8,0,0).
		Assert.Equal(-6f, camera.z, 1);
		Assert.Equal(1.5f, camera.y, 1);
		Assert.True(Vector3.Distance(GameObject.Find("Deer").transform.position, new Vector3(-20.8f, 0f, 0f)) < Vector3.Distance(deer, new Vector3(-20.8f, 0f, 0f)) - 5f);
		Assert.Contains("Current Index: 1", game.Do("wait 6"));
	}

	[Fact]
	public void Helpers_EffectsGridPackagesAndAnimalModes()
	{
		Game game = new Game();
		game.StartLevel();
		Assert.False(Game.Shown("FXPreview"));
		NcDetachObject detach = Object.FindObjectOfType<LevelController>().levelCompleteParticles.GetComponent<NcDetachObject>();
		// Only the last call's speed, 3, is checked on Sparks.
		detach.OnUpdateEffectSpeed(2f, false);
		detach.OnUpdateEffectSpeed(3f, true);
		Assert.Equal(3f, Game.Find<ParticleSystem>("Sparks").playbackSpeed);
		Assert.Same(PackageManager.instance, PackageManager.instance);

		BehaviourController animal = game.Player.GetComponent<BehaviourController>();
		// attack sets the Attack state, ResetAttackBehaviour clears isAttacking, the menu mode
		// disables character and movement, and the world mode enables them again.
		animal.attack();
		game.Do("wait 0.1");
		Assert.Equal("Attack", Game.AnimatorState(game.Player));
		animal.ResetAttackBehaviour();
		Assert.False(animal.animator.GetBool("isAttacking"));
		animal.TrainAnimalForMenu();
		Assert.False(animal.character.enabled || animal.movement.enabled);
		animal.TrainAnimalForWorld();
		Assert.True(animal.character.enabled && animal.movement.enabled);

		GameObject grid = new GameObject("Grid");
		grid.AddComponent<UIGrid>().maxPerLine = 2;
		Transform[] icons = Enumerable.Range(0, 3).Select(i => new GameObject("Icon").transform).ToArray();
		foreach (Transform icon in icons) icon.parent = grid.transform;
		// With two per line, icons 0 and 1 fill the first line and icon 2 starts the next, 200
		// below.
		grid.AddComponent<RearraneGrid>().SendMessage("OnValidate");
		Assert.Equal(new Vector3(0f, -200f, 0f), icons[2].localPosition);
	}
}
