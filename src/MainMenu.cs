/*
 * Main menu. On enable, it clears the pending ad flag, logs a screen view and sets time scale to
 * 1. Its buttons lead to character selection or the Chartboost more-apps page, and Escape quits.
 */
using UnityEngine;

public class MainMenu : BaseMenu
{
    #region Methods
    
    void OnEnable()
    {	
		if (Singleton<GameManager>.Instance.currentState == GameManager.GameState.MainMenu && Singleton<GameManager>.Instance.showAd)
		{
			Singleton<GameManager>.Instance.showAd = false;
		}
		UniversalAnalytics.LogScreenView("Home Screen");
		Time.timeScale = 1;
    }
    #endregion

    public void PlayBtnPressed()
    {
	  SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.Click,false,1);
      Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.CharacterSelection);
    }
	
    public void MoreFunBtnPressed()
    {
	  SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.Click,false,1);
	  ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);
        UniversalAnalytics.LogEvent(Constants.GA_CATEGORY_TYPE_CROSSPROMO,"Click","More Fun Clicked");
    }

    void Update()
    {
		// Uses key up, while LevelSelection reacts to key down.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Application.Quit();
		}
    }
}
