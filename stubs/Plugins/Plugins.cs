// Stand-ins for the game's plug-ins: UniversalAnalytics (prints each hit it would send), ChartboostSDK
// (prints what it would show) and the FX kit's NcEffectBehaviour (passes speed changes on).
using System;
using UnityEngine;

public static class UniversalAnalytics
{
	public static void LogEvent(string category, string action, string label, long value = 0)
	{
		Console.WriteLine("analytics: event " + category + " / " + action + " / " + label + " / " + value);
	}

	public static void LogScreenView(string screenName) { Console.WriteLine("analytics: screen " + screenName); }
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public static class Chartboost
	{
		public static void showMoreApps(CBLocation location) { Console.WriteLine("chartboost: more apps at " + location); }
		public static void showInterstitial(CBLocation location) { Console.WriteLine("chartboost: interstitial at " + location); }
	}
}

/// <summary>Base of the FX kit's helpers.</summary>
public class NcEffectBehaviour : MonoBehaviour
{
	/// <summary>Told of a change of effect speed; a helper that has effects of its own passes it on.</summary>
	public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) { }

	/// <summary>Changes the speed of the target's particle systems and tells its FX helpers, at runtime.</summary>
	protected static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
	{
		foreach (ParticleSystem p in target.GetComponentsInChildren<ParticleSystem>(true)) p.playbackSpeed *= fSpeedRate;
		foreach (NcEffectBehaviour e in target.GetComponentsInChildren<NcEffectBehaviour>(true)) e.OnUpdateEffectSpeed(fSpeedRate, true);
	}
}
