/*
 * Keeps the lobby jackpot label current. In social mode it requests the jackpot every 50 seconds
 * and replays a counting animation up to the returned score, one digit at a time from the lowest.
 * ResetJacpotNum zeroes the shared animation fields before each run.
 */
using System.Collections;
using SolreVel;
using UnityEngine;

public class GameLobbyJackpotStatus : MonoBehaviour
{
	private int tempJackpotAniNum;

	private int iJackpotNum;

	private long targetJackpotNum;

	private UILabel uLabelJackpot;

	private int positionalNum;

	private float elapsedTimeSync;

	private readonly int waitResetJackpotTime = 50;

	private void Awake()
	{
		positionalNum = 0;
		targetJackpotNum = 0L;
		iJackpotNum = 0;
		tempJackpotAniNum = 0;
		GameObject gameObject = GameUtility.FindFast("U_ico_Jackpot");
		uLabelJackpot = GameUtility.FindRecursively<UILabel>(gameObject, "jackpot/numLabel");
		uLabelJackpot.text = Mathf.Max(0f, (float)JackpotManager.Instance.jackpotScore).ToString("N0");
		// Starting at the full interval makes the first eligible frame send a request at once.
		elapsedTimeSync = waitResetJackpotTime;
	}

	private void Update()
	{
		if (LD_HSPController.Instance.IsUiEvent())
		{
			return;
		}
		if (AppEnvironment.Instance.IsSocialMode())
		{
			elapsedTimeSync += Time.deltaTime;
			if (elapsedTimeSync >= waitResetJackpotTime)
			{
				elapsedTimeSync = 0f;
				JackpotManager.Instance.RequestJackpotStatus(delegate
				{
					ResetJacpotNum();
				});
			}
		}
	}

	private void ResetJacpotNum()
	{
		uLabelJackpot.text = "0";
		iJackpotNum = 0;
		tempJackpotAniNum = 0;
		positionalNum = 0;
		if (JackpotManager.Instance.jackpotScore >= 0)
		{
			targetJackpotNum = JackpotManager.Instance.jackpotScore;
		}
		StopCoroutine("JackpotNumAni");
		StartCoroutine("JackpotNumAni", 0.01f);
	}

	/// <summary>
	/// Each step counts the current digit from 9 down to 0, then adds the real digit and moves one
	/// place left. For 42 the label shows 9 … 1 and then 2, then 92 … 12 and then 42, and stops
	/// there. A target of 0 exits before any update, leaving the label at 0.
	/// </summary>
	private IEnumerator JackpotNumAni(float time)
	{
		bool exit = true;
		while (exit)
		{
			exit = false;
			yield return new WaitForSeconds(time);
			if (targetJackpotNum.Equals(0L))
			{
				yield break;
			}
			if (tempJackpotAniNum.Equals(0))
			{
				tempJackpotAniNum = 9;
				iJackpotNum += tempJackpotAniNum * (int)Mathf.Pow(10f, positionalNum);
			}
			else
			{
				tempJackpotAniNum--;
				iJackpotNum -= 1 * (int)Mathf.Pow(10f, positionalNum);
				if (tempJackpotAniNum.Equals(0))
				{
					int num = (int)(targetJackpotNum % 10);
					targetJackpotNum = (int)((double)targetJackpotNum * 0.1);
					iJackpotNum += (int)((float)num * Mathf.Pow(10f, positionalNum));
					positionalNum++;
				}
			}
			uLabelJackpot.text = iJackpotNum.ToString("N0");
			if (!targetJackpotNum.Equals(0L))
			{
				exit = true;
			}
		}
	}
}
