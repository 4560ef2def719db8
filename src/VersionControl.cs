/*
 * Wipes all PlayerPrefs when the version key is absent or forceReset is set, then stores that key.
 */
using UnityEngine;

public class VersionControl : MonoBehaviour
{
	public string version = "0.1";
	public bool forceReset;
	
	void Awake ()
	{
		if(!PlayerPrefs.HasKey(version) || forceReset){
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt(version, 1);
			PlayerPrefs.Save ();
		}
	}
}
