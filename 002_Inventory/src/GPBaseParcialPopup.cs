/*
 * Shows a banner that slides up from below the screen, holds, and slides back down, with its text
 * and info set chosen by a ParcialContentsType. ShowParcialPopup maps the type to a
 * ParcialPriority. When no banner is showing, it loads the prefab through ShowPopup, which also
 * calls SetUILink, then activates the child set for that priority, fills the label and starts the
 * ShowAutoPopup coroutine. That coroutine's stages can be resumed through autoPopupState. When a
 * banner is already up, CheckPriority decides whether to send it down early. mCurParcialPriority
 * acts as the busy flag: it returns to Empty whenever the banner is unloaded, which lets the next
 * request show.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;

public class GPBaseParcialPopup : MonoBehaviour
{
    /// <summary>
    /// Values are compared as numbers in CheckPriority. Each name except Max must also match a
    /// child object in the prefab, because SetUILink looks children up by ToString(). Max is the
    /// count used to size mInfoSet.
    /// </summary>
    private enum ParcialPriority
    {
        Empty = 0,
        SellyEvent,
        Gotcha,
        DailyMission,
        AddCoin,
        ChainCombo,
        Slot,
        Max
    }
    
    /// <summary>
    /// The numeric values are matched against the ContentsType column of the ServiceParcialPopup
    /// table in SetPopupMent, so they must stay in step with that data.
    /// </summary>
    public enum ParcialContentsType
    {
        SlotStoryCapsule = 13,
        SlotJackpotJuwel = 14,
        SlotChipChange = 15,
        LevelUpRewardCoin = 30,
        DailyMissionComp = 40,
        ChainComboShower = 50,
        ChainComboShake = 51,
        ChainComboChip = 52,
        ChainComboCapsule = 53,
        ChainComboClearBonus = 54,
        WinSellyEvent = 60,
    }

    /// <summary>
    /// Declaration order matters. ShowAutoPopup runs every stage whose value is at least the
    /// current state, so the state names the stage where a restarted coroutine resumes.
    /// </summary>
    private enum AutoPopupState
    {
        None = 0,
        MoveUp,
        Wait,
        MoveDown,
        Under,
    }
    
    private enum AtlasType
    {
        SlotAtlas = 1,
        ParcialNormalAtlas,
        ParcialBtnAtlas,
    }
    
    /// <summary>
    /// Hold time between moving up and moving down, used for every content type.
    /// </summary>
    private const float mSlotWaitTime = 4.0f;
    private const float mGotchaSlotWaitTime = 5.0f;
    /// <summary>
    /// Duration of each slide in seconds. The coroutines wait exactly this long after starting a
    /// tween before going on.
    /// </summary>
    private const float mPopupmoveTime = 0.6f;
    private const float mPopupPositionZ = -50.0f;
    private GameObject mParcialPopupSet;
    private GameObject[] mInfoSet = null;
    private UISprite mParcialPopupIcon;
    private UISprite mParcialPopupSlotIcon;
    private UISysFontLabel3 mParcialPopupMent;
    
    private Dictionary<int, int> mParcialInfoDictionary = null;
    private string mParcialInfoFilePath = null;
            
    /// <summary>
    /// Local y of the banner while hidden. Prefabs are created here and slid back here.
    /// </summary>
    private float mParcialPopupHidePosY = -500.0f;
    private float mParcialPopupShowPosY = 0.0f;
    
    private ParcialContentsType mContentsType = ParcialContentsType.SlotStoryCapsule;
    /// <summary>
    /// Priority of the request that sent the current banner down early. PopupDownEnd clears it.
    /// </summary>
    private ParcialPriority mNextParcialPriority = ParcialPriority.Empty;
    /// <summary>
    /// Priority of the banner on screen, or Empty when there is none. ShowParcialPopup treats Empty
    /// as the signal that a new banner may be shown.
    /// </summary>
    private ParcialPriority mCurParcialPriority = ParcialPriority.Empty;
    
    private int mSaveSlotValue = 0;
    private int mSaveCoinType = 0;
    
    private ParcialContentsType mSaveContentsType = ParcialContentsType.SlotStoryCapsule;
    
    private AutoPopupState autoPopupState;
    
    private void Awake()
    {
        mParcialPopupShowPosY = 0;
    }
    
    /// <summary>
    /// Binds the icon sprites and label from the whole prefab, then collects one child per
    /// ParcialPriority by name into mInfoSet and hides each child it finds. A missing child leaves
    /// a null slot.
    /// </summary>
    private void SetUILink()
    {
        mParcialPopupIcon = GameUtility.FindRecursively<UISprite>(mParcialPopupSet, "sprite_ParcialPopup_snap");
        mParcialPopupSlotIcon = GameUtility.FindRecursively<UISprite>(mParcialPopupSet, "sprite_ParcialPopup_slotSnap");
        mParcialPopupMent = GameUtility.FindRecursively<UISysFontLabel3>(mParcialPopupSet, "labelExplain");

        mInfoSet = new GameObject[(int)ParcialPriority.Max];
        
        for (int i = 0; i < (int)ParcialPriority.Max; ++i)
        {
            // Lookup is by enum name, so slot 0 is the child named "Empty" and slot 6 is the child
            // named "Slot".
            mInfoSet[i] = GameUtility.FindRecursively(mParcialPopupSet, ((ParcialPriority)i).ToString());
            
            if (null != mInfoSet[i])
            {
                mInfoSet[i].SetActive(false);
            }
        }
        // If ShowPopup is called on its own, the state stays Under, and a later Resume skips
        // straight to the final unload stage.
        autoPopupState = AutoPopupState.Under;
    }
    
    /// <summary>
    /// Returns whether this content type was already recorded as shown. On the first call for a
    /// type it records and saves the type and returns false, so later calls return true. If the
    /// flag storage is missing, it reports a warning and returns true, so the caller treats the
    /// type as already shown.
    /// </summary>
    public bool IsEventOccurred(int slotType)
    {
        // Type 12 is expanded per base game: with BaseGameId 3, 12 * 10 + 3 gives 123. The result
        // is cast to ParcialContentsType even though no named member has that value.
        if (slotType == 12)
        {
            slotType = slotType * 10 + (int)GlobalService.Instance.BaseGameId;
        }

        ParcialContentsType type = (ParcialContentsType)slotType;

        if (AppEnvironment.Instance.AlreadyShowPopupFlag == null)
        {
            ErrorReporter.Instance.SendReport("AppEnvironment AlreadyShowPopupFlag is null", StackTraceUtility.ExtractStackTrace(), LogType.Warning);
            return true;
        }
        
        if (AppEnvironment.Instance.AlreadyShowPopupFlag.ParcialPopup == null)
        {
            ErrorReporter.Instance.SendReport("AppEnvironment AlreadyShowPopupFlag.ParcialPopup is null", StackTraceUtility.ExtractStackTrace(), LogType.Warning);
            return true;
        }

        if (AppEnvironment.Instance.AlreadyShowPopupFlag.ParcialPopup.Contains(type))
        {
            return true;
        }

        // The type is stored before false is returned, so a second call returns true even if the
        // banner is never shown.
        AppEnvironment.Instance.AlreadyShowPopupFlag.ParcialPopup.Add(type);
        AppEnvironment.Instance.AlreadyShowPopupFlag.Save();
        
        return false;
    }
    
    /// <summary>
    /// When idle, shows the banner for parcialType. Otherwise it hands the new priority to
    /// CheckPriority, which may send the current banner down but never displays parcialType itself.
    /// </summary>
    public void ShowParcialPopup(ParcialContentsType parcialType)
    {
        ParcialPriority parcialPriority = GetPriority(parcialType);
        
        if (mCurParcialPriority == ParcialPriority.Empty)
        {
            // ShowPopup must run first because AdjustInfoSet needs the mInfoSet built by
            // SetUILink. mCurParcialPriority must be set before AdjustInfoSet indexes with it, and
            // SetPopupMent then writes into the label that AdjustInfoSet has just rebound.
            ShowPopup();
            
            mContentsType = parcialType;
            mCurParcialPriority = parcialPriority;
            // ShowPopup has already started the upward tween. With MoveUp, the coroutine issues
            // the same tween again and times the first stage.
            autoPopupState = AutoPopupState.MoveUp;
            
            AdjustInfoSet();
            
            SetPopupMent();
            
            StartCoroutine("ShowAutoPopup");
        }
        else
        {
            CheckPriority(parcialPriority);
        }
    }
    
    /// <summary>
    /// Unmapped values, such as the expanded 12x values from IsEventOccurred, fall to Empty. With a
    /// banner showing, CheckPriority(Empty) always sends it down, because every priority is at
    /// least 0.
    /// </summary>
    private ParcialPriority GetPriority(ParcialContentsType parcialType)
    {
        ParcialPriority parcialPriority = ParcialPriority.Empty;
        switch (parcialType)
        {
        case ParcialContentsType.SlotStoryCapsule:
        case ParcialContentsType.SlotJackpotJuwel:
        case ParcialContentsType.SlotChipChange:
            parcialPriority = ParcialPriority.Slot; break;
            
        case ParcialContentsType.LevelUpRewardCoin:
            parcialPriority = ParcialPriority.AddCoin; break;
            
        case ParcialContentsType.DailyMissionComp:
            parcialPriority = ParcialPriority.DailyMission; break;
            
        case ParcialContentsType.ChainComboShower:
        case ParcialContentsType.ChainComboShake:
        case ParcialContentsType.ChainComboChip:
        case ParcialContentsType.ChainComboCapsule:
        case ParcialContentsType.ChainComboClearBonus:
            parcialPriority = ParcialPriority.ChainCombo; break;
            
        case ParcialContentsType.WinSellyEvent:
            parcialPriority = ParcialPriority.SellyEvent; break;

        default:
            parcialPriority = ParcialPriority.Empty; break;
        }
        
        return parcialPriority;
    }
    
    /// <summary>
    /// Shows at most one of the two icon sprites: SlotAtlas uses the slot sprite,
    /// ParcialNormalAtlas uses the normal one, and ParcialBtnAtlas hides both. After
    /// MakePixelPerfect sizes the sprite, its scale is multiplied by 1.2.
    /// </summary>
    private void ActivePopupIcon(AtlasType classType, string spriteName)
    {
        switch (classType)
        {
        case AtlasType.ParcialBtnAtlas:
            mParcialPopupIcon.gameObject.SetActive(false);
            mParcialPopupSlotIcon.gameObject.SetActive(false);
            break;

        case AtlasType.ParcialNormalAtlas:
            mParcialPopupIcon.gameObject.SetActive(true);
            mParcialPopupSlotIcon.gameObject.SetActive(false);
            
            mParcialPopupIcon.spriteName = spriteName;
            mParcialPopupIcon.MakePixelPerfect();
            mParcialPopupIcon.transform.localScale *= 1.2f;
            break;
            
        case AtlasType.SlotAtlas:
            mParcialPopupIcon.gameObject.SetActive(false);
            mParcialPopupSlotIcon.gameObject.SetActive(true);
            
            mParcialPopupSlotIcon.spriteName = spriteName;
            mParcialPopupSlotIcon.MakePixelPerfect();
            mParcialPopupSlotIcon.transform.localScale *= 1.2f;
            break;
        }
    }
    
    /// <summary>
    /// Hides every info set, shows the one for mCurParcialPriority, and rebinds the icon and label
    /// fields to children of that set, so later text and icon writes land on the visible set. The
    /// set for that priority must exist in the prefab.
    /// </summary>
    private void AdjustInfoSet()
    {
        foreach (GameObject infoObj in mInfoSet)
        {
            if (null != infoObj)
            {
                infoObj.SetActive(false);
            }
        }

        GameObject curInfoSetObj = mInfoSet[(int)mCurParcialPriority];
        curInfoSetObj.SetActive(true);
        
        mParcialPopupIcon = GameUtility.FindRecursively<UISprite>(curInfoSetObj, "sprite_ParcialPopup_snap");
        mParcialPopupSlotIcon = GameUtility.FindRecursively<UISprite>(curInfoSetObj, "sprite_ParcialPopup_slotSnap");
        mParcialPopupMent = GameUtility.FindRecursively<UISysFontLabel3>(curInfoSetObj, "labelExplain");
    }
    
    /// <summary>
    /// Takes the text index from the last table row (rows 1 through the length, inclusive) whose
    /// ContentsType equals mContentsType, and keeps 0 if no row matches. For example, a match on
    /// row 3 of five rows gives GetParcialPopupText(3).
    /// </summary>
    private void SetPopupMent()
    {
        int textNum = 0;

        for (int i = 1; i < DontDestroy_Set.GetDataMap().GetDataLength("ServiceParcialPopup") + 1; ++i)
        {
            if ((int)mContentsType == DontDestroy_Set.GetDataMap().GetIntData("ServiceParcialPopup", "ContentsType", i))
            {
                textNum = i;
            }
        }

        string textMent = MessageStr.GetParcialPopupText(textNum);

        // For SlotStoryCapsule the label text is not written here.
        if (mContentsType == ParcialContentsType.SlotStoryCapsule)
        {
        }
        else
        {
            // The message's {0} placeholder becomes a line break.
            mParcialPopupMent.Text = string.Format(textMent, "\n");
        }

        OCLocalization.SetLocal(ref mParcialPopupMent, 26, 22);
        mParcialPopupMent.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Uses the same row lookup as SetPopupMent, but fills {0} with the needed coin count. It
    /// relies on the mContentsType stored by the last ShowParcialPopup, so call it after that.
    /// </summary>
    public void SetGotchaPopupMent(int needCoinCount)
    {
        int textNum = 0;

        for (int i = 1; i < DontDestroy_Set.GetDataMap().GetDataLength("ServiceParcialPopup") + 1; ++i)
        {
            if ((int)mContentsType == DontDestroy_Set.GetDataMap().GetIntData("ServiceParcialPopup", "ContentsType", i))
            {
                textNum = i;
            }
        }
        
        string textMent = MessageStr.GetParcialPopupText(textNum);
        
        mParcialPopupMent.Text = string.Format(textMent, needCoinCount.ToString());

        OCLocalization.SetLocal(ref mParcialPopupMent, 26, 22);
        mParcialPopupMent.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Stops the auto coroutine and the banner's tween without changing autoPopupState, so Resume
    /// can continue from the same stage.
    /// </summary>
    public void Pause()
    {
        if (null != mParcialPopupSet)
        {
            StopCoroutine("ShowAutoPopup");
            iTween.Stop(mParcialPopupSet);
        }
    }
    
    /// <summary>
    /// Restarts ShowAutoPopup from the top. The stage recorded in autoPopupState is rerun in full,
    /// so a banner paused during Wait gets the whole 4 seconds again.
    /// </summary>
    public void Resume()
    {
        if (null != mParcialPopupSet)
        {
            StartCoroutine("ShowAutoPopup");
        }
    }
    
    /// <summary>
    /// Runs up to four stages in order: slide up, hold for mSlotWaitTime, slide down, then clear
    /// mCurParcialPriority and unload. Each stage is gated by autoPopupState &lt;= stage and sets
    /// the state on entry. From MoveUp the full run takes about 0.6 + 4 + 0.6 = 5.2 seconds.
    /// </summary>
    IEnumerator ShowAutoPopup()
    {
        if (autoPopupState <= AutoPopupState.MoveUp)
        {
            // Recreates the banner at the hidden position if it has been destroyed. Unity's ==
            // treats destroyed objects as null, so this also covers an earlier UnloadLazy.
            if (null == mParcialPopupSet)
            {
                mParcialPopupSet = GPBasePopupRoot.LoadAssetBundleLazy(prefabName:"Panel (ParcialPopup)",
                                                                       localPosition:new Vector3 (0, mParcialPopupHidePosY, PopUpManager.ParcialPositionZ),
                                                                       localScale:new Vector3(1.0f,1.0f,1.0f));
                iTween.Stop(mParcialPopupIcon.gameObject);
            }

            autoPopupState = AutoPopupState.MoveUp;

            iTween.MoveTo(mParcialPopupSet, iTween.Hash("y", mParcialPopupShowPosY, "islocal", true, "time", mPopupmoveTime, "easetype", iTween.EaseType.linear));

            yield return new WaitForSeconds(mPopupmoveTime);
        }
        
        if (autoPopupState <= AutoPopupState.Wait)
        {
            autoPopupState = AutoPopupState.Wait;

            yield return new WaitForSeconds(mSlotWaitTime);
        }

        if (autoPopupState <= AutoPopupState.MoveDown)
        {
            if (null == mParcialPopupSet)
            {
                mParcialPopupSet = GPBasePopupRoot.LoadAssetBundleLazy("Panel (ParcialPopup)", new Vector3(0, mParcialPopupHidePosY, PopUpManager.ParcialPositionZ), new Vector3(1.0f, 1.0f, 1.0f));
            }

            autoPopupState = AutoPopupState.MoveDown;

            iTween.MoveTo(mParcialPopupSet, iTween.Hash("y", mParcialPopupHidePosY, "islocal", true, "time", mPopupmoveTime, "easetype", iTween.EaseType.linear));

            yield return new WaitForSeconds(mPopupmoveTime);
        }
        
        // Clearing the priority here is what lets the next ShowParcialPopup show a new banner.
        if (autoPopupState <= AutoPopupState.Under)
        {
            autoPopupState = AutoPopupState.Under;

            mCurParcialPriority = ParcialPriority.Empty;

            GPBasePopupRoot.UnloadLazy(mParcialPopupSet);
        }
        
        yield return null;
    }
    
    /// <summary>
    /// Early exit started by CheckPriority: slides down without the hold, then clears the priority
    /// and unloads. autoPopupState stays None, which ShowParcialPopup overwrites before the next
    /// use.
    /// </summary>
    IEnumerator PopupMoveDown()
    {
        iTween.MoveTo(mParcialPopupSet, iTween.Hash("y", mParcialPopupHidePosY, "islocal", true, "time", mPopupmoveTime, "easetype", iTween.EaseType.linear));

        yield return new WaitForSeconds(mPopupmoveTime);

        mCurParcialPriority = ParcialPriority.Empty;

        PopupDownEnd();

        iTween.Stop(mParcialPopupSet);

        GPBasePopupRoot.UnloadLazy(mParcialPopupSet);
    }
    
    private void PopupDownEnd()
    {
        if (mNextParcialPriority == ParcialPriority.Empty)
        {
            return;
        }

        mNextParcialPriority = ParcialPriority.Empty;
    }
    
    /// <summary>
    /// Creates a new banner at the hidden position with z at mPopupPositionZ, starts its upward
    /// slide and binds the UI fields. It does not unload an existing banner; ShowParcialPopup only
    /// calls it when mCurParcialPriority is Empty.
    /// </summary>
    public void ShowPopup()
    {
        mParcialPopupSet = GPBasePopupRoot.LoadAssetBundleLazy(prefabName:"Panel (ParcialPopup)",localPosition:new Vector3(0, mParcialPopupHidePosY, mPopupPositionZ),
                                                               localScale:new Vector3(1, 1, 1));

        float popupTime = mPopupmoveTime;

        iTween.MoveTo(mParcialPopupSet, iTween.Hash("y", mParcialPopupShowPosY, "islocal", true, "time", popupTime, "easetype", iTween.EaseType.linear));

        SetUILink();
    }
    
    /// <summary>
    /// Removes the banner at once without a slide: stops motion, clears the priority and destroys
    /// the banner.
    /// </summary>
    private void PopupOff()
    {
        iTween.Stop(mParcialPopupSet);
        
        mCurParcialPriority = ParcialPriority.Empty;

        GPBasePopupRoot.UnloadLazy(mParcialPopupSet);
    }
    
    /// <summary>
    /// Smaller enum values take precedence. An incoming request of equal or smaller value sends the
    /// current banner down early: while Slot (6) shows, a DailyMission (3) request gives 6 &gt;= 3,
    /// so PopupMoveDown runs. A larger incoming value, such as Slot while ChainCombo (5) shows,
    /// changes nothing.
    /// </summary>
    private void CheckPriority(ParcialPriority checkPriority)
    {
        if (mCurParcialPriority >= checkPriority)
        {
            mNextParcialPriority = checkPriority;
            // None is below every stage. Stopping the auto coroutine keeps it from unloading the
            // banner while PopupMoveDown is still moving it.
            autoPopupState = AutoPopupState.None;

            StopCoroutine("ShowAutoPopup");

            StartCoroutine("PopupMoveDown");
        }
    }
}
