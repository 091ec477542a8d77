using UnityEngine;

/// <summary>
/// Shows the ad set for a game state: of the networks given for that state, the one with the
/// highest priority.
/// </summary>
public class AdsManager : MonoBehaviour
{
	public AdNetworkInfo[] adNetworks;

	private static AdsManager instance;

	void Awake()
	{
		instance = this;
	}

	public static void ShowGameStateAd(eGameStates state)
	{
		AdNetworkInfo shown = null;
		foreach (AdNetworkInfo info in instance.adNetworks)
		{
			if (info.showThisAdAt == state && (shown == null || info.adPriority > shown.adPriority))
			{
				shown = info;
			}
		}
		if (shown == null)
		{
			return;
		}
		switch (shown.adNetworkType)
		{
		case eAdsNetworkType.Chartboost:
			ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
			break;
		}
	}
}

public enum eGameStates
{
	MAINMENU,
	GAMEOVER
}

public enum eAdsNetworkType
{
	Chartboost
}

public enum eAdsType
{
	Interstitial
}
