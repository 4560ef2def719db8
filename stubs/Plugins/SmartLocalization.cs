// Stand-in for SmartLocalization's LanguageManager: it prints the language chosen.
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager
	{
		static LanguageManager instance;

		public static LanguageManager Instance { get { return instance ?? (instance = new LanguageManager()); } }

		public void ChangeLanguage(string languageCode)
		{
			Debug.Log("Language: " + languageCode);
		}

		internal static void EndSession() { instance = null; }
	}
}
