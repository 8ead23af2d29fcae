/*
 * Shows the reward popup for an invite quest and fills in its counts, item sprite and message from
 * the quest id. On OK it asks the server to complete the quest and updates invited count, quest
 * list and items from the reply. The callback gets true after a successful claim and false after a
 * close; after a server error the popup stays open and the callback is not called.
 */
using UnityEngine;
using System;

/// <summary>
/// 招待ポップアップ管理
/// </summary>
public class InviteRewardPopupManager : MonoBehaviour {
	GameObject mGoMoveSet;
	GameObject mGoBalckPanel;
	
	//受取行うクエストデータ
	UserInviteQuest inviteQuest = null;
	private Action<bool> onFinish = null;
	
	
	// Use this for initialization
	void Awake () {
		mGoMoveSet = GameUtility.FindRecursively( transform, "MoveSet" );
		mGoBalckPanel = GameUtility.FindRecursively( transform, "Sprite (Modal)" );
	}
	
	/// <summary>
	/// ポップアップ表示
	/// </summary>
	/// <param name="quest">Invite quest.</param>
	public void Open( UserInviteQuest quest, Action<bool> finishAction )
	{
		// The quest is stored because OnClickOk later reads its ids and reward key.
		this.onFinish 		= finishAction;
		inviteQuest 		= quest;
		SetQuestId( ( int )inviteQuest.inviteQuestId );
		PopUpShow( true );
		
		transform.FindChild("MoveSet").gameObject.SetActive(true);
		GameObject.Find( "TransitionManager" ).GetComponent<TransitionManager>().AutoEvent ( this.gameObject, true );
	}
	
	/// <summary>
	/// クエストIDセット
	/// </summary>
	/// <param name="questId">Quest Id.</param>
	void SetQuestId(int questId) {
		int inviteNum = InviteFriendRewardList.GetInviteAmount(questId);
		int rewardNum = InviteFriendRewardList.GetRewardItemAmount(questId);
		
		UILabel inviteLabel = GameUtility.FindRecursively<UILabel>( transform, "Label (InviteAmount)" );
		inviteLabel.text = inviteNum.ToString();
		
		UILabel rewardLabel = GameUtility.FindRecursively<UILabel>( transform, "Label (RewardAmount)" );
		rewardLabel.text = string.Format( "x {0}", rewardNum );
		
		UISprite itemSprite = GameUtility.FindRecursively<UISprite>( transform, "Sprite (RewardItem)" );
		// The quest id is padded to two digits in the sprite name, so quest 3 gives
		// invite_u_item03.
		GameUtility.SetSpriteProperty (itemSprite, string.Format( "invite_u_item{0:00}", questId), true);
		
		UISysFontLabel3 contentsLabel = GameUtility.FindRecursively<UISysFontLabel3>( transform, "Label (Contents)" );
		// The localized text takes the invite count as its {0} argument.
		contentsLabel.Text = string.Format( MessageStr.GetLocalizationText(MessageStr.LocalizationId.InviteCongratulation), inviteNum);
	}
	
	/// <summary>
	/// ポップアップ表示設定
	/// </summary>
	/// <param name="isEnable">If set to <c>true</c> is enable.</param>
	void PopUpShow(bool isEnable)
	{
		mGoMoveSet.SetActive( isEnable );
		mGoBalckPanel.SetActive( isEnable );
	}
	
	/// <summary>
	/// OKボタンを押したときの処理
	/// </summary>
	void OnClickOk()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1f);
		// The loading indicator stays on until the server replies and is turned off first in the
		// callback, whether or not the reply is an error.
		SceneManager.Instance.SetSallyLoading( true );
		
		DORTERIOReceiveRewardItem.RequestQuestComplete( inviteQuest.inviteQuestId, inviteQuest.itemId, inviteQuest.rewardItemKey, delegate(ResReceiveRewardItem res) {
			SceneManager.Instance.SetSallyLoading( false );
			if( res.dozerResult.IsError() )
			{
				PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
				// Returning here leaves the popup visible and skips onFinish, so the player can
				// press OK again.
				return;
			}
			
			//招待したであろうフレンドの総数更新
			GlobalService.Instance.InviteFriend.SetInvitedCount( res.curInvitedFriendCnt );

			GlobalService.Instance.InviteFriend.SetInviteQuestList( res.inviteQuestList );

			GlobalService.Instance.Goods.SetItemList(res.itemInfo);
			
			//ランキングの招待数更新
			GlobalBtnManager.Instance.ResetNum();
			
			//表示切っておく
			PopUpShow(false);
			
			// The popup is hidden before the callback runs, so the caller sees it already closed.
			if ( onFinish != null ) onFinish( true );
			
			return;
		} );
	}
	
	/// <summary>
	/// Closeボタンを押したときの処理
	/// </summary>
	void OnClickClose()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel, 1f);
		PopUpShow(false);
		// Closing gives false, so the caller can tell that no reward was claimed.
		if ( onFinish != null ) onFinish( false );
	}
}
