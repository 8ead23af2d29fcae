using System;

/// <summary>
/// Sally battle event: keeps the event info from the server and adds the points the player makes
/// while the event is on.
/// </summary>
public class WinSallyEventManager
{
	private static WinSallyEventManager instance;
	private ResWinSallyEventInfo winSallyEventInfo;

	public static WinSallyEventManager Instance
	{
		get
		{
			if (instance == null)
				instance = new WinSallyEventManager();

			return instance;
		}
	}

	public ResWinSallyEventInfo WinSallyEventInfo
	{
		get
		{
			return winSallyEventInfo;
		}
	}

	/// <summary>
	/// On an error the player is disconnected and finished is not called.
	/// </summary>
	public void RequestWinSallyEventInfo(Action finished)
	{
		DORTERIOWinSallyEventInfo.Request((res) =>
		{
			if (res.dozerResult.IsError())
			{
				AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
				return;
			}

			winSallyEventInfo = res;
			finished();
		});
	}

	/// <summary>
	/// Row id of the WinSallyKind table for the sally the player battles.
	/// </summary>
	public int GetSallyKind()
	{
		return (int)winSallyEventInfo.oppType;
	}

	/// <summary>
	/// Points made before the event info arrives are not counted.
	/// </summary>
	public void AddPoint(int point)
	{
		if (winSallyEventInfo == null) return;

		winSallyEventInfo.history.amount += point;
	}

	/// <summary>
	/// True once the player's points reach the sally's goal and the reward has not been received.
	/// </summary>
	public bool IsCompletedAndRewardYet()
	{
		if (winSallyEventInfo == null)
		{
			return false;
		}

		SallyBattleEventInfoHistory history = winSallyEventInfo.history;
		return history.amount >= history.goalAmount && !history.rewardYn;
	}
}
