/*
 * Plays a popup's open and close animations, chosen by Transition, and reports the end through
 * OnOpenFinished and OnCloseFinished. Most animations work on a child named "MoveSet", moved or
 * scaled with iTween, and on a modal background "Sprite (Modal)", faded with TweenAlpha. FadeInOut
 * instead fades every nested UIPanel. iTween reports completion by calling
 * OnOpenCompleteTransition or OnCloseCompleteTransition by name on this GameObject, so those
 * method names must match the strings. Closing through that path deactivates MoveSet and, after
 * OpenAndDisableWhenClosed, the whole object.
 */
using UnityEngine;

public class PopupTransition : MonoBehaviour
{
    public delegate void OnFinishDelegate();

    public float TransitionTime = 0.3f;
    public TransitionType Transition;
    public OnFinishDelegate OnCloseFinished;
    public OnFinishDelegate OnOpenFinished;

    /// <summary>
    /// Once OpenAndDisableWhenClosed sets this flag, nothing here clears it, so every later close
    /// through OnCloseCompleteTransition also deactivates the GameObject.
    /// </summary>
    private bool disabledWhenClosed = false;

    public void OpenAndDisableWhenClosed()
    {
        this.disabledWhenClosed = true;
        this.Open();
    }

    public enum TransitionType
    {
        None,
        FrontBack,
        UpDown,
        DownUp,
        FadeInOut,
    }

    public virtual void Open()
    {
        switch (Transition)
        {
            case TransitionType.FrontBack:
                this.ScaleFrontBack(true);
                break;
            case TransitionType.UpDown:
                this.MoveFrom(true);
                break;
            case TransitionType.DownUp:
                this.MoveFrom(false);
                break;
            case TransitionType.FadeInOut:
                // The background fades to 0.8 alpha while the nested panels fade in, and the
                // finish callback comes from the panel tweens.
                this.BgFade(true, 1f, 0f, 0.8f);
                this.FadePanel(true);
                break;
            // None, or any unlisted value, skips animation and invokes OnOpenFinished at once,
            // inside Open.
            default:
                if (OnOpenFinished != null)
                    OnOpenFinished();
                break;
        }
    }

    public virtual void Close()
    {
        switch (Transition)
        {
            case TransitionType.FrontBack:
                this.ScaleFrontBack(false);
                break;
            case TransitionType.UpDown:
                this.MoveBy(true);
                break;
            case TransitionType.DownUp:
                this.MoveBy(false);
                break;
            case TransitionType.FadeInOut:
                this.BgFade(false, 1f, 0f, 0.8f);
                this.FadePanel(false);
                break;
            // Same for closing, except that this path neither deactivates MoveSet nor honours
            // disabledWhenClosed.
            default:
                if (OnCloseFinished != null)
                    OnCloseFinished();
                break;
        }
    }

    protected void SetSmoothAlpha(GameObject go, float duration, float alpha, UITweener.OnFinished onFinished, UITweener.Method easeType)
    {
        var tweener = TweenAlpha.Begin(go, duration, alpha);
        tweener.method = easeType;
        tweener.onFinished = onFinished;
    }

    protected void BgFade(bool fadeIn, float duration = 1f, float outAlpha = 0f, float inAlpha = 0.8f)
    {
        Transform bg = this.gameObject.transform.FindChild("Sprite (Modal)");
        if (null == bg)
        {
            return;
        }
        if (fadeIn)
        {
            // Alpha is reset to 0 so the fade-in always starts fully transparent. The tween runs
            // for TransitionTime up to inAlpha (0.8 by default).
            bg.GetComponent<UISprite>().color = new Color(255, 255, 255, 0);
            this.SetSmoothAlpha(bg.gameObject, this.TransitionTime, inAlpha, null, UITweener.Method.EaseOut);
        }
        else
        {
            this.SetSmoothAlpha(bg.gameObject, this.TransitionTime, outAlpha, null, UITweener.Method.EaseIn);
        }
    }

    protected void FadePanel(bool fadeIn)
    {
        UIPanel[] panels = gameObject.GetComponentsInChildren<UIPanel>();
        foreach (UIPanel panel in panels)
        {
            // The popup's own panel is skipped, so only nested panels fade.
            if (panel.gameObject == this.gameObject)
            {
                continue;
            }

            if (fadeIn)
            {
                panel.alpha = 0f;
                // Each faded panel raises OnOpenFinished when its tween ends. Two nested panels
                // mean two calls, and none means no call.
                this.SetSmoothAlpha(panel.gameObject, this.TransitionTime, 1f, OnOpenCompleteTransitionTween, UITweener.Method.EaseOut);
            }
            else
            {
                // Close completion goes through OnCloseCompleteTransitionTween, which neither
                // deactivates MoveSet nor honours disabledWhenClosed.
                this.SetSmoothAlpha(panel.gameObject, this.TransitionTime, 0f, OnCloseCompleteTransitionTween, UITweener.Method.EaseIn);
            }
        }
    }

