/*
 * A variant of the pusher for two bars that move in opposition: while Bar1 retracts to
 * currentPullPos, Bar2 advances to _pushPos, and when Bar1 pushes, Bar2 returns to _pullPos. Only
 * Bar1 follows the inherited long-push target and speed, and only Bar1's light is toggled; Bar2
 * always uses moveSpeed and the fixed positions. Bar1's tweens drive the same pull, hold, push
 * cycle as the base class and feed the same ratio events. Position is neither saved nor loaded.
 */
using UnityEngine;

public class GimmickPushBarSpecial3 : GimmickPushBar {

    #region Field
    private GameObject dozerBarS1;
    private GameObject dozerBarS2;
    private GameObject longPushEffect1;
    private GameObject longPushEffect2;
    #endregion

    #region Init Method
    /// <summary>
    /// Finds the two bars, their lights and their front colliders under this object instead of a
    /// single bar, and switches both lights off.
    /// </summary>
    protected override void OnAwake()
    {
        this.moveSpeed = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", 7) * 0.01f;
        this.nextMoveSpeed = this.moveSpeed;

        GamePhysics.Physic physic = GamePhysics.Instance.GetPhysic();

        this.dozerBarS1 = GameUtility.FindRecursively(gameObject, "Bar1");
        this.dozerBarS2 = GameUtility.FindRecursively(gameObject, "Bar2");
        // The paths are searched under each bar's own object and include the bar's name.
        this.longPushEffect1 = GameUtility.FindRecursively(this.dozerBarS1, "Bar1/O_Dozer_Light1");
        this.longPushEffect2 = GameUtility.FindRecursively(this.dozerBarS2, "Bar2/O_Dozer_Light2");
        this.longPushEffect1.SetActive(false);
        this.longPushEffect2.SetActive(false);

        //バー先端に跳ね返り力を変更する物理マテリアルを付与
        GameObject dozerbarFront = GameUtility.FindRecursively(gameObject, "Bar1/DozerbarFront1");
        // The front pieces are optional, and a missing one is skipped.
        if (dozerbarFront != null) dozerbarFront.collider.material = physic.DozerbarFront;

        GameObject dozerbarFront2 = GameUtility.FindRecursively(gameObject, "Bar2/DozerbarFront2");
        if (dozerbarFront2 != null) dozerbarFront2.collider.material = physic.DozerbarFront;
    }
    #endregion

    #region Other Method
    public override void ChangeTheme()
    {
        int themeId = ThemeManager.Instance.GetSelectedThemeId(GlobalService.Instance.CurrentGameId);
        // Both lights share one texture and both bars share one material, chosen by game id and
        // the two-digit theme id.
        Texture2D texture2D = AssetBundlePatchManager.Instance.Load<Texture2D>("Machine", string.Format("DozerbarLight_{0}_th{1:00}", GlobalService.Instance.CurrentGameId, themeId));
        longPushEffect1.renderer.material.mainTexture = texture2D;
        longPushEffect2.renderer.material.mainTexture = texture2D;

        string gameIdString = GlobalService.Instance.CurrentGameId.ToString();
        string materialName = string.Format("M_Main_Back_{0}{1:00}", gameIdString, themeId);
        Material material = AssetBundlePatchManager.Instance.Load<Material>("Machine", materialName);
        this.dozerBarS1.renderer.material = material;
        this.dozerBarS2.renderer.material = material;
    }

    public override void PushStart()
    {
        // Any pending long push is dropped and the pull target is reset before the cycle starts.
        this.isLongPush = false;
        currentPullPos = _pullPos;
        StartPullAnim();
    }

    /// <summary>
    /// Left empty, so bar positions are never written to or read from the save.
    /// </summary>
    public override void Load(SaveGameState gameState)
    {
    }

    public override void Save(SaveGameState gameState)
    {
    }

