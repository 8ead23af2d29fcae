/*
 * Runs a chain of in-game quest tutorials: it decides which steps may play, feeds them coin
 * events, shows their progress board and pays their rewards. Awake builds the step list and
 * matches each step by index to its saved record in the "tutorialdata" file. Start, level-ups and
 * CheckBeginTutorial lead into Reset, which drops failed steps and starts every step that can now
 * play. Coin events move steps from playingList to completedList, and ProvideReward then pays them
 * one at a time. The three lists are shared by all of these paths, and the file is saved after
 * each change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestTypeTutorialManager : MonoBehaviour {
    public const string SerializeFilename = "tutorialdata";

    /// <summary>
    /// Every step in play order; the index of a step here is also the index of its saved record in
    /// serializePreference.serializeList.
    /// </summary>
    private List<QuestTypeTutorial> tutorialList;
    /// <summary>
    /// Scratch list that RemoveTutorial fills and clears within a single call.
    /// </summary>
    private List<QuestTypeTutorial> removeList;
    /// <summary>
    /// Steps that have finished and are waiting for ProvideReward to pay them.
    /// </summary>
    private List<QuestTypeTutorial> completedList;
    private List<QuestTypeTutorial> playingList;

    private TutorialSerializePreference serializePreference;
    /// <summary>
    /// Set while ShowAlertCoroutine runs, so Update starts only one alert blink at a time.
    /// </summary>
    private bool isPlayAlertAnimation;

    private void Awake() {
        serializePreference = new TutorialSerializePreference();
        tutorialList = new List<QuestTypeTutorial>();
        tutorialList.Add(NGUITools.AddChild<QuestTypeTutorialStep1>(gameObject));
        tutorialList.Add(NGUITools.AddChild<QuestTypeTutorialStep2>(gameObject));
        tutorialList.Add(NGUITools.AddChild<QuestTypeTutorialStep3>(gameObject));
        tutorialList.Add(NGUITools.AddChild<QuestTypeTutorialStep5>(gameObject));
        tutorialList.Add(NGUITools.AddChild<QuestTypeTutorialStep6>(gameObject));
        tutorialList.Add(NGUITools.AddChild<QuestTypeTutorialStep7>(gameObject));
        tutorialList.Add(NGUITools.AddChild<QuestTypeTutorialStep8>(gameObject));
        tutorialList.Add(NGUITools.AddChild<QuestTypeTutorialStep9>(gameObject));
        tutorialList.Add(NGUITools.AddChild<QuestTypeTutorialStep10>(gameObject));
        tutorialList.Add(NGUITools.AddChild<QuestTypeTutorialStep11>(gameObject));
        tutorialList.Add(NGUITools.AddChild<QuestTypeTutorialStep12>(gameObject));
        tutorialList.Add(NGUITools.AddChild<QuestTypeTutorialStep13>(gameObject));
        tutorialList.Add(NGUITools.AddChild<QuestTypeTutorialStep14>(gameObject));
        removeList = new List<QuestTypeTutorial>();
        completedList = new List<QuestTypeTutorial>();
        playingList = new List<QuestTypeTutorial>();

        // If the file can't be loaded, one new record is added per step, so a fresh install starts
        // with 13 records.
        if (!GameUtility.LoadFile<TutorialSerializePreference>(ref serializePreference, SerializeFilename, true)) {
            for (int i = 0; i < tutorialList.Count; i++) {
                serializePreference.serializeList.Add(new SerializeTutorial());
            }
        }

        // Saved data from a shorter step list is padded at the end, so existing records keep their
        // index.
        if (serializePreference.serializeList.Count < tutorialList.Count) {
            int restOrderSize = tutorialList.Count - serializePreference.serializeList.Count;
            for (int i = 0; i < restOrderSize; i++) {
                serializePreference.serializeList.Add(new SerializeTutorial());
            }
        }

        // Steps are loaded only when the counts match exactly, so a saved list longer than
        // tutorialList leaves every step unloaded.
        if (serializePreference.serializeList.Count == tutorialList.Count) {
            for (int i = 0; i < tutorialList.Count; i++) {
                tutorialList[i].Load(serializePreference, serializePreference.serializeList[i]);
            }
        }

        // While any tutorial is still open and the player is below level 9, these five slot types
        // are put on the skip list.
        if (!serializePreference.IsAllCompleted() && GlobalService.Instance.Player.Level < 9) {
            SlotMotionBase.ResetSkipSlotType();
            SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotCapsule);
            SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotJuwel);
            SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotChance);
            SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotJackpotJuwel);
            SlotMotionBase.AddSkipSlotType(SolreVel.SlotType.SlotBox);
        }

        // The file is written back at once so any padding added above is kept.
        SaveSerialize();
    }

    private void Start() {
        // Registered here and not in Awake, since it reaches into GPBaseMain's level manager.
        GPBaseMain.Instance.gamePlay_LevelManager.RegisterBeforeLevelUp(OnChangedLevel);
    }

    private void SaveSerialize() {
        GameUtility.SaveFile(serializePreference, SerializeFilename, true);
    }

    private void CheckPlayableTutorial() {
        if (AppEnvironment.Instance.IsSpecialGameMode()) {
            return;
        }

        // Steps already in play are skipped, so calling this again never begins a step twice.
        foreach (QuestTypeTutorial iter in tutorialList) {
            if (playingList.Contains(iter)) {
                continue;
            }

            if (iter.IsValid()) {
                OcDebug.LogWarning("Play Tutorial|" + iter);
                playingList.Add(iter);
                iter.DoBegin();
            }
        }
        if (playingList.Count > 0) {
            SaveSerialize();

            // The board always shows the first step in play, even when several are running.
            RefreshCountBoard(playingList[0]);
        }
    }

    private void RemoveTutorial() {
        // Fail
        foreach (QuestTypeTutorial iter in playingList) {
            if (iter.IsFailed()) {
                removeList.Add(iter);
                iter.DoEnd();
                OcDebug.LogWarning("Fail Tutorial! " + iter);
            }
        }
        if (removeList.Count > 0) {
            SaveSerialize();

            HideCountBoard();
            isPlayAlertAnimation = false;
            // Stopping by name works because Update starts this coroutine by name; the blink
            // loop's closing lines then never run, so the flag is cleared here.
            StopCoroutine("ShowAlertCoroutine");
        }
        // Failed steps leave playingList only after the loop, since a list can't change while
        // foreach walks it.
        playingList.RemoveAll(item => removeList.Contains(item));
        removeList.Clear();

        if (playingList.Count > 0) {
            RefreshCountBoard(playingList[0]);
        }
    }

    private void CheckCompleteTutorial() {
        foreach (QuestTypeTutorial iter in playingList) {
            if (iter.IsComplete()) {
                completedList.Add(iter);
                iter.DoEnd();
                // Only the first finished step is taken on each call, so completedList gains at
                // most one entry per event.
                break;
            }
        }
        // The step is moved out of playingList before RemoveTutorial runs, so a finished step
        // can't also be counted as failed.
        playingList.RemoveAll(item => completedList.Contains(item));
        if (completedList.Count > 0) {
            StartCoroutine(ProvideReward());
        }
        SaveSerialize();
    }

    /// <summary>
    /// The 0.5 s wait lets the final count show before the board hides. Each reward must reach
    /// RewardComplete before the next starts; a failed request reaches it with no reward.
    /// </summary>
    private IEnumerator ProvideReward() {
        yield return new WaitForSeconds(0.5f);
        HideCountBoard();

        // The loop takes entries from the front, so any step added to completedList while a reward
        // plays is paid in the same run.
        while (completedList.Count > 0) {
            QuestTypeTutorial tutorial = completedList[0];
            ApplyReward(tutorial);

            while (tutorial.CurrentState != QuestTypeTutorial.State.RewardComplete) {
                // The step's state is checked once a second until it reaches RewardComplete.
                yield return new WaitForSeconds(1.0f);
            }
            yield return null;
            completedList.Remove(tutorial);
        }
        completedList.Clear();
        // Once every reward is paid, Reset drops failed steps and starts the next steps that can
        // play.
        Reset();
    }

    //--------------------------------------------------------------------------------------------

    public void ObtainCoin(CoinBase coin) {
        // The handlers call CheckCompleteTutorial and RemoveTutorial, which change playingList, so
        // all five event methods walk a copy of it.
        new List<QuestTypeTutorial>(playingList).ForEach(item => {
            // A true result means the step's count changed, so completion is checked first and
            // failure second.
            if (item.ObtainCoin(coin)) {
                CheckCompleteTutorial();
                RemoveTutorial();
            }
        });
    }

    public void PutdownCoin(CoinBase coin) {
        new List<QuestTypeTutorial>(playingList).ForEach(item => {
            if (item.PutdownCoin(coin)) {
                CheckCompleteTutorial();
                RemoveTutorial();
            }
        });
    }

    public void FallInBasket(CoinBase coin) {
        new List<QuestTypeTutorial>(playingList).ForEach(item => {
            if (item.FallInBasket(coin)) {
                CheckCompleteTutorial();
                RemoveTutorial();
            }
        });
    }

    public void FallSideout(CoinBase coin) {
        new List<QuestTypeTutorial>(playingList).ForEach(item => {
            if (item.FallSideout(coin)) {
                CheckCompleteTutorial();
                RemoveTutorial();
            }
        });
    }

    public void TimeOverObstacle(CoinBase coin) {
        new List<QuestTypeTutorial>(playingList).ForEach(item => {
            // The call goes to TimeOverObstalce on the step, spelled as it stands.
            if (item.TimeOverObstalce(coin)) {
                CheckCompleteTutorial();
                RemoveTutorial();
            }
        });
    }

    //--------------------------------------------------------------------------------------------

    private void OnChangedLevel() {
        // While rewards are being paid, nothing happens here, since ProvideReward calls Reset
        // itself when it finishes.
        if (completedList.Count == 0) {
            Reset();
        }
    }

    private void Reset() {
        // Failed steps are dropped first, so they are out of playingList before
        // CheckPlayableTutorial looks for steps to start.
        RemoveTutorial();
        CheckPlayableTutorial();
    }

    public bool IsTutorialPlaying(SolreVel.QuestTypeTutorialRewardId rewardId) {
        foreach (QuestTypeTutorial iter in playingList) {
            if (iter.RewardId == rewardId) {
                return true;
            }
        }

        // A finished step that still waits for its reward counts as playing too.
        foreach (QuestTypeTutorial iter in completedList) {
            if (iter.RewardId == rewardId) {
                return true;
            }
        }
        return false;
    }

    //--------------------------------------------------------------------------------------------

    public void CheckBeginTutorial() {
        // The flag is set and saved before the panel opens, so the begin panel is shown only once
        // per saved file, even if the game stops midway.
        if (GlobalService.Instance.Player.JoinNewMember && !serializePreference.beginTutorial) {
            serializePreference.beginTutorial = true;
            SaveSerialize();
            GPBaseGamePause.TryGamePause();
            // The game stays paused until OnClickStart resumes it.
            StartCoroutine(ShowBeginButtonCoroutine());
        } else {
            Reset();
        }
    }

    private IEnumerator ShowBeginButtonCoroutine() {
        // The begin panel sits under this object, but the count board and reward panel are looked
        // up under the parent.
        GameObject beginObj = GameUtility.FindRecursively(transform, "Panel (Begin)");
        beginObj.SetActive(true);
        beginObj.GetComponent<PopupTransition>().Open();

        UISysFontLabel3 descLabel = GameUtility.FindRecursively<UISysFontLabel3>(beginObj.transform, "Label (Description)");
        descLabel.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.TutorialBeginDescription);

        GameObject startBtnObj = GameUtility.FindRecursively(transform, "Button (Start)");
        // The Start button is hidden for 3 seconds, then shown with a punch-scale of 0.2 over 0.5
        // s.
        startBtnObj.SetActive(false);

        yield return new WaitForSeconds(3.0f);

        startBtnObj.SetActive(true);
        iTween.PunchScale(startBtnObj, iTween.Hash("x", 0.2f, "y", 0.2f, "islocal", true, "time", 0.5f));
    }

    private void OnClickStart() {
        // The game resumes at once, but Reset waits until the popup's close transition has
        // finished.
        GPBaseGamePause.TryGameResume();

        GameObject beginObj = GameUtility.FindRecursively(transform, "Panel (Begin)");
        beginObj.GetComponent<PopupTransition>().OnCloseFinished = delegate() {
            beginObj.SetActive(false);
            Reset();
        };
        beginObj.GetComponent<PopupTransition>().Close();
    }

    private void Update() {
        if (playingList.Count > 0) {
            // The alert shows when the first step's last level is the player's current level and
            // level experience is above 80.
            if (playingList[0].EndLevel == GlobalService.Instance.Player.Level) {
                if (GPBaseMain.Instance.gamePlay_LevelManager.GetExpPercentage() > 80) {
                    if (!isPlayAlertAnimation) {
                        StartCoroutine("ShowAlertCoroutine");
                    }
                }
            }
        }
    }

    private IEnumerator ShowAlertCoroutine() {
        // The flag is set on the first frame of the coroutine, so Update's check on the next frame
        // already sees it.
        isPlayAlertAnimation = true;
        ShowCountBoard();

        GameObject countBoardObj = GameUtility.FindRecursively(transform.parent, "Panel (CountBoard)");
        UISprite alertSprite = GameUtility.FindRecursively<UISprite>(countBoardObj.transform, "Sprite (Alert)");
        alertSprite.gameObject.SetActive(true);
        GameUtility.SetWidgetAlpha(alertSprite, 0.0f);

        float alphaDuration = 0.5f;
        // Each cycle fades the sprite in over 0.5 s and out over 0.5 s, so it blinks once a second
        // while any step is in play.
        while (playingList.Count > 0) {
            GameUtility.SetSpriteTweenAlphaRecursively(alertSprite.gameObject, true, alphaDuration);
            yield return new WaitForSeconds(alphaDuration);
            GameUtility.SetSpriteTweenAlphaRecursively(alertSprite.gameObject, false, alphaDuration);
            yield return new WaitForSeconds(alphaDuration);
        }
        alertSprite.gameObject.SetActive(false);
        isPlayAlertAnimation = false;
    }

    //--------------------------------------------------------------------------------------------

    private bool IsRunOtherEvent() {
        if (GlobalService.Instance.SaleBonusMgr.IsDetectiveSallyEvent()) {
            return true;
        }
        if (GlobalService.Instance.SaleBonusMgr.IsSallyGiftExchange()) {
            return true;
        }

        return false;
    }

    private void ShowCountBoard() {
        // 설리 미션 등을 피하고 좌상단에 위치
        GameObject countBoardObj = GameUtility.FindRecursively(transform.parent, "Panel (CountBoard)");

        // When either sale event runs, the board is placed 102 units lower (y -278 instead of
        // -176).
        if (IsRunOtherEvent()) {
            countBoardObj.transform.localPosition = new Vector3(-239.0f, -278.0f, -10.0f);
        } else {
            countBoardObj.transform.localPosition = new Vector3(-239.0f, -176.0f, -10.0f);
        }
        countBoardObj.SetActive(true);
    }

    public void RefreshCountBoard(QuestTypeTutorial tutorial) {
        // Steps with no reward id never show or update the board.
        if (tutorial.RewardId == SolreVel.QuestTypeTutorialRewardId.NONE) {
            return;
        }

        ShowCountBoard();

        GameObject countBoardObj = GameUtility.FindRecursively(transform.parent, "Panel (CountBoard)");
        UILabel currentLabel = GameUtility.FindRecursively<UILabel>(countBoardObj.transform, "Label (Current)");
        UILabel totalLabel   = GameUtility.FindRecursively<UILabel>(countBoardObj.transform, "Label (Total)");
        UISysFontLabel3 titleLabel = GameUtility.FindRecursively<UISysFontLabel3>(countBoardObj.transform, "Label (Title)");
        currentLabel.text = tutorial.CurrentCount.ToString();
        totalLabel.text = string.Format("/ {0}", tutorial.MaxCount);
        titleLabel.Text = MessageStr.GetLocalizationText(tutorial.TitleCommentId);

        UISysFontLabel3 levelLabel = GameUtility.FindRecursively<UISysFontLabel3>(countBoardObj.transform, "Label (LimitLevel)");
        // Worked cases: -1 and -1 gives "Lv. -", 3 and 5 gives "Lv. 3 ~ 5", and 4 and 4 gives "Lv.
        // 4".
        if (tutorial.StartLevel == -1 && tutorial.EndLevel == -1) {
            levelLabel.Text = string.Format("Lv. -");
        } else if (tutorial.StartLevel != tutorial.EndLevel) {
            levelLabel.Text = string.Format("Lv. {0} ~ {1}", tutorial.StartLevel, tutorial.EndLevel);
        } else {
            levelLabel.Text = string.Format("Lv. {0}", tutorial.StartLevel);
        }

        UISysFontLabel3 levelShadowLabel = GameUtility.FindRecursively<UISysFontLabel3>(countBoardObj.transform, "Label (LimitLevelShadow)");
        // The shadow label copies the main label's final text, so both always read the same.
        levelShadowLabel.Text = levelLabel.Text;

        UISprite alertSprite = GameUtility.FindRecursively<UISprite>(countBoardObj.transform, "Sprite (Alert)");
        // Each refresh hides the alert sprite; only ShowAlertCoroutine turns it back on.
        alertSprite.gameObject.SetActive(false);
    }

    private void HideCountBoard() {
        GameObject countBoardObj = GameUtility.FindRecursively(transform.parent, "Panel (CountBoard)");
        countBoardObj.SetActive(false);
    }

    //--------------------------------------------------------------------------------------------

    private void ApplyReward(QuestTypeTutorial tutorial) {
        // RewardYn is set before the request is sent, so a step can't ask the server twice; this
        // call then returns without calling PostApplyReward.
        if (tutorial.RewardYn) {
            return;
        }

        if (tutorial.RewardId == SolreVel.QuestTypeTutorialRewardId.NONE) {
            // A step with no reward id skips both the server and the animation.
            tutorial.PostApplyReward();
            return;
        }

        tutorial.RewardYn = true;
        SceneManager.Instance.SetSallyLoading(true);

        DORTERIOQuestTypeTutorialReward.Request(tutorial.RewardId, (res) => {
            SceneManager.Instance.SetSallyLoading(false);
            if (res.dozerResult.IsError()) {
                // On a server error the player gets no items, but PostApplyReward still runs so
                // ProvideReward can go on to the next step.
                PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
                tutorial.PostApplyReward();
                return;
            }

            // Items from the response are added at once; the coin amount is added only at the end
            // of the animation.
            GlobalService.Instance.Goods.AddItemList(res.itemList);
            StartCoroutine(RewardAnimationCoroutine(tutorial));
        });
    }

    private IEnumerator RewardAnimationCoroutine(QuestTypeTutorial tutorial) {
        yield return new WaitForSeconds(0.2f);

        // The whole animation takes about 4.2 s (0.2 + 2.0 + 1.5 + 0.5), with the game paused from
        // here until the end.
        GPBaseGamePause.TryGamePause();

        GameObject rewardObj = GameUtility.FindRecursively(transform.parent, "Panel (Reward)");
        rewardObj.SetActive(true);
        rewardObj.GetComponent<PopupTransition>().Open();

        SoundDefine.Play(SoundDefine.SoundId.UI_Tutorial_Reward);

        // Show Effect : BG
        GameObject bgEffectObj = GameUtility.FindRecursively(rewardObj.transform, "Effect");
        bgEffectObj.SetActive(true);
        GameUtility.PlayParticleSystemRecursively(bgEffectObj.transform);

        // Find Target Position
        GameObject coinBox = GameUtility.FindFast("CoinBox");
        Vector3 toPosition = GameUtility.FindRecursively(coinBox.transform, "TargetPosition").transform.position;

        // Show Coin
        GameObject coinBundleObj = GameUtility.FindRecursively(rewardObj.transform, "CoinBundle");
        coinBundleObj.SetActive(true);

        // The coin amount comes from the TutorialReward table, using the reward id as the row id.
        int amount = DataMap.GetInstance().GetIntData("TutorialReward", "Amount", (int)tutorial.RewardId);
        UILabel amountLabel = GameUtility.FindRecursively<UILabel>(rewardObj.transform, "Label (Amount)");
        amountLabel.text = string.Format("x{0}", amount);

        coinBundleObj.transform.localPosition = new Vector3(68.0f, -17.0f, 0.0f);

        yield return new WaitForSeconds(2.0f);


        rewardObj.GetComponent<PopupTransition>().Close();
        GameUtility.StopParticleSystemRecursively(bgEffectObj.transform);
        bgEffectObj.SetActive(false);

        // Tail Effect
        GameObject tailEffectObj = GameUtility.InstantiateResources("Prefabs/E_Effects/E_collectionReward_get_01");
        tailEffectObj.transform.parent = coinBundleObj.transform;
        tailEffectObj.transform.localPosition = Vector3.zero;
        tailEffectObj.transform.localScale = Vector3.one;
        tailEffectObj.SetActive(true);

        // Bezier (Coin)
        TweenBezier bezier = TweenBezier.Begin(coinBundleObj, 1.5f, toPosition);
        // Both control points are set to the two ends of the path, so the coins take a plain path
        // to the coin box's TargetPosition.
        bezier.control1 = coinBundleObj.transform.position;
        bezier.control2 = toPosition;

        // This wait matches the 1.5 s flight time given to TweenBezier.Begin.
        yield return new WaitForSeconds(1.5f);

        // Get Effect


        GameObject getEffect = GameUtility.InstantiateResources("Prefabs/E_Effects/E_itemcoin_01");
        getEffect.transform.parent = coinBundleObj.transform;
        getEffect.transform.localPosition = Vector3.zero;
        getEffect.transform.localScale = Vector3.one;
        getEffect.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        rewardObj.SetActive(false);
        coinBundleObj.SetActive(false);

        // The tail effect is taken off the coin bundle before it is destroyed.
        tailEffectObj.transform.parent = null;
        tailEffectObj.SetActive(false);
        GameObject.Destroy(tailEffectObj);

        GameObject.Destroy(getEffect);

        // The coins are added here, after the flight, and then the shown coin and chip values are
        // synced.
        GlobalService.Instance.Goods.AddCoinAmount(amount);

        GameSave.Instance.AddObtainCoin(amount);

        GPBaseMain.Instance.SyncCoinAndChip();

        GPBaseGamePause.TryGameResume();

        // This is called last, so ProvideReward moves on only after the game has resumed and the
        // coins are counted.
        tutorial.PostApplyReward();
    }
}
