/*
 * Logs a level failure event whenever the failure menu becomes active.
 */
using System;
using UnityEngine;

public class GameFailure : GamePlayMenus
{
	void OnEnable(){
		string[] level = Singleton<GameManager>.Instance.selectedLevel.Split(new string[]{"Level",}, System.StringSplitOptions.None);
		// A level name such as "Level3" splits into "" and "3", so this parses 3.
		int levelNumber = int.Parse(level[1]);
		UniversalAnalytics.LogEvent(Constants.GA_CATEGORY_TYPE_LEVELPROGRESSION,"Level Stats","Stage " + levelNumber + " Failed");

	}
}
