/*
 * Shows one row of three thumbnail frame slots in the frame cabinet. SetItem takes the row's
 * entries from the parent popup's UserThumbnailFrame list, spawns each frame into slots Frame01 to
 * Frame03, sets the new, limited and locked markers, and marks the selected frame; slots past the
 * available count show the coming-soon marker. Clicks go through SelectFrame, which opens the lock
 * popup for unowned frames and changes the selection only when the parent shows the player's own
 * frames. OnDisable restores atlases and releases spawned frames.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrameCabinetListItem : MonoBehaviour
{
    private UserLineFrameInfo[] frameInfos = new UserLineFrameInfo[3];
    private FrameCabinetPopup parentPopup = null;

    public void SetItem(int rowIndex, FrameCabinetPopup parent)
    {
        parentPopup = parent;

        // Only as many frames as both the FrameInfo data and the user's list hold are shown.
        int totalUserFrameCount = Mathf.Min(DataMap.GetInstance().GetDataLength("FrameInfo"), parentPopup.UserThumbnailFrame.List.Count);

        for (int i = 0; i < 3; i++)
        {
            GameObject nowFrameObj = GameUtility.FindRecursively(transform, string.Format("Frame{0:00}", i + 1));

            // 모든 표시 숨기기
            GameObject objDisable = GameUtility.FindRecursively(nowFrameObj.transform, "Sprite (Locked)");
            objDisable.SetActive(false);
            
            GameObject objComing = GameUtility.FindRecursively(nowFrameObj.transform, "Sprite (Coming)");
            objComing.SetActive(false);
            
            GameObject objNew = GameUtility.FindRecursively(nowFrameObj.transform, "Sprite (New)");
            objNew.SetActive(false);

            GameObject objLimited = GameUtility.FindRecursively(nowFrameObj.transform, "Sprite (Limited)");
            objLimited.SetActive(false);

            // Each row holds three frames, so row 2 covers list entries 6 to 8. If only 7 entries
            // exist, slot 1 shows entry 6, and slots 2 and 3 show coming-soon with no info.
            int userFrameIndex = rowIndex * 3 + i;
            if (userFrameIndex >= totalUserFrameCount) {
                objComing.SetActive(true);
                frameInfos[i] = null;
            } else {
                frameInfos[i] = parentPopup.UserThumbnailFrame.List[userFrameIndex];

                // Releasing first keeps frames from stacking when the row is filled again.
                GameLobby_Main.Instance.ReleaseThumbnailFrameFromParent(nowFrameObj);
                GameObject objFrame = GameLobby_Main.Instance.SpawnThumbnailFrame(frameInfos[i].frameItemId);
                GameUtility.AddChild(nowFrameObj, objFrame);

				objFrame.transform.SetLocalPosZ(-10);
				
				objNew.SetActive(frameInfos[i].newFrameFlag);
                objLimited.SetActive(frameInfos[i].limitFlag);

                // Unowned frames switch every SpriteAtlasChanger in the slot to its other atlas
                // and show the lock, and OnDisable switches them back.
                if ( !(frameInfos[i].haveYn) ) {
                    List<SpriteAtlasChanger> changers = new List<SpriteAtlasChanger>(nowFrameObj.GetComponentsInChildren<SpriteAtlasChanger>(true));
                    changers.ForEach((item) => {
                        item.SetOtherAtlas();
                    });
                    objDisable.SetActive(true);
                }

                // This goes through the same path as a click, so the parent's UnSelectedAll and
                // RefreshFrame also run.
                if ( frameInfos[i].frameItemId == parentPopup.UserThumbnailFrame.SelectedFrameId ) {
                    SelectFrame(i);
                }
            }
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject nowFrameObj = GameUtility.FindRecursively(transform, string.Format("Frame{0:00}", i + 1));
            if (nowFrameObj != null)
            {
                List<SpriteAtlasChanger> changers = new List<SpriteAtlasChanger>(nowFrameObj.GetComponentsInChildren<SpriteAtlasChanger>(true));
                changers.ForEach((item) => {
                    item.SetMainAtlas();
                });

                GameLobby_Main.Instance.ReleaseThumbnailFrameFromParent(nowFrameObj);
            }
        }
    }

    private void OnClickSelect01()
    {
        SelectFrame(0);
    }

    private void OnClickSelect02()
    {
        SelectFrame(1);
    }

    private void OnClickSelect03()
    {
        SelectFrame(2);
    }

    private void SelectFrame(int iItem)
    {
        if (frameInfos[iItem] == null) {
            return;
        }

        if ( !(frameInfos[iItem].haveYn) ) {
            // 잠금 팝업 오픈
            parentPopup.OpenLockPopup(frameInfos[iItem].frameItemId);
            return;
        }

        if ( parentPopup.IsPlayer() ) {
            parentPopup.UserThumbnailFrame.SelectedFrameId = frameInfos[iItem].frameItemId;

            // Clears the check marks on every row through the parent before marking this slot.
            parentPopup.UnSelectedAll();
            parentPopup.RefreshFrame();

            GameObject nowFrameObj = GameUtility.FindRecursively(transform, string.Format("Frame{0:00}", iItem + 1));
			GameUtility.FindRecursively(nowFrameObj.transform, "Sprite (Checked)").SetActive(true);
			GameUtility.FindRecursively(nowFrameObj.transform, "Sprite (Selected)").SetActive(true);
        }
    }

	public void UnSelected()
	{
		// Starts at 1 because the slot objects are named Frame01 to Frame03.
		for (int i = 1; i < 4; i++)
		{
			GameObject nowFrameObj = GameUtility.FindRecursively(transform, string.Format("Frame{0:00}", i));
			GameUtility.FindRecursively(nowFrameObj.transform, "Sprite (Checked)").SetActive(false);
			GameUtility.FindRecursively(nowFrameObj.transform, "Sprite (Selected)").SetActive(false);
		}
	}
}
