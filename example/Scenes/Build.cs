// Helpers the scene builders use to make objects, as the engine's editor would lay them out.
using System;
using UnityEngine;

namespace Example.Scenes
{
	internal static class Build
	{
		public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}

		public static T Add<T>(GameObject go, Action<T> wire = null) where T : Component
		{
			T c = go.AddComponent<T>();
			wire?.Invoke(c);
			return c;
		}

		public static T Make<T>(string name, Transform parent, Action<T> wire = null) where T : Component
		{
			return Add(Make(name, parent), wire);
		}

		/// <summary>Blank art: a sprite of that name and size in world units.</summary>
		public static Sprite Art(string name, float width = 1, float height = 1)
		{
			return new Sprite(name, new Vector2(width, height));
		}

		public static AudioClip Clip(string name, float length = 1) { return new AudioClip(name, length); }

		public static Camera MainCamera(Transform parent = null)
		{
			GameObject go = Make("Main Camera", parent);
			go.tag = "MainCamera";
			go.transform.localPosition = new Vector3(0, 0, -10);
			return Add<Camera>(go);
		}

		public static Camera UICamera()
		{
			GameObject go = Make("UI Root");
			Camera camera = Add<Camera>(go, c => c.orthographicSize = 1);
			Add<UICamera>(go);
			return camera;
		}

		public static UILabel Label(string name, Transform parent, string text = "")
		{
			return Make<UILabel>(name, parent, l => l.text = text);
		}

		/// <summary>A label of fixed text: NGUI's UILocalize gives it the text of its key.</summary>
		public static UILabel FixedLabel(string name, Transform parent, string key)
		{
			UILabel label = Label(name, parent);
			Add<UILocalize>(label.gameObject, l => l.key = key);
			return label;
		}

		public static UISprite SpriteWidget(string name, Transform parent, string spriteName = "")
		{
			return Make<UISprite>(name, parent, s => s.spriteName = spriteName);
		}
	}
}
