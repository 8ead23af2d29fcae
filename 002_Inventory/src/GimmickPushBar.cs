/*
 * Drives a pusher bar back and forth along world z with chained iTween moves. StartPullAnim
 * retracts the bar to currentPullPos, WaitForPullComplete holds it there for a configured time,
 * and StartPushAnim drives it to _pushPos, whose completion calls StartPullAnim again, so the
 * cycle never ends on its own. Each frame of motion is reported to subscribers as a 0–1 ratio: one
 * for the pull, one for the push, and a full-cycle value where the pull covers 0–0.5 and the push
 * 0.5–1. The SetLongPush methods only store a deeper target and a speed; the next StartPullAnim
 * applies them and lights the long-push effect.
 */
using UnityEngine;

public class GimmickPushBar : MonoBehaviour {

    #region Structure
    public delegate void EventFunction();
    public delegate void MoveUpdateDelegate(float ratio);
    #endregion

    #region Field
    /// <summary>
    /// Positions along world z, where larger values are the push end; GetPullPos interpolates from
    /// _pushPos toward _long2PullPos.
    /// </summary>
    protected float _long2PullPos = 3.2f;
    protected float _longPullPos = 3.502956f;
    protected float _pullPos = 3.8689f;
    protected float _pushPos = 4.102956f;
    /// <summary>
    /// Rates are fractions of the full pull length: 0 stays at _pushPos and 1 reaches
    /// _long2PullPos.
    /// </summary>
    protected float _pushPosRate = 0.26f;
    protected float _longPushPosRate = 0.665f;

    protected GameObject dozerBar;

    [HideInInspector]
    public float moveSpeed;
    /// <summary>
    /// Always negative: 3.2 − 4.102956 = −0.902956, so pulling moves the bar toward smaller z.
    /// </summary>
    protected float _pullLength;
    protected float rareLongPushPos;
    protected float currentMoveSpeed;
    protected float nextMoveSpeed;

    protected GameObject longPushEffect;
    /// <summary>
    /// Set by the SetLongPush methods and consumed by StartPullAnim, which clears it unless
    /// remainLongPushTime is still positive.
    /// </summary>
    protected bool isLongPush;

    protected float currentPullPos;
    protected float nextPullPos;

    /// <summary>
    /// Seconds during which long pushes keep repeating; Update counts it down, and only
    /// SetLongPushSallySpecial sets it.
    /// </summary>
    protected float remainLongPushTime;
    #endregion

    #region Event Method
    protected MoveUpdateDelegate onPushUpdate;
    protected MoveUpdateDelegate onPullUpdate;
    protected MoveUpdateDelegate onFullUpdate;
    
    protected EventFunction onPushEvent;
    protected EventFunction onPullEvent;
    #endregion

    #region Init Method
    public bool IsLongPush
    {
        get
        {
            return isLongPush;
        }
    }

    void Awake()
    {
        // This must run before OnAwake and ChangeTheme, and ChangeTheme relies on the
        // longPushEffect that OnAwake finds.
        _pullLength = _long2PullPos - _pushPos;
        isLongPush = false;
        nextPullPos = currentPullPos = _pullPos;
        remainLongPushTime = 0.0f;

        OnAwake();
        ChangeTheme();
    }

    protected virtual void OnAwake()
    {
        // The data-map integer is scaled by 0.01, so a value of 50 becomes an iTween speed of 0.5.
        this.moveSpeed = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 7) * 0.01f;
        this.nextMoveSpeed = this.moveSpeed;
        this.dozerBar = gameObject;
        this.longPushEffect = GameUtility.FindRecursively(this.dozerBar, "O_Dozer_Light");
        this.longPushEffect.SetActive(false);

        //バー先端に跳ね返り力を変更する物理マテリアルを付与
        GamePhysics.Physic physic = GamePhysics.Instance.GetPhysic();

        GameObject dozerbarFront = GameUtility.FindRecursively(dozerBar, "DozerbarFront");
        // Both front pieces are optional, and a missing one is skipped.
        if (dozerbarFront != null) dozerbarFront.collider.material = physic.DozerbarFront;

