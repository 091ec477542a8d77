/*
 * Builds the level select screen. Start loads every prefab under Resources/Levels, sorts them by
 * number, and turns each into a button in the tagged scroll view table, locked unless PlayerPrefs
 * holds its key or the prefab is unlocked. It then renames the buttons so alphabetic sorting lays
 * them out in two rows. One second after Start, an ad may be shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class LevelSelection : BaseMenu
{
    public UIScrollView scrollView;
    UITable grid;
    public ArrayList levels = new ArrayList();
    int levelNo = 1;

    void OnEnable()
    {
        UniversalAnalytics.LogScreenView("Level Selection");
		if (scrollView != null)
		{
			scrollView.ResetPosition();
		}
	}
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.CharacterSelection);
		}	
	}

	/// <summary>
	/// Skips the ad on the game's first loop. After that it alternates between the MAINMENU and
	/// GAMEOVER state ads by toggling isAdShow on each call.
	/// </summary>
	void AdsDelayCallback()
	{
        if (!Singleton<GameManager>.Instance.isGameFirstLoop)
        {
            if (Singleton<GameManager>.Instance.isAdShow)
            {
                AdsManager.ShowGameStateAd(eGameStates.MAINMENU);
                Singleton<GameManager>.Instance.isAdShow = false;
                Debug.Log("AdMobe Randamize at Level Selection");
            }
            else
            {
                AdsManager.ShowGameStateAd(eGameStates.GAMEOVER);
                Singleton<GameManager>.Instance.isAdShow = true;
                Debug.Log("Chartboost Randamize at Level Selection");
            }      
        }
		else
		{
			Singleton<GameManager>.Instance.isGameFirstLoop = false;
		}
	}

    void Start()
    {
        // Invoked by name, so renaming AdsDelayCallback breaks the delayed call.
        this.Invoke("AdsDelayCallback", 1f);
        // Level 1 always gets an unlock key, so its button is never locked.
        PlayerPrefs.SetInt("Level1", 1);
        Object[] levelObjects = Resources.LoadAll("Levels");
        IComparer levelSorter = new LevelSorter();
        System.Array.Sort(levelObjects, levelSorter);
        // Written only once, so later runs keep the first stored count even if the number of level
        // assets changes.
        if (!PlayerPrefs.HasKey("TotalLevels"))
        {
			
            PlayerPrefs.SetInt("TotalLevels", levelObjects.Length);
        }

        foreach (Object go in levelObjects)
        {
            GameObject level= CreateLevel(go as GameObject);
            levels.Add(level);
            levelNo++;
        }
        // sort the levels
        GameObject scrollViewGrid = GameObject.FindGameObjectWithTag("ScrollViewGrid");
        UITable gridTable = scrollViewGrid.GetComponent<UITable>();
        gridTable.Reposition();
        // Two rows: 5 levels give (5+1)/2 = 3 columns.
        gridTable.columns = (levelObjects.Length + 1) / 2;
       SortLevelButtons();
    }
    //play for level
    public void PlayBtnPressed(GameObject level)
    {
        Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.Loading);
  		SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.Click,false,1);
    }
    /// <summary>
    /// Creates the level button and add it to scroll view panel
    /// </summary>
    GameObject CreateLevel(GameObject go)
    {
        GameObject scrollViewGrid = GameObject.FindGameObjectWithTag("ScrollViewGrid");
        GameObject levelItem = Instantiate(go) as GameObject;
        GameObject levelObj = Instantiate(Resources.Load("Templates/LevelBtn")) as GameObject;
        levelObj.name = go.name;
        
        GameObject lockBg = levelObj.transform.GetChild(1).gameObject;
        lockBg.SetActive(false);
        levelObj.transform.parent = scrollViewGrid.transform;
        levelObj.transform.localScale = new Vector3(1, 1, 1);
        levelObj.GetComponent<Level>().ShallowCopy(levelItem.GetComponent<Level>());
        Destroy(levelItem);
        
        Level level = levelObj.GetComponent<Level>();
        UILabel[] lbl = levelObj.GetComponentsInChildren<UILabel>();
        // Relies on the label order returned by GetComponentsInChildren: the first is the title,
        // the second the orb count.
        lbl[0].text = "Level " + level.number;
        lbl[1].text = "Collect " + level.magicRequired + " Orbs";
        if (PlayerPrefs.HasKey("Level" + level.number) || !level.isLocked)
        {
            lockBg.SetActive(false);
            level.isLocked = false;
        }
        else
        {
            lockBg.SetActive(true);
        }
        // grid is only set here, so with no level assets SortLevelButtons does nothing.
        grid = scrollViewGrid.transform.GetComponent<UITable>();
        grid.Reposition();
        grid.repositionNow = true;
        return levelObj;
    }
    /// <summary>
    /// Names buttons so that Alphabetic sorting fills the first row, then the second. Even
    /// positions get "A", "B", "C"; odd positions start at columns+1. With 5 buttons and 3 columns,
    /// the names are A, E, B, F, C, which sort to A, B, C in row one and E, F in row two.
    /// </summary>
    void SortLevelButtons()
    {
        if (grid != null)
        {

            int firstRowIndex = 0;
            int secondRowIndex = grid.columns+1;
            Transform[] children = grid.GetChildList().ToArray();

            Debug.Log("children.Length:" + children.Length);
            for (int i = 0; i < children.Length; i++)
            {

                if (i % 2 == 0)
                {
                    Debug.Log((char)(firstRowIndex + 65));
                    children[i].gameObject.name = ((char)(firstRowIndex + 65)).ToString();
                    firstRowIndex++;
                }
                else if (i % 2 != 0)
                {
                    children[i].gameObject.name = ((char)(secondRowIndex + 65)).ToString();
                    secondRowIndex++;
                }
               

            }
            grid.sorting = UITable.Sorting.Alphabetic;
            grid.Reposition();
        }
    }
}
/// <summary>
/// Orders level assets by the number in their names, so "Level10" comes after "Level2" instead of
/// before it as plain text.
/// </summary>
public class LevelSorter : IComparer
{
    int IComparer.Compare(object x, object y)
    {
        int leftNumber = System.Convert.ToInt32(Regex.Replace(((GameObject)x).name, "[^0-9]", string.Empty));
        int rightNumber = System.Convert.ToInt32(Regex.Replace(((GameObject)y).name, "[^0-9]", string.Empty));
        return (new CaseInsensitiveComparer()).Compare(leftNumber, rightNumber);
    }
}
