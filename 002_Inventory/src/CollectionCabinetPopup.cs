/*
 * Builds a read-only cabinet of a user's collected stamps. OpenManual loads a Collection from the
 * record's prize list and shows either the player header or the friend header with name, frame and
 * thumbnail. Then, for each card index, it gathers every machine's stamp card at that index and
 * adds rows of CollectionCabinetListItem to the grid. OnClickClose shows the global buttons that
 * were hidden on open, and the frame spawned by SetFrame is released again on disable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CollectionCabinetPopup : MonoBehaviour
{
    public const int ItemCountInRow = 5;
    
    Collection userCollection;

    public void OpenManual(ResGetUserRecord userRecord, FriendDataBase userData)
    {
		GlobalBtnManager.Instance.ShowButton(false);

        userCollection = new Collection();
        userCollection.LoadData(userRecord.prizeList);


		GameObject playerbackground = GameUtility.FindRecursively(transform, "Background (Player)");
		GameObject friendbackground = GameUtility.FindRecursively(transform, "Background (Friend)");

		playerbackground.SetActive (false);
		friendbackground.SetActive (false);

		// A matching member number means the viewer opened their own record, so no name, frame or
		// thumbnail is loaded.
		if (userData.memberNo == GlobalService.Instance.Player.MemberNo) {
			playerbackground.SetActive (true);
		} 
		else {
			friendbackground.SetActive (true);

			UITexture imageThumbnail = GameUtility.FindRecursively<UITexture>(friendbackground.transform, "Texture (Thumbnail)");

			UISysFontLabel3 labelname = GameUtility.FindRecursively<UISysFontLabel3>(friendbackground.transform, "Label (Name)");
			labelname.Text = userData.name;
			SetFrame(userData.frameItemId);


			StartCoroutine(LoadImageCoroutine(imageThumbnail, userData.memberNo.ToString()));
		}

        UIGrid grid = GameUtility.FindRecursively<UIGrid>(transform, "Grid");

        GameObject listItemBase = GameUtility.FindRecursively(transform, "ListItem");
        // The Brown machine's card count sets how many card indices are walked, and every machine
        // is then asked for its card at each of those indices.
        int stampNum = userCollection.MachineDic[SolreVel.GameID.Brown].cardNum;
        
        List<CabinetItemInfo> cabinetItemInfoList = new List<CabinetItemInfo>();
        
        for (int i = 0; i < stampNum; i++)
        {
            // The list is reused for each card index. Clearing it is fine because SetItem reads
            // the entries immediately as each row is created.
            cabinetItemInfoList.Clear();
            
            foreach (CollectionMachine machineInfo in userCollection.MachineDic.Values)
            {
                CollectionStampCard stampCardInfo = machineInfo.GetStampCard(i);
                for (int stampId = 0; stampId < stampCardInfo.StampMaxCount; stampId++)
                {
                    CabinetItemInfo cabinetItemInfo = new CabinetItemInfo();
                    cabinetItemInfo.StampCard = stampCardInfo;
                    // Stamp ids passed to the card are 1-based, so a card with StampMaxCount 3
                    // yields ids 1, 2 and 3.
                    cabinetItemInfo.StampId = stampId + 1;
                    cabinetItemInfoList.Add(cabinetItemInfo);
                }
            }
            
            // This rounds up so a partial row is kept: 12 stamps give 3 rows, and the last row
            // shows 2.
            int totalRowCount = Mathf.CeilToInt((float)cabinetItemInfoList.Count / ItemCountInRow);
            for (int j = 0; j < totalRowCount; j++)
            {
                CollectionCabinetListItem cabinetListItem = NGUITools.AddChild(grid.gameObject, listItemBase).GetComponent<CollectionCabinetListItem>();
                cabinetListItem.gameObject.SetActive(true);
               
                cabinetListItem.SetItem(j, cabinetItemInfoList);
            }
        }
        
        grid.Reposition();
    }
    
    private void SetFrame(int frameId)
    {
        GameObject objAnchor = GameUtility.FindRecursively(transform, "FrameAnchor");
        // Releasing first keeps an earlier frame from staying under the anchor when another user
        // is opened.
        GameLobby_Main.Instance.ReleaseThumbnailFrameFromParent(objAnchor);
        
        GameObject objFrame = GameLobby_Main.Instance.SpawnThumbnailFrame(frameId);
        GameUtility.AddChild(objAnchor, objFrame);
    }
	void OnDisable()
	{
		GameObject objAnchor = GameUtility.FindRecursively(transform, "FrameAnchor");
		GameLobby_Main.Instance.ReleaseThumbnailFrameFromParent(objAnchor);
	}


    private IEnumerator LoadImageCoroutine(UITexture thumbnailTexture, string memberNoStr)
    {
        thumbnailTexture.gameObject.SetActive(false);

        while (ImageURLManager.Instance.IsLoaded(memberNoStr) == false)
        {
            yield return null;
        }

        thumbnailTexture.gameObject.SetActive(true);
        thumbnailTexture.material = ImageURLManager.Instance.GetUserMaterial(memberNoStr);
    }

    private void OnClickClose()
    {
		GlobalBtnManager.Instance.ShowButton(true);

        LazyPopupManager.Instance.Close(SolreVel.PopupName.CollectionCabinet);
    }

    public struct CabinetItemInfo
    {
        public CollectionStampCard StampCard;
        public int StampId;
    }
}