    protected void MoveFrom(bool up)
    {
        BgFade(true, 1f, 0f, 0.8f);
        GameObject moveSet = GameUtility.FindRecursively(transform, "MoveSet");
        if (null == moveSet)
        {
            // Without a MoveSet, completion is reported at once, so OnOpenFinished still fires.
            this.OnOpenCompleteTransition();
            return;
        }

        if (false == moveSet.activeSelf)
        {
            moveSet.SetActive(true);
        }

        int moveDistance = 1200;
        // Speed is twice the distance, so the 1200-unit slide takes about 0.5 s. up makes it start
        // at y -1200 instead of +1200.
        int speed = moveDistance * 2;
        if (up)
        {
            moveDistance *= -1;
        }
        // MoveFrom animates from the offset back to the position set here, so MoveSet always ends
        // at local zero.
        moveSet.transform.localPosition = Vector3.zero;
        iTween.MoveFrom(moveSet, iTween.Hash("y", moveDistance, "speed", speed, "islocal", true, "easetype", iTween.EaseType.spring, "oncomplete", "OnOpenCompleteTransition", "oncompletetarget", gameObject));
    }

    protected void MoveBy(bool down)
    {
        BgFade(false, 1f, 0f, 0.8f);
        GameObject moveSet = GameUtility.FindRecursively(transform, "MoveSet");
        if (null == moveSet)
        {
            this.OnCloseCompleteTransition();
            return;
        }

        if (false == moveSet.activeSelf)
        {
            moveSet.SetActive(true);
        }

        // Moves MoveSet by 2 units (-2 when down) at speed 5, about 0.4 s, on an ease-in-back
        // curve. Unlike MoveFrom, no "islocal" is passed.
        int multiple = 2;
        int speed = 5;

        if (down)
        {
            multiple *= -1;
        }

        moveSet.transform.localPosition = Vector3.zero;
        iTween.MoveBy(moveSet, iTween.Hash("y", multiple, "speed", speed, "easetype", iTween.EaseType.easeInBack, "oncomplete", "OnCloseCompleteTransition", "oncompletetarget", gameObject));
    }

    protected void ScaleFrontBack(bool front)
    {
        // Closing takes half the time. With the default 0.3 s, open scales over 0.3 s and close
        // over 0.15 s.
        float timeTransition = front ? this.TransitionTime : this.TransitionTime * 0.5f;
        this.BgFade(front, timeTransition, 0f, 0.8f);

        GameObject moveSet = GameUtility.FindRecursively(transform, "MoveSet");
        if (null == moveSet)
        {
            if (front)
            {
                this.OnOpenCompleteTransition();
            }
            else
            {
                this.OnCloseCompleteTransition();
            }
            return;
        }

        if (false == moveSet.activeSelf)
        {
            moveSet.SetActive(true);
        }

        var background = GameUtility.FindRecursively(transform, "Sprite (Modal)");
        // The modal background is shown on open and hidden as soon as a close begins.
        if (background != null)
            background.SetActive(front);

        // Scale runs between half size and full size: 0.5 to 1 with a spring on open, and 1 to 0.5
        // linearly on close.
        Vector3 near = new Vector3(0.5f, 0.5f, 0.5f);
        if (front)
        {
            moveSet.transform.localScale = near;
            iTween.ScaleTo(moveSet, iTween.Hash("scale", Vector3.one, "time", timeTransition,
                                                "easetype", iTween.EaseType.spring, "oncomplete", "OnOpenCompleteTransition", "oncompletetarget", gameObject));
        }
        else
        {
            moveSet.transform.localScale = Vector3.one;
            iTween.ScaleTo(moveSet, iTween.Hash("scale", near, "time", timeTransition,
                                                "easetype", iTween.EaseType.linear, "oncomplete", "OnCloseCompleteTransition", "oncompletetarget", gameObject));
        }
    }

    protected void OnOpenCompleteTransitionTween(UITweener tweener)
    {
        if (OnOpenFinished != null)
            OnOpenFinished();
    }

    protected void OnCloseCompleteTransitionTween(UITweener tweener)
    {
        if (OnCloseFinished != null)
            OnCloseFinished();
    }

    protected void OnOpenCompleteTransition()
    {
        if (OnOpenFinished != null)
            OnOpenFinished();
    }

    protected void OnCloseCompleteTransition()
    {
        // MoveSet is hidden once closing ends, and the next Open reactivates it before animating.
        GameObject moveSet = GameUtility.FindRecursively(transform, "MoveSet");
        if (moveSet != null)
            moveSet.SetActive(false);

        if (this.disabledWhenClosed)
            this.gameObject.SetActive(false);

        if (OnCloseFinished != null)
            OnCloseFinished();
    }
}
