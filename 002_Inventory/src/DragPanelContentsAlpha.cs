/*
 * Fades a draggable panel's child widgets by their horizontal offset while the panel moves. The
 * object needs a UIDragPanelContents component, which supplies the panel. Initialize caches the
 * panel, its SpringPanel and every child UIWidget, including inactive ones, and then applies the
 * alpha once. Update reapplies the alpha each frame only while IsScrolling sees momentum or an
 * enabled spring, so a panel at rest does no work.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/DragPanel Contents - Alpha")]
public class DragPanelContentsAlpha : MonoBehaviour
{
    Transform myTrans;
    Transform panelTrans;
    UIWidget[] widgets;
    UIDraggablePanel draggablePanel;
    SpringPanel springPanel;

    public float Distance = 500f;

    void Start() { Initialize(); }

    void OnEnable() { Initialize(); }

    void Initialize()
    {
        // This guard makes setup run once. OnEnable fires before Start, so Start normally finds
        // the panel already set and does nothing. A panel that is still null is retried on each
        // enable.
        if (null == draggablePanel)
        {
            draggablePanel = GetComponent<UIDragPanelContents>().draggablePanel;
            if (null != draggablePanel)
            {
                springPanel = draggablePanel.GetComponent<SpringPanel>();
                panelTrans = GetComponent<UIDragPanelContents>().draggablePanel.transform;
            }

            myTrans = transform;
            widgets = GetComponentsInChildren<UIWidget>(true);

            if (null != panelTrans)
            {
                SetAlpha();
            }
        }
    }

    void Update()
    {
        if (true == IsScrolling())
        {
            SetAlpha();
        }
    }

    bool IsScrolling()
    {
        if (null == draggablePanel)
        {
            return false;
        }

        if (Mathf.Abs(draggablePanel.currentMomentum.x) > float.Epsilon)
        {
            return true;
        }

        if (Mathf.Abs(draggablePanel.currentMomentum.y) > float.Epsilon)
        {
            return true;
        }

        if (null != springPanel)
        {
            return springPanel.enabled;
        }
        else
        {
            // The SpringPanel may not exist at setup, so the lookup is retried here and the
            // component is cached once it is found.
            springPanel = draggablePanel.GetComponent<SpringPanel>();
            if(null != springPanel)
            {
                return springPanel.enabled;
            }
        }

        return false;
    }

    public void SetAlpha()
    {
        if (null == panelTrans)
        {
            return;
        }

        // The two local x offsets are added together. For example, with Distance 500 and a sum of
        // 250 the ratio is 0.5, so the alpha is 0.5; a sum of 0 gives full alpha.
        Vector3 vPos = myTrans.localPosition + panelTrans.localPosition;
        float fDistance = Mathf.Abs(vPos.x) / Distance;
        GameUtility.SetWidgetAlpha(widgets, (1f - fDistance));
    }
}
/// <summary>
/// The coroutines are started from this component, so they stop if this object is disabled or
/// destroyed.
/// </summary>
public class GotchaAnimationEvent : MonoBehaviour {
	
	void ActivePrize () {
        StartCoroutine(GotchaPopup.Instance.ActivePrize());
	}

    void ActiveMachine()
    {
        StartCoroutine(GotchaPopup.Instance.ActiveMachine());
        
    }
}
