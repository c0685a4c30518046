/*
 * Keeps a language dropdown in step with I2 Localization and a PlayerPrefs index saved under
 * Language; dropdown indices 0 to 4 map to the Language enum below, whose member names are passed
 * to LocalizationManager.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class RGF_LanguageDDController : MonoBehaviour
{
	public Dropdown dropDown;
	int selectLanage;

	// Use this for initialization
	void Start()
	{

		// The listener is added before the saved value is assigned, and Dropdown raises
		// onValueChanged when its value changes. A saved index that differs from the dropdown's
		// starting one is therefore applied through setlangauge, while an equal one fires nothing.
		dropDown.onValueChanged.AddListener((int _) => setlangauge(dropDown));
		selectLanage = PlayerPrefs.GetInt("Language", 0);
		dropDown.value = selectLanage;
	}

	public void setlangauge(Dropdown change)
	{

		// Indices outside 0 to 4 change neither the saved value nor the language.
		switch (change.value)
		{
			case 0:
				PlayerPrefs.SetInt("Language", 0);
				LocalizationManager.CurrentLanguage = Language.English.ToString(); //English
				break;
			case 1:
				PlayerPrefs.SetInt("Language", 1);
				LocalizationManager.CurrentLanguage = Language.Chinese.ToString(); //Chinese
				break;
			case 2:
				PlayerPrefs.SetInt("Language", 2);
				LocalizationManager.CurrentLanguage = Language.Japanese.ToString(); //Japanese
				break;
			case 3:
				PlayerPrefs.SetInt("Language", 3);
				LocalizationManager.CurrentLanguage = Language.Korean.ToString(); //korean
				break;
			case 4:
				PlayerPrefs.SetInt("Language", 4);
				LocalizationManager.CurrentLanguage = Language.Spanish.ToString(); //Spanish
				break;

		}
	}
	public enum Language
	{
		English = 0,
		Chinese = 1,
		Japanese = 2,
		Korean = 3,
		Spanish = 4
	}

}
