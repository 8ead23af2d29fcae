/*
 * Renames this UISprite to the current language's variant within the same atlas. It reruns at
 * Start, on OnLocalization and on each enable that follows a disable.
 */
using UnityEngine;

public class SpriteLocalizationInAtlas : MonoBehaviour
{
    private bool isDrity = false;

    void Start()
    {
        MakeLocalization();
    }

    public void MakeLocalization()
    {
        isDrity = false;

        UISprite sprite = gameObject.GetComponent<UISprite>();
        string spriteName = sprite.spriteName;
        // Example: "title_Eng" becomes "title" and then "title_Jp" when the language is Japanese.
        // A name with no underscore, or with one only at index 0, is kept whole before the suffix
        // is added.
        int underBarNum = sprite.spriteName.LastIndexOf('_');
        if (underBarNum > 0)
        {
            spriteName = sprite.spriteName.Substring(0, underBarNum);
        }
        
        //  現在の言語の取得
        switch (AppEnvironment.Instance.PlayerPref.Language)
        {
            case OCLocalization.Language.Jp:
                spriteName += "_Jp";
                break;
                //  英語
            case OCLocalization.Language.Eng:
            // Any language other than Jp gets the _Eng suffix.
            default:
                spriteName += "_Eng";
                break;
        }

        GameUtility.SetSpriteProperty(sprite, spriteName, true);
    }

    void OnEnable()
    {
        if (isDrity)
        {
            MakeLocalization();
        }
    }

    void OnDisable()
    {
        isDrity = true;
    }

    void OnLocalization()
    {
        MakeLocalization();
    }

}
