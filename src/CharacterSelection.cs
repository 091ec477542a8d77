/*
 * Shows a carousel of selectable animals on the character screen. Start instantiates one copy of
 * each prefab under the object tagged "3DScene", puts it on the UI layer and marks it locked
 * unless its PlayerPrefs key exists. The index selectedAnimal is cycled by the next and previous
 * buttons, and each change calls RenderAnimal, which shows only that animal and fills its labels
 * and stat points. SelectBtnPressed records the choice in GameManager and opens level selection
 * for unlocked animals. Update polls for an in-app unlock of the last chosen animal.
 */
using UnityEngine;

public class CharacterSelection : BaseMenu {

	//Part of menu
	int selectedAnimal;
	public UILabel nameLabel;
	public UILabel speedLabel;
	public UILabel staminaLabel;

	Animal selectedAnimalObject;
	string animalName ;

	public GameObject[] staminaGreenPoints;
	public GameObject[] speedGreenPoints; 
	
	//Animals
	public GameObject[] rawAnimals; 
	public GameObject[] dictionaryAnimals; 
	/// <summary>
	/// Parallel to dictionaryAnimals: entry i is the PlayerPrefs key that unlocks prefab i, so both
	/// arrays must have the same length and order.
	/// </summary>
	public string[] dictionaryKeys;

	void OnEnable(){
		UniversalAnalytics.LogScreenView("Character Selection");

		// GameManager.PauseGame sets the time scale to 0, so entering this screen resets it to
		// normal speed.
		Time.timeScale=1;
	}
	
	void Start()
	{

		// rawAnimals is rebuilt here with one instance per prefab, at the same index as its prefab
		// and key.
		rawAnimals = new GameObject[dictionaryAnimals.Length];

		for(int i = 0; i<dictionaryAnimals.Length;i++){

			GameObject tmpObject = CreateAnimal(dictionaryAnimals[i],dictionaryKeys[i]);
			// Restoring the prefab name matters because SelectBtnPressed stores this name in
			// GameManager.selectedAnimalName.
			tmpObject.name = dictionaryAnimals[i].name;
			rawAnimals[i] = tmpObject;


		}

		// Needs at least one prefab, or index 0 is out of range.
		selectedAnimalObject = rawAnimals [0].GetComponent<Animal> ();

		// Sets all to unactive
		HideAllAnimals();
		// Then renders selected one
		RenderAnimal();

	}

	
	public void SelectBtnPressed()
	{
		Debug.Log ("Play Button Clicked");
		selectedAnimalObject = rawAnimals [selectedAnimal].GetComponent<Animal> ();
		animalName = dictionaryKeys [selectedAnimal];

		Singleton<GameManager>.Instance.selectedAnimalName = rawAnimals [selectedAnimal].name;
		// Locked animals do not advance; only index 1 logs an analytics event, and any other
		// locked index does nothing.
		if (!selectedAnimalObject.isLocked) {

			Debug.Log ("Selected animal: " + animalName);
			Singleton<MenuManager>.Instance.PushMenu (GameManager.GameState.LevelSelection);

			UniversalAnalytics.LogEvent(Constants.GA_CATEGORY_TYPE_GAMEPLAY, "Select Character", animalName);
			
			
		} else {
			switch(selectedAnimal){
			case 1:
				UniversalAnalytics.LogEvent(Constants.GA_ACTION_TYPE_INAPP, "Store Purchase Dialog", "com.zalridor.cheetahsimulator3dwildlifecamo");
				break;
				
			default:
				break;
			}

		}


	}

	
	
