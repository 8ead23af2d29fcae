/*
 * Animates a ruby pickup label. SetItem places it at the collected coin's screen x, writes
 * "+amount", makes it transparent and enters Appear. Appear_Enter raises it while fading in and
 * out, then switches to BezierMove, which flies it toward CommonCenterPosition. Finish then stops
 * its tweens, waits, and hands it back to the coin queue's effect pool. Pause and Resume act only
 * on its iTween tweens.
 */
using System.Collections;
using UnityEngine;

public class PointLabel_Ruby : PointLabelBase
{
    private enum EffectState
    {
        Idle,
        Appear,
        BezierMove,
        Finish,
    }

    private UIWidget[] _widgets = null;

    protected override void Awake()
    {
        base.Awake();

        Initialize<EffectState>();

        _widgets = GetComponentsInChildren<UIWidget>();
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

        // SetItem starts the label at local y -400, so this rise covers 200 units in one second.
        float destY = -200.0f;
        iTween.MoveTo(gameObject, iTween.Hash("y", destY, "isLocal", true, "time", 1f, "easetype", "Linear"));

        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", 0.6f,
            "easetype", "Linear",
            "onupdate", "SetAlphaInAllWidget"));

        yield return StartCoroutine(WaitForSecondGamePause(0.6f));

        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 1f,
            "to", 0f,
            "time", 0.4f,
            "easetype", "Linear",
            "onupdate", "SetAlphaInAllWidget"));

        // The state changes after 0.3 seconds of the 0.4-second fade-out, so the flight begins
        // while the label is still faintly visible and the 1-second rise is still running.
        yield return StartCoroutine(WaitForSecondGamePause(0.3f));

        ChangeState(EffectState.BezierMove);
    }

    IEnumerator BezierMove_Enter()
    {
        Vector3 targetPosition = GetTargetPosition();

        // Finish begins after 0.5 of the tween's 0.6 seconds.
        TweenBezier bezier = TweenBezier.Begin(this.gameObject, 0.6f, targetPosition);
        bezier.control1 = transform.position;
        bezier.control2 = targetPosition;

        yield return StartCoroutine(WaitForSecondGamePause(0.5f));

        ChangeState(EffectState.Finish);
    }

    IEnumerator Finish_Enter()
    {
        // Stops any leftover iTween moves or fades before the label is pooled for reuse.
        iTween.Stop(this.gameObject);

        ApplyPoint();

        yield return StartCoroutine(WaitForSecondGamePause(0.6f));
        Release();
    }

    void Release()
    {
        // Without a GPBaseMain instance the label is not pooled and stays where it is.
        if (null != GPBaseMain.Instance)
        {
            GPBaseMain.Instance.gamePlay_CoinQueue.PushInEffectPool(this.gameObject);
        }
    }

    void ApplyPoint()
    {
        if (null == GPBaseMain.Instance) return;
    }

    void SetAlphaInAllWidget(float val)
    {
        if (_widgets != null)
        {
            int length = _widgets.Length;
            for (int i = 0; i < length; ++i)
            {
                UIWidget widget = _widgets[i];

                if (widget.gameObject.activeSelf == false)
                    continue;

                widget.alpha = val;
            }
        }
    }

    protected virtual Vector3 GetTargetPosition()
    {
        return GameUtility.FindFast("CommonCenterPosition", "FastFind").transform.position;
    }

    public void SetItem(Vector3 coinPosition, int amount)
    {
        // Only the x of the coin's converted position is kept, clamped to ±250; for example, a
        // converted x of 320 becomes 250.
        float x = Mathf.Clamp(GPBaseMain.Instance.Convert3Dto2D(coinPosition).x, -250f, 250f);
        transform.localPosition = new Vector3(x, -400f, 0);

        UILabel label = GameUtility.FindRecursively<UILabel>(transform, "Label (Amount)");
        if (label != null)
        {
            label.text = string.Format("+{0}", amount);
        }
        
        SetAlphaInAllWidget(0.0f);
        ChangeState(EffectState.Appear);
    }
}
