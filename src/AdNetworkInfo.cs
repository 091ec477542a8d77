using UnityEngine;

/// <summary>
/// Serializable so each entry can be set in the inspector.
/// </summary>
[System.Serializable]
public class AdNetworkInfo
{
	/// <summary>
	/// On which game state to show this AdNetwork's Ad
	/// </summary>
	public  eGameStates showThisAdAt;
	
	/// <summary>
	/// Current AdNetwork
	/// </summary>
	public  eAdsNetworkType adNetworkType;
	
	/// <summary>
	/// Ad Type used to load ad
	/// </summary>
	public  eAdsType adType;
	
	/// <summary>
	/// AdNetwork's priority
	/// </summary>
	public int adPriority;
	
	/// <summary>
	/// Is Ad ready to be show
	/// </summary>
	bool adReady;
	
	/// <summary>
	/// Has the ad failed to Load
	/// </summary>
	bool adFailedToLoad;

	/// <summary>
	/// Is this Ad Ready for show
	/// </summary>
	public bool AdReady
	{
		get{return adReady;}	
		set{adReady = value;}
	}
	
	/// <summary>
	/// Has Ad failed to load
	/// </summary>
	public bool AdFailedToLoad
	{
		get{return adFailedToLoad;}
		set{adFailedToLoad = value;}
	}
}
