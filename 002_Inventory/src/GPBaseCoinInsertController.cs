/*
 * Turns a touch into a dropped coin. Update takes the first new touch in each unpaused frame and
 * casts it against the listed colliders. DropCoinWhileNormalMode then spends one coin, raises the
 * drop event and takes a coin from the pool at the clamped hit x. Start loads the medal table into
 * per-row open levels and into parallel lists of the unlocked medal types and their rates.
 * SetCoinType uses these lists to sometimes make a special medal, and CheckCoinAdd extends them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class GPBaseCoinInsertController : MonoBehaviour
{
	protected const float PosY = -0.0479f;
	protected const float PosZ = 2.280852f;

	/// <summary>
	/// A hit at x 0.5 spawns at 0.39, and one at -0.6 spawns at -0.39.
	/// </summary>
	private const float mCoinPosXLeftMax  = -0.39f;
	private const float mCoinPosXRightMax =  0.39f;

	/// <summary>
	/// Tried in list order, and the first collider the ray hits within 150 units gives the drop x.
	/// </summary>
	[SerializeField] private List<Collider> colliderList;

	public Camera GameCamera;

	private Action onDropCoinEvent;

	/// <summary>
	/// Rows 1 to 10 are read, and index 0 of the open-level array stays 0.
	/// </summary>
	private int mAddCoinMax = 11;
	private int[] mMedalOpenLevelArray;
	
	/// <summary>
	/// The rate list's entry n is the SpecialMedal_Rate for the type list's entry n.
	/// </summary>
	private List<int> mUserMedalList;
	private List<int> mUserMedalRateList;

	public void AddEventDropCoin(Action eventFunction)
	{
		onDropCoinEvent += eventFunction;
	}

	public void RemoveEventDropCoin(Action eventFunction)
	{
		onDropCoinEvent -= eventFunction;
	}

	/// <summary>
	/// The medal lists are built here, so SetCoinType, CheckCoinAdd and GetmUserMedalListMax need
	/// Start to have run.
	/// </summary>
	protected virtual void Start()
	{
		SetMedalOpenLevelList();
		SetUserMedalList();

		// 코인 부족 팝업 등록.
		LazyPopupManager.Instance.RegisterOpenEvent(delegate(string popupName)
		{
			//팝업이름이 OutOfCoinPopup 가 아닌 경우 OutOfCoinPopup 를 닫도록 한다.
			if (popupName != SolreVel.PopupName.OutOfCoinPopup.ToString())
			{
				LazyPopupManager.Instance.Close(SolreVel.PopupName.OutOfCoinPopup, false);
			}
		});
	}

	protected virtual void Update()
	{
		if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
			return;

        foreach (Touch touch in Input.touches)
        {
            // Only the first touch in Began phase is handled, which gives one drop per frame.
            if (touch.phase == TouchPhase.Began)
            {
                Ray ray = GameCamera.ScreenPointToRay(touch.position);
				DropCoinProcess(ray);
				break;
			}
        }
	}

	protected void CheckCoinPosX(ref float posX)
	{
		if (posX > mCoinPosXRightMax) 
			posX = mCoinPosXRightMax;
		else if (posX < mCoinPosXLeftMax) 
			posX = mCoinPosXLeftMax;
	}
	
	private void DropCoinProcess(Ray ray)
	{
		// 코인이 없는 상태에선 코인 없음 사운드를 재생한다
		if (GPBaseMain.Instance.myCoinBox.CurrentCoinCount <= 0 &&
		    !LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.OutOfCoinPopup))
		{
			// The sound plays only while the out-of-coin popup is closed. The ray is still cast,
			// and DropCoinWhileNormalMode stops an empty-box drop.
			SoundDefine.Play(SoundDefine.SoundId.UI_Coin_Nothing, 1f);
		}

		RaycastHit hit;
		foreach (Collider col in colliderList)
		{
			if (col.Raycast(ray, out hit, 150f))
			{
				DropCoinWhileNormalMode(hit.point.x);
				break;
			}
		}
	}

	private void DropCoinWhileNormalMode(float posX)
	{
		// The traffic light can refuse the drop before any coin is spent.
		if (GPBaseMain.Instance.gamePlay_TrafficLight.UseCoin() == false)
			return;
		
		GPBaseMain.Instance.myCoinBox.CheckOutOfCoin(GPBaseMain.Instance.myCoinBox.CurrentCoinCount);

		// 코인이 없는 상태에서 코인 드랍하려 하면 노드랍을 처리하도록 한다
		if (GPBaseMain.Instance.myCoinBox.CurrentCoinCount <= 0)
			return;

		// The coin is deducted before the event and the bucket and label refresh, so all of them
		// see the new count.
		GPBaseMain.Instance.myCoinBox.DecreaseCoin();
		GPBaseMain.Instance.myCoinBox.CheckChargeCooltime(GPBaseMain.Instance.myCoinBox.CurrentCoinCount);

		if (onDropCoinEvent != null)
		{
			onDropCoinEvent();
		}

		GPBaseMain.Instance.myCoinBox.SetCoinBucketImage(GPBaseMain.Instance.myCoinBox.CurrentCoinCount);
		GPBaseMain.Instance.myCoinBox.RefreshLabelText(GPBaseMain.Instance.myCoinBox.CurrentCoinCount);

		CheckCoinPosX(ref posX);

		GameObject newCoinObj = MakeCoin(posX);
		
		// 확률 최대 10% 만.
		bool isDropSpin = DzWell512Random.Next(0, 10) > 8;
		// A spinning drop gets zero rotation and its flag before it is handed to the dozer.
		if (isDropSpin && null != newCoinObj)
		{
			newCoinObj.GetComponent<Rigidbody>().transform.eulerAngles = Vector3.zero;
			newCoinObj.GetComponent<CoinBase>().isDropSpin = true;
		}
		
		if (null != newCoinObj)
		{
			GPBaseMain.Instance.dozerPlate.AddCoinOnDozer(newCoinObj);
		}
	}

	/// <summary>
	/// 코인을 하나 생성합니다
	/// </summary>
	/// <param name="posX">지정한 X좌표의 위치에 생성한다</param>
	protected virtual GameObject MakeCoin(float posX)
	{		
		SolreVel.CoinType coinType = SolreVel.CoinType.O_Coin_1;

		SetCoinType(ref coinType); // 스페셜 메달 코인 랜덤 획득.
		
		GameObject newCoin = GPBaseMain.Instance.gamePlay_CoinQueue.GetCoin(coinType, Vector3.zero);
		if (null == newCoin)
		{
			return null;
		}

		newCoin.transform.parent = GPBaseMain.Instance.dozerPlate.CoinParentTrans;
		newCoin.gameObject.transform.position = new Vector3(posX, PosY, PosZ);

		// Kinematic coins get no start velocity.
		if (!newCoin.GetComponent<Rigidbody>().isKinematic)
		{
			newCoin.GetComponent<Rigidbody>().velocity = new Vector3(0, -0.5f, 0);
		}
		
		// Each spawned coin is counted for save data, the tutorial and the daily mission, and also
		// for the gacha when it is on.
		GameSave.Instance.AddPutDownCoin(1);

		if (GPBaseMain.Instance.tutorialManager != null)
		{
			GPBaseMain.Instance.tutorialManager.PutdownCoin(newCoin.GetComponent<CoinBase>());
		}

		GlobalService.Instance.DailyMission.UseCoin();

		// 여기서 가챠 동전 체크.
		if (GotchaManager.isGachaOn)
		{
			GotchaManager.Instance.AddCoin();
		}

		return newCoin;
	}

	private void SetMedalOpenLevelList()
	{
		mMedalOpenLevelArray = new int[mAddCoinMax];

		for (int i = 1; i < mAddCoinMax; i++)
		{
			mMedalOpenLevelArray[i] = DontDestroy_Set.GetDataMap().GetIntData("MedalList", "OpenLevel", i);
		}   
	}

	private void SetUserMedalList()
	{
		mUserMedalList = new List<int>();
		mUserMedalRateList = new List<int>();
        
        // -1 means no row matches the game id, so both lists stay empty and SetCoinType never
        // changes a coin.
        int currentRowId = DontDestroy_Set.GetDataMap().GetRowId("MedalList", "OpenStage", (int)GlobalService.Instance.CurrentGameId);
        if (currentRowId == -1)
            return;
        
        // This row's GetCoin value is the cap: rows 1 to 10 whose GetCoin is at or below it are
        // added.
        int maxLevel = DontDestroy_Set.GetDataMap().GetIntData("MedalList", "GetCoin", currentRowId);
        
        for (int i = 1; i < mAddCoinMax; i++)
        {
            int medalType = DontDestroy_Set.GetDataMap().GetIntData("MedalList", "GetCoin", i);

            if (medalType <= maxLevel) // 최대 island에서 오픈된 메달만 등급 샌다
            {
                mUserMedalList.Add(medalType); 
                mUserMedalRateList.Add(DontDestroy_Set.GetDataMap().GetIntData("MedalList", "SpecialMedal_Rate", i));
            }
        }
	}

	public int GetmUserMedalListMax()
	{
		if (mUserMedalList.Count == 0)
		{
			return 0;
		}
		else
		{
			// Returns the last entry rather than a searched maximum, and CheckCoinAdd appends to
			// the end.
			return mUserMedalList[mUserMedalList.Count - 1];
		}
	}
    
	public bool CheckCoinAdd(int userLevel)
	{
		// Adds the first row opening at exactly this level whose medal type is not yet listed, and
		// returns true. Returns false if no such row is new.
		for (int i = 1; i < mAddCoinMax; i++)
		{
			if (mMedalOpenLevelArray[i] == userLevel)
			{
				int medalType = DontDestroy_Set.GetDataMap().GetIntData("MedalList", "GetCoin", i);

				if (!mUserMedalList.Contains(medalType))
				{
					mUserMedalList.Add(medalType);
					mUserMedalRateList.Add(DontDestroy_Set.GetDataMap().GetIntData("MedalList", "SpecialMedal_Rate", i));
					return true;
				}
			}
		}
		return false;
	}

	protected void SetCoinType(ref SolreVel.CoinType coinType)
	{
		if (mUserMedalList.Count == 0)
		{
			return;
		}

		// Picks one listed medal at random, then a roll out of 100. A roll below that medal's rate
		// turns the coin into that medal, so a rate of 25 converts about a quarter of the picks.
		int randomUserMedalList = (int) DzWell512Random.Next(1, mUserMedalList.Count + 1);
		int medalRandomPer = (int) DzWell512Random.Next(0, 100);
		int specialRate = mUserMedalRateList[randomUserMedalList - 1];

		if (medalRandomPer < specialRate)
		{
			// Table GetCoin values are used directly as CoinType values.
			coinType = (SolreVel.CoinType)mUserMedalList[randomUserMedalList - 1];
		}
	}
}
