// Stand-in for the Unity engine's services: time, coroutines and their yield instructions,
// Debug, PlayerPrefs (kept in a file), Resources (text assets read from disk), Application,
// Screen, Input (set by the host), SceneManager, WWW and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Fixed at one frame's 0.02 s here, whereas Unity measures the real length of each frame.
		/// </summary>
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		/// <summary>
		/// Read-only here and tied to the frame length, unlike Unity, where scripts can set
		/// fixedDeltaTime.
		/// </summary>
		public static float fixedDeltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return (float)Engine.time; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realTime; } }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, FixedUpdate, EndOfFrame }

		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		internal object waitingOn;
		Wait phase;
		int frame;
		double until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal void Await(object instruction, int frameNow, double timeNow)
		{
			waitingOn = instruction;
			frame = frameNow;
			phase = instruction is WaitForFixedUpdate ? Wait.FixedUpdate : instruction is WaitForEndOfFrame ? Wait.EndOfFrame : Wait.Frame;
			until = instruction is WaitForSeconds w ? timeNow + w.seconds - 1e-6 : 0;
		}

		internal bool Ready(Wait now, int frameNow, double timeNow)
		{
			if (now != phase) return false;
			if (waitingOn is Coroutine c) return c.done;
			if (waitingOn is CustomYieldInstruction custom) return !custom.keepWaiting;
			if (waitingOn is AsyncOperation op) return op.isDone;
			if (waitingOn is WaitForSeconds) return frameNow > frame && timeNow >= until;
			return phase != Wait.Frame || frameNow > frame;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int sceneIndex;
		internal bool finished;
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public bool isDone { get { return finished; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message); }
		public static void LogError(object message) { Write("ERROR: " + message); }
		public static void LogException(Exception e) { Engine.LogException(e); }

		static void Write(object message)
		{
			// Newlines become spaces so each message stays on one console line, unlike Unity's
			// console, which keeps multi-line messages.
			Console.WriteLine((message == null ? "Null" : message.ToString()).Replace("\r", "").Replace('\n', ' '));
		}
	}

	/// <summary>Ints, floats and strings, written to PlayerPrefs.json in persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			try
			{
				using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath));
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					JsonElement v = p.Value.GetProperty("v");
					switch (p.Value.GetProperty("t").GetString())
					{
						case "int": values[p.Name] = v.GetInt32(); break;
						case "float": values[p.Name] = v.GetSingle(); break;
						default: values[p.Name] = v.GetString(); break;
					}
				}
			}
			catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is KeyNotFoundException || e is FormatException)
			{
				values = new Dictionary<string, object>();
			}
		}

		public static void Save()
		{
			Dictionary<string, object> file = new Dictionary<string, object>();
			foreach (KeyValuePair<string, object> entry in values)
				file[entry.Key] = new Dictionary<string, object> { { "t", entry.Value is int ? "int" : entry.Value is float ? "float" : "string" }, { "v", entry.Value } };
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(file));
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			this.bytes = bytes;
		}

		public byte[] bytes { get; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	/// <summary>Resources.Load("X") reads Resources/X.* next to the built game.</summary>
	public static class Resources
	{
		static readonly string[] extensions = { ".xml", ".txt", ".csv", ".json", ".bytes" };

		/// <summary>
		/// Only text assets with one of the extensions above are found, whereas Unity's
		/// Resources.Load also returns sprites, prefabs and other asset types.
		/// </summary>
		public static Object Load(string path)
		{
			string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			foreach (string ext in extensions)
				if (File.Exists(basePath + ext)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(basePath + ext));
			return null;
		}
	}

	public enum SystemLanguage { English, Portuguese, Italian, German, French, Spanish }

	public static class Application
	{
		public static string persistentDataPath { get; internal set; } = Path.GetTempPath();

		/// <summary>From the LANG environment variable, as a device's language setting.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
				if (lang.StartsWith("pt")) return SystemLanguage.Portuguese;
				if (lang.StartsWith("it")) return SystemLanguage.Italian;
				if (lang.StartsWith("de")) return SystemLanguage.German;
				if (lang.StartsWith("fr")) return SystemLanguage.French;
				if (lang.StartsWith("es")) return SystemLanguage.Spanish;
				return SystemLanguage.English;
			}
		}

		/// <summary>
		/// Only prints the URL, where Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 720 by 1280 screen whatever the host's window, whereas Unity reports the real
		/// screen size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public enum KeyCode { LeftArrow, RightArrow, UpArrow, DownArrow }

	/// <summary>A mouse (one finger) and the keys, set by the host for the next frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool held, down, up;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Only button 0 exists here, so the right and middle buttons always read false, unlike
		/// Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }

		internal static void PressKey(KeyCode key) { keysDown.Add(key); }

		internal static void SetMouse(bool pressed, Vector3 position)
		{
			mousePosition = position;
			if (pressed && !held) down = true;
			if (!pressed && held) up = true;
			held = pressed;
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			down = up = false;
		}

		internal static void Clear()
		{
			EndFrame();
			held = false;
		}
	}

	public static class LayerMask
	{
		public static string LayerToName(int layer)
		{
			return Engine.layerNames.TryGetValue(layer, out string name) ? name : "";
		}
	}

	/// <summary>file:// is read from disk, http:// asked of a server on this machine; done a frame later.</summary>
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> task;

		public WWW(string url)
		{
			if (url != null && url.StartsWith("file://"))
				task = Task.Run(() => File.ReadAllBytes(url.Substring("file://".Length)));
			else
				task = client.GetByteArrayAsync(url);
		}

		/// <summary>The frames run faster than the clock, so the game waits here for the answer.</summary>
		public override bool keepWaiting
		{
			get
			{
				try { task.Wait(TimeSpan.FromSeconds(10)); }
				catch (AggregateException) { }
				return !task.IsCompleted;
			}
		}

		public string error
		{
			get
			{
				if (!task.IsCompleted) return null;
				Exception e = task.Exception?.GetBaseException();
				return e == null ? null : e.Message;
			}
		}

		public byte[] bytes { get { return task.IsCompletedSuccessfully ? task.Result : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { LoadScene(Engine.SceneIndex(sceneName)); }

		public static void LoadScene(int sceneBuildIndex)
		{
			if (Engine.SceneName(sceneBuildIndex) == null)
			{
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
				return;
			}
			Engine.RequestScene(sceneBuildIndex);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			AsyncOperation op = new AsyncOperation { sceneIndex = sceneBuildIndex };
			Engine.asyncLoads.Add(op);
			return op;
		}

		public static Scene GetActiveScene()
		{
			return new Scene { buildIndex = Engine.activeScene };
		}
	}
}
