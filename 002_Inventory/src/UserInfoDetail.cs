/*
 * Fills one user card in a lobby list: either a blank invite slot through SetEmptyUserData, or a
 * player's or friend's details through SetUserData, which Refresh repeats with the stored entry.
 * Every fill starts with ResetUI, which hides the optional child objects and restores the default
 * button sprites. The fill then turns on only the parts that fit the entry: own card, sleeping
 * friend, friend awaiting wake-up, event character or ordinary friend. The friendData field is
 * shared state that coroutines and click handlers read after the fill, and LoadImageCoroutine
 * compares against it so a late thumbnail is dropped once the card holds another entry. Child
 * objects are found by name under the card, so the prefab's object names must match the strings
 * used here.
 */
using UnityEngine;
using System.Collections;
using System;

public class UserInfoDetail : MonoBehaviour
{
	/// <summary>
	/// Length limit passed to MessageStr.GetResizeText for both name labels.
	/// </summary>
	const int NameMaxLength = 10;
	
	/// <summary>
	/// Coin buttons found once in SetUILink. ResetUI hides both and re-enables their colliders, and
	/// SetUserStateFriend then shows exactly one of them depending on sendHelper.
	/// </summary>
	GameObject sendBtnObj = null;
	GameObject remainBtnObj = null;

	/// <summary>
	/// Entry currently shown, or null after SetEmptyUserData. Code that runs later, such as the
	/// record request callback and the cool-time coroutine, reads the value held at that moment
	/// rather than at the moment it started.
	/// </summary>
	FriendDataBase friendData = null;
	/// <summary>
	/// Cached in SetUILink and kept hidden until a user image or the invite material is assigned.
	/// </summary>
	UITexture thumbnailTexture = null;

	//==========================================
	// セットアップ
	//==========================================
	void Awake()
	{
		// Links are resolved in Awake so that sendBtnObj, remainBtnObj and thumbnailTexture are
		// set before SetUserData or SetEmptyUserData use them without null checks.
		SetUILink();
	}

	// Prefab参照取得
	void SetUILink()
	{
		// ResetUI only toggles the InviteFriendDesc object, so the texts written here stay in
		// place across every later fill.
		OnLocalization();

		thumbnailTexture	= GameUtility.FindRecursively<UITexture>(transform, "Texture (Thumbnail)");
		thumbnailTexture.gameObject.SetActive(false);
		sendBtnObj = GameUtility.FindRecursively(gameObject, "Button (Send)");
		remainBtnObj = GameUtility.FindRecursively(gameObject, "Button (Remain)");
	}

