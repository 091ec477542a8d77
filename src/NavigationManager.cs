/*
 * Switches scenes and updates the game state through the GameManager singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NavigationManager
{
	public Dictionary<string, Stack> navigationStacks = new Dictionary<string, Stack>();
	
	
	
	public void SwitchSceneAndState(string sceneName, GameManager.GameState g)
	{
		Application.LoadLevel(sceneName);
		// The state change is requested right after the scene load call.
		Singleton<GameManager>.Instance.ChangeGameStateTo(g);
	}
}
