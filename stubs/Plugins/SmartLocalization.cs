// Stand-in for SmartLocalization's LanguageManager: it keeps the chosen language.
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager
	{
		static LanguageManager instance;

		public static LanguageManager Instance { get { return instance ?? (instance = new LanguageManager()); } }

		public string LoadedLanguage { get; private set; } = "en";

		public void ChangeLanguage(string languageCode)
		{
			LoadedLanguage = languageCode;
			Debug.Log("Language: " + languageCode);
		}

		internal static void EndSession() { instance = null; }
	}
}
