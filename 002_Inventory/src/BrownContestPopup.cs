/*
 * Drives the contest popup. On start it fills the main page card for the KING_JACKPOT_COIN
 * contest. When a contest is opened, the contest's time window and join flag pick one of three
 * screens. An ended or not-yet-running contest requests a ranking and shows the result panel, a
 * running contest the user has joined requests a ranking and shows the live ranking panel, and a
 * running contest not yet joined shows the Accept panel. The contest picked in OpenAgreementPopup
 * is kept in selectedContestInfo, so the accept handler can send the join request and then go
 * straight to the ranking panel. Both ranking panels fill their three ranker and three reward
 * slots through SetRanker and SetReward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BrownContestPopup : MonoBehaviour
{
    /// <summary>
    /// Set by OpenAgreementPopup and read by OnClickContestAccept, so the accept handler always
    /// acts on the contest opened last. It stays null until a contest is opened.
    /// </summary>
    private BrownContestDetailInfo selectedContestInfo = null;

    void Start()
    {
        // Only the main page is filled here. The ranking, result and Accept panels are filled when
        // a contest is opened.
        SetPageMain();
    }

    void OnClickOpenKingOfJackpot()
    {
        // Both open handlers go through OpenAgreementPopup, which fetches the contest again from
        // the service, so they do not depend on the main page card having been filled.
        OpenAgreementPopup(BrownContestType.KING_JACKPOT);
    }

    void OnClickOpenKingOfCoin()
    {
        OpenAgreementPopup(BrownContestType.KING_JACKPOT_COIN);
    }

    void OnClickClose()
    {
        LazyPopupManager.Instance.Close(SolreVel.PopupName.BrownContest);
    }

    void OnClickCloseKingOfJackpot()
    {
        // Closing goes through the panel's PopupTransition. This pairs with
        // OpenKingOfJackpotPopup, which activates the panel and calls Open on the same component.
        GameObject PopupPanel = GameUtility.FindRecursively(this.gameObject, "Panel (King Of Jackpot)");

        PopupTransition transition = PopupPanel.GetComponent<PopupTransition>();
        transition.Close();
    }

    void OnClickCloseResult()
    {
        GameObject PopupPanel = GameUtility.FindRecursively(this.gameObject, "Panel (Result)");

        PopupTransition transition = PopupPanel.GetComponent<PopupTransition>();
        transition.Close();
    }

    private void SetPageMain()
    {
        GameObject mainPanel = GameUtility.FindRecursively(this.gameObject, "Panel (Main)");

        // 킹 오브 잭팟 코인
        BrownContestDetailInfo contestKingJackpotCoin = BrownSpecialStageService.Instance.GetContest(BrownContestType.KING_JACKPOT_COIN);

        // When the service returns no KING_JACKPOT_COIN contest, the card keeps whatever the scene
        // already shows, including its button state.
        if (contestKingJackpotCoin != null)
        {
            GameObject contestKingJackpotCoinObj = GameUtility.FindRecursively(mainPanel, "SubPanel/Contest (King Of JackpotCoin)");
            SetContestDetail(contestKingJackpotCoinObj, contestKingJackpotCoin);
        }
    }

    /// <summary>
    /// Fills one contest card and decides whether its Open button responds. A card is valid when
    /// the contest is running, has a previous contest, or has ended, because each of these leads
    /// OpenAgreementPopup to some screen. Only a contest that is neither running nor ended and has
    /// no previous contest is disabled.
    /// </summary>
    private void SetContestDetail(GameObject contestObj, BrownContestDetailInfo contestInfo)
    {
        if (contestInfo == null)
        {
            return;
        }

        UISysFontLabel3 titleLabel = GameUtility.FindRecursively<UISysFontLabel3>(contestObj, "Label (Title)");
        // The localized title takes contestCnt as its first placeholder. For example, a count of 3
        // puts 3 into the template.
        titleLabel.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.UpcomingBrownContestTitle), contestInfo.contestCnt);
        
        UISysFontLabel3 durationLabel = GameUtility.FindRecursively<UISysFontLabel3>(contestObj, "Label (Date)");
        durationLabel.Text = AppEnvironment.Instance.GetDurationText(contestInfo.startDate, contestInfo.endDate, MessageStr.LocalizationId.DailyMissionEventDuration);

        UISprite activeSprite = GameUtility.FindRecursively<UISprite>(contestObj, "Sprite (Active)");
        // actived drives both the on/off badge sprite and, below, whether the card counts as
        // valid.
        bool actived = GlobalService.Instance.SaleBonusMgr.CheckEventTime(contestInfo.startDate, contestInfo.endDate);
        GameUtility.SetSpriteProperty(activeSprite, actived ? "Contest_popup_on" : "Contest_popup_off", true);

        bool isEnd = GlobalService.Instance.SaleBonusMgr.CheckEventEndTime(contestInfo.endDate);
        // Example: before the start date with no preContestDetailInfo, actived, isEnd and the
        // previous-contest test are all false. isValidContest is then false, the button's collider
        // is turned off, and the card switches to the other atlas.
        bool isValidContest = (actived || contestInfo.preContestDetailInfo != null || isEnd);

        GameObject openButton = GameUtility.FindRecursively(contestObj, "Button (Open)");
        // Disabling only the collider stops the button from receiving touches while it stays
        // visible.
        openButton.collider.enabled = isValidContest;

        SpriteAtlasChanger[] atlasChangers = contestObj.GetComponents<SpriteAtlasChanger>();

        // Every SpriteAtlasChanger on the card root is switched the same way, so the card's look
        // follows the button state.
        foreach (SpriteAtlasChanger atlasChanger in atlasChangers)
        {
            if (isValidContest)
            {
                atlasChanger.SetMainAtlas();
            }
            else
            {
                atlasChanger.SetOtherAtlas();
            }
        }
    }

    /// <summary>
    /// Shows the live ranking of a running contest the user has joined, using the server ranking
    /// passed in by the RequestKingOfJackpot callback. The panel is activated before its
    /// transition's Open is called.
    /// </summary>
    private void OpenKingOfJackpotPopup(ResBrownContestRank rank, BrownContestDetailInfo contestInfo)
    {
        GameObject popupPanel = GameUtility.FindRecursively(this.gameObject, "Panel (King Of Jackpot)");
        popupPanel.SetActive(true);

        PopupTransition transition = popupPanel.GetComponent<PopupTransition>();
        transition.Open();

        // 타이틀
        UISprite titleSprite = GameUtility.FindRecursively<UISprite>(popupPanel, "Sprite (Title)");

        // 설명 글
        UISysFontLabel3 descLabel = GameUtility.FindRecursively<UISysFontLabel3>(popupPanel, "Label (Desc)");

        // KING_JACKPOT gets the first title sprite and its accepted text. Every other contest
        // type, including KING_JACKPOT_COIN, gets the second title sprite and the coin text.
        if (contestInfo.contestType == BrownContestType.KING_JACKPOT)
        {
            GameUtility.SetSpriteProperty(titleSprite, "Contest_popup_title01", true);
            descLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.KingOfJackpotAcceptedContent);
        }
        else
        {
            GameUtility.SetSpriteProperty(titleSprite, "Contest_popup_title02", true);
            descLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.KingOfJackpotCoinAcceptedContent);
        }

        // 내 랭킹
        string myRank = rank.myRankStatus.rank.ToString();
        // Rank display rules: a rank of exactly 200000 with score 0 shows "-", any other rank
        // above 100000 shows "100000+", and anything else shows the number itself. The "-" test
        // must come first because 200000 also exceeds 100000. Examples: rank 200000 with score 12
        // shows "100000+", and rank 42 shows "42".
        if (rank.myRankStatus.rank == 200000L && rank.myRankStatus.score == 0)
        {
            myRank = "-";
        }
        else if (rank.myRankStatus.rank > 100000L)
        {
            myRank = "100000+";
        }

        UILabel myRankLabel = GameUtility.FindRecursively<UILabel>(popupPanel, "Ranking View/Label (MyRank)");
        myRankLabel.text = myRank;

        // 주의 문구
        UISysFontLabel3 cautionLabel = GameUtility.FindRecursively<UISysFontLabel3>(popupPanel, "Label (Caution)");
        cautionLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.KingOfJackpotCautionContent);


        // 랭커 1등
        SetRanker(rank.goldRankUser, GameUtility.FindRecursively(popupPanel, "Ranking View/Ranker01"));

        // 랭커 2등
        SetRanker(rank.silverRankUser, GameUtility.FindRecursively(popupPanel, "Ranking View/Ranker02"));

        // 랭커 3등
        SetRanker(rank.bronzeRankUser, GameUtility.FindRecursively(popupPanel, "Ranking View/Ranker03"));

        // 보상 1등
        SetReward(contestInfo.rewardInfoGold, GameUtility.FindRecursively(popupPanel, "Reward View/Reward01"));

        // 보상 2등
        SetReward(contestInfo.rewardInfoSilver, GameUtility.FindRecursively(popupPanel, "Reward View/Reward02"));

        // 보상 3등
        SetReward(contestInfo.rewardInfoBronze, GameUtility.FindRecursively(popupPanel, "Reward View/Reward03"));
    }

    /// <summary>
    /// Shows the ranking of a finished contest. nextContestInfo is the contest that follows it, or
    /// null when OpenAgreementPopup has none to announce; the ended-contest branch passes null.
    /// </summary>
    private void OpenResultPopup(ResBrownContestRank rank, BrownContestDetailInfo closeContestInfo, BrownContestDetailInfo nextContestInfo)
    {
        GameObject popupPanel = GameUtility.FindRecursively(this.gameObject, "Panel (Result)");
        popupPanel.SetActive(true);

        PopupTransition transition = popupPanel.GetComponent<PopupTransition>();
        transition.Open();

        // 타이틀
        UISprite titleSprite = GameUtility.FindRecursively<UISprite>(popupPanel, "Sprite (Title)");

        if (closeContestInfo.contestType == BrownContestType.KING_JACKPOT)
        {
            GameUtility.SetSpriteProperty(titleSprite, "Contest_popup_title01", true);
        }
        else
        {
            GameUtility.SetSpriteProperty(titleSprite, "Contest_popup_title02", true);
        }

        // 내 랭킹
        string myRank = rank.myRankStatus.rank.ToString();
        // Same display rules as the live ranking panel: "-" only for rank 200000 with score 0, and
        // "100000+" for any other rank above 100000.
        if (rank.myRankStatus.rank == 200000L && rank.myRankStatus.score == 0)
        {
            myRank = "-";
        }
        else if (rank.myRankStatus.rank > 100000L)
        {
            myRank = "100000+";
        }

        UILabel myRankLabel = GameUtility.FindRecursively<UILabel>(popupPanel, "Ranking View/Label (MyRank)");
        myRankLabel.text = myRank;

        UISysFontLabel3 nextTimeLabel = GameUtility.FindRecursively<UISysFontLabel3>(popupPanel, "Label (NextTime)");

        // The next-start label shows the next contest's start month and day; a start date with
        // Month 3 and Day 5 passes 3 and 5 to the template. With no next contest the label is
        // hidden.
        if (nextContestInfo != null)
        {
            nextTimeLabel.gameObject.SetActive(true);
            nextTimeLabel.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.KingOfJackpotCautionNextDateContent),
                nextContestInfo.startDate.Month, nextContestInfo.startDate.Day);
        }
        else
        {
            nextTimeLabel.gameObject.SetActive(false);
        }

        // 주의 문구
        UISysFontLabel3 cautionLabel = GameUtility.FindRecursively<UISysFontLabel3>(popupPanel, "Label (Caution)");
        cautionLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.KingOfJackpotCautionContent);

        // 랭커 1등
        SetRanker(rank.goldRankUser, GameUtility.FindRecursively(popupPanel, "Ranking View/Ranker01"));

        // 랭커 2등
        SetRanker(rank.silverRankUser, GameUtility.FindRecursively(popupPanel, "Ranking View/Ranker02"));

        // 랭커 3등
        SetRanker(rank.bronzeRankUser, GameUtility.FindRecursively(popupPanel, "Ranking View/Ranker03"));


        // 보상 1등
        SetReward(closeContestInfo.rewardInfoGold, GameUtility.FindRecursively(popupPanel, "Reward View/Reward01"));

        // 보상 2등
        SetReward(closeContestInfo.rewardInfoSilver, GameUtility.FindRecursively(popupPanel, "Reward View/Reward02"));

        // 보상 3등
        SetReward(closeContestInfo.rewardInfoBronze, GameUtility.FindRecursively(popupPanel, "Reward View/Reward03"));
    }

    /// <summary>
    /// Fills one ranker slot. With a profile, the image URL is registered under the member number
    /// as a string, a refresh is requested, and LoadImageCoroutine shows the thumbnail once that
    /// key reports loaded. When the server sends no user for the slot, the thumbnail gets the
    /// material returned for an empty key and the name and score labels are hidden.
    /// </summary>
    private void SetRanker(BrownUserProfileInfo profile, GameObject rankObj)
    {
        UISysFontLabel3 nameLabel = GameUtility.FindRecursively<UISysFontLabel3>(rankObj, "Label (Name)");
        UILabel scoreLabel = GameUtility.FindRecursively<UILabel>(rankObj, "Label (Score)");
        UITexture thumbnailTexture = GameUtility.FindRecursively<UITexture>(rankObj, "Texture (Thumbnail)");

        if (profile != null)
        {
            nameLabel.gameObject.SetActive(true);
            scoreLabel.gameObject.SetActive(true);

            // The name goes through GetResizeText with the large length limit instead of being
            // assigned directly to the label.
            MessageStr.GetResizeText(nameLabel, profile.name, MessageStr.maxTextLengthLarge);
            scoreLabel.text = profile.score.ToString();

            ImageURLManager.Instance.AddData(profile.memberNo.ToString(), profile.imageUrl);
            ImageURLManager.Instance.RefreshImage();

            StartCoroutine(LoadImageCoroutine(thumbnailTexture, profile.memberNo.ToString()));
        }
        else
        {
            thumbnailTexture.material = ImageURLManager.Instance.GetUserMaterial(string.Empty);
            nameLabel.gameObject.SetActive(false);
            scoreLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the thumbnail, then checks IsLoaded once per frame. As soon as it returns true, the
    /// thumbnail is shown with that member's material; while it stays false, the thumbnail stays
    /// hidden.
    /// </summary>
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

    /// <summary>
    /// Only the first entry of rewardItems is shown. The sprite name is built from its item id and
    /// the label from its amount: item id 7 with amount 3 gives sprite "Contest_popup_reward_7" and
    /// text "x3".
    /// </summary>
    private void SetReward(BrownContestDetailInfo.RewardInfo rewardInfo, GameObject rewardObj)
    {
        UISprite itemSprite = GameUtility.FindRecursively<UISprite>(rewardObj, "Sprite (Item)");
        GameUtility.SetSpriteProperty(itemSprite, string.Format("Contest_popup_reward_{0}", rewardInfo.rewardItems[0].itemId), true);

        UILabel amountLabel = GameUtility.FindRecursively<UILabel>(rewardObj, "Label (Amount)");
        amountLabel.text = string.Format("x{0}", rewardInfo.rewardItems[0].amount);
    }

    /// <summary>
    /// Requests the ranking of closedContest and opens the result panel with it. closedContest is
    /// null when a not-yet-running contest has no previous contest; in that case only a warning is
    /// logged and nothing opens.
    /// </summary>
    private void RequestResultRank(BrownContestDetailInfo closedContest, BrownContestDetailInfo nextContest)
    {
        if (closedContest == null)
        {
            OcDebug.LogWarning("Invalide ClosedContest Info");
            return;
        }

        // 로딩창
        SceneManager.Instance.SetSallyLoading(true);

        // 랭킹 요청
        DORTERIOBrownContestRank.Request(
            closedContest.contestId,
            closedContest.contestType,
            (ResBrownContestRank res) =>
            {
                // 로딩창 닫기
                SceneManager.Instance.SetSallyLoading(false);

                // The loading overlay is cleared before the error check, so it disappears on both
                // paths. On error, a network error popup is shown instead of the result panel.
                if (res.dozerResult.IsError())
                {
                    PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
                    return;
                }

                OpenResultPopup(res, closedContest, nextContest);
            });
    }

    /// <summary>
    /// Same request as RequestResultRank but for the running contest, and it opens the live ranking
    /// panel. It is called both when a joined contest is opened and right after a successful join.
    /// </summary>
    private void RequestKingOfJackpot(BrownContestDetailInfo currentContest)
    {
        if (currentContest == null)
        {
            OcDebug.LogWarning("Invalide CurrentContest Info");
            return;
        }

        // 로딩창
        SceneManager.Instance.SetSallyLoading(true);

        // 랭킹 요청
        DORTERIOBrownContestRank.Request(
            currentContest.contestId,
            currentContest.contestType,
            (ResBrownContestRank res) =>
            {
                // 로딩창 닫기
                SceneManager.Instance.SetSallyLoading(false);

                if (res.dozerResult.IsError())
                {
                    PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
                    return;
                }

                OpenKingOfJackpotPopup(res, currentContest);
            });
    }

    /// <summary>
    /// Chooses the screen for a contest type. If the first two tests fail, the contest must be
    /// running, so the last two branches split only on joinYn.
    /// </summary>
    private void OpenAgreementPopup(BrownContestType contestType)
    {
        selectedContestInfo = BrownSpecialStageService.Instance.GetContest(contestType);

        if (selectedContestInfo == null)
        {
            return;
        }

        // Example: a contest whose end has passed sets isEnd, so its own result is shown even
        // though actived is false.
        bool isEnd = GlobalService.Instance.SaleBonusMgr.CheckEventEndTime(selectedContestInfo.endDate);
        bool actived = GlobalService.Instance.SaleBonusMgr.CheckEventTime(selectedContestInfo.startDate, selectedContestInfo.endDate);

        // 대회 진행 기간이 아니고, 지난대회 결과를 조회할 수 있다면
        if (isEnd)
        {
            // An ended contest shows its own result with no next contest, so the next-start label
            // is hidden.
            RequestResultRank(selectedContestInfo, null);
        }
        else if (!isEnd && !actived)
        {
            // Not ended and not running: the previous contest's result is shown, with this contest
            // passed as the next one so its start month and day appear. If there is no previous
            // contest, RequestResultRank only logs a warning.
            RequestResultRank(selectedContestInfo.preContestDetailInfo, selectedContestInfo);
        }
        else if (actived && selectedContestInfo.joinYn)
        {
            // 대회 상세 정보 가져온 상태에서 대회 참여여부에 따라 화면 분기
            RequestKingOfJackpot(selectedContestInfo);
        }
        else
        {
            // Running but not joined: the Accept panel is activated with the agreement text and
            // opened through its transition. OnClickContestAccept then sends the join for
            // selectedContestInfo.
            GameObject agreementObj = GameUtility.FindRecursively(this.gameObject, "Panel (Accept)");
            UISysFontLabel3 agreementLabel = GameUtility.FindRecursively<UISysFontLabel3>(agreementObj, "Label (Desc)");
            agreementLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.KingOfJackpotAgreeContent);
            agreementObj.SetActive(true);

            PopupTransition transition = agreementObj.GetComponent<PopupTransition>();
            transition.Open();
        }
    }

    /// <summary>
    /// Relies on OpenAgreementPopup having set selectedContestInfo. After a successful join, joinYn
    /// is set locally so a later open of the same contest skips the Accept panel. The Accept panel
    /// then closes and the live ranking is requested. On error the Accept panel stays open.
    /// </summary>
    private void OnClickContestAccept()
    {
        // 로딩창
        SceneManager.Instance.SetSallyLoading(true);

        // 대회 참여 요청
        DORTERIOBrownContestJoin.Request(
            selectedContestInfo.contestId,
            selectedContestInfo.contestType,
            (ResBrownContestJoin res) =>
            {
                // 로딩창 닫기
                SceneManager.Instance.SetSallyLoading(false);

                if (res.dozerResult.IsError())
                {
                    PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
                    return;
                }

                selectedContestInfo.joinYn = true;

                GameObject popupPanel = GameUtility.FindRecursively(this.gameObject, "Panel (Accept)");

                PopupTransition transition = popupPanel.GetComponent<PopupTransition>();
                transition.Close();

                RequestKingOfJackpot(selectedContestInfo);
            });
    }

    /// <summary>
    /// Only closes the Accept panel; selectedContestInfo is left as it is.
    /// </summary>
    private void OnClickContestCancel()
    {
        GameObject popupPanel = GameUtility.FindRecursively(this.gameObject, "Panel (Accept)");

        PopupTransition transition = popupPanel.GetComponent<PopupTransition>();
        transition.Close();
    }
}
