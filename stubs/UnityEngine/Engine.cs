// Stand-in for the Unity engine's player loop: it keeps the scene's objects, sends the script
// messages (Awake, OnEnable, Start, Update, ...) found by name, runs coroutines, steps frames of
// 0.02 s, destroys objects and loads the scenes that the host registers. The host (example/)
// drives it; the game's scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Engine
	{
		/// <summary>
		/// Every frame advances exactly this much, and Frame runs FixedUpdate once per frame,
		/// whereas Unity measures real frame lengths and runs FixedUpdate zero or more times per
		/// frame to keep a fixed step.
		/// </summary>
		public const float FrameTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static int loading;
		static int pendingScene = -1;
		internal static int activeScene = -1;
		internal static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
		static readonly List<KeyValuePair<double, Action>> timers = new List<KeyValuePair<double, Action>>();
		internal static readonly Dictionary<int, string> layerNames = new Dictionary<int, string> { { 0, "Default" } };

		internal static double time, realTime;
		internal static int frameCount;

		/// <summary>Scene builders, in build order.</summary>
		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		public static int SceneIndex(string name)
		{
			for (int i = 0; i < scenes.Count; i++) if (scenes[i].Key == name) return i;
			return -1;
		}

		public static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : null; }

		/// <summary>Starts afresh: every object destroyed, time, PlayerPrefs and the scene list cleared.</summary>
		public static void Reset(string dataPath)
		{
			DestroyEverything();
			scenes.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			asyncLoads.Clear();
			timers.Clear();
			Physics2D.Clear();
			GooglePlayGames.PlayGamesPlatform.EndSession();
			GoogleMobileAds.Api.RewardBasedVideoAd.EndSession();
			UnityEngine.Purchasing.UnityPurchasing.EndSession();
			SmartLocalization.LanguageManager.EndSession();
			global::Localization.EndSession();
			pendingScene = -1;
			activeScene = -1;
			loading = 0;
			time = realTime = 0;
			frameCount = 0;
			Time.timeScale = 1f;
			Input.Clear();
			layerNames.Clear();
			layerNames[0] = "Default";
			Application.persistentDataPath = dataPath;
			PlayerPrefs.Load();
		}

		/// <summary>What the engine does when the application quits.</summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			DestroyEverything();
		}

		static void DestroyEverything()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
		}

		public static void LoadSceneNow(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			activeScene = index;
			loading++;
			try { scenes[index].Value(); }
			finally { loading--; }
			Debug.Log("Scene loaded: " + index + " " + scenes[index].Key);
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && go.activeInHierarchy) Activate(go);
		}

		internal static void RequestScene(int index) { pendingScene = index; }

		/// <summary>Marks a root object as an asset (a prefab): outside the scene, no messages.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.isPrefab = true;
			Unregister(go);
			return go;
		}

		static void Unregister(GameObject go)
		{
			objects.Remove(go);
			foreach (Component c in go.components)
				if (c is MonoBehaviour mb) behaviours.Remove(mb);
			foreach (Transform child in go.transform.children) Unregister(child.gameObject);
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void ComponentAdded(Component c)
		{
			GameObject go = c.gameObject;
			if (c is MonoBehaviour mb && !go.transform.root.gameObject.isPrefab)
			{
				behaviours.Add(mb);
				if (loading == 0 && go.activeInHierarchy) Wake(mb);
			}
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
					if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			}
		}

		// ---- activation -------------------------------------------------------------------------

		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.onEnableCalled = true;
				Send(mb, "OnEnable");
			}
		}

		static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) Wake(mb);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Activate(child.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (c is Collider2D collider) Physics2D.Separate(collider);
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb)) continue;
				if (mb.onEnableCalled)
				{
					mb.onEnableCalled = false;
					Send(mb, "OnDisable");
				}
				StopCoroutines(mb);
			}
			foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
		}

		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			if (loading > 0 || go.transform.root.gameObject.isPrefab) return;
			bool now = go.activeInHierarchy;
			if (now && !wasActive) Activate(go);
			else if (!now && wasActive) Deactivate(go);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is Collider2D collider && !collider.enabled) Physics2D.Separate(collider);
			if (!(b is MonoBehaviour mb) || loading > 0 || !mb.awoken || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled && !mb.onEnableCalled)
			{
				mb.onEnableCalled = true;
				Send(mb, "OnEnable");
			}
			else if (!mb.enabled && mb.onEnableCalled)
			{
				mb.onEnableCalled = false;
				Send(mb, "OnDisable");
			}
		}

		// ---- messages ---------------------------------------------------------------------------

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
					{
						found = m;
						break;
					}
				}
				if (found != null) break;
			}
			methodCache[key] = found;
			return found;
		}

		internal static bool HasMessage(MonoBehaviour mb, string name) { return FindMethod(mb.GetType(), name) != null; }

		/// <summary>Calls the method of that name, public or not, as the engine sends a message.</summary>
		internal static object Send(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return null;
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
				return null;
			}
		}

		/// <summary>Sends a message to every script on the object (animation events, physics).</summary>
		internal static void SendToObject(GameObject go, string name, object arg = null)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Send(mb, name, arg);
		}

		internal static void LogException(Exception e)
		{
			string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Debug.LogError(e.GetType().Name + ": " + e.Message + " " + where);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started || mb.destroyed || !mb.awoken || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				mb.started = true;
				if (Send(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
			}
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && HasMessage(mb, message))
					Send(mb, message);
		}

		// ---- the frame --------------------------------------------------------------------------

		/// <summary>One frame, in the engine's order.</summary>
		public static void Frame()
		{
			frameCount++;
			float scaled = FrameTime * Time.timeScale;
			time += scaled;
			realTime += FrameTime;
			Time.deltaTime = scaled;
			RunStarts();
			if (Time.timeScale > 0)
			{
				CallAll("FixedUpdate");
				Physics2D.Step(scaled);
				Resume(Coroutine.Wait.FixedUpdate);
			}
			RunStarts();
			CallAll("Update");
			Resume(Coroutine.Wait.Frame);
			CallAll("LateUpdate");
			Resume(Coroutine.Wait.EndOfFrame);
			EndOfFrame();
			Input.EndFrame();
		}

		/// <summary>Runs the action after that many seconds of real time (the plug-ins' own work).</summary>
		internal static void After(float seconds, Action action)
		{
			timers.Add(new KeyValuePair<double, Action>(realTime + seconds - 1e-6, action));
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<double, Action> timer in timers.ToArray())
			{
				if (timer.Key > realTime) continue;
				timers.Remove(timer);
				try { timer.Value(); }
				catch (Exception e) { LogException(e); }
			}
			foreach (KeyValuePair<Object, double> entry in destroyQueue.ToArray())
			{
				if (entry.Value > time) continue;
				destroyQueue.Remove(entry);
				Separate(entry.Key);
				DestroyNow(entry.Key);
			}
			foreach (AsyncOperation op in asyncLoads.ToArray())
			{
				// Progress jumps straight to 0.9 at the first end of frame, while Unity raises it
				// as loading proceeds. With allowSceneActivation true, the scene is loaded at that
				// same end of frame.
				op.progress = 0.9f;
				if (op.allowSceneActivation)
				{
					asyncLoads.Remove(op);
					pendingScene = op.sceneIndex;
					op.finished = true;
				}
			}
			if (pendingScene >= 0)
			{
				int index = pendingScene;
				pendingScene = -1;
				LoadSceneNow(index);
			}
		}

		// ---- destroying -------------------------------------------------------------------------

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, time + Math.Max(0f, delay)));
		}

		/// <summary>Colliders destroyed in play leave their triggers first, their components still there.</summary>
		static void Separate(Object obj)
		{
			if (obj is GameObject go) foreach (Collider2D c in go.GetComponentsInChildren<Collider2D>(true)) Physics2D.Separate(c);
			else if (obj is Collider2D collider) Physics2D.Separate(collider);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				bool active = go.activeInHierarchy;
				DestroyTree(go, active);
				go.transform.DetachFromParent();
			}
			else if (obj is Component c)
			{
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go, bool active)
		{
			foreach (Transform child in go.transform.children.ToArray())
				DestroyTree(child.gameObject, active && child.gameObject.activeSelf);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.onEnableCalled)
				{
					mb.onEnableCalled = false;
					Send(mb, "OnDisable");
				}
				if (mb.awoken) Send(mb, "OnDestroy");
				StopCoroutines(mb);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		// ---- coroutines -------------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner != owner) continue;
				c.done = true;
				coroutines.Remove(c);
			}
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more || c.done)
			{
				c.done = true;
				coroutines.Remove(c);
				return;
			}
			c.Await(c.routine.Current, frameCount, time);
			if (c.routine.Current is IEnumerator nested && !(c.routine.Current is CustomYieldInstruction))
				c.waitingOn = StartCoroutine(c.owner, nested);
		}

		static void Resume(Coroutine.Wait phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) coroutines.Remove(c);
				else if (c.Ready(phase, frameCount, time)) Step(c);
			}
		}

		// ---- copying (Instantiate) --------------------------------------------------------------

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			loading++;
			GameObject copy;
			try
			{
				copy = CopyTree(source, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
				if (parent != null) copy.transform.SetParent(parent, false);
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			}
			finally { loading--; }
			if (copy.activeInHierarchy) Activate(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name + (source.transform.parent == null ? "(Clone)" : ""));
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed) map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Unlike Unity's serializer, this also copies public fields marked
					// NonSerialized. A field holding a plain class object (not an Object, array or
					// generic list) is shared by reference, where Unity gives the copy its own
					// instance of a serializable class.
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if ((!serialized && !engineType) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && !(value is string))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			return value;
		}
	}
}
