/*
 * Advances to the next level: takes the number from the selected level name, adds one, unlocks
 * that level if needed, stores it as the new selection and switches to the Loading state.
 */
using UnityEngine;

public class GameSuccess : GamePlayMenus
{
	
	void OnEnable()
    {
    }
    public void NextBtnPressed()
    {
    
		// Splits on the letter 'l', the last letter of "Level", so "Level3" gives "Leve" and "3".
		string[] str = Singleton<GameManager>.Instance.selectedLevel.Split(new char[] { 'l' });
        int no = int.Parse(str[1]) + 1;   
        Debug.Log(no); 
        GameObject go = Resources.Load("Levels/Level" + no.ToString()) as GameObject;
        Level level = go.GetComponent<Level>();
        // The key is written only for a locked level with no key yet; LevelSelection treats any
        // "Level" key as unlocked.
        if (level.isLocked && !PlayerPrefs.HasKey("Level"+no))
        {
            PlayerPrefs.SetInt("Level" + no, 1);
        }
	    Singleton<GameManager>.Instance.selectedLevel="Level" + no.ToString() ;
        Singleton<MenuManager>.Instance.PopMenu();
		Singleton<GameManager>.Instance.navigationManager.SwitchSceneAndState("Menus",GameManager.GameState.Loading);
    
      }
}
