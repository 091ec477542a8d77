/*
 * Level info panel: on Awake it sets the level controller's timer to the level time plus one, and
 * shows the level number and the orbs required.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class LevelInformation : GamePlayMenus
{
    public UILabel levelCount;
    public UILabel Count;
	void Awake()
	{
    Singleton<LevelController>.Instance.time = Singleton<LevelController>.Instance.level.time + 1;
    Singleton<LevelController>.Instance.timeLbl.text = Singleton<LevelController>.Instance.getTime();
    // Keeps only the digits, so "Level12" gives 12.
    int count = System.Convert.ToInt32(Regex.Replace(Singleton<GameManager>.Instance.selectedLevel, "[^0-9]", string.Empty));
    levelCount.text = count.ToString();
    Count.text =Singleton<LevelController>.Instance.level.magicRequired.ToString();
	}
    public void closeLevelInformationPanel()
    {
        Singleton<MenuManager>.Instance.PopMenu();
    }
}
