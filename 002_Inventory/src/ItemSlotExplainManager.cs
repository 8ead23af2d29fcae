/*
 * Fills a grid with one explanation row per slot item text entry from DataMap when the component
 * starts, and hides its container when cancel is pressed.
 */
using UnityEngine;

public class ItemSlotExplainManager : MonoBehaviour
{
    public GameObject goSlotItem;

    public GameObject goGrid;

    private void Start()
    {
        int slotItemTextFiledCount = DataMap.GetInstance().GetSlotItemTextFiledCount();
        // Entries are 1-based, so row i reads index i + 1 for both the sprite name and the
        // localized text.
        for (int i = 0; i < slotItemTextFiledCount; i++)
        {
            GameObject gameObject = NGUITools.AddChild(goGrid, goSlotItem);
            gameObject.SetActive(true);
            gameObject.transform.FindChild("item_ico").GetComponent<UISprite>().spriteName = DataMap.GetInstance().GetStrData("SlotItemText", "SpriteName", i + 1);
            gameObject.transform.FindChild("item_ico").GetComponent<UISprite>().MakePixelPerfect();
            gameObject.transform.FindChild("label_commentSys").GetComponent<UISysFontLabel3>().Text = MessageStr.GetSlotItemText(i + 1);
            gameObject.transform.FindChild("label_commentSys").GetComponent<UISysFontLabel3>().MakePixelPerfect();
        }
        // Set after all rows are added so the grid repositions the new rows.
        goGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    public void Click_Btn_Cancel()
    {
        if ((bool)SingletonMonoBehaviour<AudioController>.Instance)
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel, 1f);
        }
        // Deactivates the transform's grandparent rather than this object itself.
        base.transform.parent.parent.gameObject.SetActive(false);
    }
}
