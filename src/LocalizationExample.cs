using UnityEngine;

public class LocalizationExample : MonoBehaviour {
    /// <summary>
    /// Set new language
    /// </summary>
    /// <param name="lang"></param>
    public void SetLanguage(string lang)
    {
        // lang is passed to LocalizationManager exactly as the caller gives it.
        LocalizationManager.Instance.SetLanguage(lang);
    }
}
