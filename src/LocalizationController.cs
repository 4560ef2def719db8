/*
 * Chooses the Portuguese localization when the device language is Portuguese, and English for any
 * other language.
 */
using UnityEngine;
using SmartLocalization;

public class LocalizationController : MonoBehaviour {

	void Start() {
		if(Application.systemLanguage == SystemLanguage.Portuguese) {
			Localization.language = "Português";
		} else {
			Localization.language = "English";
		}//else
	}
}