    protected override void StartPullAnim()
    {
        currentMoveSpeed = moveSpeed;
        // Here the normal pull target is the fixed _pullPos rather than a rate-based value.
        currentPullPos = _pullPos;
        this.longPushEffect1.SetActive(false);
        if (onPullEvent != null) onPullEvent();

        if (this.isLongPush)
        {
            // A long push stays armed for the next cycle only while remainLongPushTime is
            // positive.
            this.isLongPush = this.remainLongPushTime > 0.0f;
            SoundDefine.Play(SoundDefine.SoundId.UI_Long_Push, 1.0f);
            currentPullPos = this.nextPullPos;
            currentMoveSpeed = this.nextMoveSpeed;
            this.longPushEffect1.SetActive(true);
        }

        if (onPushUpdate != null) onPushUpdate(1.0f);
        if (onFullUpdate != null)
        {
            onFullUpdate(1.0f);
            onFullUpdate(0.0f);
        }

        // Bar1 carries the chain: its completion calls WaitForPullComplete and its updates call
        // UpdatePullAnim.
        iTween.Stop(this.dozerBarS1);
        iTween.MoveTo(this.dozerBarS1, iTween.Hash(
            "z", currentPullPos,
            "speed", currentMoveSpeed,
            "easetype", iTween.EaseType.easeInOutSine,
            "oncomplete", "WaitForPullComplete",
            "oncompletetarget", this.gameObject,
            "onupdate", "UpdatePullAnim",
            "onupdatetarget", this.gameObject));

        // Bar2 moves forward at the base speed with no callbacks, so it never affects the chain.
        iTween.Stop(this.dozerBarS2);
        iTween.MoveTo(this.dozerBarS2, iTween.Hash(
            "z", _pushPos,
            "speed", this.moveSpeed,
            "easetype", iTween.EaseType.easeInOutSine));

        if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused) Pause();
    }

    private void UpdatePullAnim()
    {
        float completeLength = currentPullPos - _pushPos;
        float currentLength = this.dozerBarS2.transform.position.z - _pushPos;
        // Reports progress from Bar2's z, measured against Bar1's span from currentPullPos to
        // _pushPos: 0 at currentPullPos, 1 at _pushPos; full-cycle listeners get half of that.
        float ratio = 1.0f - currentLength / completeLength;

        if (onPullUpdate != null) onPullUpdate(ratio);
        if (onFullUpdate != null) onFullUpdate(ratio * 0.5f);
    }

    /// <summary>
    /// 引きアニメーション終了
    /// </summary>
    private void WaitForPullComplete()
    {
        if (onPullUpdate != null) onPullUpdate(1.0f);
        // Bar1 already sits at currentPullPos, so this tween is a timed hold before StartPushAnim.
        iTween.MoveTo(this.dozerBarS1, iTween.Hash(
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
        iTween.Stop(this.dozerBarS1);
        iTween.MoveTo(this.dozerBarS1, iTween.Hash(
            "z", _pushPos,
            "speed", currentMoveSpeed,
            "easetype", iTween.EaseType.easeInOutSine,
            "oncomplete", "StartPullAnim",
            "oncompletetarget", this.gameObject,
            "onupdate", "UpdatePushAnim",
            "onupdatetarget", this.gameObject));

        // Bar2 returns to _pullPos while Bar1 pushes, again without callbacks.
        iTween.Stop(this.dozerBarS2);
        iTween.MoveTo(this.dozerBarS2, iTween.Hash(
            "z", _pullPos,
            "speed", this.moveSpeed,
            "easetype", iTween.EaseType.easeInOutSine));

        if (onPushEvent != null) onPushEvent();
    }

    private void UpdatePushAnim()
    {
        float completeLength = currentPullPos - _pushPos;
        // Push progress is read from Bar1: 0 at its pull target and 1 at _pushPos, mapped onto
        // 0.5–1 for full-cycle listeners.
        float currentLength = this.dozerBarS1.transform.position.z - _pushPos;
        float ratio = 1.0f - currentLength / completeLength;

        if (onPushUpdate != null) onPushUpdate(ratio);
        if (onFullUpdate != null) onFullUpdate(ratio * 0.5f + 0.5f);
    }

    /// <summary>
    /// ゲーム一時停止中に呼ばれるFixedUpdate
    /// </summary>
    public override void Pause()
    {
        // Both bars are paused, and the base Pause is not called.
        iTween.Pause(this.dozerBarS1);
        iTween.Pause(this.dozerBarS2);
    }

    /// <summary>
    /// ゲーム再開時に呼ばれるFixedUpdate
    /// </summary>
    public override void Resume()
    {
        iTween.Resume(this.dozerBarS1);
        iTween.Resume(this.dozerBarS2);
    }
    #endregion
}
