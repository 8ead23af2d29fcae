/*
 * Animates a boss-reward item label that flies into the inventory slot for its item type. SetItem
 * stores the type, places the label at the coin's clamped screen x, sets the icon sprite named
 * after the type and enters Appear. The label fades in, holds, and flies to the slot. In Finish it
 * plays the Effect particles, waits 0.6 seconds, syncs coins and chips with GPBaseMain and returns
 * to the effect pool. Only the icon sprite's alpha is animated.
 */
using System.Collections;
using UnityEngine;

public class PointLabel_SallySpecial_BossReward : PointLabelBase
{
    private enum EffectState
    {
        Idle,
        Appear,
        BezierMove,
        Finish,
    }

    SolreVel.ItemType _itemType;
    UISprite iconSprite;
    GameObject effectObject;

    protected override void Awake()
    {
        base.Awake();
        Initialize<EffectState>();
        iconSprite = GameUtility.FindRecursively<UISprite>(transform, "Sprite (Reward)");
        effectObject = GameUtility.FindRecursively(transform, "Effect");
        // Kept hidden until Finish turns it on; Release turns it off again so a pooled label
        // starts without it.
        effectObject.SetActive(false);
    }

    protected override void Pause()
    {
        base.Pause();
        iTween.Pause(this.gameObject);
    }

    protected override void Resume()
    {
        base.Pause();
        iTween.Resume(this.gameObject);
    }

    IEnumerator Appear_Enter()
    {
        yield return new WaitForEndOfFrame();

        float destY = -200.0f;
        iTween.MoveTo(gameObject, iTween.Hash("y", destY, "isLocal", true, "time", 1f, "easetype", "Linear"));

        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", 0.6f,
            "easetype", "Linear",
            "onupdate", "SetAlpha"));

        yield return StartCoroutine(WaitForSecondGamePause(0.6f));
        
        // There is no fade-out here: after fading in, the icon stays visible for 0.3 seconds and
        // through the flight.
        yield return StartCoroutine(WaitForSecondGamePause(0.3f));

        ChangeState(EffectState.BezierMove);
    }

    IEnumerator BezierMove_Enter()
    {
        Vector3 targetPosition = GetTargetPosition();

        TweenBezier bezier = TweenBezier.Begin(this.gameObject, 0.6f, targetPosition);
        bezier.control1 = transform.position;
        bezier.control2 = targetPosition;

        yield return StartCoroutine(WaitForSecondGamePause(0.5f));

        ChangeState(EffectState.Finish);
    }

    IEnumerator Finish_Enter()
    {
        iTween.Stop(this.gameObject);

        ApplyPoint();

        effectObject.SetActive(true);
        GameUtility.PlayParticleSystemRecursively(effectObject.transform);
        yield return StartCoroutine(WaitForSecondGamePause(0.6f));

        // Coins and chips are synced only after the particle wait, just before the label is
        // pooled.
        GPBaseMain.Instance.SyncCoinAndChip();

        Release();
    }

    void Release()
    {
        if (null != effectObject)
        {
            effectObject.SetActive(false);
        }

        if (null != GPBaseMain.Instance)
        {
            GPBaseMain.Instance.gamePlay_CoinQueue.PushInEffectPool(this.gameObject);
        }
    }

    void ApplyPoint()
    {
        if (null == GPBaseMain.Instance) return;
    }

    void SetAlpha(float val)
    {
        if (iconSprite.gameObject.activeSelf == false)
            return;

        iconSprite.alpha = val;
    }

    protected virtual Vector3 GetTargetPosition()
    {
        // Reads _itemType, so SetItem must have run before BezierMove.
        return GPBaseMain.Instance.inventoryController.GetSlotPosition(_itemType);
    }

    public void SetItem(SolreVel.ItemType itemType, Vector3 coinPosition)
    {
        _itemType = itemType;

        float x = Mathf.Clamp(GPBaseMain.Instance.Convert3Dto2D(coinPosition).x, -250f, 250f);
        transform.localPosition = new Vector3(x, -400f, 0);

        // The sprite name is the item type's enum name as text.
        GameUtility.SetSpriteProperty(iconSprite, itemType.ToString(), true);

        SetAlpha(0.0f);
        ChangeState(EffectState.Appear);
    }
}
