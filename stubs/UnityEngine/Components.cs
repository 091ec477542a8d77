// Stand-in for Unity's built-in components and assets that the game uses: Camera, colliders and the
// CharacterController (ground plane y = 0, sphere triggers), NavMeshAgent (straight walks), Animator
// (bool parameters over a controller's states), audio, ParticleSystem, Texture and AudioClip.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;

		public static Camera main { get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			float halfHeight = orthographic ? orthographicSize : v.z * Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2f) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2f);
			float halfWidth = halfHeight * w / h;
			return new Vector3(rect.x * Screen.width + (v.x / halfWidth + 1f) / 2f * w, rect.y * Screen.height + (v.y / halfHeight + 1f) / 2f * h, v.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		readonly HashSet<SphereCollider> inside = new HashSet<SphereCollider>();

		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }

		/// <summary>Moves, stopping on the ground plane y = 0, and sends OnTriggerEnter to each trigger it comes within reach of.</summary>
		public void Move(Vector3 motion)
		{
			Vector3 from = transform.position, to = from + motion;
			isGrounded = to.y <= 0f;
			if (isGrounded) to.y = 0f;
			transform.position = to;
			velocity = Time.deltaTime > 0f ? (to - from) / Time.deltaTime : Vector3.zero;
			foreach (SphereCollider trigger in Object.FindObjectsOfType(typeof(SphereCollider)).Cast<SphereCollider>().ToList())
			{
				if (!trigger.isTrigger || !trigger.enabled) continue;
				// Leaving a trigger's reach only drops it from the set, so coming back fires
				// OnTriggerEnter again; no OnTriggerExit is ever sent, unlike Unity, which sends
				// one on leaving.
				if (Vector3.Distance(trigger.transform.position, to) > trigger.radius + radius) inside.Remove(trigger);
				else if (inside.Add(trigger)) trigger.SendMessage("OnTriggerEnter", this);
			}
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 target;
		bool hasPath;

		public Vector3 destination { get { return target; } set { target = value; hasPath = true; } }
		public bool SetDestination(Vector3 point) { destination = point; return true; }
		public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; } }

		internal override void Tick()
		{
			// Goes straight at full speed from the first frame, with no acceleration and no
			// turning, unlike Unity's agent, which speeds up and by default turns to face its way.
			if (hasPath) transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		}
	}

	/// <summary>Stands for an animator controller asset: the first true bool parameter picks its state, else the default state.</summary>
	public class RuntimeAnimatorController : Object
	{
		public string defaultState;
		public string[] parameters;
		public string[] states;
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		string state;

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo("Base." + (state ?? runtimeAnimatorController.defaultState)); }

		public static int StringToHash(string name)
		{
			unchecked
			{
				int hash = (int)2166136261;
				foreach (char c in name) hash = (hash ^ c) * 16777619;
				return hash;
			}
		}

		internal override void Tick()
		{
			RuntimeAnimatorController c = runtimeAnimatorController;
			int i = Array.FindIndex(c.parameters, GetBool);
			state = i < 0 ? c.defaultState : c.states[i];
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string fullName;
		internal AnimatorStateInfo(string fullName) { this.fullName = fullName; }
		public int nameHash { get { return Animator.StringToHash(fullName); } }
		public bool IsName(string name) { return name == fullName; }
	}

	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public readonly float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	/// <summary>Prints what starts and stops playing; a clip that does not loop stops after its length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		bool playing;
		float startedAt;

		/// <summary>
		/// With no clip, this is true for as long as playing is set after Play, whereas Unity plays
		/// nothing and reports false.
		/// </summary>
		public bool isPlaying { get { return playing && (loop || clip == null || Engine.unscaledTime - startedAt < clip.length); } }

		public void Play()
		{
			playing = true;
			startedAt = Engine.unscaledTime;
			Console.WriteLine("audio: play " + (clip == null ? "nothing" : clip.name) + (loop ? " (loop)" : ""));
		}

		public void Stop()
		{
			if (isPlaying) Console.WriteLine("audio: stop " + clip.name);
			playing = false;
		}

		internal override void Tick()
		{
			if (playing && !isPlaying)
			{
				playing = false;
				Console.WriteLine("audio: ended " + clip.name);
			}
		}
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float playbackSpeed = 1f;
	}
}
