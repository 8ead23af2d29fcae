/*
 * Tracks the player's level and experience and shows them on the level gauge under
 * "U_main_userLevel". Start reads level and total exp from the player and uses the DataMap "Exp"
 * table: TotalExp of the current level is subtracted from total exp, and NeedExp of the next level
 * is the span the gauge fills. AddExp adds exp on each call; when the span is full,
 * SetLevelUpProcess saves first and applies the level-up only in the save callback, then opens the
 * level-up popup between the before and after delegates. At maxLevel, the table's row count, the
 * gauge is fixed full and exp stops growing. A once-per-second timer shows or hides the exp-event
 * badge when the event state changes.
 */
using UnityEngine;

public class GPBaseLevelManager : MonoBehaviour 
{
	/// <summary>
	/// The same name is used for LockPause and UnlockPause, so the pair matches.
	/// </summary>
	const string pauseLockName = "LevelManager";
	
	protected GameObject mLevelSet;
	protected UISlider mLevelGage;
	protected UILabel mLevelLabel;
	protected UILabel mExpLabel;
	protected UISysFontLabel3 mExpMaxLabel;
	protected UIFilledSprite mLevelGageImg;
	protected int mUserLevel = 1;
	protected int mExpMultiple = 1;
	protected int mUserTotalExp = 0;
	/// <summary>
	/// mUserExp is the exp within the current level, and mNeedExp is the exp needed to fill that
	/// level.
	/// </summary>
	protected int mUserExp = 0;
	protected int mNeedExp = 0;
	protected int maxLevel = 0;
	GameObject mEventSet;
	/// <summary>
	/// Starts false, so the badge stays hidden until an event is first reported.
	/// </summary>
	bool prevEventState = false;

	public delegate void BeforeLevelUpDelegate();
	public delegate void AfterLevelUpDelegate();

	public int userLevel 
	{ 
		get 
		{
			return mUserLevel;
		}
	}

	private event BeforeLevelUpDelegate onBeforeLevelUpEvent;
	private event AfterLevelUpDelegate onAfterLevelUpEvent;

	virtual protected void Start() 
	{
		// The maximum level is the number of rows in the exp table.
		maxLevel = DataMap.GetInstance().GetExpFiledCount();

		//UI
		mLevelSet = GameObject.Find("U_main_userLevel");
		mLevelGage = mLevelSet.GetComponent<UISlider>();
		mLevelLabel = mLevelSet.transform.FindChild("label_level").gameObject.GetComponent<UILabel>();
		mExpLabel = mLevelSet.transform.FindChild("label_exp").gameObject.GetComponent<UILabel>();
		mLevelGageImg = mLevelSet.transform.FindChild("levelGageFore").gameObject.GetComponent<UIFilledSprite>();
		mExpMaxLabel = mLevelSet.transform.FindChild("label_Max").GetComponent<UISysFontLabel3>();
		mEventSet = GameUtility.FindRecursively(mLevelSet.transform, "EventSet_Exp", false);
		mEventSet.SetActive(false);
		mExpLabel.gameObject.SetActive(true);
		mExpMaxLabel.gameObject.SetActive(false);

		if(GlobalService.Instance.BaseGameId == SolreVel.GameID.James)
		{
			mLevelGageImg.spriteName = "game_lv_gage_" + GlobalService.Instance.BaseGameId.ToString();
		}
		else
		{
			mLevelGageImg.spriteName = "game_lv_gage";
		}
		
		// TrySetEvent runs right away and then every second for as long as the component is alive.
		InvokeRepeating("TrySetEvent", 0f, 1f);// 간편하게 Timer로 처리한다. 1초마다 
		mUserLevel = GlobalService.Instance.Player.Level;
		mUserTotalExp = GlobalService.Instance.Player.Exp.Value;

		if( mUserLevel >= maxLevel )
		{
			SetMaxLevel();
		}
		else
		{
			// Example: total 130, TotalExp of level 3 = 100 and NeedExp of level 4 = 50 give
			// mUserExp 30, a gauge of 0.6 and the label "60%".
			mUserExp = mUserTotalExp - DataMap.GetInstance().GetIntData("Exp", "TotalExp", mUserLevel);
			mNeedExp = DataMap.GetInstance().GetIntData("Exp", "NeedExp", mUserLevel + 1);

			SetExpGage();
			SetExpLabel();
			SetLevelLabel();
		}
	}

