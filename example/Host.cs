// The host: does the engine's part for the game. It registers the three scenes, starts at build
// index 0, steps frames of 0.02 s and takes typed commands that stand for a player's touches,
// keys and button presses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Example.Scenes;

namespace Example
{
	/// <summary>
	/// Drives a scripted session: the constructor prepares the engine and loads the first scene,
	/// then each Run call turns one text line into simulated input or an inspection. Commands that
	/// change the scene step frames themselves, so the game has already reacted before the next
	/// line runs.
	/// </summary>
	internal class Host
	{
		/// <summary>
		/// Every number is parsed and printed with this culture, so a decimal point is always '.'
		/// whatever the machine's locale.
		/// </summary>
		static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		/// <summary>promo: the folder that the promotion server's stand-in serves (default: the shipped one).</summary>
		public Host(string dataPath, int? seed = null, string promo = null)
		{
			// Setting the current culture as well makes the game's own Parse and ToString calls
			// agree with the host, so 0.5 is never written "0,5".
			CultureInfo.CurrentCulture = Invariant;
			// Set before the first scene is loaded, so code that runs while the first scene starts
			// already sees the folder.
			CrossPromoServer.folder = promo ?? System.IO.Path.Combine(AppContext.BaseDirectory, "CrossPromo");
			// Order matters here: the seed, the layer table and the scenes are all set up after
			// Reset, and the first scene loads only once all of them are in place.
			Engine.Reset(dataPath);
			// With a seed, Random gives the same sequence on every run; without one, the random
			// state is left as it is.
			if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
			// Layer names and collision rules are global rather than per scene, so they are set
			// once, before any scene is built.
			GameScene.Layers();
			// Registration order gives the build indices Logo 0, Menu 1 and Game 2, which "load 2"
			// or "load Game" select later.
			Engine.RegisterScene("Logo", LogoScene.Create);
			Engine.RegisterScene("Menu", MenuScene.Create);
			Engine.RegisterScene("Game", GameScene.Create);
			// Loads build index 0 straight away rather than on a later frame.
			Engine.LoadSceneNow(0);
		}

		public void Quit() { Engine.Quit(); }

		public void Frames(int count)
		{
			// Each step advances the engine by one fixed frame of Engine.FrameTime.
			for (int i = 0; i < count; i++) Engine.Frame();
		}

