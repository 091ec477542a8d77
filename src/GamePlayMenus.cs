/*
 * Shared button handlers for in-game menus. Each handler pops the current menu, switches scene and
 * state through the game manager's navigation manager, unpauses the game and plays the click
 * sound.
 */
using UnityEngine;

public class GamePlayMenus : BaseMenu
{
    public void MainMenuBtnPressed()
    {
		// The ad flag is raised only when leaving from pause, success or failure, and MainMenu
		// clears it again on enable.
		if (Singleton<GameManager>.Instance.currentState == GameManager.GameState.GamePause ||
			Singleton<GameManager>.Instance.currentState == GameManager.GameState.GameSuccess ||
			Singleton<GameManager>.Instance.currentState == GameManager.GameState.GameFailure)
		{
			Singleton<GameManager>.Instance.showAd = true;
		}
		Singleton<MenuManager>.Instance.PopMenu();
		Singleton<GameManager>.Instance.navigationManager.SwitchSceneAndState("Menus",GameManager.GameState.MainMenu);
		Singleton<GameManager>.Instance.UnPauseGame();
		SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.Click,false,1);
    }

    public void ReplayBtnPressed()
    {
		Singleton<MenuManager>.Instance.PopMenu();
		Singleton<GameManager>.Instance.navigationManager.SwitchSceneAndState("Gameplay", GameManager.GameState.GamePlay);
		Singleton<GameManager>.Instance.UnPauseGame();
		SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.Click, false, 1);
    }
}