	void TrySetEvent()
	{
		bool isEventState = GlobalService.Instance.SaleBonusMgr.IsExpEvent(GlobalService.Instance.CurrentGameId);
		// Acts only on a change, so the swing tween is not restarted each second.
		if( isEventState == prevEventState )
			return;
		prevEventState = isEventState;

		int value = GetExpMultipleValue();
		UILabel eventLabel = GameUtility.FindRecursively<UILabel>(mEventSet, "LabelNum", false);
		eventLabel.text = value.ToString();
		mEventSet.SetActive(isEventState);

		if( isEventState )
		{
			// The badge starts tilted at +10 degrees and swings ping-pong to -10.
			mEventSet.transform.localRotation = UnityEngine.Quaternion.Euler(new Vector3(0f, 0f, 10f));
			iTween.RotateTo(mEventSet, iTween.Hash("z", -10, "time", 1f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInSine));
		}
	}

	void OffEventProcess()
	{
		mEventSet.SetActive(false);
	}

	public bool AddExp(SolreVel.CoinType coinType)
	{
		// At max level no exp is stored, locally or on the player, and false is returned.
		if(mUserLevel >= maxLevel)
		{
			return false;
		}
		int expMultiple = GetExpMultipleValue();
		int spinMultiple = 1;
		// The local save always gets +1, while the player total gets the multiplied amount. With a
		// multiplier of 2, the local value rises by 1 and mUserTotalExp rises by 2.
		GameSave.Instance.AddExp(spinMultiple); // 경험치 증가 (local)
		spinMultiple *= expMultiple;
		
		mUserTotalExp += spinMultiple;
		mUserExp = mUserTotalExp - DataMap.GetInstance().GetIntData("Exp", "TotalExp", mUserLevel);
		GlobalService.Instance.Player.Exp.Value = mUserTotalExp;
		
		// True means a level-up was started; the level and UI are updated later, in the save
		// callback.
		if(mNeedExp <= mUserExp)
		{
			// 경험치가 소진될시 레벨업.
			SetLevelUpProcess();
			return true;
		}
		else
		{
			SetExp();
		}
		return false;
	}

	public void SetLevelUpProcess()
	{
		// The loading screen and pause lock stay on until the save callback runs.
		SceneManager.Instance.SetSallyLoading(true, false);
		GPBaseGamePause.LockPause(pauseLockName);
		
		// 레벨업 처리를 게임 세이브 처리에 이어서 처리하도록 함.
		GameSave.Instance.Save((saveState, saveRes) => 
		{
			GPBaseGamePause.UnlockPause(pauseLockName);
			SceneManager.Instance.SetSallyLoading(false, false);
			// On a failed save, the level is not raised but the added exp is kept, so mUserExp
			// stays at or above mNeedExp and the next AddExp starts a level-up again.
			if(saveRes.dozerResult.IsSuccess() == false)
			{
				OcDebug.LogWarning("GameSave Request Fail");
					return;
			}
			
			GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_LevelupBig, -1, 0);
			
			// Leftover exp carries into the new level: 55 against a need of 50 leaves 5.
			mUserExp = mUserExp - mNeedExp;
			mUserLevel ++;
			
			GlobalService.Instance.Player.Level = mUserLevel;
			GlobalService.Instance.Player.Exp.Value = mUserTotalExp;
			
			if(mUserLevel >= maxLevel)
			{
				SetMaxLevel();
			}	
			else
			{
				mNeedExp = DataMap.GetInstance().GetIntData("Exp", "NeedExp", mUserLevel + 1);
				SetLevelLabel();
				SetExpGage();
				SetExpLabel();
				
				// 업 처리하기 전에...
				ProcessBeforeLevelUp();

				LevelUpPopup popup = LazyPopupManager.Instance.Open(SolreVel.PopupName.LevelUp).GetComponent<LevelUpPopup>();
				popup.OpenManual(ProcessAfterLevelUp);
			}
		});
		
