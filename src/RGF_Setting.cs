/*
 * Runs the settings panel for graphics quality and language. Start reads the saved graphic level,
 * ticks the matching toggle and applies that Unity quality level. The three quality methods save a
 * level and apply it. setlangauge stores a language index in PlayerPrefs under "Language" and
 * switches the I2 localization manager to the name of the matching enum member. The public
 * soundmanager field is replaced in Start by whatever instance FindObjectOfType returns.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class RGF_Setting : MonoBehaviour
{
    /// <summary>
    /// Indexed by graphic level, so it needs at least three toggles in low, medium, high order.
    /// </summary>
    public Toggle[] graphicCheckBox;

    public RGF_SoundManager soundmanager;

    /// <summary>
    /// Member order matches the case numbers in setlangauge. Member names are passed as language
    /// names, so they must match the languages set up in the localization data.
    /// </summary>
    public enum Language
    {
        English,
        Chinese,
        Japanese,
        Korean,
        Spanish,
        French
    }

    private void Start()
    {
        Debug.Log("!! RGF_Setting Start ==========");
        soundmanager = FindObjectOfType<RGF_SoundManager>();
        print(RGF_GameData.Instance.GetGraphicLevel());
        // This object must be active when Start runs, because Find cannot see inactive objects.
        GameObject.Find("Title (2)").SetActive(false);
        // A saved level outside 0 to 2 matches no branch and leaves the toggles and quality level
        // as they are.
        if (RGF_GameData.Instance.GetGraphicLevel() == 0)
        {
            graphicCheckBox[0].isOn = true;
            graphicCheckBox[1].isOn = false;
            graphicCheckBox[2].isOn = false;
            // Quality indices follow the order of the project's quality level list.
            QualitySettings.SetQualityLevel(0);
        }
        else if (RGF_GameData.Instance.GetGraphicLevel() == 1)
        {
            graphicCheckBox[0].isOn = false;
            graphicCheckBox[1].isOn = true;
            graphicCheckBox[2].isOn = false;
            QualitySettings.SetQualityLevel(1);
        }
        else if (RGF_GameData.Instance.GetGraphicLevel() == 2)
        {
            graphicCheckBox[0].isOn = false;
            graphicCheckBox[1].isOn = false;
            graphicCheckBox[2].isOn = true;
            QualitySettings.SetQualityLevel(2);
        }
    }

    /// <summary>
    /// The level is saved before it is applied, so the next Start restores it.
    /// </summary>
    public void LowQuailty()
    {
        RGF_GameData.Instance.SetGraphicLevel(0);
        QualitySettings.SetQualityLevel(0);
        print("L");
        soundmanager.btnClickSound();
    }

    public void MediumQuailty()
    {
        print("M");
        RGF_GameData.Instance.SetGraphicLevel(1);
        QualitySettings.SetQualityLevel(1);
        soundmanager.btnClickSound();
    }

    public void HighQuailty()
    {
        RGF_GameData.Instance.SetGraphicLevel(2);
        QualitySettings.SetQualityLevel(2);
        print("H");
        soundmanager.btnClickSound();
    }

    public void setlangauge(int lang)
    {
        // Any value outside 0 to 5 returns at once, without saving, switching language or playing
        // a sound. Example: 3 stores 3 and sets the language to "Korean".
        switch (lang)
        {
            default:
                return;
            case 0:
                PlayerPrefs.SetInt("Language", 0);
                // Adding an empty string turns the enum member into its name, here "English".
                LocalizationManager.CurrentLanguage = Language.English + string.Empty;
                soundmanager.btnClickSound();
                return;
            case 1:
                PlayerPrefs.SetInt("Language", 1);
                LocalizationManager.CurrentLanguage = Language.Chinese + string.Empty;
                soundmanager.btnClickSound();
                return;
            case 2:
                PlayerPrefs.SetInt("Language", 2);
                LocalizationManager.CurrentLanguage = Language.Japanese + string.Empty;
                soundmanager.btnClickSound();
                return;
            case 3:
                PlayerPrefs.SetInt("Language", 3);
                LocalizationManager.CurrentLanguage = Language.Korean + string.Empty;
                soundmanager.btnClickSound();
                return;
            case 4:
                PlayerPrefs.SetInt("Language", 4);
                LocalizationManager.CurrentLanguage = Language.Spanish + string.Empty;
                soundmanager.btnClickSound();
                return;
            case 5:
                PlayerPrefs.SetInt("Language", 5);
                LocalizationManager.CurrentLanguage = Language.French + string.Empty;
                soundmanager.btnClickSound();
                return;
        }
    }
}
