/*
 * Drives the gameplay screen: on start it pushes the level-information menu, and Escape or the
 * pause button opens the pause menu only while the game state is GamePlay. The sound button
 * toggles global AudioListener volume between exactly 0 and 1, and its texture mirrors that volume
 * on enable and on each toggle; any other volume leaves both unchanged.
 */
using System;
using UnityEngine;

public class GamePlay : BaseMenu
{
	public UITexture soundButton;

	private void OnEnable()
	{
		UniversalAnalytics.LogScreenView (Constants.GA_CATEGORY_TYPE_GAMEPLAY);
		if (AudioListener.volume == 0f) {
			soundButton.mainTexture = Resources.Load ("Textures/music-off") as Texture;
		} else if (AudioListener.volume == 1f) {
			soundButton.mainTexture = Resources.Load ("Textures/music-on") as Texture;
		}
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// Escape goes through the same state check as the on-screen pause button.
		if (Input.GetKeyDown (KeyCode.Escape))
			PauseBtnPressed ();
	}

	// Use this for initialization
	void Start ()
	{
		Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.LevelInformation);
	}

    public void PauseBtnPressed()
    {
       if(Singleton<GameManager>.Instance.currentState == GameManager.GameState.GamePlay && Singleton<GameManager>.Instance.currentState != GameManager.GameState.GamePause)
        {
            // Pushes the pause menu before pausing the game, then plays the click clip.
            Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.GamePause);
            Singleton<GameManager>.Instance.PauseGame();
            SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.Click, false, 1f);
            // For example, selectedLevel "Level3" splits into "" and "3", so stageValue is 3 and
            // the label reads "Stage 3 Pause".
            string[] levelValue = Singleton<GameManager>.Instance.selectedLevel.Split(new string[] { "Level" }, StringSplitOptions.None);

            int stageValue = int.Parse(levelValue[1]);

            UniversalAnalytics.LogEvent(Constants.GA_CATEGORY_TYPE_GAMEPLAY, "Pause", "Stage " + stageValue.ToString() + " Pause", 0);
        }

    }

	public void SoundButtonClicked(UITexture obj)
	{
		// Sound cannot be toggled while paused.
		if (Singleton<GameManager>.Instance.currentState == GameManager.GameState.GamePause)
			return;
      
		if(AudioListener.volume == 0f)
		{
			AudioListener.volume = 1f;
			obj.mainTexture = Resources.Load("Textures/music-on") as Texture;
		}
		else if(AudioListener.volume == 1f)
		{
			AudioListener.volume = 0f;
			obj.mainTexture = Resources.Load("Textures/music-off") as Texture;
		}
	}
}
