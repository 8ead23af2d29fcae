/*
 * Static helpers that create popup prefabs under the game-play UI anchor, either from an asset
 * bundle or from Resources, and destroy them again. They also map game ids to character colors.
 * Both loaders share the lazily found anchor held in rootObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class GPBasePopupRoot : MonoBehaviour
{
    protected static GameObject rootObject;
    protected static string prefabPath = "Prefabs/GamePlay/Panel/";
    protected static Dictionary<SolreVel.GameID, Color> mCharacterColor;
    
    public static GameObject LoadAssetBundleLazy(string prefabName, Vector3 localPosition, Vector3 localScale)
    {
        // The anchor is found once and reused. After it is destroyed, Unity's null comparison
        // makes the next call search again. If the path does not exist, Find returns null and
        // .gameObject throws a NullReferenceException.
        if (null == rootObject)
        {
            rootObject = GameObject.Find ("GamePlayScene/UI Root (2D)/Anchor").gameObject;
        }
        
        // Loaded from the "Popup" bundle by prefab name. Position and scale are set relative to
        // the anchor.
        GameObject ret = GameObject.Instantiate (AssetBundlePatchManager.Instance.Load<GameObject>("Popup", prefabName)) as GameObject;
        
        ret.transform.parent = rootObject.transform;
        ret.transform.localPosition = localPosition;
        ret.transform.localScale = localScale;
        ret.SetActive(true);
        
        OcDebug.LogDebug("GPBasePopupRoot:LoadAssetBundleLazy : " + ret.name);

        return ret;
    }
    
    public static GameObject LoadLazy(string prefabName, UnityEngine.Vector3 localPosition, UnityEngine.Vector3 localScale)
    {
        if (null == rootObject)
        {
            rootObject = GameObject.Find ("GamePlayScene/UI Root (2D)/Anchor").gameObject;
        }

        // The Resources path is prefabPath plus the name, for example "Prefabs/GamePlay/Panel/"
        // followed by prefabName.
        GameObject ret = GameUtility.InstantiateResources(prefabPath + prefabName);

        ret.transform.parent = rootObject.transform;
        ret.transform.localPosition = localPosition;
        ret.transform.localScale = localScale;
        ret.SetActive(true);

        return ret;
    }
    
 
    /// <summary>
    /// A null argument is ignored. The object is deactivated at once, destroyed, and then assets no
    /// longer referenced are released.
    /// </summary>
    public static void UnloadLazy(GameObject popupRootSet)
    {
        if (null == popupRootSet) return;
        
        OcDebug.LogDebug("GPBasePopupRoot:UnloadLazy : " + popupRootSet.name);

        popupRootSet.SetActive(false);

        NGUITools.Destroy(popupRootSet);
        Resources.UnloadUnusedAssets();
    }

	public static Color GetCharacterColor(SolreVel.GameID gameId)
	{
		// The table is built on the first call. Ids not in it give black, and some ids share the
		// same color.
		if (mCharacterColor == null)
		{
			mCharacterColor = new Dictionary<SolreVel.GameID, Color>();
			mCharacterColor.Add(SolreVel.GameID.Brown, new Color(0.882f, 0.375f, 0.000f, 1));
			mCharacterColor.Add(SolreVel.GameID.Moon, new Color(0.484f, 0.637f, 0.859f, 1));
			mCharacterColor.Add(SolreVel.GameID.James, new Color(0.867f, 0.508f, 0.000f, 1));
			mCharacterColor.Add(SolreVel.GameID.Cony, new Color(0.992f, 0.496f, 0.496f, 1));
			mCharacterColor.Add(SolreVel.GameID.Jessica, new Color(0.992f, 0.496f, 0.496f, 1));
			mCharacterColor.Add(SolreVel.GameID.Leonard, new Color(0.141f, 0.619f, 0.525f, 1));
			mCharacterColor.Add(SolreVel.GameID.SallySpecial, new Color(0.882f, 0.375f, 0.000f, 1));
		}
		
		if (mCharacterColor.ContainsKey(gameId))
		{
			return mCharacterColor[gameId];
		}
		
		return Color.black;
	}
}
