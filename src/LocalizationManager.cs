/*
 * Keeps one persistent instance that, on start, gives SmartLocalization's LanguageManager the
 * language saved under the "Language" key in SaveManager, or else one derived from the device's
 * system language. SetLanguage switches the language and stores it, so the next start restores it.
 */
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to run Start; any later instance destroys its own GameObject.
	/// </summary>
	public static LocalizationManager Instance;

	// Use this for initialization
	void Start () 
	{
		if(Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if(Instance != this)
		{
			Destroy (gameObject);
		}
	
		// This still runs for a duplicate, because Destroy takes effect at the end of the frame
		// rather than at once.
		CheckLanguage();
	}

	private void CheckLanguage()
	{
		// Relies on SaveManager.Instance, which SaveManager assigns in Awake, before any Start
		// runs for objects loaded together.
		string localLanguage = SaveManager.Instance.GetString("Language", string.Empty);

		if(localLanguage != string.Empty)
		{
			switch(localLanguage)
			{
				// Stored values are matched case-sensitively: "pt-Br" maps to the code "pt-BR",
				// and any unlisted value falls back to "en".
				case "pt-Br": 	SmartLocalization.LanguageManager.Instance.ChangeLanguage("pt-BR"); break;
				case "en": 		SmartLocalization.LanguageManager.Instance.ChangeLanguage("en"); break;
				case "it": 		SmartLocalization.LanguageManager.Instance.ChangeLanguage("it"); break;
				case "de": 		SmartLocalization.LanguageManager.Instance.ChangeLanguage("de"); break;
				case "fr": 		SmartLocalization.LanguageManager.Instance.ChangeLanguage("fr"); break;
				case "es": 		SmartLocalization.LanguageManager.Instance.ChangeLanguage("es"); break;
				default: 		SmartLocalization.LanguageManager.Instance.ChangeLanguage("en"); break;
			}
		}
		else
		{
			// With no saved choice, the device language is used, and unlisted languages get
			// English.
			switch(Application.systemLanguage)
			{
				case SystemLanguage.Portuguese: 		SmartLocalization.LanguageManager.Instance.ChangeLanguage("pt-BR"); break;
				case SystemLanguage.English: 			SmartLocalization.LanguageManager.Instance.ChangeLanguage("en"); break;
				case SystemLanguage.Italian: 			SmartLocalization.LanguageManager.Instance.ChangeLanguage("it"); break;
				case SystemLanguage.German: 			SmartLocalization.LanguageManager.Instance.ChangeLanguage("de"); break;
				case SystemLanguage.French: 			SmartLocalization.LanguageManager.Instance.ChangeLanguage("fr"); break;
				case SystemLanguage.Spanish: 			SmartLocalization.LanguageManager.Instance.ChangeLanguage("es"); break;
				default: 								SmartLocalization.LanguageManager.Instance.ChangeLanguage("en"); break;
			}
		}
	}

	/// <summary>
	/// Applies the language at once; SetString then rewrites the whole save file.
	/// </summary>
	public void SetLanguage(string language)
	{
		SmartLocalization.LanguageManager.Instance.ChangeLanguage(language);
		SaveManager.Instance.SetString("Language", language);
	}
}
