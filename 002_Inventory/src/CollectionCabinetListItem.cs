/*
 * Fills one row of a collection cabinet: SetItem maps each of the row's
 * CollectionCabinetPopup.ItemCountInRow sprite children to a list entry, and SetSprite shows that
 * stamp in full or darkened depending on whether its card has it stamped.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionCabinetListItem : MonoBehaviour
{
    public void SetItem(int rowIndex, List<CollectionCabinetPopup.CabinetItemInfo> cabinetItemInfoList)
    {
        for (int i = 0; i < CollectionCabinetPopup.ItemCountInRow; i++)
        {
            UISprite nowSprite = GameUtility.FindRecursively<UISprite>(transform, string.Format("Sprite (Collection{0:00})", i + 1));
            
            // The index runs row by row: with 5 per row, row 2 covers list entries 10 to 14, and
            // once the list runs out the remaining sprites are left as they are.
            int index = rowIndex * CollectionCabinetPopup.ItemCountInRow + i;
            if (index >= cabinetItemInfoList.Count)
            {
                return;
            }

            SetSprite(nowSprite, cabinetItemInfoList[index]);
        }
    }

    private void SetSprite(UISprite sprite, CollectionCabinetPopup.CabinetItemInfo itemInfo)
    {
        sprite.atlas = itemInfo.StampCard.IsStamped(itemInfo.StampId) ? itemInfo.StampCard.Atlas : itemInfo.StampCard.DisableAtlas;
        sprite.spriteName = itemInfo.StampCard.GetStampSpriteName(itemInfo.StampId);

        sprite.MakePixelPerfect();
        
        sprite.gameObject.SetActive(true);
        if (!itemInfo.StampCard.IsStamped(itemInfo.StampId))
        {
            sprite.atlas.spriteMaterial.SetColor("_Color", new Color(0f, 0f, 0f, 130f / 255f));
            sprite.atlas.spriteMaterial.SetColor("_CellColor", new Color(36f / 255f, 9f / 255f, 0f, 1f));
        }
    }
}
