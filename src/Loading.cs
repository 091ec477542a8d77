/*
 * Loading screen. Half a second after Start, it switches to the Gameplay scene, logs a play event
 * for the selected level, and logs a first-time event once per level.
 */
using UnityEngine;

public class Loading : BaseMenu
{
    void Start()
    {
        this.Invoke("LoadNextScene", .5f);
       
	}

    public void LoadNextScene()
    {
        // Splitting "Level7" on "Level" gives "" and "7", so str[1] holds the number.
        string[] str = Singleton<GameManager>.Instance.selectedLevel.Split(new string[] { "Level" }, System.StringSplitOptions.None);
		int no = int.Parse(str[1]);
		Singleton<GameManager>.Instance.navigationManager.SwitchSceneAndState("Gameplay", GameManager.GameState.GamePlay);

		UniversalAnalytics.LogEvent(Constants.GA_CATEGORY_TYPE_LEVELPROGRESSION, "Level Stats", "Stage " + no.ToString() + " Played");
		if(!PlayerPrefs.HasKey(Singleton<GameManager>.Instance.selectedLevel + " Analytics"))
		{
			UniversalAnalytics.LogEvent(Constants.GA_CATEGORY_TYPE_LEVELPROGRESSION, "Level Stats", "Stage " + no.ToString() + " First Time User");
		}
		// This key marks the level as played, so the first-time event is not sent again.
		PlayerPrefs.SetInt(Singleton<GameManager>.Instance.selectedLevel + " Analytics", 1);
	}
}
