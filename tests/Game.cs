using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the host, as typed commands would, and keeps what it prints.</summary>
public class Game
{
	readonly StringWriter printed = new StringWriter();
	public readonly GameHost Host;

	public Game(params string[] installed)
	{
		Console.SetOut(printed);
		Host = new GameHost(installed);
	}

	public string Output { get { return printed.ToString(); } }
	public GameManager.GameState State { get { return Singleton<GameManager>.Instance.currentState; } }
	public GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
	public Animal Animal { get { return Player.GetComponent<Animal>(); } }

	/// <summary>Runs the commands and gives what they printed.</summary>
	public string Do(params string[] commands)
	{
		int from = printed.GetStringBuilder().Length;
		foreach (string command in commands) Host.Execute(command);
		return printed.ToString().Substring(from);
	}

	public static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	public static string Text(string name) { return Find<UILabel>(name).text; }
	public static bool Shown(string name) { return GameObject.Find(name) != null; }

	public void ToLevelSelection() { Do("click BtnPlay", "click BtnSelect", "wait 1.2"); }

	/// <summary>From the main menu to a level with its information panel closed.</summary>
	public void StartLevel(int number = 1)
	{
		ToLevelSelection();
		Transform button = GameObject.FindGameObjectWithTag("ScrollViewGrid").transform.Cast<Transform>().First(t => t.GetComponent<Level>().number == number);
		Do("click " + button.name, "wait 1", "click BtnClose");
	}

	/// <summary>Puts the animal at a place, as a walk there would, and lets a few frames run.</summary>
	public void Place(float x, float z)
	{
		Player.transform.position = new Vector3(x, 0f, z);
		Do("wait 0.1");
	}

	public void CollectOrbs()
	{
		foreach (Pickup orb in UnityEngine.Object.FindObjectsOfType(typeof(Pickup)).Cast<Pickup>().Where(p => p.name.Contains("Orb")).ToList())
			Place(orb.transform.position.x, orb.transform.position.z);
		Do("wait 1");
	}

	public void Win()
	{
		CollectOrbs();
		Vector3 partner = GameObject.FindGameObjectWithTag("Enemy").transform.position;
		Place(partner.x, partner.z);
		Do("wait 3.5");
	}

	public static string AnimatorState(GameObject animal)
	{
		AnimatorStateInfo info = animal.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0);
		return new[] { "Idle - 1", "Walk", "Run", "Attack" }.First(s => info.IsName("Base." + s));
	}

	/// <summary>The heading that the HUD arrow shows, from the host's reading of it.</summary>
	public static float Arrow() { return GameHost.ArrowHeading(GameObject.Find("Arrow").transform); }

	public static float Bearing(Vector3 from, Vector3 to) { return Mathf.Repeat(Mathf.Atan2(to.x - from.x, to.z - from.z) * Mathf.Rad2Deg, 360f); }
}