		// Runs as soon as Save is requested, not inside the callback, so it logs Player.Level as
		// it stands at that moment.
		GlobalService.Instance.GameStateLog.AddGameStateLevelup(
		GlobalService.Instance.Player.Level,
		GlobalService.Instance.Goods.GetCoinAmount(),
		GlobalService.Instance.Goods.GetChipAmount(),
		GlobalService.Instance.Goods.GetAllRuby());
	}

	public void SetExp()//슬라이더바 세팅 
	{
		if(mUserLevel >= maxLevel)
		{
			SetMaxLevel();
		}	
		else
		{
			SetExpGage();
			SetExpLabel();
		}
	}

	public void SetMaxLevel()
	{
		mLevelLabel.text = maxLevel.ToString();
		// Max level fills the gauge and swaps the percent label for the localized max-level text,
		// formatted with maxLevel.
		mLevelGage.sliderValue = 1.0f;
		mExpLabel.gameObject.SetActive(false);
		mExpMaxLabel.gameObject.SetActive(true);
		string langText = MessageStr.GetLocalizationText(MessageStr.LocalizationId.MaxLevel);
		mExpMaxLabel.Text = string.Format(langText, maxLevel);

	}

	public void SetExpGage()
	{
		// If mNeedExp is 0, the float division gives Infinity or NaN rather than throwing.
		mLevelGage.sliderValue = (float)mUserExp / (float)mNeedExp;
	}

	public void SetExpLabel()
	{
		mExpLabel.text = GetExpPercentage().ToString() + "%";
	}

	public int GetExpPercentage()
	{
		// The result is truncated, so a value of 0.999 gives 99.
		return (int)(mLevelGage.sliderValue * 100.0f);
	}

	public void SetLevelLabel()
	{
		mLevelLabel.text = mUserLevel.ToString();
	}

	protected int GetExpMultipleValue()
	{
		// Outside an exp event the multiplier is 1.
		if(GlobalService.Instance.SaleBonusMgr.IsExpEvent(GlobalService.Instance.CurrentGameId))
		{
			return GlobalService.Instance.SaleBonusMgr.GetExpMultipleValue(GlobalService.Instance.CurrentGameId);
		}
		else
		{
			return 1;
		}
	}

	/// <summary>
	/// Called from the save callback after mUserLevel, mNeedExp and the gauge have already been
	/// updated, just before the popup opens.
	/// </summary>
	virtual protected void ProcessBeforeLevelUp()
	{
		if(onBeforeLevelUpEvent != null)
		{
			onBeforeLevelUpEvent();
		}
	}

	/// <summary>
	/// Passed to LevelUpPopup.OpenManual, so when it runs depends on that popup.
	/// </summary>
	virtual protected void ProcessAfterLevelUp()
	{
		if(onAfterLevelUpEvent != null)
		{
			onAfterLevelUpEvent();
		}
	}

	/// <summary>
	/// 레벨 업 처리 직전에 호출될 델리게이트를 등록한다. 클라이언트 데잇터를 사용하는 곳은 이것을 등록해 둬서
	/// 레벨업 되기 전, 변경전 경험치로 계산되어져야 하는 데이터를 확보해 두었다가 
	/// 이후 AfterLevelUp를 이용해 데이터를 갱신시킨다.
	/// </summary>
	public void RegisterBeforeLevelUp(BeforeLevelUpDelegate beforeLevelUpDelegate)
	{
		// Uses +=, so several handlers can be registered, and each one runs in
		// ProcessBeforeLevelUp.
		onBeforeLevelUpEvent += beforeLevelUpDelegate;
	}

	/// <summary>
	/// 레벨 업 이후 호출될 델리게이트를 등록한다.
	/// </summary>
	public void RegisterAfterLevelUp(AfterLevelUpDelegate afterLevelUpDelegate)
	{
		onAfterLevelUpEvent += afterLevelUpDelegate;
	}
};
