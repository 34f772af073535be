/*
 * Shows one row of the language picker. DataSetting labels it with the language's own name and
 * highlights it when it matches DataManager's current country code. ClickButton makes that code
 * current, persists it and reloads the "Logo" scene.
 */
using UnityEngine;
using DefineEnum;
using UnityEngine.SceneManagement;
using HDSound;
using HDTextLanguage;

public class LanguageCellObject : MonoBehaviour
{
    public UILabel LanguageLabel;
    public HDCountryCode CountryCode;
    public UISprite BackgroundSprite;
    public UIButton Button;

    private void Awake()
    {
        TextManager.instance.SetForceFont(LanguageLabel);
    }
    public void DataSetting(HDCountryCode codeType)
    {
        CountryCode = codeType;
        // Codes outside these seven leave the label text unchanged.
        switch (CountryCode)
        {
            case HDCountryCode.US:
                LanguageLabel.text = "English";
                break;
            case HDCountryCode.ES:
                LanguageLabel.text = "Español";
                break;
            case HDCountryCode.FR:
                LanguageLabel.text = "Français";
                break;
            case HDCountryCode.JP:
                LanguageLabel.text = "日本語";
                break;
            case HDCountryCode.KR:
                LanguageLabel.text = "한국어";
                break;
            case HDCountryCode.CN:
                LanguageLabel.text = "简体中文";
                break;
            case HDCountryCode.TW:
                LanguageLabel.text = "繁體中文";
                break;
        }
        // Only the matching cell's sprites change; others keep whatever they already show.
        if (DataManager.instance.m_eCountryCode == CountryCode)
        {
            BackgroundSprite.spriteName = "backUI_5";
            Button.normalSprite = "backUI_5";
        }
    }
    public void ClickButton()
    {
        SoundManager.instance.SoundPlay(eSound.ButtonClick);
        DataManager.instance.m_eCountryCode = CountryCode;
        // The choice is stored in PlayerPrefs under "LanguageSave" as the enum's integer, and in
        // the data file, before the scene change.
        SaveLanguageData();
        DataManager.instance.SaveDataFile();
        SceneManager.LoadScene("Logo");
    }
    public void SaveLanguageData()
    {
        PlayerPrefs.SetInt("LanguageSave", (int)DataManager.instance.m_eCountryCode);
        PlayerPrefs.Save();
    }
}
