/*
 * Binds four language checkboxes to the stored player language. When a box becomes checked, it
 * plays a click sound and writes its language to the player preferences. Awake checks the box for
 * the language already stored.
 */
using UnityEngine;
using System.Collections.Generic;

using static OCLocalization;

public class LanguageSelectPopup : MonoBehaviour {

    Dictionary<Language, UICheckbox> languageCheckboxs;

    void Awake()
    {
        languageCheckboxs = new Dictionary<Language, UICheckbox>();
        languageCheckboxs[Language.Eng] = GameUtility.FindRecursively<UICheckbox>(gameObject, "Language(En)");
        languageCheckboxs[Language.Eng].onStateChange = (bool state) =>
            {
                // Unchecked events are ignored, so only the newly selected box writes a value.
                if(state) { SetLanguage(Language.Eng); }
            };
        languageCheckboxs[Language.Jp] = GameUtility.FindRecursively<UICheckbox>(gameObject, "Language(Jp)");
        languageCheckboxs[Language.Jp].onStateChange = (bool state) =>
            {
                if(state) { SetLanguage(Language.Jp); }
            };
        languageCheckboxs[Language.Ta] = GameUtility.FindRecursively<UICheckbox>(gameObject, "Language(Ta)");
        languageCheckboxs[Language.Ta].onStateChange = (bool state) =>
            {
                if(state) { SetLanguage(Language.Ta); }
            };
        languageCheckboxs[Language.Th] = GameUtility.FindRecursively<UICheckbox>(gameObject, "Language(Th)");
        languageCheckboxs[Language.Th].onStateChange = (bool state) =>
            {
                if(state) { SetLanguage(Language.Th); }
            };

        // The stored language must be one of the four keys above, or the dictionary indexer throws
        // KeyNotFoundException.
        languageCheckboxs[AppEnvironment.Instance.PlayerPref.Language].isChecked = true;
    }

    void SetLanguage(Language lang)
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
        AppEnvironment.Instance.PlayerPref.Language = lang;
    }
}