        GameObject dozerbarFront2 = GameUtility.FindRecursively(dozerBar, "DozerbarFront2");
        if (dozerbarFront2 != null) dozerbarFront2.collider.material = physic.DozerbarFront;
    }
    #endregion

    #region Other Method
    public virtual void ChangeTheme()
    {
        int themeId = ThemeManager.Instance.GetSelectedThemeId(GlobalService.Instance.CurrentGameId);
		// {1:00} pads the theme id to two digits, so theme 3 gives "th03"; the same id selects the
		// bar's body material below.
		Texture2D texture2D = AssetBundlePatchManager.Instance.Load<Texture2D>("Machine", string.Format("DozerbarLight_{0}_th{1:00}", GlobalService.Instance.CurrentGameId, themeId));
        longPushEffect.renderer.material.mainTexture = texture2D;

        string gameIdString = GlobalService.Instance.CurrentGameId.ToString();
        string materialName = string.Format("M_Main_Back_{0}{1:00}", gameIdString, themeId);
        Material material = AssetBundlePatchManager.Instance.Load<Material>("Machine", materialName);
        gameObject.renderer.material = material;
    }

    public virtual void PushStart()
    {
        StartPullAnim();
    }

    public virtual void Load(SaveGameState gameState)
    {
        // Only z is restored from the save, while x and y keep their scene values; the cycle then
        // restarts with a pull from that spot.
        Vector3 position = dozerBar.transform.position;
        position.z = gameState.dozerbarPosition.GetVector3().z;
        dozerBar.transform.position = position;

        StartPullAnim();
    }

    public virtual void Save(SaveGameState gameState)
    {
        gameState.dozerbarPosition.SetVector3(this.dozerBar.transform.position);
    }

    protected virtual void StartPullAnim()
    {
        currentMoveSpeed = moveSpeed;
        // The normal pull target is GetPullPos(0.26) = 4.102956 − 0.234769 ≈ 3.8682.
        currentPullPos = GetPullPos(_pushPosRate);
        this.longPushEffect.SetActive(false);
        if (onPullEvent != null) onPullEvent();

        if (isLongPush)
        {
            // A pending long push is applied once, and it stays armed for the next cycle only
            // while remainLongPushTime is above zero.
            isLongPush = remainLongPushTime > 0.0f;
            SoundDefine.Play(SoundDefine.SoundId.UI_Long_Push, 1.0f);
            currentPullPos = nextPullPos;
            currentMoveSpeed = nextMoveSpeed;
            this.longPushEffect.SetActive(true);
        }

        if (onPushUpdate != null) onPushUpdate(1.0f);
        // Sending 1 then 0 tells full-cycle listeners that the previous cycle finished and a new
        // one is starting.
        if (onFullUpdate != null)
        {
            onFullUpdate(1.0f);
            onFullUpdate(0.0f);
        }

        // Any running tween is stopped first, so a call mid-push (from Load or SetLoadLongPush)
        // replaces it instead of stacking on it.
        iTween.Stop(dozerBar);
        iTween.MoveTo(dozerBar, iTween.Hash(
            "z", currentPullPos,
            "speed", currentMoveSpeed,
            "easetype", iTween.EaseType.easeInOutSine,
            "oncomplete", "WaitForPullComplete",
            "oncompletetarget", this.gameObject,
            "onupdate", "UpdatePullAnim",
            "onupdatetarget", this.gameObject));

        // A tween created while the game is paused is paused at once, so it does not run during
        // the pause.
        if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused) Pause();
    }

    protected float GetPullPos(float rate)
    {
        // A linear map from rate to z: rate 0.665 gives 4.102956 − 0.600466 ≈ 3.5025, about
        // _longPullPos, and rate 1 gives 3.2.
        return _pushPos + _pullLength * rate;
    }

    private void UpdatePullAnim()
    {
        float completeLength = currentPullPos - _pushPos;
        float currentLength = dozerBar.transform.position.z - _pushPos;
        // The ratio is 0 at _pushPos and 1 at the pull target; with target 3.8682 and z 3.9856 it
        // is about 0.5, and full-cycle listeners get 0.25.
        float ratio = currentLength / completeLength;

        if (onPullUpdate != null) onPullUpdate(ratio);
        if (onFullUpdate != null) onFullUpdate(ratio * 0.5f);
    }

    /// <summary>
    /// 引きアニメーション終了
    /// </summary>
    private void WaitForPullComplete()
    {
        if (onPullUpdate != null) onPullUpdate(1.0f);
        // The bar already sits at currentPullPos, so this move only holds it there for the
        // data-map value / 10 seconds before StartPushAnim.
        iTween.MoveTo(dozerBar, iTween.Hash(
            "z", currentPullPos,
            "time", DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 8) / 10.0f,
            "easetype", iTween.EaseType.easeInOutSine,
            "oncomplete", "StartPushAnim",
            "oncompletetarget", this.gameObject));
    }

    /// <summary>
    /// 押しアニメーション開始
    /// </summary>
    private void StartPushAnim()
    {
        iTween.Stop(dozerBar);
        iTween.MoveTo(dozerBar, iTween.Hash(
            "z", _pushPos,
            "speed", currentMoveSpeed,
            "easetype", iTween.EaseType.easeInOutSine,
            "oncomplete", "StartPullAnim",
            "oncompletetarget", this.gameObject,
            "onupdate", "UpdatePushAnim",
            "onupdatetarget", this.gameObject));

        // Push listeners are notified once the push tween has been started.
        if (onPushEvent != null) onPushEvent();
    }

    private void UpdatePushAnim()
    {
        float completeLength = currentPullPos - _pushPos;
        float currentLength = dozerBar.transform.position.z - _pushPos;
        // This is the inverse of the pull ratio, 0 at the pull target and 1 at _pushPos; the
        // full-cycle value maps it onto 0.5–1.
        float ratio = 1.0f - currentLength / completeLength;

        if (onPushUpdate != null) onPushUpdate(ratio);
        if (onFullUpdate != null) onFullUpdate(ratio * 0.5f + 0.5f);
    }
    
    void Update()
    {
        // The counter only decreases while it is non-negative, so it stops just below zero instead
        // of falling forever.
        if (0.0f <= this.remainLongPushTime)
        {
            this.remainLongPushTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// ゲーム一時停止中に呼ばれるFixedUpdate
    /// </summary>
    public virtual void Pause()
    {
        iTween.Pause(this.dozerBar);
    }

    /// <summary>
    /// ゲーム再開時に呼ばれるFixedUpdate
    /// </summary>
    public virtual void Resume()
    {
        iTween.Resume(this.dozerBar);
    }

    public void SetLongPush()
    {
        isLongPush = true;
        // The depth is the full pull (rate 1) when the collection check passes, otherwise
        // _longPushPosRate (0.665).
        nextPullPos = GetPullPos(GlobalService.Instance.Collection.IsCompleteCollection(SolreVel.GameID.James, 0) ? 1.0f : _longPushPosRate);
        nextMoveSpeed = this.moveSpeed;
    }

    public void SetRareLongPush(float rate)
    {
        isLongPush = true;
        // The base rate is scaled by rate, so 0.665 × 0.5 = 0.3325 gives z ≈ 3.8027.
        nextPullPos = GetPullPos((GlobalService.Instance.Collection.IsCompleteCollection(SolreVel.GameID.James, 0) ? 1.0f : _longPushPosRate) * rate);
        nextMoveSpeed = this.moveSpeed;
    }

    public void SetRareLongPushBrownSpecial(float rate)
    {
        isLongPush = true;
        // rate is used directly as the fraction of the full pull length.
        nextPullPos = GetPullPos(rate);
        nextMoveSpeed = this.moveSpeed;
    }

    public void SetLongPushSallySpecial(float rate, float durationTime)
    {
        isLongPush = true;
        nextPullPos = GetPullPos(rate);
        // The speed is fixed at 0.4, and durationTime keeps long pushes repeating every cycle
        // until it runs out.
        nextMoveSpeed = 0.4f;
        remainLongPushTime = durationTime;
    }

    public void SetLoadLongPush(float loadRatio)
    {
        // Restores a long push using whatever nextPullPos is currently stored; a ratio above 0.5
        // means the save was in the push half, so the push starts right away from the current
        // position.
        isLongPush = true;
        StartPullAnim();
        if (loadRatio > 0.5f)
        {
            StartPushAnim();
        }
    }

    public void AddEventPushUpdate(MoveUpdateDelegate moveUpdate)
    {
        // These are plain multicast delegate adds and removes; removing a handler that was never
        // added changes nothing.
        onPushUpdate += moveUpdate;
    }

    public void RemoveEventPushUpdate(MoveUpdateDelegate moveUpdate)
    {
        onPushUpdate -= moveUpdate;
    }

    public void AddEventPullUpdate(MoveUpdateDelegate moveUpdate)
    {
        onPullUpdate += moveUpdate;
    }

    public void RemoveEventPullUpdate(MoveUpdateDelegate moveUpdate)
    {
        onPullUpdate -= moveUpdate;
    }

    public void AddEventItem(MoveUpdateDelegate moveUpdate)
    {
        onFullUpdate += moveUpdate;
    }

    public void RemoveEventItem(MoveUpdateDelegate moveUpdate)
    {
        onFullUpdate -= moveUpdate;
    }

    public void AddEventPush(EventFunction eventFunction)
    {
        onPushEvent += eventFunction;
    }

    public void RemoveEventPush(EventFunction eventFunction)
    {
        onPushEvent -= eventFunction;
    }

    public void AddEventPull(EventFunction eventFunction)
    {
        onPullEvent += eventFunction;
    }

    public void RemoveEventPull(EventFunction eventFunction)
    {
        onPullEvent -= eventFunction;
    }
    #endregion
}
