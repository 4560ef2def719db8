// Stand-in for the NGUI interface kit: widgets that keep their text, sprite, fill and colour,
// UILocalize (a label's text by key), UIButton, UIGrid, UICamera, UICenterOnChild, the tweens
// (they move their value over `duration` seconds of real time, then call onFinished) and
// Localization (reads the CSV text asset "Localization").
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;

	public float alpha
	{
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
	public float fillAmount = 1f;
}

/// <summary>Gives its label the text of its key whenever it is enabled.</summary>
public class UILocalize : MonoBehaviour
{
	public string key;

	void OnEnable() { GetComponent<UILabel>().text = Localization.Get(key); }
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

/// <summary>Lays out its active children in a row, cellWidth apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 100f;

	public void Reposition()
	{
		int index = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(index * cellWidth, 0, child.localPosition.z);
			index++;
		}
	}
}

/// <summary>The camera that draws the interface.</summary>
public class UICamera : MonoBehaviour
{
	public static Camera mainCamera
	{
		get
		{
			UICamera ui = FindObjectOfType<UICamera>();
			return ui == null ? null : ui.GetComponent<Camera>();
		}
	}
}

/// <summary>
/// A drag of a carousel that stops on one of its children; it starts on the first and centres
/// again when it is enabled.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	public GameObject centeredObject { get; private set; }

	void OnEnable()
	{
		if (centeredObject != null) CenterOn(centeredObject.transform);
	}

	void Start()
	{
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			CenterOn(child);
			break;
		}
	}

	public void CenterOn(Transform target)
	{
		centeredObject = target.gameObject;
		if (onCenter != null) onCenter(centeredObject);
	}
}

/// <summary>A method to call, as a scene wires it (a tween's onFinished).</summary>
public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public void Execute() { callback(); }
}

/// <summary>Moves a value from `from` to `to` over `duration` seconds of real time, then calls onFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor;
	int direction = 1;
	bool playing;

	public void PlayForward() { Play(1); }

	public void PlayReverse() { Play(-1); }

	void Play(int dir)
	{
		direction = dir;
		playing = true;
		enabled = true;
		Sample(factor);
	}

	public void ResetToBeginning()
	{
		factor = direction > 0 ? 0f : 1f;
		Sample(factor);
	}

	void Update()
	{
		if (!playing) return;
		factor = duration <= 0 ? (direction > 0 ? 1f : 0f) : Mathf.Clamp01(factor + direction * Time.unscaledDeltaTime / duration);
		Sample(factor);
		if ((direction > 0 && factor >= 1f) || (direction < 0 && factor <= 0f))
		{
			playing = false;
			foreach (EventDelegate finished in onFinished.ToArray()) finished.Execute();
		}
	}

	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localRotation = Quaternion.Euler(from + (to - from) * f); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	protected override void Sample(float f)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.color = Color.Lerp(from, to, f);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void Sample(float f)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = from + (to - from) * f;
	}
}

/// <summary>
/// Texts by key from the CSV asset "Localization" (first row: KEY and one column a language).
/// An unknown key is returned as it is.
/// </summary>
public static class Localization
{
	static Dictionary<string, string[]> table;
	static string[] languages = new string[0];
	static string current = "English";

	public static string language
	{
		set { current = value; }
	}

	internal static void EndSession() { current = "English"; }

	public static string Get(string key)
	{
		Load();
		int column = Array.IndexOf(languages, current);
		if (column < 0) column = 0;
		if (key != null && table.TryGetValue(key, out string[] texts) && column < texts.Length && texts[column].Length > 0)
			return texts[column];
		return key;
	}

	static void Load()
	{
		if (table != null) return;
		table = new Dictionary<string, string[]>();
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null) return;
		List<List<string>> rows = ParseCsv(asset.text);
		if (rows.Count == 0) return;
		languages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		for (int i = 1; i < rows.Count; i++)
			if (rows[i].Count > 1) table[rows[i][0]] = rows[i].GetRange(1, rows[i].Count - 1).ToArray();
	}

	/// <summary>Comma-separated, fields in double quotes may hold commas, quotes ("") and newlines.</summary>
	static List<List<string>> ParseCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
				else if (c == '"') quoted = false;
				else field.Append(c);
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
			else if (c == '\n')
			{
				row.Add(field.ToString().TrimEnd('\r'));
				field.Clear();
				rows.Add(row);
				row = new List<string>();
			}
			else field.Append(c);
		}
		if (field.Length > 0 || row.Count > 0)
		{
			row.Add(field.ToString().TrimEnd('\r'));
			rows.Add(row);
		}
		return rows;
	}
}
