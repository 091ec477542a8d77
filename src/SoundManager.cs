/*
 * Keeps one persistent sound player. The first instance to wake becomes the static Instance, and
 * any later copy destroys its own object in Start. Start adds two music sources and sfxAudioCount
 * effect sources, subscribes to game state changes and starts the gameplay track. State changes
 * swap between the gameplay and main menu tracks. PlaySFXClip sends clips whose name contains
 * "loop" to source 0 and all other clips to the remaining sources.
 */
using UnityEngine;
using System.Collections.Generic;


public class SoundManager:MonoBehaviour
{
	/// <summary>
	/// Values are used as indices into sfxClips, so their order must match that array.
	/// </summary>
	public enum SoundClipName
	{
		Eating = 0,
		FastRun,
		GameLose,
		MagicCollect,
		SlowWalk,
		Winner,
		Click,
		Character_1,
		Character_2,
		Character_3
	};
	
	public GameManager gameManager;
	public AudioSource playBGMAudioSource;
	public AudioSource mainMenuBGMAudioSource;
	public AudioClip [] bgmClips;
	public AudioClip [] sfxClips;
	/// <summary>
	/// Source 0 is kept for looping clips, so one-shot effects need at least 2 sources.
	/// </summary>
	public int sfxAudioCount = 2;
	private static SoundManager instance;
	public List<AudioSource> sfxAudioSource = new List<AudioSource>();
	
	public static SoundManager Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		if(Instance == null)
		{
			instance = this;
		}
	}
	void Start()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		
		gameManager = Singleton<GameManager>.Instance;	
		//event
		gameManager.GameStateChanged+= gameManager_OnGameStateChanged;
		// These are new components added at runtime, which replace any sources assigned in the
		// inspector.
		mainMenuBGMAudioSource = gameObject.AddComponent<AudioSource>();
		playBGMAudioSource = gameObject.AddComponent<AudioSource>();
		for (int i = 0; i < sfxAudioCount; i++)
		{
			sfxAudioSource.Add(gameObject.AddComponent<AudioSource>());	
		}
		//play gameplay bgm audio
		if (playBGMAudioSource.isPlaying == false)
		{
			PlayPlayBGMClip();	
		}
		DontDestroyOnLoad(Instance.gameObject);
	}
	#region Methods
	/// <summary>
	/// GamePlay starts the gameplay track and stops the menu track. MainMenu and every other state
	/// do the reverse.
	/// </summary>
	void gameManager_OnGameStateChanged(GameManager.GameState changedState)
	{
		switch(changedState)
		{
		case GameManager.GameState.GamePlay:
			if(playBGMAudioSource != null && playBGMAudioSource.isPlaying == false)
			{
				PlayPlayBGMClip();
			}
			if (mainMenuBGMAudioSource != null && mainMenuBGMAudioSource.isPlaying)
			{
				StopAudioSource(mainMenuBGMAudioSource);	
			}
			break;			
		case GameManager.GameState.MainMenu:
			if(playBGMAudioSource != null && playBGMAudioSource.isPlaying)
			{
				StopAudioSource(playBGMAudioSource);	
			}
			if (mainMenuBGMAudioSource != null && mainMenuBGMAudioSource.isPlaying == false)
			{
				PlayMainMenuBGMClip();
			}
			break;			
	default:
			if (playBGMAudioSource != null && playBGMAudioSource.isPlaying )
			{
				StopAudioSource(playBGMAudioSource);
			}
			if (mainMenuBGMAudioSource != null && mainMenuBGMAudioSource.isPlaying == false)
			{
				PlayMainMenuBGMClip();
			}
			break;	
		}
	}
	/// <summary>
	/// bgmClips[0] is the menu track and bgmClips[1] the gameplay track, so the array needs at
	/// least two clips.
	/// </summary>
	private void PlayMainMenuBGMClip()
	{
		mainMenuBGMAudioSource.clip = bgmClips[0];
		mainMenuBGMAudioSource.volume = .3f;
		mainMenuBGMAudioSource.loop = true;

		if (mainMenuBGMAudioSource.isPlaying == false)
		{
			mainMenuBGMAudioSource.Play();
		}
	}
	private void PlayPlayBGMClip()
	{
		playBGMAudioSource.clip = bgmClips[1];
		playBGMAudioSource.volume = .3f;
		playBGMAudioSource.loop = true;
		playBGMAudioSource.Play();
	}
	
	public void StopAudioSource(AudioSource source)
	{
		source.Stop();
	}
	public void PlaySFXClip(int clipIndex, bool loop = false, float volume = 1f)
	{
		// Random.Range with ints excludes the maximum: a count of 2 always gives 1, and a count of
		// 3 gives 1 or 2.
		int index = Random.Range(1,sfxAudioCount);
		//Based on file name add that audio source clip to loop audio source
		if(sfxClips[clipIndex].name.ToLower().Contains("loop"))
		{
			if(sfxAudioSource[0].clip != null)
			{
				//check whether the loop audio source clip is same or not
				if (sfxAudioSource[0].clip.name != sfxClips[clipIndex].name)
				{
					sfxAudioSource[0].Stop();
				}
			}
			if(!sfxAudioSource[0].isPlaying)
			{
				sfxAudioSource[0].clip = sfxClips[clipIndex];
				sfxAudioSource[0].loop = loop;
				sfxAudioSource[0].volume = volume;
				// The passed volume is overwritten, so looping clips play at 0.08.
				sfxAudioSource[0].volume = 0.08f;
				sfxAudioSource[0].Play();
			}
		}
		else
		{
			sfxAudioSource[index].clip = sfxClips[clipIndex];
			sfxAudioSource[index].loop = loop;
			sfxAudioSource[index].volume = volume;
			sfxAudioSource[index].Play();
		}
	}
	public void StopAllSounds()
	{
		mainMenuBGMAudioSource.Stop();
		playBGMAudioSource.Stop();
		for (int i = 0; i < sfxAudioSource.Count; i++)
		{
			sfxAudioSource[i].Stop();	
		}
	}
	/// <summary>
	/// Stops only the effect sources, including the loop source, and leaves both music tracks
	/// playing.
	/// </summary>
	public void StopAllRunningSFX()
	{
		for (int i = 0; i < sfxAudioSource.Count; i++)
		{
			sfxAudioSource[i].Stop();
		}
	}
	#endregion Methods
	
}
