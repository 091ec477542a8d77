// Does the engine's part for the game: loads the scenes, runs frames at a fixed rate and turns typed
// commands into clicks, keys, touches, focus changes and waits; `show` prints what is on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class GameHost
{
	/// <summary>
	/// Fixed screen point where every drag begins; the drag command adds its X Y offset to it.
	/// </summary>
	static readonly Vector3 touchOrigin = new Vector3(200f, 200f, 0f);

	/// <summary>
	/// Set by the Application.quitting handler registered in the constructor; Wait and the command
	/// loop in Main both stop once it is true.
	/// </summary>
	public bool Ended { get; private set; }

	/// <summary>Starts the game as the device would: a fresh player, the Menus scene, one second of frames.</summary>
	public GameHost(IEnumerable<string> installed = null, string prefsFile = null)
	{
		// Engine state is reset before anything else, so the prefs, packages, handlers and scenes
		// below all start from a fresh engine.
		Engine.Reset();
		PlayerPrefs.Open(prefsFile);
		// A null list counts as no installed packages.
		AndroidJavaObject.installedPackages.UnionWith(installed ?? new string[0]);
		Application.quitting += () => Ended = true;
		Scenes.Register();
		Application.LoadLevel("Menus");
		// One frame runs after the load and before FindObjectOfType looks for the GameManager that
		// the Menus scene creates, so its state changes can be echoed.
		Engine.Frame();
		Object.FindObjectOfType<GameManager>().GameStateChanged += state => Console.WriteLine("state: " + state);
		Wait(1f);
	}

	public void Wait(float seconds)
	{
		// The frame count is seconds / frameTime rounded to the nearest whole number; for example,
		// 0.5 s with a 0.1 s frame gives 5 frames. Zero or negative seconds run no frame, and the
		// loop stops early once Ended is set.
		for (int i = (int)Math.Round(seconds / Engine.frameTime); i > 0 && !Ended; i--) Engine.Frame();
	}

	public void Execute(string line)
	{
		// Empty entries are dropped, so runs of spaces do not make empty words; a blank line
		// returns without echoing.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		Console.WriteLine("> " + line.Trim());
		// The argument is the whole rest of the line with its inner spaces kept, so "click  Btn
		// Play" looks up "Btn Play".
		string argument = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : null;
		switch (words[0])
		{
		case "show":
			Show();
			return;
		case "click":
			GameObject target = argument == null ? null : GameObject.Find(argument);
			if (target == null)
			{
				Console.WriteLine("nothing named " + argument + " on screen");
				return;
			}
			// A UIButton on the target answers OnClick by calling its wired method.
			target.SendMessage("OnClick");
			// Commands that break fall through to the single Engine.Frame at the end, so their
			// effect is processed before the next command. show, wait, quit and every usage
			// message return without one.
			break;
		case "key":
			// Enum.TryParse matches KeyCode names case-sensitively and fails on a null argument.
			if (!Enum.TryParse(argument, out KeyCode key))
			{
				Console.WriteLine("no key " + argument);
				return;
			}
			Input.PressKey(key);
			break;
		case "drag":
			// Exactly two numbers are required, parsed with the invariant culture so "1.5" reads
			// the same on any locale.
			if (words.Length != 3 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
				|| !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
			{
				Console.WriteLine("drag X Y");
				return;
			}
			// Any held touch is released and the press gets a frame of its own, so the next frame
			// sees a fresh press at the origin before the move. For example, "drag 50 0" then
			// holds the touch at (250, 200) until release.
			Input.Release();
			Input.Touch(touchOrigin);
			Engine.Frame();
			Input.Touch(touchOrigin + new Vector3(x, y, 0f));
			break;
		case "release":
			Input.Release();
			break;
		case "wait":
			if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
			{
				Console.WriteLine("wait SECONDS");
				return;
			}
			Wait(seconds);
			return;
		case "focus":
			if (argument != "on" && argument != "off")
			{
				Console.WriteLine("focus off|on");
				return;
			}
			Engine.Broadcast("OnApplicationFocus", argument == "on");
			break;
		case "quit":
			Application.Quit();
			return;
		default:
			Console.WriteLine("commands: show, click NAME, key Escape, drag X Y, release, wait SECONDS, focus off|on, quit");
			return;
		}
		Engine.Frame();
	}

	void Show()
	{
		GameManager game = Object.FindObjectOfType<GameManager>();
		Console.WriteLine("scene " + Application.loadedLevelName + ", state " + (game == null ? "none" : game.currentState.ToString()));
		MenuManager manager = Object.FindObjectOfType<MenuManager>();
		// Only the menus switched on under the MenuManager are listed, each followed by its
		// contents.
		foreach (Transform menu in manager == null ? new Transform[0] : manager.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf))
		{
			Console.WriteLine("menu " + menu.name);
			Print(Describe(menu));
		}
		GameObject banner = GameObject.Find("HouseAdBanner");
		if (banner != null)
		{
			Console.WriteLine("banner at " + banner.transform.localPosition);
			Print(Describe(banner.transform));
		}
		if (SoundManager.Instance != null)
		{
			IEnumerable<AudioSource> playing = SoundManager.Instance.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying);
			Console.WriteLine("playing: " + string.Join(", ", playing.Select(s => s.clip.name)));
		}
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		LevelController level = Object.FindObjectOfType<LevelController>();
		// Scenes without a tagged player or a LevelController stop here.
		if (player == null || level == null) return;
		Animal animal = player.GetComponent<Animal>();
		Animator animator = player.GetComponentInChildren<Animator>();
		RuntimeAnimatorController states = animator.runtimeAnimatorController;
		// The current animator state is found by testing each listed state, plus the default,
		// under the "Base." layer prefix.
		string state = states.states.Append(states.defaultState).First(s => animator.GetCurrentAnimatorStateInfo(0).IsName("Base." + s));
		GameObject arrow = GameObject.Find("Arrow");
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "player at {0} heading {1:F0}, {2}, energy {3:F2}, magic {4:F2}, time {5}{6}",
			player.transform.position, player.transform.eulerAngles.y, state, animal.energy, animal.magic, level.timeLbl.text,
			arrow == null ? "" : string.Format(CultureInfo.InvariantCulture, ", arrow heading {0:F0}", ArrowHeading(arrow.transform))));
	}

	/// <summary>The HUD arrow is tilted 100 degrees toward the camera; its up vector gives the heading it shows.</summary>
	public static float ArrowHeading(Transform arrow)
	{
		Vector3 up = arrow.localRotation * Vector3.up;
		// Atan2(x, z) measures from +z toward +x, and Repeat maps it into [0, 360): an up vector
		// of (1, 0, 0) gives 90, and (-1, 0, 0) gives -90, which becomes 270.
		return Mathf.Repeat(Mathf.Atan2(up.x, up.z) * Mathf.Rad2Deg, 360f);
	}

	static void Print(IEnumerable<string> lines)
	{
		string last = null;
		int count = 0;
		// Equal neighbours are merged into one line with a count, so a, a, b prints "a x2" then
		// "b". The appended null flushes the last run; on empty input only that null arrives, and
		// nothing is printed.
		foreach (string line in lines.Append(null))
		{
			if (line == last)
			{
				count++;
				continue;
			}
			if (last != null) Console.WriteLine("  " + last + (count > 1 ? " x" + count : ""));
			last = line;
			count = 1;
		}
	}

	// Buttons in brackets with what they show, labels with their text, sliders with their value and
	// plain marks (locks, points) by name; cameras and animals are left out.
	static IEnumerable<string> Describe(Transform parent)
	{
		foreach (Transform t in parent)
		{
			// An inactive child, a camera or an animal is skipped together with everything under
			// it.
			if (!t.gameObject.activeSelf || t.GetComponent<Camera>() != null || t.GetComponent<Animal>() != null) continue;
			UILabel label = t.GetComponent<UILabel>();
			UISlider slider = t.GetComponent<UISlider>();
			BannerObject slot = t.GetComponent<BannerObject>();
			if (t.GetComponent<UIButton>() != null || slot != null)
			{
				// A button is summed up as the quoted text of every label under it, the names of
				// its set textures and the names of its active childless non-label children; the
				// continue below keeps Describe from going into it again.
				IEnumerable<string> shows = t.GetComponentsInChildren<UILabel>().Select(l => "\"" + l.text + "\"")
					.Concat(t.GetComponentsInChildren<UITexture>().Where(x => x.mainTexture != null).Select(x => x.mainTexture.name))
					.Concat(t.Cast<Transform>().Where(c => c.gameObject.activeSelf && c.childCount == 0 && c.GetComponent<UILabel>() == null).Select(c => c.name));
				if (slot != null && slot.banner != null) shows = shows.Append(slot.banner.name);
				yield return "[" + t.name + "] " + string.Join(" ", shows);
				continue;
			}
			if (label != null) yield return t.name + " \"" + label.text + "\"";
			else if (slider != null) yield return t.name + " " + slider.value.ToString("F2", CultureInfo.InvariantCulture);
			else if (t.childCount == 0 && t.GetComponents<Component>().Length == 1) yield return t.name;
			// Labels, sliders and other objects are still searched for nested widgets.
			foreach (string line in Describe(t)) yield return line;
		}
	}
}
