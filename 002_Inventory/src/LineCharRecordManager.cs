/*
 * Fills a daily character mission record panel each time it is enabled. SetCharData shows the
 * character's icon, name, line, mission texts, level stars and reward, and SetGauge places the
 * progress bar, arrow, point counts and completion stamp, all read from LineMissionManager. Awake
 * runs first: it resolves any unassigned Inspector reference by searching children by name, and it
 * caches the star template's position and the arrow's height, which both later steps rely on.
 * Cancel plays a sound and hands closing to the TransitionManager, while OffUserRecord hides the
 * panel so the next enable refreshes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineCharRecordManager : MonoBehaviour
{
	private readonly float INIT_BAR_LEN;
	/// <summary>
	/// Format pattern for the icon sprite; the character type's name fills the placeholder.
	/// </summary>
	private readonly string LINE_CHARACTER_SPRITE_NAME = "social_icon_{0}";

	private readonly float MAX_BAR_LEN = 1.0f;
	private readonly float MIN_ARROW_POSX = -188.0f;
	private readonly float MAX_ARROW_POSX = 188.0f;
	/// <summary>
	/// Span the arrow travels from INIT_ARROW_POSX over a full success rate; the result is then
	/// held between MIN_ARROW_POSX and MAX_ARROW_POSX.
	/// </summary>
	private readonly float LEN_ARROW_POSX = 390.0f;
	private readonly float INIT_ARROW_POSX = -195.0f;
	private readonly float STAR_GAP = 40.0f;
	
	[SerializeField]
	private UISlider mGaugeSlider;
	/// <summary>
	/// Arrow height cached in Awake, so SetGauge changes only the arrow's x.
	/// </summary>
	private float mArrowPosY;
	[SerializeField]
	private GameObject		mArrowObject;
	[SerializeField]
	private UISprite		mLineCharImg;		// 캐릭터 이미지
	[SerializeField]
	private UISprite		mRewardText;		// 보상 텍스트
	[SerializeField]
	private UILabel			mRewardCountLabel;	// 보상 개수
	[SerializeField]
	private UILabel			mCurrentCountLabel;	// 현재 누적수
	[SerializeField]
	private UILabel			mGoalCountLabel;	// 미션 목표수
	[SerializeField]
	private UISysFontLabel3	mLineCharNameLabel;	// 캐릭터 명 
	[SerializeField]
	private UISysFontLabel3	mLineCharMentLabel;	// 캐릭터 멘트
	[SerializeField]
	private UISysFontLabel3	mDailyTotalCoinLabel;	// 보상갯수
	[SerializeField]
	private UISprite		mRewardImg;			// 보상 이미지
	[SerializeField]
	private UISprite		mTitleImg;			// 미션타이틀
	[SerializeField]
	private UISprite		mDifficultyText;	// 난이도 text
	[SerializeField]
	private GameObject  mStar; // 캐릭터 레벨을 표시하는 별
	/// <summary>
	/// Star copies from the last SetCharData call, kept so the next call can destroy them before
	/// adding new ones.
	/// </summary>
	private List<GameObject> mStarClones = new List<GameObject>();
	[SerializeField]
	private UISysFontLabel3	mExplainLabel;	// 미션 설명
	[SerializeField]
	private UISprite		mRewardGiftImg;		// 선물상자
	[SerializeField]
	private GameObject		mCompleteStamp;	// 달성완료 스탬프
	private void Awake()
	{
		// A reference set in the Inspector is kept; a missing one is found by its child name.
		if (null == mGaugeSlider) mGaugeSlider = GameUtility.FindRecursively<UISlider>(transform, "Slider (Mission)");
		if(null == mArrowObject) mArrowObject = GameUtility.FindRecursively(transform, "Sprite (Arrow)");
		if(null == mLineCharImg) mLineCharImg = GameUtility.FindRecursively<UISprite>(transform, "Sprite (CharIcon)");
		if(null == mRewardText) mRewardText = GameUtility.FindRecursively<UISprite>(transform, "Sprite (RewardText)");
		if(null == mRewardCountLabel) mRewardCountLabel = GameUtility.FindRecursively<UILabel>(transform, "Label (RewardCount)");
		if(null == mCurrentCountLabel) mCurrentCountLabel = GameUtility.FindRecursively<UILabel>(transform, "Label (UserCnt)");
		if(null == mGoalCountLabel) mGoalCountLabel = GameUtility.FindRecursively<UILabel>(transform, "Label (GoalCnt)");
		if(null == mLineCharNameLabel) mLineCharNameLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "label (LineCharName)");
		if(null == mLineCharMentLabel) mLineCharMentLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (CharMent)");
		if(null == mDailyTotalCoinLabel) mDailyTotalCoinLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (MissionMent)");
		if(null == mRewardImg) mRewardImg = GameUtility.FindRecursively<UISprite>(transform, "Sprite (Reward)");
		if(null == mStar) mStar = GameUtility.FindRecursively(transform, "Sprite (Star)");
		if(null == mTitleImg) mTitleImg = GameUtility.FindRecursively<UISprite>(transform, "Sprite (Title)");
		if(null == mDifficultyText)  mDifficultyText = GameUtility.FindRecursively<UISprite>(transform, "Sprite (DifficultyText)");
		if(null == mExplainLabel)  mExplainLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (RewardExplain)");
		if(null == mRewardGiftImg) mRewardGiftImg = GameUtility.FindRecursively<UISprite>(transform, "Sprite (GiftBox)");
		if(null == mCompleteStamp) mCompleteStamp = GameUtility.FindRecursively(transform, "Texture (Complete)");

		
		// The star serves only as a template for the clones, so it stays hidden.
		mStar.SetActive(false);
		SpriteLocalizationManager.Instance.SetLocalizationAtlas(mRewardText);
		SpriteLocalizationManager.Instance.SetLocalizationAtlas( mTitleImg );
		SpriteLocalizationManager.Instance.SetLocalizationAtlas( mDifficultyText );
		
		// Star의 x 좌표 조정
		Vector3 starPos = mStar.transform.localPosition;
		// Puts the star template just right of the difficulty text, at the text's x plus its x
		// scale plus 32.
		starPos.x = mDifficultyText.transform.localPosition.x + mDifficultyText.transform.localScale.x + 32;
		mStar.transform.localPosition = starPos;
		mArrowPosY = mArrowObject.transform.localPosition.y;
	}

	// Use this for initialization
	void Start () {
	}

	void OnEnable()
	{
		SetCharData();
		// Both run before the reward row is aligned below, so the alignment sees the count label
		// and reward image already updated.
		SetGauge();

		// 미션 보상획득 부분
		GameUtility.SetHorizentalAlign(new List<GameObject>(){mRewardGiftImg.gameObject, mRewardText.gameObject, mRewardImg.gameObject, mRewardCountLabel.gameObject}, 
									SolreVel.HorizentalAlign.Center,
									10.0f);
	}

	private void SetCharData()
	{
		LineCharacterType charType = LineMissionManager.Instance.CharacterDailyMission.type;
		// liechar image
		mLineCharImg.spriteName = string.Format(LINE_CHARACTER_SPRITE_NAME, charType);
		mLineCharNameLabel.Text = charType.ToString();
		// The line is looked up by the character type's number in LineCharacterText.
		mLineCharMentLabel.Text = MessageStr.GetSqLiteText("LineCharacterText", "Set_", (int)charType);
		
		// 출석미션 문구, 총 미션보상 문구
		string strDailyMsg = string.Format( MessageStr.GetLocalizationText( MessageStr.LocalizationId.DailyMissionContents ),
											charType.ToString() );
		mDailyTotalCoinLabel.Text = strDailyMsg;
		
		// Static 메세지
		mExplainLabel.Text = MessageStr.GetLocalizationText( MessageStr.LocalizationId.LineCharacterMissionRewardGetMessageExplain );

		// 캐릭터 단계 별
		int level = DataMap.GetInstance().GetIntData("LineCharacterInfo", "Level", (int)charType);
		// Clones start at the template's position, which Awake has already moved; a level of 0 or
		// less adds no stars.
		Vector3 posStar = mStar.transform.localPosition;
		// One clone per level, spaced STAR_GAP apart: level 3 puts stars at x, x+40, x+80. Clones
		// from an earlier enable are removed first.
		foreach(GameObject oldStar in mStarClones)
		{
			if(null != oldStar) Destroy(oldStar);
		}
		mStarClones.Clear();
		for(int i = 0; i < level; i++)
		{
			GameObject star = NGUITools.AddChild(mStar.transform.parent.gameObject, mStar);
			mStarClones.Add(star);
			star.name = string.Format("Star{0}", i+1);
			star.GetComponent<UISprite>().MakePixelPerfect();
		    star.transform.localPosition = new Vector3(posStar.x + (STAR_GAP * i), posStar.y, posStar.z);
			star.SetActive(true);
		}	

		LineMissionManager.Instance.SetRewardImage(ref mRewardImg);
		// Shows only the first reward's amount, so the list needs at least one entry.
		mRewardCountLabel.text = "x " + LineMissionManager.Instance.CharacterDailyMission.rewardItemList[0].amount;
	}
	
	private void SetGauge()
	{
		
		float ratio = LineMissionManager.Instance.SuccessRate;
		// Arrow x follows the rate: 0.5 gives -195 + 195 = 0, 0 gives -195 and is clamped to -188,
		// and 1 gives 195 and is clamped to 188.
		float posx = INIT_ARROW_POSX + (LEN_ARROW_POSX * ratio);
		posx = Mathf.Clamp(posx, MIN_ARROW_POSX, MAX_ARROW_POSX);
		// The bar fills by the same rate, offset by INIT_BAR_LEN.
		mGaugeSlider.sliderValue = INIT_BAR_LEN + (MAX_BAR_LEN * ratio);
		mArrowObject.transform.localPosition = new Vector3(posx, mArrowPosY, 0);
		mCurrentCountLabel.text = LineMissionManager.Instance.CharacterDailyMission.PointForMission.ToString();
		mGoalCountLabel.text = LineMissionManager.Instance.CharacterDailyMission.goalPoint.ToString();

		// The stamp is shown only when the mission is marked complete.
		mCompleteStamp.SetActive(LineMissionManager.Instance.CharacterDailyMission.completeYn);
	}

	#region Click_Event
	public void Click_Btn_Cancel()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);
		// Without an object named TransitionManager, only the sound plays and the panel stays
		// open.
		GameObject transitionManagerObject = GameObject.Find("TransitionManager");
		if( null != transitionManagerObject )
		{
			// Passes this panel, false and the name OffUserRecord to AutoEvent, which matches the
			// name of this class's own close method.
			transitionManagerObject.GetComponent<TransitionManager>().AutoEvent( gameObject, false, "OffUserRecord" );		
		}
	}
	#endregion Click_Event

	public void OffUserRecord()
	{
		// Once deactivated, the next OnEnable rebuilds stars, gauge and texts from current data.
		gameObject.SetActive( false );
	}
}
