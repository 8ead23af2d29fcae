/*
 * Fills one row of a message list from a MessageData and sends the row's accept click on to a
 * MessageListItem_Model. Awake caches the row's child widgets by name, so it must run before
 * SetUserData. SetUserData is called with the message and the owning popup. It hides every button
 * and image, then a switch on the message type picks one setup method that sets the text and the
 * name label and turns on a button and an image. After that it applies the received state and
 * sizes the label. OnClickAccept switches on the same type to pick a model request. AcceptSuccess
 * and AcceptSuccessAfterTimeLine end in BtnDone, which marks the message read, refreshes the lobby
 * counters and swaps in the done button.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// メッセージ欄リスト1ユーザ
/// </summary>
public class MessageListItem_Controller : MonoBehaviour
{
	// 使用コンポーネント
	UISprite embeddedThumbnailSprite;
	/// <summary>
	/// Three mutually exclusive images: the sender's downloaded picture in userMaskTexture, the
	/// placeholder in userNoImageObj while it loads, and the built-in sprite in
	/// embeddedThumbnailSprite. SetUserData hides all three, SetEmbeddedThumbnail shows only the
	/// sprite, and SetFriendType shows the placeholder until LoadImageCoroutine swaps in the
	/// texture.
	/// </summary>
	UITexture userMaskTexture;
	GameObject userNoImageObj;
	UISysFontLabel2 userNameLabel;
	UISysFontLabel3 messageLabel;
	/// <summary>
	/// Action buttons; which ones are visible after SetUserData depends on the message type and on
	/// messageData.received.
	/// </summary>
	GameObject sendBtn;
	GameObject acceptBtn;
	GameObject acceptAdminBtn;
	GameObject doneBtn;
	GameObject acceptCouponBtn;
	GameObject acceptGachaSpotBtn;
	GameObject acceptGachaDigitalBtn;
	GameObject acceptSallyBtn;

	// メッセージデータ
	MessageData messageData;

	// モデル
	MessageListItem_Model model;
	
	// 親ポップアップ
	MessagePopup parentPopup;

	/// <summary>
	/// Transform.FindChild returns null for a missing child, so the two FindChild lines throw if
	/// "ranking_mask" or "ranking_noImg" is renamed in the prefab.
	/// </summary>
	void Awake()
	{
		userMaskTexture = transform.FindChild ("ranking_mask").GetComponent<UITexture>();
		embeddedThumbnailSprite = GameUtility.FindRecursively<UISprite> (transform, "Sprite (EmbeddedThumbnail)");
		userNoImageObj = transform.FindChild ("ranking_noImg").gameObject;
		userNameLabel   = GameUtility.FindRecursively<UISysFontLabel2>(transform, "Label (Id)");
		messageLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Message)");
		acceptBtn      = GameUtility.FindRecursively(transform, "Button (Accept)");
		sendBtn      = GameUtility.FindRecursively(transform, "Button (Send)");
		doneBtn        = GameUtility.FindRecursively(transform, "Button (Done)");
		acceptAdminBtn = GameUtility.FindRecursively(transform, "Button (AcceptAdmin)");
		acceptCouponBtn = GameUtility.FindRecursively(transform, "Button (AcceptCoupon)");
		acceptGachaSpotBtn = GameUtility.FindRecursively(transform, "Button (GachaSpot)");
		acceptGachaDigitalBtn = GameUtility.FindRecursively(transform, "Button (GachaDigital)");
		acceptSallyBtn = GameUtility.FindRecursively(transform, "Button (Sally)");
		// The model must sit on the same GameObject; SetGachaType and OnClickAccept call it.
		model = GetComponent<MessageListItem_Model> ();
	}
	
	void Start () 
	{

	}

	/// <summary>
	/// Called first in SetUserData so buttons turned on by an earlier call on this row do not stay
	/// visible, and again when the message is already received.
	/// </summary>
	void HideAllButton()
	{
		acceptBtn.SetActive(false);
		sendBtn.SetActive(false);
		doneBtn.SetActive(false);
		acceptAdminBtn.SetActive(false);
		acceptCouponBtn.SetActive(false);
		acceptGachaSpotBtn.SetActive(false);
		acceptGachaDigitalBtn.SetActive(false);
		acceptSallyBtn.SetActive(false);
	}

	/// <summary>
	/// ユーザデータ設定
	/// </summary>
	public void SetUserData(MessageData messageData, MessagePopup parentPopup)
	{
		// Kept so AcceptSuccess can find the confirm popup under the parent popup.
		this.parentPopup = parentPopup;
		this.messageData = messageData;
		gameObject.SetActive(true);
		userNameLabel.gameObject.SetActive(true);
		// Draws the message's own name first; many setup methods below replace messageData.name
		// and call GetResizeText again, so the later call wins.
		MessageStr.GetResizeText(userNameLabel, messageData.name, MessageStr.maxTextLengthLarge);
		
		HideAllButton ();

		userNoImageObj.SetActive (false);
		embeddedThumbnailSprite.gameObject.SetActive (false);
		userMaskTexture.gameObject.SetActive (false);

		// Read once and used only by the two friend cases, cast back to int as a format argument.
		double festivaBonusPer = DataMap.GetInstance ().GetIntData ("GameInfo", "Value", 3);

		// Types not listed reach the default branch, which clears the text and shows the done
		// button. OnClickAccept's default branch also only calls BtnDone for them.
		switch (messageData.GetMessageType ()) {
		case MessageData.MessageType.SOCIAL_ITEM_REQUEST_ACCEPT:
		case MessageData.MessageType.SOCIAL_ITEM_SEND:
			// Both the sent and the request-accepted messages use the same text and the accept
			// button. If the value read above were 10, the placeholder in the SentCoin text would
			// receive 10.
			SetFriendType(string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.SentCoin), (int)festivaBonusPer));
			acceptBtn.SetActive(true);
			break;
		case MessageData.MessageType.SOCIAL_ITEM_REQUEST:
			// A friend's request shows the send button instead of accept; OnClickAccept routes it
			// to RequestAcceptRequestSocialItem.
			SetFriendType(string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RequestedCoin), (int)festivaBonusPer));  
			sendBtn.SetActive(true);
			break;
		case MessageData.MessageType.COUPON:
			SetCouponType ();
			break;
		case MessageData.MessageType.ADMIN_FREE_COIN_SEND:
			SetAdminType (MessageStr.GetLocalizationText(MessageStr.LocalizationId.AdminRewardFreeCoin));
			break;
		case MessageData.MessageType.ADMIN_FREE_CHIP_SEND:
			SetAdminType (MessageStr.GetLocalizationText(MessageStr.LocalizationId.AdminRewardFreeChip));
			break;
		case MessageData.MessageType.ADMIN_RUBY_SEND:
			SetAdminType (MessageStr.GetLocalizationText(MessageStr.LocalizationId.AdminRewardFreeRuby));
			break;
		case MessageData.MessageType.ADMIN_FREE_ITEM_LONG_PUSH_SEND:
		case MessageData.MessageType.ADMIN_FREE_ITEM_WALL30_SEND:
		case MessageData.MessageType.ADMIN_FREE_ITEM_CHOICE_SEND:
		case MessageData.MessageType.ADMIN_FREE_ITEM_BASKET30_SEND:
		case MessageData.MessageType.ADMIN_FREE_ITEM_MAGNET_BIG_BASKET:
		case MessageData.MessageType.ADMIN_FREE_ITEM_FEVER_GAUGE:
		case MessageData.MessageType.ADMIN_FREE_ITEM_WALL_PUSH:
		case MessageData.MessageType.ADMIN_FREE_ITEM_MAGNET_CHOICE:
		case MessageData.MessageType.ADMIN_FREE_SALLY_MACHINE_GUN:
		case MessageData.MessageType.ADMIN_FREE_SALLY_SAFETY_COMBO:
		case MessageData.MessageType.ADMIN_FREE_SALLY_THUNDER_SHAKE :
		case MessageData.MessageType.ADMIN_FREE_ITEM_CANCEL_SKILL:
		case MessageData.MessageType.ADMIN_FREE_ITEM_LAZER_GUN:
			SetAdminType(MessageStr.GetLocalizationText(MessageStr.LocalizationId.AdminRewardItem));
			break;
		case MessageData.MessageType.ADMIN_GACHA_TICKET_B:
			SetTicketType();
			break;
		case MessageData.MessageType.ADMIN_INVITE_CREATE_USER_REWARD:
			SetRubyRewardType(MessageStr.GetLocalizationText(MessageStr.LocalizationId.AdminRewardNewUser));
			break;
		case MessageData.MessageType.ADMIN_DORMANT_ACCOUNT_LOGIN_REWARD:
			SetRubyRewardType(MessageStr.GetLocalizationText(MessageStr.LocalizationId.AdminRewardDormant));
			break;
		case MessageData.MessageType.SOCIAL_DORMANCY_CARE2:
			// Forces amount to 2 before SetRubyRewardType formats it into the text; the changed
			// amount stays on messageData.
			messageData.amount = 2;
			SetRubyRewardType(messageData.name);
			break;
		case MessageData.MessageType.ONLY_CLIENT_GACHA_SPOT:
		case MessageData.MessageType.ONLY_CLIENT_GACHA_DIGITAL:
			SetGachaType();
			break;
		case MessageData.MessageType.WAKEUP_ONE_REWARD:
			SetWakeUp1st ();
			break;
		case MessageData.MessageType.WAKEUP_TWO_REWARD:
			SetWakeUp2nd ();
			break;
		case MessageData.MessageType.COMEBACKE_REWARD:
			SetComebackType ();
			break;
		case MessageData.MessageType.INVITE:
		case MessageData.MessageType.INVITE_QUEST:
			SetInviteType();
			break;
		case MessageData.MessageType.DAILY_MISSION_REWARD_RUBY:
			SetDailyMissionReward();
			break;
		case MessageData.MessageType.SALLY_BATTLE_EVENT_REWARD:
			SetWinSallyReward();
			break;
		case MessageData.MessageType.DAILY_MISSION_BONUS_REWARD:
			SetDailyMissionBonusReward();
			break;
		case MessageData.MessageType.ANNIVERSARY_REWARD:
			SetAnniversaryReward();
			break;
		case MessageData.MessageType.DETECTIVESALLY_REWARD:
			SetDetectiveSallyReward();
			break;
		case MessageData.MessageType.STORY_ALBUM_ITEM_REWARD:
			SetStoryAlbumItemReward();
			break;
		case MessageData.MessageType.CHAIN_COMBO_FEVER_REWARD:
			SetAdminType(MessageStr.GetLocalizationText(MessageStr.LocalizationId.AdminRewardFreeRuby));
			break;
		case MessageData.MessageType.SALLY_GIFT_EXCHANGE_REWARD:
			// The name is replaced with localized text 474 before it is passed on as the label
			// name.
			messageData.name = MessageStr.GetLocalizationText(474, false);
			SetRubyRewardType(messageData.name);
			break;
		case MessageData.MessageType.BROWN_CONTEST_REWARD_GOLD:
			SetBrownContest(1);
			break;
		case MessageData.MessageType.BROWN_CONTEST_REWARD_SILVER:
			SetBrownContest(2);
			break;
		case MessageData.MessageType.BROWN_CONTEST_REWARD_BRONZE:
			SetBrownContest(3);
			break;
		case MessageData.MessageType.SALLY_BOSS_CLEAR_REWARD:
			SetBossClearRewardType();
			break;
		case MessageData.MessageType.CHIP_GACHA_RUBY_REWARD:
			SetSpecialGachaReward ();
			break;
		default:
			// Clears text a previous use of this row may have left behind.
			messageLabel.Text = string.Empty;
			doneBtn.SetActive (true);
			break;
		}

		//受け取り済み
		if (messageData.received)
		{
			// Runs after the switch, so a received message shows only the done button whatever
			// button its case chose.
			HideAllButton();
			doneBtn.SetActive(true);
		}

		//メッセージ欄のサイズ調整
		if(OCLocalization.Language.Jp == AppEnvironment.Instance.PlayerPref.Language ||
			MessageData.MessageType.ONLY_CLIENT_GACHA_SPOT == messageData.GetMessageType() ||
			MessageData.MessageType.ONLY_CLIENT_GACHA_DIGITAL == messageData.GetMessageType())
		{
			// Japanese, or either client gacha type, gets the smaller scale, font 16 and a width
			// cap of 220; the other branch leaves MaxWidthPixels as it is.
			messageLabel.transform.localScale = new Vector3(15, 15, 1);
			messageLabel.FontSize = 16;
			messageLabel.MaxWidthPixels = 220;
		}
		else
		{
			messageLabel.transform.localScale = new Vector3(18, 18, 1);
			messageLabel.FontSize = 18;
		}

		//メッセージが2行の場合、ユーザ名の位置を少しずらす
		if (1.9f <= messageLabel.relativeSize.y)
		{
			// relativeSize.y is about 1.0 for one line and about 2.0 for two, so 1.9 and up counts
			// as two lines and lifts the name to y 24 instead of 15.
			userNameLabel.transform.SetLocalPosY (24.0f);
		}
		else
		{
			userNameLabel.transform.SetLocalPosY (15.0f);
		}
	}
	
	/// <summary>
	/// rank is 1, 2 or 3 from the gold, silver and bronze cases and fills the placeholder of text
	/// 501. The name is replaced with text 500 and redrawn because SetUserData already drew the old
	/// name.
	/// </summary>
	void SetBrownContest(int rank)
	{
		messageData.name = MessageStr.GetLocalizationText(500, false);
		messageLabel.Text = string.Format(MessageStr.GetLocalizationText(501, false), rank);
		SetEmbeddedThumbnail (EmbeddedThumbnailType.BrownContest);
		acceptAdminBtn.SetActive (true);
		MessageStr.GetResizeText (userNameLabel, messageData.name, MessageStr.maxTextLengthLarge);
	}

	/// <summary>
	/// Same pattern as the two methods below: fixed localized name and text, a fixed sprite, the
	/// accept button, then a redraw of the replaced name.
	/// </summary>
	void SetStoryAlbumItemReward()
	{
		messageData.name = MessageStr.GetLocalizationText(447, false);
		messageLabel.Text = MessageStr.GetLocalizationText(461, false);
		SetEmbeddedThumbnail (EmbeddedThumbnailType.SallyStoryAlbum);
		acceptBtn.SetActive (true);
		MessageStr.GetResizeText (userNameLabel, messageData.name, MessageStr.maxTextLengthLarge);
	}

	void SetDetectiveSallyReward()
	{
		messageData.name = MessageStr.GetLocalizationText(421, false);
		messageLabel.Text = MessageStr.GetLocalizationText(422, false);
		SetEmbeddedThumbnail (EmbeddedThumbnailType.DetectiveSally);
		acceptBtn.SetActive (true);
		MessageStr.GetResizeText (userNameLabel, messageData.name, MessageStr.maxTextLengthLarge);
	}

	void SetAnniversaryReward()
	{
		messageData.name = MessageStr.GetLocalizationText(417, false);
		messageLabel.Text = MessageStr.GetLocalizationText(418, false);
		SetEmbeddedThumbnail (EmbeddedThumbnailType.Anniversary);
		acceptBtn.SetActive (true);
		MessageStr.GetResizeText (userNameLabel, messageData.name, MessageStr.maxTextLengthLarge);
	}

	/// <summary>
	/// userObject must be a SocialRewardMsg, otherwise the as-cast gives null and the next line
	/// throws. The count shown is 3 + 2 × missionBonusId; for bonus id 2 the text receives 7.
	/// Unlike the other reward types it shows the Sally accept button.
	/// </summary>
	void SetDailyMissionBonusReward()
	{
		SocialRewardMsg socialRewardMsg = this.messageData.userObject as SocialRewardMsg;
		int bonusId = (int)socialRewardMsg.rewardItemInfo.missionBonusId;
		messageData.name = MessageStr.GetLocalizationText(411, false);
		messageLabel.Text = string.Format(MessageStr.GetLocalizationText(412, false), ((3 + (bonusId * 2))));
		SetEmbeddedThumbnail (EmbeddedThumbnailType.WinSally01);
		acceptSallyBtn.SetActive (true);
		MessageStr.GetResizeText (userNameLabel, messageData.name, MessageStr.maxTextLengthLarge);
	}

	void SetWinSallyReward()
	{
		// The name comes from the "WinSallyKind" table entry 1 instead of a localization id.
		messageData.name = MessageStr.GetSqLiteText ("WinSallyKind", string.Empty, 1);
		messageLabel.Text = MessageStr.GetLocalizationText (MessageStr.LocalizationId.WinSallyRewardMessage1);
		SetEmbeddedThumbnail (EmbeddedThumbnailType.WinSally01);
		acceptBtn.SetActive (true);
		MessageStr.GetResizeText (userNameLabel, messageData.name, MessageStr.maxTextLengthLarge);
	}

	void SetDailyMissionReward()
	{
		messageData.name = MessageStr.GetLocalizationText (MessageStr.LocalizationId.MailNameDailyMission);
		// The ruby count in the text is the constant 2, not messageData.amount.
		messageLabel.Text = string.Format(MessageStr.GetLocalizationText (MessageStr.LocalizationId.RecieveAdminRewardFreeRuby), 2);
		SetEmbeddedThumbnail (EmbeddedThumbnailType.EdwardEnjoy);
		acceptBtn.SetActive (true);
		MessageStr.GetResizeText (userNameLabel, messageData.name, MessageStr.maxTextLengthLarge);

	}

	/// <summary>
	/// Leaves messageData.name unchanged, so the label keeps the sender name from the message;
	/// SetWakeUp2nd does the same.
	/// </summary>
	void SetWakeUp1st()
	{
		messageLabel.Text = MessageStr.GetLocalizationText (MessageStr.LocalizationId.MailTextWakeUp);
		SetEmbeddedThumbnail (EmbeddedThumbnailType.SallyEdwardSleeping);
		acceptBtn.SetActive (true);
		MessageStr.GetResizeText (userNameLabel, messageData.name, MessageStr.maxTextLengthLarge);
	}

	void SetWakeUp2nd()
	{
		messageLabel.Text = MessageStr.GetLocalizationText (MessageStr.LocalizationId.MailTextComeback);
		SetEmbeddedThumbnail (EmbeddedThumbnailType.SallyEdwardGiftbox);
		acceptBtn.SetActive (true);
		MessageStr.GetResizeText (userNameLabel, messageData.name, MessageStr.maxTextLengthLarge);
	}

	void SetComebackType()
	{
		// Only the first reward item is shown, so rewardItems must hold at least one entry or
		// indexing throws. Its id becomes a goods name and its amount the count in the welcome
		// text.
		SocialRewardMsg socialRewardMsg = this.messageData.userObject as SocialRewardMsg;
		string itemName = MessageStr.GetGoodsName ((SolreVel.EItemNum)socialRewardMsg.rewardItemInfo.rewardItems [0].itemId, false);
		int itemNum = socialRewardMsg.rewardItemInfo.rewardItems [0].amount;
		messageData.name = MessageStr.GetLocalizationText(MessageStr.LocalizationId.MailNameWelcome);
		messageLabel.Text = string.Format(MessageStr.GetLocalizationText (MessageStr.LocalizationId.MailTextWelcome), itemName, itemNum);
		SetEmbeddedThumbnail (EmbeddedThumbnailType.SallyEdwardGiftbox);
		acceptBtn.SetActive (true);
		MessageStr.GetResizeText (userNameLabel, messageData.name, MessageStr.maxTextLengthLarge);
	}

	void SetInviteType()
	{
		messageData.name = MessageStr.GetLocalizationText (MessageStr.LocalizationId.MailNameInvite);
		messageLabel.Text = MessageStr.GetLocalizationText (MessageStr.LocalizationId.MailTextInvite);
		SetEmbeddedThumbnail (EmbeddedThumbnailType.SallyEdwardHug);
		acceptBtn.SetActive (true);
		MessageStr.GetResizeText (userNameLabel, messageData.name, MessageStr.maxTextLengthLarge);
	}

	/// <summary>
	/// Each member's ToString() is used as the sprite name, so renaming a member requires a sprite
	/// of the new name in the atlas.
	/// </summary>
	enum EmbeddedThumbnailType
	{
		GachaSpot,
		GachaDigital,
		RubyReward,
		Admin,
		Coupon,
		SallyEdwardGiftbox,
		SallyEdwardSleeping,
		SallyEdwardHug,
		EdwardEnjoy,
		WinSally01,
		Anniversary,
		DetectiveSally,
		SallyStoryAlbum,
		BrownContest
	}

	/// <summary>
	/// Hides the other two image objects, so the placeholder or a loaded sender picture never shows
	/// together with the sprite. MakePixelPerfect resizes the widget to the new sprite's size.
	/// </summary>
	void SetEmbeddedThumbnail(EmbeddedThumbnailType type)
	{
		userNoImageObj.SetActive (false);
		userMaskTexture.gameObject.SetActive (false);
		embeddedThumbnailSprite.gameObject.SetActive (true);
		embeddedThumbnailSprite.spriteName = type.ToString ();
		embeddedThumbnailSprite.MakePixelPerfect ();
	}

	/// <summary>
	/// ガチャタイプ初期化
	/// </summary>
	void SetGachaType()
	{
		// The itemYn flag picks the digital or the spot button and sprite; OnClickAccept instead
		// branches on the message type for these two cases.
		GachaRewardMsg gachaRewardMsg = messageData.userObject as GachaRewardMsg;
		messageLabel.Text = model.GetGachaRewardText(gachaRewardMsg);
		if (gachaRewardMsg.itemYn)
		{
			acceptGachaDigitalBtn.SetActive(true);
			SetEmbeddedThumbnail(EmbeddedThumbnailType.GachaDigital);
		}
		else
		{
			acceptGachaSpotBtn.SetActive(true);
			SetEmbeddedThumbnail(EmbeddedThumbnailType.GachaSpot);
		}

		MessageStr.GetResizeText (userNameLabel, messageData.name, MessageStr.maxTextLengthLarge);
	}
	
	/// <summary>
	/// 運営ボーナスタイプ初期化
	/// </summary>
	void SetAdminType(string text)
	{
		messageLabel.Text = text;
		acceptAdminBtn.SetActive(true);
		SetEmbeddedThumbnail(EmbeddedThumbnailType.Admin);
		string str = MessageStr.GetCharNameStr (SolreVel.GameID.Brown, 1);
		MessageStr.GetResizeText (userNameLabel, str, MessageStr.maxTextLengthLarge);
	}

	/// <summary>
	/// The caller supplies the displayed name separately; the text always formats
	/// messageData.amount into AdminRewardText.
	/// </summary>
	void SetRubyRewardType(string name)
	{
		messageLabel.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.AdminRewardText), this.messageData.amount);
		acceptAdminBtn.SetActive(true);
		SetEmbeddedThumbnail(EmbeddedThumbnailType.RubyReward);
		MessageStr.GetResizeText(userNameLabel, name, MessageStr.maxTextLengthLarge);
	}
	
	/// <summary>
	/// クーポンタイプ初期化
	/// </summary>
	void SetCouponType()
	{
		// userObject must be a UserCoupon; its remaining days fill the CouponExpire text.
		UserCoupon userCoupon = messageData.userObject as UserCoupon;
		messageLabel.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.CouponExpire), userCoupon.GetExpireDays());
		acceptCouponBtn.SetActive(true);
		SetEmbeddedThumbnail(EmbeddedThumbnailType.Coupon);
		MessageStr.GetResizeText (userNameLabel, messageData.name, MessageStr.maxTextLengthLarge);
	}

	/// <summary>
	/// ブラウン管チケット初期化
	/// </summary>
	void SetTicketType()
	{
		messageData.name = MessageStr.GetCharNameStr (SolreVel.GameID.Brown, 1);
		messageLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.GotchaTicketB);
		acceptAdminBtn.SetActive(true);
		SetEmbeddedThumbnail(EmbeddedThumbnailType.Admin);
		MessageStr.GetResizeText (userNameLabel, messageData.name, MessageStr.maxTextLengthLarge);
	}
	
	/// <summary>
	/// ともだちタイプ初期化
	/// </summary>
	void SetFriendType(string text)
	{
		messageLabel.Text = text;
		userNoImageObj.SetActive (true);
		StartCoroutine (LoadImageCoroutine ());
	}

	/// <summary>
	/// Same text, button and sprite as SetRubyRewardType, with the name taken from localized text
	/// 541; SetSpecialGachaReward below uses 540.
	/// </summary>
	void SetBossClearRewardType()
	{
		messageLabel.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.AdminRewardText), this.messageData.amount);
		acceptAdminBtn.SetActive(true);
		SetEmbeddedThumbnail(EmbeddedThumbnailType.RubyReward);
		MessageStr.GetResizeText(userNameLabel, MessageStr.GetLocalizationText(541, false), MessageStr.maxTextLengthLarge);
	}

	void SetSpecialGachaReward()
	{
		messageLabel.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.AdminRewardText), this.messageData.amount);
		acceptAdminBtn.SetActive(true);
		SetEmbeddedThumbnail(EmbeddedThumbnailType.RubyReward);
		MessageStr.GetResizeText(userNameLabel, MessageStr.GetLocalizationText(540, false), MessageStr.maxTextLengthLarge);
	}

	/// <summary>
	/// Polls once per frame until ImageURLManager reports the sender's image loaded. Unity stops
	/// the coroutine if the row's GameObject is deactivated, so the swap then never happens.
	/// </summary>
	IEnumerator LoadImageCoroutine()
	{
		// 画像URLサーバーから画像が届けられるまで待機
		while(!ImageURLManager.Instance.IsLoaded(messageData.senderId.ToString()))
		{
			yield return null;
		}
		userNoImageObj.SetActive (false);
		userMaskTexture.gameObject.SetActive (true);
		userMaskTexture.material = ImageURLManager.Instance.GetUserMaterial (messageData.senderId.ToString());
	}

	/// <summary>
	/// 受け取り完了
	/// </summary>
	public void BtnDone()
	{
		// Runs before the null check, so the message is marked read even when the method returns
		// early.
		ResetMessageNum();
		if (acceptBtn == null)
		{
			// なにもアイテムをもらっていないメッセージは通る
			return;
		}

		// Marks the data received so a later SetUserData with the same object shows only the done
		// button.
		messageData.received = true;

		// Turns off the same buttons as HideAllButton, but shows done in between instead of after.
		acceptBtn.SetActive(false);
		sendBtn.SetActive(false);
		acceptAdminBtn.SetActive(false);
		doneBtn.SetActive(true);
		acceptCouponBtn.SetActive (false);
		acceptGachaSpotBtn.SetActive (false);
		acceptGachaDigitalBtn.SetActive (false);
		acceptSallyBtn.SetActive (false);
	}

	/// <summary>
	/// Reports the message as read, then refreshes the lobby's new-message count if the GameLobby
	/// scene object and its GameLobby_Main are found. The global button counter is reset in every
	/// case.
	/// </summary>
	void ResetMessageNum()
	{
		GlobalService.Instance.GameMessage.ReadOneMessage(this.messageData);
		GameObject go = GameObject.Find(SolreVel.SceneName.GameLobby.ToString());
		if (null != go)
		{
			GameLobby_Main main = GameUtility.FindRecursively<GameLobby_Main>(go, "GameLobby_Main");

			if (main != null)
			{
				main.SetNewMessageNum();
			}
		}
		GlobalBtnManager.Instance.ResetNum();
	}
	
	/// <summary>
	/// 承諾成功
	/// </summary>
	public void AcceptSuccess(string text)
	{
		// A null or empty text skips the confirm popup, but the row is still marked done.
		if(!string.IsNullOrEmpty (text))
		{
			// Needs parentPopup, so SetUserData must have run before this call.
			MessageConfirmPopup confirmPopup = GameUtility.FindRecursively<MessageConfirmPopup>(this.parentPopup.gameObject,"Panel (ConfirmPopup)");
			confirmPopup.Open(text);
		}
		
		BtnDone();
	}

	/// <summary>
	/// Same flow as AcceptSuccess, but opens the popup's share variant with the timeline
	/// description and type.
	/// </summary>
	public void AcceptSuccessAfterTimeLine(string text, string timelineDesc, OCSendTimeLineShare.TimeLineType timeLineType)
	{
		if(!string.IsNullOrEmpty (text))
		{
			MessageConfirmPopup confirmPopup = GameUtility.FindRecursively<MessageConfirmPopup>(this.parentPopup.gameObject,"Panel (ConfirmPopup)");
			confirmPopup.OpenShare(text, timelineDesc, timeLineType);
		}
		
		BtnDone();
	}

	/// <summary>
	/// 受諾が押された時
	/// </summary>
	void OnClickAccept()
	{
		// Plays the click sound before any branch, including the default.
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		// This list must be kept in step with SetUserData's switch: a type handled there but
		// missing here only reaches BtnDone, and no request is sent. The two client gacha types
		// differ here: spot opens a popup, while digital sends a request.
		switch (this.messageData.GetMessageType())
		{
		case MessageData.MessageType.COUPON: // クーポン
			model.OpenNoBillingCouponPopup(this.messageData); 
			break;
		case MessageData.MessageType.ONLY_CLIENT_GACHA_SPOT: // ガチャ景品
			model.OpenGachaRewardPopup(this.messageData); 
			break;
		case MessageData.MessageType.SOCIAL_ITEM_REQUEST_ACCEPT: // アイテムをもらったフレンドからのメッセージ
			model.RequestReceiveRequestAcceptedSocialItem(this.messageData);
			break;
		case MessageData.MessageType.SOCIAL_ITEM_SEND: // アイテムのプレゼント
			model.RequestReceiveSocialItem(this.messageData);
			break;
		case MessageData.MessageType.SOCIAL_ITEM_REQUEST: // フレンドからのアイテムお願い
			model.RequestAcceptRequestSocialItem(this.messageData);
			break;
		case MessageData.MessageType.ADMIN_DORMANT_ACCOUNT_LOGIN_REWARD:
		case MessageData.MessageType.DAILY_MISSION_REWARD_RUBY:
		case MessageData.MessageType.SOCIAL_DORMANCY_CARE2:
		case MessageData.MessageType.ADMIN_FREE_COIN_SEND: // コイン
		case MessageData.MessageType.ADMIN_FREE_CHIP_SEND: // チップ
		case MessageData.MessageType.ADMIN_FREE_ITEM_LONG_PUSH_SEND: // ロングプッシュ
		case MessageData.MessageType.ADMIN_FREE_ITEM_WALL30_SEND: // ウォール３０
		case MessageData.MessageType.ADMIN_RUBY_SEND: // ルビー
		case MessageData.MessageType.ADMIN_GACHA_TICKET_B: // ガチャチケット
		case MessageData.MessageType.ADMIN_FREE_ITEM_CHOICE_SEND: // ピンポイントルーレット
		case MessageData.MessageType.ADMIN_FREE_ITEM_BASKET30_SEND: // バスケット３０
		case MessageData.MessageType.ADMIN_INVITE_CREATE_USER_REWARD:
		case MessageData.MessageType.ADMIN_FREE_ITEM_MAGNET_BIG_BASKET:
		case MessageData.MessageType.ADMIN_FREE_ITEM_FEVER_GAUGE:
		case MessageData.MessageType.ADMIN_FREE_ITEM_WALL_PUSH:
		case MessageData.MessageType.ADMIN_FREE_ITEM_MAGNET_CHOICE:
		case MessageData.MessageType.ADMIN_FREE_SALLY_MACHINE_GUN:
		case MessageData.MessageType.ADMIN_FREE_SALLY_SAFETY_COMBO:
		case MessageData.MessageType.ADMIN_FREE_SALLY_THUNDER_SHAKE :
		case MessageData.MessageType.ADMIN_FREE_ITEM_CANCEL_SKILL:
		case MessageData.MessageType.ADMIN_FREE_ITEM_LAZER_GUN:
			// Except for the default branch, no case here calls BtnDone; the row keeps its accept
			// button until AcceptSuccess or AcceptSuccessAfterTimeLine is called.
			model.RequestReceiveItemAdminMessage(messageData); break;
		case MessageData.MessageType.ONLY_CLIENT_GACHA_DIGITAL: // テキスト
			model.RequestReceiveGachaRewardItem(messageData); break;
		case MessageData.MessageType.ANNIVERSARY_REWARD:
		case MessageData.MessageType.COMEBACKE_REWARD:
		case MessageData.MessageType.WAKEUP_ONE_REWARD:
		case MessageData.MessageType.WAKEUP_TWO_REWARD:
		case MessageData.MessageType.SALLY_BATTLE_EVENT_REWARD:
		case MessageData.MessageType.DETECTIVESALLY_REWARD:
		case MessageData.MessageType.STORY_ALBUM_ITEM_REWARD:
		case MessageData.MessageType.DAILY_MISSION_BONUS_REWARD:
		case MessageData.MessageType.INVITE:
		case MessageData.MessageType.INVITE_QUEST:
		case MessageData.MessageType.CHAIN_COMBO_FEVER_REWARD:
		case MessageData.MessageType.SALLY_GIFT_EXCHANGE_REWARD: 
		case MessageData.MessageType.BROWN_CONTEST_REWARD_GOLD:
		case MessageData.MessageType.BROWN_CONTEST_REWARD_SILVER:
		case MessageData.MessageType.BROWN_CONTEST_REWARD_BRONZE:
		case MessageData.MessageType.SALLY_BOSS_CLEAR_REWARD:
		case MessageData.MessageType.CHIP_GACHA_RUBY_REWARD:
			model.RequestReceiveRewardItem (this.messageData);
			break;
		default:
			BtnDone();
			break;
		}
	}
}
