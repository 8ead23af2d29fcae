/*
 * Adds coins over time while the player is below a cap. TimeStart sets a deadline, and Update
 * counts it down each frame. When the deadline passes, Update grants coins, saves them and reports
 * the seconds left to subscribers. A completed Moon collection shortens the interval, and a
 * completed Brown collection raises the cap. Awake publishes the component as the static Instance.
 * StopTime clears the one-time server-time check, so the next TimeStart reads the last free coin
 * time again.
 */
using UnityEngine;
using System;

/**
 * 일정 시간이 지나면 코인을 증가시켜주는 기능
 */
public class IncreaseCoinManager : MonoBehaviour 
{
	private static readonly long WAIT_HEART_SECONDS_TIME_TO_NORMAL = 30; //seconds : 알트라 7.7 - 10초->30초로 변경
	private static readonly long WAIT_HEART_SECONDS_TIME_TO_COLLECTION_REWARD = 10; //seconds
	private static readonly int maxCoinToNormal = 100;
	private static readonly int maxCoinToCollectionReward = 200;
	private static readonly int increaseCoin = 3;

	public static long WAIT_HEART_SECONDS_TIME
	{
		get
		{
			// A completed Moon collection gives 10 seconds per refill; otherwise it is 30 seconds.
			if(GlobalService.Instance.Collection.IsCompleteCollection(SolreVel.GameID.Moon, 0))
			{
				return WAIT_HEART_SECONDS_TIME_TO_COLLECTION_REWARD;
			}
			else
			{
				return WAIT_HEART_SECONDS_TIME_TO_NORMAL;
			}
		}
	}

	public static int MaxCoin
	{
		get
		{
			// A null collection falls back to the normal cap of 100. Only a completed Brown
			// collection raises the cap to 200.
			if(GlobalService.Instance.Collection == null)
			{
				return maxCoinToNormal;
			}
			else if(false == GlobalService.Instance.Collection.IsCompleteCollection(SolreVel.GameID.Brown, 0))
			{
				return maxCoinToNormal;
			}
			else
			{
				return maxCoinToCollectionReward;
			}
		}
	}


	public delegate void NotifyTime(int time);

	private static IncreaseCoinManager instance;
	public static IncreaseCoinManager Instance
	{
		get
		{
			return instance;
		}
	}

	private DateTime nextIncreaseTime;

	private bool isStartTimer = false;
	private bool expireServerTime = false; 
	private bool isPause = false;

	private bool isActiveFirstCoolTime = false;
	/// <summary>
	/// Returns true at most once for the life of this component: the first time it is asked while
	/// the timer runs.
	/// </summary>
	public bool IsFirstCoolTimeActive()
	{
		if(isStartTimer && isActiveFirstCoolTime == false)
		{
			isActiveFirstCoolTime = true;
			return true;
		}

		return false;
	}

	private event NotifyTime notifyTimes;
	public void AddNotifyEvent(NotifyTime notify)
	{
		this.notifyTimes += notify;
	}

	public void RemoveNotifyEvent(NotifyTime notify)
	{
		this.notifyTimes -= notify;
	}

	void Awake()
	{
		instance = this;
	}

	public void TimeStart()
	{
		if(isStartTimer) return;

		// At or above the cap the timer is not started. The server-time check is also marked done,
		// so a later start uses only a fresh full interval.
		if(GlobalService.Instance.Goods.GetCoinAmount() >= IncreaseCoinManager.MaxCoin)
		{
			expireServerTime = true;
			return;
		}

		isPause = false;

		isStartTimer = true;
		//최초 접속시 만료시간을 걸어둔다.
		nextIncreaseTime = AppEnvironment.Instance.GetNowTime().AddSeconds(WAIT_HEART_SECONDS_TIME);
		
		//서버시간을 받아오고 최초로 1번만 체크한다.
		if(false == expireServerTime)
		{
			expireServerTime = true;
			
			// Example with a 30 second interval: a last free coin 20 seconds ago gives a gap of
			// 10, so the deadline moves to 10 seconds from now. A negative gap, or one over 30,
			// keeps the full interval.
			DateTime lastFreeTime     = UserDataManager.lastFreeItemTime.AddSeconds(WAIT_HEART_SECONDS_TIME);
			
			TimeSpan gap              = lastFreeTime - AppEnvironment.Instance.GetNowTime();
			if(gap.TotalSeconds < 0 || gap.TotalSeconds > WAIT_HEART_SECONDS_TIME)
			{
				OcDebug.LogDebug("increased time expire : " + gap.TotalSeconds);
			}
			else
			{
				nextIncreaseTime = lastFreeTime;
			}
		}
	}

