/*
 * Moves the sprites under this object from one serialized atlas to the other in either direction,
 * passing IgnoreSpriteList along to GameUtility.ChangeAtlasInChildren.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteAtlasChanger : MonoBehaviour
{
    [SerializeField]
    private UIAtlas MainAtlas;
    [SerializeField]
    private UIAtlas OtherAtlas;
    [SerializeField]
    private List<UISprite> IgnoreSpriteList;

    public void SetMainAtlas()
    {
        GameUtility.ChangeAtlasInChildren(this.gameObject, OtherAtlas, MainAtlas, IgnoreSpriteList);
    }

    public void SetOtherAtlas()
    {
        GameUtility.ChangeAtlasInChildren(this.gameObject, MainAtlas, OtherAtlas, IgnoreSpriteList);
    }
}
