/*
 * Shows the loading tip page for a stage type by instantiating the matching prefab under this
 * object and handing it this object's Camera. Hide lets the page hide itself, destroys the
 * instance, unloads unused assets and deactivates this object.
 */
using UnityEngine;

public class LoadingTipManager : MonoBehaviour
{
    public enum LoadingType
    {
        Null = -1,
        NormalStage = 0,
        BrownSpecialStage,
        SallySpecialStage,
    }

    // private
    string[] prefabPaths = { "Prefabs/Page (NormalLoadingTip)", "Prefabs/Page (BrownSpecialLoadingTip)", "Prefabs/Page (SallySpecialLoadingTip)" };
    GameObject tipPanelInstance = null;

    public void Show(LoadingType mode)
    {
        gameObject.SetActive(true);

        // The enum value indexes prefabPaths: NormalStage 0, BrownSpecialStage 1 and
        // SallySpecialStage 2. The value Null would give index -1, which is outside the array.
        tipPanelInstance = Instantiate(GameUtility.LoadResources(prefabPaths[(int)mode])) as GameObject;
        tipPanelInstance.transform.parent = transform;
        tipPanelInstance.transform.localPosition = Vector3.zero;
        tipPanelInstance.GetComponent<BaseLoadingTipController>().Show(this.GetComponent<Camera>());
    }
    
    public void Hide()
    {
        if (tipPanelInstance != null)
        {
            BaseLoadingTipController instance = tipPanelInstance.GetComponent<BaseLoadingTipController>();
            if (instance != null)
            {
                instance.Hide();
            }
            NGUITools.Destroy(tipPanelInstance);
            // Unused assets are unloaded after the instance is destroyed, and the reference is
            // cleared so a repeated Hide only deactivates this object.
            Resources.UnloadUnusedAssets();
            tipPanelInstance = null;
        }
        gameObject.SetActive(false);
    }
}