	public void StopTime()
	{
		isStartTimer = false;
		expireServerTime = false;
	}

	public void Pause()
	{
		isPause = true;
	}

	public void Resume()
	{
		isPause = false;
	}

	void Update () 
	{
		if(isPause)
		{
			return;
		}

		if(isStartTimer == false) 
			return;

		if(AppEnvironment.Instance.Connected == false)
			return;

		if(LD_HSPController.Instance.IsUiEvent())
			return;

		int coin = GlobalService.Instance.Goods.GetCoinAmount();
		// At the cap the timer stops and listeners get -1. TimeStart must be called again to
		// resume.
		if(coin >= IncreaseCoinManager.MaxCoin)
		{
			isStartTimer = false;
			if(notifyTimes != null) notifyTimes(-1);
			return;
		}

		// While the game is paused, the countdown freezes unless the out-of-coin popup is open.
		if(AppEnvironment.Instance.IsGameMode() == true && GPBaseMain.Instance.gamePlay_GamePause.isGamePaused == true
			&& LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.OutOfCoinPopup) == false)
		{
			return;
		}

		//코인의 가용시간을 표시해줌
		//1. 서버에서 받아온 최근에 받은 무료 코인 획득 가능 시간으로 일단 초기화 시킨다.
		//2. 타이머를 이용하여... 
		//3. 추가로 획득 가능한 시간을 계속 Notify 로 송신
		TimeSpan gap = nextIncreaseTime - AppEnvironment.Instance.GetNowTime();
		// Rounding up means a deadline passed by under one second gives 0, so coins are granted
		// only from -1 onward.
		int gapSeconds = Mathf.CeilToInt((float)gap.TotalSeconds);
		if(gapSeconds < 0)
		{
			// Example: interval 30 and gapSeconds -65 give 3 + 3*2 = 9 coins, trimmed so the total
			// does not exceed MaxCoin. The new deadline starts a full interval from now, dropping
			// the leftover seconds.
			int addCount = increaseCoin + increaseCoin * Mathf.Abs(gapSeconds / (int)WAIT_HEART_SECONDS_TIME);
			// 맥스값 표시.
			int nowCoin = GlobalService.Instance.Goods.GetCoinAmount();
			if(nowCoin + addCount > IncreaseCoinManager.MaxCoin)
			{
				addCount = IncreaseCoinManager.MaxCoin - nowCoin;
			}
			GlobalService.Instance.Goods.AddCoinAmount(addCount);
			RequestGameSave(addCount);
			nextIncreaseTime = AppEnvironment.Instance.GetNowTime().AddSeconds(WAIT_HEART_SECONDS_TIME);
		}
		
		// Listeners get the gap computed before any grant, so a granting frame sends a negative
		// value.
		if(notifyTimes != null)
		{
			notifyTimes(gapSeconds);
		}
	}

	/// <summary>
	/// In game mode the amount is queued into GameSave and saved. Otherwise a save protocol
	/// carrying item 10003 is sent. Either way, the cool-time item request is sent once the save
	/// responds.
	/// </summary>
	private void RequestGameSave(int amount)
	{
		if(AppEnvironment.Instance.IsGameMode() == true)
		{
			GameSave.Instance.AddCoolTimeCoin(amount);
			GameSave.Instance.Save((GameSave.RequestQueueState saveState, ResGameSave saveRes)=>
			{
            	DORTERIOIncreaseCoolTimeItem.Request(10003 , null);
        	});
    	}
		else
		{
			SaveGameProtocol param = new SaveGameProtocol();
			param.CooltimeItemList.Add(new ItemData(10003, amount));

			DORTERIOGameSave.Request(param, (ResGameSave resData)=>
			{
				DORTERIOIncreaseCoolTimeItem.Request(10003 , null);
			});
		}
	}
}
