/*
 * Drives the in-game daily-mission gauge, made of a slider, an arrow marking progress and an
 * animated character image. SetInit hides the whole object when there is no mission info or its
 * reward is already taken. Otherwise it sets the character sprite, calls SetGauge and restarts the
 * SwingShake coroutine. SetGauge reads the mission progress rate, moves the slider and arrow,
 * plays punch effects and sets aniState. SwingShake polls aniState to switch from a rocking swing
 * to a repeating punch pulse once progress reaches WARNING_RATE.
 */
using System.Collections;
using UnityEngine;

public class LineMissionController : MonoBehaviour
{
    readonly float INIT_BAR_LEN = 0f;
    readonly float MAX_BAR_LEN = 1f;

    /// <summary>
    /// The arrow's x is INIT_ARROW_POSX plus LEN_ARROW_POSX times the rate, then clamped: rate 0
    /// gives -54.5, clamped to -53; rate 0.5 gives 0; rate 2 gives 163.5, clamped to 106.
    /// </summary>
    readonly float INIT_ARROW_POSX = -54.5f;
    readonly float LEN_ARROW_POSX = 109f;
    readonly float MIN_ARROW_POSX = -53f;
    readonly float MAX_ARROW_POSX = 106f;
    readonly float WARNING_RATE = 0.8f;

    enum CHAR_ANI_STATE
    {
        SWING = 0,
        PUNCH,
        END
    }

    float mArrowPosY;
    int mRateLevel;

    UISprite mLineCharImg;
    UISlider mGaugeSlider;
    GameObject mArrowObject;
    GameObject mEffectImg;
    GameObject mEffectCircle;
    UIButtonMessage mBtnMessageInfo;

    CHAR_ANI_STATE aniState;
    Coroutine mSwingRoutine;

    void Awake()
    {
        mLineCharImg = GameUtility.FindRecursively<UISprite>(transform, "Sprite (CharImg)");
        mGaugeSlider = gameObject.GetComponent<UISlider>();
        mArrowObject = GameUtility.FindRecursively(transform, "Sprite (Arrow)");
        // Only the arrow's x changes later; SetGauge reuses this y.
        mArrowPosY = mArrowObject.transform.localPosition.y;
        mEffectImg = GameUtility.FindRecursively(transform, "Sprite (Gauge Effect)");
        mEffectCircle = GameUtility.FindRecursively(transform, "Sprite (EffectCircle)");
        mBtnMessageInfo = GameUtility.FindRecursively<UIButtonMessage>(transform, "Button (DailyMission)");
        mBtnMessageInfo.onAction = delegate
        {
            LazyPopupManager.Instance.Open(SolreVel.PopupName.DailyMissionPopup);
        };
        mEffectCircle.SetActive(false);
    }

    void Start()
    {
        SetInit();
    }

    public void SetInit()
    {
        if (GlobalService.Instance.DailyMission.DailyMissionInfo == null ||
            GlobalService.Instance.DailyMission.DailyMissionInfo.rewardYn)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        mEffectCircle.SetActive(false);

        // SetGauge must run before SwingShake starts, because the coroutine's first check reads
        // the aniState that SetGauge has just set.
        SetCharImg();
        SetGauge();

        // Stops leftover RotateAdd or ScaleTo tweens so they do not keep moving the image after
        // SetCharImg has reset its rotation.
        iTween.Stop(mLineCharImg.gameObject);
        // Each SetInit stops the SwingShake coroutine it started before and starts a new one.
        if (mSwingRoutine != null)
            StopCoroutine(mSwingRoutine);
        mSwingRoutine = StartCoroutine(SwingShake(mLineCharImg.gameObject, 10f, 0.35f));
    }

    void SetCharImg()
    {
        GameUtility.SetSpriteProperty(mLineCharImg, string.Format("mission_character_{0}",
            GlobalService.Instance.DailyMission.DailyMissionInfo.characterType), true);

        Vector3 charPos = mLineCharImg.transform.localPosition;
        // Per-character vertical offset of the image; types not listed keep their current y.
        switch (GlobalService.Instance.DailyMission.DailyMissionInfo.characterType)
        {
            case LineCharacterType.BROWN:
                charPos.y = 1.3f;
                break;
            case LineCharacterType.MOON:
                charPos.y = 0.5f;
                break;
            case LineCharacterType.JAMES:
                charPos.y = 0f;
                break;
            case LineCharacterType.EDWARD:
                charPos.y = 4.9f;
                break;
            case LineCharacterType.LEONARD:
                charPos.y = 0.77f;
                break;
            case LineCharacterType.JESSICA:
                charPos.y = 3.2f;
                break;


            case LineCharacterType.CONY:
                charPos.y = 4.5f;
                break;


        }

        mLineCharImg.transform.localPosition = charPos; ;
        mLineCharImg.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    public void SetGauge()
    {
        // Returns when the object is inactive, so calling SetGauge on a hidden gauge leaves the
        // slider, arrow and aniState unchanged.
        if (gameObject.activeInHierarchy == false)
            return;

        float myRate = GlobalService.Instance.DailyMission.GetMissionProgress();
        float posX = INIT_ARROW_POSX + (LEN_ARROW_POSX * myRate);
        posX = Mathf.Clamp(posX, MIN_ARROW_POSX, MAX_ARROW_POSX);

        aniState = myRate < WARNING_RATE ? CHAR_ANI_STATE.SWING : CHAR_ANI_STATE.PUNCH;

        mGaugeSlider.sliderValue = INIT_BAR_LEN + (MAX_BAR_LEN * myRate);
        mArrowObject.transform.localPosition = new Vector3(posX, mArrowPosY, 0);

        iTween.PunchScale(gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.5f));

        GameObject gaugeBar = GameUtility.FindRecursively(transform, "Sprite (Gauge Bar)");
        if (null != gaugeBar)
        {
            iTween.PunchScale(gaugeBar, iTween.Hash("x", 10f, "time", 0.5f));
        }
        StartCoroutine(PunchAlpha(mEffectImg, 0f, 0.4f));
    }

