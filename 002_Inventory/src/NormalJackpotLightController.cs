/*
 * Blinks and spins a ring of 15 lights, the O_SpinLight01_0 to _14 children of O_ScoreLight. Awake
 * hides each light and turns off its Animation. Both effects split the given time into ninths: the
 * user effect fills all nine with blinks and two sweeps around the ring, and the friend effect
 * waits, then blinks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class NormalJackpotLightController : MonoBehaviour {
	/// <summary>
	/// Both spin loops and the fixed index 14 rely on this count being 15.
	/// </summary>
	private const int mJackpotLightMax = 15;
	private GameObject mJackpotLightSet;
	private GameObject[] mJackpotLight;

	void Awake( ) {
		mJackpotLightSet = GameObject.Find("O_ScoreLight");
		mJackpotLight = new GameObject[mJackpotLightMax];
		
		for(int index = 0; index < mJackpotLightMax; index++) {
			mJackpotLight[index] = mJackpotLightSet.transform.FindChild("O_SpinLight01_" + index).gameObject;
			mJackpotLight[index].SetActive(false);
            mJackpotLight[index].GetComponent<Animation>().enabled = false;
		}
	}
	
	/// <summary>
	/// A running copy is stopped first, so a new call restarts the effect instead of running two at
	/// once; the string form of StopCoroutine stops only coroutines started by name, as here.
	/// </summary>
	public void UserGetLetterLightEffect(float time) {	
		StopCoroutine("UserGetLetterLightEffectCoroutine");
		StartCoroutine("UserGetLetterLightEffectCoroutine", time);
	}

    // 자신이 레터를 얻었을 때 내캐릭주위가 빛나는 이펙트
    public IEnumerator UserGetLetterLightEffectCoroutine(float time) {
        // Example with time 9: term is 1 second and circleTerm 1/15 second. Four blink terms, 30
        // circleTerms of sweeping (two terms) and three closing terms add up to nine terms, which
        // is the full time.
        float term = time / 9f;
        float circleTerm = term/mJackpotLightMax;
		
		LightActiveAll();
		yield return new WaitForSeconds(term);
		
		LightInActiveAll();
		yield return new WaitForSeconds(term);
		
		LightActiveAll();
		yield return new WaitForSeconds(term);
		
		LightInActiveAll();
		yield return new WaitForSeconds(term);
		
		mJackpotLight[0].SetActive(true);
		yield return new WaitForSeconds( circleTerm );
		
		for(int cnt = 1; cnt < mJackpotLightMax; cnt++) {
			mJackpotLight[cnt].SetActive(true);
			mJackpotLight[cnt-1].SetActive(false);
			yield return new WaitForSeconds( circleTerm );
		}
		// The last light goes off, so the ring is dark for one circleTerm before the second sweep.
		mJackpotLight[14].SetActive(false);
		yield return new WaitForSeconds( circleTerm );
		
		for(int cnt = 1; cnt < mJackpotLightMax; cnt++) {
			mJackpotLight[cnt].SetActive(true);
			mJackpotLight[cnt-1].SetActive(false);
			yield return new WaitForSeconds( circleTerm );
		}
		mJackpotLight[14].SetActive(false);

        LightActiveAll();
        yield return new WaitForSeconds(term);

        LightInActiveAll();
        yield return new WaitForSeconds(term);

        LightActiveAll();
        yield return new WaitForSeconds(term);

        LightInActiveAll();
    }

    // 친구가 레터를 얻었을 때 나를 변경구떄문에 그냥 깜빡여준다
    public IEnumerator FriendGetLetterLightEffect(float time) {
        // Waits three terms, then blinks on, off and on for one term each, and ends dark at six
        // terms; with time 9 it finishes at 6 seconds.
        float term = time / 9f;

        yield return new WaitForSeconds(term * 3f);

        LightActiveAll();
        yield return new WaitForSeconds(term);

        LightInActiveAll();
        yield return new WaitForSeconds(term);

        LightActiveAll();
        yield return new WaitForSeconds(term);

        LightInActiveAll();
	}

	/// <summary>
	/// LightActiveAll and LightInActiveAll show or hide all 15 lights at once.
	/// </summary>
	private void LightActiveAll() {
		for(int index = 0; index < mJackpotLightMax; index++) {
			mJackpotLight[index].SetActive(true);
		}
	}

	private void LightInActiveAll() {
		for(int index = 0; index < mJackpotLightMax; index++) {
			mJackpotLight[index].SetActive(false);
		}
	}
}