		/// <summary>
		/// Seconds are rounded to whole frames, with at least one: at 0.02 s a frame, wait 1 gives
		/// 50 frames, and wait 0.01 gives 0.5, which rounds to 0 and is raised to 1.
		/// </summary>
		public void Wait(float seconds) { Frames(Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime))); }

		/// <summary>Runs one command line; false when it is not a command or could not be carried out.</summary>
		public bool Run(string line)
		{
			// Everything from the first '#' on is dropped, even inside quotes, so a quoted word
			// cannot contain '#'.
			int hash = line.IndexOf('#');
			if (hash >= 0) line = line.Substring(0, hash);
			string[] words = Words(line);
			// A blank or comment-only line counts as success and is not echoed.
			if (words.Length == 0) return true;
			// The echo is built from the parsed words, so quotes vanish and runs of spaces shrink
			// to one.
			Console.WriteLine("> " + string.Join(" ", words));
			try
			{
				// Only the command name is case-insensitive; the arguments keep their case.
				return Execute(words[0].ToLowerInvariant(), words.Skip(1).ToArray());
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				// Only parse and argument errors become false. A missing argument shows up here as
				// an IndexOutOfRangeException from args[n]; any other exception reaches the
				// caller.
				Console.WriteLine("error: " + e.Message);
				return false;
			}
		}

		/// <summary>Words apart by spaces; a word in double quotes may hold spaces.</summary>
		static string[] Words(string line)
		{
			List<string> words = new List<string>();
			// Each match is either a quoted run (group 1, quotes stripped) or a run of non-space
			// characters (group 2). For example, click "Play Button" X.Y gives click, Play Button
			// and X.Y. A lone quote never pairs, so \S+ keeps it as part of the word.
			foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
				words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
			return words.ToArray();
		}

		bool Execute(string command, string[] args)
		{
			// Commands that change the scene step one frame afterwards so the effect is in place;
			// wait, touch and drag step their own frames, and show and prefs step none.
			switch (command)
			{
				case "load":
					// An argument that is all digits is a build index; anything else is a scene
					// name.
					if (int.TryParse(args[0], out int index)) SceneManager.LoadScene(index);
					else SceneManager.LoadScene(args[0]);
					Frames(1);
					return true;
				case "wait":
					Wait(Number(args[0]));
					return true;
				case "key":
					Input.PressKey(Key(args[0]));
					Frames(1);
					return true;
				case "touch":
					Touch(Number(args[0]), Number(args[1]), Number(args[0]), Number(args[1]), args.Length > 2 ? Number(args[2]) : 0.1f);
					return true;
				case "drag":
					Touch(Number(args[0]), Number(args[1]), Number(args[2]), Number(args[3]), args.Length > 4 ? Number(args[4]) : 0.2f);
					return true;
				case "click":
					// Every word after TYPE.METHOD is joined with single spaces into one argument,
					// so "click Obj T.M a b" passes "a b".
					Click(args[0], args[1], args.Length > 2 ? string.Join(" ", args.Skip(2)) : null);
					Frames(1);
					return true;
				case "activate":
				case "deactivate":
					// Find also matches inactive objects, so an object that was deactivated can be
					// activated again by name.
					Find(args[0]).SetActive(command == "activate");
					Frames(1);
					return true;
				case "center":
					Center(args[0], args[1]);
					Frames(1);
					return true;
				case "show":
					Show(args[0]);
					return true;
				case "prefs":
					Prefs(args);
					return true;
				default:
					Console.WriteLine("error: unknown command " + command);
					return false;
			}
		}

		/// <summary>
		/// "0.5" parses, but "0,5" throws a FormatException, which Run reports as an error.
		/// </summary>
		static float Number(string s) { return float.Parse(s, Invariant); }

		static KeyCode Key(string name)
		{
			// Any case is accepted; a name other than the four arrows throws, and Run turns that
			// into false.
			switch (name.ToUpperInvariant())
			{
				case "LEFT": return KeyCode.LeftArrow;
				case "RIGHT": return KeyCode.RightArrow;
				case "UP": return KeyCode.UpArrow;
				case "DOWN": return KeyCode.DownArrow;
				default: throw new ArgumentException("key must be LEFT, RIGHT, UP or DOWN");
			}
		}

		/// <summary>A finger down at (x1, y1), moved to (x2, y2) over that many seconds, then up.</summary>
		void Touch(float x1, float y1, float x2, float y2, float seconds)
		{
			// The same rounding as Wait: 0.1 s gives 5 frames. The loop runs frames + 1 times, so
			// t takes the values 0, 0.2, …, 1 and both end points are held down for a frame each.
			int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
			for (int i = 0; i <= frames; i++)
			{
				float t = (float)i / frames;
				Input.SetMouse(true, new Vector3(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t, 0));
				Frames(1);
			}
			// The release happens at the end point, with one more frame so the game sees the
			// button go up.
			Input.SetMouse(false, new Vector3(x2, y2, 0));
			Frames(1);
		}

		/// <summary>
		/// A name, or a path of names from an object of the first name; inactive ones too, active
		/// objects first; with a type, the first that has such a component.
		/// </summary>
		public static GameObject Find(string path, Type withComponent = null)
		{
			// The path is split at the first '/' only: "HUD/Top/Points" gives "HUD" plus
			// "Top/Points", which Transform.Find then resolves relative to each HUD object.
			string[] parts = path.Split(new[] { '/' }, 2);
			List<GameObject> named = Engine.objects.Where(o => o.name == parts[0]).ToList();
			// OrderBy is a stable sort, so active objects are tried first and ties keep the
			// engine's list order.
			foreach (GameObject go in named.OrderBy(o => o.activeInHierarchy ? 0 : 1))
			{
				Transform t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
				// When a component type is given, a match without that component is skipped and
				// the next object with the same name is tried.
				if (t != null && (withComponent == null || t.GetComponent(withComponent) != null)) return t.gameObject;
			}
			throw new ArgumentException("no object " + path + (withComponent == null ? "" : " with " + withComponent.Name));
		}

		static Type FindType(string name)
		{
			// Game types are searched before engine types, and the first whose short or full name
			// matches wins.
			foreach (Assembly a in new[] { typeof(GameController).Assembly, typeof(GameObject).Assembly })
				foreach (Type t in a.GetTypes())
					if (t.Name == name || t.FullName == name) return t;
			throw new ArgumentException("no type " + name);
		}

		/// <summary>A button: the public METHOD (or UnityEvent) of component TYPE on the object is called.</summary>
		void Click(string objectName, string typeAndMethod, string argument)
		{
			// The split is at the last '.', so a namespaced type keeps its dots: "A.B.C.M" gives
			// type "A.B.C" and member "M".
			int dot = typeAndMethod.LastIndexOf('.');
			if (dot < 0) throw new ArgumentException("click NAME TYPE.METHOD [ARG]");
			Type type = FindType(typeAndMethod.Substring(0, dot));
			string methodName = typeAndMethod.Substring(dot + 1);
			GameObject target = Find(objectName, type);
			Component component = target.GetComponent(type);
			UIButton button = target.GetComponent<UIButton>();
			// A disabled UIButton swallows the click: only a message is printed, and Run still
			// reports success.
			if (button != null && !button.isEnabled)
			{
				Console.WriteLine(objectName + " is disabled");
				return;
			}
			// A public UnityEvent field with that name takes precedence over methods; its
			// listeners are invoked and any argument is ignored.
			FieldInfo unityEvent = type.GetField(methodName, BindingFlags.Public | BindingFlags.Instance);
			if (unityEvent != null && typeof(UnityEngine.Events.UnityEvent).IsAssignableFrom(unityEvent.FieldType))
			{
				((UnityEngine.Events.UnityEvent)unityEvent.GetValue(component)).Invoke();
				return;
			}
			// The method is chosen by name and parameter count only: with no argument a
			// parameterless overload, with one a single-parameter overload, and the first found
			// wins.
			MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (argument == null ? 0 : 1));
			if (method == null) throw new ArgumentException(type.Name + " has no public " + methodName);
			object[] values = argument == null ? null : new[] { Convert(argument, method.GetParameters()[0].ParameterType) };
			try
			{
				// A static method is called with no instance.
				method.Invoke(method.IsStatic ? null : component, values);
			}
			catch (TargetInvocationException e)
			{
				// An exception thrown inside the game's method is logged, and the command still
				// succeeds; only lookup and conversion errors reach Run.
				Debug.LogException(e.InnerException ?? e);
			}
		}

		static object Convert(string value, Type type)
		{
			// Enum names match in any case; other types go through ChangeType with the invariant
			// culture, so "1.5" converts to a float and "true" to a bool.
			if (type.IsEnum) return Enum.Parse(type, value, true);
			if (type == typeof(string)) return value;
			return System.Convert.ChangeType(value, type, Invariant);
		}

		/// <summary>A drag of the carousel under the object that stops on the child.</summary>
		static void Center(string objectName, string childName)
		{
			// The true flag includes inactive children, so a carousel under a hidden panel is
			// still found.
			UICenterOnChild carousel = Find(objectName).GetComponentInChildren<UICenterOnChild>(true);
			if (carousel == null) throw new ArgumentException(objectName + " has no carousel");
			Transform child = carousel.transform.Find(childName);
			if (child == null) throw new ArgumentException("no " + childName + " in the carousel");
			carousel.CenterOn(child);
		}

		static void Show(string objectName)
		{
			GameObject go = Find(objectName);
			Console.WriteLine(objectName + (go.activeInHierarchy ? " active" : " inactive"));
			ShowTree(go.transform, "");
		}

		static void ShowTree(Transform t, string path)
		{
			// Only labels, texts, sprites, images and their 2D forms are printed; any other
			// component is skipped silently.
			foreach (Component c in t.gameObject.components)
			{
				// "(hidden)" marks a component whose object is inactive in the hierarchy, or that
				// is a disabled Behaviour; a component that is not a Behaviour depends only on its
				// object being active.
				string state = t.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled) ? "" : " (hidden)";
				// The root prints under its own name and each descendant under its path from the
				// root, such as "Top/Points".
				string where = path.Length == 0 ? t.name : path;
				if (c is UILabel label) Console.WriteLine("  " + where + ": \"" + label.text + "\"" + state);
				else if (c is UnityEngine.UI.Text text) Console.WriteLine("  " + where + ": \"" + text.text + "\"" + state);
				else if (c is UISprite sprite) Console.WriteLine("  " + where + ": sprite " + sprite.spriteName + " fill " + sprite.fillAmount.ToString("0.##", Invariant) + state);
				else if (c is UnityEngine.UI.Image image) Console.WriteLine("  " + where + ": image " + (image.sprite == null ? "none" : image.sprite.name) + " " + image.color + state);
				else if (c is SpriteRenderer renderer) Console.WriteLine("  " + where + ": sprite " + (renderer.sprite == null ? "none" : renderer.sprite.name) + state);
				else if (c is UI2DSprite sprite2D) Console.WriteLine("  " + where + ": sprite " + (sprite2D.sprite2D == null ? "none" : sprite2D.sprite2D.name) + " fill " + sprite2D.fillAmount.ToString("0.##", Invariant) + state);
			}
			// Recurses depth-first through every child, active or not.
			foreach (Transform child in t)
				ShowTree(child, (path.Length == 0 ? "" : path + "/") + child.name);
		}

		/// <summary>KEY reads a value; KEY=VALUE sets one (an int, a float with a '.', else a string).</summary>
		static void Prefs(string[] args)
		{
			// Several arguments are handled left to right, so "prefs a=1 a" sets a and then prints
			// it.
			foreach (string arg in args)
			{
				int eq = arg.IndexOf('=');
				if (eq < 0)
				{
					Console.WriteLine(arg + " = " + (PlayerPrefs.HasKey(arg) ? PrefValue(arg) : "(none)"));
					continue;
				}
				string key = arg.Substring(0, eq), value = arg.Substring(eq + 1);
				// The stored type follows the text: "a=3" stores an int, "a=0.5" a float (it fails
				// the int parse) and "a=on" a string.
				if (int.TryParse(value, NumberStyles.Integer, Invariant, out int i)) PlayerPrefs.SetInt(key, i);
				else if (float.TryParse(value, NumberStyles.Float, Invariant, out float f)) PlayerPrefs.SetFloat(key, f);
				else PlayerPrefs.SetString(key, value);
			}
		}

		static string PrefValue(string key)
		{
			// The value is read as an int first, then as a float, then as a string, with
			// int.MinValue and NaN as the defaults that mean "not this type".
			int i = PlayerPrefs.GetInt(key, int.MinValue);
			if (i != int.MinValue) return i.ToString(Invariant);
			float f = PlayerPrefs.GetFloat(key, float.NaN);
			if (!float.IsNaN(f)) return f.ToString(Invariant);
			return "\"" + PlayerPrefs.GetString(key) + "\"";
		}
	}
}
