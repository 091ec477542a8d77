// Stand-in for the Unity player loop: lifecycle messages, frames, Invoke, coroutines, Instantiate,
// Destroy and scene loading. The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float frameTime = 1f / 30f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int frame;
		internal static float time, unscaledTime, deltaTime;
		internal static bool building;
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Behaviour> toStart = new List<Behaviour>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string sceneToLoad;

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at, repeat;
		}

		/// <summary>Forgets every object, scene, prefab, key and input: a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); toStart.Clear(); toDestroy.Clear();
			invocations.Clear(); coroutines.Clear(); scenes.Clear();
			frame = 0; time = unscaledTime = deltaTime = 0f;
			sceneToLoad = null;
			Time.timeScale = 1f;
			AudioListener.volume = 1f;
			Application.loadedLevelName = null;
			Resources.assets.Clear();
			Input.Release();
			Input.EndFrame();
			PlayerPrefs.Open(null);
			AndroidJavaObject.installedPackages.Clear();
		}

		/// <summary>Registers the code that builds a scene, standing for the scene file.</summary>
		public static void AddScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Builds objects (prefabs) with no lifecycle calls, as assets are.</summary>
		public static void Build(Action build)
		{
			building = true;
			try { build(); } finally { building = false; }
		}

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && !g.isPrefab && g.activeInHierarchy); }

		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToArray())
				foreach (GameObject g in Tree(child.gameObject)) yield return g;
		}

		public static void Frame()
		{
			frame++;
			// Every frame lasts exactly frameTime of game time, scaled by Time.timeScale, rather
			// than the measured time Unity uses; at the default 1/30 and a timeScale of 0.5,
			// deltaTime is 1/60.
			deltaTime = frameTime * Time.timeScale;
			time += deltaTime;
			unscaledTime += frameTime;
			List<Behaviour> starting = toStart.Where(b => b.enabledFrame < frame).ToList();
			toStart.RemoveAll(starting.Contains);
			foreach (Behaviour b in starting)
			{
				if (Ready(b) && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			Each("Update");
			foreach (Behaviour b in behaviours.ToArray()) if (Running(b)) b.Tick();
			RunInvocations();
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if (frame >= c.readyFrame && time >= c.wakeAt) Step(c);
			}
			Each("LateUpdate");
			Input.EndFrame();
			Flush();
			if (sceneToLoad != null) LoadNow();
		}

		static bool Ready(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }
		static bool Running(Behaviour b) { return Ready(b) && b.started && b.enabledFrame < frame; }
		static void Each(string message) { foreach (Behaviour b in behaviours.ToArray()) if (Running(b)) Call(b, message); }

		/// <summary>Calls a script's method by name, with the value if it takes one; an exception is logged.</summary>
		internal static void Call(Component target, string method, object value = null)
		{
			MethodInfo m = Method(target.GetType(), method);
			if (m == null) return;
			try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
		}

		static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
				{
					m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				}
				methods[(type, name)] = m;
			}
			return m;
		}

		internal static void Added(Component c)
		{
			if (!building && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy && c is Behaviour b) Activate(b);
		}

		/// <summary>Runs a change of activity or parent, then Awake/OnEnable or OnDisable where it took effect.</summary>
		internal static void Change(GameObject root, Action change)
		{
			List<GameObject> tree = Tree(root).ToList();
			List<bool> was = tree.Select(g => g.activeInHierarchy).ToList();
			change();
			if (building) return;
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject g = tree[i];
				if (g.isPrefab || g.destroyed || g.activeInHierarchy == was[i]) continue;
				foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
				{
					if (!was[i]) Activate(b);
					else if (b.awake && b.enabled) Call(b, "OnDisable");
				}
			}
		}

		static void Activate(Behaviour b)
		{
			if (!b.awake)
			{
				b.awake = true;
				behaviours.Add(b);
				Call(b, "Awake");
			}
			if (b.enabled && !b.destroyed) Enable(b);
		}

		internal static void Enable(Behaviour b)
		{
			b.enabledFrame = frame;
			if (!b.started) toStart.Add(b);
			Call(b, "OnEnable");
		}

		static void AwakenNew(IEnumerable<GameObject> made)
		{
			foreach (GameObject g in made.ToList())
			{
				if (g.isPrefab || !g.activeInHierarchy) continue;
				foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray()) if (!b.awake) Activate(b);
			}
		}

		internal static void Destroy(Object o)
		{
			if (o != null && !toDestroy.Contains(o)) toDestroy.Add(o);
		}

		static void Flush()
		{
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				// Destroying a component takes its whole GameObject and children with it, whereas
				// Unity removes only that component.
				DestroyNow(o as GameObject ?? ((Component)o).gameObject);
			}
			behaviours.RemoveAll(b => b.destroyed);
		}

		static void DestroyNow(GameObject root)
		{
			if (root.destroyed) return;
			List<GameObject> tree = Tree(root).ToList();
			foreach (GameObject g in tree)
				foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
					if (b.awake && b.enabled && g.activeInHierarchy) Call(b, "OnDisable");
			foreach (GameObject g in tree) g.destroyed = true;
			foreach (GameObject g in tree)
				foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
					if (b.awake) Call(b, "OnDestroy");
			foreach (GameObject g in tree)
				foreach (Component c in g.components) c.destroyed = true;
			if (root.transform.parent != null) root.transform.parent.children.Remove(root.transform);
			objects.RemoveAll(g => g.destroyed);
		}

		/// <summary>Loads at the end of the frame, as Application.LoadLevel does.</summary>
		internal static void LoadScene(string name) { sceneToLoad = name; }

		static void LoadNow()
		{
			string name = sceneToLoad;
			sceneToLoad = null;
			foreach (GameObject g in objects.Where(g => !g.isPrefab && !g.keep && g.transform.parent == null).ToList()) DestroyNow(g);
			Application.loadedLevelName = name;
			int first = objects.Count;
			// A name never given to AddScene throws KeyNotFoundException here, after the old roots
			// are already destroyed, whereas Unity logs an error and keeps the current scene.
			Build(scenes[name]);
			AwakenNew(objects.Skip(first));
			Flush();
		}

		/// <summary>Copies the object's whole hierarchy; references into it point into the copy.</summary>
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool outer = building;
			building = true;
			GameObject copy = CopyTree(source, map);
			building = outer;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			if (!building) AwakenNew(Tree(copy));
			return map[original];
		}

		static GameObject CopyTree(GameObject from, Dictionary<Object, Object> map)
		{
			GameObject to = new GameObject(from.name) { tag = from.tag, layer = from.layer, active = from.active };
			map[from] = to;
			map[from.transform] = to.transform;
			to.transform.localPosition = from.transform.localPosition;
			to.transform.localRotation = from.transform.localRotation;
			to.transform.localScale = from.transform.localScale;
			foreach (Component c in from.components.Where(c => !(c is Transform))) map[c] = to.Attach((Component)Activator.CreateInstance(c.GetType()));
			foreach (Transform child in from.transform.children)
			{
				Transform t = CopyTree(child.gameObject, map).transform;
				t.parentTransform = to.transform;
				to.transform.children.Add(t);
			}
			return to;
		}

		// Serialized fields only (public or [SerializeField]), as Unity copies them.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					// Public fields marked [NonSerialized] are copied too, which Unity leaves at
					// their defaults in the copy.
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)
						f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Any other object, such as an instance of a [Serializable] class, stays shared
			// between the original and the copy, whereas Unity gives the copy its own.
			return value;
		}

		internal static void Schedule(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invocations.Add(new Invocation { owner = owner, method = method, at = time + delay, repeat = repeat });
		}

		internal static void Cancel(MonoBehaviour owner, string method)
		{
			invocations.RemoveAll(i => ReferenceEquals(i.owner, owner) && i.method == method);
		}

		static void RunInvocations()
		{
			foreach (Invocation i in invocations.Where(i => i.at <= time).OrderBy(i => i.at).ToList())
			{
				if (!invocations.Contains(i)) continue;
				if (i.repeat > 0f && !i.owner.destroyed) i.at += i.repeat;
				else invocations.Remove(i);
				if (!i.owner.destroyed) Call(i.owner, i.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more)
			{
				coroutines.Remove(c);
				return;
			}
			c.readyFrame = frame + 1;
			// Only WaitForSeconds delays by time; anything else yielded, including a nested
			// coroutine or IEnumerator, waits one frame, whereas Unity waits for that coroutine to
			// finish.
			c.wakeAt = c.routine.Current is WaitForSeconds w ? time + w.seconds : 0f;
		}

		/// <summary>Sends a message to every script of every active object, as the player does for focus.</summary>
		public static void Broadcast(string message, object value)
		{
			foreach (GameObject g in Live().ToList()) g.SendMessage(message, value);
		}
	}
}
