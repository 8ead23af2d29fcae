/*
 * Shrinks a list item's prize sprite as it moves horizontally away from the centre of its
 * draggable panel. Initialize finds the sprite and panel on Start and on each enable. Update
 * rescales each frame only while IsScrolling reports that the panel is moving.
 */
using UnityEngine;

public class ListItemScaleControl : MonoBehaviour
{

    private Transform myTrans;

    private Transform panelTrans;

    private UISprite spriteItem;
    private UIDraggablePanel draggablePanel;
    private SpringPanel springPanel;

    private float startScaleX;
    private float startScaleY;
    private float scaleValueX;
    private float scaleValueY;
    private float distanceRate;
    public float scaleLimit = 225;
    public float Distance = 315;
    /// <summary>
    /// Smallest fraction of the original size, reached at Distance; Initialize overwrites it with
    /// 0.7.
    /// </summary>
    private float scaleLimitRate = 0.5f;

    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    void OnEnable()
    {
        Initialize();
    }

    private void Initialize()
    {
        spriteItem = GameUtility.FindRecursively<UISprite>(transform, "Sprite (Prize)", false);
        scaleLimitRate = 0.7f;
        // Without an atlas sprite nothing else is set up; on a first call draggablePanel stays
        // null and Update never rescales.
        if (spriteItem.sprite == null)
        {
            return;
        }

        startScaleX = (float)spriteItem.sprite.outer.width;
        startScaleY = (float)spriteItem.sprite.outer.height;

        // The panel lookup happens only once; later enables refresh only the start size and rate.
        if (null == draggablePanel)
        {
            draggablePanel = GetComponent<UIDragPanelContents>().draggablePanel;
            if (null != draggablePanel)
            {
                springPanel = draggablePanel.GetComponent<SpringPanel>();
                panelTrans = GetComponent<UIDragPanelContents>().draggablePanel.transform;
            }
            myTrans = transform;
            if (null != panelTrans)
            {
                SetSpriteScale();
            }

        }
    }

    // Update is called once per frame
    void Update()
    {
        if (IsScrolling())
        {
            SetSpriteScale();
        }
    }

    private bool IsScrolling()
    {
        if (null == draggablePanel)
        {
            return false;
        }
        // Any momentum on either axis, or an enabled SpringPanel (looked up lazily if missing),
        // counts as scrolling.
        if (float.Epsilon < Mathf.Abs(draggablePanel.currentMomentum.x))
        {
            return true;
        }
        if (float.Epsilon < Mathf.Abs(draggablePanel.currentMomentum.y))
        {
            return true;
        }
        if (null != springPanel)
        {
            return springPanel.enabled;
        }
        springPanel = draggablePanel.GetComponent<SpringPanel>();
        if (null != springPanel)
        {
            return springPanel.enabled;
        }
        return false;
    }

    private void SetSpriteScale()
    {
        Vector3 localPos = myTrans.localPosition + panelTrans.localPosition;
        // Example with Distance 315 and rate 0.7: an item 315 units off centre gets 0.7 of its
        // size, one at 157.5 gets 0.85, and one at centre keeps its full size; beyond 315 the
        // factor keeps falling.
        distanceRate = Mathf.Abs(localPos.x) / Distance;

        scaleValueX = startScaleX * (scaleLimitRate + (1.0f - scaleLimitRate) * (1.0f - distanceRate));
        scaleValueY = startScaleY * (scaleLimitRate + (1.0f - scaleLimitRate) * (1.0f - distanceRate));

        spriteItem.transform.SetLocalScaleX(scaleValueX);
        spriteItem.transform.SetLocalScaleY(scaleValueY);
    }
}
