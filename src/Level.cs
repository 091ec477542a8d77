/*
 * Data for one playable level: requirements, spawn points and lock state. A level copies another's
 * fields through ShallowCopy, and its play button starts loading the level.
 */
using UnityEngine;

public class Level : MonoBehaviour {
	public int number;
	public string name;
	public string description;
	public bool isLocked;
	public float energyRequired;
	public float magicRequired;
	public Transform[] magicSpawnPoints;
	public Transform[] energySpawnPoints;
	public GameObject playerSpawnPoint;
	public GameObject enemySpawnPoint;
	
	public float time; 
	
	/// <summary>
	/// Arrays and spawn objects are shared with source, not cloned. time is not copied.
	/// </summary>
	public void ShallowCopy(Level source)
	{
		number = source.number;
		name = source.name;
		description = source.description;
		isLocked = source.isLocked;
		energyRequired = source.energyRequired;
		magicRequired  = source.magicRequired;
		energySpawnPoints = source.energySpawnPoints;
		magicSpawnPoints = source.magicSpawnPoints;
		playerSpawnPoint  = source.playerSpawnPoint;
		enemySpawnPoint = source.enemySpawnPoint;
	}

	public void PlayButtonPressed()
	{
		// A level opens when it is not locked or when PlayerPrefs holds "Level" plus its number,
		// such as "Level4" for number 4.
		if (PlayerPrefs.HasKey ("Level" + number) || !isLocked) {

			// Stored in this "LevelN" form, which GameFailure splits to recover the number.
			Singleton<GameManager>.Instance.selectedLevel = "Level" + number;
			Singleton<MenuManager>.Instance.PushMenu (GameManager.GameState.Loading);
			SoundManager.Instance.PlaySFXClip ((int)SoundManager.SoundClipName.Click);
		}
	}

}
