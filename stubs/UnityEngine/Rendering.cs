// Stand-in for the Unity engine's camera, sprites, animator and audio. Nothing is drawn or
// heard: the camera only converts coordinates, an Animator plays the states of the controller
// that the host made (sending its animation events), and audio prints a line for each sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Orthographic: orthographicSize is half the view's height in world units.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2f * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2f * orthographicSize) + 0.5f, w.z - p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}

	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; private set; }
		public int height { get; private set; }

		/// <summary>Reads the size of a PNG; false for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data == null || data.Length < 24) return false;
			for (int i = 0; i < png.Length; i++) if (data[i] != png[i]) return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	/// <summary>A blank sprite: a name and a size in world units.</summary>
	public class Sprite : Object
	{
		public Sprite(string name, Vector2 size)
		{
			this.name = name;
			this.size = size;
		}

		public Vector2 size { get; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite(texture.name, new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit));
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;

		public Bounds bounds
		{
			get
			{
				Vector2 size = sprite == null ? Vector2.zero : sprite.size;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x) * size.x, Mathf.Abs(s.y) * size.y, 0));
			}
		}
	}

	/// <summary>A state of an animator controller: its length and its events (time, method).</summary>
	public class AnimationState
	{
		public string name;
		public float length = 1f;
		public bool loop;
		public List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
	}

	/// <summary>
	/// Made by the host: a default state, and the state that each trigger or bool (when true)
	/// plays.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		public AnimationState defaultState = new AnimationState { name = "Idle", loop = true };
		public Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public RuntimeAnimatorController(string name) { this.name = name; }
	}

	public struct AnimatorStateInfo
	{
		public float length { get; internal set; }
	}

	public class Animator : MonoBehaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;

		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		AnimationState state;
		float stateTime;

		AnimationState Current { get { return state ?? runtimeAnimatorController?.defaultState; } }

		public void SetTrigger(string name) { Play(name); }

		public void SetBool(string name, bool value)
		{
			bools.TryGetValue(name, out bool old);
			bools[name] = value;
			if (value && !old) Play(name);
			else if (!value && old && state != null && state.name == name) state = null;
		}

		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

		void Play(string name)
		{
			if (runtimeAnimatorController == null || !runtimeAnimatorController.states.TryGetValue(name, out AnimationState next)) return;
			state = next;
			stateTime = 0f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			AnimationState s = Current;
			return new AnimatorStateInfo { length = s == null ? 0f : s.length };
		}

		void Update()
		{
			AnimationState s = Current;
			if (s == null) return;
			float before = stateTime;
			stateTime += Time.deltaTime * speed;
			foreach (KeyValuePair<float, string> e in s.events)
				if ((e.Key > before || (before == 0 && e.Key == 0)) && e.Key <= stateTime) Engine.SendToObject(gameObject, e.Value);
			if (stateTime < s.length) return;
			if (s.loop) stateTime -= s.length;
			else if (s == state && !GetBool(s.name)) state = null;
		}
	}

	/// <summary>A blank clip: a name and a length.</summary>
	public class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; }
	}

	/// <summary>Prints a line for each clip played, unless muted.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;

		public void Play()
		{
			if (clip == null) return;
			if (!mute) Console.WriteLine("Sound: " + clip.name + (loop ? " (loop)" : "") + " on " + name + " at volume " + volume.ToString("0.##"));
		}

		public void Stop() { }

		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
		{
			if (oneShot == null || mute) return;
			Console.WriteLine("Sound: " + oneShot.name + " on " + name);
		}
	}
}
