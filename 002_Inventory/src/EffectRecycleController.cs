/*
 * Times a pooled visual effect: Play places it, stores a delay and duration, optionally fades it
 * in, and starts its particles. Each frame in game mode, NormalUpdate counts down the delay, then
 * the duration, then hides the effect once, either directly or through an alpha fade that ends in
 * OnCompleteHide. A static list of live instances lets Pause and Resume act on all active effects
 * at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectRecycleController : MonoBehaviour
{
	float delayTime;
	float durationTime;
	UIWidget[] widgets;
	bool showSmooth;
	bool completed;
	float showTime;
	float hideTime;
	/// <summary>
	/// Holds each instance from Awake until OnDestroy, inactive ones included, and Pause and Resume
	/// skip the inactive ones.
	/// </summary>
	static List<EffectRecycleController> effectList = new List<EffectRecycleController>();

	public static void Pause()
	{
		foreach(EffectRecycleController effect in effectList)
		{
			if( !effect.gameObject.activeSelf )
				continue;

			GameUtility.PauseParticleSystemRecursively(effect.transform);
		}
	}

	public static void Resume()
	{
		foreach(EffectRecycleController effect in effectList)
		{
			if( !effect.gameObject.activeSelf )
				continue;
			
			GameUtility.PlayParticleSystemRecursively(effect.transform);
		}
	}

	void Update()
	{
		if(!AppEnvironment.Instance.IsGameMode())
			return;

		NormalUpdate();
	}

	void Awake()
	{
		effectList.Add(this);
		widgets = GetComponentsInChildren<UIWidget>();
	}

	void OnDestroy()
	{
		effectList.Remove(this);
	}

	public void Play(Vector3 pos
	                 , float duration
	                 , float delay = 0
	                 , bool smooth = false
	                 , float showTime = 0.25f
	                 , float hideTime = 0.25f)
	{
		transform.localPosition = Vector3.zero;
		transform.position = pos;
		durationTime = duration;
		delayTime = delay;
		showSmooth = smooth;
		completed = false;

		if( showSmooth )
		{
			this.showTime = showTime;
			this.hideTime = hideTime;
			// The fade-out is taken from the duration: duration 2 with hideTime 0.25 leaves 1.75
			// seconds before fading, so the effect still ends 2 seconds after the delay.
			durationTime -= hideTime;
			DoSmoothShow();
		}

		GameUtility.PlayParticleSystemRecursively(transform);
	}

	void NormalUpdate()
	{
		if( null != GPBaseMain.Instance &&
		   GPBaseMain.Instance.gamePlay_GamePause.isGamePaused )
		{
			return;
		}
		
		// Set when the countdown ends so the hide path runs once per Play.
		if( completed )
			return;

		// Duration only starts counting down after the delay has reached zero or below.
		delayTime -= Time.deltaTime;
		if( delayTime > 0 )
			return;

		durationTime -= Time.deltaTime;
		if( durationTime > 0 )
			return;

		completed = true;

		if( showSmooth )
			DoSmoothHide();
		else
			OnCompleteHide();
	}

	void OnCompleteHide()
	{
		GameUtility.StopParticleSystemRecursively(transform);

		// Without the game-play main object, particles stop but the tween is not stopped and the
		// object is not returned to the pool.
		if(null != GPBaseMain.Instance)
		{
			iTween.Stop(gameObject);
			GPBaseMain.Instance.gamePlay_CoinQueue.PushInEffectPool(gameObject);
		}
	}

	void DoSmoothHide()
	{
		SetAlpha(1f);
		// iTween calls SetAlpha and OnCompleteHide by name, so these strings must match the method
		// names.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f,
		                                       "to", 0f,
		                                       "time", hideTime,
		                                       "easetype", "Linear",
		                                       "onupdate", "SetAlpha",
		                                       "oncomplete", "OnCompleteHide"));
	}

	void DoSmoothShow()
	{
		SetAlpha(0f);
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f,
		                                       "to", 1f,
		                                       "time", showTime,
		                                       "easetype", "Linear",
		                                       "onupdate", "SetAlpha"));
	}

	void SetAlpha(float alpha)
	{
		GameUtility.SetWidgetAlpha(widgets, alpha);
	}

}
