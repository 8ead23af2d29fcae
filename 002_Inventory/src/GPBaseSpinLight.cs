/*
 * Drives the spin-light decoration of a spin UI, and SetUILink must run first to find the light
 * objects and their Animation components and hide them. PlaySpinLightAni shows both light sets,
 * plays an intro clip on every animation, waits for its length, then hands over to the looping
 * clips through LightSpinAniOn and LightRoundAniOn. A separate sprite animator plays once per
 * SpinChangeLightProcess call and hides itself when it finishes. ArrangeUILink drops every
 * reference, so the other methods need SetUILink again after it.
 */
using UnityEngine;
using System.Collections;

public class GPBaseSpinLight : MonoBehaviour
{
	private	GameObject		mLightSpin;
	private	GameObject		mLightRound;
	private	Animation[] 	mLightSpinAni;
	private	Animation[]		mLightRoundAni;
	private tk2dSpriteAnimator mSpinChangeLight;
	
	public void SetUILink ( GameObject spinSet )
	{
		mLightSpin = spinSet.transform.FindChild ("E_Spin_light/SpinLight_Spin").gameObject;
		mLightRound = spinSet.transform.FindChild ("E_Spin_light/SpinLightSet").gameObject;
		mLightSpinAni = mLightSpin.GetComponentsInChildren<Animation> ();
		mLightRoundAni = mLightRound.GetComponentsInChildren<Animation> ();
		mSpinChangeLight = GameUtility.FindRecursively<tk2dSpriteAnimator> (spinSet.transform,"E_spinlight");
		mLightSpin.SetActive (false);
		mLightRound.SetActive (false);
		mSpinChangeLight.gameObject.SetActive(false);	
	}
	
	public void ArrangeUILink()
	{
		mLightSpin			=	null;
		mLightRound			=	null;
		mLightSpinAni		=	null;
		mLightRoundAni 		=	null;
		mSpinChangeLight	=	null;
	}
	
	public IEnumerator PlaySpinLightAni()
	{
		mLightSpin.SetActive(true);
		mLightRound.SetActive(true);
		// The wait uses only the first spin animation's intro clip length, so at least one
		// Animation must exist under the spin light, and the round set is not waited on
		// separately.
		float aniTime = mLightSpinAni[0]["Fever_Light03"].length;
		
		for(int i = 0; i < mLightSpinAni.Length; i++)
		{
			mLightSpinAni[i].Play("Fever_Light03");
		}
		for(int i = 0; i < mLightRoundAni.Length; i++)
		{
			mLightRoundAni[i].Play("Fever_Light03");
		}	
		yield return new WaitForSeconds(aniTime) ;
		LightSpinAniOn();
		LightRoundAniOn();
	}
	
	public void LightSpinAniOn()
	{
		for (int a = 0; a < mLightSpinAni.Length; a++)
		{
			// Each animation plays whichever of the two clips it has; with both, the second Play
			// replaces the first, so SpinLight02 is the one left running.
			if (mLightSpinAni [a] ["SpinLight01"] != null)
			{
				mLightSpinAni [a].Play ("SpinLight01");
			}
			if (mLightSpinAni [a] ["SpinLight02"] != null)
			{
				mLightSpinAni [a].Play ("SpinLight02");
			}
		}
	}
	
	public void LightRoundAniOn()
	{
		for (int a = 0; a < mLightRoundAni.Length; a++)
		{
			if (mLightRoundAni [a] ["SpinLight01"] != null)
			{
				mLightRoundAni [a].Play ("SpinLight01");
			}
			if (mLightRoundAni [a] ["SpinLight02"] != null)
			{
				mLightRoundAni [a].Play ("SpinLight02");
			}
		}
	}
	
	public void LightRoundAniOff()
	{
		for (int a = 0; a < mLightRoundAni.Length; a++)
		{
			mLightRoundAni [a].Stop ();	
		}
		mLightRound.SetActive (false);
	}
	
	
   public void SpinChangeLightProcess()
   {
       mSpinChangeLight.gameObject.SetActive(true);
       mSpinChangeLight.Play("spinlight");
       // Wrap mode is set after Play on the clip that is now current, so it plays once and the
       // completion callback fires.
       mSpinChangeLight.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
       // Assignment rather than += replaces any earlier completion handler, so the hide runs once
       // per finished play.
       mSpinChangeLight.AnimationCompleted = SpinChangeLightAniEnd;
   }
	
	public void SpinChangeLightAniEnd(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip animCli)
	{
		mSpinChangeLight.gameObject.SetActive(false);
	}
}
