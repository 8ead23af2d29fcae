/*
 * Fills one friend row with the friend's cached picture and resized name. It can also send that
 * friend an app link message through HSPLine and report the result in a popup. SetUserData must
 * run first: it stores the friend that AppLinkMessage uses and looks up the child widgets that
 * SetEmptyUserData toggles.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShareInfo : MonoBehaviour
{
    public UITexture GTextureUserMask;
	public UILabel ULabelUserName;
	public GameObject GBtnShare;

	private FriendDataBase friendData;

    private void Init()
    {
         // Looks up direct children by name, replacing any references set in the inspector. The
         // name label is the first child under U_common_id.
         GTextureUserMask = transform.FindChild("ranking_mask").GetComponent<UITexture>();
		 ULabelUserName = (transform.FindChild("U_common_id").transform.GetChild(0)).GetComponent<UILabel>();
		 GBtnShare = transform.FindChild("U_btn_share").gameObject;
    }

    public void SetUserData(FriendDataBase shareData)
    {
		// A null entry returns before Init, leaving the row and friendData unchanged.
		if (shareData == null) return;

		friendData = shareData;

        Init();

        // Gives this row its own copy of the mask material, so changes to it do not reach other
        // rows that share the original.
        Material material = Instantiate(GTextureUserMask.material) as Material;
        GTextureUserMask.material = material;
        ImageURLManager imageURLMgr = GameObject.Find("ImageURLManager").GetComponent<ImageURLManager>();
        // The image cache is keyed by member number as a string. When nothing is cached, the
        // texture and its object are left as they were.
        Texture2D img = imageURLMgr.FindWWW(shareData.memberNo.ToString());
        if (null != img)
        {
            GTextureUserMask.mainTexture = img;

            GTextureUserMask.gameObject.SetActive(true);
        }

        ULabelUserName.gameObject.SetActive(true);
        MessageStr.GetResizeText(ULabelUserName, shareData.name, MessageStr.maxTextLengthSmall);

        gameObject.SetActive(true);
    }

    public void ClickBtnShare()
    {
        Debug.Log("Share Btn Click");
    }

	public void SetEmptyUserData(bool bValue)
	{
		// true hides the picture, the name and the share button, and false shows them. This relies
		// on the fields having been set by Init or the inspector.
		GTextureUserMask.gameObject.SetActive(!bValue);
		ULabelUserName.gameObject.SetActive(!bValue);
		GBtnShare.SetActive(!bValue);	
	}
	
	public void AppLinkMessage() 
	{
		// Checks installation first. A missing friend then returns without sending anything or
		// showing a popup.
		if(HSPLine.IsInstalled() == false)
		{
			PopUpManager.SetPopUpOn("Not Installed LineMessanger", null);
			return;
		}
	
		if (friendData == null) return;

		long memberNo = friendData.memberNo;
		
		List<long> memberNoList = new List<long>();
		memberNoList.Add(memberNo);
 
		string title = "Lets play dozer line";
		string thumbnailURL = null;
		string description = "What are you doing now";
 
		string text = "lets play hangame(http://m.smarthangame.com)";
		string androidExecuteParam = "Link han";
		string iosExecuteParam = "SK101://";
		string webURL = "SK101://";
		AppLinkMsgCB cb = new AppLinkMsgCB();
 
		// Sends to a one-member list; the outcome arrives through AppLinkMsgCB.
		HSPLine.SendAppLinkMessageWithMemberNo(memberNoList,
                                title, thumbnailURL, description,
                                text, 
                                androidExecuteParam, iosExecuteParam, webURL,
                                cb);
	}
	
	public class AppLinkMsgCB : HSPLine.HSPSendAppLinkMessageCB
    {
        public void OnMessageSend(HSPResult result)
        {
            OcDebug.LogDebug("ShareInfo.AppLinkMsgCB.OnMessageSend()");
 
           // Shows a success or failure popup, then disposes the result once it has been read.
           if (result.IsSuccess())
            {
                PopUpManager.SetPopUpOn("AppLinkMessage Success", null);
               
            }
            else
			{
                PopUpManager.SetPopUpOn("ApplinkFail!", null);
			}
            // Dispose result object.
            result.Dispose();
        }       
    }
}
