/*
 * Base MonoBehaviour for tutorial quest steps. Subclass constructors set the level window, the
 * coin goal and the reward id, and Load supplies the saved progress record that the count, reward
 * and completion members read and write. IsValid and IsFailed judge a step from the player's
 * level, its completion flag and the tutorial history. DoBegin, DoEnd and PostApplyReward move the
 * in-memory state from Ready through Playing and End to RewardComplete, and gameplay events arrive
 * through the virtual handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestTypeTutorial : MonoBehaviour {
    public enum State
    {
        Ready                   // 준비중
      , Playing                 // 실행중
      , End                     // 종료됨
      , RewardComplete          // 보상까지 처리완료
    }

    protected enum TextEffectType
    {
        Good,
        Goal,
        Combo,
    }

    protected int titleCommentId;
    protected int startLevel;
    protected int endLevel;
    protected SolreVel.QuestTypeTutorialRewardId rewardId;

    protected SerializeTutorial serializeData;
    protected TutorialSerializePreference tutorialPreference;

    protected int goalObtainCoinAmount;

    /// <summary>
    /// Kept only in memory and changed only by DoBegin, DoEnd and PostApplyReward; Load does not
    /// restore it, so a freshly loaded step reports Ready whatever its saved flags say.
    /// </summary>
    State currentState = State.Ready;

    public State CurrentState 
    {
        get { return currentState; }
    }
    public SolreVel.QuestTypeTutorialRewardId RewardId
    {
        get
        {
            return rewardId;
        }
    }
    public int StartLevel
    {
        get { return startLevel; }
    }
    public int EndLevel
    {
        get { return endLevel; }
    }
    public int TitleCommentId
    {
        get { return titleCommentId; }
    }
    public int CurrentCount
    {
        get { return serializeData.obtainCoinCount; }
    }
    public int MaxCount
    {
        get { return goalObtainCoinAmount; }
    }
    public bool RewardYn
    {
        get { return serializeData.rewardYn; }
        set { serializeData.rewardYn = value; }
    }

    private bool IsStartLevel()
    {
        return startLevel <= GlobalService.Instance.Player.Level;
    }
    /// <summary>
    /// The step is past its window only once the level exceeds endLevel, so endLevel itself still
    /// counts: with startLevel 1 and endLevel 2, levels 1 and 2 are inside and level 3 is past.
    /// </summary>
    private bool IsEndLevel()
    {
        return endLevel < GlobalService.Instance.Player.Level;
    }

    public virtual bool IsComplete()
    {
        return false;
    }
    /// <summary>
    /// Because the base IsComplete always returns false, a step that does not override it fails at
    /// every level above endLevel.
    /// </summary>
    public virtual bool IsFailed()
    {
        return IsEndLevel() && !IsComplete();
    }
    /// <summary>
    /// A step is offered only when the level is inside its window, its saved completeYn is unset
    /// and no history entry matches its reward id; when the history list is null the last check is
    /// skipped.
    /// </summary>
    public virtual bool IsValid()
    {
        if (!IsStartLevel())
            return false;
        if (IsEndLevel())
            return false;
        if (serializeData.completeYn == true)
            return false;

        if (GameUtility.IsNotNull(UserDataManager.tutorialHistory))
        {
            TutorialHistory history = UserDataManager.tutorialHistory.Find((item) =>
            {
                // History quest ids are the reward id's integer value plus 100, so a value of 3
                // matches an entry with questId 103.
                return item.questId == (100 + (int)rewardId);
            });

            if (null != history)
                return false;
        }
        return true;
    }

    public virtual void DoBegin()
    {
        currentState = State.Playing;
        serializeData.playYn = true;
    }
    public virtual void DoEnd()
    {
        currentState = State.End;
        serializeData.completeYn = true;
        serializeData.playYn = false;
    }
    public virtual void PostApplyReward()
    {
        currentState = State.RewardComplete;
    }

    #region Handler
    /// <summary>
    /// Must run before anything that reads serializeData, including CurrentCount, RewardYn,
    /// IsValid, the IsComplete overrides, DoBegin and DoEnd.
    /// </summary>
    public virtual void Load(TutorialSerializePreference preference, SerializeTutorial serialize)
    {
        tutorialPreference = preference;
        serializeData = serialize;
    }

    public virtual bool ObtainCoin(CoinBase coin)
    {
        return false;
    }

    public virtual bool PutdownCoin(CoinBase coin)
    {
        return false;
    }

    public virtual bool FallSideout(CoinBase coin)
    {
        return false;
    }

    public virtual bool FallInBasket(CoinBase coin)
    {
        return false;
    }

    public virtual bool UseItem(SolreVel.ItemType type)
    {
        return false;
    }

    public virtual bool TimeOverObstalce(CoinBase coin)
    {
        return false;
    }
    #endregion

    #region Util
    protected virtual void OnAfterGetCoin(CoinBase coin)
    {
    }

    protected void MakeGetEffect(CoinBase coin)
    {
        GameObject go = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(
            SolreVel.EffectType.E_GetLabel_Tutorial, SolreVel.EffectParent.Parent2D);
        AttachedEffect attachedEffect = go.GetComponent<AttachedEffect>();
        attachedEffect.TargetTrans = coin.transform;

        coin.AttachEffect(attachedEffect);
    }

    protected void MakeEffect(Transform coinTrans, TextEffectType textType)
    {
        GameObject go = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(
            SolreVel.EffectType.E_CoinGet_Tutorial, SolreVel.EffectParent.Parent3D);

        go.transform.parent = transform.parent;
        go.transform.localScale = Vector3.one;

        // The text sprite is looked up by the enum member's name, so renaming Good, Goal or Combo
        // changes which sprite is used.
        UISprite sprite = GameUtility.FindRecursively<UISprite>(go.transform, "Sprite (Text)", false);
        GameUtility.SetSpriteProperty(sprite, textType.ToString(), true, null);

        // 코인을 기준으로 Y축은 항상 위치하도록 한다.
        float x = GPBaseMain.Instance.Convert3Dto2D(coinTrans.position).x;
        // Only the coin's converted x is used, clamped to [-0.5, 0.5], so a coin at x 0.8 shows
        // its text at 0.5; the effect starts at the fixed height -0.6 and is tweened up to -0.25.
        x = Mathf.Clamp(x, -0.5f, 0.5f);        // 화면안에 있어야 한다.
        EffectRecycleController effectController = go.GetComponent<EffectRecycleController>();
        effectController.Play(new Vector3(x, -0.6f, -0.01f), 1.5f, 0f, true, 0.25f, 0.25f);

        iTween.MoveTo(go, iTween.Hash("y", -0.25f, "time", 1.5f, "easetype", "Linear"));
    }

    protected void AttachAllEffect(SolreVel.CoinType type, bool onlyFirst = false)
    {
        // Runs OnAfterGetCoin on every coin of this type now on the plate, or only on the first
        // one when onlyFirst is set; an empty list means no calls.
        List<GameObject> goList = GPBaseMain.Instance.dozerPlate.GetTypeOfCoin(type);
        if (goList.Count > 0)
        {
            foreach (GameObject go in goList)
            {
                OnAfterGetCoin(go.GetComponent<CoinBase>());
                if (onlyFirst)
                    break;
            }
        }
    }

    protected void DetachAllEffect(SolreVel.CoinType type)
    {
        List<GameObject> goList = GPBaseMain.Instance.dozerPlate.GetTypeOfCoin(type);
        if (goList.Count > 0)
        {
            foreach (GameObject go in goList)
            {
                go.GetComponent<CoinBase>().DetachEffect();
            }
        }
    }
    #endregion
}
