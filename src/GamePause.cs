/*
 * Pause menu; resuming closes it and restores game time.
 */
using UnityEngine;

public class GamePause : GamePlayMenus {


	void OnEnable(){ 
	}

		
	public void ResumeBtnPressed()
	{
		SoundManager.Instance.PlaySFXClip ((int)SoundManager.SoundClipName.Click);

		// The menu is popped first, then UnPauseGame sets the time scale back to 1.
		Singleton<MenuManager>.Instance.PopMenu();
		
		Singleton<GameManager>.Instance.UnPauseGame();
		
	}

}
