/*
 * Builds the list of friends who can still be invited. Start copies the sendable friends from the
 * InviteFriend service into a local list, sets the clip area depending on whether the invite
 * feature is disabled, and gives the count and OnUpdateItem to the draggable panel, which asks for
 * each row. Each row receives RequestFinishForInvite, which updates the limit text and rechecks
 * quests after a successful invite.
 */
using System.Collections.Generic;
using UnityEngine;

public class InviteFriendList : MonoBehaviour
{
	private GameObject		noMsgObj;
	private GameObject		rewardObj;
		
	private OCSpeedDraggablePanel				draggblePanel;
	private List<FriendData>					inviteFriendList;
	
	void Start()
	{
		inviteFriendList = new List<FriendData>();
		
		rewardObj = GameUtility.FindRecursively(this.gameObject, "Panel (Reward)", false);
		noMsgObj = GameUtility.FindRecursively(this.gameObject, "Panel (NoMsg)", false);
		
		draggblePanel = GameUtility.FindRecursively<OCSpeedDraggablePanel>(this.gameObject, 
				"Panel (FriendList)", false);
		
		rewardObj.SetActive(true);
		noMsgObj.SetActive(false);

		// When the service has no friends at all, only the empty message is shown and the panel is
		// never configured.
		if (GlobalService.Instance.InviteFriend.Friends.Count == 0)
		{
			ShowNoInviteFriend();
			return;
		}
		
		inviteFriendList.Clear();
		foreach (FriendData finding in GlobalService.Instance.InviteFriend.Friends)
		{
			// Friends who were already invited are skipped, so panel indexes refer to the filtered
			// list, not to the service list.
			if (finding.sendable == false)
			{
				continue;
			}
			
			inviteFriendList.Add(finding);
		}
		
		int friendCount = inviteFriendList.Count;
		

		// This step also shows the empty message when every friend was filtered out; the panel is
		// then configured with a count of 0.
		if (SetMessageBaseState(friendCount) == false)
		{
			return;
		}
		
		draggblePanel.ItemCount = friendCount;
		draggblePanel.ExtraItemCount = 5;
		draggblePanel.onUpdateItem = OnUpdateItem;
	}

	private void OnUpdateItem(GameObject item, int index)
	{
		// The index supplied by the panel must be below inviteFriendList.Count.
		FriendData findingInfo = inviteFriendList[index];
		item.GetComponent<InviteFriendListItem>().SetUserData(findingInfo, index, RequestFinishForInvite);
	}

	private bool SetMessageBaseState(int friendCount)
	{
		UISysFontLabel3 messageLabel = GameUtility.FindRecursively<UISysFontLabel3>(noMsgObj, "Label (Message)", false);
		MessageStr.GetLocalizationText(MessageStr.LocalizationId.NoInviteFriend);
		OCLocalization.SetLocal(ref messageLabel, messageLabel.FontSize, messageLabel.FontSize);
		
		UIPanel friendListPanel = this.draggblePanel.GetComponent<UIPanel>();
		// 노티 열기 금지
		if (GlobalService.Instance.FunctionStatus.IsDisableInviteFriend() == true)
		{
			rewardObj.SetActive(false);
			friendListPanel.clipRange = new Vector4(-20.8f,13f,530f,558f);
		}
		else
		{
			friendListPanel.clipRange = new Vector4(-20.8f,87.3f,530f,410.5f);
		}
		
		if (friendCount == 0)
		{
			ShowNoInviteFriend();
		}
		
		return true;
	}

	private void ShowNoInviteFriend()
	{
		// 노티 열기 금지
		if (GlobalService.Instance.FunctionStatus.IsDisableInviteFriend() == true)
		{
			// With the reward area hidden, the message is moved down to y -60.
			Vector3 noMsgPos = noMsgObj.transform.localPosition;
			noMsgPos.y = -60;
			noMsgObj.transform.localPosition = noMsgPos;
			rewardObj.SetActive(false);
		}
		
		noMsgObj.SetActive(true);
			
		UISysFontLabel3 messageLabel = GameUtility.FindRecursively<UISysFontLabel3>(noMsgObj, "Label (Message)", false);
		messageLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.NoInviteFriend);
		OCLocalization.SetLocal(ref messageLabel, messageLabel.FontSize, messageLabel.FontSize);
	}
	
	private void RequestFinishForInvite()
	{
		// After a successful invite, if the total limit has been reached, the explanation label
		// shows the limit in place of its previous text.
		if (GlobalService.Instance.InviteFriend.IsInvalidForTotalInvite() == true)
		{
			string explainText = string.Format(
					MessageStr.GetLocalizationText(MessageStr.LocalizationId.LimitOverTotalInvitingCount), 
					GlobalService.Instance.InviteFriend.StatusInfo.limitTotalInviteCnt);
			
	        UISysFontLabel3 explainLabel = GameUtility.FindRecursively<UISysFontLabel3>(this.transform, "Label (Explain)", false);
			explainLabel.Text = explainText;
		}
		
	    GameObject inviteFriendPopup = GameObject.Find(SolreVel.PopupName.InviteFriend.ToString());
	    // The quest check runs only while the InviteFriend popup exists, and it is found by its
	    // name.
	    if (inviteFriendPopup == null)
	    {
	        return;
	    }
		
		// InviteFriendRewardList must sit on the same object as this list.
		InviteFriendRewardList reward = GetComponent<InviteFriendRewardList>();
		reward.CheckQuest();
	}
}
