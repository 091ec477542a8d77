/*
 * Most tests build a Game harness that starts levels, clicks named objects, waits and reads what
 * is shown, then assert on the game state, PlayerPrefs keys, UI positions and logged output.
 * Managers and the level are reached through Singleton<T>.Instance. PlayerPrefs values set before
 * an action decide which levels open and what a win writes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using State = GameManager.GameState;

/// <summary>The rules that the game's play rests on.</summary>
public class RuleTests
{
	[Fact]
	public void MenuManager_PopupsStayOverTheirMenuFullMenusHideIt()
	{
		Game game = new Game();
		game.StartLevel();
		MenuManager menus = Singleton<MenuManager>.Instance;
		// A message popup leaves play shown under it; a failure menu hides play, and popping it
		// must bring back both the play menu and the GamePlay state.
		menus.PushMenu(State.GameMessage);
		Assert.True(Game.Shown("GamePlay") && Game.Shown("GameMessage"));
		menus.PopMenu();
		Assert.Equal(State.GamePlay, game.State);
		Assert.False(Game.Shown("GameMessage"));
		menus.PushMenu(State.GameFailure);
		Assert.False(Game.Shown("GamePlay"));
		menus.PopMenu();
		Assert.True(Game.Shown("GamePlay"));
		Assert.Equal(State.GamePlay, game.State);
	}

	[Fact]
	public void MenuManager_PopSkipsAMenuThatIsGone()
	{
		Game game = new Game();
		game.Do("click BtnPlay", "click BtnBack");
		Assert.Equal(State.MainMenu, game.State);
		// This pops after BtnBack has already closed level selection; the wait gives deferred work
		// time to run, so any exception would reach the output.
		Singleton<MenuManager>.Instance.PopMenu();
		game.Do("wait 0.1");
		Assert.False(Game.Shown("MainMenu"));
		Assert.DoesNotContain("exception", game.Output);
	}

	[Fact]
	public void LevelSelection_TenLevelsInNumericOrderInTwoRows()
	{
		Game game = new Game();
		Engine.Build(() =>
		{
			// Adds levels 4 to 10, which brings the total to the ten that TotalLevels must report.
			for (int n = 4; n <= 10; n++) Scenes.Level(n, true, 60f, new[] { Vector3.forward }, new Vector3[0], Vector3.forward);
		});
		game.ToLevelSelection();
		Dictionary<int, Vector3> at = GameObject.FindGameObjectWithTag("ScrollViewGrid").GetComponentsInChildren<Level>().ToDictionary(l => l.number, l => l.transform.localPosition);
		// Levels fill columns 200 apart, two per column: level 2 sits in column 0, row 1, while
		// levels 9 and 10 share column 4 at x 800.
		Assert.Equal(new Vector3(0f, -150f, 0f), at[2]);
		Assert.Equal(new Vector3(800f, 0f, 0f), at[9]);
		Assert.Equal(new Vector3(800f, -150f, 0f), at[10]);
		Assert.Equal(10, PlayerPrefs.GetInt("TotalLevels"));
	}

	[Fact]
	public void Level_OpensByItsSavedKeyOrItsPrefabOnly()
	{
		Game game = new Game();
		game.ToLevelSelection();
		// The first click does nothing while Level2 has no key; once the key is set, the same
		// click loads Level2.
		game.Do("click D");
		Assert.Equal(State.LevelSelection, game.State);
		PlayerPrefs.SetInt("Level2", 1);
		game.Do("click D");
		Assert.Equal(State.Loading, game.State);
		Assert.Equal("Level2", Singleton<GameManager>.Instance.selectedLevel);
	}

	[Fact]
	public void Clock_StandsOutsidePlayShowsMinutesAndFailsBelowOneSecond()
	{
		Game game = new Game();
		game.ToLevelSelection();
		game.Do("click A", "wait 1", "wait 2");
		// The three seconds of waiting leave the clock at 1:00, because it only runs during play.
		Assert.Equal("1:00", Game.Text("Time"));
		game.Do("click BtnClose");
		LevelController level = Singleton<LevelController>.Instance;
		level.time = 125.4f;
		game.Do("wait 0.1");
		// 125.4 seconds is 2 minutes 5.4 seconds, and the seconds are cut to 05.
		Assert.Equal("2:05", Game.Text("Time"));
		level.time = 1.3f;
		game.Do("wait 0.2");
		// 1.3 minus 0.2 leaves 1.1, so play goes on; after another 0.2 the clock reaches 0.9,
		// which is below one second and fails.
		Assert.Equal(State.GamePlay, game.State);
		game.Do("wait 0.2");
		Assert.Equal(State.GameFailure, game.State);
	}

	[Fact]
	public void Magic_TurnsTheArrowToThePartnerOnlyWhenFull()
	{
		Game game = new Game();
		PlayerPrefs.SetInt("Level2", 1);
		game.StartLevel(2);
		game.Place(-4f, 10f);
		game.Place(4f, 14f);
		game.Place(-4f, 18f);
		Assert.Equal(0.75f, game.Animal.magic);
		game.Place(-10f, 22f);
		game.Do("wait 1");
		// The magic meter is not full, so the arrow stays near 90 degrees rather than pointing at
		// the partner.
		Assert.InRange(Game.Arrow(), 85f, 95f);
		game.Place(4f, 22f);
		game.Place(-10f, 22f);
		game.Do("wait 1");
		float partner = Game.Bearing(new Vector3(-10f, 0f, 22f), new Vector3(0f, 0f, 35f));
		Assert.InRange(Game.Arrow(), partner - 5f, partner + 5f);
	}

	[Fact]
	public void Win_LeavesASavedKeyAloneAndUnlocksNothingPastTheLast()
	{
		Game game = new Game();
		PlayerPrefs.SetInt("Level2", 5);
		game.StartLevel();
		game.Win();
		// The win must leave the saved value of 5 as it was.
		Assert.Equal(5, PlayerPrefs.GetInt("Level2"));
		PlayerPrefs.SetInt("Level3", 1);
		game.Do("click BtnMainMenu", "wait 1");
		game.StartLevel(3);
		game.Win();
		Assert.Equal(State.GameSuccess, game.State);
		Assert.False(Game.Shown("BtnNext"));
		Assert.Equal(0f, GameObject.Find("BtnReplay").transform.localPosition.x);
		// Level 3 is the last level: there is no Next button, Replay sits centred at x 0, and no
		// Level4 key is written.
		Assert.False(PlayerPrefs.HasKey("Level4"));
	}

	[Fact]
	public void Ads_AlternateFromTheSecondVisitToLevelSelection()
	{
		Game game = new Game();
		List<string> shown = new List<string>();
		for (int visit = 0; visit < 3; visit++)
		{
			game.ToLevelSelection();
			shown.Add(game.Output.Contains("chartboost: interstitial") + "/" + Singleton<GameManager>.Instance.isAdShow);
			game.StartLevel();
			game.Do("click BtnPause", "click BtnMainMenu", "wait 1");
		}
		// The first visit shows no ad but sets isAdShow; the second visit shows an ad and clears
		// the flag; the third shows an ad again, for two in all.
		Assert.Equal(new[] { "False/True", "True/False", "True/True" }, shown);
		Assert.Equal(2, game.Output.Split("chartboost: interstitial").Length - 1);
	}

	[Fact]
	public void ShuffleBag_HandsEachItemOutOnceBeforeRepeating()
	{
		ShuffleBag<int> bag = new ShuffleBag<int>();
		for (int i = 0; i < 5; i++) bag.Add(i);
		for (int round = 0; round < 3; round++)
		{
			// Each round of five draws, once sorted, must be exactly 0 to 4, so no item repeats
			// within a round.
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Enumerable.Range(0, 5).Select(i => bag.Next()).OrderBy(i => i));
		}
	}
}
