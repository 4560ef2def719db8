using UnityEngine;
using System;

/// <summary>
/// One shared dialog in three modes, ok, video or get coins, each showing one of three buttons with
/// a message. Only one OkAction is kept, so each Show call replaces the previous callback, and
/// OkClicked runs it after hiding.
/// </summary>
public class Popup : Singleton<Popup>
{	
	public UILabel description;
	public GameObject videoButton, getCoinsButton, okButton;
	
	private static Action OkAction;
	
	/// <summary>
	/// True while the dialog object is active in the hierarchy.
	/// </summary>
	public static bool IsShow { get { return Instance.gameObject.activeInHierarchy; } }
	
	/// <summary>
	/// Centres the dialog and keeps it hidden until a Show call.
	/// </summary>
	private void Start ()
	{
		transform.localPosition = Vector3.zero;
		Hide ();
	}
	
	public void HidePopup ()
	{
		gameObject.SetActive (false);
	}

	public static void Hide ()
	{
		Instance.HidePopup();
	}

	static void Show ()
	{
		Instance.gameObject.SetActive (true);
	}

	public static void ShowVideo (string message)
	{
		ShowVideo (message, null);
	}	
	public static void ShowVideo (string message, Action okAction)
	{
		Instance.okButton.SetActive(false);
		Instance.getCoinsButton.SetActive(false);
		Instance.videoButton.SetActive(true);
		Instance.description.text = message;
		OkAction = okAction;
		Show ();
	}
	
	public static void ShowGetCoins (string message)
	{
		ShowGetCoins (message, null);
	}	
	public static void ShowGetCoins (string message, Action okAction)
	{
		Instance.okButton.SetActive(false);
		Instance.videoButton.SetActive(false);
		Instance.getCoinsButton.SetActive(true);
		Instance.description.text = message;
		OkAction = okAction;
		Show ();
	}

	public static void ShowOk (string message)
	{
		ShowOk (message, null);
	}	
	public static void ShowOk (string message, Action okAction)
	{
		Instance.okButton.SetActive(true);
		Instance.videoButton.SetActive(false);
		Instance.getCoinsButton.SetActive(false);
		Instance.description.text = message;
		OkAction = okAction;
		Show ();
	}

	public void OkClicked ()
	{
		// Hiding before the callback lets the callback open a new popup, as VideoReward does,
		// without it being closed right away.
		Hide ();
		if(OkAction != null)
			OkAction();
	}
}
