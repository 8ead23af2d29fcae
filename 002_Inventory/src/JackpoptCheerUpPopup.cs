/*
 * Plays the friend-jackpot sequence. OpenManual copies the winner data, fills both panels and
 * starts PopupDirection. PopupDirection slides the popup in from above, holds the Jackpot panel,
 * shrinks it, and swaps to the CheerUp panel, which springs to full size and starts the trophy
 * animation. The close button either first claims a reserved item from the server (when itemKey is
 * non-zero) or goes straight to StartGetEffectCoroutine. That coroutine flies an icon to CoinBox,
 * grants a reward only for a reserved item, finishes the popup and calls onFinished. onFinished is
 * also called when the claim fails.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class JackpoptCheerUpPopup : MonoBehaviour
{
    private const float downAnimationTime = 0.6f;
    /// <summary>
    /// Counts from the start of the slide-in: 0.6 + 2.5 = 3.1 seconds pass before the shrink, so
    /// the Jackpot panel stays still for about 2.5 seconds after it lands.
    /// </summary>
    private const float jackpotPopupWaitTime = downAnimationTime + 2.5f;

    private GameObject jackpotPopupObject;
    private GameObject cheerUpPopupObject;
    /// <summary>
    /// Created in Awake and filled field by field in OpenManual, so the popup reads its own
    /// instance rather than the caller's object. OpenManual needs Awake to have run first.
    /// </summary>
    private DORTERIOJackpotWinnger copyedWinner;
    /// <summary>
    /// Called at the end of the sequence, either after the effect or after a failed claim.
    /// </summary>
    private Action onFinished;

    void Awake()
    {
        this.copyedWinner = new DORTERIOJackpotWinnger();
    }

    public void OpenManual(DORTERIOJackpotWinnger winner, Action finish)
    {
        this.copyedWinner.memberNo = winner.memberNo;
        this.copyedWinner.itemId = winner.itemId;
        this.copyedWinner.itemKey = winner.itemKey;
        this.copyedWinner.amount = winner.amount;
        this.copyedWinner.jackpotAmount = winner.jackpotAmount;
        this.onFinished = finish;

        this.jackpotPopupObject = GameUtility.FindRecursively(this.gameObject.transform, "Jackpot");
        this.cheerUpPopupObject = GameUtility.FindRecursively(this.gameObject.transform, "CheerUp");
        // The Jackpot panel starts visible and CheerUp hidden. Both panels are filled before the
        // coroutine starts, so the later swap only needs SetActive.
        this.jackpotPopupObject.SetActive(true);
        this.cheerUpPopupObject.SetActive(false);

        SetJackpotPopup();
        SetCheerUpPopup();

        StartCoroutine(PopupDirection());
    }

    void SetJackpotPopup()
    {
        var name = UserDataManager.GetFriendName(copyedWinner.memberNo);
        var label = MessageStr.GetLocalizationText(MessageStr.LocalizationId.FriendJackpotGetTitle);
        var message = MessageStr.GetLocalizationText(MessageStr.LocalizationId.FriendJackpotGetText);

        var topLabel = GameUtility.FindRecursively<UISysFontLabel3>(this.jackpotPopupObject.transform, "Label (MessageUp)");
        // In both message templates, the friend's name fills the first placeholder and a line
        // break fills the second.
        topLabel.Text = string.Format(label, name, "\n");

        var downLabel = GameUtility.FindRecursively<UISysFontLabel3>(this.jackpotPopupObject.transform, "Label (MessageDown)");
        downLabel.Text = string.Format(message, name, "\n");

        var thumbnail = GameUtility.FindRecursively<UITexture>(this.jackpotPopupObject.transform, "Texture (Thumbnail)");
        thumbnail.material = ImageURLManager.Instance.GetUserMaterial(this.copyedWinner.memberNo.ToString());

        OCLocalization.SetLocal(ref downLabel, 22, 19);
    }

    void SetCheerUpPopup()
    {
        var popupLabel1 = GameUtility.FindRecursively<UISysFontLabel3>(this.cheerUpPopupObject.transform, "Label (Message01)");
        var popupLabel2 = GameUtility.FindRecursively<UISysFontLabel3>(this.cheerUpPopupObject.transform, "Label (Message02)");
        popupLabel1.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.FriendJackpotMessage1);
        // The integer from row 43 of the GameInfo table fills the first placeholder of the second
        // cheer-up message.
        var jackpotIgnoreMax = DataMap.GetInstance().GetIntData("GameInfo", "Value", 43);
        var cheetUpMessage = MessageStr.GetLocalizationText(MessageStr.LocalizationId.FriendJackpotMessage2);
        popupLabel2.Text = string.Format(cheetUpMessage, jackpotIgnoreMax);

        // The close button is enabled and wired here. OnCloseButton disables it again, so a second
        // tap cannot start another claim.
        var button = GameUtility.FindRecursively<UIButtonMessage>(this.cheerUpPopupObject.transform, "Button (Close)");
        button.enabled = true;
        button.target = this.gameObject;
        button.functionName = "OnCloseButton";
    }

    IEnumerator PopupDirection()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_Jackpot_Friend);

        // 화면 상단 바깥 화면에서 안으로 들어오는 방식의 인터페이스
        var rootPos = this.gameObject.transform.localPosition;
        // The root is placed 800 units up, then eased to local y 0 over downAnimationTime.
        rootPos.y = 800f;
        this.gameObject.transform.localPosition = rootPos;
        iTween.MoveTo(this.gameObject, iTween.Hash("y", 0, "islocal", true, "time", downAnimationTime, "easetype", iTween.EaseType.easeInOutQuad));

        yield return new WaitForSeconds(jackpotPopupWaitTime);

        // 축소
        var zoomOutTime = 0.1f;
        var zoomOutScale = new Vector3(0.5f, 0.5f, 1);
        // The Jackpot panel shrinks to half size in 0.1 seconds. The CheerUp panel then starts
        // from the same half size and springs back to full size over 0.6 seconds.
        iTween.ScaleTo(this.jackpotPopupObject, iTween.Hash("scale", zoomOutScale, "time", zoomOutTime, "easetype", iTween.EaseType.linear));

        yield return new WaitForSeconds(zoomOutTime);

        // 창 교체
        this.jackpotPopupObject.SetActive(false);
        this.cheerUpPopupObject.SetActive(true);

        // 확대
        var zoomInTime = downAnimationTime;
        var backScale = new Vector3(0.5f, 0.5f, 1);
        this.cheerUpPopupObject.transform.localScale = backScale;
        iTween.ScaleTo(this.cheerUpPopupObject, iTween.Hash("scale", Vector3.one, "time", zoomInTime, "easetype", iTween.EaseType.spring));

        yield return new WaitForSeconds(zoomInTime);

        var animator = GameUtility.FindRecursively<tk2dSpriteAnimator>(this.cheerUpPopupObject.transform, "Animation (Trophy)");

        // The completion callback is set right after Play. OnTrophyAnimationComplete follows a
        // finished "trophy2" clip with "trophy2_2" and ignores any other clip.
        animator.Play();
        animator.AnimationCompleted = OnTrophyAnimationComplete;
    }

    void OnTrophyAnimationComplete(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip animClip)
    {
        if (animClip.name.Equals("trophy2"))
        {
            var animator = GameUtility.FindRecursively<tk2dSpriteAnimator>(this.cheerUpPopupObject.transform, "Animation (Trophy)");
            animator.Play("trophy2_2");
        }
    }

    void OnCloseButton()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);

        var button = GameUtility.FindRecursively<UIButtonMessage>(this.cheerUpPopupObject.transform, "Button (Close)");
        button.enabled = false;

        // A non-zero itemKey means a reserved item must be claimed before the effect. Zero skips
        // the server, and the effect then grants nothing.
        if (this.copyedWinner.itemKey != 0)
        {
            RequestGetReservedItem();
        }
        else
        {
            StartCoroutine(StartGetEffectCoroutine());
        }
    }

    void RequestGetReservedItem()
    {
        // 로딩창
        SceneManager.Instance.SetSallyLoading(true);

        DORTERIOGetReservedItem.Request(this.copyedWinner.itemKey, this.copyedWinner.itemId, this.copyedWinner.amount,
            (ResGetReservedItem res) =>
            {
                SceneManager.Instance.SetSallyLoading(false);

                if (res.dozerResult.IsError())
                {
                    // On error the pop-up closes with no reward, and the caller's callback still runs.
                    LazyPopupManager.Instance.Close(SolreVel.PopupName.JackpotWinFriend);
                    GameUtility.CallSafeDelegate(this.onFinished);
                    return;
                }

                // On success the effect runs, and because itemKey is non-zero it grants the stored
                // amount.
                StartCoroutine(StartGetEffectCoroutine());
            });
    }

    IEnumerator StartGetEffectCoroutine()
    {
        var eventTime = downAnimationTime;

        // 이펙트 생성
        var rootObject = GPBaseMain.Instance.Root2DUI;
        // The MovingIcon is placed on the close button's icon in world space and then moved under
        // the 2D root, so it starts from the button but is no longer under the popup.
        var movingEffect = GameUtility.FindRecursively(this.cheerUpPopupObject.transform, "MovingIcon");
        movingEffect.SetActive(true);
        movingEffect.transform.position = this.cheerUpPopupObject.transform.FindChild("Button (Close)").FindChild("Sprite (Icon)").transform.position;
        movingEffect.transform.parent = rootObject.transform;
        movingEffect.transform.localScale = Vector3.one;
        NGUITools.SetLayer(movingEffect, rootObject.layer);

        LazyPopupManager.Instance.Close(SolreVel.PopupName.JackpotWinFriend, true);

        // 코인 이펙트
        yield return new WaitForSeconds(0.3f);
        var coinBox = GameObject.Find("CoinBox");
        var coinBoxPos = coinBox.transform.localPosition;
        // The target is 20 units below CoinBox and 5 lower on z: (300, 400, 0) becomes (300, 380,
        // -5).
        coinBoxPos.y -= 20;
        coinBoxPos.z -= 5;

        var bezier = TweenBezier.Begin(movingEffect, eventTime, coinBoxPos);

        bezier.control1 = movingEffect.transform.localPosition;
        bezier.control2 = coinBoxPos;
        yield return new WaitForSeconds(eventTime);
        iTween.Stop(movingEffect);

        // After the 0.6-second flight the icon gets a punch-scale, and 0.7 seconds later the
        // pickup effect plays at its position. From the click, this adds up to about 0.3 + 0.6 +
        // 0.7 = 1.6 seconds.
        iTween.PunchScale(movingEffect, iTween.Hash("x", 0.5f, "y", 0.5f,
            "time", 1.0f,
            "looptype", iTween.LoopType.pingPong
            ));

        yield return new WaitForSeconds(0.7f);

        var effectObject = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_PostGet, SolreVel.EffectParent.Parent2D);
        effectObject.GetComponent<EffectRecycleController>().Play(movingEffect.transform.position, 1f, 0f, false, 0.25f, 0.25f);
        effectObject.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        // The icon goes back under the CheerUp panel and is hidden, which puts it back where
        // FindRecursively looks for it by name.
        movingEffect.transform.parent = this.cheerUpPopupObject.transform;
        movingEffect.SetActive(false);

        // Only a claimed reserved item adds a reward, and its stored amount is cast to int.
        if (this.copyedWinner.itemKey != 0)
        {
            GPBaseMain.Instance.ProcessReward(SolreVel.RewardType.JackpotLost, (int)this.copyedWinner.amount);
        }
        
        LazyPopupManager.Instance.Finish(SolreVel.PopupName.JackpotWinFriend);

        // Called after Finish, so the caller continues only once the popup has been finished.
        GameUtility.CallSafeDelegate(this.onFinished);
    }
}
