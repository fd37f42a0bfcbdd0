using UnityEngine;

/// <summary>
/// Sets BBLocalization's language where the splash scene does not run (StandAloneDMDownloader):
/// the saved player language, or English when none was chosen, as SplashSceneController reads it.
/// </summary>
public class BBLocalizationInitializer : MonoBehaviour
{
	const string languageKey = "PlayerLanguage";

	void Awake()
	{
		var savedLanguage = PlayerPrefs.GetInt(languageKey, -1);
		BBLocalization.CurrentLanguage = savedLanguage >= 0 ? (SystemLanguage)savedLanguage : SystemLanguage.English;
	}
}
