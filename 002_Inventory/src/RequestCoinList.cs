/*
 * Shows one friend row in a coin list. SetUserData caches the row's child objects and fills the
 * name, request buttons and profile texture from the friend data. Update keeps polling the image
 * cache until that friend's picture has loaded. The send and request buttons each open a
 * confirmation popup whose OK runs CoinSend or CoinRequest, which call the server and check the
 * response only for errors.
 */
using UnityEngine;

public class RequestCoinList : MonoBehaviour {
	private long recieverID;
	private UITexture GTextureUserMask;
	private UISysFontLabel3 ULabelUserName;
	private GameObject GBtnRequest;			// 코인요청 버튼
	private GameObject GBtnRequestDone;		// 코인요청완료 버튼

	private FriendDataBase mfriendData;

	private bool		imageLoaded			= false;

	private void Setting() {
		// Runs the child lookups once; a cached mask texture means they were already done.
		if(GTextureUserMask != null) { return; }
		
		GTextureUserMask			= this.transform.FindChild("ranking_mask").GetComponent<UITexture>();
		ULabelUserName			= this.transform.FindChild("U_common_id").transform.GetChild(0).GetComponent<UISysFontLabel3>();
		
		GBtnRequest				= this.transform.FindChild("U_btn_request").gameObject;
		UISprite spr = GBtnRequest.transform.FindChild("request").GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas(spr);
		
		GBtnRequestDone			= this.transform.FindChild("U_btn_RequestDone").gameObject;
		spr = GBtnRequestDone.transform.FindChild("eng_done").GetComponent<UISprite>();
		SpriteLocalizationManager.Instance.SetLocalizationAtlas(spr);
	}
	
	public UITexture GetUserTexture() {
		if(GTextureUserMask == null) {
			GTextureUserMask = this.transform.FindChild("ranking_mask").GetComponent<UITexture>();
		}
		
		if (GTextureUserMask != null) {
			return GTextureUserMask;
		}else{
			return null;
		}
	}
	
	//데이터가 넘어왔을때 세팅
	public void SetUserData(FriendDataBase friendData, int index)
	{
		// A null friend leaves the row unchanged.
		if ( GameUtility.IsNull(new object[] { friendData}))
		{
			return;
		}
		Setting();
		ULabelUserName.gameObject.SetActive(true);
		MessageStr.GetResizeText(ULabelUserName, friendData.name, MessageStr.maxTextLengthLarge);

		recieverID		= friendData.memberNo;
		mfriendData			= friendData;
		
		// A requestHelper of true shows the request button and false shows the done button, so
		// exactly one of them is visible.
		GBtnRequest.SetActive(friendData.requestHelper);
		GBtnRequestDone.SetActive(!friendData.requestHelper);

		// The GameObject is renamed to its list index.
		this.gameObject.name = index.ToString();

		UITexture tempTexture = GetUserTexture();
		tempTexture.gameObject.SetActive(true);
		tempTexture.material = ImageURLManager.Instance.GetUserMaterial(mfriendData.memberNo.ToString());
		// If the picture is not cached yet, Update keeps checking and applies the material once it
		// is.
		imageLoaded = ImageURLManager.Instance.IsLoaded(mfriendData.memberNo.ToString());
	}

	void Update() {
		if(imageLoaded) { return; }
		if(mfriendData == null) { return; }
		if(!ImageURLManager.Instance.IsLoaded(mfriendData.memberNo.ToString())) { return; }
			
		UITexture tempTexture = GetUserTexture();
		tempTexture.gameObject.SetActive(true);
		tempTexture.material = ImageURLManager.Instance.GetUserMaterial(mfriendData.memberNo.ToString());
		imageLoaded = true;
	}

	public void	ClickSendBtn() {
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		GameObject obj = PopUpManager.SetPopUpOn(MessageStr.GetLocalizationText(MessageStr.LocalizationId.SendCoinAndLineMessage));
		obj.GetComponent<PopUp_Text_OK>().SetEventFunctoion(CoinSend);
	}

	public void CoinSend() {
		DORTERIOSendSocialItem.Request( SolreVel.EItemNum.Coin, GlobalService.Instance.Player.MemberNo, recieverID, 99, res => {
			// The message cooldown code is not treated as an error here.
			if(res.dozerResult.IsErrorExceptSkipCode(ServerStatus.Code.MessageCooltimeInvalid)) { return; }
		});
	}
	
	public void	ClickRequestBtn() {
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		
		// A newline is inserted into the localized text's {0}.
		string strPopup = string.Format( MessageStr.GetLocalizationText(MessageStr.LocalizationId.RequestCoinAndLineMessage), "\n");
		GameObject obj = PopUpManager.SetPopUpOn(strPopup);
		if (null != obj)
		{
			obj.GetComponent<PopUp_Text_OK>().SetEventFunctoion(CoinRequest);
		}
	}
	
	/// <summary>
	/// The button switches to done and requestHelper is cleared before the server call, and a
	/// failed request does not switch it back.
	/// </summary>
	public void CoinRequest() {
		//코인 요청 Effect
		CoinRequestSuccess();
		// Server전송
		DORTERIORequestScialItem.Request( ( int)SolreVel.EItemNum.Coin, GlobalService.Instance.Player.MemberNo, recieverID, res => {
			if(res.dozerResult.IsError()) { return; }
		});
	}

	private void CoinRequestSuccess()
	{
		// Returns when Setting has not yet found the buttons.
		if(GBtnRequest == null) { return; }
		GBtnRequest.SetActive(false);
		GBtnRequestDone.SetActive(true);
		mfriendData.requestHelper = false;
	}
}
