/*
 * Tracks online status. CheckUserOnlineState treats a user as online when the yyyyMMddHHmmss time
 * string is at most 300 seconds before local now. Update resends the connect-time request every
 * 300 seconds of frame time while connected and not paused. StartOnlineCheck sends one request at
 * once and unpauses; StopOnlineCheck pauses and restarts the timer.
 */
using UnityEngine;
using System;

public class OnlineInfoManager : MonoBehaviour
{
	const float WaitTime = 300.0f;

	float elapsedWaitTime = 0.0f;
	bool bPaused = false;
	
	static OnlineInfoManager instance = null;
	public static OnlineInfoManager Instance
	{
		get 
		{
			if( null == instance )
			{
				// Found by GameObject name on first use, so the scene needs an object named
				// OnlineInfoManager.
				instance = GameObject.Find( "OnlineInfoManager" ).GetComponent<OnlineInfoManager>();
			}
			return instance;
		}
	}

	public bool CheckUserOnlineState(string userConnectTimeStr)
	{
		if (userConnectTimeStr == null)
		{
			return false;
		}
		
		DateTime nowTime = DateTime.Now;
		//YYYYMMDDHHMMSS
		DateTime connectTime = DateTime.ParseExact(userConnectTimeStr, @"yyyyMMddHHmmss",null);
		
		if ((nowTime-connectTime).TotalSeconds > WaitTime)
		{
			return false;
		}
		return true;
	}

	public void StartOnlineCheck()
	{
		if(AppEnvironment.Instance.IsGuestMode()) {
			return;
		}

		if (!AppEnvironment.Instance.Connected)
			return;

		// 최초 한번 체크
		RequestConnectTime();
		bPaused = false;
	}

	public void StopOnlineCheck()
	{
		bPaused = true;
		elapsedWaitTime = 0.0f;
	}
	
	void Update ()
	{
		if (!AppEnvironment.Instance.Connected)
			return;

		if (bPaused)
			return;

		elapsedWaitTime += Time.deltaTime;
		if (elapsedWaitTime < WaitTime)
			return;
		
		elapsedWaitTime = 0.0f;

		// 서버 통신 처리
		RequestConnectTime();
	}

	void RequestConnectTime() {
		DORTERIOConnectTime.Request(res => {
			if(res.dozerResult.IsError()) { return; }
		});
	}
}
