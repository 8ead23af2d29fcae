/*
 * Drives the coin-send control on one friend row of the lobby ranking list. A click opens a
 * confirm popup, and its OK sends a coin item to ReceiverId and swaps the send button for the
 * remain button. The ShowRemainTime coroutine then fades in a cooldown readout, counts it down for
 * at most three seconds and fades it out. It turns sending back on only if the count reached zero.
 */
using UnityEngine;
using System.Collections;

public class GameLobbyRankListItemSendButton : MonoBehaviour
{
    /// <summary>
    /// Coin count shown in the confirm message, unless the Leonard collection is complete; then a
    /// table value replaces it.
    /// </summary>
    const int   defaultReceiveCoin = 10;

    GameObject  reaminTimeObj;
    GameObject  sendBtnObj;
    GameObject  remainBtnObj;

    FriendDataBase friendData;
    public FriendDataBase FriendData {
        get {
            return friendData;
        } 
        set {
            friendData = value;
            // Setting the friend also sets ReceiverId, which both server requests here use as the
            // target.
            ReceiverId = friendData.memberNo;
        } 
    }

	public long ReceiverId{	get; set; }

    void Awake()
    {
        sendBtnObj = GameUtility.FindRecursively(transform, "Button (Send)");
        remainBtnObj = GameUtility.FindRecursively(transform, "Button (Remain)");
        reaminTimeObj = GameUtility.FindRecursively(transform, "RemainTime");
    }

    void OnDisable()
    {
        // Stops the fade tweens, so their SetAlpha and OnCompleteRemainTimeFadeOut callbacks do
        // not run while the object is disabled.
        iTween.Stop(gameObject);
    }

    /// <summary>
    /// Runs as the OK handler of the confirm popup. Dormant friends get a ruby particle effect
    /// first. Both buttons are then hidden until the server reply decides which one comes back.
    /// </summary>
    void CompleteCoinSend()
    {
        // 휴먼계정 확인메시지류일 경우에는 루비가 나가야한다
        if (friendData.IsDormancyEventType(FriendDataBase.UserDormancyType.DORMANCY))
        {
            GameObject collectRuby = GameUtility.FindRecursively(transform, "Effect (Ruby)");
            collectRuby.SetActive(true);
            GameUtility.PlayParticleSystemRecursively(collectRuby.transform);
        }

        sendBtnObj.SetActive( false );
        remainBtnObj.SetActive( false );
        
        if (friendData == null)
        {
            SetOffSendButton();
        }
        else
        {
            RequestSendSocialItem();
            friendData.sendHelper = false;
        }
    }

    void SetOffSendButton()
    {
        sendBtnObj.SetActive( false );
        remainBtnObj.SetActive( true );
    }

    void SetOnCoinSendButton()
    {
        friendData.sendHelper = true;
        sendBtnObj.SetActive(true);
        remainBtnObj.SetActive(false);
    }

    /// <summary>
    /// Builds the confirm text. Dormant friends get a fixed localized message, and others get a
    /// formatted message with the coin count. Nothing is sent until the popup's OK calls
    /// CompleteCoinSend.
    /// </summary>
    void OnClickCoinSend()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

        string strMessage = string.Empty;

