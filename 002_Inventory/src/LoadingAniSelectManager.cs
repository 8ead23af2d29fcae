/*
 * Shows the loading animation's text child that matches the player's language setting: the Jp
 * child for Japanese and the Eng child for every other language. Both are hidden first, so only
 * one stays visible.
 */
using UnityEngine;

public class LoadingAniSelectManager : MonoBehaviour 
{
    // Use this for initialization
    void Start()
    {
        OnLocalization();
    }

    void OnLocalization()
    {
        // Loading 애니메이션 Text label
        GameObject goLoadingEng = transform.FindChild("Eng").gameObject;
        GameObject goLoadingJp = transform.FindChild("Jp").gameObject;

        goLoadingEng.SetActive(false);
        goLoadingJp.SetActive(false);

        // 읽어들인 언어에 따라 text 활성화
        switch (AppEnvironment.Instance.PlayerPref.Language)
        {
            case OCLocalization.Language.Jp:
                goLoadingJp.SetActive(true);
                break;
            default:
                goLoadingEng.SetActive(true);
                break;
        }
    }
}
