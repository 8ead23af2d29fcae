/*
 * Click handler that first notifies an optional ButtonSelecter on another object, then runs
 * onAction or sends functionName to the target, and then locks the trigger. Clearing isMessageOn
 * makes it swallow exactly one click and re-arm. OnReset passes a reset on to the same selector.
 */
using UnityEngine;

public class UIButtonMessageOptional : UIButtonMessage
{
    public GameObject buttonSelecterTarget;
    public bool isMessageOn;
    public string resetFunctionName = "OnReset";

    protected override void Start()
    {
        base.Start();
        // Starting armed means the first click is delivered.
        isMessageOn = true;
    }

    protected override void Send()
    {
        if (triggerLocked)
            return;

        if (string.IsNullOrEmpty(functionName))
            return;

        // With no target set, the message goes to this button's own object.
        if (target == null)
            target = gameObject;

        // コールバック処理がポーズしている時に実行されないように
        // ちょっと待つ
        if (!isMessageOn)
        {
            isMessageOn = true;
            return;
        }

        if (null != buttonSelecterTarget)
        {
            // The selector is told about the click before any action or message runs.
            ButtonSelecter bs = buttonSelecterTarget.GetComponent<ButtonSelecter>();
            if (null != bs)
                bs.OnButtonSelect(gameObject);
        }
        if (onAction != null)
        {
            onAction.Invoke();
            // Once locked, later Send calls return at once until triggerLocked is cleared.
            triggerLocked = true;
        }
        else if (includeChildren)
        {
            // GetComponentsInChildren includes the target's own Transform, so the target also gets
            // the message.
            var t = target.GetComponentsInChildren<Transform>();
            for (int i = 0, imax = t.Length; i < imax; ++i)
            {
                triggerLocked = true;

                Transform tr = t[i];
                tr.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
                isMessageOn = true; 
            }
        }
        else
        {
            triggerLocked = true;
            
            target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
            isMessageOn = true;
        }
    }
    void OnReset()
    {
        // Does nothing when no selector object or ButtonSelecter component is present.
        if (buttonSelecterTarget != null)
        {
            ButtonSelecter bs = buttonSelecterTarget.GetComponent<ButtonSelecter>();
            if (null != bs)
                bs.OnReset();
        }
    }
}
