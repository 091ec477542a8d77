/*
 * Persistent singleton holding game state shared across menus and scenes, including the current
 * menu state, pause status, selected animal and level, and the in-app check flag.
 */
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
	public enum GameState
	{
		NoMenu = -1,
		CrossPromoMenu = 0,
		MainMenu,
		CharacterSelection,
		LevelSelection,
		GamePlay,
		GamePause,
		GameSuccess,
		GameFailure,
		GameInformation,
		ExitPopUp,
		Loading,
		GameMessage,
		LevelInformation
	}

	/// <summary>
	/// ChangeGameStateTo raises this event whenever the state changes; Awake adds one empty handler
	/// to it.
	/// </summary>
	public delegate void OnGameStateChange(GameState g);
	public event OnGameStateChange GameStateChanged;
	public bool isAdShow = true;
	public GameState initialState = GameState.MainMenu;
	public GameState currentState = GameState.NoMenu;
	public bool isUIStateDirty = false;
	public bool isGameFirstLoop = true;

	public bool navCameraCompleted = true;

	public NavigationManager navigationManager = new NavigationManager();

	public Player player; // Player Script.
	public bool isPaused;
	public bool isSoundPaused = false;

	public string selectedAnimalName;
	public string selectedLevel;
	public int orbRequired;

	public bool showAd;

	public bool checkInAppStatus = false;

	private void HandleGameStateChanged(GameState g)
	{
	}
	
	public void ChangeGameStateTo(GameState g)
	{
		currentState = g;
		// Raising an event with no subscriber throws, so this depends on Awake having subscribed
		// HandleGameStateChanged first.
		GameStateChanged(g);
	}
	
	public void PauseGame()
	{
		isPaused = true;
		// A time scale of 0 freezes time-based movement until UnPauseGame restores 1.
		Time.timeScale = 0;
		
		
	}
	
	public void UnPauseGame()
	{
		isPaused = false;
		Time.timeScale = 1;
		
		
	}

	void Awake()
	{
		// When more than one object has the GameManager tag, this one destroys itself; otherwise
		// it survives scene loads.
		if(GameObject.FindGameObjectsWithTag("GameManager").Length > 1)
		{
			Destroy(gameObject);
		}
		else
		{

			DontDestroyOnLoad(gameObject);
		}

		Instance.GameStateChanged += HandleGameStateChanged; // Event Handler (see above).
		Instance.isSoundPaused= false;

	}
	
	private void Start()
	{
		makeUIDirtyState();
	}
	
	private void Update()
	{
		
	}

	public void makeUIDirtyState()
	{
		isUIStateDirty = true;
		// The dirty flag stays true for about two seconds of scaled game time, then
		// stopUIDirtyState clears it.
		Invoke("stopUIDirtyState", 2);
	}

	void stopUIDirtyState()
	{
		isUIStateDirty = false;
	}

	public void OnDestroy()
	{
		// Only when no GameManager remains does the singleton flag the application as quitting.
		if(FindObjectsOfType(typeof(GameManager)).Length < 1)
		{
			Singleton<GameManager>.applicationIsQuitting = true;
		}
	}
}
