/*
 * Plays a light show on fifteen spin lights named "O_SpinLight01_0" to "O_SpinLight01_14". Awake
 * finds them, hides them and freezes them by disabling their Animation. UserGetLetterLightEffect
 * restarts LightEffectCoroutine by name, so a new call cuts off a show that is still running. The
 * show splits the given time into nine equal terms: two blinks of all lights, two chase sweeps of
 * one term each, then a last on-off-on-off blink that ends with every light off.
 */
using System.Collections;
using UnityEngine;

public class BrownSpecialJackpotLightController : MonoBehaviour
{
    private const int maxLight = 15;

    private GameObject[] lightObjList;

    private void Awake()
    {
        // Indexes 0 to 14 follow the light name suffixes, so the chase below runs in name order.
        this.lightObjList = new GameObject[BrownSpecialJackpotLightController.maxLight];
        for (var i = 0; i < BrownSpecialJackpotLightController.maxLight; ++i)
        {
            this.lightObjList[i] = GameUtility.FindRecursively(this.transform, string.Format("O_SpinLight01_{0}", i), false);
            this.lightObjList[i].SetActive(false);
            this.lightObjList[i].GetComponent<Animation>().enabled = false;
        }
    }

    public void UserGetLetterLightEffect(float time)
    {
        this.StopCoroutine("LightEffectCoroutine");
        this.StartCoroutine("LightEffectCoroutine", time);
    }

    public IEnumerator LightEffectCoroutine(float time)
    {
        // Nine terms: four waits before the chase, two sweeps of one term each and three waits
        // after. For example, time 4.5 gives term 0.5 s and circleTerm about 0.033 s.
        var term = time / 9.0f;
        var circleTerm = term / BrownSpecialJackpotLightController.maxLight;

        this.SetLightState(true);
        yield return new WaitForSeconds(term);
        this.SetLightState(false);
        yield return new WaitForSeconds(term);
        this.SetLightState(true);
        yield return new WaitForSeconds(term);
        this.SetLightState(false);
        yield return new WaitForSeconds(term);

        // A sweep lights one lamp at a time, turning on the next before turning off the previous,
        // over fifteen circleTerm waits, which add up to one term.
        this.lightObjList[0].SetActive(true);
        yield return new WaitForSeconds(circleTerm);
        for (int i = 1; i < BrownSpecialJackpotLightController.maxLight; ++i)
        {
            this.lightObjList[i].SetActive(true);
            this.lightObjList[i - 1].SetActive(false);

            yield return new WaitForSeconds(circleTerm);
        }
        // Index 14 is the last lamp (maxLight - 1). This turns it off before the second sweep
        // starts.
        this.lightObjList[14].SetActive(false);
        yield return new WaitForSeconds(circleTerm);
        // The second sweep starts at index 1, and the extra wait above keeps its length at fifteen
        // circleTerms.
        for (int i = 1; i < BrownSpecialJackpotLightController.maxLight; ++i)
        {
            this.lightObjList[i].SetActive(true);
            this.lightObjList[i - 1].SetActive(false);

            yield return new WaitForSeconds(circleTerm);
        }
        this.lightObjList[14].SetActive(false);

        this.SetLightState(true);
        yield return new WaitForSeconds(term);
        this.SetLightState(false);
        yield return new WaitForSeconds(term);
        this.SetLightState(true);
        yield return new WaitForSeconds(term);
        this.SetLightState(false);
    }

    private void SetLightState(bool isActive)
    {
        for (int i = 0; i < BrownSpecialJackpotLightController.maxLight; ++i)
        {
            this.lightObjList[i].SetActive(isActive);
        }
    }
}
