/*
 * A popup panel lists friends whose requestHelper flag is set, leaving out the player's own member
 * number. Start builds that list from UserDataManager. It then binds a scrolling panel that fills
 * rows through OnUpdateItem, or shows a no-requests message when no one qualifies.
 * SetRequestDataList builds the list only on its first call, and InfoLoad finds and binds the
 * panel only on its first run.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinRequest_ListPanel : MonoBehaviour
{
	public UIGrid rootGrid;

	public GameObject GoNoMsg;
	private List<FriendDataBase>	requestFriendList;
	private RequestCoinList requestCoinList;
	private OCSpeedDraggablePanel draggblePanel;
	
	
	/// <summary>
	/// Stays true while no qualifying entry is found; InfoLoad shows GoNoMsg when it ends true.
	/// </summary>
	private bool bNoMsgValue = true;

	//---------------------------------

	void	Start()
	{
		SetRequestDataList(UserDataManager.MyFriendList);
		
		UISprite sprite = GameUtility.FindRecursively(transform, "U_title", false).transform.FindChild("eng_lineFriend").GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas(sprite);
	}
	
	public void	SetRequestDataList(List<FriendDataBase> dataList)
	{
		// Later calls keep the first filtered list and do not rerun InfoLoad.
		if( requestFriendList != null ) return;
		
		requestFriendList	= new List<FriendDataBase>();
		
		foreach( var data in dataList ) {
			if( data.requestHelper && (data.memberNo != GlobalService.Instance.Player.MemberNo) ) {
				requestFriendList.Add( data );
			}
		}
		
		InfoLoad();
	}
	
	public void ClickBtnCancel()
	{
		SoundDefine.Play( SoundDefine.SoundId.UI_BT_Cancel, 1.0f );
		LazyPopupManager.Instance.Close(SolreVel.PopupName.CoinRequestList, false);
	}
	
	public void	InfoLoad()
	{
		bNoMsgValue = true;
		
		GoNoMsg.SetActive(false);
		if( GoNoMsg != null )
		{
			UISysFontLabel3 label = GoNoMsg.transform.FindChild("U_message_text/message_text").GetComponent<UISysFontLabel3>();
			string str = MessageStr.GetLocalizationText( MessageStr.LocalizationId.NoRequestMessage );
			// The localized text gets a newline as its {0} argument, so a format "A{0}B" prints on
			// two lines.
			label.Text = string.Format( str, "\n" );
		}
			
		
		// The panel is looked up and bound only on the first call.
		if( null == draggblePanel )
		{
			// 参照作成
			draggblePanel = transform.FindChild("MoveSet/FriendList/Panel_Request/UIPanel_Request").GetComponent<OCSpeedDraggablePanel>();
			
			if(requestFriendList != null)
			{
				if( 0 < requestFriendList.Count )
				{
					for( int i = 0; i< requestFriendList.Count; i++ )
					{
						if( requestFriendList[i].requestHelper == true )
						{
							bNoMsgValue = false;
						}
					}
					
					if( ! bNoMsgValue )
					{
						// ItemCount equals the filtered list's count, so each index OnUpdateItem
						// receives maps straight into requestFriendList.
						draggblePanel.ItemCount = requestFriendList.Count;
						draggblePanel.ExtraItemCount = 5;
						draggblePanel.onUpdateItem = OnUpdateItem;
					}
				}
			}
		}
	
		if( bNoMsgValue )
		{
			GoNoMsg.SetActive(true);
		}

	} // InfoLoad()
	
    public void OnUpdateItem(GameObject item, int index)
    {
		// A null entry leaves the row untouched.
		var friendData = requestFriendList[index];
		if( friendData == null )
			return;


		requestCoinList = item.GetComponent<RequestCoinList>();
		requestCoinList.SetUserData(friendData, index);
    } // OnUpdateItem()


}
