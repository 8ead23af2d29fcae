/*
 * Base for timed gimmicks: Play or Load sets a duration and starts the timer, and Update advances
 * elapsed time on each frame that neither this gimmick nor the game is paused. Each step reports
 * elapsed divided by duration to the MoveUpdate listeners and calls End once the duration is
 * reached. Subclasses hook in by overriding Begin and End, and must call the base End for the
 * timer to stop.
 */
using UnityEngine;

public class GimmickCooltime : MonoBehaviour
{
	public delegate void MoveUpdate(float ratio);
    
	private bool _activeCooltime;
	
    protected float _duration    = 0f;
    protected float _elapsedTime = 0f;

	protected bool _paused;

	protected MoveUpdate onMoveUpdate;
	
	public void AddEventItem(MoveUpdate moveUpdate)
	{
		onMoveUpdate += moveUpdate;
	}
	
	public void RemoveEventItem(MoveUpdate moveUpdate)
	{
		onMoveUpdate -= moveUpdate;
	}
	
    public virtual void Play(int coolTime)
    {
        _duration = coolTime;
		_elapsedTime = 0;
        _activeCooltime = true;
        
		UpdateValue ();
		
        Begin();
    }
	
    public virtual void Load(int coolTime, float loadRatio)
    {
		_duration = coolTime;
		_elapsedTime = 0;
		
		_activeCooltime = true;
		
		UpdateValue ();
		
		// Elapsed is set after UpdateValue, so listeners first see 0 and the loaded ratio only
		// from the next Update; coolTime 10 with loadRatio 0.4 resumes at 4 seconds.
		_elapsedTime = coolTime * loadRatio;
        
        Begin(false);
    }

    protected virtual void Update()
    {
		if (_paused == true)
			return;

		if (_activeCooltime == false)
			return;
		if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
			return;

        // Clamping to the duration makes the last reported ratio exactly 1 before End runs.
        _elapsedTime = Mathf.Min(_elapsedTime + Time.deltaTime, _duration);
		
		UpdateValue();
		
        if (_duration <= _elapsedTime)
        {
            // Both values are zeroed before End, so an override of End sees no remaining time.
            _duration = 0;
            _elapsedTime = 0;
            End();
        }
    }
	
	private void UpdateValue()
	{
		if(onMoveUpdate != null)
		{
			float ratio = _elapsedTime / _duration;
			onMoveUpdate(ratio);
		}
	}

    public bool IsRunning()
    {
        return _activeCooltime;
    }

    protected virtual void Begin(bool direction = true)
    {
		
	}

    protected virtual void End()
    {
        _activeCooltime = false;
    }

    public virtual void Pause()
    {
        _paused = true;
    }

    public virtual void Resume()
    {
        _paused = false;
    }
}