        if (friendData.IsDormancyEventType(FriendDataBase.UserDormancyType.DORMANCY))
        {
            strMessage = MessageStr.GetLocalizationText(MessageStr.LocalizationId.DormantAccountCareType2);
        }
        else
        {
            int receiveCoin = defaultReceiveCoin;

            if (GlobalService.Instance.Collection.IsCompleteCollection(SolreVel.GameID.Leonard))
            {
                int collectionRewardRowId = MessageStr.GetCollectionRewardRowId(SolreVel.GameID.Leonard);
                // Reads the Reward column of the Collection_Reward table at the row the collection
                // maps to.
                receiveCoin = DataMap.GetInstance().GetIntData("Collection_Reward", "Reward", collectionRewardRowId);
            }
            // 안내 메시지
            strMessage = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.SendCoinAndLineMessage),
                receiveCoin);

        }

        GameObject popUp = PopUpManager.SetPopUpOn(strMessage, null);
        PopUp_Text_OK okHandler = popUp.GetComponent<PopUp_Text_OK>();


        okHandler.SetEventFunctoion(new PopUp_Text_OK.EventFunction(CompleteCoinSend));
    }

    /// <summary>
    /// Guests get no response. Otherwise the server's remaining cooldown is shown. A zero or
    /// negative value still shows a two-second readout, which counts down to zero and re-enables
    /// sending.
    /// </summary>
    void OnClickRemainTime()
    {
        if (AppEnvironment .Instance.IsGuestMode())
        {
            return;
        }
        DORTERIOGetRestCoolTime.Request(true, this.ReceiverId,delegate(ResGetRestCoolTime res) {
            if (res.dozerResult.IsError()) { return; }

            if (res.cooltime > 0)
            {
                ShowSendWaitTime(res.cooltime);
            }
            else
            {
                ShowSendWaitTime(2);
            }
        });
    }

    /// <summary>
    /// Only two dormancy states react. SOCIAL_DORMANCY opens the reward popup, whose callback moves
    /// the friend to SOCIAL_REQREINTERANCE and refreshes the UserInfoDetail on this object. A
    /// friend already in SOCIAL_REQREINTERANCE just updates that detail view.
    /// </summary>
    void OnClickWakeUp()
    {
        if (friendData.userStatus.userStatus == FriendDataBase.UserDormancyType.SOCIAL_DORMANCY)
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

            Wakeup1stRewardPopup popup = LazyPopupManager.Instance.Open<Wakeup1stRewardPopup>(SolreVel.PopupName.Wakeup1stRewardPopup);
            popup.OpenManual(friendData, delegate
                                             {
                                                 this.friendData.userStatus.userStatus = FriendDataBase.UserDormancyType.SOCIAL_REQREINTERANCE;
                                                 UserInfoDetail detail = transform.GetComponent<UserInfoDetail>();
                                                 detail.Refresh();
                                             });
        }
        else if (friendData.userStatus.userStatus == FriendDataBase.UserDormancyType.SOCIAL_REQREINTERANCE)
        {
            UserInfoDetail detail = transform.GetComponent<UserInfoDetail>();
            detail.SetUserStateReqreinterance();
        }
    }

    void ShowSendWaitTime( int seconds )
    {
        StartCoroutine( ShowRemainTime( seconds ) );
    }

    void RequestSendSocialItem()
    {
        DORTERIOSendSocialItem.Request
            (
            SolreVel.EItemNum.Coin,
            GlobalService.Instance.Player.MemberNo,
            this.ReceiverId,
            friendData.dormancyType,
            delegate(ResSendSocialItem res)
            {
                if (res.dozerResult.IsErrorExceptSkipCode(ServerStatus.Code.MessageCooltimeInvalid)) { return; }

                SetOffSendButton();
                // Cooldown length comes from the Value column of the GameInfo table, row 4.
                ShowSendWaitTime(DataMap.GetInstance().GetIntData("GameInfo","Value",4));
                // Items are credited only when the reply carries an item list; the button swap
                // above happens either way.
                if (GameUtility.IsNull(res) || GameUtility.IsNull(res.itemList))
                {
                    return;
                }
                GlobalService.Instance.Goods.AddItemList(res.itemList);
                GlobalBtnManager.Instance.ResetNum();
            }
        );
    }

    /// <summary>
    /// Splits seconds into two-digit hour, minute and second labels; 3725 gives 01, 02 and 05.
    /// </summary>
    void SetRemainTime(int totalSeconds)
    {
        int hour = totalSeconds / 3600;
        int min = (totalSeconds - hour * 3600) / 60;
        int sec = totalSeconds - hour * 3600 - min * 60;

        GameUtility.FindRecursively<UILabel>(transform, "hour").text = hour.ToString("D2");
        GameUtility.FindRecursively<UILabel>(transform, "min").text = min.ToString("D2");
        GameUtility.FindRecursively<UILabel>(transform, "sec").text = sec.ToString("D2");
    }

    /// <summary>
    /// Counts down at most three seconds from waitSecondsTime. With 2, the loop runs twice, ends at
    /// 0 and turns sending back on. With 125, it stops at 122 and the remain button stays. The
    /// fade-out's oncomplete restores the colliders.
    /// </summary>
    IEnumerator ShowRemainTime( int waitSecondsTime )
    {
        SetEnableButton(false);

        reaminTimeObj.SetActive( true );
        // iTween calls SetAlpha by name with values from 0 to 1 over 0.2 seconds to fade the
        // readout in.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f, "easetype", "Linear", "onupdate", "SetAlpha"));

        SetRemainTime(waitSecondsTime);

        int showTime = Mathf.Min(waitSecondsTime, 3);
        while (showTime > 0)
        {
            yield return new WaitForSeconds( 1 );
            --showTime;
            --waitSecondsTime;
            SetRemainTime(waitSecondsTime);
        }

        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.6f, "easetype", "Linear", "onupdate", "SetAlpha",
                                                    "oncomplete", "OnCompleteRemainTimeFadeOut"));

        if(waitSecondsTime <= 0)
        {
            SetOnCoinSendButton();
        }
    }

    /// <summary>
    /// Keeps both buttons unclickable while the readout is animating.
    /// </summary>
    void SetEnableButton(bool bValue)
    {
        sendBtnObj.collider.enabled = bValue;
        remainBtnObj.collider.enabled = bValue;
    }

    void OnCompleteRemainTimeFadeOut()
    {
        reaminTimeObj.SetActive(false);
        SetEnableButton(true);
    }

    /// <summary>
    /// Applies one alpha to every label and sprite under the readout on each tween update.
    /// </summary>
    void SetAlpha(float val)
    {
        UILabel[] labels = reaminTimeObj.GetComponentsInChildren<UILabel>();
        UISprite[] sprites = reaminTimeObj.GetComponentsInChildren<UISprite>();
        
        GameUtility.SetWidgetAlpha(labels, val);
        GameUtility.SetWidgetAlpha(sprites, val);
    }
}
