/*
 * Shows an on-screen countdown that follows a 3D target. Awake moves it under the DefaultPanel,
 * caches its label and sprites and shows only the ready sprite. Reset refills the time from
 * LimitTime and goes back to ready, and StartTimer shows the number. Each Update moves the timer
 * to the target's converted position plus an offset. Unless the timer is ready, paused or already
 * at zero, Update also counts elaspedTime down, fires onTimeOut on the frame it reaches zero and
 * updates the shown whole seconds.
 */
using UnityEngine;

public class ObstacleTimer : MonoBehaviour
{
    //--------------------------------------------------------------------------
    //  Member
    //--------------------------------------------------------------------------
    public delegate void OnTimeOut();

    [SerializeField]
    private Vector3 offsetPosition      = new Vector3(0.0f, 0.15f, 0.0f);
    private float limitTime             = 30.0f;
    private int currentTime             = 30;
    private int warningTime             = 5;

    private UILabel timeLabel;    
    private UISprite normalBgSprite;
    private UISprite warningBgSprite;
    private UISprite readySprite;
    private float elaspedTime = 0.0f;
    private Transform targetTm;
    private Transform cachedTrans;

    public OnTimeOut onTimeOut;

    private bool bReady = false;
    private bool bPause = false;

    /// <summary>
    /// The setter sets the float countdown directly, but the label only follows downward. For
    /// example, with currentTime 10, setting 20 makes elaspedTime 20 while the label stays at 10
    /// until the countdown drops below 10.
    /// </summary>
    public int CurrentTime
    {
        get { return currentTime; }

        set 
        {
            elaspedTime = value;
            SetTime(value); 
        }
    }

    public float LimitTime
    {
        get { return limitTime; }
        set { limitTime = value; }
    }

    public int WarningTime
    {
        get { return warningTime; }
        set { warningTime = value; }
    }

    public void SetTargetTransform(Transform tm)
    {
        targetTm = tm;
    }

    void SetTime(int time)
    {
        // Only a smaller value is applied, so the shown number never rises here and the punch runs
        // once for each whole second that changes.
        if (currentTime <= time) 
            return;

        currentTime = time;
        timeLabel.text = currentTime.ToString();

        // Nothing here switches back to the normal background; only Reset and StartTimer change
        // the backgrounds again.
        if (currentTime <= warningTime)
        {
            normalBgSprite.gameObject.SetActive(false);
            warningBgSprite.gameObject.SetActive(true);
        }

        iTween.PunchScale(gameObject, iTween.Hash(
            "name", "label_punchscale",
            "x", 1.1f,
            "y", 1.1f,
            "time", 0.9f));
    }

    public void Reset()
    {
        bReady = true;
        bPause = false;

        elaspedTime = LimitTime;
        // The cast drops the fraction. With a LimitTime of 12.7, the label shows 12, and the first
        // countdown value, 13, is ignored by SetTime.
        currentTime = (int)LimitTime;
        timeLabel.text = currentTime.ToString();

        readySprite.gameObject.SetActive(true);
        timeLabel.gameObject.SetActive(false);
        normalBgSprite.gameObject.SetActive(false);
        warningBgSprite.gameObject.SetActive(false);
    }

    //--------------------------------------------------------------------------
    //  Unity Event
    //--------------------------------------------------------------------------
    void Awake()
    {
        GameObject defaultPanel = GameObject.FindGameObjectWithTag("DefaultPanel");

        if (null == defaultPanel)
        {
            // The report includes the current game id and the object name.
            string strMessage = string.Format("defaultPanel is null. Stage: {0}. ObjectName: {1}", GlobalService.Instance.CurrentGameId, name);
            ErrorReporter.Instance.SendReport(strMessage, StackTraceUtility.ExtractStackTrace(), LogType.Error);  
        }


        // Reparenting and taking the panel's layer let the panel draw the timer; scale and
        // rotation are reset to neutral for the new parent.
        transform.parent = defaultPanel.transform;
        transform.localScale = Vector3.one;
        transform.rotation = Quaternion.identity;
        NGUITools.SetLayer(gameObject, defaultPanel.layer);

        cachedTrans = transform;

        timeLabel = GameUtility.FindRecursively(transform, "Label (Time)").GetComponent<UILabel>();
        normalBgSprite = GameUtility.FindRecursively(transform, "Sprite (Normal)").GetComponent<UISprite>();
        warningBgSprite = GameUtility.FindRecursively(transform, "Sprite (Warning)").GetComponent<UISprite>();

        readySprite = GameUtility.FindRecursively(transform, "Sprite (Ready)").GetComponent<UISprite>();

        if (null == timeLabel || null == normalBgSprite || null == warningBgSprite || null == readySprite)
        {
            string strMessage = string.Format("null eception. Stage: {0}. ObjectName: {1}. obj {2}{3}{4}{5}", GlobalService.Instance.CurrentGameId,
                                                name, timeLabel, normalBgSprite, warningBgSprite, readySprite);
            ErrorReporter.Instance.SendReport(strMessage, StackTraceUtility.ExtractStackTrace(), LogType.Error);
        }

        readySprite.gameObject.SetActive(true);
        timeLabel.gameObject.SetActive(false);
        normalBgSprite.gameObject.SetActive(false);
        warningBgSprite.gameObject.SetActive(false);
    }

    void Start()
    {
    }

    public void StartTimer()
    {
        bReady = false;
        readySprite.gameObject.SetActive(false);
        timeLabel.gameObject.SetActive(true);
        normalBgSprite.gameObject.SetActive(true);
        warningBgSprite.gameObject.SetActive(false);
    }

    void Update()
    {
        // Without a target, the timer neither moves nor counts down, because the countdown comes
        // after this return.
        if (null == targetTm)
            return;

        Vector3 pos = GPBaseMain.Instance.Convert3Dto2D(targetTm.position);
        pos.z = 0.1f;
        cachedTrans.position = pos + offsetPosition;

        if (bReady)
            return;

        if (bPause)
            return;

        // Once the countdown is at zero it stays stopped, so onTimeOut fires only once until Reset
        // or CurrentTime gives it time again.
        if (elaspedTime <= 0.0f)
            return;

        elaspedTime -= Time.deltaTime;

        if (elaspedTime <= 0.0f && null != onTimeOut)
        {
            onTimeOut();
        }

        // Rounding up keeps the shown number until a full second has passed. For example, 4.2
        // shows 5, and a value just below zero shows 0.
        SetTime(Mathf.CeilToInt(elaspedTime));
	}

    /// <summary>
    /// Pausing stops only the countdown; Update still keeps the timer positioned over its target.
    /// </summary>
    public void Pause()
    {
        bPause = true;
    }

    public void Resume()
    {
        bPause = false;
    }
}