	void OnLocalization()
	{
		// Each of the two lines has a body label and a shadow label that get the same localized
		// string. With the Jp language, all four labels get AddLocalPos(0f, 1f), so body and
		// shadow keep their relative offset.
		var inviteFriendDescObj = GameUtility.FindRecursively(gameObject, "InviteFriendDesc");

		// 文言１ 本体
		{
			UISysFontLabel3 descLabel = inviteFriendDescObj.transform.FindChild("LabelSys1").GetComponent<UISysFontLabel3>();
			descLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.FriendInviteAndReward1);
			if(AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp)
			{
				descLabel.transform.AddLocalPos(0f, 1f);
			}
		}
		// 文言１影
		{
			UISysFontLabel3 descLabel = inviteFriendDescObj.transform.FindChild("LabelSys1Shadow").GetComponent<UISysFontLabel3>();
			descLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.FriendInviteAndReward1);
			if(AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp)
			{
				descLabel.transform.AddLocalPos(0f, 1f);
			}
		}

		// 文言２ 本体
		{
			UISysFontLabel3 descLabel = inviteFriendDescObj.transform.FindChild("LabelSys2").GetComponent<UISysFontLabel3>();
			descLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.FriendInviteAndReward2);
			if(AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp)
			{
				descLabel.transform.AddLocalPos(0f, 1f);
			}
		}

		// 文言２影
		{
			UISysFontLabel3 descLabel = inviteFriendDescObj.transform.FindChild("LabelSys2Shadow").GetComponent<UISysFontLabel3>();
			descLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.FriendInviteAndReward2);
			if(AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp)
			{
				descLabel.transform.AddLocalPos(0f, 1f);
			}
		}
	}

	// コメント設定
	void SetChat(FriendDataBase rankingFriendData)
	{
		// The own card, matched by memberNo against the logged-in player, shows the SimplyChat
		// panel with the message in its help label; other users get SimplyComment. An empty
		// message, or the literal text "null", counts as no message: the own card then shows
		// DefaultUserMessage, and others show an empty comment.
		if(rankingFriendData.memberNo.Equals(GlobalService.Instance.Player.MemberNo) == true)
		{
			var chatObj = GameUtility.FindRecursively(transform, "SimplyChat");
			chatObj.SetActive(true);
			transform.FindChild("SimplyComment").gameObject.SetActive(false);

			// The chat input's own Label is hidden, so only the Labelsys help label shows the
			// text.
			UILabel textLabel = chatObj.transform.FindChild("Input").FindChild("Label").GetComponent<UILabel>();
			textLabel.gameObject.SetActive(false);

			UISysFontLabel3 help = GameUtility.FindRecursively<UISysFontLabel3>(chatObj, "Labelsys");
			help.gameObject.SetActive(true);
			if(string.IsNullOrEmpty(rankingFriendData.msg) == true || rankingFriendData.msg.Equals("null") == true)
			{
				help.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.DefaultUserMessage);
			}
			else
			{
				help.Text = rankingFriendData.msg;
			}
		}
		else
		{
			transform.FindChild("SimplyChat").gameObject.SetActive(false);
			var commentObj = transform.FindChild("SimplyComment").gameObject;
			commentObj.SetActive(true);
			
			UISysFontLabel2 commentLabel = commentObj.transform.FindChild("Label").GetComponent<UISysFontLabel2>();

			commentLabel.IsMultiLine = true;
			
			if(string.IsNullOrEmpty(rankingFriendData.msg) == true || rankingFriendData.msg.Equals("null") == true)
			{
				commentLabel.Text = string.Empty;
			}
			else
			{
				// A real message gets a trailing newline for the multi-line label.
				commentLabel.Text = rankingFriendData.msg + "\n";
			}

			// 挨拶状態だった場合にはメッセージ欄にヘルプ出す
			if(rankingFriendData.userStatus.userStatus == FriendDataBase.UserDormancyType.SOCIAL_DORMANCY)
			{
				// For SOCIAL_DORMANCY and SOCIAL_REQREINTERANCE friends, the status help text
				// replaces the message set above. Only one of the two checks can match, since both
				// compare the same field.
				commentLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.SocialFriendSleepingDesc);
			}
			if(rankingFriendData.userStatus.userStatus == FriendDataBase.UserDormancyType.SOCIAL_REQREINTERANCE)
			{
				commentLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.SocialFriendWakeupDesc);
			}
		}
	}
	
	// ミッション獲得報酬表示
	void SetDailyMissionPoint()
	{
		// デイリーミッション獲得ポイント
		var pointObj = GameUtility.FindRecursively(transform, "Point");
		// ResetUI hides Point, and this method shows it again. It is reached for the own card, for
		// event characters and for non-dormant ordinary friends.
		pointObj.SetActive(true);

		// Zero or negative coins show "NO COINS" at scale 32. Positive values use the N0 format at
		// scale 42; for example, 12345 becomes "12,345" in a culture that uses commas.
		int point = friendData.dailyMissionCoin;
		UILabel countLabel = GameUtility.FindRecursively<UILabel>(gameObject, "Point/Label (Point)");
		if(point <= 0)
		{
			countLabel.text = "NO COINS";

			countLabel.transform.localScale = new Vector3(32.0f, 32.0f, 1.0f);
		}
		else
		{
			countLabel.text = point.ToString("N0");

			countLabel.transform.localScale = new Vector3(42.0f, 42.0f, 1.0f);
		}

		// sallyCharacter entries get a tinted count, and all others get white.
		if(friendData.sallyCharacter == true)
		{
			// 特別価格
			countLabel.color = new Color(1.0f, 0.98039215686f, 0.47843137254f);
		}
		else
		{
			// 通常
			countLabel.color = new Color(1.0f, 1.0f, 1.0f);
		}

		// 自分の時だけミッション達成数は不明なのでローディングにしとく
		if(friendData.memberNo.Equals(GlobalService.Instance.Player.MemberNo) == true)
		{
			// Only the own card waits for mission data. While CharacterDailyMission is still null,
			// the loading animation overwrites the count written above.
			if(LineMissionManager.Instance.CharacterDailyMission == null)
			{
				// The loop runs until the data arrives, so it is stopped before a restart to avoid
				// two loops writing to the same label.
				GameUtility.StopSafeCoroutine(this, "LoadingTextAniCoroutine");
				GameUtility.StartSafeCoroutine(this, "LoadingTextAniCoroutine");
			}
		}
	}
	// ミッション獲得報酬のローディングテキスト表示
	IEnumerator LoadingTextAniCoroutine()
	{
		// The label is looked up once, and the loop only rewrites its text.
		UILabel label = GameUtility.FindRecursively<UILabel>(gameObject, "Point/Label (Point)");
		// Loop cycling through four frames at 0.3 s each, 1.2 s per cycle; it ends when the
		// mission data arrives, when the coroutine is stopped or when the object is disabled.
		while(LineMissionManager.Instance.CharacterDailyMission == null)
		{
			label.text = "LOADING";
			yield return new WaitForSeconds(0.3f);
			label.text = "LOADING.";
			yield return new WaitForSeconds(0.3f);
			label.text = "LOADING..";
			yield return new WaitForSeconds(0.3f);
			label.text = "LOADING...";
			yield return new WaitForSeconds(0.3f);
		}
		// Once the data is present, the loop exits and SetDailyMissionPoint redraws the count.
		// Because CharacterDailyMission is no longer null, that call does not start this coroutine
		// again.
		SetDailyMissionPoint();
	}

	/// <summary>
	/// Brings the card to a neutral state before every fill, so a reused card shows nothing of its
	/// previous entry. The loading coroutine is stopped first so it cannot write to the point label
	/// later, and the optional parts are hidden. Both coin buttons are hidden with their colliders
	/// on, and the button sprites return to the default on/off coin pair. Callers then turn on only
	/// what their case needs.
	/// </summary>
	void ResetUI()
	{
		// 共通初期化処理
		GameUtility.StopSafeCoroutine(this, "LoadingTextAniCoroutine");
		GameUtility.FindRecursively(transform, "Sprite (NoThumbnail)").SetActive(true);
		GameUtility.FindRecursively(transform, "BackBoard/OnlyUser").SetActive(false);
		GameUtility.FindRecursively(transform, "BackBoard/OnlyFriend").SetActive(false);
		GameUtility.FindRecursively(transform, "BackBoard/OnlyLineChar").SetActive(false);

		GameUtility.FindRecursively(transform, "Button (WinSally)").SetActive(false);
		GameUtility.FindRecursively(transform, "Sprite (LineFriend)").SetActive(false);

		sendBtnObj.SetActive(false);
		// The collider is turned back on together with the hide, so the next fill that shows this
		// button gets it clickable.
		sendBtnObj.GetComponent<BoxCollider>().enabled = true;

		remainBtnObj.SetActive(false);
		remainBtnObj.GetComponent<BoxCollider>().enabled = true;

		GameUtility.FindRecursively(transform, "SimplyComment").SetActive(false);
		GameUtility.FindRecursively(transform, "SimplyChat").SetActive(false);
		GameUtility.FindRecursively(transform, "RemainTime").SetActive(false);
		GameUtility.FindRecursively(transform, "Point").SetActive(false);

		GameUtility.FindRecursively(gameObject, "Sprite (Plus)").SetActive(false);
		GameUtility.FindRecursively(transform, "InviteFriendDesc").SetActive(false);

		GameUtility.FindRecursively(transform, "DormantAccount").SetActive(false);
		GameUtility.FindRecursively(transform, "Point").SetActive(false);

		{
			var sendableSprite = GameUtility.FindRecursively<UISprite>(sendBtnObj, "Background");
			var validSprite = GameUtility.FindRecursively<UISprite>(remainBtnObj, "Background");

			// Defaults are coin on for send and coin off for remain. MakePixelPerfect sizes each
			// sprite to its image. SetDormantAccountCare and SetLeonardCollectionReward may
			// replace the send sprite later in the fill.
			sendableSprite.spriteName = "index_icon_coin_on";
			sendableSprite.MakePixelPerfect();

			validSprite.spriteName = "index_icon_coin_off";
			validSprite.MakePixelPerfect();
		}

		// 挨拶あげるボタン初期化
		GameUtility.FindRecursively(transform, "Button (WakeUp)").SetActive(false);
		// Gift box and balloon are turned back on because SetUserStateReqreinterance hides them.
		// The WakeUp button itself stays hidden until a sleeping state shows it.
		GameUtility.FindRecursively(transform, "Button (WakeUp)/Sprite (GiftBox)").SetActive(true);
		GameUtility.FindRecursively(transform, "Button (WakeUp)/Balloon").SetActive(true);
		// 居眠り初期化
		GameUtility.FindRecursively(transform, "Sleeping").SetActive(false);
		// 挨拶あげるボタンのクールタイム表示初期化
		GameUtility.FindRecursively(transform, "Button (WakeUp)/Label (Cooltime)").SetActive(false);

		// 直前プレイステージ初期表示
		var lastPlayStage = GameUtility.FindRecursively(transform, "LastPlayStage");
		// Every stage thumbnail under LastPlayStage is hidden, so SetLastPlayStage can enable
		// exactly one.
		for(int i = 0; i < lastPlayStage.transform.childCount; i++)
		{
			var childObj = lastPlayStage.transform.GetChild(i);
			childObj.gameObject.SetActive(false);
		}

		// レオナルドのコレクション報酬アイコン初期化

		var sendableBtn = GameUtility.FindRecursively<UISprite>(sendBtnObj, "Background");
		// The send sprite is set a second time through GameUtility.SetSpriteProperty, the same
		// helper SetLeonardCollectionReward uses to swap it.
		GameUtility.SetSpriteProperty(sendableBtn, "index_icon_coin_on");
	}

	// 空ユーザー情報を代入
	public void SetEmptyUserData()
	{
		// 初期化とボタン無効
		ResetUI();

		// Clearing friendData marks the slot as empty. A LoadImageCoroutine still waiting for the
		// former entry sees the change and stops without assigning the image.
		friendData = null;
		var frameAnchor = GameUtility.FindRecursively(transform, "FrameAnchor");
		// Any decoration frame left by a previous entry is released. The card's own collider is
		// disabled so the empty slot takes no taps on the card body.
		GameLobby_Main.Instance.ReleaseThumbnailFrameFromParent(frameAnchor);
		transform.collider.enabled = false;
		
		// ユーザーID
		UISysFontLabel3 idLabel = GameUtility.FindRecursively<UISysFontLabel3>(gameObject, "UserId/Label (Id)");
		UISysFontLabel3 shadowLabel = GameUtility.FindRecursively<UISysFontLabel3>(gameObject, "UserId/Label (IdShadow)");
		// ユーザIDのラベルを非表示
		idLabel.gameObject.SetActive(false);
		shadowLabel.gameObject.SetActive(false);

		GameUtility.FindRecursively(transform, "InviteFriendDesc").SetActive(true);
		GameUtility.FindRecursively(transform, "BackBoard/OnlyFriend").SetActive(true);
		GameUtility.FindRecursively(gameObject, "Sprite (Plus)").SetActive(true);

		thumbnailTexture.gameObject.SetActive(true);

		// Guest mode uses GetLineMaterial, and other players use the invite material. If the
		// lookup returns null, the texture keeps whatever material it already had.
		Material inviteMaterial = AppEnvironment.Instance.IsGuestMode() ? ImageURLManager.Instance.GetLineMaterial() : ImageURLManager.Instance.GetInviteMaterial();
		if(inviteMaterial != null)
		{
			thumbnailTexture.material = inviteMaterial;
		}
	}

	// データを再度初期化
	public void Refresh()
	{
		// Re-runs SetUserData with the stored entry. WakeUpCooltimeAnimationCoroutine calls it
		// after changing the entry's status.
		OcDebug.LogWarning("Refresh = " + friendData.name);
		SetUserData(friendData);
	}

	// ユーザー情報を代入
	public void SetUserData(FriendDataBase friendData)
	{
		// 初期化とボタン無効
		ResetUI();

		// Stored before the helpers run, because SetDailyMissionPoint, SetLastPlayStage,
		// SetFrameSprite and the state methods read the field rather than a parameter.
		this.friendData = friendData;
		transform.collider.enabled = true;

		// ユーザー情報を送るボタンオブジェクトに代入
		GameLobbyRankListItemSendButton myButton = transform.GetComponent<GameLobbyRankListItemSendButton>();
		// The GameLobbyRankListItemSendButton component on this card is given the same entry.
		myButton.FriendData = friendData;

		// フレンド時のコメント整形
		SetChat(friendData);

		// ユーザーID
		UISysFontLabel3 idLabel = GameUtility.FindRecursively<UISysFontLabel3>(gameObject, "UserId/Label (Id)");
		UISysFontLabel3 shadowLabel = GameUtility.FindRecursively<UISysFontLabel3>(gameObject, "UserId/Label (IdShadow)");
		// ユーザIDのラベルを表示
		idLabel.gameObject.SetActive(true);
		shadowLabel.gameObject.SetActive(true);
		
		// Both name labels get the same text, with NameMaxLength passed as the limit.
		MessageStr.GetResizeText(idLabel, friendData.name, NameMaxLength);
		MessageStr.GetResizeText(shadowLabel, friendData.name, NameMaxLength);
		
		// 種別文字を描画するスプライト
		if(friendData.memberNo.Equals(GlobalService.Instance.Player.MemberNo) == true)		// 自分
		{
			// The own card uses the OnlyUser board and light text with a dark shadow, and it
			// always shows daily mission points.
			GameUtility.FindRecursively(gameObject, "BackBoard/OnlyUser").SetActive(true);
			idLabel.color = new Color32(255, 255, 255, 255);
			shadowLabel.color = new Color32(53, 21, 21, 141);
			SetDailyMissionPoint();
		}
		else		// LINEフレンド時
		{
			// Other users get dark text with a light shadow and the OnlyFriend board. One state
			// method is then picked in this order: sleeping, awaiting wake-up, event character,
			// ordinary friend. So a SOCIAL_DORMANCY friend shows as sleeping even when
			// sallyCharacter is set.
			idLabel.color = new Color32(60, 24, 6, 255);
			shadowLabel.color = new Color32(255, 255, 255, 140);

			GameUtility.FindRecursively(transform, "BackBoard/OnlyFriend").SetActive(true);

			// 挨拶状態だったら上書き
			if(friendData.userStatus.userStatus == FriendDataBase.UserDormancyType.SOCIAL_DORMANCY)
			{
				SetUserStateDormancy();
			}
			else if(friendData.userStatus.userStatus == FriendDataBase.UserDormancyType.SOCIAL_REQREINTERANCE)
			{
				SetUserStateReqreinterance();
			}
			else if(friendData.sallyCharacter == true)
			{
				SetUserStateWinSally();
			}
			else
			{
				SetUserStateFriend();
			}
		}

		// 直前プレイステージ
		SetLastPlayStage();

		// フレームスプライト同期
		SetFrameSprite();

		// レオナルドのコレクション報酬取得済みチェック
		SetLeonardCollectionReward();

		// The image load is started last. It hides the thumbnail until this entry's image is
		// ready.
		GameUtility.StartSafeCoroutine(this, LoadImageCoroutine());
	}

	// レオナルドのコレクション報酬マーク表示
	void SetLeonardCollectionReward()
	{
		// When the collection for that game ID is complete, the send button switches to the coin2
		// sprite. This overrides both the ResetUI default and the ruby sprite from
		// SetDormantAccountCare, which run earlier in SetUserData.
		if(GlobalService.Instance.Collection.IsCompleteCollection(SolreVel.GameID.Leonard, 0)){
			var sprite = GameUtility.FindRecursively<UISprite>(sendBtnObj, "Background");
			GameUtility.SetSpriteProperty(sprite, "index_icon_coin2_on");
		}
	}

	// フレームスプライト設定
	void SetFrameSprite()
	{
		var frameAnchor = GameUtility.FindRecursively(transform, "FrameAnchor");
		// The old frame is released before a new one is spawned, so a reused card never holds two
		// frames. A null spawn for the item ID leaves the anchor empty.
		GameLobby_Main.Instance.ReleaseThumbnailFrameFromParent(frameAnchor);

		// 装飾を着脱
		var frame = GameLobby_Main.Instance.SpawnThumbnailFrame(friendData.frameItemId);
		if(frame != null){
			GameUtility.AddChild(frameAnchor, frame);
		}
	}

	// 非表示になったら装飾も消す
	void OnDisable()
	{
		// Releasing here returns the frame even when the card is never filled again.
		var frameAnchor = GameUtility.FindRecursively(transform, "FrameAnchor");
		GameLobby_Main.Instance.ReleaseThumbnailFrameFromParent(frameAnchor);
	}

	// WinSallyイベントのユーザー
	void SetUserStateWinSally()
	{
		// WinSallyボタン
		var winSallyObj = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (WinSally)");
		winSallyObj.gameObject.SetActive(true);

		var rewardObj = GameUtility.FindRecursively<UISprite>(transform, "Button (WinSally)/Sprite (Reward)");
		// When the event is complete and its reward is not yet taken, the button targets
		// OnClickWinSallyReward with the reward sprite. Otherwise it targets OnClickWinSallyDetail
		// with the detail sprite. UIButtonMessage calls the method named in functionName.
		if(WinSallyEventManager.Instance.IsCompletedAndRewardYet())
		{
			winSallyObj.functionName = "OnClickWinSallyReward";
			GameUtility.SetSpriteProperty(rewardObj, "win_sally_reward");
		}
		else
		{
			winSallyObj.functionName = "OnClickWinSallyDetail";
			GameUtility.SetSpriteProperty(rewardObj, "win_sally_detail");
		}

		GameUtility.FindRecursively(transform, "Sprite (LineFriend)").SetActive(true);

		var lineFriendSprite = GameUtility.FindRecursively<UISprite>(transform, "Sprite (LineFriend)");
		// MakePixelPerfect sizes the sprite to its image after it is shown.
		lineFriendSprite.MakePixelPerfect();

		SetDailyMissionPoint();
	}

	// 一般ユーザー用の初期化
	void SetUserStateFriend()
	{
		// 交換・送付ボタンが了解済みかどうかで位置付け
		sendBtnObj.SetActive(friendData.sendHelper);
		// The two buttons show as a pair: a true sendHelper shows only send, and a false one shows
		// only remain. Dormant friends then get the care text, and all others get daily mission
		// points.
		remainBtnObj.SetActive(!friendData.sendHelper);
		// ゲーム情報が取得出来るユーザーのみ
		if(friendData.IsDormancyEventType(FriendDataBase.UserDormancyType.DORMANCY)) {
			// 休眠ユーザーの場合
			SetDormantAccountCare();
		} else {
			// デイリーミッション獲得ポイント
			SetDailyMissionPoint();
		}
	}

	// 最終プレイステージ設定
	void SetLastPlayStage()
	{
		// Picks one child of LastPlayStage: Sprite (EventSally) for event characters, the
		// thumbnail named after the stage, or Sprite (Nothing) when gameId is zero or less or no
		// child has that name.
		var lastPlayStage = GameUtility.FindRecursively(transform, "LastPlayStage");
		if(friendData.sallyCharacter == true){
			GameUtility.FindRecursively(lastPlayStage.transform, "Sprite (EventSally)").SetActive(true);
		}else if(friendData.stageInfo.gameId > 0){
			// The name is the GameID enum name followed by the two-digit theme ID. For example,
			// gameId Leonard with themeId 3 gives "Leonard03". An ID with no enum member formats
			// as its number.
			string lastPlayStageName = string.Format("{0}{1:00}", (SolreVel.GameID)friendData.stageInfo.gameId, friendData.stageInfo.themeId);
			GameObject lastPlayStageThumbnail = GameUtility.FindRecursively(lastPlayStage.transform, lastPlayStageName);
			if(lastPlayStageThumbnail != null){
				lastPlayStageThumbnail.SetActive(true);
			}else{
				GameUtility.FindRecursively(lastPlayStage.transform, "Sprite (Nothing)").SetActive(true);
			}
		}else{
			GameUtility.FindRecursively(lastPlayStage.transform, "Sprite (Nothing)").SetActive(true);
		}
	}

	/// 休眠状態だったら上書き
	void SetUserStateDormancy()
	{
		// Shows the sleeping look and hides points. The wake-up balloon shows the reward item
		// taken from DataMap ReinstateReward/RewardID, with 1 as the default, scaled to 0.8 after
		// pixel-perfect sizing.
		GameUtility.FindRecursively(transform, "Sleeping").SetActive(true);
		GameUtility.FindRecursively(transform, "Point").SetActive(false);
		GameUtility.FindRecursively(transform, "Button (WakeUp)").SetActive(true);
		GameUtility.FindRecursively(transform, "Button (WakeUp)/Balloon").SetActive(true);
		
		// 挨拶のあげると送られるアイテム取得
		int rewardID = DataMap.GetInstance().GetIntData("ReinstateReward", "RewardID", 1);
		UISprite itemSprite = GameUtility.FindRecursively<UISprite>(transform, "Button (WakeUp)/Balloon/Sprite (Item)");
		itemSprite.spriteName = GameUtility.GetGoodsSpriteName((SolreVel.EItemNum)rewardID);
		itemSprite.MakePixelPerfect();
		itemSprite.transform.SetLocalScaleXY(0.8f);
	}

	/// 挨拶のあげるリクエスト送信途中状態だったら上書き
	public void SetUserStateReqreinterance()
	{
		// In the waiting state the card looks asleep but shows no gift box or balloon. The
		// coroutine is stopped before the restart so that only one copy drives the cool-time
		// label.
		GameUtility.FindRecursively(transform, "Sleeping").SetActive(true);
		GameUtility.FindRecursively(transform, "Point").SetActive(false);
		GameUtility.FindRecursively(transform, "Button (WakeUp)").SetActive(true);
		GameUtility.FindRecursively(transform, "Button (WakeUp)/Sprite (GiftBox)").SetActive(false);
		GameUtility.FindRecursively(transform, "Button (WakeUp)/Balloon").SetActive(false);

		// アニメ開始
		GameUtility.StopSafeCoroutine(this, "WakeUpCooltimeAnimationCoroutine");
		GameUtility.StartSafeCoroutine(this, "WakeUpCooltimeAnimationCoroutine");
	}

	IEnumerator LoadImageCoroutine()
	{
		// Hidden so the previous entry's picture is not visible while this one loads.
		thumbnailTexture.gameObject.SetActive(false);

		// The entry is captured at start, and the loop polls every frame until ImageURLManager
		// reports the image for this memberNo as loaded. If friendData no longer equals the
		// captured entry, the coroutine ends without touching the texture, so a slow load cannot
		// paint over a newer fill or an empty slot.
		FriendDataBase loadingData = friendData;
		string memberNoStr = loadingData.memberNo.ToString();
		while(!ImageURLManager.Instance.IsLoaded(memberNoStr))
		{
			yield return null;
		}

		if(friendData != loadingData)
		{
			yield break;
		}
		thumbnailTexture.gameObject.SetActive(true);
		thumbnailTexture.material = ImageURLManager.Instance.GetUserMaterial(memberNoStr);
	}

	// WindSallyイベントのユーザー
	void OnClickWinSallyDetail()
	{
		// Both event handlers open the same WinSallyEventInfoPopup and differ only in the logged
		// text.
		LazyPopupManager.Instance.Open(SolreVel.PopupName.WinSallyEventInfoPopup);

		OcDebug.Log("OnClickWinSallyDetail");
	}
	
	// WindSallyイベントのユーザー
	void OnClickWinSallyReward()
	{
		LazyPopupManager.Instance.Open(SolreVel.PopupName.WinSallyEventInfoPopup);

		OcDebug.Log("OnClickWinSallyReward");
	}

	/// フレンド招待ボタン
	void OnClickInviteFriend()
	{
		// Guest players are sent to account mapping instead of the invite popup.
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

		if(AppEnvironment.Instance.IsGuestMode())
		{
			LD_HSPController.Instance.RequestMappingToAccount();
		}
		else
		{
			LazyPopupManager.Instance.Open(SolreVel.PopupName.InviteFriend);
		}
	}

	void OnClickUserRecord()
	{
		// Event characters open the event popup instead of a record request, and no click sound is
		// played on this path.
		if(friendData.sallyCharacter == true)
		{
			// winsallyは所属先戦績見れない（たぶん…）
			OnClickWinSallyDetail();
			return;
		}
		
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		
		RequestGetUserRecord();
	}

	void RequestGetUserRecord()
	{
		// The callback runs when the reply arrives and reads friendData and thumbnailTexture at
		// that moment, not at the moment the request was sent.
		DORTERIOGetUserRecord.Request(friendData.memberNo,
		(res)=>
		{
			// A failed result shows the network error popup. Otherwise the record panel opens only
			// if Panel_Record_popup exists and neither LineCharRecord nor UserRecord is already
			// active, so a second reply does not open it again.
			if(res.dozerResult.IsError())
			{
				PopUpManager.ShowNetworkErrorPopup();
				return;
			}
			
			GameObject popup = GameObject.Find("Panel_Record_popup");
			if(null == popup)
			{
				return;
			}
			
			var linecharrecordObj = GameUtility.FindRecursively(popup.transform, "LineCharRecord");
			var userrecordObj = GameUtility.FindRecursively(popup.transform, "UserRecord");
			if(userrecordObj.activeSelf ||
			   linecharrecordObj.activeSelf)
			{
				return;
			}
			
			// ユーザー戦績表示
			userrecordObj.SetActive(true);
			
			GameObject transitionManager = GameObject.Find("TransitionManager");
			if(null == transitionManager)
			{return;}
			
			transitionManager.GetComponent<TransitionManager>().AutoEvent(userrecordObj, true);
			
			// データを指定
			UserRecordManager userRecordManager = userrecordObj.GetComponent<UserRecordManager>();
			// The record manager gets the name, this card's thumbnail texture, the response and
			// the entry.
			userRecordManager.SetInit(friendData.name,
			                          thumbnailTexture,
			                          res,
			                          friendData);
		});
	}

	/// 休眠ユーザーケア
	void SetDormantAccountCare()
	{
		// あなたは大丈夫・・
		GameUtility.FindRecursively(transform, "DormantAccount").SetActive(true);

		UISysFontLabel3 dormantLabel = GameUtility.FindRecursively<UISysFontLabel3>(gameObject, "DormantAccount/Label (Desc)");
		UISysFontLabel3 dormantLabelShadow = GameUtility.FindRecursively<UISysFontLabel3>(gameObject, "DormantAccount/Label (DescShadow)");
		// Body and shadow get the same DormantAccountCareType2 text through a chained assignment.
		dormantLabelShadow.Text = dormantLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.DormantAccountCareType2);
		
		// ボタン画像
		var sendableSprite = GameUtility.FindRecursively<UISprite>(sendBtnObj, "Background");
		var validSprite = GameUtility.FindRecursively<UISprite>(remainBtnObj, "Background");

		// Dormant friends keep the two-button layout, but the send button shows the ruby sprite.
		// SetLeonardCollectionReward, which runs afterwards, can still replace it.
		sendableSprite.spriteName = "social_coin_ruby";
		sendableSprite.MakePixelPerfect();

		validSprite.spriteName = "index_icon_coin_off";
		validSprite.MakePixelPerfect();
	}

	/// 挨拶のあげるボタン押下後のクールタイムアニメーション
	IEnumerator WakeUpCooltimeAnimationCoroutine()
	{
		var colltimeLabel = GameUtility.FindRecursively<UILabel>(transform, "Button (WakeUp)/Label (Cooltime)");
		colltimeLabel.gameObject.SetActive(true);

		// Fades the label in over 0.2 s; iTween calls SetAlpha on each update with values from 0
		// to 1.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f, "easetype", "Linear", "onupdate", "SetAlpha"));
		// 25時間未満の時、ゲーム情報リクエストで上書きされるので、非表示にする
		int showTime = Mathf.Min(DataMap.GetInstance().GetIntData("GameInfo", "Value", 4), 3);

		// reinterWaitingTime is parsed with DateTime.Parse, and the span to the app's current time
		// is computed once. For an end 1 day 2 hours 5 minutes away, the label reads "1D 2H 5M",
		// and the text does not change while it is shown.
		DateTime endTime	= DateTime.Parse(friendData.userStatus.reinterWaitingTime);
		TimeSpan span		= endTime - AppEnvironment.Instance.GetNowTime();

		// 残り時間表示
		string timeText = string.Format("{0}D {1}H {2}M", span.Days, span.Hours, span.Minutes);

		colltimeLabel.text = timeText;
		// Holds for showTime seconds, which is the GameInfo value (default 4) capped at 3. A value
		// of 5 waits 3 s, and a value of 2 waits 2 s.
		yield return new WaitForSeconds(showTime);

		// A 0.6 s fade-out, matched by the wait below before the label is hidden.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.6f, "easetype", "Linear", "onupdate", "SetAlpha"));
		yield return new WaitForSeconds(0.6f);

		colltimeLabel.gameObject.SetActive(false);

		// アニメ終了後にも時間が減っていたら休眠状態に戻す
		if( span.TotalSeconds <= 0)
		{
			// A span at or below zero means the wait had already ended when it was computed. The
			// status is set back to SOCIAL_DORMANCY, and Refresh redraws the card as sleeping with
			// the wake-up balloon.
			friendData.userStatus.userStatus = FriendDataBase.UserDormancyType.SOCIAL_DORMANCY;
			Refresh();
		}
	}
	
	void SetAlpha(float val)
	{
		// Target of iTween's onupdate. The label is looked up on each call, and its alpha is set
		// to the tweened value.
		UILabel colltimeLabel = GameUtility.FindRecursively<UILabel>(transform, "Button (WakeUp)/Label (Cooltime)");
		GameUtility.SetWidgetAlpha(colltimeLabel, val);
	}
}
