/// <summary>
/// Shows a paged tutorial popup whose pages are rows of the TutorialPopup data table. Awake picks
/// the rows by level and turns them into a page range, Start finds the widgets and wires the
/// buttons, and each button press moves the current page and then redraws the text, picture and
/// arrows. The Close button shuts the popup and then calls onFinish.
/// </summary>
public class TutorialPopupManager : UnityEngine.MonoBehaviour
{
    private const string mDataTabelName = "TutorialPopup";
    private IntRangeController mTutorialPage = null;
    private UISysFontLabel3 mContentsExplain = null;
    private UISysFontLabel3 mBelowExplain = null;
    private UISprite mTitle = null;
    private UISprite mIllustration = null;
    private UIButtonMessage mCancleButton = null;
    private UIButtonMessage mLeftPageButton = null;
    private UIButtonMessage mRightPageButton = null;
    /// <summary>
    /// Row ids from the TutorialPopup table that match the level condition used in Awake.
    /// </summary>
    private System.Collections.Generic.List<int> mIDLsit; //!< DB IDList

    private int mStartPage = -1;
    private int mEndPage = -1;
    private int mCurPage = -1;
    /// <summary>
    /// Set to -1 and not changed by any code in this class.
    /// </summary>
    private int mPrePage = -1;

    private int mDataIndex = 0;
    public System.Action onFinish;

    //--------------------------------------------------------------//

    void Awake()
    {
        // Outside game mode, rows are taken with Condition.SameLarge against level 0; in game
        // mode, only rows for the player's current level are taken.
        if (AppEnvironment.Instance.IsGameMode() == false)
            mIDLsit = DataMap.GetInstance().GetIDListByCondition(mDataTabelName, "Level", 0, DataMap.Condition.SameLarge);
        else
            mIDLsit = DataMap.GetInstance().GetIDListByCondition(mDataTabelName, "Level", GlobalService.Instance.Player.Level, DataMap.Condition.Same);

        // At least one row must match, since indexing [0] on an empty list throws.
        mStartPage = mIDLsit[0];
        // The row ids are taken to be consecutive, so the range is worked out from the first id
        // and the count, for example ids 5, 6 and 7 give pages 5 to 7.
        mEndPage = (mIDLsit[0] + mIDLsit.Count) - 1;

        mTutorialPage = new IntRangeController(mStartPage, mEndPage);
        mCurPage = mStartPage;

        return;
    }

    void Start()
    {
        // The widgets must be found before RefreshInfo and RefreshButton, since both use those
        // fields.
        SetUILink();
        SetButtonMessage();
        RefreshInfo();
        RefreshButton();
        mContentsExplain.gameObject.SetActive(true);
        mBelowExplain.gameObject.SetActive(true);
        mTitle.gameObject.SetActive(true);
        mIllustration.gameObject.SetActive(true);

        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
        return;
    }

    //--------------------------------------------------------------//

    private void OnPressCloseButton()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);

        if (AppEnvironment.Instance.IsGameMode())
        {
        }

        // The popup is closed before onFinish runs.
        LazyPopupManager.Instance.Close(SolreVel.PopupName.Tutorial);

        if (onFinish != null)
        {
            onFinish();
        }
        return;
    }

    private void OnPressLeftButton()
    {
        // The tap sound plays only when the page can actually move back.
        if (mCurPage != mStartPage)
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_BT_Tap);
        }

        // mCurPage is set to whatever the range controller returns, so the controller keeps the
        // page within its range.
        mCurPage = mTutorialPage.Decrease();
        RefreshInfo();
        RefreshButton();
        return;
    }

    private void OnPressRightButton()
    {
        // The tap sound plays only when the page can actually move forward.
        if (mCurPage != mEndPage)
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_BT_Tap);
        }

        mCurPage = mTutorialPage.Increase();
        RefreshInfo();
        RefreshButton();
        return;
    }

    //-----------------------------------------------------------------//
    // 초기화
    //-----------------------------------------------------------------//
    private void SetUILink()
    {
        mContentsExplain = GameUtility.FindRecursively<UISysFontLabel3>(transform, "labelExplain");
        mBelowExplain = GameUtility.FindRecursively<UISysFontLabel3>(transform, "labelExplainBelow");
        mTitle = GameUtility.FindRecursively<UISprite>(transform, "Sprite (title)");
        mIllustration = GameUtility.FindRecursively<UISprite>(transform, "Sprite (illustration)");
    }

    private void SetButtonMessage()
    {
        mCancleButton = GameUtility.FindRecursively<UIButtonMessage>(transform, "CancleButton");
        mLeftPageButton = GameUtility.FindRecursively<UIButtonMessage>(transform, "LeftButton");
        mRightPageButton = GameUtility.FindRecursively<UIButtonMessage>(transform, "RightButton");

        // The three buttons reach these private methods only by their names as strings, so
        // renaming a handler breaks its button without any compile error.
        mCancleButton.target = gameObject;
        mLeftPageButton.target = gameObject;
        mRightPageButton.target = gameObject;

        mCancleButton.functionName = "OnPressCloseButton";
        mLeftPageButton.functionName = "OnPressLeftButton";
        mRightPageButton.functionName = "OnPressRightButton";

        return;
    }

    //-----------------------------------------------------------------//
    // 갱신
    //-----------------------------------------------------------------//
    private void RefreshInfo()
    {
        // The current page number is used as the row id for both the illustration and the text.
        mIllustration.spriteName = DataMap.GetInstance().GetStrData(mDataTabelName, "IllustName", mCurPage);
        mTitle.spriteName = "TutorialTitle";
        // Both sprites are resized to the native size of the sprite just set.
        mIllustration.MakePixelPerfect();
        mTitle.MakePixelPerfect();
        mContentsExplain.Text = MessageStr.GetSqLiteText(mDataTabelName, "Text_", mCurPage);
        mBelowExplain.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.TutorialEtcMessage);
        return;
    }

    private void RefreshButton()
    {
        // A single page hides both arrows, and at either end only the arrow that can still move
        // the page is shown.
        if (mEndPage == mStartPage)
        {
            mLeftPageButton.gameObject.SetActive(false);
            mRightPageButton.gameObject.SetActive(false);
        }
        else if (mCurPage == mEndPage)
        {
            mLeftPageButton.gameObject.SetActive(true);
            mRightPageButton.gameObject.SetActive(false);
        }
        else if (mCurPage == mStartPage)
        {
            mLeftPageButton.gameObject.SetActive(false);
            mRightPageButton.gameObject.SetActive(true);
        }
        else
        {
            mLeftPageButton.gameObject.SetActive(true);
            mRightPageButton.gameObject.SetActive(true);
        }
        return;
    }
}