	public void Update()
	{
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			

			  // Escape pushes MainMenu as a new menu rather than popping back.
			  Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.MainMenu);
			
			
		}

		if (Singleton<GameManager>.Instance.checkInAppStatus) {

			// animalName is set only by SelectBtnPressed, so this checks the key of the last
			// animal the player tried to select.
			if(PlayerPrefs.HasKey(animalName)){
				unlockCharacter();

			}
		}
		

	}

	public void unlockCharacter(){


			// This unlocks only the instance in memory; on a later Start, CreateAnimal unlocks it
			// again only if its PlayerPrefs key exists.
			selectedAnimalObject.isLocked = false;
			transform.GetChild (7).gameObject.SetActive (false);
		Singleton<GameManager>.Instance.checkInAppStatus = false;
		

	}
	
	
	
	/// <summary>
	/// Depth first: the object itself, then every descendant at any depth, gets the same layer.
	/// </summary>
	private void SetLayerRecursively(GameObject obj, int newLayer)
	    {
			obj.layer = newLayer;
         
	        foreach(Transform child in obj.transform)
	        {
	            
	            SetLayerRecursively(child.gameObject,newLayer);
	        }
	    }

	GameObject CreateAnimal(GameObject go,string key)
	{
		GameObject objectToRotate = GameObject.FindGameObjectWithTag("3DScene");
		GameObject tempGameObject = Instantiate (go) as GameObject;


		tempGameObject.transform.parent = objectToRotate.transform;
		tempGameObject.transform.position = new Vector3(0,0,0);
		tempGameObject.transform.localPosition = new Vector3(0,0,0.12f);
		tempGameObject.transform.localRotation = Quaternion.Euler (-33.19394f, -91.19989f, -89.1f);
		// Scale is multiplied relative to the prefab's own scale; ShowAnimalAt later overrides it
		// with a fixed 1.3.
		tempGameObject.transform.localScale *= 1.4f;
		SetLayerRecursively(tempGameObject, LayerMask.NameToLayer("UI"));
		Animal characterAnimal = tempGameObject.GetComponent<Animal>();
		// Unlocked when the player owns the key in PlayerPrefs or when the prefab itself is not
		// locked; otherwise the instance is locked.
		if (PlayerPrefs.HasKey (key) || !go.GetComponent<Animal>().isLocked) {

			characterAnimal.isLocked = false;
			
		} else {

			characterAnimal.isLocked = true;
		}

		return tempGameObject;


	}
	void HideAllAnimals()
	{
		for(int i = 0; i < dictionaryAnimals.Length; i ++){
			rawAnimals[i].SetActive(false);
		}
	}
	
	void ShowAnimalAt(int index)
	{
		rawAnimals[index].SetActive(true);
		rawAnimals[index].transform.localScale = new Vector3(1.3f,1.3f,1.3f);
		rawAnimals[index].transform.localPosition = new Vector3(0,0,0.1f);


	}

	void HideAnimalAt(int index)
	{



		rawAnimals[index].SetActive(false);
	}
	
	
	void RenderAnimal()
	{
		
		// Hiding every animal first ensures that only the selected one is active after
		// ShowAnimalAt.
		HideAllAnimals();
		
		ShowAnimalAt(selectedAnimal);
		
		Debug.Log ("Selectedanimal:" + selectedAnimal);
		
		Animal characterAnimal = rawAnimals[selectedAnimal].GetComponent<Animal>();
		if (characterAnimal.isLocked) {

			// The child at index 7 of this menu is shown only for locked animals, so this relies
			// on the menu's child order.
			transform.GetChild(7).gameObject.SetActive(true);
		}
		else
		{
			transform.GetChild(7).gameObject.SetActive(false);
		}

		if (characterAnimal == null) return;

		
		if (nameLabel != null) {
						nameLabel.text = characterAnimal.name;
				}
		
		if (speedLabel != null) {
						speedLabel.text = characterAnimal.maxSpeed.ToString ();
				}
		
		if (staminaLabel != null) {
			staminaLabel.text = characterAnimal.stamina.ToString ();
		}

		for(var i=0;i<speedGreenPoints.Length;i++){
			
			speedGreenPoints[i].SetActive(false);
			staminaGreenPoints[i].SetActive(false);
		}

		// Points are maxSpeed halved, clamped to 1..5 and floored: maxSpeed 7 gives 3.5 and so 3
		// points, and 0 still gives 1.
		for(int i = 0;i<Mathf.Floor(Mathf.Clamp((characterAnimal.maxSpeed/2),1,5));i++)
		{
			speedGreenPoints[i].SetActive(true);
		}
		
		// Stamina is divided by 100 and clamped the same way: stamina 250 gives 2 points, and 900
		// is capped at 5.
		for(int i = 0;i<Mathf.Floor(Mathf.Clamp((characterAnimal.stamina/100),1,5));i++)
		{
			staminaGreenPoints[i].SetActive(true);
		}

		Debug.Log ("Speed:" + characterAnimal.maxSpeed);

	// The per-animal sound plays only in the CharacterSelection state. Animals 0 to 2 have the clips
	// Character_1 to Character_3, and others are silent.
	if (Singleton<GameManager>.Instance.currentState == GameManager.GameState.CharacterSelection) {
						switch(selectedAnimal){
				case 0:
					SoundManager.Instance.PlaySFXClip ((int)SoundManager.SoundClipName.Character_1);
					break;
				case 1:
					SoundManager.Instance.PlaySFXClip ((int)SoundManager.SoundClipName.Character_2);
					break;

				case 2:
					SoundManager.Instance.PlaySFXClip ((int)SoundManager.SoundClipName.Character_3);
					break;
				
				}
		}


	}
	
	
	public void NextAnimalBtnPressed()
	{
		selectedAnimal ++;
		// Wraps forward: with 3 animals, index 2 becomes 3 and resets to 0.
		if (selectedAnimal >=dictionaryAnimals.Length) selectedAnimal = 0;
		RenderAnimal();

		SoundManager.Instance.PlaySFXClip ((int)SoundManager.SoundClipName.Click);
	}
	
	
	public void PrevAnimalBtnPressed()
	{			
		selectedAnimal --;
		// Wraps backward: with 3 animals, index 0 becomes -1 and is set to 2.
		if (selectedAnimal <0) selectedAnimal = dictionaryAnimals.Length-1;	
		RenderAnimal();
		SoundManager.Instance.PlaySFXClip ((int)SoundManager.SoundClipName.Click);

		
	}
	
	
}
