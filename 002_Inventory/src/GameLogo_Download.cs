/*
 * Runs the startup loading screen: it shows asset-bundle download progress, then logs in and sends
 * a batch of server requests, and moves to the game lobby once every counted request has reported
 * back. StartLoadAssetBundle hands PostLoadAssetBundle and DownloadingAssetMessage to
 * AssetBundlePatchManager. PostLoadAssetBundle sets up audio and calls RequestLogin, whose success
 * leads to LoadUserInfo and, through the event-list reply, to RequestDetailEvent. Every counted
 * request raises maxLoadingComplete with IncreaseLoadCount, and each callback raises
 * currLoadingCompleteCount through SetLoadingComplete, which starts the ImageLoad coroutine when
 * the two meet. A request error goes to AppEnvironment.Disconnected instead and leaves the count
 * short, so the lobby step is never reached. Awake must run before StartLoadAssetBundle because it
 * looks up the UI that every later step draws to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerStatus;
using System;

public class GameLogo_Download : MonoBehaviour
{
	/// <summary>
	/// Progress bar found under the login panel in Awake. It stays hidden until
	/// StartLoadAssetBundle shows it, and ImageLoad hides it again before the lobby transition.
	/// </summary>
	private UISlider    SliderBar;
	private UILabel     SliderLabel;
	/// <summary>
	/// This description label and the shadow label below always get the same text, from both
	/// LoadingMessage and DownloadingAssetMessage.
	/// </summary>
	private UISysFontLabel3 LoadingLabel;
    private UISysFontLabel3 LoadingShadowLabel;
	/// <summary>
	/// Login retries still allowed. It is decremented on each login failure that is not an HSP
	/// error, and the network-error popup appears when it is 0 at the moment of failure.
	/// </summary>
	private int retryLoginCount;
	/// <summary>
	/// Completions expected for the current batch. It is not fixed when LoadUserInfo returns,
	/// because callbacks for the gacha machine list and for the event list still add to it.
	/// </summary>
	private int maxLoadingComplete;
	/// <summary>
	/// Completions received so far. When it equals maxLoadingComplete, SetLoadingComplete starts
	/// ImageLoad.
	/// </summary>
	private int currLoadingCompleteCount;
	
	// ---------------------------------------------------------------------

	private void Awake()
	{
        // Starting at 3, a login that keeps failing is sent 4 times in all. The post-decrement
        // check sees 3, 2 and 1 and retries each time, then sees 0 and shows the popup.
        retryLoginCount = 3;

        GameObject loginPanel = GameUtility.FindFast("Panel (Login)", "FastFind");
        SliderBar = GameUtility.FindRecursively<UISlider>(loginPanel, "Progress Bar");
        // The percentage and description labels are searched under the bar's own object, so they
        // must be children of "Progress Bar" and not just anywhere in the login panel.
        SliderLabel = GameUtility.FindRecursively<UILabel>(SliderBar.gameObject, "Label (Percentage)");
        LoadingLabel = GameUtility.FindRecursively<UISysFontLabel3>(SliderBar.gameObject, "Label (Desc)");
        LoadingShadowLabel = GameUtility.FindRecursively<UISysFontLabel3>(SliderBar.gameObject, "Label (DescShadow)");

        // The bar starts hidden, so nothing is drawn before StartLoadAssetBundle runs.
        GameUtility.SetActive(SliderBar.gameObject, false);
	}

	// ---------------------------------------------------------------------
	
	public void StartLoadAssetBundle()
    {
		// This depends on Awake having found SliderBar. It shows the bar and resets it to 0 with
		// the image message before any download progress arrives.
		GameUtility.SetActive(SliderBar.gameObject, true);
		LoadingMessage(Singleton<EmbeddedMessage>.Instance.GetMessage(EmbeddedMessage.MessageType.Image), 0.0f);
		// PostLoadAssetBundle receives the final result, while DownloadingAssetMessage is called
		// with progress in between.
		AssetBundlePatchManager.Instance.StartDownload(PostLoadAssetBundle, DownloadingAssetMessage);
	}

	// ---------------------------------------------------------------------

	private void PostLoadAssetBundle(AssetBundlePatchManager.DownloadResult result)
	{       
        // A failed download disconnects with NetworkError and returns, so login is never
        // attempted.
        if (result == AssetBundlePatchManager.DownloadResult.Fail)
        {
            AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
            return;
        }
        else
        {
            // A result that is not Fail, Success or Already skips the audio setup below but still
            // falls through to the login steps.
            if (result == AssetBundlePatchManager.DownloadResult.Success || result == AssetBundlePatchManager.DownloadResult.Already)
            {
                OcDebug.LogInfomation("******** AssetBundle Download Complete *******");

                // ロードにいる間に SE を聞かせても問題ないようにフリーアサインの AudioBundleBundle は
                // LogoのロードのタイミングではなくLDPのタイミングでロードする。
                // また、ロードで一度しかIntantiateしない設定にしているために
                // このタイミングで初期化するようにしている。
                if (!SingletonMonoBehaviour<AudioController>.DoesInstanceExist())
                {
                    // The controller prefab comes from the "Sounds" bundle. If it is null, an
                    // error report is sent and the app disconnects, which also aborts login.
                    GameObject audioPrefab = AssetBundlePatchManager.Instance.Load<GameObject>("Sounds", "LDAudioController");
                    if (null == audioPrefab)
                    {
                        ErrorReporter.Instance.SendReport("Audio AssetBundle is null", StackTraceUtility.ExtractStackTrace(), LogType.Error);
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }
                    
                    GameObject go = Instantiate(audioPrefab) as GameObject;
                    // The instance is parented under DontDestroy_Set's object. The
                    // DoesInstanceExist check above stops a second controller from being created
                    // if this path runs again.
                    go.transform.parent = DontDestroy_Set.Instance.gameObject.transform;

                    // SE の設定を先に行うために Load後から移動
                    SettingMain.InitSoundSetting();
                }
            }
        }

        // The label switches to the user-data message at 0% before the first network call, and
        // SetLoadingComplete then takes over the bar.
        LoadingMessage( Singleton<EmbeddedMessage>.Instance.GetMessage( EmbeddedMessage.MessageType.UserData ), 0.0f );

		// The timeout is set before the first request, so login and every follow-up request made
		// through HttpCommandBase use the configured value.
		HttpCommandBase.DefaultTimeout = AppEnvironment.Instance.EtcInfo.Timeout;

        DataMap.GetInstance().Reload();

        GlobalService.Instance.Lan.InitLANSDK();
        // Login comes last, after the data map reload and the SDK init, so its callback runs with
        // those ready.
        RequestLogin();
    }

    /// <summary>
    /// ログインを行う
    /// </summary>
    private void RequestLogin()
    {
        // Retries call RequestLogin again from inside the callback, and each retry is a new
        // request sharing the one retryLoginCount.
        DORTERIOLogin.Request(
            (res) =>
            {
                if (res.dozerResult.IsError())
                {
                    // 認証エラーの場合はリトライ対象外
                    if (res.dozerResult.IsEqual(Code.HSPError))
                    {
                        // HSP errors are not retried and do not use up a retry. After the popup no
                        // further loading step runs from here.
                        PopUpManager.ShowHSPErrorPopup();
                    }
                    else
                    {
                        // リトライ回数が3回になったらエラーを返す
                        if (retryLoginCount-- == 0)
                        {
                            // アプリを立ち上げることが出来ない。そのためポップアップを表示して再起動を促す
                            PopUpManager.ShowNetworkErrorPopup();
                        }
                        else
                        {
                            // A warning is logged and the request is sent again. The counter has
                            // already been decremented by the check above.
                            OcDebug.LogWarning("Login Fail! Retry!!");
                            RequestLogin();
                        }
                    }
                }
                else
                {
                    // The login response is stored before LoadUserInfo starts the data batch.
                    UserDataManager.LoadDataWithCMD(res);
                    LoadUserInfo();
                }
            }
        );
    }

    /// <summary>
    /// ユーザ情報の取得
    /// </summary>
    private void LoadUserInfo()
    {
        // パラメータ初期化
        currLoadingCompleteCount = 0;
        // Both counters are reset so each batch starts at 0 of 0, whatever an earlier run left
        // behind.
        maxLoadingComplete = 0;

        // 端末情報を送信する連打対策
        DORTERIOSync.Request((syncRes) =>
        {
            // The sync callback only handles errors by disconnecting. It never calls
            // SetLoadingComplete.
            if (syncRes.dozerResult.IsError())
            {
                AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
            }
        }
        );
        // This count belongs to the sync request, whose callback never completes it. The
        // event-asset request at the end of this method completes without a count of its own, so
        // the two offset each other and the totals still match. Changing one without the other
        // leaves the batch one short, or lets it finish one early.
        IncreaseLoadCount();

        // 機能解放(サーバーメンテナンス・クライアントアップデート)状態を確認(処理を後処理に追加)
        DORTERIOFunctionStatus.Request(
            (statusRes) =>
            {
                // Each error branch in this batch disconnects and returns without
                // SetLoadingComplete. The current count then stays below the maximum, and
                // ImageLoad never starts.
                if (statusRes.dozerResult.IsError())
                {
                    AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                    return;
                }

                // 機能解放状態を保存
                GlobalService.Instance.FunctionStatus.SetFunctionStatus(statusRes.functionStatus);

                SetLoadingComplete();
            }
        );
        // Each count is registered right after its request is issued. Replies arrive later through
        // the callbacks.
        IncreaseLoadCount();

        // セーブデータ
        DORTERIOGetGameInfoList.Request(
            (gameInfoRes) =>
            {
                if (gameInfoRes.dozerResult.IsError())
                {
                    AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                    return;
                }
                // UserDataManager.LoadDataWithCMD is given several response types in this method:
                // login, game info, initial data, friends and stamps.
                UserDataManager.LoadDataWithCMD(gameInfoRes);
                SetLoadingComplete();
            }
        );
        IncreaseLoadCount();

        // 個人記録
		DORTERIOGetUserRecord.Request(GlobalService.Instance.Player.MemberNo,
            (recordRes) =>
            {
                if (recordRes.dozerResult.IsError())
                {
                    AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                    return;
                }
                // The personal record request is keyed by Player.MemberNo, and the record is
                // loaded into that same Player object.
                GlobalService.Instance.Player.Load(recordRes);
                SetLoadingComplete();
            }
        );
        IncreaseLoadCount();
		
		// 初期化データ
		DORTERIOGetInitialData.Request(
			(initialRes) =>
            {
				if (initialRes.dozerResult.IsError())
                {
					AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
					return;
				}
				UserDataManager.LoadDataWithCMD(initialRes);
                SetLoadingComplete();
            }
        );
        IncreaseLoadCount();

		// プロモ
		DORTERIOGetPromotionList.Request(
			(promotionRes) =>
            {
				if (promotionRes.dozerResult.IsError())
				{
					AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
					return;
				}
                GlobalService.Instance.Promotion.Load(promotionRes);
                // Load runs before InitPromotion. The promotion Items are read again later by
                // AddPromotionListUrl when image URLs are gathered.
                GlobalService.Instance.Promotion.InitPromotion();
				SetLoadingComplete();
            }
        );
        IncreaseLoadCount();

        // The jackpot callback takes no response and completes unconditionally, so there is no
        // error branch here.
        JackpotManager.Instance.RequestJackpotStatus(()=>
        {
            SetLoadingComplete();
        });
        IncreaseLoadCount();

        // ライン友達
        DORTERIOGetFriendList.Request(
            (friendRes) =>
            {
                if (friendRes.dozerResult.IsError())
                {
                    AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                    return;
                }
                UserDataManager.LoadDataWithCMD(friendRes);
                SetLoadingComplete();
            }
        );
        IncreaseLoadCount();
		
		// ライン友達(メンイベ章獲得用)
		DORTERIOGetFriendList4Inviting.Request(
			(invitingRes) =>
            {
				if (invitingRes.dozerResult.IsError())
				{
					AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
					return;
				}
				// 友達情報をセットする
                GlobalService.Instance.InviteFriend.SetResponse(invitingRes);
                SetLoadingComplete();
            }
        );
        IncreaseLoadCount();

        // Line用キャラごとのデイリーミッション
        DORTERIOGetLineCharacterMission.Request(
            (missionRes) =>
            {
                if (missionRes.dozerResult.IsError())
                {
                    AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                    return;
                }
                LineMissionManager.Instance.SetCharacterDailyMission(missionRes.info);
                SetLoadingComplete();
            }
        );
        IncreaseLoadCount();

        // ガチャ情報の取得
        GotchaManager.Instance.RequestMachineList(() =>
        {
            // When the machine list is non-empty, an extra count is registered before the
            // reward-part request and before this callback's own completion. This keeps the batch
            // from reaching its maximum in between. Example: with 18 of 19 done when this runs,
            // the maximum becomes 20, this callback makes it 19 of 20, and the reward-part reply
            // makes it 20 of 20.
            if (GotchaManager.Instance.GotchaMachineInfoList != null && GotchaManager.Instance.GotchaMachineInfoList.Count > 0)
            {
                //景品情報
                IncreaseLoadCount();
                // SetLoadingComplete is passed as the reward-part callback, so that reply
                // completes the extra count added just above.
                GotchaManager.Instance.RequestRewardPartList(SetLoadingComplete);
            }

            // This completion for the machine list itself happens whether or not the reward-part
            // request was made.
            SetLoadingComplete();
        });
        IncreaseLoadCount();

        // ガチャチケット情報
        GotchaManager.Instance.RequestTicketList(() =>
        {
            // The ticket list, stage mapping and daily mission callbacks in this method all
            // complete unconditionally, with no error check.
            SetLoadingComplete();
        });
        IncreaseLoadCount();

        // スタンプ情報
        DORTERIOGetUserStampList.Request(GlobalService.Instance.Player.MemberNo,
            (stampRes) =>
            {
                if (stampRes.dozerResult.IsError())
                {
                    AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                    return;
                }
                UserDataManager.LoadDataWithCMD(stampRes);
                SetLoadingComplete();
            }
        );
        IncreaseLoadCount();

        //ステージ解放情報
        ThemeManager.Instance.RequestStageMapping(() =>
            {
                SetLoadingComplete();
            }
        );
        IncreaseLoadCount();

        //ゲーム内メッセージ情報
        DORTERIOGetGameMsgList.Request(
            (gameMsgRes) =>
            {
                if (gameMsgRes.dozerResult.IsError())
                {
                    AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                    return;
                }

                GlobalService.Instance.GameMessage.SetValidCouponList(gameMsgRes.userCouponList);
                GlobalService.Instance.GameMessage.SetGachaRewardMsgList(gameMsgRes.userGachaRewardMsg);
                // One game-message response fills three lists: valid coupons, gacha reward
                // messages and social reward messages.
                GlobalService.Instance.GameMessage.SetSocialRewardmsgList(gameMsgRes.userSocialRewardMsg);
               
                SetLoadingComplete();
            }
        );
        IncreaseLoadCount();

        // デイリーミッション情報
        GlobalService.Instance.DailyMission.RequestDailyMissionInfo(()=>
            {
                SetLoadingComplete();
            }
        );
        IncreaseLoadCount();

        // サムネイルフレーム
        DORTERIOUserFrameList.Request(
            (frameListRes) =>
            {
                if (frameListRes.dozerResult.IsError())
                {
                    AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                    return;
                }
                GlobalService.Instance.ThumbnailFrame.SetResponse(frameListRes);

                SetLoadingComplete();
            }
        );
        IncreaseLoadCount();

        // ストーリーアルバム
        DORTERIOGetStoryAlbumInfo.Request(
            (storyAlbumInfoRes) =>
            {
                if (storyAlbumInfoRes.dozerResult.IsError())
                {
                    AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                    return;
                }

                GlobalService.Instance.StoryAlbum.SetStoryAlbumInfo(storyAlbumInfoRes);

                SetLoadingComplete();
            }
        );
        IncreaseLoadCount();

        // ストーリーアルバムユーザー閲覧状況
        DORTERIOGetUserStoryAlbumList.Request(
            (userStoryAlbumInfoRes) =>
            {
                if (userStoryAlbumInfoRes.dozerResult.IsError())
                {
                    AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                    return;
                }

                GlobalService.Instance.StoryAlbum.SetUserStoryAlbumInfo(userStoryAlbumInfoRes);

                SetLoadingComplete();
            }
        );
        IncreaseLoadCount();

        // This request has no IncreaseLoadCount after it. See the note on the sync request above
        // for how the totals still match.
        DORTERIOEventAsset.Request(
            (eventRes) =>
            {
                if (eventRes.dozerResult.IsError())
                {
                    AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                    return;
                }

                // The event list stored here is what RequestDetailEvent's IsOpenEvent and
                // IsMachineOpenSale checks consult.
                GlobalService.Instance.SaleBonusMgr.SetEventList(eventRes);
                // RequestDetailEvent registers all of its optional counts synchronously before
                // this callback completes. The maximum therefore already includes every open
                // event's request when this completion is counted.
                RequestDetailEvent();
                SetLoadingComplete();
            }
        );
    }

    /// <summary>
    /// 詳しいイベント情報のリクエスト処理をまとめる
    /// </summary>
    private void RequestDetailEvent()
    {
        // コインセール情報
        if (GlobalService.Instance.SaleBonusMgr.IsOpenEvent(UserEventType.COIN))
        {
            // Each block below first checks its event and raises the maximum before issuing the
            // request, so a closed event adds nothing. For example, if only the coin and ruby
            // events are open, the maximum grows by exactly 2 here.
            IncreaseLoadCount();
            DORTERIOEventCoin.Request(
                (eventCoinRes) =>
                {
                    if (eventCoinRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }

                    // The detail responses are merged through the same SetEventList that stored
                    // the original event list.
                    GlobalService.Instance.SaleBonusMgr.SetEventList(eventCoinRes);
                    SetLoadingComplete();
                }
            );
        }

        // ルビーセール情報
        if (GlobalService.Instance.SaleBonusMgr.IsOpenEvent(UserEventType.RUBY))
        {
            IncreaseLoadCount();
            DORTERIOEventRuby.Request(
                (eventRubyRes) =>
                {
                    if (eventRubyRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }

                    GlobalService.Instance.SaleBonusMgr.SetEventList(eventRubyRes);
                    SetLoadingComplete();
                }
            );
        }

        // アイテムセール情報
        if (GlobalService.Instance.SaleBonusMgr.IsOpenEvent(UserEventType.ITEM_SALE))
        {
            IncreaseLoadCount();
            DORTERIOEventItem.Request(
                (eventItemRes) =>
                {
                    if(eventItemRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }

                    GlobalService.Instance.SaleBonusMgr.SetEventList(eventItemRes);
                    SetLoadingComplete();
                }
            );
        }

        // レアアイテムセール情報
        if (GlobalService.Instance.SaleBonusMgr.IsOpenEvent(UserEventType.RARE_ITEM_SALE))
        {
            IncreaseLoadCount();
            DORTERIOEventRareItem.Request(
                (eventRareItemRes) =>
                {
                    if (eventRareItemRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }

                    GlobalService.Instance.SaleBonusMgr.SetEventList(eventRareItemRes);
                    SetLoadingComplete();
                }
            );
        }

        // スクラッチセール情報
        if (GlobalService.Instance.SaleBonusMgr.IsOpenEvent(UserEventType.COIN_SALE))
        {
            IncreaseLoadCount();
            DORTERIOEventCoinSale.Request(
                (eventCoinSaleRes) =>
                {
                    if (eventCoinSaleRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }
                    GlobalService.Instance.SaleBonusMgr.SetEventList(eventCoinSaleRes);
                    SetLoadingComplete();
                }
            );
        }

        // 招待ボーナスセール情報
        if ((GlobalService.Instance.SaleBonusMgr.IsInviteBonus()) || (GlobalService.Instance.SaleBonusMgr.IsInviteAdditionBonus()))
        {
            // The invite request is sent once if either the invite bonus or the addition bonus is
            // active. It is counted once.
            IncreaseLoadCount();
            DORTERIOEventInvite.Request(
                (eventInviteRes) =>
                {
                    if (eventInviteRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }

                    GlobalService.Instance.SaleBonusMgr.SetEventList(eventInviteRes);
                    SetLoadingComplete();
                }
            );
        }

        // ワンモアゲーム情報
        if (GlobalService.Instance.SaleBonusMgr.IsOpenEvent(UserEventType.CHANCE_CARD_ONE_MORE_SALE))
        {
            IncreaseLoadCount();

            DORTERIOEventChanceOneMore.Request(
                (eventChanceRes) =>
                {
                    if (eventChanceRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }

                    GlobalService.Instance.SaleBonusMgr.SetEventList(eventChanceRes);
                    SetLoadingComplete();
                }
            );
        }
        
        // 追加ステージ 解放時間内に含まれるか調べる
        if (GlobalService.Instance.SaleBonusMgr.IsMachineOpenSale(SolreVel.GameID.Cony))
        {
            // The three stage-open checks are independent, keyed by GameID. Each one issues its
            // own request and stores the reply with SetEventStageOpenList under that same GameID.
            IncreaseLoadCount();
            DORTERIOEventConyOpen.Request(
                (eventConyRes) => {
                    if (eventConyRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }
                    GlobalService.Instance.SaleBonusMgr.SetEventStageOpenList(SolreVel.GameID.Cony, eventConyRes);
                    SetLoadingComplete();
                }
            );
        }
        if (GlobalService.Instance.SaleBonusMgr.IsMachineOpenSale(SolreVel.GameID.Jessica))
        {
            IncreaseLoadCount();
            DORTERIOEventJessicaOpen.Request(
                (eventJessicaRes) => {
                    if (eventJessicaRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }
                    GlobalService.Instance.SaleBonusMgr.SetEventStageOpenList(SolreVel.GameID.Jessica, eventJessicaRes);
                    SetLoadingComplete();
                }
            );
        }
        if (GlobalService.Instance.SaleBonusMgr.IsMachineOpenSale(SolreVel.GameID.Leonard))
        {
            IncreaseLoadCount();
            DORTERIOEventLeonardOpen.Request(
                (eventLeonardRes) => {
                    if (eventLeonardRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }
                    GlobalService.Instance.SaleBonusMgr.SetEventStageOpenList(SolreVel.GameID.Leonard, eventLeonardRes);
                    SetLoadingComplete();
                }
            );
        }

        if (GlobalService.Instance.SaleBonusMgr.IsOpenEvent(UserEventType.CHAIN_COMBO_FEVER))
        {
            IncreaseLoadCount();
            // This callback names its parameter res, as the login callback does. They are separate
            // lambdas with no shared state.
            DORTERIOChainComboRewardId.Request(
            (res) =>
                {
                    if (res.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }

                    GlobalService.Instance.SaleBonusMgr.SetEventList(res);
                    SetLoadingComplete();
                }
           );
        }

        // スタンプセール情報
        if (GlobalService.Instance.SaleBonusMgr.IsOpenEvent(UserEventType.STAMP_SALE))
        {
            IncreaseLoadCount();
            DORTERIOEventStampSale.Request(
                (eventStampRes) =>
                {
                    if (eventStampRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }
                    GlobalService.Instance.SaleBonusMgr.SetEventList(eventStampRes);
                    SetLoadingComplete();
                }
            );
        }

        // ウェイクアップボーナスイベント情報
        if (GlobalService.Instance.SaleBonusMgr.IsOpenEvent(UserEventType.DORMANT_WAKEUP_REWARD_EVENT))
        {
            IncreaseLoadCount();
            // The wake-up and comeback blocks use the same request type, with the event type as
            // the first argument. When both events are open, both requests are sent and each is
            // counted separately.
            DORTERIOEventDormantReward.Request(UserEventType.DORMANT_WAKEUP_REWARD_EVENT,
                (wakeUpRewardRes) =>
                {
                    if (wakeUpRewardRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }
                    GlobalService.Instance.SaleBonusMgr.SetEventList(wakeUpRewardRes);
                    SetLoadingComplete();
                }
            );
        }

        // カムバックボーナスイベント情報
        if (GlobalService.Instance.SaleBonusMgr.IsOpenEvent(UserEventType.DORMANT_COMEBACK_REWARD_EVENT))
        {
            IncreaseLoadCount();
            DORTERIOEventDormantReward.Request(UserEventType.DORMANT_COMEBACK_REWARD_EVENT,
                (comeBackRewardRes) =>
                {
                    if (comeBackRewardRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }
                    GlobalService.Instance.SaleBonusMgr.SetEventList(comeBackRewardRes);
                    SetLoadingComplete();
                }
            );
        }

        // サリー対戦イベント
        if (GlobalService.Instance.SaleBonusMgr.IsOpenEvent(UserEventType.SALLY_BATTLE_EVENT))
        {
            IncreaseLoadCount();
            // The Sally battle manager's callback completes unconditionally, so there is no error
            // branch here.
            WinSallyEventManager.Instance.RequestWinSallyEventInfo(
                () => 
                {
                    SetLoadingComplete();
                }
            );
        }

        // デイリーミッションバーナスイベント
        if (GlobalService.Instance.SaleBonusMgr.IsOpenEvent(UserEventType.DAILY_MISSION_BONUS_EVENT))
        {
            IncreaseLoadCount();
            DORTERIODailyMissionBonusEventInfo.Request(
                (dailyMissionEventRes) =>
                {
                    if (dailyMissionEventRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }
                    // This response is assigned whole to SaleBonusMgr, unlike the SetEventList
                    // merges above.
                    GlobalService.Instance.SaleBonusMgr.DailyMissionEventInfo = dailyMissionEventRes;
                    SetLoadingComplete();
                }
            );
        }

        // フリータイムイベント
        if (GlobalService.Instance.SaleBonusMgr.IsOpenEvent(UserEventType.FREE_TIME_EVENT))
        {
            IncreaseLoadCount();
            DORTERIOEventFreeTime.Request(
                (freeEventRes) =>
                {
                    if (freeEventRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }
                    // Only freeTimeEventInfos is kept from this response.
                    GlobalService.Instance.SaleBonusMgr.FreeTimeEventInfos = freeEventRes.freeTimeEventInfos;
                    SetLoadingComplete();
                }
            );
        }
		
		// 探偵サリーイベント
		if (GlobalService.Instance.SaleBonusMgr.IsOpenEvent(UserEventType.DETECTIVE_SALLY_EVENT))
		{
			IncreaseLoadCount();
			DORTERIOEventDetectiveSally.Request(
				(detectiveSallyRes) =>
				{
					if (detectiveSallyRes.dozerResult.IsError())
					{
						AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
						return;
					}
					GlobalService.Instance.DetectiveSally.SetResponse(detectiveSallyRes);
					SetLoadingComplete();
				}
			);
		}

        // サリーギフトイベント
        if (GlobalService.Instance.SaleBonusMgr.IsOpenEvent(UserEventType.SALLY_GIFT_EXCHANGE_EVENT))
        {
            IncreaseLoadCount();
            DORTERIOEventSallyGiftExchange.Request(
                (sallyGiftExchangeRes) =>
                {
                    if (sallyGiftExchangeRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }
                    GlobalService.Instance.SallyGiftExchange.SetEventResponse(sallyGiftExchangeRes);
                    SetLoadingComplete();
                }
            );
        }

        if (GlobalService.Instance.SaleBonusMgr.IsOpenEvent(UserEventType.CHIP_GACAH_SALE_EVENT))
        {
            IncreaseLoadCount();
            DORTERIOEventSpecialGachaSale.Request(
                (specialGachaSaleRes) =>
                {
                    if (specialGachaSaleRes.dozerResult.IsError())
                    {
                        AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
                        return;
                    }
                    GlobalService.Instance.SaleBonusMgr.SetSpecialGachaSaleList(specialGachaSaleRes);
                    SetLoadingComplete();
                }
            );
        }
    }

	// ---------------------------------------------------------------------
	
	private void IncreaseLoadCount()
	{
		// The count only ever grows. It is reset only at the start of LoadUserInfo.
		maxLoadingComplete++;
	}

    // ---------------------------------------------------------------------
	
    private void SetLoadingComplete()
	{
        // Callbacks can arrive after this component is destroyed or disabled. In that case nothing
        // is counted or drawn, and ImageLoad is not started.
        if (GameUtility.IsNullOrInactive(this) == true)
        {
            return;
        }
        
        currLoadingCompleteCount++;
		
		// The ratio is taken against the maximum at this moment, and that maximum can still grow
		// from nested requests. For example, 15 of 20 gives 0.75.
		float ratio = (float)currLoadingCompleteCount / (float)maxLoadingComplete;

		// The bar fills twice: the first half of completions shows the user-data message, and the
		// second half restarts at 0 with the friend-data message. With 20 expected, 5 done gives
		// ratio 0.25 and a half-full bar, and 15 done gives 0.75, so (0.75 - 0.5) * 2 = 0.5, again
		// half full.
		if (ratio < 0.5f)
        {
			// ユーザーデータ
			LoadingMessage( Singleton<EmbeddedMessage>.Instance.GetMessage( EmbeddedMessage.MessageType.UserData ), ratio * 2 );
		}
        else
        {
			// 友達データ
			LoadingMessage( Singleton<EmbeddedMessage>.Instance.GetMessage( EmbeddedMessage.MessageType.FriendData ), (ratio - 0.5f) * 2 );
		}
		
		// Completions after the maximum is reached are still counted and drawn, but only the call
		// that lands exactly on the maximum passes the check below the early return.
		if (currLoadingCompleteCount < maxLoadingComplete)
        { 
            return;
        }

        // The coroutine starts through GameUtility.StartSafeCoroutine with this component as its
        // owner.
        GameUtility.StartSafeCoroutine(this, ImageLoad());
	}

    // ---------------------------------------------------------------------

    private void LoadingMessage( string str, float ratio )
	{
		SliderBar.sliderValue = ratio;
		// The percentage is rounded up, so a ratio of 0.333 shows "34%", and any ratio above 0
		// shows at least 1%.
		SliderLabel.text = string.Format("{0}%", Mathf.CeilToInt(ratio * 100f));
		if(!string.IsNullOrEmpty(str))
		{
			str = string.Format("{0}", str, Mathf.CeilToInt(ratio * 100f));
		}
        LoadingLabel.Text = str;
        LoadingShadowLabel.Text = str;
	}
	
	// ---------------------------------------------------------------------

	private void DownloadingAssetMessage( float percentage, int current, int max )
	{
		// The image message is used even when max is 0 or less. In that case only the labels
		// change, and the bar and percentage keep their last values.
		string str = Singleton<EmbeddedMessage>.Instance.GetMessage( EmbeddedMessage.MessageType.Image );

		if (max > 0) {
			max = max * 100;
			percentage = percentage*100;
			// Progress is treated as whole items before the current one plus a fraction of the
			// current one. For example, item 2 of 4 at 0.5 gives 100 + 50 = 150 of 400. The bar
			// then shows 0.375 and the label shows "38%".
			current = (current-1)*100;
			int ratio = Mathf.CeilToInt(percentage + current);
			str = string.Format("{0}", str, ratio, max);
			SliderBar.sliderValue = (float)ratio / (float)max;
            SliderLabel.text = string.Format("{0}%", Mathf.CeilToInt(SliderBar.sliderValue * 100f));
		}
		
        LoadingLabel.Text = str;
        LoadingShadowLabel.Text = str;
	}

    /// <summary>
    /// イメージURLフェッチ用
    /// </summary>
    private IEnumerator ImageLoad()
    {
        // The manager is looked up by object name. If it is missing, or SliderBar is null, the
        // coroutine ends without doing anything, and there is no lobby transition.
        GameObject goImageUrlManager = GameObject.Find("ImageURLManager");

        if (goImageUrlManager != null && SliderBar != null)
        {
            // 一度ロードバーを非表示に
            SliderBar.gameObject.SetActive(false);

            // サリーシーン以降ではサリーホームロード中を表示する
            SceneManager.Instance.SetSallyLoading(true);

            // 保存せずに取得する画像群
            List<UrlData> url_list = GetNoneSaveUrlList();

            // The ImageURLManager component is taken from the found object and used for both image
            // loads below.
            ImageURLManager Image_URL_Manager = goImageUrlManager.GetComponent<ImageURLManager>();

            // This waits for the promotion images to finish before the remaining steps run.
            yield return StartCoroutine(Image_URL_Manager.NoneSaveImageLoad(url_list));

            // リストを取得する
            url_list = GetUrlList();

            // URLをもとに画像あつめーる
            Image_URL_Manager.StartASync(url_list, null);

            // StartASync on the line above is not waited on. Stage unlock init, the sleep setting
            // and the lobby move all run while those images may still be loading.
            StageUnlockData.Instance.SetInit();

            // ゲームロゴではスリープ設定不可能なのでゲームロビーで再設定する
            AppEnvironment.Instance.SetSleepSystemSetting();
            
            // ローディングを消す
            SceneManager.Instance.MoveToGameLobby();

            // The online check starts only after MoveToGameLobby has been called.
            OnlineInfoManager.Instance.StartOnlineCheck();
        }
    }

    /// <summary>
    /// ユーザデータのURL追加
    /// </summary>
    /// <param name="urlDic"></param>
    private void AddUserDataUrl(IDictionary<string, string> urlDic)
    {
        // The player's own entry is keyed by member number as a string. An existing key is left
        // untouched, so this adds at most one entry.
        if (urlDic.ContainsKey(GlobalService.Instance.Player.MemberNo.ToString()))
        {
            return;
        }
        urlDic.Add(GlobalService.Instance.Player.MemberNo.ToString(), GlobalService.Instance.Player.imageUrl);
    }

    /// <summary>
    /// メッセージの送信者のURL追加
    /// </summary>
    /// <param name="urlDic"></param>
    private void AddMessageListUrl(IDictionary<string, string> urlDic)
    {
        List<MessageData> hspList = new List<MessageData>();
        // The message list is filled through the ref argument into a fresh list made on the line
        // above.
        GlobalService.Instance.GameMessage.GetAppendHspMessageList(ref hspList);
        foreach (MessageData param in hspList)
        {
            // For a sender with several messages, the first message's image URL is kept, and later
            // ones are skipped.
            if (!urlDic.ContainsKey(param.senderId.ToString()))
            {
                urlDic.Add(param.senderId.ToString(), param.imageUrl);
            }
        }
    }
	 /// <summary>
    /// 友達紹介で誘った人のURL追加
    /// </summary>
    /// <param name="urlDic"></param>
    private void AddInviteFriendUrl(IDictionary<string, string> urlDic)
    {
        foreach (FriendData param in GlobalService.Instance.InviteFriend.Friends)
        {
            // Invited friends are keyed by mid, which shares the key space with the member numbers
            // and sender ids added elsewhere in GetUrlList.
            if (!urlDic.ContainsKey(param.mid))
            {
                urlDic.Add(param.mid, param.imageUrl);
            }
        }
    }
    
    /// <summary>
    /// プロモーションのURL追加
    /// </summary>
    /// <param name="urlDic"></param>
    private void AddPromotionListUrl(IDictionary<string, string> urlDic)
    {
		// With no promotion items, nothing is added and the non-save list comes back empty.
		if (GlobalService.Instance.Promotion.Items == null)
		{
			return;
		}
		
		string firstURL = string.Empty;
		// The language is read once and used for every promotion below.
		string lang = AppEnvironment.Instance.PlayerPref.GetLanguageOnlyPromotion();
		foreach(Promotion param in GlobalService.Instance.Promotion.Items)
		{
			if(param == null || param.content == null)
			{
				continue;
			}
			
            // The key is the promotion prefix plus the promotion id. A repeated id keeps the first
            // promotion's URL.
            if (urlDic.ContainsKey(GameUtility.GetPromotionPrefix() + param.promotionId))
            {
                continue;
            }

            // If the content has no entry for the language, or its image URL is null, the empty
            // string is stored. Because it is not null, GetNoneSaveUrlList keeps that entry.
            if(param.content.ContainsKey(lang) && param.content[lang].imageUrl != null)
            {
                firstURL = param.content[lang].imageUrl;
            }
            else
            {
                // The reset is needed because firstURL is shared across iterations. Without it, a
                // promotion lacking the language would reuse the previous promotion's URL.
                firstURL = string.Empty;
            }

            urlDic.Add(GameUtility.GetPromotionPrefix() + param.promotionId, firstURL);
			
		}
    }

    /// <summary>
    /// ランキングユーザーのURL追加
    /// </summary>
    /// <param name="urlDic"></param>
    private void AddRankingUrl(IDictionary<string, string> urlDic,List<FriendDataBase> list)
    {
        // A null list adds nothing. That case is possible here because lastRankingFriends is
        // passed as well.
        if (list == null)
		{
			return;
		}

        foreach (FriendDataBase param in list)
        {
            // Friends are keyed by member number string, so a friend whose key is already present,
            // such as the player's own, is skipped.
            if (!urlDic.ContainsKey(param.memberNo.ToString()))
            {
                urlDic.Add(param.memberNo.ToString(), param.imageUrl);
            }
        }
    }

    private void AddRankingUrl(Dictionary<string,string> urlDic)
    {
        AddRankingUrl(urlDic, UserDataManager.MyFriendList);

        // The last ranking friends are added only when UserDataManager.isWFirstLogin is true. The
        // friend list above is always added.
        if (UserDataManager.isWFirstLogin)
        {
            AddRankingUrl(urlDic, UserDataManager.lastRankingFriends);
        }
    }

    private List<UrlData> GetUrlList()
    {
        // Because every Add method skips keys that are already present, the call order below
        // decides precedence. The player's own entry wins over ranking friends, those win over
        // message senders, and those win over invited friends.
        Dictionary<string, string> urlDic = new Dictionary<string, string>();
        List<UrlData> url_list = new List<UrlData>();


        // ユーザーデータURL
        AddUserDataUrl(urlDic);
        // ザ・ランキングのURL
        AddRankingUrl(urlDic);
        // メッセージの送信者のURL
        AddMessageListUrl(urlDic);
        // 友達紹介で誘った人のURL
        AddInviteFriendUrl(urlDic);
        
        foreach (KeyValuePair<string, string> pair in urlDic)
        {
            // フレンド画像URLが取得できなかった場合がある
            if (pair.Value == null)
            {
                // Null URLs are dropped here, so no UrlData with a null imageURL reaches
                // StartASync.
                continue;
            }
            UrlData url_param = new UrlData();
            url_param.id = pair.Key;
            url_param.imageURL = pair.Value;
            url_list.Add(url_param);
        }

        return url_list;
    }
    private List<UrlData> GetNoneSaveUrlList()
    {
        // Promotions get a dictionary of their own, so their prefixed keys never compete with the
        // user keys gathered in GetUrlList.
        Dictionary<string, string> urlDic = new Dictionary<string, string>();
        List<UrlData> url_list = new List<UrlData>();

        // プロモーションURL
        AddPromotionListUrl(urlDic);

        foreach (KeyValuePair<string, string> pair in urlDic)
        {
            // Only null is skipped here. Empty URLs from AddPromotionListUrl are still passed on
            // to NoneSaveImageLoad.
            if (pair.Value == null)
            {
                continue;
            }

            UrlData url_param = new UrlData();
            url_param.id = pair.Key;
            url_param.imageURL = pair.Value;
            url_list.Add(url_param);
        }

        return url_list;
    }
}
