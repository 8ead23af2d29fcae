/*
 * Keeps a count of available shots shown on a label. UseCoin spends one only when any are left and
 * restarts a refill timer, which waits a start delay and then adds one every 0.1 seconds until the
 * maximum is back. The timer is a coroutine started by name so it can be stopped and restarted,
 * and Pause and Resume stop and start it.
 */
using UnityEngine;
using System.Collections;

public class GPBaseTrafficLight : MonoBehaviour
{
	[SerializeField] private UILabel	_trafficLightCountLabel;
	
	[SerializeField] private Color		_defaultColor;
	[SerializeField] private Color		_jamesColor;
	
	private int		_currentTrafficLightCount;
	private int		_trafficLightMaxCount	=	30;
	
	private float	_startDelayTime			=	2.0f;
	private float	_increaseDelayTime		=	0.1f;
		
	private void Awake()
	{
		// Delay is read as an int under key "6" and divided by 10, so a stored 20 gives 2.0
		// seconds.
		_startDelayTime	=	DataMap.GetInstance().GetIntData("GameInfo","Value",6.ToString())/10.0f;
		_currentTrafficLightCount	=	_trafficLightMaxCount;
		
		bool isJames	=	(GlobalService.Instance.BaseGameId == SolreVel.GameID.James);
		_trafficLightCountLabel.color	=	isJames?_jamesColor:_defaultColor;
		
		UpdateTrafficLight();
	}
	
	public void SetTrafficLightMaxCount(int count)
	{
		_currentTrafficLightCount = _trafficLightMaxCount = count;
		UpdateTrafficLight();
	}
	
	public void RestartTrafficCounter()
	{
		StopCoroutine("LightOnTimer");
		StartCoroutine("LightOnTimer");
	}
	
	private IEnumerator LightOnTimer()
	{
		yield return new WaitForSeconds(_startDelayTime);
		
		while(_currentTrafficLightCount < _trafficLightMaxCount)
		{         
			// Min keeps the count from passing the maximum even if the maximum was lowered
			// meanwhile.
			_currentTrafficLightCount = Mathf.Min(_currentTrafficLightCount+1, _trafficLightMaxCount);
			UpdateTrafficLight();
			yield return new WaitForSeconds(_increaseDelayTime);     
		}
	}
	
	public bool UseCoin()
	{
		if(_currentTrafficLightCount <= 0)
			return false;
		
		_currentTrafficLightCount -= 1;
		UpdateTrafficLight();
		RestartTrafficCounter();
		
		return true;
	}
	
	private void UpdateTrafficLight()
	{
		_trafficLightCountLabel.text = _currentTrafficLightCount.ToString();
	}
	
	public void Pause()
    {
        StopCoroutine("LightOnTimer");
    }

    public void Resume()
    {
        // Resuming starts the timer from scratch, including the full start delay.
        StartCoroutine("LightOnTimer");
    }
}