    /// <summary>
    /// Fades the gauge effect sprite to full alpha over InDur, waits InDur, then fades it out over
    /// outDur; with 0 and 0.4 it flashes on at once and fades over 0.4 seconds.
    /// </summary>
    IEnumerator PunchAlpha(GameObject mGo, float InDur, float outDur)
    {
        TweenAlpha.Begin(mEffectImg, InDur, 1f);
        yield return new WaitForSeconds(InDur);
        TweenAlpha.Begin(mEffectImg, outDur, 0f);
    }

    IEnumerator SwingShake(GameObject mGo, float mAngle, float dur)
    {
        // With mAngle 10 and dur 0.35, the first move tilts 10 degrees in 0.35 seconds. Each loop
        // pass then turns -20 and +20 degrees in 0.7 seconds each, rocking between -10 and +10.
        if (aniState == CHAR_ANI_STATE.SWING)
        {
            iTween.RotateAdd(mGo, iTween.Hash("z", mAngle, "time", dur, "easetype", iTween.EaseType.easeInOutExpo));
            yield return new WaitForSeconds(dur);
        }

        // aniState is rechecked only after a full 1.4-second pass, so a later SetGauge that
        // reaches WARNING_RATE ends the swing at the next pass boundary; if aniState was already
        // PUNCH at start, the swing is skipped entirely.
        while (aniState == CHAR_ANI_STATE.SWING)
        {
            iTween.RotateAdd(mGo, iTween.Hash("z", -2 * mAngle, "time", 2 * dur, "easetype", iTween.EaseType.easeInOutQuad));
            yield return new WaitForSeconds(2 * dur);
            iTween.RotateAdd(mGo, iTween.Hash("z", 2 * mAngle, "time", 2 * dur, "easetype", iTween.EaseType.easeInOutQuad));
            yield return new WaitForSeconds(2 * dur);
        }
        // Reached only once aniState becomes PUNCH; this loop never ends, so the character stays
        // in the punch state until SetInit restarts it or the object is disabled or destroyed.
        mGo.transform.localRotation = Quaternion.identity;

        mEffectCircle.SetActive(true);
        mEffectCircle.GetComponent<UISprite>().MakePixelPerfect();
        Vector3 initSize = mGo.transform.localScale;
        Vector3 circleSize = mEffectCircle.transform.localScale;

        // Each pass lasts 0.84 seconds. The character pops to 1.25 times its captured scale, dips
        // to 1.15, returns to 1.25 and settles back. Meanwhile the circle restarts at half size
        // and full alpha, grows to 1.85 times its captured scale over 0.8 seconds and fades out
        // over 0.5.
        while (true)
        {
            iTween.ScaleTo(mGo, iTween.Hash("scale", initSize * 1.25f, "time", 0.18f, "easetype", iTween.EaseType.easeOutCirc));
            mEffectCircle.transform.localScale = 0.5f * circleSize;
            mEffectCircle.GetComponent<UISprite>().alpha = 1f;
            iTween.ScaleTo(mEffectCircle, iTween.Hash("scale", circleSize * 1.85f, "time", 0.8f, "easetype", iTween.EaseType.linear));
            yield return new WaitForSeconds(0.19f);

            iTween.ScaleTo(mGo, iTween.Hash("scale", initSize * 1.15f, "time", 0.1f, "easetype", iTween.EaseType.easeInOutQuad));
            yield return new WaitForSeconds(0.1f);
            iTween.ScaleTo(mGo, iTween.Hash("scale", initSize * 1.25f, "time", 0.1f, "easetype", iTween.EaseType.easeInOutQuad));
            TweenAlpha.Begin(mEffectCircle, 0.5f, 0f);
            yield return new WaitForSeconds(0.11f);

            iTween.ScaleTo(mGo, iTween.Hash("scale", initSize, "time", 0.18f, "easetype", iTween.EaseType.easeOutCirc));
            yield return new WaitForSeconds(0.44f);
        }
    }
}
