/*
 * Has SpriteLocalizationManager apply the localized atlas to this UISprite at Start and on
 * OnLocalization. Every OnDisable marks it dirty, so the next OnEnable applies it again.
 */
using UnityEngine;

public class SpriteLocalization : MonoBehaviour
{
    private bool isDrity = false;

	void Start () {
        MakeLocalization();
	}
	
	public void MakeLocalization()
    {
        isDrity = false;

        UISprite sprite = gameObject.GetComponent<UISprite>();
        SpriteLocalizationManager.Instance.SetLocalizationAtlas(sprite);
    }
        
    void OnEnable()
    {
        if(isDrity)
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
